/*
 * Mirrors the sibling MKNode's Colour in its particle system: emission stops for None, and
 * Shockwave, Sticky and Smog set cyan, magenta and yellow start colours.
 */
using UnityEngine;

public class NRGCellPEColour : MonoBehaviour {
	
	MKNode node = null;
	
	ParticleSystem pe = null;

	// Use this for initialization
	void Start () {
		node = GetComponent<MKNode>();
		pe = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		if (node.Colour == (int)MKNode.State.None){
			pe.enableEmission = false;
		}else{pe.enableEmission = true;}
		
		// Any other state keeps whatever colour was set last.
		if (node.Colour == (int)MKNode.State.Shockwave){
			pe.startColor = Color.cyan;
		}
		
		if (node.Colour == (int)MKNode.State.Sticky){
			pe.startColor = Color.magenta;
		}
		
		if (node.Colour == (int)MKNode.State.Smog){
			pe.startColor = Color.yellow;
		}
	}
}
