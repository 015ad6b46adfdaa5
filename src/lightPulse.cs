using UnityEngine;

/// <summary>
/// Eases the light range towards max, then towards min, switching at 10% from each end.
/// </summary>
public class lightPulse : MonoBehaviour {

	
	Light thisLight;
	float direction;
	float speed;
	
	public float min;
	public float max;
	
	// Use this for initialization
	void Start () {
		thisLight = GetComponent<Light>();
		speed = 3;
	}
	
	void LateUpdate () {
		if (direction == 0)
			thisLight.range = Mathf.Lerp(thisLight.range,max, speed * Time.deltaTime);
		else thisLight.range = Mathf.Lerp(thisLight.range,min, speed * Time.deltaTime);
		
		// Lerp only nears its goal, so these margins of 10% of the range let it cross and flip
		// direction.
		if (thisLight.range > (max-((max-min)/10))){
			direction = 1;
		}
		if (thisLight.range < (min+((max-min)/10))){
			direction = 0;
		}
	}
}
