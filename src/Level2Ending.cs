/*
 * Plays the level-two ending. Once the elevator platform stops at its destination, the arm eases
 * back to its scene rotation and the first screen clip plays. When that clip finishes, three voice
 * lines play in turn with subtitles, and the third also starts the drone animations and the second
 * screen clip and deactivates the wall object. Black bars then close in before the next scene
 * loads. allyVoiceStep orders the lines and allyDiagTimer times them, with each stage checking
 * both, while screenAnimStep keeps the first screen clip from restarting.
 */
using UnityEngine;

public class Level2Ending : MonoBehaviour
{
	public GameObject[] 	level2Assets;
	public Quaternion[]		elevatorArm 		= new Quaternion[2];

	private GameObject[]	droneArmy;
	/// <summary>
	/// Below any Time.time, so the first line's time check passes at once.
	/// </summary>
	private float			allyDiagTimer		= -1f;

	public GameObject 		player;

	private int				allyVoiceStep;
	private int				screenAnimStep;

	private AudioClip[]		allyAudClip;
	private AudioSource		allySource;

	private string[]		stAlly;

	public Texture2D		portraitAlly;
	public Texture2D		blackBar;

	private object[]		tempClip;
	private float			gameoverTimer;
	private float 			wakeUpLerp 			= 10;
	private bool			showBar;
	private void Start ()
	{
		GameObject.Find("HUD").GetComponent<Subtitle>().position[0].Image = portraitAlly;
		
		
		// The arm starts at the fixed rotation in elevatorArm[0], and its scene rotation is kept
		// in elevatorArm[1] as the target Update eases back to.
		elevatorArm[0] = new Quaternion(-8.218635E-07f, -0.7071068f, 0.7071068f, 7.797166E-07f);
		elevatorArm[1] = level2Assets[1].transform.localRotation;
		level2Assets[1].transform.localRotation = elevatorArm[0];
		
		
		stAlly = new string[3];
		stAlly[0] = "Did you really think you could trust me?";
		stAlly[1] = "Bwahaha!";
		stAlly[2] = "AAHAHAHAHAHAAHHAAHAHA!!!";
		
		allyVoiceStep 				= -1;
		screenAnimStep				= -1;
			
		// get the ally like this... because if I am going to drag and grab all the audio clips, might as well use it
		allySource					= level2Assets[4].GetComponent<AudioSource>();
		
		// Dialogue indexes 0 to 2 read this array, so the folder needs at least three clips.
		tempClip = Resources.LoadAll("Dialogue/Level2 Human", typeof(AudioClip));
		allyAudClip					= new AudioClip[tempClip.Length];
		
		for(int i = 0 ; i < allyAudClip.Length ; i ++)
		{
				allyAudClip[i]		= tempClip[i] as AudioClip;
		}
		
		
		droneArmy 		= new GameObject[level2Assets[5].transform.childCount];
		
		for(int i = 0 ; i < level2Assets[5].transform.childCount ; i ++)
		{
			droneArmy[i] = level2Assets[5].transform.GetChild(i).gameObject;
		}
	}
	
	
	private void Update ()
	{
		
		// if the elevator's reached it destination
		if(level2Assets[0].transform.localPosition == level2Assets[0].GetComponent<MovingPlatform>().destination)
		{
			level2Assets[1].transform.localRotation  = Quaternion.Lerp(level2Assets[1].transform.localRotation  , elevatorArm[1] ,Time.deltaTime);
			
			if(screenAnimStep == -1)
			{
				level2Assets[2].animation.Play("Screen 0");
				
				screenAnimStep = 0;
			}
		}
		
		if(screenAnimStep == 0 && !level2Assets[2].animation.isPlaying && allyVoiceStep == -1)
		{
			playDialogue(0,1f);
			Subtitle.Show( stAlly[allyVoiceStep], 4f,0);
		}
		
		
		// playing human voice
		if(allyVoiceStep == 0 && Time.time > allyDiagTimer)
		{
			playDialogue(1,0f);
			Subtitle.Show( stAlly[allyVoiceStep], 1f,0);
		}
		
		
		// playing human voice
		if(allyVoiceStep == 1 && Time.time > allyDiagTimer)
		{
			
			// Child i plays the clip named drone plus i, such as drone0 for the first child.
			for(int i = 0 ; i < level2Assets[5].transform.childCount ; i ++)
			{
				// play animations
				droneArmy[i].animation.Play("drone" + i);
			}
			
			
			
			playDialogue(2,0f);
			
			// click screen
			level2Assets[2].animation.Play("Screen 1");
			
			// disable wall
			level2Assets[3].SetActive(false);
			
			
			Subtitle.Show( stAlly[allyVoiceStep], 2f,0);
			
			gameoverTimer = Time.time + 1f;
		}
		
		
		// gameover...
		if(allyVoiceStep == 2 && Time.time > gameoverTimer)
		{
			showBar = true;
			wakeUpLerp  = Mathf.Lerp(wakeUpLerp  , 1.5f ,0.8f * Time.deltaTime);
		}
		
		// Lerp only nears 1.5, so this passes once the divisor drops under 2, when each bar is
		// half the screen height plus 20 px.
		if(showBar && wakeUpLerp  < 2)
		{
			Application.LoadLevel(Application.loadedLevel + 1);
		}
	}

	private void playDialogue(int i , float delay)
	{
		// Advances only from step i - 1 after the timer expires, so repeated calls do nothing.
		if(Time.time > allyDiagTimer && allyVoiceStep == i - 1)
		{
			allySource.Stop();
			allySource.clip		= allyAudClip[i];
			allySource.Play();
			
			// curren start time
			allyDiagTimer 		= Time.time + allyAudClip[i].length + delay;
			
			allyVoiceStep		= i;
		}
	}
	
	
	private void OnGUI()
	{
		if(showBar)
		{
			GUI.DrawTexture(new Rect(-10,-10,Screen.width + 10,Screen.height/ wakeUpLerp   + 20), blackBar,ScaleMode.StretchToFill);	
			GUI.DrawTexture(new Rect(-10,Screen.height + 10,Screen.width + 10,Screen.height/ wakeUpLerp  * -1 -20), blackBar,ScaleMode.StretchToFill);	
		}
	}
}
