/*
 * Draws the main menu with Unity's immediate-mode GUI. On first run it shows a full-screen
 * tracking consent prompt and saves the answer to a one-line file; after that it shows a centred
 * 16:9 frame with New game, Options and Quit buttons on the left and a sliding panel on the right.
 * Start reads the saved choice, sizes the layout from GameManager.Resolution and loads the current
 * settings into local working copies through ResetSettings. OnGUI slides the right panel between
 * the level list (Tasks) and the option tabs (Options), which edit only those copies. Apply writes
 * them back through ApplySettings and rebuilds the layout, while Cancel reloads them from
 * GameManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MainMenu : MonoBehaviour
{
	#region General Settings
	/// <summary>
	/// True while the consent prompt replaces the menu; Start sets it only when the choice file
	/// does not exist yet.
	/// </summary>
	private bool askForLumos;
	private bool useLumos;
	private bool showOptions;
	/// <summary>
	/// Selects the tab that Options draws; it defaults to the first enum member, Controls.
	/// </summary>
	private options optionSelect;

	/// <summary>
	/// window is in screen space; the other rects are relative to the GUI group they are drawn in,
	/// and tasksPos and optionsPos change their x every pass so the panels slide.
	/// </summary>
	private Rect window;
	private Rect inWindow;
	private Rect leftWindow;
	private Rect rightWindow;
	private Rect tasksPos;
	private Rect optionsPos;

	public float windowSize = 0.9f;
	/// <summary>
	/// Slide speed in GUI pixels per second, scaled by Time.deltaTime in Mathf.MoveTowards.
	/// </summary>
	public float windowSlideSpeed = 1000;

	/// <summary>
	/// Each scroll view keeps its own offset, so every tab remembers where it was scrolled.
	/// </summary>
	private Vector2 scrollPosition;
	private Vector2 controlsPosition;
	private Vector2 graphicsPosition;
	private Vector2 audioPosition;
	#endregion

	#region Style
	[SerializeField]
	public GUISTYLE buttonStyle;
	[SerializeField]
	public GUISTYLE layoutStyle;
	public GUISkin skin;

	private GUIStyle btnStyle;
	private GUIStyle lytStyle;
	private GUIStyle smallFont;
	private GUIStyle centredTop;
	private GUIStyle layoutStyleSub;
	private GUIStyle lytSmallFont;

	public Texture2D[] extraImages;
	#endregion

	#region Effects
	public AudioSource effect;
	#endregion

	private float winX;
	private float winY;
	private float winWidth;
	private float winHeight;

	#region Options
	private bool fullScreen;
	private bool enableSubs;
	/// <summary>
	/// Working copies of the settings, edited by the option tabs and written to GameManager only in
	/// ApplySettings.
	/// </summary>
	private Key[] newKeys;
	private int fov;
	private float mouseSpeed;
	private float musicVolume;
	private float effectVolume;
	private float voiceVolume;
	private Resolution[] resolutions;
	private int resSelected;
	/// <summary>
	/// Index into newKeys of the binding that waits for a new key; -1 means none is waiting.
	/// </summary>
	private int selectedKey = -1;
	#endregion

	private void Start()
	{
		// The choice file holds one line, "1" to allow tracking or "0" to refuse, as the Continue
		// button writes it.
		FileIO io = new FileIO();
		string enablePath = io.CombineDirectory(Application.dataPath, "UseLumos");
		if (!io.CheckFile(enablePath))
		{
			askForLumos = true;
		}
		else
		{
			var data = io.ReadFile(enablePath);
			if (!io.Error)
			{
				if (data.Length > 0)
				{
					// Any number above zero enables tracking; an empty file leaves useLumos at
					// false, so the object is destroyed below.
					useLumos = int.Parse(data[0]) > 0 ? true : false;
				}
				// A saved choice that leaves tracking off removes the tracking object, as Continue
				// does.
				if (!useLumos)
					Destroy(GameObject.Find("Lumos"));
			}
		}

		Screen.showCursor = true;
		Screen.lockCursor = false;
		// In the editor the game view size replaces the stored resolution, so the layout fits the
		// view.
		if (Application.isEditor)
		{
			GameManager.Resolution = new Res(Screen.width, Screen.height);
		}
		// CalculateWindow reads the GameManager.Resolution set above, and ResetSettings searches
		// resolutions, so both must be filled before these calls.
		CalculateWindow();
		resolutions = Screen.resolutions;
		ResetSettings();
	}

	private void OnGUI()
	{
		if (askForLumos)
		{
			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
			GUI.Label(new Rect(0, Screen.height * 0.1f, Screen.width, Screen.height), "Monokrome would like to track player actions during gameplay,\nand record system hardware specs.\n\nData collected would be used to enhance the game and make it better!\n(Totally not for evil)\n\nAll data collected is completely anonymous.\n\nThis screen will not appear again.", lytSmallFont);
			useLumos = GUI.Toggle(new Rect((Screen.width - Screen.width * 0.4f) * 0.5f, Screen.height * 0.5f, Screen.width * 0.4f, Screen.height * 0.15f), useLumos, "Allow tracking: " + useLumos.ToString(), btnStyle);
			// Continue saves the choice, and the file then exists, so Start skips the prompt on
			// later runs.
			if (GUI.Button(new Rect((Screen.width - Screen.width * 0.4f) * 0.5f, Screen.height * 0.7f, Screen.width * 0.4f, Screen.height * 0.15f), "Continue", btnStyle))
			{
				askForLumos = false;
				if (!useLumos)
				{
					Destroy(GameObject.Find("Lumos"));
				}

				FileIO io = new FileIO();
				string enablePath = io.CombineDirectory(Application.dataPath, "UseLumos");
				List<string> data = new List<string>();
				data.Add(useLumos ? "1" : "0");
				io.OverwriteFile(enablePath, data.ToArray());
			}
		}
		else
		{
			#region General
			GUI.skin = skin;
			// All menu rects below are relative to this group, so moving window moves the whole
			// frame.
			GUI.BeginGroup(window);

			GUI.DrawTexture(inWindow, extraImages[0]);
			GUI.BeginGroup(leftWindow);

			Rect newArea = new Rect(0, 0, leftWindow.width, leftWindow.height);
			float btnX = newArea.width * 0.03f;
			float btnWidth = newArea.width * 0.9f;
			float btnHeight = newArea.height * 0.2f;
			if (GUI.Button(new Rect(btnX, window.height * 0.05f, btnWidth, btnHeight), "New game", btnStyle))
			{
				effect.Play();
				// Loads the scene that follows the current one in the build order.
				Application.LoadLevel(Application.loadedLevel + 1);
			}
			// btnX moves right by 2% of the panel width per row, which staggers the buttons; with
			// a 300-pixel panel they start at 9, 15 and 21.
			btnX += newArea.width * 0.02f;

			if (!showOptions)
			{
				if (GUI.Button(new Rect(btnX, newArea.height * 0.4f, btnWidth, btnHeight), "Options", btnStyle))
				{
					effect.Play();
					showOptions = !showOptions;
				}
			}
			else
			{
				GUI.backgroundColor = Color.green;
				// Apply takes 60% of the row and Cancel the rest less a 4-pixel gap on each side;
				// Cancel is half as tall and centred on the Apply row.
				if (GUI.Button(new Rect(btnX, newArea.height * 0.4f, btnWidth * 0.6f - 4, btnHeight), "Apply", btnStyle))
				{
					effect.Play();
					showOptions = !showOptions;
					ApplySettings();
				}
				GUI.backgroundColor = Color.red;
				if (GUI.Button(new Rect(btnX + btnWidth * 0.6f + 4, newArea.height * 0.4f + btnHeight / 4, btnWidth * 0.4f - 4, btnHeight / 2), "Cancel", smallFont))
				{
					effect.Play();
					showOptions = !showOptions;
					ResetSettings();
				}
				GUI.backgroundColor = Color.white;
			}
			btnX += newArea.width * 0.02f;

			if (GUI.Button(new Rect(btnX, newArea.height * 0.71f, btnWidth, btnHeight), "Quit", btnStyle))
			{
				effect.Play();
				Application.Quit();
				// Application.Quit does nothing in the editor, so Debug.Break pauses play there
				// instead.
				if (Application.isEditor)
					Debug.Break();
			}

			GUI.EndGroup();
			GUI.BeginGroup(rightWindow);

			Rect newWindow = new Rect(0, 0, rightWindow.width, rightWindow.height);
			GUI.Box(newWindow, string.Empty, lytStyle);

			scrollPosition = GUI.BeginScrollView(newWindow, scrollPosition, newWindow, false, false);
			// The shown panel moves to 5% of the width and the hidden one to the right edge; with
			// speed 1000 and a 0.016 s frame, each call moves a panel 16 pixels.
			if (showOptions)
			{
				tasksPos.x = Mathf.MoveTowards(tasksPos.x, newWindow.width, windowSlideSpeed * Time.deltaTime);
				optionsPos.x = Mathf.MoveTowards(optionsPos.x, newWindow.width * 0.05f, windowSlideSpeed * Time.deltaTime);
			}
			else
			{
				tasksPos.x = Mathf.MoveTowards(tasksPos.x, newWindow.width * 0.05f, windowSlideSpeed * Time.deltaTime);
				optionsPos.x = Mathf.MoveTowards(optionsPos.x, newWindow.width, windowSlideSpeed * Time.deltaTime);
			}

			// A panel is drawn only while part of it is left of the right edge, so both are drawn
			// during a switch; at start both share x = 0 and the options panel slides out.
			if (optionsPos.x < newWindow.width)
				Options();

			if (tasksPos.x < newWindow.width)
				Tasks();

			GUI.EndScrollView();

			GUI.EndGroup();
			GUI.EndGroup();
			#endregion
		}
	}

	private void Tasks()
	{
		GUI.BeginGroup(tasksPos);
		Rect newWindow = new Rect(-tasksPos.width * 0.07f, 0, tasksPos.width, tasksPos.height);
		GUI.Label(newWindow, "Choose Level", layoutStyleSub);

		// Chapter buttons are sized from optionsPos, which has the same size as tasksPos.
		float chapterY = optionsPos.height * 0.2f;
		float chapterWidth = optionsPos.width * 0.8f;
		float chapterHeight = optionsPos.height * 0.2f;
		Rect chapterPos = new Rect((optionsPos.width - chapterWidth) * 0.22f, chapterY, chapterWidth, chapterHeight);
		if (GUI.Button(chapterPos, "Tutorial", smallFont))
		{
			Application.LoadLevel("Tutorial");
		}
		chapterPos.x = (optionsPos.width - chapterWidth) * 0.3f;
		chapterPos.y = optionsPos.height * 0.5f;
		if (GUI.Button(chapterPos, "Level 1", smallFont))
		{
			Application.LoadLevel("Level 01");
		}

		GUI.EndGroup();
	}

	private void Options()
	{
		GUI.BeginGroup(optionsPos);

		float toggleY = optionsPos.height * 0.02f;
		float toggleWidth = optionsPos.width * 0.25f;
		float toggleHeight = optionsPos.height * 0.1f;
		// Three tab buttons, each 25% of the width, step by 40% of the free width; for a width of
		// 400 the free width is 300 and the buttons sit at 1.5, 121.5 and 241.5.
		Rect togglePosition = new Rect((optionsPos.width - toggleWidth) * 0.005f, toggleY, toggleWidth, toggleHeight);
		if (GUI.Button(togglePosition, "Controls", smallFont))
		{
			effect.Play();
			optionSelect = options.Controls;
		}

		togglePosition.x += (optionsPos.width - toggleWidth) * 0.4f;
		if (GUI.Button(togglePosition, "Graphics", smallFont))
		{
			effect.Play();
			optionSelect = options.Graphics;
		}

		togglePosition.x += (optionsPos.width - toggleWidth) * 0.4f;
		if (GUI.Button(togglePosition, "Audio", smallFont))
		{
			effect.Play();
			optionSelect = options.Audio;
		}

		// The tab content starts 1.2 times below the bottom of the tab row; toggleY plus
		// toggleHeight is 12% of the height, so the content starts at 14.4%.
		Rect newWindow = new Rect(0, (toggleY + toggleHeight) * 1.2f, optionsPos.width, optionsPos.height - (toggleY + toggleHeight) * 1.2f);
		GUI.BeginGroup(newWindow, layoutStyleSub);
		Rect newArea = new Rect(0, 0, optionsPos.width, optionsPos.height - (toggleY + toggleHeight) * 1.2f);

		Rect gPos = new Rect((newArea.width - newArea.width * 0.2f) * 0.3f, newArea.y, newArea.width * 0.2f, newArea.height * 0.07f);
		float parsedValue;
		int parsedFov;

		if (optionSelect == options.Controls)
		{
			// The Controls content is 1.4 times as tall as the view and leaves 20 pixels for the
			// always-shown vertical scrollbar, so the key list can scroll.
			controlsPosition = GUI.BeginScrollView(new Rect(0, 0, newWindow.width, newWindow.height), controlsPosition, new Rect(0, 0, newWindow.width - 20, newWindow.height * 1.4f), false, true);

			gPos.x = (newArea.width - newArea.width * 0.2f) * 0.2f;
			GUI.Label(gPos, "Mouse Speed:", lytSmallFont);
			gPos.x += (newArea.width - newArea.width * 0.2f) * 0.4f;
			// The text field shows the rounded value. Text that is not a number keeps the old value.
			if (float.TryParse(GUI.TextField(gPos, Mathf.Round(mouseSpeed).ToString()), out parsedValue))
				mouseSpeed = parsedValue;

			newArea.y += newArea.height * 0.1f;

			// The thumb spans 5 units, so the bar moves the speed from 1 to 20.
			mouseSpeed = GUI.HorizontalScrollbar(new Rect((newArea.width - newArea.width * 0.8f) * 0.2f, newArea.y, newArea.width * 0.8f, newArea.height * 0.1f), mouseSpeed, 5, 1, 25);

			// Each binding gets one row, 10% of the area height below the previous one, and the 1%
			// step per index shifts later rows slightly to the right.
			for (int i = 0; i < newKeys.Length; i++)
			{
				newArea.y += newArea.height * 0.1f;
				gPos.x = (newArea.width - newArea.width * 0.2f) * 0.22f + (newArea.width - newArea.width * 0.2f) * (0.01f * i);
				gPos.y = newArea.y;
				GUI.Label(gPos, newKeys[i].keyName + ": ", lytSmallFont);

				gPos.x = (newArea.width - newArea.width * 0.2f) * 0.8f + (newArea.width - newArea.width * 0.2f) * (0.01f * i);
				if (GUI.Button(gPos, newKeys[i].keyCode.ToString(), smallFont))
				{
					effect.Play();
					selectedKey = i;
				}
			}

			// Rebinding waits for the next press after a key button was clicked, and takes it in the
			// pass of its key or mouse event, not in a layout or repaint pass that carries no key.
			// Mouse buttons are tested first, because Event.current.keyCode has no value for them.
			if (selectedKey >= 0 && Input.anyKeyDown && (Event.current.type == EventType.KeyDown || Event.current.type == EventType.MouseDown))
			{
				if (Input.GetMouseButtonDown(0))
				{
					newKeys[selectedKey].keyCode = KeyCode.Mouse0;
				}
				else if (Input.GetMouseButtonDown(1))
				{
					newKeys[selectedKey].keyCode = KeyCode.Mouse1;
				}
				else if (Input.GetMouseButtonDown(2))
				{
					newKeys[selectedKey].keyCode = KeyCode.Mouse2;
				}
				else
				{
					newKeys[selectedKey].keyCode = Event.current.keyCode;
				}
				selectedKey = -1;
			}

			GUI.EndScrollView();
		}
		else if (optionSelect == options.Graphics)
		{
			graphicsPosition = GUI.BeginScrollView(new Rect(0, 0, newWindow.width, newWindow.height), graphicsPosition, new Rect(0, 0, newWindow.width - 20, newWindow.height), false, false);

			gPos.x = (newArea.width - newArea.width * 0.2f) * 0.4f;
			GUI.Label(gPos, "Screen Resolution", lytSmallFont);
			gPos.y += newArea.height * 0.1f;
			gPos.x = (newArea.width - newArea.width * 0.2f) * 0.15f;
			if (GUI.Button(gPos, "Lower", smallFont))
			{
				effect.Play();
				// Lower and Higher wrap around; with three resolutions, Lower at index 0 goes to 2
				// and Higher at 2 goes to 0.
				if (resSelected > 0)
				{
					resSelected--;
				}
				else if (resSelected <= 0)
				{
					resSelected = resolutions.Length - 1;
				}
			}
			gPos.x += (newArea.width - newArea.width * 0.2f) * 0.3f;
			// Shows the resolution picked here, not the current screen size.
			GUI.Label(gPos, resolutions[resSelected].width.ToString() + " x " + resolutions[resSelected].height.ToString(), lytSmallFont);
			gPos.x += (newArea.width - newArea.width * 0.2f) * 0.3f;
			if (GUI.Button(gPos, "Higher", smallFont))
			{
				effect.Play();
				if (resSelected >= resolutions.Length - 1)
				{
					resSelected = 0;
				}
				else if (resSelected < resolutions.Length - 1)
				{
					resSelected++;
				}
			}

			// gPos is rebuilt at half the area width for the Full Screen toggle and the rows below
			// it.
			gPos = new Rect((newArea.width - newArea.width * 0.2f) * 0.25f, (newArea.height - newArea.height * 0.09f) * 0.3f, newArea.width * 0.5f, newArea.height * 0.09f);
			fullScreen = GUI.Toggle(gPos, fullScreen, "Full Screen: " + fullScreen.ToString(), smallFont);

			newArea.y += (newArea.width - newArea.width * 0.2f) * 0.4f;
			gPos.y = newArea.y;
			gPos.x -= (newArea.width - newArea.width * 0.2f) * 0.4f;
			GUI.Label(gPos, "Fov:", lytSmallFont);
			gPos.x += (newArea.width - newArea.width * 0.2f) * 0.5f;
			// Text that does not parse as an integer keeps the old value.
			if (int.TryParse(GUI.TextField(gPos, fov.ToString()), out parsedFov))
				fov = parsedFov;

			newArea.y += newArea.height * 0.1f;

			// The thumb spans 2 units, so the bar reaches 60 to 90, rounded to a whole degree.
			fov = Mathf.RoundToInt(GUI.HorizontalScrollbar(new Rect((newArea.width - newArea.width * 0.8f) * 0.2f, newArea.y, newArea.width * 0.8f, newArea.height * 0.1f), fov, 2, 60, 92));

			newArea.y += (newArea.width - newArea.width * 0.2f) * 0.1f;
			gPos.y = newArea.y;
			gPos.x -= (newArea.width - newArea.width * 0.2f) * 0.05f;
			enableSubs = GUI.Toggle(gPos, enableSubs, "Subtitles: " + enableSubs.ToString(), smallFont);

			GUI.EndScrollView();
		}
		else if (optionSelect == options.Audio)
		{
			audioPosition = GUI.BeginScrollView(new Rect(0, 0, newWindow.width, newWindow.height), audioPosition, new Rect(0, 0, newWindow.width - 20, newWindow.height), false, false);

			gPos.x = (newArea.width - newArea.width * 0.2f) * 0.15f;
			GUI.Label(gPos, "Game volume:", lytSmallFont);
			gPos.x = (newArea.width - newArea.width * 0.2f) * 0.65f;
			// Volumes are stored from 0 to 1 and shown as percentages: 0.75 shows as 75, and
			// typing 40 stores 0.4.
			if (float.TryParse(GUI.TextField(gPos, Mathf.RoundToInt(effectVolume * 100).ToString()), out parsedValue))
				effectVolume = parsedValue / 100;
			newArea.y += newArea.height * 0.1f;
			// The value is scaled to the 0–105 bar, whose 5-unit thumb limits it to 0–100, and
			// then divided back to 0–1.
			effectVolume = GUI.HorizontalScrollbar(new Rect((newArea.width - newArea.width * 0.8f) * 0.1f, newArea.y, newArea.width * 0.8f, newArea.height * 0.1f), effectVolume * 100, 5, 0, 105) / 100;

			newArea.y += (newArea.width - newArea.width * 0.2f) * 0.2f;
			gPos.y = newArea.y;
			gPos.x = (newArea.width - newArea.width * 0.2f) * 0.2f;
			GUI.Label(gPos, "Dialogue volume:", lytSmallFont);
			gPos.x = (newArea.width - newArea.width * 0.2f) * 0.7f;
			if (float.TryParse(GUI.TextField(gPos, Mathf.RoundToInt(voiceVolume * 100).ToString()), out parsedValue))
				voiceVolume = parsedValue / 100;
			newArea.y += newArea.height * 0.1f;
			voiceVolume = GUI.HorizontalScrollbar(new Rect((newArea.width - newArea.width * 0.8f) * 0.2f, newArea.y, newArea.width * 0.8f, newArea.height * 0.1f), voiceVolume * 100, 5, 0, 105) / 100;

			newArea.y += (newArea.width - newArea.width * 0.2f) * 0.2f;
			gPos.y = newArea.y;
			gPos.x = (newArea.width - newArea.width * 0.2f) * 0.25f;
			GUI.Label(gPos, "Music volume:", lytSmallFont);
			gPos.x = (newArea.width - newArea.width * 0.2f) * 0.75f;
			if (float.TryParse(GUI.TextField(gPos, Mathf.RoundToInt(musicVolume * 100).ToString()), out parsedValue))
				musicVolume = parsedValue / 100;
			newArea.y += newArea.height * 0.1f;
			musicVolume = GUI.HorizontalScrollbar(new Rect((newArea.width - newArea.width * 0.8f) * 0.3f, newArea.y, newArea.width * 0.8f, newArea.height * 0.1f), musicVolume * 100, 5, 0, 105) / 100;

			GUI.EndScrollView();
		}
		// Closes the content group and then the optionsPos group.
		GUI.EndGroup();
		GUI.EndGroup();
	}

	private enum options { Controls, Graphics, Audio }

	/// <summary>
	/// Builds the derived styles and every layout rect from GameManager.Resolution, so it must run
	/// after that is set and again whenever it changes.
	/// </summary>
	private void CalculateWindow()
	{
		// Each style is a new GUIStyle, so the size and colour changes do not alter the serialized
		// styles; the small fonts are 60% size, so 30 becomes 18.
		btnStyle = new GUIStyle(buttonStyle.Style);
		lytStyle = new GUIStyle(layoutStyle.Style);
		smallFont = new GUIStyle(btnStyle);
		smallFont.fontSize = Mathf.RoundToInt(btnStyle.fontSize * 0.6f);
		centredTop = new GUIStyle(btnStyle);
		centredTop.alignment = TextAnchor.UpperCenter;

		layoutStyleSub = new GUIStyle(lytStyle);
		layoutStyleSub.normal.textColor = Color.white;
		layoutStyleSub.normal.background = null;

		lytSmallFont = new GUIStyle(layoutStyleSub);
		lytSmallFont.fontSize = Mathf.RoundToInt(lytStyle.fontSize * 0.6f);

		winWidth = GameManager.Resolution.width * windowSize;
		// The frame is 16:9 at windowSize of the width; at 1920 x 1080 and 0.9 it is 1728 x 972 at
		// (96, 54).
		winHeight = (winWidth / 16) * 9;
		window = new Rect((GameManager.Resolution.width - winWidth) / 2, (GameManager.Resolution.height - winHeight) / 2, winWidth, winHeight);
		inWindow = new Rect(0, 0, window.width, window.height);

		// The left panel is 28.5% wide and the right 34%; both are 56% tall and share the same
		// top.
		leftWindow = new Rect((inWindow.width - inWindow.width * 0.285f) * 0.255f, (inWindow.height - inWindow.height * 0.56f) * 0.23f, inWindow.width * 0.285f, inWindow.height * 0.56f);
		rightWindow = new Rect((inWindow.width - inWindow.width * 0.34f) * 0.71f, leftWindow.y, inWindow.width * 0.34f, leftWindow.height);

		// Both panels start at x = 0, filling the right panel, and OnGUI slides them from there.
		tasksPos = new Rect(0, 0, rightWindow.width, rightWindow.height);
		optionsPos = tasksPos;
	}

	/// <summary>
	/// Copies GameManager's settings into the working fields; Start calls it once, and Cancel calls
	/// it to drop unapplied edits.
	/// </summary>
	private void ResetSettings()
	{
		fov = GameManager.FOV;
		enableSubs = GameManager.SubtitlesEnabled;
		fullScreen = GameManager.IsFullScreen;
		mouseSpeed = GameManager.MouseSpeed;
		// Keys are copied, Key elements too, so edits stay local until Apply.
		newKeys = GameManager.Keys.ConvertAll(k => new Key(k.keyName, k.keyCode)).ToArray();
		musicVolume = GameManager.MusicVolume;
		effectVolume = GameManager.EffectVolume;
		voiceVolume = GameManager.VoiceVolume;
		// If no listed resolution matches the stored one, resSelected keeps its last value.
		for (int i = 0; i < resolutions.Length; i++)
		{
			if (GameManager.Resolution.width == resolutions[i].width && GameManager.Resolution.height == resolutions[i].height)
			{
				resSelected = i;
				break;
			}
		}
	}

	/// <summary>
	/// Writes the working copies to GameManager, saves them, and lays the menu out again for the
	/// new resolution.
	/// </summary>
	private void ApplySettings()
	{
		GameManager.FOV = fov;
		GameManager.SubtitlesEnabled = enableSubs;
		GameManager.IsFullScreen = fullScreen;
		GameManager.Resolution = new Res(resolutions[resSelected]);
		if (Application.isEditor)
		{
			// In the editor the picked resolution is replaced by the game view size, as in Start.
			GameManager.Resolution = new Res(Screen.width, Screen.height);
		}
		foreach (Key key in newKeys)
			GameManager.SwapKey(key.keyName, key.keyCode);
		GameManager.MouseSpeed = mouseSpeed;
		LumosAnalytics.RecordEvent("Player Settings", "Mouse Speed", mouseSpeed);
		GameManager.MusicVolume = musicVolume;
		GameManager.EffectVolume = effectVolume;
		GameManager.VoiceVolume = voiceVolume;
		GameManager.SaveSettings();
		// CalculateWindow also resets both panels to x = 0, so they slide into place again.
		CalculateWindow();
	}
}
