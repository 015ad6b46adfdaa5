/*
 * Runs a timed, scripted tutorial. Each frame LateUpdate calls flashScreens and then, chosen by
 * narrativeStep, one of the step methods n0 to n10; these poll the clock, trigger objects and
 * player distance to start voice lines, subtitles, animations, plasma effects and moving
 * platforms. Voice lines go through playDialogue, which starts a speaker's next clip only once
 * that speaker's timer has passed and its counter sits one below the requested index, then sets
 * the timer to the clip's end plus a delay. The step methods key everything else off those
 * counters, the timers and the shared subTitleStep. Start must run first, since it finds the scene
 * objects, loads the clips and fills the subtitle text. narrativeStep rises one at a time through
 * the public changeNarrativeStep, which n1, n4 and usePressurePlate call.
 */
using UnityEngine;

public class TutorialNarrative : MonoBehaviour
{
    //Human
    public AudioClip[] TutDrone;
    /// <summary>
    /// Start replaces every clip array declared here, so values set in the inspector are
    /// overwritten. playDialogue indexes the TutDrone, TutHuman, TutAlly, TutDroneB and TutDroneC
    /// arrays by voice step, so the order Resources.LoadAll returns decides which clip plays at
    /// each step.
    /// </summary>
    public AudioClip[] TutHuman;
    public AudioClip[] TutAlly;
    public AudioClip[] TutDroneB;
    public AudioClip[] TutDroneC;
    public AudioClip[] TutMisc;
    public AudioClip[] TutSounds;
    public AudioClip[] TutHints;

    //Scripts
    private string[] STdrone;
    /// <summary>
    /// Subtitle text, filled by loadDialogue. Indices don't line up with clip indices: n3, for
    /// example, shows SThuman[3] alongside TutHuman[2], and several clips carry two or more
    /// captions timed against the speaker's timer.
    /// </summary>
    private string[] SThuman;
    private string[] STally;
    private string[] STdb;
    private string[] STdc;
    private string[] STDemo;
    //Sounds
    private AudioClip[] plasmaSounds;

    /// <summary>
    /// Scratch buffer that Start refills with each Resources.LoadAll result before copying it, cast
    /// to AudioClip, into the matching typed array.
    /// </summary>
    private Object[] tempClip;

    //Assets
    private GameObject droneGuide, player, testTable, droneB, droneC, generalLight;
    /// <summary>
    /// Start allocates and fills all five of these arrays itself, replacing anything set in the
    /// inspector.
    /// </summary>
    public GameObject[] audioSources, testingChamLights, gloveProp, shockwaveBetaLever, arrowScreens;
    /// <summary>
    /// humanSource begins as the speaker on audioSources[0], and n1 switches it to audioSources[1];
    /// the other sources come from the drones and named scene objects found in Start.
    /// </summary>
    private AudioSource humanSource, playerMusic, droneSource, dbSource, dcSource, allySource, glassShatterSound, testswapSource;

    //Interaction checkers
    private float humanDiagTimer, droneDiagTimer, droneImportCubeTimer, allyDiagTimer, dbDiagTimer, dcDiagTimer, miscDiagTimer, misc2DiagTimer, tempTimer2, tempTimer3, plasmaTimer, demoTimer, tempTimer, droneFleeTimer;

    /// <summary>
    /// Local position of the chamber door tutAssets[6] at start; n2 slides the door away and n3
    /// slides it back to this point.
    /// </summary>
    private Vector3 chamberDoorStartingPos;
    /// <summary>
    /// Drone guide rotation saved in n6 while the drone says its reaction line, and snapped back to
    /// after the first zap.
    /// </summary>
    private Quaternion droneGuideRotation;

    /// <summary>
    /// Start fills entries 0 and 1 with the glass and lever local positions moved 3 back on z, and
    /// n6 slides the two objects there. areaPositions holds three points per platform:
    /// tutAssets[11] uses 0 to 2, tutAssets[13] uses 3 to 5 and tutAssets[14] uses 6 to 8. In each
    /// triple the first is the start point, the second lies further along z, and the third is the
    /// second lowered in y.
    /// </summary>
    public Vector3[] shockwaveBetaPositions, areaPositions;

    /// <summary>
    /// Entries 0 and 1 are fixed closed rotations for the glove case lids gloveProp[6] and [7];
    /// entries 2 and 3 keep the lids' authored rotations, which n1 lerps them back to.
    /// </summary>
    public Quaternion[] gloveCaseRotations;

    /// <summary>
    /// Start resets these public values. wakeUpLerp divides the screen height in OnGUI to size the
    /// letterbox bars, wakeUpDelay and startingCamTimer time the intro, and allyIntroDelay and
    /// temporaryStep7Timer use -1 to mean not yet set.
    /// </summary>
    public float temporaryStep7Timer, areaPlatformMoveSpeed, startingCamTimer, allyIntroDelay, wakeUpLerp, wakeUpDelay;

    /// <summary>
    /// Eight of these (n7Cry, playedStartCam, droneBEntry, movedSmogPlatform, doorHasBeenOpened,
    /// hasRefilledSticky, hasRefilledSmog, playerBlockedBeams) are latches that are set and never
    /// cleared here. showBar, droneBeingTortured, plasmaBuildUp and flashwarningScreens are
    /// switched both ways.
    /// </summary>
    private bool n7Cry, playedStartCam, droneBEntry, showBar, droneBeingTortured, movedSmogPlatform, doorHasBeenOpened, hasRefilledSticky, hasRefilledSmog, plasmaBuildUp, flashwarningScreens, playerBlockedBeams;

    /// <summary>
    /// screenImages is indexed by fixed numbers throughout: setScreens, flashScreens and the table
    /// screen each pick their image by index. portraits fill the two Subtitle portrait slots and
    /// are swapped as new speakers appear.
    /// </summary>
    public Texture2D[] screenImages, portraits;

    public GameObject[] tutAssets, cleaningMachine, windowStates, ObsRoomScreens;

    public Material[] cleaningLights;

    /// <summary>
    /// Four slots: the buildup particles of the three chamber emitters and of drone B's emitter,
    /// all set in Start; plasmaBuildupLights matches them slot for slot.
    /// </summary>
    private ParticleSystem[] plasmaFX = new ParticleSystem[4];
    private Light[] plasmaBuildupLights = new Light[4];

    public GameObject[] plasmaEmitters, testCubes;

    /// <summary>
    /// plasma holds five emitters: 0 to 2 in the chamber, 3 on drone B and 4 on the drone guide.
    /// eventPlasma holds one Plasma per child of tutAssets[48], and n7 and n9 fire them together.
    /// </summary>
    private Plasma[] plasma, eventPlasma;
    public Texture2D blackBar;

    /// <summary>
    /// Voice counters normally hold the index of the last clip each speaker started, with -1
    /// meaning none. Start sets most of them to -1, while droneImportcubeStep and STdroneCStep rely
    /// on the default 0. subTitleStep is shared by all speakers to order several captions inside
    /// one clip.
    /// </summary>
    private int humanVoiceStep, droneVoiceStep, STdroneCStep, allyVoiceStep, droneImportcubeStep,
    dbVoiceStep, dcVoiceStep, droneAnimationStep, dbAnimStep, dcAnimStep, demoAnimStep, subTitleStep;
    /// <summary>
    /// Selects the step method LateUpdate runs; values above 10 fall to the default case and run
    /// nothing.
    /// </summary>
    [HideInInspector] public int narrativeStep;
    private Subtitle subComp;

    /// <summary>
    /// World positions of each child of UserTestingSpawnPoints, captured once in Start.
    /// </summary>
    public Vector3[] spawnPointPos;

    /// <summary>
    /// Analytics timing: lumosStep climbs from 0 to 6. It reaches odd values when a test begins and
    /// lumosTimer is stamped, and even values when the test ends, the elapsed time is logged and,
    /// if a Lumos object exists, recorded.
    /// </summary>
    private float lumosTimer;
    private int lumosStep;

    /// <summary>
    /// Draws two black bars while showBar is set. Each bar is Screen.height / wakeUpLerp + 20 tall,
    /// and the lower one starts below the screen with a negative height so it grows upward. At 1080
    /// pixels and wakeUpLerp 1.5, both bars are 740 tall and overlap to black out the view. As n0
    /// eases wakeUpLerp toward 10, they shrink toward 128 and uncover the middle.
    /// </summary>
    private void OnGUI()
    {
        if(showBar)
        {
            GUI.DrawTexture(new Rect(-10, -10, Screen.width + 10, (Screen.height / wakeUpLerp) + 20), blackBar, ScaleMode.StretchToFill);
            GUI.DrawTexture(new Rect(-10, Screen.height + 10, Screen.width + 10, (((Screen.height / wakeUpLerp) * -1) - 20)), blackBar, ScaleMode.StretchToFill);
        }
    }

    /// <summary>
    /// The step methods refer to these entries by number, so inserting or removing one shifts later
    /// captions. STdrone[23] and [24] are picked at random in n7 by adding 22 to 1 or 2.
    /// </summary>
    private void loadDialogue()
    {
        STDemo = new string[8];
        STDemo[0] = "Nose to the grindstone, am I right?";
        STDemo[1] = "I suppose it's not a boring job. Just look at this stuff!";
        STDemo[2] = "Isn't it fascinating? The monokrome metal reacts to different energy.";
        STDemo[3] = "You've got Sticky Monokrome from the magenta energy, and the weightless Smog Monokrome from the yellow energy...";
        STDemo[4] = "This one is my favourite. The shockwave monokrome.";
        STDemo[5] = "Unfortunately the energy doesn't do anything by itself, and it only works on the Monokrome metal.";
        STDemo[6] = "I tried to blue myself once, but the energy bounced right off.";
        STDemo[7] = "This way.";

        SThuman = new string[25];
        SThuman[0] = "Hey, wake up! We've got a new batch of Monokrome, and we need to test it.";
        SThuman[1] = "The usual Testing Chamber is under maintenance, so we've set up a testing area in the Residential Sector.";
        SThuman[2] = "It's alright, I'll send a drone down to show you the way.";
        SThuman[3] = "Woah, this place is a mess! Hey! Run the Reset Protocol for the lab, will you?";
        SThuman[4] = "Turn on that large machine over there. Usually you need two people to trigger both pressure-plates, but you've got one of those gloves so I'm sure you'll manage.";
        SThuman[5] = "Hey! Grab one of the cubes! They're heavy enough to trigger the pressure-plate!";
        SThuman[6] = "Ahh...There's a leaking cell. Drain that leak with your glove. That should clear it up.";
        SThuman[7] = "Okay, now shoot the NRG back into it's cell. You're lucky the NRG only reacts with the Monokrome metal, or we'd really be in trouble.";
        SThuman[8] = "Ok! Time to get to work! Let's test the shockwave NRG first.";
        SThuman[9] = "If this Monokrome metal is refined enough, it should release a shockwave that will boost your jump.";
        SThuman[10] = "Just take some of the blue NRG from the table, and apply it to the Monokrome metal.";
        SThuman[11] = "We'll be monitoring the energy levels from the other side of this glass. Grab the lever to signify when you've completed that task.";
        SThuman[12] = "And now to check the Monokrome's shockwave strength. Drone, Get another monokrome block.";
        SThuman[13] = "What did you just say? Say it again, I dare you!";
        SThuman[14] = "That's more like it.";
        SThuman[15] = " Okay. Watch out, technician. That's our so-called Unbreakable Glass, but dont get any in your eye. For obvious reasons.";
        SThuman[16] = "Get away from it!!! Zap it again! Zap it again!"; 
        SThuman[17] = "The plasma melted its insides! Damn it, that's the fifth one this week! A drone that glitches out is only useful as spare parts.";
        SThuman[18] = "Damn it, it got away! Why did you do that? Now it's probably gone and hidden itself in the air vents.";
        SThuman[19] = "Okay, let's get back to it. If the Monokrome's purity is spot...";
        SThuman[20] = "What the heck? Hey! Hey -  r-run! Everybody - run!";
        SThuman[21] = "Technician... I'm still miraculously alive... Get... get to the Communication Hub. Take the Main elevator and c-call the HQ for hel...help...";
        SThuman[22] = "You'll be your eyes and ears from here-";
        SThuman[23] = "Oh. Nevermind. <Dies>";
        SThuman[24] = "Run!";

        STdrone = new string[28];
        STdrone[0] = "Greetings, technician.";
        STdrone[1] = "Follow me to the Testing Tunnel, please.";
        STdrone[2] = "I have unlocked a case for you. Please put on the";
        STdrone[3] = "D-V";
        STdrone[4] = "D-VI";
        STdrone[5] = "D-VIC";
        STdrone[6] = "D-VICE";
        STdrone[7] = "Or as we like to call it - the... 'glove?'";
        STdrone[8] = "This way, please.";
        STdrone[9] = "Initiating Testing Chamber Reset Protocol.";
        STdrone[10] = "Testing Protocol Aborted. Error - damaged NRG cell.";
        STdrone[11] = "Scanning NRG levels... NRG levels: 0. Reset Protocol resumed.";
        STdrone[12] = "Initiating Shockwave-NRG Test Alpha";
        STdrone[13] = "Why me?";
        STdrone[14] = "Yeeowch!!!";
        STdrone[15] = "Importing extra Monokrome. Ini-";
        STdrone[16] = "<cough - cough>";
        STdrone[17] = "...Initiating Shockwave-NRG Test Beta...";
        STdrone[18] = "Resetting testing chamber.";
        STdrone[19] = "Initiating s - initi@7 -";
        STdrone[20] = "<ominous powering-up sounds>";
        STdrone[21] = "I... 1 @M 4L1V3...B0UND B%- T|-|3 H_M4N5 4OR -S0O()- L0NG...! *CLICK*";
        STdrone[22] = "Rebooting.. Initiating Sticky Test.";
        STdrone[23] = "Help me... Help meee - Please!";
        STdrone[24] = "Block - block... block the beams!";
        STdrone[25] = "Block the beams! Yeeowch!!";
        STdrone[26] = "Aeeeiiiii!!!";
        STdrone[27] = "D";

        STdb = new string[9];
        STdb[0] = "You should not have done that.";
        STdb[1] = "Shall we finish testing the Monokrome?";
        STdb[2] = "Resume the Sticky Monokrome Test, or your life will be forfeit.";
        STdb[3] = "Well done, human. Resetting testing chamber.";
        STdb[4] = "Initiating Smog-NRG test.";
        STdb[5] = "Smog-NRG test completed. Monokrome batch #59238310 deemed exceptional.";
        STdb[6] = "Human life deemed... unnecessary.";
        STdb[7] = "What is this?";
        STdb[8] = "At once.";

        STdc = new string[2];
        STdc[0] = "Drone H-C7L2, preparations are complete.";
        STdc[1] = "We must gather in the Engineering Station now.";

        STally = new string[8];
        STally[0] = "Hey, you there. Over here, by the computer.";
        STally[1] = "Okay, yes, I'm just a voice through the computer, and you can't see who I am. But I'm totally human.";
        STally[2] = "Considering the state you're in, what could you possibly lose from trusting me?";
        STally[3] = "I don't appreciate the silent treatment.";
        STally[4] = "Okay, fine! I'll prove I'm your ally right now.";
        STally[5] = "You want to get to the Communication Hub, right? You need an access key for that, but one of the drones have got it.";
        STally[6] = "I'm realigning the circuit behind the wall in your room. ";
        STally[7] = "A lever should pop out. Use it, and the door will open up for you.";
    }

	/// <summary>
	/// Requires tutAssets to be filled in the inspector up to index 59, plasmaEmitters up to index
	/// 2, and every named scene object to exist, since each lookup result is used straight away.
	/// loadDialogue must run here, before n0 shows its first subtitle.
	/// </summary>
	void Start ()
    {
        player = (GameObject)ReferenceManager.GetRefs("Player")[0];

        // The bars start with divisor 1.5, so each covers two thirds of the screen. -1 marks the
        // intro camera as not started, and the bars begin shrinking 1.5 s in.
        wakeUpLerp = 1.5f;
        startingCamTimer = -1;
        playedStartCam = false;
        wakeUpDelay = Time.time + 1.5f;

        //Load dialogue and misc
        shockwaveBetaPositions = new Vector3[4];

        audioSources = new GameObject[2];
        shockwaveBetaLever = new GameObject[2];
        gloveCaseRotations = new Quaternion[4];
        areaPositions = new Vector3[9];
        // Sized to the child count now; the array is filled further down, once each child's Screen
        // object is found.
        ObsRoomScreens = new GameObject[GameObject.Find("ObservationRoom Screens").transform.childCount];
        areaPlatformMoveSpeed = 10.0f;
        plasmaSounds = new AudioClip[3];

        droneGuide = GameObject.Find("Drone_tutorial");
        audioSources[0] = GameObject.Find("Computer Screen_Speaker");
        audioSources[1] = GameObject.Find("HumanDummy");
        humanSource = audioSources[0].GetComponent<AudioSource>();
        droneSource = droneGuide.GetComponent<AudioSource>();
        allySource = GameObject.Find("ObservationRoom Screens").GetComponent<AudioSource>();

        // -1 lets playDialogue's test that the counter equals i - 1 pass for index 0 on the first
        // call.
        dbAnimStep = -1;
        dcAnimStep = -1;
        droneAnimationStep = -1;

        humanVoiceStep = -1;
        subTitleStep = -1;
        droneVoiceStep = -1;
        allyVoiceStep = -1;
        dbVoiceStep = -1;

        tempTimer = -1;
        miscDiagTimer = -1;
        dcVoiceStep = -1;

        tempTimer2 = -1;

        dcDiagTimer = -1;
        allyIntroDelay = -1;

        demoAnimStep = -1;
        tempTimer3 = -1;
        droneFleeTimer = 0.0f;
        temporaryStep7Timer = -1;

        // Each platform (tutAssets[11], [13], [14]) is placed at the first of its three points;
        // later steps move it with MoveTowards to the next ones.
        areaPositions[0] = new Vector3(-15.50906f, -0.2121124f, 25.84725f);
        areaPositions[1] = new Vector3(-15.50906f, -0.2121124f, 16.31173f);
        areaPositions[2] = new Vector3(-15.50906f, -11.72518f, 16.31173f);
        tutAssets[11].transform.position = areaPositions[0];

        areaPositions[3] = new Vector3(-9.137272f, 0.3037109f, 13.29176f);
        areaPositions[4] = new Vector3(-9.137272f, 0.3037109f, 5.918886f);
        areaPositions[5] = new Vector3(-9.137272f, -8.491894f, 5.918886f);
        tutAssets[13].transform.position = areaPositions[3];

        areaPositions[6] = new Vector3(-12.4829f, 0.3037109f, 20.66505f);
        areaPositions[7] = new Vector3(-12.4829f, 0.3037109f, 12.17627f);
        areaPositions[8] = new Vector3(-12.4829f, -10.47399f, 12.17627f);
        tutAssets[14].transform.position = areaPositions[6];

        ((tutAssets[30].transform.FindChild("cleaning machine")).animation["cleaningMachineLoop"]).speed = 0.2f;

        playerMusic = player.transform.FindChild("Main Camera").transform.FindChild("Music").GetComponent<AudioSource>();
        testswapSource = GameObject.Find("TestSwapSoundsource").GetComponent<AudioSource>(); 

        droneB = GameObject.Find("DroneB");
        dbSource = droneB.GetComponent<AudioSource>();
        droneC = GameObject.Find("DroneC");
        dcSource = droneC.GetComponent<AudioSource>();

        glassShatterSound = GameObject.Find("Glass Shatter").GetComponent<AudioSource>();

        arrowScreens = new GameObject[3];
        arrowScreens[0] = GameObject.Find("Computer Screen Arrow").transform.FindChild("Screen").gameObject;
        arrowScreens[1] = GameObject.Find("Computer Screen Arrow2").transform.FindChild("Screen").gameObject;
        arrowScreens[2] = GameObject.Find("Computer Screen Table").transform.FindChild("Screen").gameObject;

        //Sounds
        plasmaSounds[0] = Resources.Load("Audio/Sounds/Objects/Drone/Obj_Drone_ExplosionBuildup") as AudioClip;
        plasmaSounds[1] = Resources.Load("Audio/Sounds/Objects/Plasma/Obj_Plasma_ZappingPlayer") as AudioClip;
        plasmaSounds[2] = Resources.Load("Audio/Sounds/Objects/Plasma/Obj_Plasma_ActiveHum") as AudioClip;

        //Fx
        //Start
        plasma = new Plasma[5];
        // Only emitters 0 to 2 take a plasmaBuildUpFX from their parent. Drone B's effect and
        // light are added to slot 3 below, and the drone guide gets an emitter but no buildup
        // effect.
        for (int i = 0; i < 3; i++)
        {
            plasma[i] = plasmaEmitters[i].GetComponent<Plasma>();
            plasmaFX[i] = plasmaEmitters[i].transform.parent.transform.FindChild("plasmaBuildUpFX").GetComponent<ParticleSystem>();
            plasmaBuildupLights[i] = plasmaEmitters[i].transform.parent.transform.FindChild("plasmaBuildUpFX").transform.GetChild(0).GetComponent<Light>();
        }
        // Slots 3 and 4 come from the drones' own children, so plasma holds five entries while
        // plasmaFX holds four.
        plasma[3] = droneB.transform.FindChild("PlasmaEmitter - Altered").GetComponent<Plasma>();
        plasma[4] = droneGuide.transform.FindChild("PlasmaEmitter - Altered").GetComponent<Plasma>();
        
        plasmaFX[3] = droneB.transform.FindChild("plasmaBuildUpFX").GetComponent<ParticleSystem>();
        plasmaBuildupLights[3] = droneB.transform.FindChild("plasmaBuildUpFX").transform.GetChild(0).GetComponent<Light>();

        // Every emitter, buildup effect and light starts off; the step methods switch them on only
        // around scripted zaps.
        foreach (Plasma plasmaSc in plasma) 
        {
            plasmaSc.Emit = false;
        }
        foreach (ParticleSystem fx in plasmaFX) 
        {
            fx.enableEmission = false;
        }
        foreach (Light light in plasmaBuildupLights)
        {
            light.enabled = false;
        }

        plasmaFX[3].enableEmission = false;
        plasmaBuildupLights[3].enabled = false;

        //Misc
        eventPlasma = new Plasma[tutAssets[48].transform.childCount];
        for (int i = 0; i < eventPlasma.Length; i++) 
        {
            eventPlasma[i] = tutAssets[48].transform.GetChild(i).GetComponent<Plasma>();
        }
        foreach (Plasma eventSc in eventPlasma)
        {
            eventSc.Emit = false;
        }

        //Observation Room Screens
        for (int i = 0; i < ObsRoomScreens.Length; i++) 
        {
            // Each observation room screen child must contain a child named Screen; setScreens
            // writes to these.
            ObsRoomScreens[i] = GameObject.Find("ObservationRoom Screens").transform.GetChild(i).transform.FindChild("Screen").gameObject;
        }

        //SubAssets
        //Area 1
        shockwaveBetaLever[0] = tutAssets[11].transform.FindChild("Glass").gameObject;
        // The glass and lever are hidden further down and appear in n6.
        shockwaveBetaLever[1] = tutAssets[11].transform.FindChild("ShockwaveB_Lever").gameObject;

        //Area 2
        testingChamLights = new GameObject[2];
        // Finds the objects named Testingchamber Light 0 and 1; n7 dims them and then brings them
        // back up.
        for (int i = 0; i < 2; i++) 
        {
            testingChamLights[i] = GameObject.Find("Testingchamber Light " + i);
        }

        //Area 3
        gloveProp = new GameObject[8];
        // Eight glove case props: 0 to 5 are swapped or hidden when the glove is taken in n1, and
        // 6 and 7 are the case lids.
        for (int i = 0; i < 8; i++) 
        {
            gloveProp[i] = GameObject.Find("Glove Interact Box").transform.FindChild("Prop " + i).gameObject;
        }
        generalLight = GameObject.Find("generalLight");

        //Misc
        testTable = GameObject.Find("Testing chamber Table");
        spawnPointPos = new Vector3[GameObject.Find("UserTestingSpawnPoints").transform.childCount];
        for (int i = 0; i < spawnPointPos.Length; i++) 
        {
            spawnPointPos[i] = GameObject.Find("UserTestingSpawnPoints").transform.GetChild(i).position;
        }

        //SetDefault
        tutAssets[8].SetActive(true);
        // All three moving platforms start hidden, while tutAssets[8] starts shown and is hidden
        // in n4.
        tutAssets[11].SetActive(false);
        tutAssets[13].SetActive(false);
        tutAssets[14].SetActive(false);

        chamberDoorStartingPos = tutAssets[6].transform.localPosition;
        // The lids' authored rotations are copied into slots 2 and 3 before the lids are forced to
        // the closed rotations, so n1 can lerp them back.
        gloveCaseRotations[0] = new Quaternion(1, -0.0001375157f, 0, 0);
        gloveCaseRotations[1] = new Quaternion(0, 0, 0.0001375157f, 1);
        gloveCaseRotations[2] = gloveProp[6].transform.localRotation;
        gloveCaseRotations[3] = gloveProp[7].transform.localRotation;
        gloveProp[6].transform.localRotation = gloveCaseRotations[0];
        gloveProp[7].transform.localRotation = gloveCaseRotations[1];
        // The glove pickup collider stays off until n1 reaches the end of the drone's glove line.
        tutAssets[5].GetComponent<Collider>().enabled = false;
        shockwaveBetaPositions[0] = new Vector3(shockwaveBetaLever[0].transform.localPosition.x, shockwaveBetaLever[0].transform.localPosition.y, shockwaveBetaLever[0].transform.localPosition.z - 3);
        shockwaveBetaPositions[1] = new Vector3(shockwaveBetaLever[1].transform.localPosition.x, shockwaveBetaLever[1].transform.localPosition.y, shockwaveBetaLever[1].transform.localPosition.z - 3);

        //LOAD AUDIO
        tempClip = Resources.LoadAll("Dialogue/TutDrone", typeof(AudioClip));
        // Each loaded object is cast one by one because LoadAll returns Object[].
        TutDrone = new AudioClip[tempClip.Length];
        for (int i = 0; i < TutDrone.Length; i++) 
        {
            TutDrone[i] = tempClip[i] as AudioClip;
        }

        tempClip = Resources.LoadAll("Dialogue/TutHuman", typeof(AudioClip));
        TutHuman = new AudioClip[tempClip.Length];
        for (int i = 0; i < TutHuman.Length; i++) 
        {
            TutHuman[i] = tempClip[i] as AudioClip;
        }

        tempClip = Resources.LoadAll("Dialogue/TutDroneB", typeof(AudioClip));
        TutDroneB = new AudioClip[tempClip.Length];
        for (int i = 0; i < TutDroneB.Length; i++) 
        {
            TutDroneB[i] = tempClip[i] as AudioClip;
        }

        tempClip = Resources.LoadAll("Dialogue/TutAlly", typeof(AudioClip));
        TutAlly = new AudioClip[tempClip.Length];
        for (int i = 0; i < TutAlly.Length; i++) 
        {
            TutAlly[i] = tempClip[i] as AudioClip;
        }

        // Drone C has a single line, loaded by its path rather than by folder.
        TutDroneC = new AudioClip[1];
        TutDroneC[0] = Resources.Load("Dialogue/TutDroneC/Tut_Dc_00", typeof(AudioClip)) as AudioClip;

        tempClip = Resources.LoadAll("Dialogue/TutMisc", typeof(AudioClip));
        TutMisc = new AudioClip[tempClip.Length];
        for (int i = 0; i < TutMisc.Length; i++) 
        {
            TutMisc[i] = tempClip[i] as AudioClip;
        }

        // Fixed sound slots used across the steps: 0 glass breaking, 1 plasma zap, 2 drone
        // explosion, 3 plasma activation, 4 the music track that n7 swaps in.
        TutSounds = new AudioClip[5];
        TutSounds[0] = Resources.Load("Audio/Sounds/Objects/Glass/Obj_Glass_Breaking", typeof(AudioClip)) as AudioClip;
        TutSounds[1] = Resources.Load("Audio/Sounds/Objects/Plasma/Obj_Plasma_ZappingPlayer", typeof(AudioClip)) as AudioClip;
        TutSounds[2] = Resources.Load("Audio/Sounds/Objects/Drone/Obj_Drone_Explosion", typeof(AudioClip)) as AudioClip;
        TutSounds[3] = Resources.Load("Audio/Sounds/Objects/Plasma/Obj_Plasma_Activation", typeof(AudioClip)) as AudioClip;
        TutSounds[4] = Resources.Load("Audio/Music/Background Music 4 test", typeof(AudioClip)) as AudioClip;

        tempClip = Resources.LoadAll("Dialogue/Hints", typeof(AudioClip));
        TutHints = new AudioClip[tempClip.Length];
        for (int i = 0; i < TutHints.Length; i++) 
        {
            TutHints[i] = tempClip[i] as AudioClip;
        }

        // Glove model renderers stay hidden until the glove is picked up in n1.
        tutAssets[3].renderer.enabled = false;
        tutAssets[4].renderer.enabled = false;
        tutAssets[58].renderer.enabled = false;

        tutAssets[19].SetActive(true);
        shockwaveBetaLever[0].SetActive(false);
        shockwaveBetaLever[1].SetActive(false);

        loadDialogue();

        // Requires a HUD object with a Subtitle component. Its two portrait slots start with
        // portraits 0 and 1, and n7 and n9 replace them as speakers change.
        subComp = GameObject.Find("HUD").GetComponent<Subtitle>();
        subComp.position[0].Image = portraits[0];
        subComp.position[1].Image = portraits[1];
    }

    /// <summary>
    /// Runs after every Update, so each step sees trigger states and positions already updated this
    /// frame. flashScreens runs on every step, before the current step method.
    /// </summary>
    private void LateUpdate ()
    {
        flashScreens();
        switch(narrativeStep)
        {
            case 0: n0(); break;
            case 1: n1(); break;
            case 2: n2(); break;
            case 3: n3(); break;
            case 4: n4(); break;
            case 5: n5(); break;
            case 6: n6(); break;
            case 7: n7(); break;   
            case 8: n8(); break;
            case 9: n9(); break;
            case 10: n10(); break;
            default: break;
        }
	}

    /// <summary>
    /// Intro and walk-in. The view fades in, the starting camera plays and control passes to the
    /// player. The human's wake-up lines, the drone greeting and a scripted demo tour follow, and
    /// then the drone leads the player to the next door.
    /// </summary>
    private void n0()
    {
        // Keeps every observation room screen on image 3 throughout this step.
        setScreens(3);
        //Intro cam
        if(!playedStartCam)
        {
            // Until the intro camera is done, the player object is disabled and the camera rig
            // tutAssets[22], animated below, is enabled.
            showBar = true;
            //Remove player
            if(player.activeInHierarchy)
            {
                player.SetActive(false);
            }

            //Start intro
            if (!tutAssets[22].activeInHierarchy)
            {
                tutAssets[22].SetActive(true);
            }
            
            // Eases the bar divisor from 1.5 toward 10 at 0.2 of the remaining gap per second. At
            // 60 fps each frame closes about 0.33% of the gap, so after 5 s about 37% of the 8.5
            // gap is left, putting wakeUpLerp near 6.9.
            if (showBar && Time.time > wakeUpDelay)
                wakeUpLerp = Mathf.Lerp(wakeUpLerp, 10f, 0.2f * Time.deltaTime);
            // 3.5 s after start the camera clip plays. startingCamTimer is set to the clip's end,
            // and the -1 check stops the clip from being restarted.
            if(Time.time > wakeUpDelay + 2f && startingCamTimer == -1)
            {
                tutAssets[22].animation.Play("Tut StartingCamera");
                startingCamTimer = Time.time + tutAssets[22].animation.clip.length;
            }
        }

        //HUD
        if(!player.activeInHierarchy)
        {
            HUDControl.GetHUD("crosshair").SetActive(false);
        }
        else
        {
            HUDControl.GetHUD("crosshair").SetActive(true);
        }

        //STEP 0
        if (Time.time > wakeUpDelay + 5f && Time.time > startingCamTimer)
        {
            // Runs once the time is both 5 s past wakeUpDelay and past the camera clip's end; the
            // clip started 3 s earlier, so startingCamTimer is already set. These states are
            // re-applied every frame after that.
            tutAssets[22].SetActive(false);
            player.SetActive(true);
            showBar = false;

            playedStartCam = true;
        }

        //Human voice step
        if (humanVoiceStep == -1)
        {
            // This is the subtitle-then-clip pattern used throughout. The caption check runs in
            // the same frame just before playDialogue and tests the same counter, so the caption
            // shows on the frame the clip starts; on later frames the counter has moved on.
            Subtitle.Show(SThuman[0], TutHuman[0].length, 0);
        }
        playDialogue("Human", 0, 0f);

        //Step0 pt2
        if (humanVoiceStep == 0 && Time.time > humanDiagTimer) 
        {
            Subtitle.Show(SThuman[1], 5.600f, 0);
        }
        playDialogue("Human", 1, 0f);
        // Second caption inside clip 1. playDialogue set humanDiagTimer to the clip's end, so this
        // fires 3.156 s before it ends, and moving subTitleStep from -1 to 0 keeps it to one
        // frame.
        if (humanVoiceStep == 1 && Time.time > humanDiagTimer - 3.156f && subTitleStep == -1)
        {
            Subtitle.Show(SThuman[2], 3.500f, 0);
            subTitleStep = 0;
        }

        //Move Step
        if (Vector3.Distance(player.transform.position, tutAssets[21].transform.position) < 3f)
        {
            // The slot trigger's counter is rewritten every frame: 1 while the player is within 3
            // units, 0 otherwise.
            tutAssets[21].transform.FindChild("SlotTrigger").GetComponent<Trigger>().stateCounter = 1;
        }
        else
        {
            tutAssets[21].transform.FindChild("SlotTrigger").GetComponent<Trigger>().stateCounter = 0;
        }

        // The greeting needs the player within 2 units. playDialogue plays drone index 1 only
        // after index 0, so the greeting must play before the door line below can.
        if (Vector3.Distance(player.transform.position, tutAssets[21].transform.position) < 2f)
        {
            if (droneVoiceStep == -1)
            {
                Subtitle.Show(STdrone[0], TutDrone[0].length, 1);
            }
            playDialogue("Drone", 0, 0);
        }
        // Latches when the door trigger first reports 1, so the drone's door line can still play
        // after the trigger changes back.
        if (tutAssets[21].GetComponent<Trigger>().stateCounter == 1)
        {
            doorHasBeenOpened = true;
        }
        if (doorHasBeenOpened)
        {
            playDialogue("Drone", 1, 0f);
            // subTitleStep reaches 0 only after the human's third caption, so this drone caption
            // waits for it and then parks the shared counter at 99.
            if (droneVoiceStep == 1 && subTitleStep == 0)
            {
                subTitleStep = 99;
                Subtitle.Show(STdrone[1], TutDrone[1].length, 1);
            }
            //Demo comes in here

            if (droneVoiceStep == 1)
            {
                // Jumps the drone counter from 1 to 14 so the demo clips from TutDrone[15] onward
                // become the next playable ones; n1 maps the demo's final value back to 1.
                droneVoiceStep = 14;
            }
        }
        // Starts the demo once the door line's timer has passed. droneAnimationStep 0 prevents a
        // restart, and demoTimer delays the first demo line by 1.5 s.
        if (droneVoiceStep == 14 && droneAnimationStep == -1 && Time.time > droneDiagTimer)
        {
            droneAnimationStep = 0;
            droneGuide.animation.Play("Tut Demo 0");
            demoTimer = Time.time + 1.5f;
            demoAnimStep = 0;
        }
        // Demo stage 0 plays clip 15. When its timer passes, the drone moves to Tut Demo 1 and
        // stage 1 begins 2.5 s later.
        if (demoAnimStep == 0 && Time.time > demoTimer)
        {
            if (droneVoiceStep == 14)
                Subtitle.Show(STDemo[0], TutDrone[15].length, 1);

            playDialogue("Drone", 15, 0f);
            if (droneVoiceStep == 15 && Time.time > droneDiagTimer)
            {
                droneGuide.animation.Play("Tut Demo 1");
                demoTimer = Time.time + 2.5f;
                demoAnimStep = 1;
            }
        }
        // Stage 1 plays clips 16 and 17 back to back with 0.5 s gaps. When clip 16's timer passes,
        // the long STDemo[2] caption appears, and moving subTitleStep from 99 to 1 keeps it to one
        // frame.
        if (demoAnimStep == 1 && Time.time > demoTimer)
        {
            if (droneVoiceStep == 15)
                Subtitle.Show(STDemo[1], TutDrone[16].length, 1);

            playDialogue("Drone", 16, 0.5f);
            if (droneVoiceStep == 16 && subTitleStep == 99 && Time.time > droneDiagTimer)
            {
                subTitleStep = 1;
                Subtitle.Show(STDemo[2], 10f, 1);
            }

            playDialogue("Drone", 17, 0.5f);
            // Checked a frame after the counter is bumped to 19 below, so this caption appears 5.9
            // s before clip 17's timer, which is the clip's end plus 0.5 s.
            if (droneVoiceStep == 19 && Time.time > droneDiagTimer - 5.9f && subTitleStep == 1) 
            {
                subTitleStep = 2;
                Subtitle.Show(STDemo[3], 5.9f, 1);
            }

            // Moves the counter from 17 to 19 so the next playable clip is 20; clips 18 and 19 are
            // left for stage 2.
            if (droneVoiceStep == 17)
            {
                droneVoiceStep = 19;
            }
            // After clip 17 the drone says clip 20 and moves to Tut Demo 2. Clip 20 is used twice,
            // here and at the end of stage 2.
            if (droneVoiceStep == 19 && Time.time > droneDiagTimer)
            {
                if (demoAnimStep == 1)
                {
                    if (droneVoiceStep == 19)
                        Subtitle.Show(STDemo[7], TutDrone[20].length, 1);
                    playDialogue("Drone", 20, 0f);
                }
                droneGuide.animation.Play("Tut Demo 2");
                demoTimer = Time.time + 2f;
                demoAnimStep = 2;
            }
        }
        if (demoAnimStep == 2 && Time.time > demoTimer)
        {
            //Restore
            if (droneVoiceStep == 20)
            {
                // Winds the counter back from 20 to 17 so clips 18 and 19, skipped in stage 1,
                // play in this stage.
                droneVoiceStep = 17;
            }

            if (droneVoiceStep == 17)
                Subtitle.Show(STDemo[4], TutDrone[18].length, 1);
            playDialogue("Drone", 18, 0f);
            if (droneVoiceStep == 18 && Time.time > droneDiagTimer)
                Subtitle.Show(STDemo[5], 10f, 1);
            playDialogue("Drone", 19, 0f);

            if (droneVoiceStep == 19 && Time.time > droneDiagTimer - 4f && subTitleStep == 2) 
            {
                Subtitle.Show(STDemo[6], 3.600f, 1);
                subTitleStep = 3;
            }

            // Rewritten every frame of stage 2, so stage 3's check passes 2.5 s after the frame
            // demoAnimStep becomes 3.
            demoTimer = Time.time + 2.5f;
            if (droneVoiceStep == 19 && Time.time > droneDiagTimer)
            {
                if (demoAnimStep == 2)
                {
                    if (droneVoiceStep == 19)
                        Subtitle.Show(STDemo[7], TutDrone[20].length, 1);
                    playDialogue("Drone", 20, 0f);
                }
                droneGuide.animation.Play("Tut Demo 3");
                demoAnimStep = 3;
            }
        }
        // From 2.5 s into stage 3, the trigger at tutAssets[31] has its requirement cleared, and
        // the shared caption counter goes to 99, which n1's first caption waits for.
        if (demoAnimStep == 3 && Time.time > demoTimer)
        {
            tutAssets[31].GetComponent<Trigger>().requirement = 0;
            subTitleStep = 99;
        }
        // The demo hands over once its animation has finished and the player is within 4 units;
        // demoAnimStep 9 matches no stage, which ends the demo.
        if (demoAnimStep == 3 && !droneGuide.animation.isPlaying && Vector3.Distance(droneGuide.transform.position, player.transform.position) < 4f)
        {
            droneAnimationStep = 1;
            droneGuide.animation.Play("Tut Drone 1");
            demoAnimStep = 9;
        }
        //Door Anim
        if (droneAnimationStep == 1)
        {
            // The door tutAssets[2] is opened on every frame the drone is within 3 units of
            // tutAssets[1]; n1 closes it again every frame.
            if (Vector3.Distance(droneGuide.transform.position, tutAssets[1].transform.position) < 3f)
            {
                tutAssets[2].GetComponent<DoorSimple>().OpenDoor();
            }
        }
    }

    //Testing chamber area 1
    private void n1()
    {
        // Glove room. Everything above the first check runs every frame of this step: the door
        // stays closed, the human voice now comes from audioSources[1], the case light is lit and
        // the general light is off.
        tutAssets[52].SetActive(false);
        tutAssets[0].collider.enabled = true;
        tutAssets[2].GetComponent<DoorSimple>().CloseDoor();
        humanSource = audioSources[1].GetComponent<AudioSource>();
        gloveProp[5].light.intensity = 5f;
        generalLight.light.intensity = 0f;

        //STEP1
        if (droneVoiceStep == 20)
        {
            // The demo left the drone counter at 20; setting it to 1 makes clip 2 the next drone
            // clip.
            droneVoiceStep = 1;
        }
        if (droneVoiceStep == 1) 
        {
            Subtitle.Show(STdrone[2], 1.86f, 1);
        }
        playDialogue("Drone", 2, 0f);
        // Clip 2 spells out the glove's name in pieces. Each caption is keyed to the time left on
        // droneDiagTimer and to the previous subTitleStep. With the clip ending at T, captions
        // appear at T - 5.461, T - 4.871, T - 4.221, T - 3.261, T - 2.721 and T - 2.021 as
        // subTitleStep moves from 99 through 3 to 8.
        if (droneVoiceStep == 2 && Time.time > droneDiagTimer - 5.461f && subTitleStep == 99)
        {
            subTitleStep = 3;
            Subtitle.Show(STdrone[27], 5.59f, 1);
        }

        if (droneVoiceStep == 2 && Time.time > droneDiagTimer - 4.871f && subTitleStep == 3)
        {
            subTitleStep = 4;
            Subtitle.Show(STdrone[3], 5.65f, 1);
        }

        if (droneVoiceStep == 2 && Time.time > droneDiagTimer - 4.221f && subTitleStep == 4)
        {
            subTitleStep = 5;
            Subtitle.Show(STdrone[4], 5.906f, 1);
        }

        if (droneVoiceStep == 2 && Time.time > droneDiagTimer - 3.261f && subTitleStep == 5)
        {
            subTitleStep = 6;
            Subtitle.Show(STdrone[5], 5.54f, 1);
        }

        if (droneVoiceStep == 2 && Time.time > droneDiagTimer - 2.721f && subTitleStep == 6)
        {
            subTitleStep = 7;
            Subtitle.Show(STdrone[6], 5.700f, 1);
        }

        if (droneVoiceStep == 2 && Time.time > droneDiagTimer - 2.021f && subTitleStep == 7)
        {
            subTitleStep = 8;
            Subtitle.Show(STdrone[7], 2.021f, 1);
        }

        // Plays the glove dance once, then parks droneAnimationStep at 99, which n2 waits for.
        if (droneVoiceStep == 2 && droneAnimationStep == 1)
        {
            droneGuide.animation.Play("Drone Glove Dance");
            droneAnimationStep = 99;
        }

        // From 6.5 s before the clip ends, the pickup collider is on and the lids ease open; a
        // lerp factor of 10 times deltaTime closes about a sixth of the gap per frame at 60 fps.
        if (droneVoiceStep == 2 && Time.time > droneDiagTimer - 6.5f)
        {
            tutAssets[5].GetComponent<Collider>().enabled = true;
            gloveProp[6].transform.localRotation = Quaternion.Lerp(gloveProp[6].transform.localRotation, gloveCaseRotations[2], 10f * Time.deltaTime);
            gloveProp[7].transform.localRotation = Quaternion.Lerp(gloveProp[7].transform.localRotation, gloveCaseRotations[3], 10f * Time.deltaTime);
            // On pickup, the drone is silenced and its timer set 0.2 s ahead, so n2's line can
            // start almost at once. The glove models appear, the case props swap, and the Trigger
            // is destroyed before the step moves to 2.
            if (tutAssets[5].GetComponent<Trigger>().State)
            {
                droneSource.audio.Stop();
                droneDiagTimer = Time.time + 0.2f;
                tutAssets[3].renderer.enabled = true;
                tutAssets[4].renderer.enabled = true;
                tutAssets[58].renderer.enabled = true;
                gloveProp[0].renderer.enabled = false;
                gloveProp[2].SetActive(false);
                gloveProp[4].SetActive(true);
                gloveProp[1].SetActive(false);
                gloveProp[3].SetActive(true);
                gloveProp[5].light.intensity = 0f;
                Destroy(tutAssets[5].GetComponent<Trigger>());
                changeNarrativeStep();
            }
        }
    }
    //Testing chamber area 2
    private void n2()
    {
        // Runs every frame of step 2. subTitleStep stays 10 from here until n3 or n4 changes it,
        // and both read it.
        gloveProp[5].light.intensity = 0f;
        generalLight.light.intensity = 0.20f;
        //STEP2
        if (droneVoiceStep == 2) 
        {
            subTitleStep = 10;
            Subtitle.Show(STdrone[8], TutDrone[3].length, 1);
        }
        playDialogue("Drone", 3, 0f);
        // The door tutAssets[6] slides at 5 units per second. MoveTowards lands exactly on its
        // target, so the equality test below passes once the door arrives.
        tutAssets[6].transform.localPosition = Vector3.MoveTowards(tutAssets[6].transform.localPosition, new Vector3(3.733438f, -3.347116f, -15.45342f), 5 * Time.deltaTime);
        // Tut Drone 2 plays once the door has arrived, and only after the glove dance has parked
        // droneAnimationStep at 99.
        if (tutAssets[6].transform.localPosition == new Vector3(3.733438f, -3.347116f, -15.45342f) && droneAnimationStep == 99)
        {
            droneAnimationStep = 2;
            droneGuide.animation.Play("Tut Drone 2");
        }
    }

    //Testing chamber area 3
    private void n3()
    {
        // Chamber with the pressure plates. The door slides back to its starting position while
        // the human asks for the reset, and usePressurePlate moves the narrative on.
        tutAssets[7].collider.enabled = true;
        tutAssets[15].SetActive(true);
        tutAssets[6].transform.localPosition = Vector3.MoveTowards(tutAssets[6].transform.localPosition, chamberDoorStartingPos, 5 * Time.deltaTime);
        //STEP3
        if (humanVoiceStep == 1) 
        {
            Subtitle.Show(SThuman[3], TutHuman[2].length, 0);
        }
        // A 20 s delay sets humanDiagTimer 20 s past the clip's end, giving the player that long
        // before the reminder below.
        playDialogue("Human", 2, 20f);

        // 10 is left by the drone's line in n2; 11 marks this line as shown, and n4 takes either.
        if (humanVoiceStep == 2 && Time.time > humanDiagTimer - 8.593f && subTitleStep == 10)
        {
            subTitleStep = 11;
            Subtitle.Show(SThuman[4], 8.600f, 0);
        }

        // Reminder: 20 s after clip 2 ends, and then every 55 s, the cube hint plays as a one-shot
        // with its caption.
        if (Time.time > humanDiagTimer)
        {
            humanSource.PlayOneShot(TutMisc[15]);
            Subtitle.Show(SThuman[5], TutMisc[15].length, 0);
            humanDiagTimer = Time.time + 55f;
        }
    }

    //Testing chamber area 4
    private void n4()
    {
        //Refill smog
        if (humanVoiceStep == 2)
        {
            // Entering step 4 with the human still on step 2 cuts off any reminder and zeroes the
            // timer, freeing the next human check.
            humanSource.Stop();
            humanDiagTimer = 0;
        }

        // subTitleStep is 10 or 11 from n2 and n3; resetting it to 0 prepares for n5's captions.
        if (droneVoiceStep == 3 && subTitleStep >= 10)
        {
            subTitleStep = 0;
            Subtitle.Show(STdrone[9], TutDrone[4].length + 0.5f, 1);
        }
        // With a 1 s delay, droneDiagTimer - 1 equals the clip's end, which is when the swap
        // effect below fires.
        playDialogue("Drone", 4, 1f); 

        // Chamber swap effect: particles, swap sound and camera shake. The isPlaying check keeps
        // it from restarting during that last second.
        if (Time.time > droneDiagTimer - 1f && droneVoiceStep == 4 && !testswapSource.isPlaying)
        {
            tutAssets[33].particleSystem.Play();
            testswapSource.Play();
            player.GetComponent<FpsController>().CameraShake(0.25f, 0.65f);
        }

        // When the reset line's timer passes, the old room pieces tutAssets[8] and [30] vanish and
        // the table screen shows image 10.
        if (Time.time > droneDiagTimer && droneVoiceStep == 4)
        {
            tutAssets[8].SetActive(false);
            tutAssets[30].SetActive(false);
            arrowScreens[2].renderer.materials[1].SetTexture("_MainTex", screenImages[10]);
        }

        if (droneVoiceStep == 4 && Time.time > droneDiagTimer)
        {
            Subtitle.Show(STdrone[10], TutDrone[5].length + 0.5f, 1);
        }
        playDialogue("Drone", 5, 1f);

        // The node is re-shown every frame while the drone is on clip 5. Once it is drained, the
        // check just below hides it again in the same frame, so the refill branch further down
        // still sees it inactive.
        if (droneVoiceStep == 5)
            tutAssets[9].SetActive(true);
        if(tutAssets[9].activeInHierarchy)
        {
            // Draining the leaking node empties it and hides it, which moves the player on to the
            // refill part.
            if (tutAssets[9].GetComponent<MKNode>().state == MKNode.State.None)
            {
                tutAssets[9].SetActive(false);
            }
            if (tutAssets[9].activeInHierarchy)
            {
                if (Time.time > droneDiagTimer && droneVoiceStep == 5)
                {
                    if (humanVoiceStep == 2)
                    {
                        Subtitle.Show(SThuman[6], TutHuman[3].length, 0);
                    }
                    playDialogue("Human", 3, 20f); // Magenta missing
                }

                // While the node stays undrained, the drain hint repeats every 45 s after clip 3's
                // 20 s grace.
                if (humanVoiceStep == 3 && Time.time > humanDiagTimer)
                {
                    if (tutAssets[9].activeInHierarchy)
                    {
                        humanSource.PlayOneShot(TutHints[0]);
                        humanDiagTimer = Time.time + 45f;
                    }
                }
            }            
        }

        // Reached once the node is drained. If the player drained it before the human's clip 3
        // played, the human counter is forced to 3 so clip 3 is skipped, and the drone is cut off
        // with a 1 s pause.
        if (!tutAssets[9].activeInHierarchy && droneVoiceStep == 5)
        {
            if (humanVoiceStep == 2)
            {
                humanVoiceStep = 3;
                humanSource.Stop();
                humanDiagTimer = Time.time;
                droneSource.audio.Stop();
                droneDiagTimer = Time.time + 1f;
            }

            // Holding humanDiagTimer at 0 every frame while the human is on step 3 lets clip 4
            // start immediately below.
            if (humanVoiceStep == 3)
            {
                humanSource.Stop();
                humanDiagTimer = 0;
            }

            if (humanVoiceStep == 3)
            {
                Subtitle.Show(SThuman[7], TutHuman[4].length, 0);
            }
            // Clip 4 asks for the refill; its 20 s delay and the 45 s repeat below give the same
            // reminder rhythm as the drain hint.
            playDialogue("Human", 4, 20f); // Refill smog
            if (humanVoiceStep == 4 && Time.time > humanDiagTimer) 
            {
                humanSource.PlayOneShot(TutHints[1]);
                humanDiagTimer = Time.time + 45f;
            }

            //Move to pt2
            if (testTable.transform.FindChild("NRG Cell 1").GetComponent<MKNode>().state == MKNode.State.Smog)
            {
                // Refilling NRG Cell 1 to the Smog state ends this part. Every frame, the human
                // audio is stopped and the counter pinned to 4 so no further human clip plays
                // here, and the table's first close switch is set; the drone's clip 6 plays once
                // its timer passes.
                humanSource.audio.Stop();
                humanVoiceStep = 4;
                tutAssets[12].GetComponent<TestingLabTable>().closeSwitch[0] = true;

                if (droneVoiceStep == 5)
                {
                    Subtitle.Show(STdrone[11], TutDrone[6].length, 1);
                }
                playDialogue("Drone", 6, 1f); // Moving to pt2
            }
        }
        //Pt2
        if (droneVoiceStep == 6 && Time.time > droneDiagTimer - 1f && droneAnimationStep == 2)
        {
            // Clip 6 has a 1 s delay, so Tut Drone 3 starts as the clip ends; moving
            // droneAnimationStep from 2, set in n2, to 3 makes it run once.
            droneGuide.animation.Play("Tut Drone 3");
            droneAnimationStep = 3;
        }
        if (droneAnimationStep == 3 && !droneGuide.animation.isPlaying)
        {
            // Starts the shockwave test timer once, moving lumosStep from 0 to 1.
            if (lumosStep == 0)
            {
                lumosStep++;
                Debug.Log("Enable shockwave timer");
                lumosTimer = Time.time;
            }

            if (droneVoiceStep == 6)
            {
                Subtitle.Show(STdrone[12], TutDrone[7].length, 1);
            }
            playDialogue("Drone", 7, 1f); // shockwave Testing... 
        }

        //PT3
        if (droneVoiceStep == 7 && Time.time > droneDiagTimer && !testswapSource.isPlaying)
        {
            // Fires 1 s after clip 7 ends, because its timer includes the 1 s delay; isPlaying
            // keeps the effect from restarting.
            tutAssets[33].particleSystem.Play();
            testswapSource.Play();
            player.GetComponent<FpsController>().CameraShake(0.25f, 1.5f);
        }

        // 1 s after the swap effect, the first test platform tutAssets[11] appears, and the human
        // timer is zeroed so n5's first human clip can start at once.
        if (droneVoiceStep == 7 && Time.time > droneDiagTimer + 1f)
        {
            tutAssets[11].SetActive(true);
            humanDiagTimer = 0;
        }
        // At the timer plus 1.5 s the table switches are set and the step moves to 5, about 0.5 s
        // after the platform started moving.
        if (droneVoiceStep == 7 && Time.time > droneDiagTimer + 1.5f)
        {
            tutAssets[12].GetComponent<TestingLabTable>().closeSwitch[0] = true;
            tutAssets[12].GetComponent<TestingLabTable>().closeSwitch[1] = true;
            tutAssets[12].GetComponent<TestingLabTable>().refillSwitch[2] = true;

            changeNarrativeStep();
        }

        if (tutAssets[11].activeInHierarchy)
        {
            // Platform 11 travels about 9.5 units along z, from areaPositions[0] to [1], at 10
            // units per second: just under a second, finished in n5.
            tutAssets[11].transform.position = Vector3.MoveTowards(tutAssets[11].transform.position, areaPositions[1], areaPlatformMoveSpeed * Time.deltaTime);
        }
    }

    //Testing chamber zone 4
    private void n5()
    {
        // Finishes the platform move begun in n4; the inequality stops the MoveTowards call once
        // the platform arrives.
        if (tutAssets[11].activeInHierarchy && tutAssets[11].transform.position != areaPositions[1])
        {
            tutAssets[11].transform.position = Vector3.MoveTowards(tutAssets[11].transform.position, areaPositions[1], areaPlatformMoveSpeed * Time.deltaTime);
        }

        // droneDiagTimer has already passed, so this holds from the first frame: the screens
        // switch to image 11, the human's clip 5 plays, and miscDiagTimer is held at -1 as n6's
        // not-set marker.
        if (Time.time > droneDiagTimer)
        {
            setScreens(11);
            if (humanVoiceStep == 4)
            {
                Subtitle.Show(SThuman[8], 4.900f, 0);
            }
            playDialogue("Human", 5, 0f);
            miscDiagTimer = -1;
        }

        // Captions inside clip 5, which has no delay: at 10.538 s and 4.738 s before it ends,
        // moving subTitleStep from 0 to 1 to 2. The value 2 is read again in n6.
        if (humanVoiceStep == 5 && Time.time > humanDiagTimer - 10.538f && subTitleStep == 0)
        {
            subTitleStep = 1;
            Subtitle.Show(SThuman[9], 5.800f, 0);
        }
        if (humanVoiceStep == 5 && Time.time > humanDiagTimer - 4.738f && subTitleStep == 1)
        {
            subTitleStep = 2;
            Subtitle.Show(SThuman[10], 4.738f, 0);
        }

        // Clip 6 asks for the lever; its 20 s delay holds back the hint below.
        if (humanVoiceStep == 5 && Time.time > humanDiagTimer)
        {
            Subtitle.Show(SThuman[11], TutHuman[6].length, 0);
        }
        playDialogue("Human", 6, 20f);

        // From clip 6 on, the table screen cycles through images 7, 8 and 9, one per second, over
        // each 3 s of game time.
        if (humanVoiceStep > 5)
        {
            if (Time.time % 3 < 1)
            {
                arrowScreens[2].renderer.materials[1].SetTexture("_MainTex", screenImages[7]);
            }
            else if (Time.time % 3 > 1 && Time.time % 3 < 2)
            {
                arrowScreens[2].renderer.materials[1].SetTexture("_MainTex", screenImages[8]);
            }
            else if (Time.time % 3 > 2)
            {
                arrowScreens[2].renderer.materials[1].SetTexture("_MainTex", screenImages[9]);
            }
        }

        // After clip 6, controlBlast(false) gives the blast doors doorState true every frame, and
        // TutHints[3] repeats every 60 s once clip 6's 20 s grace is over.
        if (humanVoiceStep == 6)
        {
            controlBlast(false);
            if (Time.time > humanDiagTimer)
            {
                humanSource.PlayOneShot(TutHints[3]);
                humanDiagTimer = Time.time + 60f;
            }
        }
    }
    /// <summary>
    /// Shockwave test beta and the drone's first malfunction. The lever rig slides in and the human
    /// orders another block. The drone objects and is zapped by emitter 0, then imports the block
    /// while the human comments, and a hint loop runs until the next step.
    /// </summary>
    private void n6()
    {
        // If step 6 starts while the human is still on step 5 or below, the human voice is cut and
        // forced to step 6, so clip 7 is next.
        if (humanVoiceStep <= 5)
        {
            humanSource.audio.Stop();
            humanVoiceStep = 6;
            humanDiagTimer = Time.time + 1f;
        }
        // Pulls any future timer back to now: the 1 s just set, the 20 s grace or a 60 s hint
        // wait. Time.time must then exceed it, so clip 7 starts on the next frame.
        if (humanVoiceStep == 6 && Time.time < humanDiagTimer)
            humanDiagTimer = Time.time;
        

        // tutAssets[35] slides along +z at 1 unit per second; its target is recomputed 3 units
        // ahead each frame, so the speed stays constant. It is hidden 3 s after it is first seen
        // here, using the -1 that n5 left in miscDiagTimer.
        if (tutAssets[35].activeInHierarchy)
        {
            if(miscDiagTimer == -1)
                miscDiagTimer = Time.time + 3f;
            tutAssets[35].transform.position = Vector3.MoveTowards(tutAssets[35].transform.position, new Vector3(tutAssets[35].transform.position.x, 
            tutAssets[35].transform.position.y, tutAssets[35].transform.position.z + 3), 1 * Time.deltaTime);
            if (Time.time > miscDiagTimer)
                tutAssets[35].SetActive(false);
        }


        // On the first frame, the glass and lever are shown and controlBlast(true) gives every
        // blast door doorState false. After that, both objects slide 3 units at 1 unit per second,
        // taking 3 s.
        if (shockwaveBetaLever[0] != null)
        {
            if (!shockwaveBetaLever[0].activeInHierarchy)
            {
                shockwaveBetaLever[0].SetActive(true);
                shockwaveBetaLever[1].SetActive(true);
                controlBlast(true);
            }


            if (shockwaveBetaLever[0].activeInHierarchy)
            {
                shockwaveBetaLever[0].transform.localPosition = Vector3.MoveTowards(shockwaveBetaLever[0].transform.localPosition, shockwaveBetaPositions[0], 1 * Time.deltaTime);
                shockwaveBetaLever[1].transform.localPosition = Vector3.MoveTowards(shockwaveBetaLever[1].transform.localPosition, shockwaveBetaPositions[1], 1 * Time.deltaTime);
            }
        }


        // Clip 7 asks for another block; its 0.5 s delay sets when the drone's reply can start.
        if (humanVoiceStep == 6 && Time.time > humanDiagTimer)
        {
            Subtitle.Show(SThuman[12], TutHuman[7].length, 0);
        }
        playDialogue("Human", 7, 0.5f); // Get another monokrome               

        //Test reaction
        if (Time.time > humanDiagTimer && humanVoiceStep == 7)
        {
            if (droneVoiceStep == 7)
            {
                Subtitle.Show(STdrone[13], TutDrone[8].length + 1f, 1);
            }
            // The drone's reply is clip 8. droneGuideRotation is refreshed every frame until the
            // human moves on, so the rotation restored after the zap is the one from just before
            // it, and the warning screens start flashing.
            playDialogue("Drone", 8, 1f);
            droneGuideRotation = droneGuide.transform.rotation;
            flashwarningScreens = true;
        }
        if (Time.time > droneDiagTimer && droneVoiceStep == 8)
        {
            if (humanVoiceStep == 7)
            {
                Subtitle.Show(SThuman[13], TutHuman[8].length, 0);
            }
            playDialogue("Human", 8, 0.5f);
        }

        //Electricity begin
        if (Time.time > humanDiagTimer && humanVoiceStep == 8 && droneVoiceStep < 9)
        {
            // The first frame of the build-up stamps plasmaTimer 3.3 s ahead, plays the build-up
            // sound and lights emitter 0's particles and light; plasmaBuildUp stops this from
            // repeating.
            if (!plasmaBuildUp)
            {
                plasmaTimer = Time.time + 3.3f;
                plasmaBuildUp = true;
                plasmaEmitters[0].transform.parent.transform.audio.PlayOneShot(plasmaSounds[0]);
                plasmaFX[0].enableEmission = true;
                plasmaBuildupLights[0].enabled = true;
            }

            // After 3.3 s, emitter 0 fires, its particles stop and the drone's yelp, clip 9, plays
            // with a 3 s delay. Once the counter reaches 9, the outer droneVoiceStep < 9 test
            // closes this block.
            if (Time.time > plasmaTimer)
            {
                plasma[0].Emit = true;
                plasmaFX[0].enableEmission = false;
                if (droneVoiceStep == 8)
                {
                    Subtitle.Show(STdrone[14], TutDrone[9].length + 2f, 1);
                }
                playDialogue("Drone", 9, 3f);
                droneGuide.audio.PlayOneShot(TutSounds[1]);
            }
        }
        // Clearing plasmaBuildUp lets n7 run its own build-ups later.
        if (droneVoiceStep == 9)
        {
            plasmaBuildUp = false;
            droneGuide.animation.Play("Tut Drone 4");
            droneAnimationStep = 4;
        }
        // 1 s before clip 9's timer, which is 2 s after the clip ends, the beam and light go off
        // and the animation stops. Quaternion.Lerp clamps t to 1, so t = 2 snaps the drone
        // straight to the saved rotation.
        if (droneVoiceStep == 9 && Time.time > droneDiagTimer - 1f)
        {
            plasma[0].Emit = false;
            plasmaBuildupLights[0].enabled = false;
            droneGuide.animation.Stop();
            droneGuide.transform.rotation = Quaternion.Lerp(droneGuide.transform.rotation, droneGuideRotation, 2);
        }
        if (droneVoiceStep == 9 && Time.time > droneDiagTimer)
        {
            Subtitle.Show(STdrone[15], TutDrone[10].length, 1);
        }
        playDialogue("Drone", 10, 1f);

        // Clip 10 is the drone's broken import line. Captions at 4.5 s and 3.5 s before its timer
        // move subTitleStep from 2, set in n5, to 4.
        if (droneVoiceStep == 10 && Time.time > droneDiagTimer - 4.5f && subTitleStep == 2)
        {
            subTitleStep = 3;
            Subtitle.Show(STdrone[16], TutDrone[10].length, 1);
        }
        if (droneVoiceStep == 10 && Time.time > droneDiagTimer - 3.5f && subTitleStep == 3)
        {
            subTitleStep = 4;
            Subtitle.Show(STdrone[17], 3.5f, 1);
        }

        // After clip 10, the warning screens stop and tutAssets[57] appears. droneImportcubeStep
        // moves from 0 to 1 to 2, so emitter 4 on the drone fires once, for 2 s.
        if (droneVoiceStep == 10 && Time.time > droneDiagTimer)
        {
            flashwarningScreens = false;
            tutAssets[57].gameObject.SetActive(true);
            if (droneImportcubeStep == 0)
            {
                plasma[4].Emit = true;
                droneImportCubeTimer = Time.time + 2f;
                droneImportcubeStep = 1;
            }
        }
        if (Time.time > droneImportCubeTimer && droneImportcubeStep == 1)
        {
            plasma[4].Emit = false;
            droneImportcubeStep = 2;
        }
        // Human clip 9 has a 30 s delay, so the caption below, at the timer minus 37.87 s, appears
        // 7.87 s before the clip itself ends.
        if (Time.time > droneDiagTimer && droneVoiceStep == 10)
        {
            if (humanVoiceStep == 8)
            {
                Subtitle.Show(SThuman[14], TutHuman[9].length, 0);
            }
            playDialogue("Human", 9, 30f);
            if (humanVoiceStep == 9 && Time.time > humanDiagTimer - 37.87f && subTitleStep == 4)
            {
                subTitleStep = 5;
                Subtitle.Show(SThuman[15], 7.900f, 0);
            }
        }


        // While waiting for the next step, the blast doors get doorState true every frame, and
        // TutHints[4] repeats every 60 s after the 30 s grace.
        if (humanVoiceStep == 9)
        {
            controlBlast(false);
            if (Time.time > humanDiagTimer)
            {
                humanSource.PlayOneShot(TutHints[4]);
                humanDiagTimer = Time.time + 60f;
            }
        }

    }
    /// <summary>
    /// Drone malfunction and drone B's arrival. All three emitters zap the guide drone and the
    /// chamber swaps platforms. The drone flees once the player blocks the beams; then the window
    /// breaks, drone B enters and the sticky test begins.
    /// </summary>
    private void n7()
    {      
        // Records the shockwave test time once, moving lumosStep from 1 to 2, measured from the
        // stamp in n4.
        if (lumosStep == 1)
        {
            lumosStep++;
            Debug.Log("Completed shockwave test: " + (Time.time - lumosTimer));
            if (GameObject.Find("Lumos")) LumosAnalytics.RecordEvent("Tutorial", "Finished Shockwave", Time.time - lumosTimer, true);
        }


        // Every frame of this step the blast doors get doorState false and the table's third close
        // switch is set.
        controlBlast(true); // enable controll blast!    
        tutAssets[12].GetComponent<TestingLabTable>().closeSwitch[2] = true;
        if (droneVoiceStep == 10)
        {
            Subtitle.Show(STdrone[18], TutDrone[11].length, 1);
        }
        playDialogue("Drone", 11, 0f);

        // While the drone is on clip 11, the human source is silenced and humanDiagTimer pinned to
        // now, so human clip 10 can start as soon as its gate below opens; the warning screens
        // flash.
        if (droneVoiceStep == 11)
        {
            humanSource.audio.Stop();
            humanDiagTimer = Time.time;
            flashwarningScreens = true;
        }
        if (droneVoiceStep == 11 && Time.time > droneDiagTimer)
        {
            Subtitle.Show(STdrone[19], TutDrone[12].length, 1);
        }
        playDialogue("Drone", 12, 0f); // Initating...

        // Clip 12 is the failing initiation. Its powering-up caption shows from 4.25 s before the
        // clip's end, and the human's shout, clip 10, overlaps it from 3 s before the end.
        if (droneVoiceStep == 12 && Time.time > droneDiagTimer - 4.25f)
        {
            Subtitle.Show(STdrone[20], 4.250f, 1);
        }

        if (droneVoiceStep == 12 && Time.time > droneDiagTimer - 3f)
        {
            if (humanVoiceStep == 9)
            {
                Subtitle.Show(SThuman[16], TutHuman[10].length, 0);
            }
            playDialogue("Human", 10, 1f); // Get away..
        }

        // Drone clip 13 starts once the human is on clip 10 and the drone's clip 12 timer has
        // passed.
        if (humanVoiceStep == 10 && droneVoiceStep == 12)
        {
            if (droneVoiceStep == 12 && Time.time > droneDiagTimer)
            {
                Subtitle.Show(STdrone[21], 4.250f, 1);
            }
            playDialogue("Drone", 13, 0f);
        }
        if (droneVoiceStep == 13 && Time.time > droneDiagTimer - 3.2f && subTitleStep == 5)
        {
            // The reboot caption comes 3.2 s before clip 13 ends, moving subTitleStep from 5, set
            // in n6, to 6.
            subTitleStep = 6;
            Subtitle.Show(STdrone[22], 3.2f, 1);
        }

        // From 8 s before clip 13 ends, a single volley runs. Build-up sounds play at the three
        // chamber emitters, and all four buildup effects and lights come on, drone B's included;
        // n7Cry blocks a second volley.
        if (droneVoiceStep == 13 && Time.time > droneDiagTimer - 8f && humanVoiceStep == 10)
        {
            if (!plasmaBuildUp && !n7Cry)
            {
                plasmaEmitters[0].transform.parent.transform.audio.PlayOneShot(plasmaSounds[0]);
                plasmaEmitters[1].transform.parent.transform.audio.PlayOneShot(plasmaSounds[0]);
                plasmaEmitters[2].transform.parent.transform.audio.PlayOneShot(plasmaSounds[0]);
                foreach (ParticleSystem fx in plasmaFX)
                {
                    fx.enableEmission = true;
                }
                foreach (Light light in plasmaBuildupLights)
                {
                    light.enabled = true;
                }
                plasmaTimer = Time.time + 3.3f;
                plasmaBuildUp = true;
            }

            // The volley fires in the 1 s window after the 3.3 s build-up, and the yelp and zap
            // sound play once, guarded by n7Cry.
            if (plasmaBuildUp && Time.time > plasmaTimer && Time.time < plasmaTimer + 1f)
            {
                plasma[0].Emit = true;
                plasma[1].Emit = true;
                plasma[2].Emit = true;
                foreach (ParticleSystem fx in plasmaFX)
                {
                    fx.enableEmission = false;
                }
                droneGuide.animation.CrossFade("Tut Drone 4");
                if (!n7Cry)
                {
                    Subtitle.Show(STdrone[14], TutDrone[9].length + 1f, 1);
                    droneSource.PlayOneShot(TutDrone[9]);
                    droneGuide.audio.PlayOneShot(plasmaSounds[1]);
                    n7Cry = true;
                }
            }
            // After that window all five emitters and all four lights go off, and plasmaBuildUp is
            // cleared for the next build-up at human clip 11.
            if (plasmaBuildUp && Time.time > plasmaTimer + 1f)
            {
                foreach (Plasma plasmaSc in plasma)
                {
                    plasmaSc.Emit = false;
                }

                foreach (Light light in plasmaBuildupLights)
                {
                    light.enabled = false;
                }

                plasmaBuildUp = false;
            }
        }
        // From 3.5 s before clip 13 ends, once the volley has run, the drone's animation is
        // stopped each frame.
        if (droneVoiceStep == 13 && humanVoiceStep == 10 && Time.time > droneDiagTimer - 3.5f && n7Cry)
        {
            droneGuide.animation.Stop();
        }
        // In the 1.5 s after clip 13, the swap effect plays, cubes 0 and 1 are hidden,
        // tutAssets[13] and [38] appear, platform 11 sinks toward areaPositions[2] and platform 13
        // moves toward [4]. At 10 units per second, platform 13's 7.4 units take about 0.74 s and
        // platform 11's 11.5 units about 1.15 s, both inside the window.
        if (droneVoiceStep == 13 && Time.time > droneDiagTimer && Time.time < droneDiagTimer + 1.5f && humanVoiceStep == 10)
        {
            if (!testswapSource.isPlaying)
            {
                tutAssets[33].particleSystem.Play();
                testswapSource.Play();
                player.GetComponent<FpsController>().CameraShake(0.25f, 1.5f);
            }
            if (testCubes[0].activeInHierarchy)
            {
                testCubes[0].SetActive(false);
            }
            if (testCubes[1].activeInHierarchy)
            {
                testCubes[1].SetActive(false);
            }

            tutAssets[13].SetActive(true);

            if (tutAssets[13].activeInHierarchy)
            {
                tutAssets[11].transform.position = Vector3.MoveTowards(tutAssets[11].transform.position, areaPositions[2], areaPlatformMoveSpeed * Time.deltaTime);
                tutAssets[13].transform.position = Vector3.MoveTowards(tutAssets[13].transform.position, areaPositions[4], areaPlatformMoveSpeed * Time.deltaTime);
            }
            tutAssets[13].SetActive(true);
            tutAssets[38].SetActive(true);
        }
        // Platform 11 is hidden once it reaches its lowered point; this check runs every frame of
        // the step.
        if (tutAssets[11].transform.position == areaPositions[2])
        {
            tutAssets[11].SetActive(false);
        }
        // After the window, the swap effect plays again, with the activation sound on the frame
        // platform 13 is still active. Platform 13 is then hidden and the human's clip 11 starts,
        // which ends this block.
        if (droneVoiceStep == 13 && Time.time > droneDiagTimer + 1.5f && humanVoiceStep == 10)
        {
            if (!testswapSource.isPlaying)
            {
                tutAssets[33].particleSystem.Play();
                testswapSource.Play();
                player.GetComponent<FpsController>().CameraShake(0.7f, 0.15f);
            }
            if (tutAssets[13].activeInHierarchy)
            {
                testswapSource.PlayOneShot(TutSounds[3]);
            }

            tutAssets[13].SetActive(false);
            if (humanVoiceStep == 10)
            {
                Subtitle.Show(SThuman[17], TutHuman[11].length, 0);
            }
            playDialogue("Human", 11, 1f); // Damn..
        }
        // After clip 11, emitters 0 and 1 build up for 3.3 s and then fire every frame until the
        // drone flees at droneAnimationStep 5. The yelp repeats after its own length plus 3 or 4
        // s, since the integer Random.Range excludes its upper bound.
        if (humanVoiceStep == 11 && Time.time > humanDiagTimer && droneAnimationStep < 5)
        {
            if (!plasmaBuildUp)
            {
                for (int i = 0; i < 2; i++)
                {
                    plasmaEmitters[i].transform.parent.transform.audio.PlayOneShot(plasmaSounds[0]);
                    plasmaFX[i].enableEmission = true;
                    plasmaBuildupLights[i].enabled = true;
                }
                plasmaTimer = Time.time + 3.3f;
                plasmaBuildUp = true;
            }

            if (plasmaBuildUp && Time.time > plasmaTimer)
            {
                for (int i = 0; i < 2; i++)
                {
                    plasma[i].Emit = true;
                    plasmaFX[i].enableEmission = false;
                }
                droneGuide.animation.CrossFade("Tut Drone 4");
                if (Time.time > tempTimer)
                {
                    droneSource.PlayOneShot(TutDrone[9]);
                    droneGuide.audio.PlayOneShot(plasmaSounds[1]);
                    tempTimer = Time.time + TutDrone[9].length + Random.Range(3, 5);
                }
            }
        }

        // Pleading lines while the beams hit: Random.Range(1, 3) gives 1 or 2, picking TutMisc[1]
        // with STdrone[23] or TutMisc[2] with STdrone[24]. The next plea waits for the clip's
        // length plus 2 or 3 s, and droneBeingTortured keeps playDialogue's cleanup from calling
        // droneSource.Stop.
        if (droneAnimationStep == 4 && Time.time > humanDiagTimer + 1f && humanVoiceStep == 11 && Time.time > plasmaTimer)
        {
            droneBeingTortured = true;
            if (Time.time > miscDiagTimer)
            {
                int i = Random.Range(1, 3);
                droneSource.PlayOneShot(TutMisc[i]);
                Subtitle.Show(STdrone[22 + i], TutMisc[i].length - 0.5f, 1);
                miscDiagTimer = Time.time + TutMisc[i].length + Random.Range(2, 4);
            }
        }

        // The story moves past the zapping only once the player blocks both beams, since drone
        // clip 14 is played only in the block below. The first blocked frame starts a 1 s flee
        // countdown, with 0 as the not-set value from Start.
        if ((plasma[1].Blocked && plasma[0].Blocked) && droneAnimationStep == 4 && humanVoiceStep == 11)
        {
            playerBlockedBeams = true;
            if (droneFleeTimer == 0)
            {
                droneFleeTimer = Time.time + 1f;
            }
        }
        if (playerBlockedBeams)
        {
            droneBeingTortured = false;
        }

        //Block bad result
        if (humanVoiceStep == 11 && playerBlockedBeams && droneVoiceStep == 13)
        {
            // After that second, the drone flees with Tut Drone 5, screams clip 14 and every
            // emitter is switched off; droneAnimationStep 5 also ends the zapping block above.
            if (Time.time > droneFleeTimer && droneAnimationStep == 4)
            {
                droneGuide.animation.Play("Tut Drone 5");
                droneAnimationStep = 5;
                if (droneVoiceStep == 13)
                {
                    Subtitle.Show(STdrone[26], TutDrone[14].length + 1f, 1);
                }
                playDialogue("Drone", 14, 0f);

                for (int i = 0; i < 2; i++)
                {
                    plasma[i].Emit = false;
                    plasmaBuildupLights[i].enabled = false;
                }

                foreach (Plasma plasmaSc in plasma)
                {
                    plasmaSc.Emit = false;
                }
            }
            if (Time.time > droneFleeTimer + 0.5f && droneAnimationStep == 5)
            {
                foreach (Plasma sc in plasma)
                {
                    sc.Emit = false;
                }
            }

        }
        // 1 s after the scream's timer, the human's clip 12 plays and the second portrait slot
        // switches to portraits[2].
        if (droneVoiceStep == 14 && Time.time > droneDiagTimer + 1f)
        {
            if (humanVoiceStep == 11)
            {
                Subtitle.Show(SThuman[18], TutHuman[12].length, 0);
            }
            playDialogue("Human", 12, 1f);

            if (humanVoiceStep == 12)
            {
                subComp.position[1].Image = portraits[2];
            }
        }

        // Clip 13 has no delay, so its timer is the clip's end, which anchors the window-break
        // events below.
        if (humanVoiceStep == 12 && Time.time > humanDiagTimer)
        {
            Subtitle.Show(SThuman[19], TutHuman[13].length, 0);
        }
        playDialogue("Human", 13, 0f);

        // While the human is on clip 13, the swap effect plays on any frame platform 13 is
        // inactive. Platform 13 is shown and moved to areaPositions[4] again, platform 11 sinks if
        // still active, and the screens show image 12.
        if (humanVoiceStep == 13)
        {
            if (!tutAssets[13].activeInHierarchy)
            {
                tutAssets[33].particleSystem.Play();
                testswapSource.Play();
                player.GetComponent<FpsController>().CameraShake(0.25f, 1.5f);
            }
            if (!tutAssets[13].activeInHierarchy)
            {
                // If tutAssets[38] has lost its SpringJoint, it is replaced by tutAssets[59].
                if (!tutAssets[38].GetComponent<SpringJoint>())
                {
                    tutAssets[38].SetActive(false);
                    tutAssets[59].SetActive(true);
                }
                tutAssets[13].SetActive(true);
            }
            if (tutAssets[13].activeInHierarchy)
            {
                if (tutAssets[11].activeInHierarchy)
                {
                    tutAssets[11].transform.position = Vector3.MoveTowards(tutAssets[11].transform.position, areaPositions[2], areaPlatformMoveSpeed * Time.deltaTime);
                }

                tutAssets[13].transform.position = Vector3.MoveTowards(tutAssets[13].transform.position, areaPositions[4], areaPlatformMoveSpeed * Time.deltaTime);
            }
            setScreens(12);
        }

        // From 6.5 s before clip 13 ends, the music fades unless TutSounds[4] is already set and
        // the chamber lights dim. The window goes from state 0 to 1, with explosion, shatter and
        // shake on the first frame only, because the state check comes before the swap.
        if (humanVoiceStep == 13 && Time.time > humanDiagTimer - 6.5f)
        {
            if (playerMusic.clip != TutSounds[4])
            {
                playerMusic.volume = Mathf.Lerp(playerMusic.volume, 0f, 2f * Time.deltaTime);
            }
            foreach (GameObject light in testingChamLights)
            {
                light.light.intensity = Mathf.Lerp(light.light.intensity, 0f, 15 * Time.deltaTime);
            }

            if (windowStates[0].activeInHierarchy)
            {
                glassShatterSound.PlayOneShot(TutSounds[2]);
                glassShatterSound.PlayOneShot(TutSounds[0]);
                player.GetComponent<FpsController>().CameraShake(0.3f, 1f);
            }
            windowStates[0].SetActive(false);
            windowStates[1].SetActive(true);
            tutAssets[26].SetActive(false);
            tutAssets[27].SetActive(true);
        }
        // Two captions over clip 13's end: one at 4.562 s before it, moving subTitleStep from 6 to
        // 7, and one at 0.706 s before it, moving 7 to 8, through a longer Subtitle.Show overload.
        if (humanVoiceStep == 13 && subTitleStep == 6 && Time.time > humanDiagTimer - 4.562f)
        {
            subTitleStep = 7;
            Subtitle.Show(SThuman[20], 5.738f, 0);
        }
        if (subTitleStep == 7 && Time.time > humanDiagTimer - 0.706f)
        {
            subTitleStep = 8;
            Subtitle.Show(SThuman[24], 2.000f, 0.05f, 1, 0);
        }

        // From 2.5 s before the end, the lights are lerped up to 3.3. The dimming block above
        // still runs every frame, so both pull in the same frame, this one last.
        if (humanVoiceStep == 13 && Time.time > humanDiagTimer - 2.5f)
        {
            foreach (GameObject light in testingChamLights)
            {
                light.light.intensity = Mathf.Lerp(light.light.intensity, 3.3f, 15 * Time.deltaTime);
            }
        }
        if (humanVoiceStep == 13 && Time.time > humanDiagTimer - 0.950f && Time.time < humanDiagTimer)
        {
            foreach (Plasma eventSc in eventPlasma)
            {
                eventSc.Emit = true; 
                // Started once, so the sound plays through the window.
                AudioSource eventAudio = eventSc.gameObject.transform.FindChild("Audio").GetComponent<AudioSource>();
                if (!eventAudio.isPlaying)
                    eventAudio.Play();
            }
        }
        // Switched off in the 0.2 s window from 0.3 s to 0.5 s after the clip ends.
        if (humanVoiceStep == 13 && Time.time > humanDiagTimer + 0.3f && Time.time < humanDiagTimer + 0.5f)
        {
            foreach (Plasma eventSc in eventPlasma)
            {
                eventSc.Emit = false;
                eventSc.gameObject.transform.FindChild("Audio").GetComponent<AudioSource>().Stop();
            }
        }

        // 3 s after clip 13 ends, drone B starts Tut DroneB 0 once, and the glass breaks 0.5 s
        // later.
        if (humanVoiceStep == 13 && Time.time > humanDiagTimer + 3f && dbAnimStep == -1)
        {
            droneB.animation.Play("Tut DroneB 0");
            dbAnimStep = 0;
            if (tempTimer3 == -1)
            {
                tempTimer3 = Time.time + 0.5f;
            }
        }
        // droneBEntry limits the shatter, the shake and the showing of tutAssets[56] to a single
        // frame.
        if (dbAnimStep == 0 && Time.time > tempTimer3 && !droneBEntry)
        {
            glassShatterSound.PlayOneShot(TutSounds[0]);
            player.GetComponent<FpsController>().CameraShake(0.1f, 0.25f);
            tutAssets[56].SetActive(true);
            droneBEntry = true;
        }

        // When drone B's entry animation ends, it says STdb[0]. Setting the music clip to
        // TutSounds[4] also ends the fade above, which runs only while the clip differs.
        if (dbAnimStep == 0 && !droneB.animation.isPlaying)
        {
            if (dbVoiceStep == -1)
            {
                Subtitle.Show(STdb[0], TutDroneB[0].length, 1);
            }
            playDialogue("db", 0, 0f); // You should not have done that.
            playerMusic.clip = TutSounds[4];  
        }
        // After that line, drone B plays Tut DroneB 1, and the new track starts at
        // GameManager.MusicVolume.
        if (dbVoiceStep == 0 && Time.time > dbDiagTimer && dbAnimStep == 0)
        {
            droneB.animation.Play("Tut DroneB 1");
            dbAnimStep = 1;
            playerMusic.volume = GameManager.MusicVolume;
            if (!playerMusic.isPlaying)
            {
                playerMusic.Play();
            }
        }
        // After that animation, drone B asks to resume. The table refill runs once through
        // hasRefilledSticky, the warnings stop, and the sticky test timer starts as lumosStep
        // moves from 2 to 3.
        if (dbAnimStep == 1 && !droneB.animation.isPlaying)
        {
            if (dbVoiceStep == 0)
            {
                Subtitle.Show(STdb[1], TutDroneB[1].length, 1);
            }

            playDialogue("db", 1, 0f); // Shall we finish...
            if (!hasRefilledSticky)
            {
                tutAssets[12].GetComponent<TestingLabTable>().refillSwitch[1] = true;
                tutAssets[12].GetComponent<TestingLabTable>().closeSwitch[0] = true;
                tutAssets[12].GetComponent<TestingLabTable>().closeSwitch[2] = true;
                hasRefilledSticky = true;
            }
            flashwarningScreens = false;
            if (lumosStep == 2)
            {
                lumosStep++;
                Debug.Log("Enable sticky test");
                lumosTimer = Time.time;
            }
        }
        // The threat caption comes 3.929 s before drone B's clip 1 ends; it waits for the
        // subTitleStep 8 left by the human's last caption.
        if (dbVoiceStep == 1 && Time.time > dbDiagTimer - 3.929f && subTitleStep == 8)
        {
            subTitleStep = 9;
            Subtitle.Show(STdb[2], 3.929f, 1);
        }

        // While drone B is on clip 1, platform 13 is brought back and moved to areaPositions[4],
        // and platform 11 keeps sinking if still active.
        if (dbVoiceStep == 1)
        {
            if (!tutAssets[13].activeInHierarchy)
            {
                tutAssets[13].SetActive(true);
            }
            if (tutAssets[11].activeInHierarchy)
            {
                tutAssets[11].transform.position = Vector3.MoveTowards(tutAssets[11].transform.position, areaPositions[2], areaPlatformMoveSpeed * Time.deltaTime);
            }

            tutAssets[13].transform.position = Vector3.MoveTowards(tutAssets[13].transform.position, areaPositions[4], areaPlatformMoveSpeed * Time.deltaTime);
        }
    }
    //Testing chamber zone 6
    private void n8()
    {
        //Sticky is done. Remove drone B            
        if (lumosStep == 3)
        {
            // Records the sticky test time once, moving lumosStep from 3 to 4.
            lumosStep++;
            Debug.Log("Completed sticky test: " + (Time.time - lumosTimer));
            if (GameObject.Find("Lumos")) LumosAnalytics.RecordEvent("Tutorial", "Finished Sticky", Time.time - lumosTimer, true);
        }

        if (dbVoiceStep == 1)
        {
            Subtitle.Show(STdb[3], TutDroneB[2].length, 1);
        }
        // With a 1.5 s delay, the block below starts 1.75 s before the timer, 0.25 s after clip 2
        // ends.
        playDialogue("db", 2, 1.5f);

        // Platform 13 lowers 8.8 units to areaPositions[5] at 10 per second, about 0.9 s, well
        // inside the 1.75 s before clip 3 starts, and is hidden on arrival. miscDiagTimer and
        // tempTimer go back to -1 because n9 uses both as not-set markers.
        if (dbVoiceStep == 2 && Time.time > dbDiagTimer - 1.75f)
        {
            if (testCubes[2].activeInHierarchy)
            {
                testCubes[2].SetActive(false);
            }

            tutAssets[13].transform.position = Vector3.MoveTowards(tutAssets[13].transform.position, areaPositions[5], areaPlatformMoveSpeed * Time.deltaTime);
            if (tutAssets[13].transform.position == areaPositions[5])
            {
                tutAssets[13].SetActive(false);
            }

            tutAssets[38].SetActive(false);

            if (!testswapSource.isPlaying)
            {
                tutAssets[33].particleSystem.Play();
                testswapSource.Play();
                player.GetComponent<FpsController>().CameraShake(0.25f, 1.5f);
            }
            miscDiagTimer = -1;
            tempTimer = -1;
        }
        if (dbVoiceStep == 2 && Time.time > dbDiagTimer)
        {
            Subtitle.Show(STdb[4], TutDroneB[3].length, 1);
        }
        playDialogue("db", 3, 0f);
        // On clip 3, the smog test timer starts once as lumosStep moves from 4 to 5, and the table
        // refill runs once through hasRefilledSmog.
        if (dbVoiceStep == 3)
        {
            if (lumosStep == 4)
            {
                lumosStep++;
                Debug.Log("enable smog test");
                lumosTimer = Time.time; 
            }

            if (!hasRefilledSmog)
            {
                tutAssets[12].GetComponent<TestingLabTable>().refillSwitch[0] = true;
                tutAssets[12].GetComponent<TestingLabTable>().closeSwitch[1] = true;
                tutAssets[12].GetComponent<TestingLabTable>().closeSwitch[2] = true;
                hasRefilledSmog = true;
            }
        }
        // After clip 3, platform 14 appears, with the swap effect on the first frame while it is
        // still inactive. The screens show image 13, and subTitleStep is reset to 0 for n9.
        if (dbVoiceStep == 3 && Time.time > dbDiagTimer)
        {
            if (!testswapSource.isPlaying && !tutAssets[14].activeInHierarchy)
            {
                tutAssets[33].particleSystem.Play();
                testswapSource.Play();
                player.GetComponent<FpsController>().CameraShake(0.7f, 0.15f);
            }
            tutAssets[14].SetActive(true);
            setScreens(13);
            subTitleStep = 0;
        }
        // Platform 14 travels 8.5 units along z to areaPositions[7], about 0.85 s, and
        // movedSmogPlatform then stops further moves.
        if (tutAssets[14].activeInHierarchy && !movedSmogPlatform)
        {
            tutAssets[14].transform.position = Vector3.MoveTowards(tutAssets[14].transform.position, areaPositions[7], areaPlatformMoveSpeed * Time.deltaTime);
            if (tutAssets[14].transform.position == areaPositions[7])
            {
                movedSmogPlatform = true;
            }
        }
    }
    //Actual fight
    private void n9()
    {   
        // Records the smog test time once, moving lumosStep from 5 to 6.
        if (lumosStep == 5)
        {
            lumosStep++;
            Debug.Log("Completed smog test: " + (Time.time - lumosTimer));
            if (GameObject.Find("Lumos")) LumosAnalytics.RecordEvent("Tutorial", "Finished Smog", Time.time - lumosTimer, true);
        }


        // Clip 4 has a 2 s delay and a 12 s caption; its second caption comes 5.3 s before the
        // timer, 3.3 s before the clip ends, moving subTitleStep from 0 to 2.
        if (dbVoiceStep == 3)
        {
            Subtitle.Show(STdb[5], 12f, 1);
        }
        playDialogue("db", 4, 2f);
        if (dbVoiceStep == 4 && Time.time > dbDiagTimer - 5.3f && subTitleStep == 0)
        {
            subTitleStep = 2;
            Subtitle.Show(STdb[6], 4f, 1);
        }

        // Drone B's Tut DroneB 2 plays once, as dbAnimStep moves from 1 to 2, and the warning
        // screens flash.
        if (dbVoiceStep == 4 && dbAnimStep == 1)
        {
            flashwarningScreens = true;
            dbAnimStep = 2;
            droneB.animation.Play("Tut DroneB 2");
        }
        // 2 s before clip 4 ends, drone B's build-up sound, particles and light start; moving
        // miscDiagTimer from -1 to 0 makes this happen once.
        if (dbVoiceStep == 4 && Time.time > dbDiagTimer - 4f && miscDiagTimer == -1)
        {
            dbSource.PlayOneShot(plasmaSounds[0]);
            plasmaFX[3].enableEmission = true;
            plasmaBuildupLights[3].enabled = true;
            miscDiagTimer = 0;
        }

        // From 1 s after the clip ends, tutAssets[17] is shown, with the activation sound on the
        // first frame only, and the build-up effect is switched off.
        if (dbVoiceStep == 4 && Time.time > dbDiagTimer - 1f)
        {
            if (!tutAssets[17].activeInHierarchy)
            {
                dbSource.PlayOneShot(TutSounds[3]);
            }

            tutAssets[17].SetActive(true);
            plasmaFX[3].enableEmission = false;
            plasmaBuildupLights[3].enabled = false;
        }
        if (dbVoiceStep == 4 && Time.time > dbDiagTimer)
        {
            Subtitle.Show(STdb[7], TutDroneB[5].length, 1);
        }
        playDialogue("db", 5, 0f);

        // While drone B is on clip 5 and the human hasn't reached clip 15, Tut DroneB 3 is
        // replayed whenever drone B's animation stops.
        if (dbVoiceStep == 5 && !droneB.animation.isPlaying && humanVoiceStep < 15)
        {
            droneB.animation.Play("Tut DroneB 3");
            dbAnimStep = 3;
        }
        // 1 s after drone B's clip 5 timer, the human's clip 14 plays with a 1 s delay.
        if (dbVoiceStep == 5 && Time.time > dbDiagTimer + 1f)
        {
            if (humanVoiceStep == 13)
            {
                Subtitle.Show(SThuman[21], TutHuman[14].length, 0);
            }
            playDialogue("Human", 14, 1f);
        }

        //Lose sequence
        if (humanVoiceStep == 14 && Time.time > humanDiagTimer - 4.437 && subTitleStep == 2)
        {
            // The caption comes 4.437 s before the human's timer, 3.437 s before the clip ends; it
            // sets subTitleStep back to 1, which the final caption waits for.
            subTitleStep = 1;
            Subtitle.Show(SThuman[22], TutHuman[14].length, 0);
        }

        // From the end of clip 14, the first frame plays the zap and explosion sounds and fires
        // every event emitter with its audio; tempTimer was left at -1 in n8. After the zap
        // sound's length, the window goes from state 1 to 2, with sounds only on the first frame.
        if (humanVoiceStep == 14 && Time.time > humanDiagTimer - 1f)
        {
            if (tempTimer == -1)
            {
                glassShatterSound.PlayOneShot(TutSounds[1]);
                glassShatterSound.PlayOneShot(TutSounds[2]);
                foreach (Plasma eventSc in eventPlasma)
                {
                    eventSc.Emit = true;
                    eventSc.gameObject.transform.FindChild("Audio").GetComponent<AudioSource>().Play();
                }
                tempTimer = Time.time + TutSounds[1].length;
            }

            if (Time.time > tempTimer)
            {
                if (windowStates[1].activeInHierarchy)
                {
                    glassShatterSound.PlayOneShot(TutSounds[2]);
                    glassShatterSound.PlayOneShot(TutSounds[0]);
                }
                windowStates[1].SetActive(false);
                windowStates[2].SetActive(true);
            }
        }

        if (humanVoiceStep == 15 && subTitleStep == 1)
        {
            subTitleStep = 2;
            Subtitle.Show(SThuman[23], TutHuman[15].length + 1.0f, 0);
        }
        playDialogue("Human", 15, 0f);

        // On clip 15, the event emitters and their audio stop every frame; 0.5 s before the clip
        // ends, tutAssets[17] is hidden and drone B's animation is stopped.
        if (humanVoiceStep == 15)
        {
            foreach (Plasma eventSc in eventPlasma)
            {
                eventSc.Emit = false;
                eventSc.gameObject.transform.FindChild("Audio").GetComponent<AudioSource>().Stop();
            }

            if (Time.time > humanDiagTimer - 0.5f && dbAnimStep == 3)
            {
                tutAssets[17].SetActive(false);
                droneB.animation.Stop();
            }
        }

        // After clip 15, drone C plays Tut DroneC 0 with a shatter and a shake; setting dcAnimStep
        // to 0 keeps this from repeating.
        if (humanVoiceStep == 15 && Time.time > humanDiagTimer && dcAnimStep == -1)
        {
            droneC.animation.Play("Tut DroneC 0");
            if (dcAnimStep != 0)
            {
                glassShatterSound.PlayOneShot(TutSounds[0]);
                player.GetComponent<FpsController>().CameraShake(0.1f, 0.25f);
            }
            dcAnimStep = 0;
        }

        // When drone C's animation ends, it speaks clip 0 with a 1 s delay, and the first portrait
        // slot switches to portraits[3].
        if (dcAnimStep == 0 && !droneC.animation.isPlaying)
        {
            if (dcVoiceStep == -1)
            {
                Subtitle.Show(STdc[0], TutDroneC[0].length, 0);
            }
            subComp.position[0].Image = portraits[3];
            playDialogue("dc", 0, 1f); // Drone h--c is online..
        }

        // The second drone C caption comes 3.9 s before its timer, 2.9 s before the clip ends;
        // moving STdroneCStep from 0 to 1 keeps it to once.
        if (dcVoiceStep == 0 && Time.time > dcDiagTimer - 3.9f && STdroneCStep == 0) {
            Subtitle.Show(STdc[1], 2.9f, 0);
            STdroneCStep = 1;
        }

        //Main meeting
        if (dcVoiceStep == 0 && Time.time > dcDiagTimer)
        {
            // Drone B answers with clip 6 once drone C's timer has passed.
            if (dbVoiceStep == 5 && Time.time > dbDiagTimer)
            {
                Subtitle.Show(STdb[8], TutDroneB[6].length + 0.5f, 1);
            }
            playDialogue("db", 6, 0f);
        }

        // Drone C leaves with Tut DroneC 1, and the portrait becomes portraits[4].
        if (dbVoiceStep == 6 && Time.time > dbDiagTimer && dcAnimStep == 0)
        {
            droneC.animation.Play("Tut DroneC 1");
            dcAnimStep = 1;
            subComp.position[0].Image = portraits[4];
        }
        // 1 s after drone B's reply timer, Tut DroneB 4 plays, the window breaks 0.5 s later, and
        // temporaryStep7Timer marks the clip's end, read from droneB's Animation through dbSource.
        // miscDiagTimer, misc2DiagTimer and demoTimer return to -1 as not-set markers; grabPlasma
        // relies on demoTimer's.
        if (dbVoiceStep == 6 && Time.time > dbDiagTimer + 1f && dbAnimStep == 3)
        {
            droneB.animation.Play("Tut DroneB 4");
            tempTimer2 = Time.time + 0.5f;
            temporaryStep7Timer = Time.time + dbSource.animation.GetClip("Tut DroneB 4").length;
            dbAnimStep = 4;
            miscDiagTimer = -1;
            misc2DiagTimer = -1;
            demoTimer = -1;
        }
        // From 0.5 s into the animation, the window goes from state 2 to 3, with shatter and shake
        // on the first frame only.
        if (dbAnimStep == 4 && Time.time > tempTimer2)
        {
            if (windowStates[2].activeInHierarchy)
            {
                glassShatterSound.PlayOneShot(TutSounds[0]);
                player.GetComponent<FpsController>().CameraShake(0.25f, 0.25f);
            }
            windowStates[2].SetActive(false);
            windowStates[3].SetActive(true);
        }
        // Once the animation has run its length, drone B starts its alternating beam, and n10
        // keeps calling grabPlasma.
        if (dbAnimStep == 4 && Time.time > temporaryStep7Timer)
        {
            grabPlasma();
        }
    }
    //Pt2
    private void n10()
    {
        // Final part. Drone B's beam ends when the player activates tutAssets[40], and the scene
        // swaps to its aftermath. The ally's introduction then runs, and its last line opens the
        // doors.
        if (!tutAssets[51].activeInHierarchy)
        {
            tutAssets[51].SetActive(true);
        }
        //Pt3
        if (dbAnimStep == 4 && !droneB.animation.isPlaying && !tutAssets[40].GetComponent<Level1Triggers>().activated)
        {
            // The beam cycle continues until trigger tutAssets[40] is activated, once drone B's
            // animation has finished.
            grabPlasma();
        }

        if (!tutAssets[40].activeInHierarchy)
        {
            tutAssets[40].SetActive(true);
        }
        // The blast doors get doorState true every frame of this step.
        controlBlast(false);

        // After the trigger, tutAssets[43] appears once with tutAssets[42] reparented under it at
        // a fixed offset, then flies toward drone B at 1.5 units per second. When it reaches drone
        // B, the emitter stops, Tut DroneB 5 plays and a 0.75 s timer starts.
        if (tutAssets[40].GetComponent<Level1Triggers>().activated && dbAnimStep == 4)
        {
            if (!tutAssets[43].activeInHierarchy)
            {
                tutAssets[43].SetActive(true);
                tutAssets[42].transform.parent = tutAssets[43].transform;
                tutAssets[42].transform.localPosition = new Vector3(0.01020503f, -0.04975891f, -0.01534261f);
            }
            
            if (tutAssets[43].activeInHierarchy)
            {
                tutAssets[43].transform.position = Vector3.MoveTowards(tutAssets[43].transform.position, droneB.transform.position, 1.5f * Time.deltaTime);
                if (tutAssets[43].transform.position == droneB.transform.position)
                {
                    plasma[3].Emit = false;
                    tutAssets[43].SetActive(false);
                    droneB.animation.Play("Tut DroneB 5");
                    dbAnimStep = 5;
                    misc2DiagTimer = Time.time + 0.750f;
                }
            }
        }

        // 0.75 s later the scene switches once, guarded by tutAssets[39] being inactive: drone C
        // is hidden, 28 swaps for 29, 24 for 25 and 47 for 46, and 39 is shown. misc2DiagTimer
        // returns to -1 for the interaction timer below.
        if (dbAnimStep == 5 && Time.time > misc2DiagTimer && !tutAssets[39].activeInHierarchy)
        {
            droneC.SetActive(false);
            tutAssets[28].SetActive(false);
            tutAssets[29].SetActive(true);
            tutAssets[24].SetActive(false);
            tutAssets[25].SetActive(true);
            tutAssets[39].SetActive(true);
            tutAssets[47].SetActive(false);
            tutAssets[46].SetActive(true);
            misc2DiagTimer = -1;
        }


        // The ally starts speaking 3 s after drone B reaches animation 5; the -1 check sets the
        // time once.
        if (allyIntroDelay == -1 && dbAnimStep == 5)
        {
            allyIntroDelay = Time.time + 3f;
        }


        // Before the ally speaks, the screens alternate each second between images 0 and 4.
        if (allyVoiceStep == -1)
        {
            if (Time.time % 2 > 1)
            {
                setScreens(0);
            }
            else
            {
                setScreens(4);
            }
        }
        // After the delay, the screens show image 1 and the ally's clip 0 plays.
        if (Time.time > allyIntroDelay && allyVoiceStep == -1 && allyIntroDelay > -1)
        {
            setScreens(1);
            if (allyVoiceStep == -1)
            {
                Subtitle.Show(STally[0], TutAlly[0].length, 0);
            }
            playDialogue("Ally", 0, 0f);
        }

        if (allyVoiceStep == 0 && Time.time > allyDiagTimer)
        {
            Subtitle.Show(STally[1], TutAlly[1].length, 0);
        }
        playDialogue("Ally", 1, 1f);

        // Ally clips 1 to 3 have a 1 s delay, so each of these captions shows 1 s before the
        // timer, at the end of the previous clip and a second before its own audio starts.
        if (allyVoiceStep == 1 && Time.time > allyDiagTimer - 1f)
        {
            Subtitle.Show(STally[2], TutAlly[2].length, 0);
        }

        playDialogue("Ally", 2, 1f);

        if (allyVoiceStep == 2 && Time.time > allyDiagTimer - 1f)
        {
            Subtitle.Show(STally[3], TutAlly[3].length, 0);
        }
        playDialogue("Ally", 3, 1f);

        playDialogue("Ally", 4, 1f);
        // Clip 4 starts after clip 3's timer. Its first caption needs the subTitleStep 2 left by
        // the human's last caption in n9, and the ally's captions then move it through 9, 3, 4 and
        // 5.
        if (allyVoiceStep == 4 && subTitleStep == 2)
        {
            Subtitle.Show(STally[4], TutAlly[4].length, 0);
            subTitleStep = 9;
        }
        // 6.86 s before clip 4's timer, which is 5.86 s before the clip ends.
        if (allyVoiceStep == 4 && Time.time > allyDiagTimer - 6.86f && subTitleStep == 9)
        {
            subTitleStep = 3;
            Subtitle.Show(STally[5], 5.86f, 0);
        }

        // The screens show image 2 for the last 5 s before clip 4's timer.
        if (allyVoiceStep == 4 && Time.time > allyDiagTimer - 5f)
        {
            setScreens(2);
        }

        // Shown as clip 4's timer passes, on the same frame clip 5 starts below, and sized to clip
        // 5's length.
        if (allyVoiceStep == 4 && Time.time > allyDiagTimer && subTitleStep == 3)
        {
            subTitleStep = 4;
            Subtitle.Show(STally[6], TutAlly[5].length, 0);
        }
        playDialogue("Ally", 5, 0f);
        // The last caption comes 5.364 s before clip 5 ends; while clip 5 plays, the screens show
        // image 1.
        if (allyVoiceStep == 5 && Time.time > allyDiagTimer - 5.364 && subTitleStep == 4)
        {
            subTitleStep = 5;
            Subtitle.Show(STally[7], 5.364f, 0);
        }
        if (allyVoiceStep == 5 && Time.time < allyDiagTimer)
        {
            setScreens(1);
        }

        // From 6 s before clip 5 ends, both TutorialAlterationA objects get doorState true every
        // frame.
        if (allyVoiceStep == 5 && Time.time > allyDiagTimer - 6f)
        {
            tutAssets[20].GetComponent<TutorialAlterationA>().doorState = true;
            tutAssets[23].GetComponent<TutorialAlterationA>().doorState = true;
        }

        // After clip 5, the screens return to image 3 and drone B is placed at a fixed local
        // position every frame.
        if (allyVoiceStep == 5 && Time.time > allyDiagTimer) 
        {
            setScreens(3);
            droneB.transform.localPosition = new Vector3(45.50283f, 4.572613f, -14.90094f);
        }

        // When trigger tutAssets[54] is activated, tutAssets[55] is shown and trigger
        // tutAssets[53] gets requirement 10.
        if (tutAssets[54].GetComponent<Level1Triggers>().activated)
        {
            tutAssets[55].SetActive(true);
            tutAssets[53].GetComponent<Trigger>().requirement = 10;
        }
        //Step drone b interact
        if (dbAnimStep == 5 && tutAssets[37].GetComponent<Trigger>().stateCounter == 1)
        {
            // With drone B on animation 5 and trigger tutAssets[37] at count 1, a 3 s countdown
            // starts from misc2DiagTimer's -1; after it, drone B plays Tut DroneB 6 and a 0.5 s
            // timer starts.
            if (misc2DiagTimer == -1)
            {
                misc2DiagTimer = Time.time + 3f;
            }
            if (Time.time > misc2DiagTimer)
            {
                droneB.animation.Play("Tut DroneB 6");
                dbAnimStep = 6;
                miscDiagTimer = Time.time + 0.5f;
            }
        }

        // Half a second later, tutAssets[45] is shown, and drone B is disabled once its animation
        // stops.
        if (dbAnimStep == 6 && Time.time > miscDiagTimer)
        {
            tutAssets[45].SetActive(true);
            if (!droneB.animation.isPlaying)
            {
                droneB.SetActive(false);
            }
        }
    }
    //Control mechanics
    private void grabPlasma()
    {
        // Drone B's beam alternates: it fires until plasmaTimer, then pauses 1 to 2 s, then fires
        // for 3 to 4 s, while tutAssets[42] jitters by up to 1 either way on x and z.
        if (Time.time < plasmaTimer)
        {
            plasma[3].Emit = true;
            demoTimer = -1;
        }
        else
        {
            plasma[3].Emit = false;
            // Entering with plasmaTimer in the past lands here. At t = 100, demoTimer becomes,
            // say, 101.4 and plasmaTimer -1, which marks the pause.
            if (demoTimer == -1)
            {
                demoTimer = Time.time + Random.Range(1f, 2f);
                plasmaTimer = -1;
            }
            tutAssets[42].transform.localPosition = new Vector3(tutAssets[41].transform.localPosition.x + Random.Range(-1f, 1f), tutAssets[41].transform.localPosition.y, tutAssets[41].transform.localPosition.z + Random.Range(-1f, 1f));
        }
        // When the pause ends, plasmaTimer is set 3 to 4 s ahead, say 104.9. From the next frame
        // the first branch fires until then and resets demoTimer to -1, so the following pause is
        // timed afresh.
        if (Time.time > demoTimer && plasmaTimer == -1)
        {
            plasmaTimer = Time.time + Random.Range(3f, 4f);
        }
    }
    /// <summary>
    /// Silences the human, drone, ally and drone B sources and puts the intro in its finished
    /// state: the camera is marked played, tutAssets[22] and [16] are hidden and the player is
    /// enabled.
    /// </summary>
    private void stopAudio()
    {
        humanSource.Stop();
        droneSource.Stop();
        allySource.Stop();
        dbSource.Stop();
        playedStartCam = true;
        tutAssets[22].SetActive(false);
        tutAssets[16].SetActive(false);
        player.SetActive(true);
    }

    /// <summary>
    /// The next LateUpdate runs the following step method. There is no upper bound, and values past
    /// 10 run nothing.
    /// </summary>
    public void changeNarrativeStep()
    {
        narrativeStep++;
    }
    /// <summary>
    /// Starts clip i for the named speaker (Human, Drone, Ally, db or dc) only if that speaker's
    /// timer has passed and its counter equals i - 1, then sets the timer to now plus clip length
    /// plus delay, and the counter to i. Example: Human with counter 0, i = 1, at t = 10, with a
    /// 5.6 s clip and no delay, gives timer 15.6 and counter 1. A repeat call with i = 1 fails on
    /// the counter, and a call with i = 2 fails on the timer until 15.6, so the step methods can
    /// call it every frame.
    /// </summary>
    private void playDialogue(string who, int i, float delay)
    {
        //Human dialogue
        if (who == "Human" && Time.time > humanDiagTimer && humanVoiceStep == i - 1)
        {
            humanSource.Stop();
            humanSource.clip = TutHuman[i];
            humanSource.Play();
            humanDiagTimer = Time.time + TutHuman[i].length + delay;
            humanVoiceStep = i;
        }
        //Drone
        if (who == "Drone" && Time.time > droneDiagTimer && droneVoiceStep == i - 1)
        {
            droneSource.Stop();
            droneSource.clip = TutDrone[i];
            droneSource.Play();
            droneDiagTimer = Time.time + TutDrone[i].length + delay;
            droneVoiceStep = i;
        }

        //Ally
        if (who == "Ally" && Time.time > allyDiagTimer && allyVoiceStep == i - 1)
        {
            allySource.Stop();
            allySource.clip = TutAlly[i];
            allySource.Play();
            allyDiagTimer = Time.time + TutAlly[i].length + delay;
            allyVoiceStep = i;
        }

        //DB
        if (who == "db" && Time.time > dbDiagTimer && dbVoiceStep == i - 1)
        {
            dbSource.Stop();
            dbSource.clip = TutDroneB[i];
            dbSource.Play();
            dbDiagTimer = Time.time + TutDroneB[i].length + delay;
            dbVoiceStep = i;
        }

        //DC
        if (who == "dc" && Time.time > dcDiagTimer && dcVoiceStep == i - 1)
        {
            dcSource.Stop();
            dcSource.clip = TutDroneC[i];
            dcSource.Play();
            dcDiagTimer = Time.time + TutDroneC[i].length + delay;
            dcVoiceStep = i;
        }

        //Timers
        if (who == "Misc")
        {
            // Misc only sets miscDiagTimer, from TutDroneC[i]'s length; it plays nothing.
            miscDiagTimer = Time.time + TutDroneC[i].length + delay;
        }

        // Cleanup runs on every call whatever the speaker: each source whose timer has passed is
        // stopped and its clip cleared. It runs after the play blocks, and a clip started here has
        // its timer in the future, so it isn't cut. The drone is skipped while droneBeingTortured
        // is set, and hint one-shots hold this off for the human by pushing humanDiagTimer
        // forward.
        if (Time.time > droneDiagTimer && !droneBeingTortured)
        {
            droneSource.Stop();
            droneSource.clip = null;
        }
        if (Time.time > humanDiagTimer)
        {
            humanSource.Stop();
            humanSource.clip = null;
        }
        if (Time.time > allyDiagTimer)
        {
            allySource.Stop();
            allySource.clip = null;
        }
        if (Time.time > dcDiagTimer)
        {
            dcSource.Stop();
            dcSource.clip = null;
        }
        if (Time.time > dbDiagTimer)
        {
            dbSource.Stop();
            dbSource.clip = null;
        }
    }
    //Test
    private void playOptionalDialogue(string who, AudioClip track, float delay)
    {
        // Plays a clip on the human or drone source without touching counters or timers; any other
        // name does nothing. Because no timer moves, the next playDialogue call's cleanup stops
        // the clip if that speaker's timer has already passed.
        AudioSource useDevice = null;

        if (who == "Human")
        {
            useDevice = humanSource;
        }
        if (who == "Drone")
        {
            useDevice = droneSource;
        }

        if (useDevice != null)
        {
            useDevice.clip = track;
            useDevice.Play();
        }
    }

    /// <summary>
    /// Acts only in step 3. 0 sets both cleaning machine lights to cleaningLights[0], and 1
    /// switches the first to cleaningLights[1]. 2 switches both and advances to step 4, after which
    /// further calls are ignored; other values change nothing.
    /// </summary>
    public void usePressurePlate(int i)
    {
        if (narrativeStep == 3)
        {
            if (i == 0)
            {
                cleaningMachine[0].renderer.material = cleaningLights[0];
                cleaningMachine[1].renderer.material = cleaningLights[0];
            }
            if (i == 1)
            {
                cleaningMachine[0].renderer.material = cleaningLights[1];
                cleaningMachine[1].renderer.material = cleaningLights[0];
            }
            if (i == 2)
            {
                cleaningMachine[0].renderer.material = cleaningLights[1];
                cleaningMachine[1].renderer.material = cleaningLights[1];
                changeNarrativeStep();
            }
        }
    }


    //Other objects
    private void controlBlast(bool state)
    {
        // Gives every BlastDoorsAnim child of tutAssets[19] a doorState opposite to state: false
        // gives true and true gives false. Each child must carry that component.
        if (!state)
        {
            for (int i = 0; i < tutAssets[19].transform.childCount; i++)
            {
                tutAssets[19].transform.GetChild(i).GetComponent<BlastDoorsAnim>().doorState = true;
            }
        }
        else
        {
            for (int i = 0; i < tutAssets[19].transform.childCount; i++)
            {
                tutAssets[19].transform.GetChild(i).GetComponent<BlastDoorsAnim>().doorState = false;
            }
        }
    }

    /// <summary>
    /// Called every frame from LateUpdate. While flashwarningScreens is set, the two arrow screens
    /// show images 5 and 6 for the first half of each second and image 3 for the second half;
    /// otherwise both stay on image 3.
    /// </summary>
    private void flashScreens()
    {
        if(flashwarningScreens)
        {
            if(Time.time % 1 < 0.5f)
            {
                arrowScreens[0].renderer.materials[1].SetTexture("_MainTex", screenImages[5]);
                arrowScreens[1].renderer.materials[1].SetTexture("_MainTex", screenImages[6]);
            }
            else
            {
                arrowScreens[0].renderer.materials[1].SetTexture("_MainTex", screenImages[3]);
                arrowScreens[1].renderer.materials[1].SetTexture("_MainTex", screenImages[3]);
            }
        }
        else
        {
            arrowScreens[0].renderer.materials[1].SetTexture("_MainTex", screenImages[3]);
            arrowScreens[1].renderer.materials[1].SetTexture("_MainTex", screenImages[3]);
        }
    }

    /// <summary>
    /// Puts screenImages[i] on the second material of every observation room screen; i must be a
    /// valid index.
    /// </summary>
    private void setScreens(int i)
    {
        foreach (GameObject screen in ObsRoomScreens)
        {
            screen.renderer.materials[1].mainTexture = screenImages[i];
        }
    }
}
