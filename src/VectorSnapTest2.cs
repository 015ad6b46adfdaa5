/*
 * While target is set, draws a red line to it and a green ray from it along the direction to
 * target snapped by SnapTo(45). It also shows that direction in a label.
 */
using UnityEngine;

public class VectorSnapTest2 : MonoBehaviour 
{
    public Transform target;
    public float angle;

    Vector3 displayDirection = Vector3.zero;

    public int angles = 8;

    void Start () 
    {
	    
	}

    void OnGUI()
    {
        if(target != null)
        {
            displayDirection = (target.position - transform.position).SnapTo(45);

            Debug.DrawLine(target.position, transform.position, Color.red);
            if (displayDirection != Vector3.zero)
                Debug.DrawRay(target.position, displayDirection, Color.green);

            GUI.Label(new Rect(5, 25, 150, 20), displayDirection.ToString());
        }
    }
}
