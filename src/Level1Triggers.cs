/*
 * Latches activated when a Player-tagged collider enters; never resets itself.
 */
using UnityEngine;

public class Level1Triggers : MonoBehaviour {

	public bool activated;

	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")activated = true;
	}

}
