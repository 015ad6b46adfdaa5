/*
 * Turns a group of child barriers on or off together, based on the Trigger on the same object, and
 * plays an on or off clip at each change. The barrier counts as on when the trigger's State
 * differs from reversed. onOff remembers the last applied state, so the children and sound change
 * only on the frame the wanted state flips.
 */
using UnityEngine;

public class BarrierParent : MonoBehaviour {

	
	private GameObject[] screenChildren;
	
	private Trigger trigger;
	
	public bool reversed;
	
	private bool onOff;
	
	bool playedOnSound;
	bool playedOffSound;

	AudioClip[] barrierSounds;

	// Use this for initialization
	void Start () {
		
		// onOff starts at the opposite of reversed. With reversed false and the trigger's State
		// false on the first frame, the else branch runs once: it hides the children and plays the
		// off clip. A State of true on the first frame changes nothing, and the children keep
		// their scene setup.
		if(reversed == true)
		onOff = false;
		else
		onOff = true;
		
		trigger = GetComponent<Trigger>();	
		screenChildren = new GameObject[transform.childCount];
		
		for( int i = 0; i < screenChildren.Length; i++)
		{
			screenChildren[i] = transform.GetChild(i).gameObject;
		}

		barrierSounds = new AudioClip[2];
		// Layer 14 and layer 15 each load their own clip pair from Resources. Index 0 is the on
		// clip and index 1 the off clip.
		if(gameObject.layer == 14)
		{
barrierSounds[0] = Resources.Load("Audio/Sounds/Objects/Player Barrier (Bio-Screen)/Obj_PlayerBarrier_On") as AudioClip;
		barrierSounds[1] = Resources.Load("Audio/Sounds/Objects/Player Barrier (Bio-Screen)/Obj_PlayerBarrier_Off") as AudioClip;
		}
		if(gameObject.layer == 15)
		{
			barrierSounds[0] = Resources.Load("Audio/Sounds/Objects/Mk Barrier (Stasis)/Obj_MkBarrier_On") as AudioClip;
			barrierSounds[1] = Resources.Load("Audio/Sounds/Objects/Mk Barrier (Stasis)/Obj_MkBarrier_Off") as AudioClip;
		}
		



	}
	
	// Update is called once per frame
	void Update () {
		
		if((( trigger.State))  && reversed == false || (!( trigger.State) && reversed == true))
				{
			
			if(onOff == false){
				
				foreach(GameObject c in screenChildren)
				{
					c.collider.enabled = true;
					c.renderer.enabled = true;
				}
				
				onOff = true; // Makes it run only once
				// Each transition clears the opposite flag, so the next change of direction plays
				// its clip again.
				if(playedOnSound == false)
				{
				audio.PlayOneShot(barrierSounds[0]);
				playedOnSound = true;
				}
				playedOffSound = false;
					}
			
			}
		
		else if(!(trigger.State) && reversed == false || (trigger.State && reversed == true))
		{
				
				if(onOff == true){
				
				foreach(GameObject d in screenChildren)
				{
					d.collider.enabled = false;
					d.renderer.enabled = false;
				}
				
				onOff = false; // Makes it run only once
				if(playedOffSound == false)
				{
					audio.PlayOneShot(barrierSounds[1]);
					playedOffSound = true;
				}
				playedOnSound = false;

					}
			
		}


	}
}
