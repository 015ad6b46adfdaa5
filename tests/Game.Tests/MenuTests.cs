/*
 * Drives the logo, consent, main and pause menus, and an older menu script, by clicking the
 * buttons drawn on the host's screen lines. The tests run from the Logo (scene 0), Menu (scene 1)
 * and "Level 01" (scene 3) scenes. The consent answer is written to a "UseLumos" file in DataPath
 * before a scene loads, and it decides whether the "Lumos" object survives the first frame. Key
 * bindings are checked through GameManager.ReturnKey and the settings file. The mouse speed is
 * checked through GameManager.MouseSpeed and the analytics recorded list.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>J1-J4, J6, J7: the logo, the consent screen, the menus and their options, run from the start's scenes.</summary>
public class MenuTests : Scene
{
	public MenuTests() { Scenes.Register(); }

	void Consent(string answer) { File.WriteAllText(Path.Combine(DataPath, "UseLumos"), answer); }
	/// <summary>
	/// Drawn labels appear in quotes on a screen line, so the search wraps the text in quotes to
	/// match a whole label.
	/// </summary>
	static bool Shows(string text) { return Host.Screen.Exists(l => l.Contains("\"" + text + "\"")); }
	// The older menu draws two buttons with one text; the key configuration's is the later one.
	static int Last(string text) { return Host.Screen.FindLastIndex(l => l.Contains("Button \"" + text + "\"")); }

	/// <summary>Opens the options, types into the field that shows the mouse speed and drags its scrollbar, and applies.</summary>
	static void ApplyMouseSpeed(string shown, string typed, string dragged)
	{
		Host.Click("Options");
		Host.Frames(60);
		int field = Host.Screen.FindIndex(l => l.Contains("TextField \"" + shown + "\""));
		Host.Set(field, typed);
		// The scrollbar is taken to be the screen line just after the text field. Both tests show
		// that a non-number typed into the field is ignored and the dragged value is applied.
		Host.Set(field + 1, dragged);
		Host.Frame();
		Host.Click("Apply");
		Host.Frame();
	}

	[Fact]
	public void LogoShowsTheCreditsAndGoesOnByKeyOrAfterFifteenSeconds()
	{
		Host.LoadScene(0);
		Host.Frame();
		Assert.True(Shows("Alex Sample: Lead Programmer"));
		// After 750 frames in all, the logo is still up, and two more frames load "Menu".
		Host.Frames(749);
		Assert.Equal("Logo", Application.loadedLevelName);
		Host.Frames(2);
		Assert.Equal("Menu", Application.loadedLevelName);

		// Loaded again later in the session, the prompt still waits half of the 15 s.
		Host.LoadScene(0);
		for (int i = 0; i < 75; i++)
		{
			Host.Frame();
			Assert.False(Shows("Any key to continue..."));
		}
		// Pressing a key moves on to "Menu" even though no prompt was shown during the first 75
		// frames.
		Host.Press(KeyCode.Space);
		Host.Frame();
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void DecliningTrackingRemovesTheLumosObjectNowAndOnLaterStarts()
	{
		Host.LoadScene(1);
		Host.Frame();
		// With no consent file, the consent screen offers "Continue" rather than "New game".
		Assert.True(Shows("Continue"));
		Assert.False(Shows("New game"));
		Host.Click("Continue");
		Host.Frame();
		// "Continue" writes "0" and removes "Lumos" at once.
		Assert.Equal("0", File.ReadAllText(Path.Combine(DataPath, "UseLumos")).Trim());
		Assert.Null(GameObject.Find("Lumos"));

		Host.LoadScene(1);
		// On a later load "Lumos" exists until the first frame. After that frame it is gone and
		// RecordEvent records nothing.
		Assert.NotNull(GameObject.Find("Lumos"));
		Host.Frame();
		Assert.True(Shows("New game"));
		Assert.Null(GameObject.Find("Lumos"));
		LumosAnalytics.RecordEvent("Misc", "Anything", true);
		Assert.Empty(LumosAnalytics.Recorded);

		// An empty answer also leads to the main menu, and "Lumos" is removed there too.
		Consent("");
		Host.LoadScene(1);
		Host.Frame();
		Assert.True(Shows("New game"));
		Assert.Null(GameObject.Find("Lumos"));
	}

	[Fact]
	public void MainMenuLoadsTheNextSceneTheChaptersAndQuits()
	{
		Consent("1");
		Host.LoadScene(1);
		Host.Frame();
		// The menu background is drawn as one texture at (0, 0, 1152, 648).
		Assert.EndsWith(" (0, 0, 1152, 648)", Host.Screen.Find(l => l.Contains("DrawTexture")));
		Host.Click("New game");
		Host.Frame();
		Assert.Equal("Tutorial", Application.loadedLevelName);

		Host.LoadScene(1);
		Host.Frame();
		Host.Click("Level 1");
		Host.Frame();
		Assert.Equal("Level 01", Application.loadedLevelName);

		Host.LoadScene(1);
		Host.Frame();
		Host.Click("Quit");
		Host.Frame();
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void RebindingWaitsForApplyAndCancelPutsTheKeyBack()
	{
		Consent("1");
		Host.LoadScene(1);
		Host.Frame();
		Host.Click("Options");
		Host.Frames(30);
		Host.Click("W");
		Host.Frame();
		Host.Press(KeyCode.UpArrow);
		Host.Frame();
		Host.Frame();
		// The new key is shown, but the binding in use stays W until Apply is pressed, and Cancel
		// discards it.
		Assert.True(Shows("UpArrow"));
		Assert.Equal(KeyCode.W, GameManager.ReturnKey("Forward"));
		Host.Click("Cancel");
		Host.Frames(30);
		Host.Click("Options");
		Host.Frames(30);
		Assert.True(Shows("W"));

		Host.Click("W");
		Host.Frame();
		Host.Press(KeyCode.Mouse1);
		Host.Frame();
		Host.Click("Apply");
		Host.Frame();
		Assert.Equal(KeyCode.Mouse1, GameManager.ReturnKey("Forward"));
		// The file stores the binding as the KeyCode's integer value, which for Mouse1 is 324.
		// Applying also records the mouse speed of 5 in the analytics.
		Assert.Contains("Forward 324", File.ReadAllLines(SettingsFile));
		Assert.Contains("Player Settings/Mouse Speed=5", LumosAnalytics.Recorded);
	}

	[Fact]
	public void PauseMenuStopsTimeAndSoundsAndItsOptionsIgnoreANonNumber()
	{
		Consent("1");
		Host.LoadScene(3);
		// A SoundControl's AudioSource is paused with the game and resumed with it.
		AudioSource effect = Add<SoundControl>("Hum").audio;
		Host.Frame();
		effect.clip = AudioClip.Blank("hum", 100f);
		effect.Play();
		Host.Press(KeyCode.Escape);
		Host.Frame();
		Assert.Equal(0f, Time.timeScale);
		Assert.False(effect.isPlaying);

		// The pause options show 5; "fast" is ignored and the dragged 12 is applied.
		ApplyMouseSpeed("5", "fast", "12");
		Assert.Equal(12f, GameManager.MouseSpeed);

		Host.Click("Resume");
		Host.Frame();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(effect.isPlaying);

		Host.Press(KeyCode.Escape);
		Host.Frame();
		Host.Click("Back to main menu");
		Host.Frame();
		Assert.Equal("Menu", Application.loadedLevelName);
		// Going back to the main menu restores the time scale to 1.
		Assert.Equal(1f, Time.timeScale);

		// The main menu's options after a level: its fields too keep the old value for a non-number.
		Host.Frame();
		// The main menu's options now show the 12 set in the pause menu.
		ApplyMouseSpeed("12", "abc", "14");
		Assert.Equal(14f, GameManager.MouseSpeed);
	}

	[Fact]
	public void OlderMenuConfiguresKeysAndAsksBeforeQuitting()
	{
		Build(() =>
		{
			Add<GameManager>("GameManager");
			// The older menu needs a GameManager in the scene for its key lookups.
			MenuGUIScript menu = Add<MenuGUIScript>("Menu");
			menu.newGame = true;
			menu.menuStyle = new GUIStyle();
			menu.labelStyle = new GUIStyle();
		});
		Host.Frame();
		Host.Click("Options");
		Host.Frame();
		Host.Click("Set Keys");
		Host.Frame();
		Host.Frame();
		Assert.True(Shows("Left-Click"));
		Host.Click("W");
		Host.Frame();
		Host.Press(KeyCode.UpArrow);
		Host.Frame();
		// In this menu a rebinding takes effect at once, and the key configuration's Cancel puts W
		// back.
		Assert.Equal(KeyCode.UpArrow, GameManager.ReturnKey("Forward"));
		Host.Click(Last("Cancel"));
		Host.Frame();
		Assert.Equal(KeyCode.W, GameManager.ReturnKey("Forward"));

		// Quit asks before quitting. "No" keeps the game running, and "Yes" requests the quit.
		Host.Click("Quit");
		Host.Frame();
		Host.Click("No");
		Host.Frame();
		Assert.False(Host.QuitRequested);
		Host.Click("Quit");
		Host.Frame();
		Host.Click("Yes");
		Host.Frame();
		Assert.True(Host.QuitRequested);
	}
}
