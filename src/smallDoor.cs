/*
 * Animates a two-part sliding door with floor panels, plus a separate slot mechanism, each driven
 * by the State of its own Trigger component. Start caches the child objects and builds the closed
 * (index 0) and open (index 1) poses, which must exist before LateUpdate uses them. Every
 * LateUpdate copies both trigger states into the public flags and steps each mechanism toward the
 * matching pose. Opening moves the door halves first and the floor panels only once the top half
 * arrives; closing reverses that order. Each direction plays its sound once per move, tracked by
 * two flags.
 */
using UnityEngine;

public class smallDoor : MonoBehaviour {
	public bool doorState;
	public bool slotState;
	public bool interactive;
	public AudioClip[] doorSound =new AudioClip[2];
	
	private Trigger doorTrigger;
	private Trigger slotTrigger;
	private bool playedSoundOpen =false;
	private bool playedSoundClose =false;
	private float animDelayTimer =0;
	private float speed;
	
	private Vector3[] top    =new Vector3[2];
	private Vector3[] bottom =new Vector3[2];
	private Vector3[] panA   =new Vector3[2];
	private Vector3[] panB   =new Vector3[2];
	private Vector3[] slotMPos=new Vector3[2];

	//0 index for close, 1 for open
	private GameObject doorTop;
	private GameObject doorBot;
	private GameObject slotA;
	private GameObject slotB;
	private GameObject slotMiddle;
	private GameObject floorPanA;
	private GameObject floorPanB;

	private Quaternion[] slotAPos=new Quaternion[2];
	private Quaternion[] slotBPos=new Quaternion[2];
	
	void Start () {
		
		// Units per second for MoveTowards on the door and panels; the slot uses twice this value
		// as a Lerp fraction.
		speed =3;
		
		// Unity's FindChild returns null for a missing name, so each named child must exist or the
		// .gameObject access throws here.
		doorTop		= transform.FindChild ("DoorTop")		.gameObject;
		doorBot 	= transform.FindChild ("DoorBottom")	.gameObject;
		slotA	= doorTop.transform.FindChild ("SlotA")			.gameObject;
		slotB	= doorTop.transform.FindChild ("SlotB")			.gameObject;
		slotMiddle = doorTop.transform.FindChild ("slotMiddle")			.gameObject;
		
		floorPanA = transform.FindChild ("FloorPanel A")		.gameObject;
		floorPanB = transform.FindChild ("FloorPanel B")		.gameObject;
		
		// The door trigger must be on this object and the slot trigger on a child named
		// SlotTrigger, since LateUpdate reads both every frame.
		doorTrigger	= gameObject.GetComponent<Trigger>();
		slotTrigger	= transform.FindChild ("SlotTrigger").GetComponent<Trigger>();
		
		// The door halves take their closed poses from the scene; their open poses keep x and z
		// and replace only y.
		top		[0] = doorTop.transform.localPosition;
		bottom	[0] = doorBot.transform.localPosition;
		

		top		[1] = new Vector3(top[0].x		, 1.42f		, top[0].z		);
		bottom	[1] = new Vector3(bottom[0].x	, -0.9780529f, bottom[0].z	);
		
		// The floor panels take their closed poses from the scene, while their open poses are
		// fixed on all three axes.
		panA	[0] = floorPanA.transform.localPosition;
		panB	[0] = floorPanB.transform.localPosition;
		
		panA	[1] = new Vector3(-0.007811491f	, 0.003148928f	,1);
		panB	[1] = new Vector3(-0.007812225f	, 0.003149167f	,1);
		
		// Unlike the door, the slot's closed rotations are fixed and its open rotations come from
		// the scene, so the slot pieces must start in their open pose.
		slotAPos[0]	= new Quaternion (0,0				,0,1);
		slotBPos[0]	= new Quaternion (0,6.5135040e-16f	,0,1);
		
		slotAPos[1] = slotA.transform.localRotation;
		slotBPos[1] = slotB.transform.localRotation;
		
		slotMPos[0] = slotMiddle.transform.localPosition;
		// The middle slot piece opens by dropping straight down from its starting position.
		slotMPos[1] = new Vector3 (slotMPos[0].x,slotMPos[0].y - 0.324968f,slotMPos[0].z);
	}
	
	
	void LateUpdate () {
		
		// Both flags are overwritten from the triggers each frame, so values set on the public
		// fields do not last.
		if (doorTrigger.State) doorState = true; else doorState = false;
		if (slotTrigger.State) slotState = true; else slotState = false;
		
		
		if 	(doorState) openDoor	();
		else closeDoor	();
		
		
		if	(slotState) openSlide	();
		else closeSlide	();
	}
	void openSlide(){
		
		// Lerp moves a share of the remaining gap each frame, so the slot eases in: at 60 fps,
		// 3*2/60 = 0.1 of the gap per frame.
		slotA	.transform.localRotation	= Quaternion.Lerp(slotA	.transform.localRotation, slotAPos[1], speed*2*Time.deltaTime);
		slotB	.transform.localRotation	= Quaternion.Lerp(slotB	.transform.localRotation, slotBPos[1], speed*2*Time.deltaTime);
		slotMiddle.transform.localPosition	= Vector3.Lerp	 (slotMiddle.transform.localPosition, slotMPos[1], speed*2*Time.deltaTime);
	}
	void closeSlide(){
		
		slotA	.transform.localRotation	= Quaternion.Lerp(slotA	.transform.localRotation, slotAPos[0], speed*2*Time.deltaTime);
		slotB	.transform.localRotation	= Quaternion.Lerp(slotB	.transform.localRotation, slotBPos[0], speed*2*Time.deltaTime);
		slotMiddle.transform.localPosition	= Vector3.Lerp   (slotMiddle.transform.localPosition, slotMPos[0], speed*2*Time.deltaTime);
	}
	
	void openDoor  () 
	{
		playedSoundClose = false;
		// The open sound plays on the first frame of an opening move, and not at all if the door
		// is already fully open.
		if (playedSoundOpen == false && doorTop.transform.localPosition != top[1]) 
		{
			audio.PlayOneShot(doorSound[0]);
			playedSoundOpen = true;
		}
		// Clearing the flag at full travel does not replay the sound, because the position check
		// above also blocks it.
		if (doorTop.transform.localPosition==top[1]) playedSoundOpen=false;
		
		
		// MoveTowards never overshoots; at speed 3 and 60 fps each half moves 0.05 per frame and
		// lands exactly on its target.
		doorTop.transform	.localPosition	= Vector3.MoveTowards (doorTop .transform.localPosition, top [1], speed * Time.deltaTime);
		doorBot.transform	.localPosition	= Vector3.MoveTowards (doorBot .transform.localPosition, bottom[1], speed * Time.deltaTime);
		
		// This exact equality works because MoveTowards reaches the open pose precisely.
		if (doorTop.transform.localPosition==top[1]){
			floorPanA.transform	.localPosition	= Vector3.MoveTowards (floorPanA .transform.localPosition, panA [1], speed * Time.deltaTime);
			floorPanB.transform	.localPosition	= Vector3.MoveTowards (floorPanB .transform.localPosition, panB [1], speed * Time.deltaTime);
		}
	}
	void closeDoor () 
	{
		playedSoundOpen =false;
		if (playedSoundClose == false && doorTop.transform.localPosition != top[0]) 
		{
			audio.PlayOneShot(doorSound[1]);
			playedSoundClose = true;
		}
		if (doorTop.transform.localPosition==top[0]) playedSoundClose=false;
		
		
		// When closing, the panels retract first, and the door halves move only once panel B is
		// back at its closed pose.
		floorPanA.transform	.localPosition	= Vector3.MoveTowards (floorPanA .transform.localPosition, panA [0], speed * Time.deltaTime);
		floorPanB.transform	.localPosition	= Vector3.MoveTowards (floorPanB .transform.localPosition, panB [0], speed * Time.deltaTime);
		
		if (floorPanB.transform.localPosition==panB[0]){
			doorTop.transform	.localPosition	= Vector3.MoveTowards (doorTop .transform.localPosition, top [0], speed * Time.deltaTime);
			doorBot.transform	.localPosition	= Vector3.MoveTowards (doorBot .transform.localPosition, bottom [0], speed * Time.deltaTime);
		}
	}
}
