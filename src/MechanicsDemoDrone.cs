/*
 * Once the attached Trigger is on, waits 1.5 s and plays the drone's animation. Half a second
 * later it enables three particle objects, plays a sound and shows a closing message. Each flag
 * lets its stage run only once, in that order.
 */
using UnityEngine;

public class MechanicsDemoDrone : MonoBehaviour {
	
	public GameObject drone;
	
	private Trigger trigger;
	
	private bool hasAnim;
	private bool hasDelayed;
	private bool hasParti;
	
	public GameObject[] particles;
	
	private float delay;
	
	public AudioClip tada;

	
	void Start () {
		trigger = GetComponent<Trigger>();
		// The font size follows screen width, so 1920 px gives 74.
		style.fontSize = Mathf.RoundToInt(Screen.width/25.82f);
	}
	
	void Update () {
	
		if(!hasAnim) {
			if(trigger.State && !hasDelayed) {
				delay = Time.time + 1.5f;
				hasDelayed = true;
			}
			if(hasDelayed && Time.time > delay) {
				drone.animation.Play("MechanicsDemoDrone");
				hasAnim = true;
			}
		}
		// particles needs at least three entries.
		if(hasAnim && Time.time > delay+0.5f && !hasParti) {
			particles[0].SetActive(true);
			particles[1].SetActive(true);
			particles[2].SetActive(true);
			audio.PlayOneShot(tada);
			hasParti = true;
		}
		
	}
public float tempA;
public float tempB;


public float tempC;


public float tempD;


public float tempE;
public GUIStyle style;
	void  OnGUI (){
		if(hasParti){
			GUI.Label(new Rect((Screen.width/12),(Screen.height/-2.79f),Screen.width /1.16f,Screen.height/1),"Thanks for playing! Full game (with all the art, story and puzzles) out October 31 !",style);
		}
	}
}
