using UnityEngine;

public class TriggerDiveBomb : MonoBehaviour {

	// Update is called once per frame
	void  Update (){
	
	if(Input.GetKeyDown(KeyCode.Alpha1)){
		// Stop first so the dive clip starts from the beginning.
		animation.Stop();
		animation.Play("DroneB 1b");
	}
	
	}
}
