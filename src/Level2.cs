/*
 * Drives level 2's narration from Update through three area stages picked by narrativeStep, and
 * each stage advances it when its latched trigger fires. Trigger flags come from Level1Triggers
 * components, and voice clips play in order through playDiag. droneAnimStep keeps each drone
 * animation from restarting, and humanSource is switched among four audio sources before each
 * line.
 */
using UnityEngine;

public class Level2 : MonoBehaviour {

	public GameObject[] diagSources ;
	public GameObject[] narTriggersObjects;
	private Level1Triggers[] narTrig;
	private AudioSource[] diagComp;
	private AudioSource humanSource;
	private float humanDiagTimer;
	
	public GameObject drone;
	public GameObject propDrone;
	public GameObject shockwaveTrigger;
	public GameObject A3Door;
	private Vector3 shockTrigPos;
	private bool glassShattered;
	private float areaA3Timer;
	
	public int humanVoiceStep;
	public int narrativeStep;
	public int droneAnimStep;
	
	AudioClip[] level2Human;
	private Object[] tempClip;

	// Use this for initialization
	void Start ()
	{
		humanVoiceStep = -1; droneAnimStep = -1;
		tempClip = Resources.LoadAll("Dialogue/Level 2 Human", typeof(AudioClip));
		level2Human = new AudioClip[tempClip.Length];
		// Fixed at four entries, so diagSources may hold at most four objects.
		diagComp = new AudioSource[4];
		for(int i = 0; i < level2Human.Length; i++)
		{
			level2Human[i] = tempClip[i] as AudioClip;
		}
		narTrig = new Level1Triggers[narTriggersObjects.Length];
		for(int i = 0; i < narTrig.Length; i++)
		{
			narTrig[i] = narTriggersObjects[i].GetComponent<Level1Triggers>();
		}
		for(int i = 0; i < diagSources.Length; i++)
		{
			diagComp[i] = diagSources[i].GetComponent<AudioSource>();
		}
		humanSource = diagComp[0];
		// Trigger 7 stays inactive until areaC turns it on at trigger 6.
		narTriggersObjects[7].SetActive(false);
	}

	void Update ()
	{
		switch (narrativeStep)
		{
			case 0:										//Area A
				areaA();
				break;

			case 1:										//Area B
				areaB();
				break;

			case 2:										//Area C
				areaC();
				break;

			default:									//In case there are any unexpected bugs...
				break;
		}
	}

	void areaA()						//Think droid saying that the extra path is no good
	{
		// At -1 the idle Drone 0 animation loops until trigger 3 moves the drone to step 1. The
		// value 99 marks that Drone 1b has started, and areaB waits on it.
		if(droneAnimStep == -1 && drone.animation.isPlaying == false)
		{
			drone.animation.Play("Drone 0");
		}
		if(narTrig[2].activated)
		{
			playDiag(0);
		}
		
		if(narTrig[3].activated && droneAnimStep == -1)
		{
			droneAnimStep = 1;
			drone.animation.Play("Drone 1");
		}
		
		if(narTrig[4].activated)
		{
			humanSource = diagComp[1];
			playDiag(1);
		}

		if(narTrig[9].activated && droneAnimStep == 1)
		{
			drone.animation.Play("Drone 1b");
			droneAnimStep = 99;
			areaA3Timer = Time.time  + 0.5f;
		}
		
		if(narTrig[0].activated)
		{
			narrativeStep ++;
		}
	}

	void areaB()						//Guiding along the right path
	{
		if(droneAnimStep == 99 && narTrig[8].activated)
		{
			droneAnimStep = 2;
			drone.animation.Play("Drone 2");
		}
		
		if(narTrig[5].activated)
		{
			humanSource = diagComp[2];
			playDiag(2);
		}
		
		if(narTrig[1].activated)
		{
			drone.animation.Play("Drone 3");
			droneAnimStep = 3;
			narrativeStep++;
		}
	}

	void areaC()						//Regarding what computer is for
	{
		if(drone.animation.isPlaying == false && drone)
		{
			drone.animation.Play("Drone 4");
		}

		
		// A destroyed shockwaveTrigger compares equal to null, which latches glassShattered; from
		// then on the drone is swapped for propDrone every frame.
		if(glassShattered == false && shockwaveTrigger == null)
		{
			glassShattered = true;
		}
		
		
		if(glassShattered)
		{
			drone.SetActive(false);
			propDrone.SetActive(true);
		}
		
		if(narTrig[6].activated)
		{
			humanSource = diagComp[3];
			playDiag(3);
			narTriggersObjects[7].SetActive(true);
		}
		
		if(narTrig[7].activated)
		{
			playDiag(3);
		}
	}

	void playDiag(int i)					//Human voice comes second so that it doesn't overlap
	{
		if(Time.time > humanDiagTimer && humanVoiceStep == i-1)
		{
			humanSource.Stop();
			// PlayOneShot leaves the source's clip unset, and the Stop before it cuts any sound
			// already on that source. As in Level1, clip i needs step i-1 current and its end time
			// passed.
			humanSource.PlayOneShot(level2Human[i]);
			humanDiagTimer = Time.time + level2Human[i].length;
			humanVoiceStep = i;
		}
	}

}
