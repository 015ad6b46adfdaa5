/*
 * Cycles the screen's second material through three images, one per second of a three-second loop.
 */
using UnityEngine;

public class ScreenAnimator : MonoBehaviour {
	
	public GameObject screen;
	public Texture2D[] screenImages;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// E.g. at 7.5 s, 7.5 % 3 is 1.5, which selects screenImages[1].
		if (Time.time%3 < 1){
			screen.renderer.materials[1].SetTexture("_MainTex", screenImages[0]);
		}
		else if (Time.time%3 > 1 && Time.time%3 < 2){
			screen.renderer.materials[1].SetTexture("_MainTex", screenImages[1]);
		}
		else if (Time.time%3 > 2){
			screen.renderer.materials[1].SetTexture("_MainTex", screenImages[2]);
		}
	}
}
