/*
 * Shows images[0] with the expand and siren particles on while the sibling Trigger's stateCounter
 * is 1, and images[1] with only implode on while it is 0; reversed swaps the two cases.
 */
using UnityEngine;


public class LeverFeedback : MonoBehaviour {

	Trigger trigger;
	public bool reversed;
	public Texture2D[] images = new Texture2D[2];
	ParticleSystem[] pe = new ParticleSystem[3];
	
	// Use this for initialization
	void Start () {
		trigger = GetComponent<Trigger>();
		// The children must be named expand, siren and implode, and Update relies on that order in
		// pe.
		pe[0] = transform.FindChild("expand").particleSystem;
		pe[1] = transform.FindChild("siren").particleSystem;
		pe[2] = transform.FindChild("implode").particleSystem;
	}
	
	// Update is called once per frame
	void Update () {
		// Any other counter value matches neither branch, so the last texture and emission
		// settings stay.
		if (((trigger.stateCounter == 1) && (!reversed)) || ((reversed) && (trigger.stateCounter == 0))) {
			renderer.material.SetTexture("_MainTex", images[0]);
			pe[0].enableEmission = true;
			pe[1].enableEmission = true;
			pe[2].enableEmission = false;
		}
		else if (((trigger.stateCounter == 0) && (!reversed)) || ((reversed) && (trigger.stateCounter == 1))){
			renderer.material.SetTexture("_MainTex", images[1]);
			pe[0].enableEmission = false;
			pe[1].enableEmission = false;
			pe[2].enableEmission = true;
		}
		
	
	}
}
