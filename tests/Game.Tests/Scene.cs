using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Puts the engine stand-in and the game's static state back to a start before each test, with a
/// fresh data folder, and builds the objects that a test's scene holds.
/// </summary>
public abstract class Scene : IDisposable
{
	protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected Scene()
	{
		Host.Reset();
		Directory.CreateDirectory(DataPath);
		Application.dataPath = DataPath;
		GameManager.Keys.Clear();
		GameManager.soundControllers.Clear();
		GameManager.SubtitlesEnabled = true;
		ReferenceManager.References.Clear();
		LumosAnalytics.Recorded.Clear();
		Logger.Clear();
		SavedObjects.List.Clear();
	}

	public void Dispose()
	{
		Host.Reset();
		Directory.Delete(DataPath, true);
	}

	protected string SettingsFile { get { return Path.Combine(DataPath, "InputSettings.ini"); } }

	/// <summary>Builds objects as a scene load would: scripts wake once build has set their fields.</summary>
	protected static void Build(Action build) { Host.Build(build); }

	protected static T Add<T>(string name, Vector3 position = default(Vector3)) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		return go.AddComponent<T>();
	}

	protected static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", got " + actual);
	}

	protected static Trigger Receiver(GameObject go, int count = 0)
	{
		Trigger trigger = go.AddComponent<Trigger>();
		trigger.type = Trigger.TriggerType.Receiver;
		trigger.stateCounter = count;
		return trigger;
	}

	/// <summary>An MK node with the parts that MKNode reads: renderer, emitter, collider and body,
	/// and with clips given, an animation and MKAnimation.</summary>
	protected static MKNode Node(string name, Vector3 position, MKNode.State state, params string[] clips)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		go.AddComponent<MeshRenderer>();
		go.AddComponent<ParticleEmitter>();
		go.AddComponent<BoxCollider>();
		go.AddComponent<Rigidbody>();
		if (clips.Length > 0)
		{
			Animation animation = go.AddComponent<Animation>();
			foreach (string clip in clips) animation.AddClip(UnityEngine.AnimationClip.Blank(clip, 1f), clip);
			go.AddComponent<MKAnimation>();
		}
		MKNode node = go.AddComponent<MKNode>();
		node.state = state;
		node.isProp = false;
		return node;
	}

	/// <summary>The child at a path of names below root, made with a renderer where missing.</summary>
	protected static GameObject Child(Transform root, string path)
	{
		Transform t = root;
		foreach (string part in path.Split('/'))
		{
			Transform next = t.FindChild(part);
			if (next == null)
			{
				next = new GameObject(part).transform;
				next.parent = t;
				next.gameObject.AddComponent<MeshRenderer>();
			}
			t = next;
		}
		return t.gameObject;
	}

	/// <summary>A DoorSimple with the leaves, lights and rings that its Start finds, and its Trigger.</summary>
	protected static DoorSimple Door(string name)
	{
		GameObject door = new GameObject(name);
		door.AddComponent<AudioSource>();
		foreach (string path in new[] { "Door A/Inner Light", "Door A/Outer Light", "Door A/Inner Ring", "Door A/Outer Ring", "Door A/Inner Ring2", "Door A/Outer Ring2", "Door B", "Door Frame/Frame Lights" })
			Child(door.transform, path);
		Receiver(door);
		DoorSimple simple = door.AddComponent<DoorSimple>();
		simple.lights = new[] { new Texture2D(1, 1), new Texture2D(2, 2) };
		simple.doorSound = new[] { AudioClip.Blank("open", 1), AudioClip.Blank("close", 1) };
		return simple;
	}

	protected static BoxCollider Box(string name, Vector3 position, Vector3 size, bool trigger = false)
	{
		BoxCollider box = Add<BoxCollider>(name, position);
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}
}
