using UnityEngine;

public class SensorColourChange : MonoBehaviour {
	
	Trigger trigger;
	
	public bool testState;
	
	public Material on;
	public Material off;
	
	// Use this for initialization
	void Start () {
		trigger = GetComponent<Trigger>();
	}
	
	// Update is called once per frame
	void Update () {
		if (trigger.State){
			testState = true;
			renderer.material = on;
		}	else {testState = false; renderer.material = off;}
	}
}
