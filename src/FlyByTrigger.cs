using UnityEngine;



public class FlyByTrigger : MonoBehaviour {
	

	// Update is called once per frame
	void Update () {
	// Plays the default clip when the 2 key is pressed.
	if(Input.GetKeyDown(KeyCode.Alpha2))
	animation.Play();
	}
}
