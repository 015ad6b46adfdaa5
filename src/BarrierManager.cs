/*
 * Swaps two pairs of child barriers based on the Trigger on the same object. Every frame, while
 * the trigger's State is true, children 0 and 2 are hidden with their colliders off and children 1
 * and 3 are shown and solid. While it is false, the two pairs trade places.
 */
using UnityEngine;

public class BarrierManager : MonoBehaviour {

	public GameObject[] barriers;
	Trigger trigger;
	
	// Use this for initialization
	void Start () 
	{
		trigger = GetComponent<Trigger>();
		
		// Start fills the array from the children in hierarchy order, replacing any inspector
		// assignment. There must be at least four children, because Update indexes 0 to 3.
		barriers = new GameObject[transform.childCount];
		
		for( int i = 0; i < barriers.Length; i++)
		{
			barriers[i] = transform.GetChild(i).gameObject;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(trigger.State){
			barriers[0].GetComponent<MeshRenderer>().enabled = false;	
			barriers[2].GetComponent<MeshRenderer>().enabled = false;	

			barriers[0].GetComponent<Collider>().enabled = false;
			barriers[2].GetComponent<Collider>().enabled = false;

			barriers[1].GetComponent<MeshRenderer>().enabled = true;	
			barriers[3].GetComponent<MeshRenderer>().enabled = true;	
			
			barriers[1].GetComponent<Collider>().enabled = true;
			barriers[3].GetComponent<Collider>().enabled = true;
		}
		else{
			barriers[0].GetComponent<MeshRenderer>().enabled = true;	
			barriers[2].GetComponent<MeshRenderer>().enabled = true;	
			
			barriers[0].GetComponent<Collider>().enabled = true;
			barriers[2].GetComponent<Collider>().enabled = true;

			barriers[1].GetComponent<MeshRenderer>().enabled = false;	
			barriers[3].GetComponent<MeshRenderer>().enabled = false;	
			
			barriers[1].GetComponent<Collider>().enabled = false;
			barriers[3].GetComponent<Collider>().enabled = false;
		}
	}
}
