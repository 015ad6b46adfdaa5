/*
 * Checks the input settings file that GameManager.Awake reads and writes in the test's data
 * folder. When the file is missing or unreadable, the defaults are written. A saved file's volume,
 * controls and screen sections are applied to sound sources, key bindings, screen and cameras.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>J5: the settings file and the key bindings, through GameManager.Awake.</summary>
public class SettingsTests : Scene
{
	[Fact]
	public void NoFileBuildsAndWritesTheDefaults()
	{
		// With no file, waking GameManager writes one that starts with the [Volume] section.
		Build(() => Add<GameManager>("GameManager"));

		string[] lines = File.ReadAllLines(SettingsFile);
		Assert.Equal("[Volume]", lines[0]);
		Assert.Contains("Forward 119", lines);
		Assert.Contains("Console 96", lines);
		Assert.Equal(KeyCode.Mouse0, GameManager.ReturnKey("Shoot"));
		Assert.Equal(5f, GameManager.MouseSpeed);

		// GetKeyDown is true only on the first frame W is held, and GetKey is true on every such
		// frame.
		Host.Hold(KeyCode.W);
		Host.Frame();
		Assert.True(GameManager.GetKey("Forward"));
		Assert.True(GameManager.GetKeyDown("Forward"));
		Assert.False(GameManager.GetKey("Backward"));
		Host.Frame();
		Assert.False(GameManager.GetKeyDown("Forward"));
	}

	[Fact]
	public void SavedFileIsReadBackSectionBySection()
	{
		// Mouse speed 3 heads the controls, and Forward 273 reads back as UpArrow. Absorb is
		// absent from the file, so it keeps its default Z.
		File.WriteAllLines(SettingsFile, new[] {
			"[Volume]", "0.5", "0.25", "0.75",
			"[Controls]", "3", "Forward 273", "Jump 32",
			"[Screen]", "1024 768", "False", "120", "False", "True" });
		AudioSource music = null, voice = null;
		// The menu has set the same FOV already, and this level's player leaves playerCamera empty.
		GameManager.FOV = 90;
		Build(() =>
		{
			Scenes.Level();
			// Even with playerCamera cleared, the gun camera still gets the FOV of 90.
			GameObject.Find("Player").GetComponent<FpsController>().playerCamera = null;
			music = Add<SoundControl>("Music").audio;
			music.GetComponent<SoundControl>().type = SoundControl.SoundType.Music;
			voice = Add<SoundControl>("Voice").audio;
			voice.GetComponent<SoundControl>().type = SoundControl.SoundType.Voice;
		});
		Host.Frame();

		Assert.Equal(3f, GameManager.MouseSpeed);
		Assert.Equal(KeyCode.UpArrow, GameManager.ReturnKey("Forward"));
		Assert.Equal(KeyCode.Z, GameManager.ReturnKey("Absorb"));
		Assert.Equal(1024, Screen.width);
		Assert.Equal(90, GameManager.FOV);
		Assert.Equal(90f, GameObject.Find("Gun").GetComponent<Camera>().fieldOfView);
		Assert.False(GameManager.SubtitlesEnabled);
		Assert.True(GameManager.VSync);
		Assert.Equal(1, QualitySettings.vSyncCount);
		Assert.Equal(0.5f, music.volume);
		Assert.Equal(0.75f, voice.volume);

		// Changing the music volume later changes only Music sources, and Voice stays at 0.75.
		GameManager.MusicVolume = 0.1f;
		Assert.Equal(0.1f, music.volume);
		Assert.Equal(0.75f, voice.volume);
	}

	[Fact]
	public void BrokenFileIsReplacedByTheDefaults()
	{
		// The word fast where the mouse speed belongs rejects the file, so the defaults replace it
		// both on disk and in the bindings.
		File.WriteAllLines(SettingsFile, new[] { "[Controls]", "fast", "Forward 273" });
		Build(() => Add<GameManager>("GameManager"));

		Assert.Equal(KeyCode.W, GameManager.ReturnKey("Forward"));
		Assert.Contains("Forward 119", File.ReadAllLines(SettingsFile));
	}
}
