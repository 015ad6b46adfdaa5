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

	protected static BoxCollider Box(string name, Vector3 position, Vector3 size, bool trigger = false)
	{
		BoxCollider box = Add<BoxCollider>(name, position);
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}
}
