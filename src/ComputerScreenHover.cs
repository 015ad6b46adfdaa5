/*
 * Bobs two child objects in opposite directions. The hover child eases toward a point just above
 * or below its recorded start, the screen child eases the other way by half as much, and the sign
 * flips every half of frequency.
 */
using UnityEngine;

/// <summary>
/// Computer screen hover.
/// </summary>
public class ComputerScreenHover : MonoBehaviour 
{
	private GameObject hover;
	private GameObject screen;
	
	public Vector3 startingPos;
	public Vector3 screenStartingPos;
	
	private float speed = 0.9f;
	private float bounce = 0.02f;
	private float frequency = 1.0f;
	
	public int direction = 1;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start () 
	{		
		hover = transform.FindChild("Screen Hover").gameObject;
		screen = transform.FindChild("Screen").gameObject;
		
		startingPos = hover.transform.localPosition;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update () 
	{		
		hover.transform.localPosition = Vector3.Lerp( hover.transform.localPosition, new Vector3(startingPos.x, startingPos.y + (bounce * direction), startingPos.z), speed * Time.deltaTime );
		screen.transform.localPosition = Vector3.Lerp( screen.transform.localPosition, new Vector3(screenStartingPos.x, screenStartingPos.y + ((bounce/2.0f) * direction * -1 ), screenStartingPos.z), speed * Time.deltaTime );
	
		// With frequency 1, direction is 1 while the fractional part of Time.time is above 0.5 and
		// -1 otherwise. For example, bounce 0.02 then puts the hover target 0.02 up and the screen
		// target 0.01 down.
		if ( (Time.time % frequency) > (frequency/2.0f) )
		{
			direction = 1;
		}else {
			direction = -1;
		}
	}
}
