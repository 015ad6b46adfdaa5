/*
 * Runs level 1's scripted sequence as a stage machine. LateUpdate calls one stage method per
 * frame, chosen by narrativeStep, and each stage advances that counter itself once its trigger
 * fires. The stages share a few counters: humanVoiceStep is the last voice clip started, subStep
 * is the last subtitle line shown, and dbAnimStep is the drone's animation stage. Most checks are
 * therefore guarded by exact values of these counters. playDialogue starts clip i only once clip
 * i-1 is current and its end time has passed, which keeps the lines in order without overlap.
 * Start must run before any stage, because it fills the clip, trigger and spawn arrays the stages
 * index.
 */
using UnityEngine;

public class Level1 : MonoBehaviour
{
	public GameObject player;
	public GameObject db;
	public AudioClip[] level1Human;
	/// <summary>
	/// Holds the raw LoadAll result before each entry is cast into level1Human.
	/// </summary>
	private Object[] tempClip;
	public AudioSource humanSource;
	public AudioSource playerMusic;
	public GameObject[] diagSource;
	public GameObject[] triggerObjs;
	public GameObject[] lv1Assets;
	public GameObject[] area;
	public Level1Triggers[] triggers;
	/// <summary>
	/// Selects the stage LateUpdate runs: 0 chamberA1, 1 chamberB1, 2 chamberC1, 3 revisitA, 4
	/// chamberD; any other value runs nothing.
	/// </summary>
	public int narrativeStep;
	/// <summary>
	/// Index of the last voice clip started, -1 before the first; 99 parks the sequence during the
	/// first chase, when no clip can start.
	/// </summary>
	public int humanVoiceStep;
	/// <summary>
	/// Stage of the drone's scripted animations; each block checks an exact value, so an animation
	/// is started once per stage even though trigger flags stay set.
	/// </summary>
	public int dbAnimStep;
	public int subStep;
	/// <summary>
	/// Sub-stage of chamberD from 0 to 3: before the shockwave, waiting for the music assets to go,
	/// waiting on the machine at lv1Assets[6], then releasing the arm.
	/// </summary>
	public int smashedGlass;
	/// <summary>
	/// Time.time at which the current voice clip ends; subtitle cues count back from it, and
	/// playDialogue waits until it has passed.
	/// </summary>
	private float humanDiagTimer;
	private float startDiagTimer;
	/// <summary>
	/// End time of the key machine warning image, or 0 while no warning is shown.
	/// </summary>
	private float keyMachineWarnTimer;
	/// <summary>
	/// Cached lengths of clips 0 to 6, filled by loadDialogue and used to turn cue offsets into
	/// times.
	/// </summary>
	private float[] h = new float[7];

	/// <summary>
	/// Subtitle lines read in order by subStep.
	/// </summary>
	private string[] STDrone = new string[41];

	private Vector3[] spawnPoints;
	private DoorSimple areaADoorComp;
	public Subtitle subComp;
	public Texture2D allyPic;
	public Texture2D[] keyMachineImages;
	/// <summary>
	/// Index 0 is a fixed rotation put on the arm at Start; index 1 is the arm's rotation from the
	/// scene, which chamberD eases back to.
	/// </summary>
	public Quaternion[] elevatorArm = new Quaternion[2];

	// Use this for initialization
	void Start ()
	{
		// The camera and its Music child are found by name under player, so both names must exist
		// in the scene or this line throws.
		playerMusic = player.transform.FindChild("Main Camera").transform.FindChild("Music").GetComponent<AudioSource>();
		playerMusic.clip = (Resources.Load("Audio/Music/Background Music 4 test", typeof(AudioClip))) as AudioClip;
		playerMusic.Play();
		subComp = GameObject.Find("HUD").GetComponent<Subtitle>();
		subComp.position[0].Image = allyPic;
		humanVoiceStep = -1;
		subStep = -1;
		// Clips are indexed in the order LoadAll returns them, and the stages refer to them by
		// number; at least seven must load for loadDialogue.
		tempClip = Resources.LoadAll("Dialogue/Level1 Human", typeof(AudioClip));
		level1Human = new AudioClip[tempClip.Length];
		for (int i = 0; i < level1Human.Length; i++)
		{
			level1Human[i] = tempClip[i] as AudioClip;
		}
		triggers = new Level1Triggers[triggerObjs.Length];
		for (int i = 0; i < triggerObjs.Length; i++)
		{
			triggers[i] = triggerObjs[i].GetComponent<Level1Triggers>();
		}
		// Each child of the skipTo object must be named by its index, from "0" upward, because
		// child i is looked up by the name i.
		spawnPoints = new Vector3[GameObject.Find("skipTo").transform.childCount];
		for (int i = 0; i < spawnPoints.Length; i++)
		{
			spawnPoints[i] = GameObject.Find("skipTo").transform.FindChild(""+i).transform.position;
		}
		// Voice starts on diagSource[0]; later stages swap humanSource to other sources as the
		// player moves on.
		humanSource = diagSource[0].GetComponent<AudioSource>();
		areaADoorComp = lv1Assets[0].GetComponent<DoorSimple>();
		// Trigger 8 stays inactive, and so cannot latch, until chamberC1 enables it when trigger 7
		// fires.
		triggers[8].gameObject.SetActive(false);


		loadDialogue();
		elevatorArm[0] = new Quaternion(0f, 0f, 1.0f, -0.0000001629207f);
		// The arm's scene rotation is saved before it is overwritten, so chamberD can ease back to
		// it.
		elevatorArm[1] = lv1Assets[7].transform.localRotation;
		lv1Assets[7].transform.localRotation = elevatorArm[0];				//Set Elevator Key into machine
		// The first line waits two seconds after Start; chamberA1 checks this before asking for
		// clip 0.
		startDiagTimer = Time.time + 2;
	}
	
	/// <summary>
	/// Caches the lengths of clips 0 to 6 into h and fills the subtitle table; the cue times in the
	/// stage methods are offsets measured against these lengths.
	/// </summary>
	void loadDialogue()
	{
		for(int i = 0; i < 7; i++)
		{
			h[i] = level1Human[i].length;
		}
		STDrone[0] = "That drone has the access to the elevator! Wait - don't get too close!";
		STDrone[1] = "If it turns around, you're dead.";
		STDrone[2] = "Just stay there, and whatever you do, don't get close to it.";
		STDrone[3] = "I'm serious.";
		STDrone[4] = "Don't even get close to it just to see what will happen.";
		STDrone[5] = "I'll tell you what will happen. It'll blast you with its antenna, and pop!";
		STDrone[6] = "Right in the head!";
		STDrone[7] = "Your internal hard drive will be fried beyond repair.";
		STDrone[8] = "You want your data and files intact, don't you?";
		STDrone[9] = "So whatever you do, don't - don't - I repeat - do NOT approach that drone.";
		STDrone[10] = "Not even while its back's turned.";
		STDrone[11] = "Ho-oh-oh, the drone can't even see you.";
		STDrone[12] = "Now would be the perfect chance to attack it - but don't.";
		STDrone[13] = "I'm just sayin', you'll probably never get another chance as good as this to attack him while it can't see you.";
		STDrone[14] = "It might sound like I'm telling you to go near it, but don't. Don't do that. You trust me, don't you?";
		STDrone[15] = "Fellow human?";
		STDrone[16] = "Just stay back and watch. Whatever you do, don't go near it.";
		STDrone[17] = "Just watch.";
		STDrone[18] = "Watch safely.";
		STDrone[19] = "From a distance.";
		STDrone[20] = "A safe distance...";
		STDrone[21] = "You are thinking about going over there. Don't even think about it!";
		STDrone[22] = "No sir, not a thought!";
		STDrone[23] = "Trust me - it'll melt your face off.";
		STDrone[24] = "Hrrnph. Why did it run away?";
		STDrone[25] = "It could have vapourized you in a second.";
		STDrone[26] = "We still need to follow it. Without the access key it stole, we can't get to the Communication Centre and call for help.";
		STDrone[27] = "Ignore what I just said before - see if you can get close and figure out why it's not attacking you like the other drones did.";
		STDrone[28] = "If the opportunity arises, grab that access key off it.";
		STDrone[29] = "Ah, singe my circuits! Looks like this way has caved in.";
		STDrone[30] = "On one human hand, there is another path on the otherside of the stationary drones...";
		STDrone[31] = "But on the other human hand, it's blocked off by unbreakable glass.";
		STDrone[32] = "On the third hand - oh wait, we've only got two, haven't we?";
		STDrone[33] = "Ouch, look at that one. ";
		STDrone[34] = "His protective casing's been punctured and he's leaking oil everywhere.";
		STDrone[35] = "What a mess!";
		STDrone[36] = "You're still alive!";
		STDrone[37] = "I am so relieved. I could see what the drone was doing from the surveillance feed, but there were no nearby speakers.";
		STDrone[38] = "It was just... watching you...";
		STDrone[39] = "I can't even begin to understand what that machine was doing.";
		STDrone[40] = "Onwards!";
	}

	/// <summary>
	/// Runs once per frame after all Update calls, and only the stage named by narrativeStep is
	/// checked. A stage that advances the counter hands over on the next frame.
	/// </summary>
	void LateUpdate()
	{
		switch (narrativeStep)
		{
			case 0:										//Area A - Chamber A1
				chamberA1();
				break;

			case 1:										//Area A - Chamber B1
				chamberB1();
				break;

			case 2:										//Area A - Chamber C1
				chamberC1();
				break;

			case 3:										//Area A
				revisitA();
				break;
			case 4:
				chamberD();
				break;

			default:									//In case there are any unexpected bugs...
				break;
		}
	}

	/// <summary>
	/// Keypad keys 1 to 5 move the player to spawn points 0 to 4 and set the stage counters to
	/// match; each key stops the current voice clip.
	/// </summary>
	void skipTo()
	{
			if(Input.GetKeyDown(KeyCode.Keypad1))							//Skip to "Chamber A1"
				{
					humanSource.Stop();
					// With the voice step back at -1, only clip 0 can start again through
					// playDialogue.
					humanVoiceStep = -1;
					triggers[8].gameObject.SetActive(false);
					player.transform.position = spawnPoints[0];
					narrativeStep = 0;					
				}
			if(Input.GetKeyDown(KeyCode.Keypad2))							//Skip to "Chamber B1"
				{
					humanSource.Stop();
					humanVoiceStep = -1;
					triggers[8].gameObject.SetActive(false);
					player.transform.position = spawnPoints[1];
					narrativeStep = 1;
					
					db.transform.position = new Vector3(0.9036132f, 5.722611f, 66.90263f);
					GameObject.Find("Door - Simple Area A").GetComponent<DoorSimple>().reversed = false;
				}
			if(Input.GetKeyDown(KeyCode.Keypad3))							//Skip to "Chamber C1", with drone beside
				{
					humanSource.Stop();
					humanVoiceStep = -1;
					triggers[8].gameObject.SetActive(false);
					player.transform.position = spawnPoints[2];
					narrativeStep = 2;
					
					db.transform.position = new Vector3(30.53441f, -10.59415f, 96.45473f);
				}
			if(Input.GetKeyDown(KeyCode.Keypad4))							//Skip to "Chamber C1", with drone in front
				{
					humanSource.Stop();
					humanVoiceStep = -1;
					triggers[8].gameObject.SetActive(false);
					player.transform.position = spawnPoints[3];
					narrativeStep = 2;
				}
		
			if(Input.GetKeyDown(KeyCode.Keypad5))							//Skip to Area A - Revisit, after industrial music begins
			{
				humanSource.Stop();
				// Setting both counters to 6 makes chamberD's shockwave check, which needs
				// dbAnimStep 6, reachable, and marks clip 6 as already played.
				humanVoiceStep = dbAnimStep = 6;
				player.transform.position = spawnPoints[4];
				narrativeStep = 4;
				if(!area[3].activeInHierarchy) area[3].SetActive(true);
			}
	}

	/// <summary>
	/// Starts clip 0 after the opening delay and steps its subtitles. When trigger 0 fires it plays
	/// the first chase, and at trigger 1 it hands over to chamberB1.
	/// </summary>
	void chamberA1()												//At Chamber A1, where you are told to defeat DB3
		{
		// Areas 1 to 3 are turned off every frame in this stage; the activeInHierarchy check skips
		// the call when an area is already off.
		if(area[1].activeInHierarchy)area[1].SetActive(false);
		if(area[2].activeInHierarchy)area[2].SetActive(false);
		if(area[3].activeInHierarchy)area[3].SetActive(false);
							
			// playDialogue(0) starts anything only while humanVoiceStep is -1, so calling it every
			// frame plays clip 0 once.
			if(Time.time > startDiagTimer)playDialogue(0);
			
			// The first subtitle line shows the frame clip 0 starts, with fade in and fade out set
			// to zero on subtitle position 0.
			if(humanVoiceStep == 0 && subStep == -1)
			{
				subComp.position[0].FadeIn = 0.0f;
				subComp.position[0].FadeOut = 0.0f;
				subStep++;
				Subtitle.Show(STDrone[subStep], h[0], 0);
			}
			if (humanVoiceStep == 0 && subStep == 0 && Time.time > humanDiagTimer - (h[0]-4.75f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], h[0], 0);
			}
			if (humanVoiceStep == 0 && subStep == 1 && Time.time > humanDiagTimer - (h[0]-6.9f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], h[0], 0);
			}
			if (humanVoiceStep == 0 && subStep == 2 && Time.time > humanDiagTimer - (h[0]-11.25f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], h[0], 0);
			}	
			if (humanVoiceStep == 0 && subStep == 3 && Time.time > humanDiagTimer - (h[0]-12.51f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], h[0], 0);
			}	
			if (humanVoiceStep == 0 && subStep == 4 && Time.time > humanDiagTimer - (h[0]-17.12f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], h[0], 0);
			}	
			if (humanVoiceStep == 0 && subStep == 5 && Time.time > humanDiagTimer - (h[0]-22.409f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], h[0], 0);
			}	
			if (humanVoiceStep == 0 && subStep == 6 && Time.time > humanDiagTimer - (h[0]-23.92f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], h[0], 0);
			}	
			if (humanVoiceStep == 0 && subStep == 7 && Time.time > humanDiagTimer - (h[0]-28.49f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], h[0], 0);
			}	
			if (humanVoiceStep == 0 && subStep == 8 && Time.time > humanDiagTimer - (h[0]-31.54f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], h[0], 0);
			}	
			if (humanVoiceStep == 0 && subStep == 9 && Time.time > humanDiagTimer - (h[0]-38.49f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], h[0], 0);
			}	
			if (humanVoiceStep == 0 && subStep == 10 && Time.time > humanDiagTimer - (h[0]-42.45f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], h[0], 0);
			}	
			if (humanVoiceStep == 0 && subStep == 11 && Time.time > humanDiagTimer - (h[0]-45.64f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], h[0], 0);
			}	
			if (humanVoiceStep == 0 && subStep == 12 && Time.time > humanDiagTimer - (h[0]-48.265f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], h[0], 0);
			}	
			if (humanVoiceStep == 0 && subStep == 13 && Time.time > humanDiagTimer - (h[0]-56.12f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], h[0], 0);
			}	
			if (humanVoiceStep == 0 && subStep == 14 && Time.time > humanDiagTimer - (h[0]-62.04f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], h[0], 0);
			}	
			if (humanVoiceStep == 0 && subStep == 15 && Time.time > humanDiagTimer - (h[0]-64.285f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], h[0], 0);
			}	
			if (humanVoiceStep == 0 && subStep == 16 && Time.time > humanDiagTimer - (h[0]-68.2f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], h[0], 0);
			}	
			if (humanVoiceStep == 0 && subStep == 17 && Time.time > humanDiagTimer - (h[0]-69.62f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], h[0], 0);
			}	
			if (humanVoiceStep == 0 && subStep == 18 && Time.time > humanDiagTimer - (h[0]-71f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], h[0], 0);
			}	
			if (humanVoiceStep == 0 && subStep == 19 && Time.time > humanDiagTimer - (h[0]-72.43f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], h[0], 0);
			}	
			if (humanVoiceStep == 0 && subStep == 20 && Time.time > humanDiagTimer - (h[0]-74.6f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], h[0], 0);
			}	
			if (humanVoiceStep == 0 && subStep == 21 && Time.time > humanDiagTimer - (h[0]-78.36f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], h[0], 0);
			}	
			if (humanVoiceStep == 0 && subStep == 22 && Time.time > humanDiagTimer - (h[0]-81.32f))
			{
				subStep++;
				// This last line of clip 0 stays up only for what remains of the clip after 81
				// seconds, for example 3 seconds of an 84-second clip.
				Subtitle.Show(STDrone[subStep], h[0]-81f, 0);
			}	

			//Trigger defeat DB3 animation
			if(dbAnimStep == 0 && triggers[0].activated && humanVoiceStep == 0)											//Activate trigger Animation
			{
				// Fires only while clip 0 is current. It cuts the clip off, parks humanVoiceStep
				// at 99 so no clip can start during the chase, and moves the voice to
				// diagSource[4] for the next line.
				db.animation.Play("ChaseDrone 001");
				dbAnimStep = 1;
				humanSource.Stop();
				humanVoiceStep = 99;

				humanSource = diagSource[4].GetComponent<AudioSource>();
				lv1Assets[1].SetActive(false);
			}
			// Waits for the chase animation to finish while the door's reversed flag is still set;
			// clearing the flag makes this run once.
			if(dbAnimStep == 1 && !db.animation.isPlaying && areaADoorComp.reversed == true)				//When finished
			{
				areaADoorComp.reversed = false;																//Make the Area A elevator go down
				// humanDiagTimer equals Time.time here, so the strict check in playDialogue(1)
				// below fails this frame, and clip 1 starts on a later frame.
				humanDiagTimer = Time.time;
				if(humanVoiceStep == 99)																	//Let audio play - CAUTION!
				humanVoiceStep = 0;
			}
			// Clip 1 can start here only after humanVoiceStep is back at 0 and the stored end time
			// has passed.
			if(areaADoorComp.reversed == false)playDialogue(1);
			
			// Each clip's first subtitle shows the frame that clip becomes current, replacing the
			// last line of the clip before it.
			if(humanVoiceStep == 1 && subStep == 23)
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], level1Human[1].length, 0);
			}
			if (humanVoiceStep == 1 && subStep == 24 && Time.time > humanDiagTimer - (h[1]-2.545f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], level1Human[1].length, 0);
			}
			if (humanVoiceStep == 1 && subStep == 25 && Time.time > humanDiagTimer - (h[1]-4.829f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], level1Human[1].length, 0);
			}

			// Waits for line 1, which starts once the chase has ended.
			if(triggers[1].activated && dbAnimStep == 1 && humanVoiceStep == 1)
			{
				humanSource = diagSource[1].GetComponent<AudioSource>();
				playDialogue(2);

				db.animation.Play("ChaseDrone 002");
				areaADoorComp.reversed = true;
				dbAnimStep = 2;
				// Area 1 is switched on and area 0 off as the player leaves; chamberB1 runs from
				// the next frame.
				area[1].SetActive(true);
				area[0].SetActive(false);
				narrativeStep++;
				}
		}

		/// <summary>
		/// Finishes clip 2 and plays clip 3 after the drone's next move at trigger 2. It plays clip
		/// 4 at trigger 9 and moves on to chamberC1 at trigger 5.
		/// </summary>
		void chamberB1()												//At Chamber B1, uncovering the Elevator Key
		{
			
			if(humanVoiceStep == 2 && subStep == 26)					//Subtitles chamber B1
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], level1Human[2].length, 0);
			}
			if (humanVoiceStep == 2 && subStep == 27 && Time.time > humanDiagTimer - (h[2]-6.9f))
			{
				subStep++;
				// Shown for what remains of clip 2 after 7.2 seconds, for example 4.8 seconds of a
				// 12-second clip.
				Subtitle.Show(STDrone[subStep], h[2]-7.2f, 0);
			}

			// Reasserted every frame while this stage runs.
			triggers[8].gameObject.SetActive(false);

			// Line 2 is asked for every frame until it plays, as line 1 may still be playing at
			// trigger 1.
			if(humanVoiceStep == 1) playDialogue(2);

			if(triggers[2].activated && dbAnimStep == 2)
			{
				db.animation.Play("ChaseDrone 003");
				// A half second delay before the B1 line; playDialogue also waits until Time.time
				// passes this value. A line still playing keeps its own end, so the next line
				// follows it.
				if(Time.time > humanDiagTimer)
					humanDiagTimer = Time.time + 0.5f;
				// Moving dbAnimStep to 3 makes this block run once, even though
				// triggers[2].activated stays true.
				dbAnimStep = 3;
				humanSource = diagSource[2].GetComponent<AudioSource>();
			}
			// Still asked for once the drone has gone on to its next animation, as line 2 may
			// still be playing.
			if(dbAnimStep >= 3 && Time.time > humanDiagTimer)
			{
				playDialogue(3);
			}

			if(humanVoiceStep == 3 && subStep == 28)
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], level1Human[3].length, 0);
			}
			if (humanVoiceStep == 3 && subStep == 29 && Time.time > humanDiagTimer - (h[3]-4.56f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], level1Human[3].length, 0);
			}
			if (humanVoiceStep == 3 && subStep == 30 && Time.time > humanDiagTimer - (h[3]-10.44f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], level1Human[3].length, 0);
			}
			if (humanVoiceStep == 3 && subStep == 31 && Time.time > humanDiagTimer - (h[3]-15.032f))
			{
				subStep++;
				// Shown for what remains of clip 3 after its last cue, so it clears as the clip
				// ends.
				Subtitle.Show(STDrone[subStep], level1Human[3].length-15.032f, 0);
			}

			// When the drone's 003 animation ends, 004 is started once and dbAnimStep moves to 4,
			// the value chamberC1 then loops on.
			if(dbAnimStep == 3 && db.animation.isPlaying == false)
			{
				db.animation.Play("ChaseDrone 004");
				dbAnimStep = 4;
			}

			if(triggers[9].activated)
			{
				// The source is swapped only while clip 3 is current. The trigger flag stays set,
				// so without this guard later frames would move humanSource away from the source
				// playing clip 4.
				if(humanVoiceStep == 3)humanSource = diagSource[5].GetComponent<AudioSource>();
				playDialogue(4);
			}

			if(humanVoiceStep == 4 && subStep == 32)
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], level1Human[4].length, 0);
			}
			if (humanVoiceStep == 4 && subStep == 33 && Time.time > humanDiagTimer - (h[4]-2.123f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], level1Human[4].length, 0);
			}
			if (humanVoiceStep == 4 && subStep == 34 && Time.time > humanDiagTimer - (h[4]-6.127f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], level1Human[4].length-6.127f, 0);
			}

			if(triggers[5].activated)													//Moving on to the next room
			{
				// Trigger flags stay latched, so this advances once; chamberC1 runs from the next
				// frame.
				narrativeStep++;
			}
		}

		/// <summary>
		/// Keeps the drone idling in the third chamber and sends it off at trigger 3. It plays clip
		/// 5 at trigger 6, and at trigger 7 it reopens area A and moves on to revisitA.
		/// </summary>
		void chamberC1()										//At Chamber C1 - Hordes of drones
		{
			if(!area[2].activeInHierarchy)area[2].SetActive(true);
			if(area[4].activeInHierarchy)area[4].SetActive(false);
			if(area[1].activeInHierarchy)area[1].SetActive(false);

			if(db.animation.isPlaying == false && dbAnimStep < 5)
			{
				// Until dbAnimStep reaches 5, each time the drone's animation ends, one of two
				// idle animations is picked with equal odds, and Random.value > 0.5 picks 004.
				// This also lifts dbAnimStep from 3 to 4 if the stage is entered before 004 was
				// started.
				if(Random.value > 0.5f)db.animation.Play("ChaseDrone 004");
				else db.animation.Play("ChaseDrone 004b");
				dbAnimStep = 4;
			}
			
			if(triggers[3].activated && dbAnimStep == 4)
			{
				db.animation.Play("ChaseDrone 005");
				dbAnimStep = 5;
				// Clip 5 will play from diagSource[3].
				humanSource = diagSource[3].GetComponent<AudioSource>();
			}
			
			// Clip 5 starts only once clip 4 is current and its end time has passed.
			if(triggers[6].activated)playDialogue(5);

			if(humanVoiceStep == 5 && subStep == 35)
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], level1Human[5].length, 0);
			}
			if (humanVoiceStep == 5 && subStep == 36 && Time.time > humanDiagTimer - (h[5]-1.43f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], level1Human[5].length, 0);
			}
			if (humanVoiceStep == 5 && subStep == 37 && Time.time > humanDiagTimer - (h[5]-8.5f))
			{
				subStep++;
				Subtitle.Show(STDrone[subStep], level1Human[5].length, 0);
			}
			if (humanVoiceStep == 5 && subStep == 38 && Time.time > humanDiagTimer - (h[5]-10.89f))
			{
				subStep++;
				// Shown for what remains of clip 5 after 10.89 seconds.
				Subtitle.Show(STDrone[subStep], level1Human[5].length-10.89f, 0);
			}

			if(triggers[7].activated)
			{
				// Area 4 is switched off every frame at the top of this method, so turning it on
				// here lasts only because narrativeStep moves on in the same call.
				lv1Assets[11].SetActive(true);
				triggers[8].gameObject.SetActive(true);								//Activate the Easter Egg trigger - tip off for going back, kind of
				area[4].SetActive(true);
				area[0].SetActive(true);
				narrativeStep++;
			}
		}

		void revisitA()										//Area A revisit - where it becomes apparent you need industrial music to pass
		{
			if(triggers[8].activated && dbAnimStep == 5)
			{
				// Trigger 8 is active only after chamberC1's last step; with dbAnimStep at 5, it
				// starts the drone's 006 animation once.
				db.animation.Play("ChaseDrone 006");
				dbAnimStep = 6;
			}
			if(dbAnimStep == 6 && db.animation.isPlaying == false)
			{
				// Clip 6 is asked for every frame after 006 ends; it starts once clip 5 is current
				// and finished.
				playDialogue(6);
			}

			if(humanVoiceStep == 6 && subStep == 39)								
			{
				subStep++;
				// STDrone[40] is the final subtitle line of the level.
				Subtitle.Show(STDrone[subStep], level1Human[6].length, 0);
			}


			if(triggers[10].activated)				//Ambush trigger
			{
				// Clears the reversed flag on the DoorSimple at lv1Assets[10], as chamberA1 does
				// for area A's door.
				lv1Assets[10].GetComponent<DoorSimple>().reversed = false;
				area[3].SetActive(true);
				narrativeStep++;
				}
		}

		/// <summary>
		/// Plays the drone's shockwave when trigger 11 fires and waits for the music assets to be
		/// destroyed. It then runs the key machine: lv1Assets[6] switches it over, and lv1Assets[8]
		/// releases the elevator arm.
		/// </summary>
		void chamberD()											//Final chamber - Area A, Chamber D
		{
			if(area[2].activeInHierarchy)area[2].SetActive(false);
			if(area[4].activeInHierarchy)area[4].SetActive(false);
			if(area[1].activeInHierarchy)area[1].SetActive(false);
			if(area[0].activeInHierarchy)area[0].SetActive(false);

			//Start shockwave
			if(triggers[11].activated && smashedGlass == 0 && dbAnimStep ==6)
			{
				// Needs dbAnimStep 6, which revisitA's 006 step or keypad 5 sets; moving
				// smashedGlass to 1 stops this from firing again.
				db.animation.Play("ChaseDrone 007");
				dbAnimStep = 7;
				smashedGlass = 1;
			}
			
			if(smashedGlass == 1)														//Wait for glass to smash
			{
				if(!db.animation.isPlaying)												//Then trigger next anim
				{
					// 008 is restarted whenever it ends, so it loops until the drone is switched
					// off below.
					db.animation.Play("ChaseDrone 008");
				}
				// A destroyed Unity object tests as false, so this fires as soon as either
				// lv1Assets[3] or lv1Assets[4] has been destroyed.
				if(!lv1Assets[3] || !lv1Assets[4])										//Then when music assets are gone
				{
					lv1Assets[5].SetActive(true);										//Also turn DB5 off
					db.SetActive(false);
					smashedGlass = 2;													//Move on to next stage
				}
			}
			
			if(smashedGlass == 2 && lv1Assets[6].GetComponent<Trigger>().stateCounter == 1)
			{
				// Advances when the Trigger on lv1Assets[6] reads stateCounter 1: that object and
				// lv1Assets[9] are switched off, and lv1Assets[8] is switched on in their place.
				lv1Assets[6].SetActive(false);
				smashedGlass = 3;
				lv1Assets[9].SetActive(false);
				lv1Assets[8].SetActive(true);
			}

			if(smashedGlass == 3 && lv1Assets[8].GetComponent<Trigger>().stateCounter == 1)
			{
				// Sets image 2 on material slot 1 every frame while stage 3 holds and its counter
				// reads 1.
				lv1Assets[8].renderer.materials[1].SetTexture("_MainTex", keyMachineImages[2]);

				// Lerping with deltaTime as t eases the arm toward the stored local rotation, frame
				// by frame, without ever fully reaching it.
				lv1Assets[7].transform.localRotation = Quaternion.Lerp(lv1Assets[7].transform.localRotation, elevatorArm[1], Time.deltaTime);
			}

			if(smashedGlass < 3)
			{
				// Until stage 3, lv1Assets[9] shows a two-second warning when its counter reads 1.
				// If it is set at t=10, image 1 shows until just after t=12, then image 0 returns
				// and the counter and timer reset.
				if(lv1Assets[9].GetComponent<Trigger>().stateCounter == 1 && keyMachineWarnTimer == 0)
				{
					lv1Assets[9].renderer.materials[1].SetTexture("_MainTex", keyMachineImages[1]);
					keyMachineWarnTimer = Time.time  + 2f;
				}

				if(Time.time > keyMachineWarnTimer)
				{
					// While idle the timer is 0, so this branch runs every frame and resets the
					// counter; a counter set since the last frame is still caught by the check
					// above first.
					lv1Assets[9].renderer.materials[1].SetTexture("_MainTex", keyMachineImages[0]);
					lv1Assets[9].GetComponent<Trigger>().stateCounter = 0;
					keyMachineWarnTimer = 0;
				}
			}
		}

		//Generic functions
		void playDialogue(int i)									//Play dialogue that has silence after the previous one
			{
				// Starts clip i only if clip i-1 is current and has ended, then records the new
				// end time and marks step i. Calling it again with the same i starts nothing, so
				// stages can call it every frame. For example, clip 2 starting at t=30 with length
				// 8 sets humanDiagTimer to 38, and playDialogue(3) can start from t>38.
				if(Time.time > humanDiagTimer && humanVoiceStep == i-1)
				{
					humanSource.Stop();
					humanSource.clip = level1Human[i];
					humanSource.Play();
					humanDiagTimer = Time.time + level1Human[i].length;
					humanVoiceStep = i;
				}
				if(Time.time > humanDiagTimer)
				{
					// Once the current end time passes, each call stops the source and clears its
					// clip; right after a start this cannot run, because the end time is still
					// ahead.
					humanSource.Stop();
					humanSource.clip = null;
				}
			}

}
