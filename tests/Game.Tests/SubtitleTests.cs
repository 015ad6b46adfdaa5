/*
 * Checks Subtitle against the level HUD. Each frame's GUI log holds the label with its text and
 * rectangle, and GUI.color.a shows the fade.
 */
using UnityEngine;
using Xunit;

/// <summary>J22: subtitles in the start's level HUD (slot 0 at (0.5, 0.95), slot 1 at (0.5, 0.8), fades of 0.5 s).</summary>
public class SubtitleTests : Scene
{
	public SubtitleTests()
	{
		Scenes.Register();
		Host.LoadScene(3);
		Host.Frame();
	}

	static string Line(string kind) { return Host.Screen.Find(l => l.Contains(kind)); }

	[Fact]
	public void ShowsTheTextWithFadesForItsTime()
	{
		Subtitle.Show("Hello there", 2f, 0);
		Host.Frames(10);
		// Alpha is partway up at 10 frames, full in the middle of the line, and partway down near
		// its end, and the label is gone 105 frames after Show.
		Assert.Equal(0.4f, GUI.color.a, 1);
		Assert.EndsWith("\"Hello there\" (175, 595, 977, 94)", Line("Label"));
		Host.Frames(40);
		Assert.Equal(1f, GUI.color.a);
		Host.Frames(40);
		Assert.Equal(0.4f, GUI.color.a, 1);
		Host.Frames(15);
		Assert.Null(Line("Label"));

		// Without fades the text is shown whole from its first frame.
		Subtitle.Show("Cut", 2f, 0f, 0f, 0);
		Host.Frame();
		Assert.Equal(1f, GUI.color.a);
	}

	[Fact]
	public void PortraitSlotsHideAndTheSwitch()
	{
		Texture2D face = new Texture2D(8, 8) { name = "Drone face" };
		Subtitle.Show("Scanning", 3f, 0.2f, 0.2f, face, 1);
		Host.Frames(20);
		string portrait = Line("DrawTexture \"Drone face\"");
		// The portrait is drawn in its own 94-pixel square to the left of the text, which starts
		// at x 175 as it does in slot 0.
		Assert.EndsWith("(81, 501, 94, 94)", portrait);
		Assert.Contains("\"Scanning\" (175, 501,", Line("Label"));

		Subtitle.Hide(1);
		Host.Frame();
		// Hide takes slot 1 to zero alpha within one frame, and with subtitles disabled Show draws
		// nothing at all.
		Assert.True(GUI.color.a <= 0f);

		GameManager.SubtitlesEnabled = false;
		Subtitle.Show("Unseen", 2f, 0);
		Host.Frame();
		Assert.Empty(Host.Screen);
	}
}
