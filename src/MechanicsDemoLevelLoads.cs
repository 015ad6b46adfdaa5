/*
 * A player entering loads the next scene when level is 1, the previous one when it is 2, and
 * nothing otherwise.
 */
using UnityEngine;

public class MechanicsDemoLevelLoads : MonoBehaviour {
	
	public int level;
	
	
	void OnTriggerEnter(Collider otherObject) {
		if(otherObject.tag == "Player") {
			NextLevel();
		}
	}
	
	void NextLevel() {
		if(level == 1) {
			Application.LoadLevel(Application.loadedLevel+1);
		}
		if(level == 2) {
			Application.LoadLevel(Application.loadedLevel-1);
		}
	}
}
