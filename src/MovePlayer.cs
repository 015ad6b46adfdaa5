/*
 * Moves any object tagged "Player" that enters this trigger to the position the first "Player"
 * reference had at Start.
 */
using UnityEngine;

public class MovePlayer : MonoBehaviour {

	Vector3 toPos = Vector3.zero;
	
	void Start () 
	{
		toPos = ((GameObject)ReferenceManager.GetRefs("Player")[0]).transform.position;	
	}
	

	void OnTriggerEnter (Collider collider) 
	{
		if (collider.gameObject.tag == "Player") 
		{
			collider.transform.position = toPos;	
		}
	}
}
