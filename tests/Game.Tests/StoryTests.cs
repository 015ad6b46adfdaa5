using UnityEngine;
using Xunit;

/// <summary>J24: the level stories follow their trigger latches, in the start's level scene.</summary>
public class StoryTests : Scene
{
	readonly GameObject player;

	public StoryTests()
	{
		Scenes.Register();
		Host.LoadScene(3);
		player = GameObject.Find("Player");
	}

	static GameObject Thing(string name, params string[] clips)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(), new Material() };
		go.AddComponent<AudioSource>();
		Animation animation = go.AddComponent<Animation>();
		foreach (string clip in clips) animation.AddClip(UnityEngine.AnimationClip.Blank(clip, 1f), clip);
		return go;
	}

	static GameObject[] Things(string name, int count)
	{
		GameObject[] things = new GameObject[count];
		for (int i = 0; i < count; i++) things[i] = Thing(name + " " + i);
		return things;
	}

	// Trigger latches in a row along z = 30, one every 4 units of x.
	static GameObject[] Latches(int count)
	{
		GameObject[] latches = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			// Latch i sits at x = 4i - 40, so twelve latches run from x -40 to x 4, each 2 units
			// wide at z 30.
			latches[i] = Box("Latch " + i, new Vector3(4 * i - 40, 1, 30), Vector3.one * 2, true).gameObject;
			latches[i].AddComponent<Level1Triggers>();
		}
		return latches;
	}

	void Enter(GameObject latch)
	{
		// Three frames inside let the latch react. The move back to (0, 1, 0), clear of every
		// latch at z 30, makes each later Enter a new entry.
		player.transform.position = latch.transform.position;
		Host.Frames(3);
		player.transform.position = new Vector3(0, 1, 0);
		Host.Frames(3);
	}

	[Fact]
	public void Level1FollowsItsLatchesFromTheChaseToTheKeyMachine()
	{
		Level1 level = null;
		GameObject[] latches = null;
		Texture2D[] keyImages = { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
		Build(() =>
		{
			latches = Latches(12);
			GameObject skip = new GameObject("skipTo");
			new GameObject("0").transform.parent = skip.transform;
			level = new GameObject("Level").AddComponent<Level1>();
			level.player = player;
			level.db = Thing("DB", "ChaseDrone 001", "ChaseDrone 002", "ChaseDrone 003", "ChaseDrone 004", "ChaseDrone 004b", "ChaseDrone 005", "ChaseDrone 006", "ChaseDrone 007", "ChaseDrone 008");
			level.diagSource = Things("Speaker", 6);
			level.triggerObjs = latches;
			level.lv1Assets = Things("Asset", 12);
			// Asset 7 hangs under a mount turned 90 degrees about x, and the last check reads its
			// local rotation.
			level.lv1Assets[7].transform.parent = new GameObject("Arm mount").transform;
			level.lv1Assets[7].transform.parent.rotation = Quaternion.Euler(90, 0, 0);
			level.lv1Assets[0] = Door("Area A door").gameObject;
			level.lv1Assets[10] = Door("Ambush door").gameObject;
			// Both doors start reversed, and latch 10 later clears this on the ambush door.
			level.lv1Assets[0].GetComponent<DoorSimple>().reversed = level.lv1Assets[10].GetComponent<DoorSimple>().reversed = true;
			foreach (int i in new[] { 6, 8, 9 }) Receiver(level.lv1Assets[i]);
			level.area = Things("Area", 5);
			level.keyMachineImages = keyImages;
		});
		Host.Frame();
		AudioSource music = player.transform.FindChild("Main Camera/Music").audio;
		// Level1 has set the player's music clip by its first frame.
		Assert.Equal("Background Music 4 test", music.clip.name);
		Assert.False(level.area[1].activeSelf);
		// Line 1 is still playing when trigger 1 asks for line 2, and line 2 when trigger 2 comes.
		level.level1Human[1] = AudioClip.Blank("line 1", 2f);
		level.level1Human[2] = AudioClip.Blank("line 2", 3f);
		// With no latch entered, 150 frames move neither the voice step nor the subtitle step, and
		// by 400 frames the subtitle step reaches 1 on time alone.
		Host.Frames(150);
		Assert.Equal(0, level.humanVoiceStep);
		Assert.Equal(0, level.subStep);
		Host.Frames(250);
		Assert.Equal(1, level.subStep);

		// Latch 0 plays the first chase clip and hides asset 1.
		Enter(latches[0]);
		Assert.Equal(new[] { "ChaseDrone 001" }, level.db.animation.Played.ToArray());
		Assert.False(level.lv1Assets[1].activeSelf);
		// Trigger 1 before the chase has ended waits for line 1.
		Enter(latches[1]);
		Assert.Equal(0, level.narrativeStep);
		Host.Frames(60);
		// Sixty frames on, both steps reach 1 and area 1 is shown in place of area 0.
		Assert.Equal(1, level.humanVoiceStep);
		Assert.Equal(1, level.narrativeStep);
		Assert.True(level.area[1].activeSelf);
		Assert.False(level.area[0].activeSelf);
		Host.Frames(100);
		Assert.Equal(2, level.humanVoiceStep);
		// The voice step stays at 2 through the first 60 frames and reaches 3 only after 100 more,
		// when the fourth chase clip has also played.
		Enter(latches[2]);
		Host.Frames(60);
		Assert.Equal(2, level.humanVoiceStep);
		Host.Frames(100);
		Assert.Equal(3, level.humanVoiceStep);
		Assert.Contains("ChaseDrone 004", level.db.animation.Played);
		// Latches are entered out of index order here (9 before 5, 3 before 6), and the step
		// counters follow that order, not the indices.
		Enter(latches[9]);
		Assert.Equal(4, level.humanVoiceStep);
		Enter(latches[5]);
		Assert.Equal(2, level.narrativeStep);

		Enter(latches[3]);
		Enter(latches[6]);
		Assert.Equal(5, level.humanVoiceStep);
		Enter(latches[7]);
		Assert.Equal(3, level.narrativeStep);
		Assert.True(level.lv1Assets[11].activeSelf);
		Enter(latches[8]);
		Host.Frames(60);
		Assert.Equal(6, level.humanVoiceStep);
		Enter(latches[10]);
		Assert.Equal(4, level.narrativeStep);
		Assert.False(level.lv1Assets[10].GetComponent<DoorSimple>().reversed);

		Enter(latches[11]);
		Assert.Contains("ChaseDrone 007", level.db.animation.Played);
		// Destroying asset 3 hides the drone and shows asset 5 within two frames.
		Object.Destroy(level.lv1Assets[3]);
		Host.Frames(2);
		Assert.False(level.db.activeSelf);
		Assert.True(level.lv1Assets[5].activeSelf);
		// Completing receiver 6 shows asset 8, and completing asset 8 puts the third key image on
		// its second material.
		level.lv1Assets[6].GetComponent<Trigger>().stateCounter = 1;
		Host.Frame();
		Assert.True(level.lv1Assets[8].activeSelf);
		level.lv1Assets[8].GetComponent<Trigger>().stateCounter = 1;
		Host.Frame();
		Assert.Same(keyImages[2], level.lv1Assets[8].renderer.materials[1].GetTexture("_MainTex"));
		Host.Frames(400);
		// After 400 frames, asset 7's local up lies within 2 degrees of up.
		Assert.True(Vector3.Angle(Vector3.up, level.lv1Assets[7].transform.localRotation * Vector3.up) < 2f);
	}

	[Fact]
	public void Level2FollowsItsLatchesThroughItsAreas()
	{
		Level2 level = null;
		GameObject[] latches = null;
		Build(() =>
		{
			latches = Latches(10);
			level = new GameObject("Level").AddComponent<Level2>();
			level.narTriggersObjects = latches;
			level.diagSources = Things("Speaker", 4);
			level.drone = Thing("Drone", "Drone 0", "Drone 1", "Drone 1b", "Drone 2", "Drone 3", "Drone 4");
			level.propDrone = Thing("Prop drone");
			level.shockwaveTrigger = Thing("Shockwave trigger");
		});
		Host.Frame();
		// Latch 7 starts hidden and is shown again only at the end of the run.
		Assert.False(latches[7].activeSelf);
		Enter(latches[2]);
		Assert.Equal(0, level.humanVoiceStep);
		// Sounds are logged as speaker name and clip name, so the first human line plays on
		// speaker 0.
		Assert.Contains("Speaker 0: Level_2_Human_00", Host.Sounds);
		Enter(latches[3]);
		Enter(latches[4]);
		Enter(latches[9]);
		Assert.Contains("Speaker 1: Level_2_Human_01", Host.Sounds);
		// The last three clips the drone played are Drone 0, Drone 1 and Drone 1b, in that order.
		Assert.Equal(new[] { "Drone 0", "Drone 1", "Drone 1b" }, level.drone.animation.Played.GetRange(level.drone.animation.Played.Count - 3, 3).ToArray());
		Enter(latches[0]);
		Assert.Equal(1, level.narrativeStep);
		Enter(latches[8]);
		Enter(latches[5]);
		Enter(latches[1]);
		Assert.Equal(2, level.narrativeStep);
		Assert.Contains("Drone 2", level.drone.animation.Played);
		// With the shockwave trigger destroyed, latch 6 swaps the drone for the prop drone, shows
		// latch 7 and plays the fourth human line on speaker 3.
		Object.Destroy(level.shockwaveTrigger);
		Enter(latches[6]);
		Assert.False(level.drone.activeSelf);
		Assert.True(level.propDrone.activeSelf);
		Assert.True(latches[7].activeSelf);
		Assert.Contains("Speaker 3: Level_2_Human_03", Host.Sounds);
	}

	[Fact]
	public void EndingRunsWhenTheElevatorArrivesAndLoadsTheNextScene()
	{
		GameObject[] assets = null;
		Build(() =>
		{
			assets = Things("Asset", 6);
			Receiver(assets[0]);
			// Asset 0 is both a receiver and a lift bound for (0, 3, 0) at speed 10, and setting
			// its counter to 1 below starts the ending.
			MovingPlatform lift = assets[0].AddComponent<MovingPlatform>();
			lift.destination = new Vector3(0, 3, 0);
			lift.speed = 10;
			assets[2].animation.AddClip(UnityEngine.AnimationClip.Blank("Screen 0", 1f), "Screen 0");
			assets[2].animation.AddClip(UnityEngine.AnimationClip.Blank("Screen 1", 1f), "Screen 1");
			GameObject army = Thing("Drone 0", "drone0");
			army.transform.parent = assets[5].transform;
			Level2Ending ending = new GameObject("Ending").AddComponent<Level2Ending>();
			ending.level2Assets = assets;
			ending.blackBar = new Texture2D(1, 1);
		});
		Host.Frames(30);
		// Before the counter is set, 30 frames leave the screens idle.
		Assert.False(assets[2].animation.isPlaying);
		assets[0].GetComponent<Trigger>().stateCounter = 1;
		Host.Frames(40);
		Assert.Contains("Screen 0", assets[2].animation.Played);
		Host.Frames(90);
		// The drone under asset 5 has played its clip, asset 3 is hidden, and the ending's line is
		// drawn on screen.
		Assert.Contains("drone0", assets[5].transform.GetChild(0).animation.Played);
		Assert.False(assets[3].activeSelf);
		Assert.Contains(Host.Screen, l => l.Contains("AAHAHAHAHAHAAHHAAHAHA!!!"));
		Host.Frames(300);
		// Three hundred frames later the next scene, Level 02, has loaded.
		Assert.Equal("Level 02", Application.loadedLevelName);
	}
}
