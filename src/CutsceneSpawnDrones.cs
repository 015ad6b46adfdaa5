/*
 * When the player enters, plays every listed drone's animation, then destroys itself so it fires
 * once.
 */
using UnityEngine;

public class CutsceneSpawnDrones : MonoBehaviour {
	public GameObject[] DroneBs;
	void  OnTriggerEnter ( Collider other  ){
	
		if(other.tag=="Player")
		{
			foreach(GameObject drone in DroneBs)
			
			{
				drone.GetComponent<Animation>().Play();
			}
			Destroy(this.gameObject);
			
		}
	}
}
