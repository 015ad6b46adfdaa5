using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>J8-J10: the log console, the grouped settings store and the analytics events.</summary>
public class ConsoleTests : Scene
{
	[Fact]
	public void ConsoleKeepsTheLastFiftyLogLinesAndToggles()
	{
		Build(() => { Add<GameManager>("GameManager").gameObject.AddComponent<Logger>(); });
		for (int i = 0; i < 60; i++) Debug.Log("line " + i.ToString("D2"));
		Host.Frame();
		Assert.Empty(Host.Screen);

		Host.Press(KeyCode.BackQuote);
		Host.Frame();
		string box = Assert.Single(Host.Screen);
		Assert.Contains(") line 59", box);
		Assert.DoesNotContain("line 09", box);

		Host.Press(KeyCode.BackQuote);
		Host.Frame();
		Assert.Empty(Host.Screen);
	}

	[Fact]
	public void SettingsAreSavedByGroupAndReadBack()
	{
		Settings.Add("[Video]", "Fov", "70");
		Settings.Set("[Video]", "Fov", "75");
		Settings.Add("[Video]", "Fov", "80");
		Settings.Add("Keys", "Jump", "Space bar");
		Settings.Save();
		string file = Path.Combine(DataPath, "Settings.ini");
		Assert.Equal(new[] { "[Video]", "Fov 75", "Keys", "Jump Space bar" }, File.ReadAllLines(file));

		File.WriteAllLines(file, new List<string>(File.ReadAllLines(file)) { "[Audio]", "Music 0.4", "", "[Video]", "Fov 90" });
		Assert.True(Settings.Load());
		Assert.True(Settings.Load());
		Assert.Equal("90", Settings.Get("[Video]", "Fov").Data);
		Assert.Equal("Space bar", Settings.Get("Keys", "Jump").Data);
		Assert.Equal("0.4", Settings.Get("[Audio]", "Music").Data);
		Assert.Equal("Settings:\n[Video]\nFov 90\nKeys\nJump Space bar\n[Audio]\nMusic 0.4\n", Settings.Display());
	}

	[Fact]
	public void RecorderRecordsItsEventOnceAndGoes()
	{
		GameObject recorderObject = null;
		Build(() =>
		{
			new GameObject("Lumos");
			BoxCollider volume = Box("Recorder", Vector3.zero, Vector3.one * 2, true);
			LumosEventRecorder recorder = volume.gameObject.AddComponent<LumosEventRecorder>();
			recorder.Category = "Puzzle";
			recorder.EventToRecord = "Door room";
			recorderObject = volume.gameObject;
		});
		BoxCollider visitor = Box("Visitor", new Vector3(5, 0, 0), Vector3.one);
		visitor.gameObject.AddComponent<Rigidbody>();
		Host.Frame();
		Assert.Empty(LumosAnalytics.Recorded);

		visitor.transform.position = Vector3.zero;
		Host.Frame();
		Host.Frame();
		Assert.Equal(new[] { "Puzzle/Door room" }, LumosAnalytics.Recorded);
		Assert.True(recorderObject == null);
	}
}
