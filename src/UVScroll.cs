/*
 * Scrolls the main texture offset by time times scrollSpeed: horizontally for mk, vertically for
 * bio, where illum also scrolls the _Illum texture.
 */
using UnityEngine;

public class UVScroll : MonoBehaviour {
	
	public float scrollSpeed;
	
	public enum energyscreen{bio,mk}
	
	public energyscreen screen;
	
	public bool illum;
	
	Texture illumTex;
	
	void LateUpdate () {
		float offset = Time.time * scrollSpeed;
		
		if (screen == energyscreen.mk){
			renderer.material.mainTextureOffset = (new Vector2(offset, 0));
		}
		
		if (screen == energyscreen.bio){
			renderer.material.mainTextureOffset = (new Vector2(0, offset));
			
			if (illum){
				renderer.material.SetTextureOffset("_Illum",new Vector2(0,offset));
			}	
		}
	}
}
