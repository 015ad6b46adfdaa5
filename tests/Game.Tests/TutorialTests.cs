using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J23: the tutorial's opening steps, in the start's Tutorial scene with the objects that
/// TutorialNarrative finds by name and reads from its inspector arrays.</summary>
public class TutorialTests : Scene
{
	static readonly string[] clips = {
		"Tut StartingCamera", "Tut Demo 0", "Tut Demo 1", "Tut Demo 2", "Tut Demo 3", "Tut Drone 1", "Tut Drone 2",
		"Drone Glove Dance", "cleaningMachineLoop" };

	readonly HashSet<string> shown = new HashSet<string>();
	GameObject player;
	TutorialNarrative tutorial;
	GameObject[] assets;

	static GameObject Thing(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(), new Material() };
		go.AddComponent<AudioSource>();
		go.AddComponent<Light>();
		go.AddComponent<ParticleSystem>();
		Animation animation = go.AddComponent<Animation>();
		foreach (string clip in clips) animation.AddClip(UnityEngine.AnimationClip.Blank(clip, 1f), clip);
		return go;
	}

	static GameObject Emitter(string name, Transform parent)
	{
		// The build-up effect, with its Light child, is a sibling created before the emitter under
		// the same parent.
		GameObject fx = Thing("plasmaBuildUpFX", parent);
		Thing("Light", fx.transform);
		GameObject emitter = Thing(name, parent);
		emitter.AddComponent<Plasma>();
		return emitter;
	}

	static Texture2D[] Textures(int n)
	{
		Texture2D[] t = new Texture2D[n];
		for (int i = 0; i < n; i++) t[i] = new Texture2D(1, 1);
		return t;
	}

	public TutorialTests()
	{
		Scenes.Register();
		Host.LoadScene(2);
		player = GameObject.Find("Player");
		Build(() =>
		{
			foreach (string name in new[] { "Computer Screen_Speaker", "HumanDummy", "TestSwapSoundsource", "DroneC", "Glass Shatter",
				"Testingchamber Light 0", "Testingchamber Light 1", "generalLight", "Testing chamber Table", "UserTestingSpawnPoints" })
				Thing(name);
			foreach (string name in new[] { "Computer Screen Arrow", "Computer Screen Arrow2", "Computer Screen Table" })
				Thing("Screen", Thing(name).transform);
			GameObject screens = Thing("ObservationRoom Screens");
			Thing("Screen", Thing("Screen 0", screens.transform).transform);
			GameObject glove = Thing("Glove Interact Box");
			for (int i = 0; i < 8; i++) Thing("Prop " + i, glove.transform);
			GameObject guide = Thing("Drone_tutorial");
			Emitter("PlasmaEmitter - Altered", guide.transform);
			GameObject droneB = Thing("DroneB");
			Emitter("PlasmaEmitter - Altered", droneB.transform);

			assets = new GameObject[60];
			for (int i = 0; i < assets.Length; i++) assets[i] = Thing("Asset " + i);
			// Assets 0, 5 and 7 get colliders centred 50 units below them.
			foreach (int i in new[] { 0, 5, 7 }) assets[i].AddComponent<BoxCollider>().center = new Vector3(0, -50, 0);
			Thing("Glass", assets[11].transform);
			Thing("ShockwaveB_Lever", assets[11].transform);
			Thing("cleaning machine", assets[30].transform);
			// Asset 22 gets its starting camera clip as its default clip.
			assets[22].animation.clip = assets[22].animation.GetClip("Tut StartingCamera");
			assets[9].AddComponent<MKNode>().state = MKNode.State.Smog;
			Receiver(assets[5]);
			Receiver(assets[21]);
			Receiver(Thing("SlotTrigger", assets[21].transform));
			Receiver(assets[31]);
			// Asset 2 is replaced by a door, whose opening is later logged as Asset 2: open.
			assets[2] = Door("Asset 2").gameObject;

			tutorial = new GameObject("TutorialManager").AddComponent<TutorialNarrative>();
			tutorial.tutAssets = assets;
			tutorial.plasmaEmitters = new[] { 0, 1, 2 }.Select(i => Emitter("Emitter " + i, Thing("Emitter parent " + i).transform)).ToArray();
			tutorial.screenImages = Textures(12);
			tutorial.portraits = Textures(3);
			tutorial.blackBar = new Texture2D(1, 1);
			tutorial.cleaningMachine = new[] { Thing("Cleaner light A"), Thing("Cleaner light B") };
			tutorial.cleaningLights = new[] { new Material(), new Material() };

			// Entering this box at x 40 sets the narrative step to 3, while the cleaning plate
			// below acts through its CleaningPressurePlate interaction.
			Box("To chamber 3", new Vector3(40, 1, 0), Vector3.one * 2, true).gameObject.AddComponent<NarrativeTrigger>().newNarStep = 3;
			GameObject plate = Thing("Cleaning plate");
			Receiver(plate);
			plate.AddComponent<NarrativeTrigger>().narTrig = NarrativeTrigger.interaction.CleaningPressurePlate;
		});
	}

	void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			Host.Frame();
			foreach (string line in Host.Screen)
				if (line.Contains(" Label \"")) shown.Add(line.Substring(line.IndexOf('"') + 1, line.LastIndexOf('"') - line.IndexOf('"') - 1));
		}
	}

	bool Said(string start) { foreach (string s in shown) if (s.StartsWith(start)) return true; return false; }

	// The placeholder clips last no time, and a line shown for its clip's length would not be seen,
	// so once Start has loaded them they are given a length, as the recorded lines have.
	void Voices()
	{
		// Each placeholder clip is replaced by a 2-second blank with the same name.
		foreach (AudioClip[] voice in new[] { tutorial.TutDrone, tutorial.TutHuman, tutorial.TutDroneB, tutorial.TutAlly, tutorial.TutDroneC, tutorial.TutMisc, tutorial.TutHints })
			for (int i = 0; i < voice.Length; i++) voice[i] = AudioClip.Blank(voice[i].name, 2f);
	}

	[Fact]
	public void OpeningStepsRunWithTheirDialogueToTheCleaningMachine()
	{
		Run(1);
		Voices();
		Run(60);
		// The player stays inactive through the opening dialogue and is active again within 300
		// more frames.
		Assert.False(player.activeSelf);
		Assert.True(Said("It's alright, I'll send a drone down"));
		Run(300);
		Assert.True(player.activeSelf);

		player.transform.position = assets[21].transform.position + new Vector3(1, 1, 0);
		// Completing receiver 21 with the player beside it also completes its SlotTrigger child
		// within 60 frames.
		assets[21].GetComponent<Trigger>().stateCounter = 1;
		Run(60);
		Assert.Equal(1, assets[21].transform.FindChild("SlotTrigger").GetComponent<Trigger>().stateCounter);
		Animation guide = GameObject.Find("Drone_tutorial").animation;
		// Keeps the player one unit above and one in front of the guide drone, for up to 3000
		// frames, until its Tut Drone 1 clip has played.
		for (int i = 0; i < 3000 && !guide.Played.Contains("Tut Drone 1"); i++)
		{
			player.transform.position = guide.transform.position + new Vector3(0, 1, 1);
			Run(1);
		}
		Assert.True(Said("This way."));
		Assert.True(Said("This one is my favourite. The shockwave monokrome."));
		Run(2);
		Assert.Contains("Asset 2: open", Host.Sounds);

		// The step is set straight to 1, and completing receiver 5 then moves it to 2.
		tutorial.narrativeStep = 1;
		Run(60);
		assets[5].GetComponent<Trigger>().stateCounter = 1;
		Run(60);
		Assert.Equal(2, tutorial.narrativeStep);
		player.transform.position = new Vector3(40, 1, 0);
		Run(120);
		Assert.Equal(3, tutorial.narrativeStep);
		Assert.True(Said("Woah, this place is a mess!"));
		Run(1100);
		Assert.True(Said("Turn on that large machine"));
		Assert.True(Said("Hey! Grab one of the cubes!"));

		// A counter of 2 on the plate moves the tutorial to step 4 and gives the second cleaning
		// machine light the second material.
		GameObject.Find("Cleaning plate").GetComponent<Trigger>().stateCounter = 2;
		Run(5);
		Assert.Equal(4, tutorial.narrativeStep);
		Assert.Same(tutorial.cleaningLights[1], tutorial.cleaningMachine[1].renderer.material);
		Assert.True(Said("This way, please."));
		Assert.True(Said("Initiating Testing Chamber Reset Protocol."));
	}
}
