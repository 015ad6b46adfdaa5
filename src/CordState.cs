/*
 * Shows a cord as on or off from its Trigger's state, inverted when reversed is set. On enables UV
 * scrolling and the texture read at Start; off disables scrolling and shows cordOffTex.
 */
using UnityEngine;

/// <summary>
/// Cord state.
/// </summary>
public class CordState : MonoBehaviour 
{
	private Trigger trigger;
	private UVScroll scroll;
	
	public bool reversed = false;
	
	private Texture cordOnTex;
	public Texture2D cordOffTex;

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start () 
	{
		trigger = GetComponent<Trigger>();
		scroll = GetComponent<UVScroll>();
		
		// Kept as the on texture, so it must be read before Update swaps textures.
		cordOnTex = renderer.material.GetTexture("_MainTex");
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update () 
	{
		if ( (trigger.State == true && reversed == false) || (trigger.State == false && reversed == true) ) 
		{
			scroll.enabled = true;
			renderer.material.mainTexture = cordOnTex;
		} else if ( (trigger.State == true && reversed == true) || (trigger.State == false && reversed == false) ) 
		{
			scroll.enabled = false;
			renderer.material.mainTexture = cordOffTex;
		}
	}
}
