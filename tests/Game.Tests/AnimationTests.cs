using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>J26: cutscene triggers and the animation helpers play the named clips.</summary>
public class AnimationTests : Scene
{
	static Animation Clips(GameObject go, params string[] names)
	{
		Animation animation = go.AddComponent<Animation>();
		foreach (string name in names) animation.AddClip(UnityEngine.AnimationClip.Blank(name, 1f), name);
		return animation;
	}

	[Fact]
	public void CutsceneTriggersPlayTheirDronesAndLeaveWreckage()
	{
		GameObject spawner = null, droneB = null, flyBy = null, diver = null, drone = null;
		Build(() =>
		{
			droneB = new GameObject("DroneB");
			Clips(droneB, "arrive");
			spawner = Box("Spawner", Vector3.zero, Vector3.one * 2, true).gameObject;
			spawner.AddComponent<CutsceneSpawnDrones>().DroneBs = new[] { droneB };
			drone = Box("Drone", new Vector3(10, 5, 0), Vector3.one).gameObject;
			drone.AddComponent<Rigidbody>();
			SpawnWreckage wreckage = Box("Crash", new Vector3(10, 0, 0), Vector3.one * 2, true).gameObject.AddComponent<SpawnWreckage>();
			wreckage.sourceDrone = drone;
			wreckage.droneWreck = Host.Prefab("Wreck");
			flyBy = new GameObject("FlyBy");
			Clips(flyBy, "fly");
			flyBy.AddComponent<FlyByTrigger>();
			diver = new GameObject("Diver");
			Clips(diver, "DroneB 1b");
			diver.AddComponent<TriggerDiveBomb>();
		});
		BoxCollider player = Box("Player", new Vector3(0, 5, 0), Vector3.one);
		player.tag = "Player";
		player.gameObject.AddComponent<Rigidbody>();
		Host.Frame();
		player.transform.position = Vector3.zero;
		drone.transform.position = new Vector3(10, 0.5f, 0);
		Host.Press(KeyCode.Alpha1);
		Host.Press(KeyCode.Alpha2);
		Host.Frames(2);
		Assert.True(droneB.animation.IsPlaying("arrive"));
		Assert.True(spawner == null);
		Assert.True(drone == null);
		Near(new Vector3(10, 0.5f, 0), GameObject.Find("Wreck(Clone)").transform.position);
		Assert.True(flyBy.animation.IsPlaying("fly"));
		Assert.True(diver.animation.IsPlaying("DroneB 1b"));
	}

	[Fact]
	public void HandPlaysRunIdleAndOneShots()
	{
		string[] names = { "Idle", "Run", "Shoot", "Drain", "DrainFail", "Grab", "Idle1", "Idle2", "PalmStop" };
		HandAnimator hand = null;
		Animation tester = null;
		Build(() =>
		{
			GameObject h = new GameObject("Hand");
			Clips(h, names);
			hand = h.AddComponent<HandAnimator>();
			hand.IdleTimer = 1f;
			GameObject t = new GameObject("Tester");
			tester = Clips(t, names);
			t.AddComponent<HandAnimationTest>();
		});
		Animation clips = hand.GetComponent<Animation>();
		hand.Moving = true;
		Host.Frame();
		Assert.True(clips.IsPlaying("Run"));
		hand.Moving = false;
		Host.Frame();
		Assert.True(clips.IsPlaying("Idle"));
		hand.PlayAnimation(HandAnimator.Clips.Grab);
		Assert.True(clips.IsPlaying("Grab"));
		Host.Frames(80);
		Assert.True(clips.IsPlaying("Idle1") || clips.IsPlaying("Idle2"));

		Host.Click(2 * 3 + 2);
		Host.Frames(2);
		Assert.True(tester.IsPlaying("Shoot"));
		Host.Frames(60);
		Assert.True(tester.IsPlaying("Idle"));
		Host.Click(3 * 3 + 1);
		Host.Frames(2);
		Assert.True(tester.IsPlaying("Drain"));
	}

	[Fact]
	public void AnimationSpeedSetsTheNamedStates()
	{
		Animation animation = null;
		Build(() =>
		{
			GameObject go = new GameObject("Fan");
			animation = Clips(go, "Spin", "Stop");
			go.AddComponent<AnimationSpeed>().clips = new List<AnimationClip> { new AnimationClip { animationName = "Spin", animationSpeed = 3f } };
		});
		Host.Frame();
		Assert.Equal(3f, animation["Spin"].speed);
		Assert.Equal(1f, animation["Stop"].speed);
	}
}
