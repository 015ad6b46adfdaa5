/*
 * When the assigned drone enters, replaces it with a wreck at its position and rotation.
 */
using UnityEngine;

public class SpawnWreckage : MonoBehaviour {
	
	public GameObject droneWreck;
	public GameObject sourceDrone;
		
	void OnTriggerEnter(Collider other)
	{
		
		if(other.gameObject == sourceDrone)
		{
			Instantiate(droneWreck, other.transform.position, other.transform.rotation);
			Destroy(sourceDrone);
		}
		
	}
}
