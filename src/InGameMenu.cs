/*
 * Draws a pause menu with Unity's immediate-mode GUI, and a key toggles it; while the menu is
 * open, time is frozen and all non-music sound controllers are paused. The left column holds
 * Resume, Options (or Apply/Cancel) and main-menu buttons, and the right column slides between a
 * tasks panel and an options panel. The options panel edits local copies that ResetSettings reads
 * from GameManager. Apply writes them back through ApplySettings, saves, and rebuilds the layout
 * with CalculateWindow, while Cancel reads them again. GUISTYLE turns inspector fields into a
 * GUIStyle whose font size scales with the resolution width.
 */
using UnityEngine;

public class InGameMenu : MonoBehaviour
{
	/// <summary>
	/// Real time is measured because PauseResume sets Time.timeScale to 0, which makes
	/// Time.deltaTime zero and would stop the panel slide while the menu is open.
	/// </summary>
	float _timeAtLastFrame;
	float deltaTime;
	bool showGUI;
	bool showOptions;

	/// <summary>
	/// Fraction of the resolution width the window takes; its height follows at 16:9, so at 1920
	/// wide and 0.9 the window is 1728 x 972.
	/// </summary>
	public float windowSize = 0.9f;
	/// <summary>
	/// Slide speed of the right-column panels, in pixels per real second.
	/// </summary>
	public float windowSlideSpeed = 1000f;

	enum options { Controls, Graphics, Audio };
	/// <summary>
	/// Starts as Controls, the enum's first value, so the Controls tab shows first.
	/// </summary>
	options optionSelect;

	Rect window;
	Rect inWindow;
	Rect leftWindow;
	Rect rightWindow;
	Rect tasksPos;
	Rect optionsPos;

	[SerializeField]
	public GUISTYLE buttonStyle;
	[SerializeField]
	public GUISTYLE layoutStyle;
	public GUISkin skin;

	GUIStyle btnStyle;
	GUIStyle lytStyle;
	GUIStyle smallFont;
	GUIStyle centredTop;

	GUIStyle layoutStyleSub;
	GUIStyle lytSmallFont;

    public Texture2D[] extraImages;

	Vector2 scrollPosition;
	Vector2 controlsPosition;
	Vector2 graphicsPosition;
	Vector2 audioPosition;

	//Cached values
	float winX;
	float winY;
	float winWidth;
	float winHeight;

	//Settings
	bool fullScreen;
	bool enableSubs;
	bool vSync;
	/// <summary>
	/// Working copy of the key bindings, replaced by ResetSettings and written back only in
	/// ApplySettings.
	/// </summary>
	Key[] newKeys;
	/// <summary>
	/// -1 means no key is waiting to be rebound; otherwise it is the index into newKeys of the key
	/// that is waiting.
	/// </summary>
	int selectedKey = -1;
	int fov;
	float mouseSpeed;
	float musicVolume;
	float effectVolume;
	float voiceVolume;

	Resolution[] resolutions;
	/// <summary>
	/// Index into resolutions that the Lower and Higher buttons change.
	/// </summary>
	int resSelected = 0;


	void Start()
	{
		CalculateWindow();
		// Must be set before ResetSettings, whose loop reads resolutions.Length; CalculateWindow
		// runs first because it builds the styles OnGUI uses.
		resolutions = Screen.resolutions;
		ResetSettings();
	}

	void OnApplicationPause(bool pause)
	{
		// Only opens the menu, so an app pause while it is already open leaves it open.
		if (pause && !showGUI) PauseResume();
	}

	void Update()
	{
		deltaTime = Time.realtimeSinceStartup - _timeAtLastFrame;
		_timeAtLastFrame = Time.realtimeSinceStartup;
	}

	void LateUpdate()
	{
		// The editor uses Tab and builds use Escape; either one opens or closes the menu through
		// PauseResume.
		if (Application.isEditor)
		{
			if (Input.GetKeyDown(KeyCode.Tab))
			{
				PauseResume();
			}
		}
		else
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				PauseResume();
			}
		}
	}

	void OnGUI()
	{
		GUI.skin = skin;
		if (showGUI)
		{
			// From here on, rects are relative to the window's top-left corner, which is the space
			// CalculateWindow builds leftWindow and rightWindow in.
			GUI.BeginGroup(window);

			//left window
			GUI.Box(leftWindow, string.Empty, lytStyle);
			//top left text
			GUI.Label(new Rect(leftWindow.x, leftWindow.height * 0.02f, leftWindow.width, leftWindow.height), "Pause menu", layoutStyleSub);
			//right window
			GUI.Box(rightWindow, string.Empty, lytStyle);

			//Left buttons begin
			float xPos = leftWindow.width * 0.1f;
			// The three buttons sit at 20%, 40% and 60% of the window height, inset 10% with 80%
			// of the column width.
			float width = leftWindow.width * 0.8f;
			float height = leftWindow.height * 0.1f;
			if (GUI.Button(new Rect(xPos, window.height * 0.2f, width, height), "Resume", btnStyle))
			{
				PauseResume();
			}

			if (!showOptions)
			{
				if (GUI.Button(new Rect(xPos, window.height * 0.4f, width, height), "Options", btnStyle))
				{
					showOptions = !showOptions;
				}
			}
			else
			{
				GUI.backgroundColor = Color.green;
				// Apply takes 60% of the width less 4 px, and Cancel the remaining 40% less 4 px,
				// leaving an 8 px gap. Cancel is half as tall and a quarter height lower, so it is
				// centred against Apply.
				if (GUI.Button(new Rect(xPos, window.height * 0.4f, width * 0.6f - 4f, height), "Apply", btnStyle))
				{
					showOptions = !showOptions;
					ApplySettings();
				}
				GUI.backgroundColor = Color.red;
				if (GUI.Button(new Rect(xPos + width * 0.6f + 4f, window.height * 0.4f + height / 4, width * 0.4f - 4f, height / 2), "Cancel", smallFont))
				{
					showOptions = !showOptions;
					ResetSettings();
				}
				// Reset so that controls drawn later are not tinted red.
				GUI.backgroundColor = Color.white;
			}

			if (GUI.Button(new Rect(xPos, window.height * 0.6f, width, height), "Back to main menu", btnStyle))
			{
				// Closing first sets timeScale back to 1 and relocks the cursor; timeScale carries
				// across a level load, so the next scene would otherwise start frozen.
				PauseResume();
				Application.LoadLevel("Menu");

			}

			//Right window content
			GUI.BeginGroup(rightWindow);
			scrollPosition = GUI.BeginScrollView(new Rect(0, 0, window.width, window.height), scrollPosition, new Rect(0, 0, window.width, window.height), false, false);

			//Change X values according to showOptions
			//Reverse menu
			if (showOptions)
			{
				// Options slide in to a 5% margin while tasks slide out to the right edge, and the
				// else branch reverses this. At 1000 px/s and 60 fps each step is about 16.7 px.
				tasksPos.x = Mathf.MoveTowards(tasksPos.x, rightWindow.width, windowSlideSpeed * deltaTime);
				optionsPos.x = Mathf.MoveTowards(optionsPos.x, rightWindow.width * 0.05f, windowSlideSpeed * deltaTime);
			}
			//Normal menu
			else
			{
				tasksPos.x = Mathf.MoveTowards(tasksPos.x, rightWindow.width * 0.05f, windowSlideSpeed * deltaTime);
				optionsPos.x = Mathf.MoveTowards(optionsPos.x, rightWindow.width, windowSlideSpeed * deltaTime);
			}

			//Show options only when they are in the visible area
			if (optionsPos.x < rightWindow.width)
				Options();
			if (tasksPos.x < rightWindow.width)
				Tasks();

			GUI.EndScrollView();
			GUI.EndGroup();

			GUI.EndGroup();
		}
	}

	void Tasks()
	{
		GUI.Box(tasksPos, "Tasks", layoutStyleSub);
		GUI.BeginGroup(tasksPos);



		GUI.EndGroup();
	}

	void Options()
	{

		//Draw box
		GUI.Box(optionsPos, "Options", layoutStyleSub);
		GUI.BeginGroup(optionsPos);

		//Top menu
		float yPos = optionsPos.height * 0.08f;
		float width = optionsPos.width * 0.25f;
		float height = optionsPos.height * 0.1f;




		// Tabs sit at 10%, 50% and 90% of the free width; for a width of 1000 the free width is
		// 750, so the tabs are at x = 75, 375 and 675.
		if (GUI.Button(new Rect((optionsPos.width - width) * 0.1f, yPos, width, height), "Controls", btnStyle))
		{
			optionSelect = InGameMenu.options.Controls;
		}
		else if (GUI.Button(new Rect((optionsPos.width - width) * 0.5f, yPos, width, height), "Graphics", btnStyle))
		{
			optionSelect = InGameMenu.options.Graphics;
		}
		else if (GUI.Button(new Rect((optionsPos.width - width) * 0.9f, yPos, width, height), "Audio", btnStyle))
		{
			optionSelect = InGameMenu.options.Audio;
		}
		//Menu background
		Rect menuSize = new Rect(0, (yPos + height) * 1.2f, optionsPos.width, optionsPos.height - (yPos + height) * 1.2f);
		GUI.BeginGroup(menuSize, lytStyle);

		Rect menu = new Rect(0, 0, optionsPos.width, optionsPos.height - (yPos + height) * 1.2f);
		// Label slot 20% wide; with a width of 1000, x is 800 x 0.3 = 240.
		Rect options = new Rect((menu.width - menu.width * 0.2f) * 0.3f, menu.y, menu.width * 0.2f, menu.height * 0.09f);
		float parsedValue;
		int parsedFov;


		//Controls
		if (optionSelect == InGameMenu.options.Controls)
		{
			// Content is 1.4 times the area's height and the vertical scrollbar is always shown,
			// so the key rows can run below the visible area.
			controlsPosition = GUI.BeginScrollView(new Rect(0, 0, menuSize.width, menuSize.height), controlsPosition, new Rect(0, 0, menuSize.width - 20, menuSize.height * 1.4f), false, true);

			//MouseSpeed
			GUI.Label(options, "Mouse Speed:", layoutStyleSub);
			options.x = (menu.width - menu.width * 0.2f) * 0.7f;
			// A text that fails to parse leaves mouseSpeed unchanged; the scrollbar that follows
			// receives the typed value and clamps it.
			if (float.TryParse(GUI.TextField(options, Mathf.Round(mouseSpeed).ToString()), out parsedValue))
				mouseSpeed = parsedValue;
			menu.y += menu.height * 0.1f;
			// A Unity scrollbar's value ranges from left to right minus thumb size, so mouse speed
			// is kept within 1 to 20.
			mouseSpeed = GUI.HorizontalScrollbar(new Rect((menu.width - menu.width * 0.8f) * 0.5f, menu.y, menu.width * 0.8f, menu.height * 0.1f), mouseSpeed, 5f, 1f, 25f);

			//Keys
			for (int i = 0; i < newKeys.Length; i++)
			{
				// Each key row sits a tenth of the area's height below the previous one, with the
				// name label on the left and a button for the current binding on the right.
				menu.y += menu.height * 0.1f;
				options.x = (menu.width - menu.width * 0.2f) * 0.3f;
				options.y = menu.y;
				GUI.Label(options, newKeys[i].keyName + ": ", layoutStyleSub);
				options.x = (menu.width - menu.width * 0.2f) * 0.95f;
				if (GUI.Button(options, newKeys[i].keyCode.ToString(), btnStyle))
				{
					// Clicking a binding only marks it; the block below assigns the next key or
					// mouse press to it.
					selectedKey = i;
				}
			}
			// The rebinding wait runs inside OnGUI, so Event.current.keyCode is the key of the
			// event being handled; only a key or mouse event's pass is taken, as layout and repaint
			// passes carry no key. Mouse buttons are checked first because their events carry no
			// key code.
			if (selectedKey >= 0)
			{
				if (Input.anyKeyDown && (Event.current.type == EventType.KeyDown || Event.current.type == EventType.MouseDown))
				{
					if (Input.GetMouseButtonDown(0))
						newKeys[selectedKey].keyCode = KeyCode.Mouse0;
					else if (Input.GetMouseButtonDown(1))
						newKeys[selectedKey].keyCode = KeyCode.Mouse1;
					else if (Input.GetMouseButtonDown(2))
						newKeys[selectedKey].keyCode = KeyCode.Mouse2;
					else
						newKeys[selectedKey].keyCode = Event.current.keyCode;
					// Clearing the index ends the wait, so each click rebinds one key once.
					selectedKey = -1;
				}
			}
			GUI.EndScrollView();
		}

		//Graphics
		else if (optionSelect == InGameMenu.options.Graphics)
		{
			graphicsPosition = GUI.BeginScrollView(new Rect(0, 0, menuSize.width, menuSize.height), graphicsPosition, new Rect(0, 0, menuSize.width - 20, menuSize.height), false, false);
			menu.y += menu.height * 0.03f;
			GUI.Label(menu, "Screen Resolution", layoutStyleSub);
			menu.y += menu.height * 0.1f;
			// Shows the resolution currently picked, not the one in use.
			GUI.Label(menu, resolutions[resSelected].width + " x " + resolutions[resSelected].height, layoutStyleSub);
			options = new Rect((menu.width - menu.width * 0.2f) * 0.1f, menu.y, menu.width * 0.2f, menu.height * 0.09f);
			// Lower and Higher wrap around: with 3 resolutions, Lower at index 0 goes to 2 and
			// Higher at 2 goes to 0.
			if (GUI.Button(options, "Lower", btnStyle))
			{
				if (resSelected > 0)
				{
					resSelected--;
				}
				else if (resSelected <= 0)
				{
					resSelected = resolutions.Length - 1;
				}

			}
			options.x = (menu.width - menu.width * 0.2f) * 0.9f;
			if (GUI.Button(options, "Higher", btnStyle))
			{
				if (resSelected >= resolutions.Length - 1)
				{
					resSelected = 0;
				}
				else if (resSelected < resolutions.Length - 1)
				{
					resSelected++;
				}
			}
			// Placed at 30% of the free height, independent of menu.y.
			options = new Rect((menu.width - menu.width * 0.5f) * 0.1f, (menu.height - menu.height * 0.09f) * 0.3f, menu.width * 0.5f, menu.height * 0.09f);
			fullScreen = GUI.Toggle(options, fullScreen, "Full Screen: " + fullScreen, btnStyle);
			menu.y += menu.height * 0.25f;
			options.x = (menu.width - menu.width * 0.2f) * -0.1f;
			options.y = menu.y;
			GUI.Label(options, "Fov:", layoutStyleSub);
			options.x = (menu.width - menu.width * 0.2f) * 0.5f;
			if (int.TryParse(GUI.TextField(options, fov.ToString()), out parsedFov))
				fov = parsedFov;
			menu.y += menu.height * 0.1f;
			// Thumb size 2 on 60..92 limits fov to 60 through 90, rounded to whole degrees.
			fov = Mathf.RoundToInt(GUI.HorizontalScrollbar(new Rect((menu.width - menu.width * 0.8f) * 0.5f, menu.y, menu.width * 0.8f, menu.height * 0.1f), fov, 2f, 60f, 92f));
			menu.y += menu.height * 0.1f;
			options.y = menu.y;
			options.x = (menu.width - menu.width * 0.5f) * 0.5f;
			enableSubs = GUI.Toggle(options, enableSubs, "Subtitles: " + enableSubs, btnStyle);
			menu.y += menu.height * 0.1f;
			options.y = menu.y;
			options.x = (menu.width - menu.width * 0.5f) * 0.5f;
			vSync = GUI.Toggle(options, vSync, "VSync: " + vSync, btnStyle);
			GUI.EndScrollView();
		}

		//audio
		else if (optionSelect == InGameMenu.options.Audio)
		{
			audioPosition = GUI.BeginScrollView(new Rect(0, 0, menuSize.width, menuSize.height), audioPosition, new Rect(0, 0, menuSize.width - 20, menuSize.height), false, false);
			menu.y += menu.height * 0.1f;
			options.y = menu.y;
			GUI.Label(options, "Game volume:", layoutStyleSub);
			options.x = (menu.width - menu.width * 0.2f) * 0.8f;
			// Volumes are stored as 0..1 and shown as percent, so typing 50 stores 0.5.
			if (float.TryParse(GUI.TextField(options, Mathf.RoundToInt(effectVolume * 100).ToString()), out parsedValue))
				effectVolume = parsedValue / 100;
			menu.y += menu.height * 0.1f;
			// A range of 0..105 with a thumb of 5 caps the value at 100, so after dividing by 100
			// the volume stays within 0..1.
			effectVolume = GUI.HorizontalScrollbar(new Rect((menu.width - menu.width * 0.8f) * 0.5f, menu.y, menu.width * 0.8f, menu.height * 0.1f), effectVolume*100f, 5f, 0f, 105f)/100;

			menu.y += menu.height * 0.15f;
			options.x = (menu.width - menu.width * 0.2f) * 0.3f;
			options.y = menu.y;
			GUI.Label(options, "Dialogue volume:", layoutStyleSub);
			options.x = (menu.width - menu.width * 0.2f) * 0.8f;
			if (float.TryParse(GUI.TextField(options, Mathf.RoundToInt(voiceVolume * 100).ToString()), out parsedValue))
				voiceVolume = parsedValue / 100;
			menu.y += menu.height * 0.1f;
			voiceVolume = GUI.HorizontalScrollbar(new Rect((menu.width - menu.width * 0.8f) * 0.5f, menu.y, menu.width * 0.8f, menu.height * 0.1f), voiceVolume*100f, 5f, 0f, 105f)/100;

			menu.y += menu.height * 0.15f;
			options.x = (menu.width - menu.width * 0.2f) * 0.3f;
			options.y = menu.y;
			GUI.Label(options, "Music volume:", layoutStyleSub);
			options.x = (menu.width - menu.width * 0.2f) * 0.8f;
			if (float.TryParse(GUI.TextField(options, Mathf.RoundToInt(musicVolume * 100).ToString()), out parsedValue))
				musicVolume = parsedValue / 100;
			menu.y += menu.height * 0.1f;
			musicVolume = GUI.HorizontalScrollbar(new Rect((menu.width - menu.width * 0.8f) * 0.5f, menu.y, menu.width * 0.8f, menu.height * 0.1f), musicVolume*100f, 5f, 0f, 105f)/100;
			GUI.EndScrollView();
		}






		GUI.EndGroup();
		GUI.EndGroup();


	}

	/// <summary>
	/// Pauses or resumes the game
	/// </summary>
	public void PauseResume()
	{
		showGUI = !showGUI;
		// Zero timeScale freezes scaled time; the cursor is shown and unlocked only while the menu
		// is open.
		Time.timeScale = showGUI ? 0 : 1;
		Screen.showCursor = showGUI;
		Screen.lockCursor = !showGUI;
		if(showGUI){
			// Opening discards unapplied edits and shows the tasks panel again.
			ResetSettings();
			showOptions = false;
		}
		// Music controllers are skipped, so music keeps playing during the pause.
		foreach(SoundControl soundControllers in GameManager.soundControllers)
		{
			if(soundControllers.type != SoundControl.SoundType.Music)
			{
				if(showGUI)
				soundControllers.Pause();
				else
					soundControllers.Unpause();
			}
		}
	}

	void CalculateWindow()
	{
		// Style returns the same cached GUIStyle on every call, so it is copied before derived
		// styles change font size or alignment.
		btnStyle = new GUIStyle(buttonStyle.Style);
		lytStyle = new GUIStyle(layoutStyle.Style);

		smallFont = new GUIStyle(btnStyle);
		smallFont.fontSize = btnStyle.fontSize / 2;

		centredTop = new GUIStyle(btnStyle);
		centredTop.alignment = TextAnchor.UpperCenter;


		layoutStyleSub = new GUIStyle(lytStyle);
		layoutStyleSub.normal.textColor = Color.white;
		layoutStyleSub.normal.background = null;

		lytSmallFont = new GUIStyle(lytStyle);
		lytSmallFont.fontSize = lytStyle.fontSize / 2;

		winWidth = GameManager.Resolution.width * windowSize;
		// At 1920 x 1080 and 0.9 this gives 1728 x 972, placed at (96, 54) to centre it.
		winHeight = (winWidth / 16f) * 9;
		window = new Rect((GameManager.Resolution.width - winWidth) / 2, (GameManager.Resolution.height - winHeight) / 2, winWidth, winHeight);
		inWindow = new Rect(0, 0, window.width, window.height);
		leftWindow = new Rect(0, 0, inWindow.width / 3f, inWindow.height);
		// Left column takes a third of the window, and the right column the rest less a 5 px gap.
		rightWindow = new Rect(leftWindow.width + 5, 0, inWindow.width - leftWindow.width - 5, inWindow.height);
		// Both panels use a 5% margin and 90% of the right column's size.
		tasksPos = new Rect(rightWindow.width * 0.05f, rightWindow.height * 0.05f, rightWindow.width * 0.9f, rightWindow.height * 0.9f);
		// Options starts at x equal to 90% of the right column's width and slides out to its right
		// edge.
		optionsPos = new Rect(tasksPos.width, tasksPos.y, tasksPos.width, tasksPos.height);

	}

	/// <summary>
	/// Resets the settings to the last applied settings. Called from options cancel button
	/// </summary>
	void ResetSettings()
	{
		fov = GameManager.FOV;
		enableSubs = GameManager.SubtitlesEnabled;
		fullScreen = GameManager.IsFullScreen;
		vSync = GameManager.VSync;
		mouseSpeed = GameManager.MouseSpeed;
		// The keys are copied, Key elements too, so rebinding edits this menu's copy and not
		// GameManager.Keys until Apply.
		newKeys = GameManager.Keys.ConvertAll(k => new Key(k.keyName, k.keyCode)).ToArray();
		musicVolume = GameManager.MusicVolume;
		effectVolume = GameManager.EffectVolume;
		voiceVolume = GameManager.VoiceVolume;


		// If no listed resolution matches the current one, resSelected keeps its previous value,
		// which starts at 0.
		for (int i = 0; i < resolutions.Length; i++)
		{
			if (GameManager.Resolution.width == resolutions[i].width && GameManager.Resolution.height == resolutions[i].height)
			{
				resSelected = i;
				break;
			}
		}
	}

	void ApplySettings()
	{
		GameManager.FOV = fov;
		GameManager.SubtitlesEnabled = enableSubs;
		GameManager.IsFullScreen = fullScreen;
		GameManager.VSync = vSync;
		GameManager.Resolution = new Res(resolutions[resSelected]);
		// In the editor, the list choice is replaced by the current screen size.
		if(Application.isEditor)
			GameManager.Resolution = new Res(Screen.width, Screen.height);

		foreach (Key key in newKeys)
			GameManager.SwapKey(key.keyName, key.keyCode);
		GameManager.MouseSpeed = mouseSpeed;
		LumosAnalytics.RecordEvent("Player Settings", "Mouse Speed", mouseSpeed);
		GameManager.MusicVolume = musicVolume;
		GameManager.EffectVolume = effectVolume;
		GameManager.VoiceVolume = voiceVolume;

		GameManager.SaveSettings();
		// Rebuilt after saving because window size and font size depend on GameManager.Resolution,
		// which may have just changed.
		CalculateWindow();

	}

}

/// <summary>
/// Inspector-editable description of a GUIStyle; each read of Style writes every field into one
/// cached GUIStyle and returns that same object, which callers copy.
/// </summary>
[System.Serializable]
public class GUISTYLE
{

	[SerializeField]
	public GUISubBtn normal;
	[SerializeField]
	public GUISubBtn hover;
	[SerializeField]
	public GUISubBtn active;
	[SerializeField]
	public GUISubBtn onNormal;
	[SerializeField]
	public GUISubBtn onHover;
	[SerializeField]
	public GUISubBtn onActive;
	public Font font;
	public float fontSize;
	public FontStyle fontStyle;
	public TextAnchor fontAlignment;
	public bool wordWrap;
	public RectOffset padding;

	GUIStyle g_style = new GUIStyle();


	public GUIStyle Style
	{
		get
		{
			g_style.font = font;
			g_style.fontSize = FontSize;
			g_style.fontStyle = fontStyle;
			g_style.alignment = fontAlignment;
			g_style.wordWrap = wordWrap;
			g_style.padding = padding;

			g_style.normal.background = normal.background;
			g_style.normal.textColor = normal.textColor;
			g_style.hover.background = hover.background;
			g_style.hover.textColor = hover.textColor;
			g_style.active.background = active.background;
			g_style.active.textColor = active.textColor;
			g_style.onNormal.background = onNormal.background;
			g_style.onNormal.textColor = onNormal.textColor;
			g_style.onHover.background = onHover.background;
			g_style.onHover.textColor = onHover.textColor;
			g_style.onActive.background = onActive.background;
			g_style.onActive.textColor = onActive.textColor;

			return g_style;
		}
	}

	public int FontSize
	{
		get
		{
			// fontSize is a percent of the resolution width: 2 at 1920 wide gives 38.4, which
			// rounds to 38.
			return Mathf.RoundToInt(fontSize / 100 * GameManager.Resolution.width);
		}
	}
}

/// <summary>
/// One style state's background and text colour; text is black unless set.
/// </summary>
[System.Serializable]
public class GUISubBtn
{
	public Texture2D background;
	public Color textColor = Color.black;
}
