/*
 * Draws the main menu with Unity's immediate-mode GUI, rebuilding every control on each OnGUI
 * pass. The integer menuFlow picks the page (1 title, 2 level list, 3 options). The flags
 * isQuiting and isKeyConfig add dialogs drawn over that page, and isSettingKey makes each pass try
 * to capture a new binding. Key bindings live in GameManager: Start loads them and copies their
 * names, configKeys snapshots their codes on opening so Cancel can restore them, and setKey writes
 * each captured key or mouse button back through GameManager.SwapKey. Update rescales the shared
 * styles from the screen width each frame.
 */
using UnityEngine;
using System;
using System.Linq;

public class MenuGUIScript : MonoBehaviour {
	public GUIStyle menuStyle, labelStyle;
	public Texture2D titleLogo, levelImage, fadeBlack, modalWindow, sideBackingPanel, contentBackingPanel;
	
	/// <summary>
	/// When true the side column shows only "New Game", which loads scene 1; when false it shows
	/// "Resume" and "Load Level" instead.
	/// </summary>
	public bool newGame;
	bool isQuiting = false;
	bool isKeyConfig = false;
	bool isFullScreen;

	//Temporary holders
	public float tempA, tempB, tempC, tempD, temp1, temp2, temp3, temp4;

	//Fallback values for key configuration
	public string[] tempInputNames;
	public KeyCode[] startingKeycode;
	/// <summary>
	/// Snapshot of the GameManager key codes, taken the first time configKeys runs after the dialog
	/// opens; Cancel writes these back, pairing them by index with tempInputNames.
	/// </summary>
	KeyCode[] fallbackKeycode;
	/// <summary>
	/// Cleared on every OnGUI pass while the key dialog is closed, so each opening of the dialog
	/// takes a fresh snapshot.
	/// </summary>
	bool storedRecentKeys = false;

	//Temporary holder for generated keycodes from key press
	KeyCode tempKeyHolder;

	/// <summary>
	/// True while waiting for the next key or mouse press to bind to keyToChange; OnGUI then calls
	/// setKey on each pass.
	/// </summary>
	bool isSettingKey = false;
	string keyToChange;

	//Scrollbar positions
	public Vector2 scrollLoadingPosition, scrollOptionsPosition, scrollKeyConfigPosition;

	//Adjustable values
	public float mouseSpeed, musicVolume, soundVolume;

	//The values chosen
	int levelSelected;

	/// <summary>
	/// Index into resolutions; the "&lt;" and "&gt;" buttons wrap it around, and the options Apply
	/// button uses it.
	/// </summary>
	int resolutionSelected;

	Resolution[] resolutions;

	//Menu part swapper
	int menuFlow = 1;

	// Set values to individual GUI elements (Margins, size)
	float horPadding = 31.0f, buttonTextSize = 45.0f, buttonHorSize = 4.5f;

	//Location of buttons
	float hor = 8.5f;
	float ver = 14.0f;
	float buttonHor = 3.5f, buttonWidth = 10f, buttonHeight = 21f;

	//Key configuration lockout
	float keyLockout = -1f, keyLockoutDelay = 0.25f;

    void Start() {

		resolutions = Screen.resolutions;

		// Picks the entry that matches the current window size. If none matches, the index stays
		// 0; if several match (same size, different refresh rates), the last one wins.
		for (int i = 0; i < resolutions.Length; i++) {
			if (Screen.width == resolutions[i].width && Screen.height == resolutions[i].height)
				resolutionSelected = i;
		}

		//Loads the key settings to be edited in Key Config
		GameManager.LoadSettings();

		// Must come after LoadSettings, because the three arrays are sized from
		// GameManager.Keys.Count, and configKeys and Cancel index them in step with that list.
		tempInputNames = new string[GameManager.Keys.Count];
		startingKeycode = new KeyCode[GameManager.Keys.Count];
		fallbackKeycode = new KeyCode[GameManager.Keys.Count];

		for (int i = 0; i < GameManager.Keys.Count; i++) {
			tempInputNames[i] = GameManager.Keys[i].keyName.ToString();
		}

		for (int i = 0; i < GameManager.Keys.Count; i++) {
			startingKeycode[i] = GameManager.Keys[i].keyCode;
		}

		//Sets the cursor to visible in the menu
		Screen.showCursor = true;
		Screen.lockCursor = false;
	}

    /// <summary>
    /// Update runs each frame before the GUI passes, so the styles fit the current window. At 1920
    /// wide the font is 1920/45 ≈ 42.7, rounded to 43, and the left padding is 1920/65 = 29 by
    /// integer division. This also restores the padding that quitGame zeroes.
    /// </summary>
    void Update() {
		//Resizes the font size relative to the screen size
		menuStyle.fontSize = Mathf.RoundToInt(Screen.width / buttonTextSize);
		labelStyle.fontSize = Mathf.RoundToInt(Screen.width / buttonTextSize);

		//Adjust button text padding based on screen size
		menuStyle.padding.left = Mathf.RoundToInt(Screen.width / 65);		

	}

	/// <summary>
	/// Can run several times per frame (layout, repaint, input events), so every control is drawn
	/// and checked again on each pass. Later draws appear on top, which is why the page comes first
	/// and the quit and key dialogs follow.
	/// </summary>
	void OnGUI() {
		CreateButtons();

		//Modal window / levels / panels
		if (menuFlow == 1) {
			GUI.DrawTexture(new Rect(0, Screen.height / -7.7f, Screen.width, Screen.height), titleLogo, ScaleMode.ScaleToFit);
			GUI.Box(new Rect(Screen.width / 2.62f, Screen.height / 2, Screen.width / 1.7f, Screen.height / 2.2f), string.Empty); //Hiding Panel
		} else if (menuFlow == 2) {
			LoadingMenu();
		} else if (menuFlow == 3) {
			OptionsMenu();
		}

		//Quit window
		if (isQuiting == true)
			quitGame();

		//Key configuration menu
		if (isKeyConfig == true)
			configKeys();
		else //isKeyConfig == false
			storedRecentKeys = false;

		//Setting Keys
		if (isSettingKey == true)
			setKey();

	}

	/// <summary>
	/// Draws the key dialog over a dimmed screen. Apply only closes it, because SwapKey has already
	/// changed each binding. Cancel writes the snapshot back with CreateKey, and Default closes the
	/// dialog and calls BuildKeys.
	/// </summary>
	void configKeys() {

		//Store the most recently accessed version of the keys
		if (storedRecentKeys == false) {
			// Runs once per opening, before any change is made, so fallbackKeycode holds the
			// bindings as they were when the dialog appeared.
			for (int i = 0; i < GameManager.Keys.Count; i++) {
				fallbackKeycode[i] = GameManager.Keys[i].keyCode;
			}
			storedRecentKeys = true;
		}

		GUI.DrawTexture(new Rect(-10, -10, Screen.width + 10, Screen.height + 10), fadeBlack, ScaleMode.StretchToFill);
		GUI.DrawTexture(new Rect(Screen.width / 2.6f, Screen.height / 15, Screen.width / 1.9f, Screen.height / 1.2f), modalWindow, ScaleMode.StretchToFill);

		string titleText;
		// While a capture is pending, the title names the action being rebound.
		if (isSettingKey) {
			titleText = "Choose a new key for " + keyToChange;
		} else
			titleText = "Key Configuration";

		GUI.Label(new Rect(Screen.width / 1.55f, Screen.height / 7.7f, 1f, 1f), titleText, labelStyle);

		scrollKeyConfigPosition = GUI.BeginScrollView(new Rect(Screen.width / 2.49f, Screen.height / 5.1f, Screen.width / 2.02f, Screen.height / 1.7f), scrollKeyConfigPosition, new Rect(0, 0, Screen.width / 4.7f, Screen.height / 1f));	

		// labelStyle is shared with the other labels, so its alignment is switched to upper-left
		// only for the key rows and put back to centered afterward.
		labelStyle.alignment = TextAnchor.UpperLeft;

		// Rows are numbered from 1, so the first row sits one spacing step below the top of the
		// scroll area rather than at 0.
		int keyIndex = 0;
		foreach (string key in tempInputNames) {
			keyIndex++;
			createKeyConfigButton(keyIndex, key);
		}

		labelStyle.alignment = TextAnchor.MiddleCenter;

		GUI.EndScrollView();

		if (isKeyConfig) {
			if (GUI.Button(new Rect(Screen.width / 1.26f, Screen.height / 1.23f, Screen.width / 9.36f, Screen.height / 16), "Apply", menuStyle) && isQuiting == false)
				isKeyConfig = false;

			if (GUI.Button(new Rect(Screen.width / 1.48f, Screen.height / 1.23f, Screen.width / 9.36f, Screen.height / 16), "Cancel", menuStyle) && isQuiting == false) {
				// Restores every binding from the snapshot, pairing each name with the code at the
				// same index.
				for (int i = 0; i < tempInputNames.Length; i++) {
					GameManager.CreateKey(tempInputNames[i], fallbackKeycode[i]);
				}
				isKeyConfig = false;
			}

			if (GUI.Button(new Rect(Screen.width / 1.797f, Screen.height / 1.23f, Screen.width / 9.36f, Screen.height / 16), "Default", menuStyle) && isQuiting == false) {
				isKeyConfig = false;
				GameManager.BuildKeys();
			}
		}
	}

	/// <summary>
	/// Draws one row: the action name, then a button showing its current key, with mouse codes
	/// shown under readable names. The row's y is Screen.height / (14 / increment), i.e. height ×
	/// increment / 14; on a 1080-pixel screen, row 1 is at about 77 and row 3 at about 231.
	/// </summary>
	void createKeyConfigButton(int increment, string buttonName) {

		//Label that displays the name of the direction
		GUI.Label(new Rect(Screen.width / hor, Screen.height / (ver / increment), 1f, 1f), buttonName, labelStyle);

		//Set the name of the key that'll be changed
		string name = GameManager.ReturnKey(buttonName).ToString();
		//The following make the key name shown more useful
		if (name == "Mouse0")
			name = "Left-Click";
		if (name == "Mouse1")
			name = "Right-Click";
		if (name == "Mouse2")
			name = "Middle-Click";

		//Activates the key configuration menu for the corresponding direction
		if (GUI.Button(new Rect(Screen.width / buttonHor, Screen.height / (ver / increment), Screen.width / buttonWidth, Screen.height / buttonHeight), name)) {
			// Presses are ignored for 0.25 s after a binding is set. Without that, a click
			// captured as the new key that also lands on a key button would start another capture
			// at once. A capture already pending also blocks a new one.
			if (isSettingKey == false && Time.time > keyLockout) {
				isSettingKey = true;
				keyToChange = buttonName;
			}
		}
	}

	/// <summary>
	/// Acts only on key-down or mouse-down events. Mouse buttons 0–2 are checked first and bound as
	/// mouse codes; any other press binds the event's key code. Either path ends the capture and
	/// starts the lockout.
	/// </summary>
	void setKey() {
		Event e = Event.current;
		// Only the pass of a key or mouse event carries its key or button.
		if (e.type != EventType.KeyDown && e.type != EventType.MouseDown)
			return;

		//Intercept mouse clicks
		if (Input.GetMouseButtonDown(0)) {
			mouseSetKey(e);
		} else if (Input.GetMouseButtonDown(1)) {
			mouseSetKey(e);
		} else if (Input.GetMouseButtonDown(2)) {
			mouseSetKey(e);
		} else if (Input.anyKeyDown) {

			tempKeyHolder = e.keyCode;
			GameManager.SwapKey(keyToChange, tempKeyHolder);

			isSettingKey = false;
			keyLockout = Time.time + keyLockoutDelay;

		}
	}

	//Apply the mouse button that is pressed
	void mouseSetKey(Event e) {
		// Builds the enum name from the event's button number, e.g. button 1 gives "Mouse1", which
		// parses to KeyCode.Mouse1.
		tempKeyHolder = (KeyCode) Enum.Parse(typeof(KeyCode), "Mouse" + e.button);
		GameManager.SwapKey(keyToChange, tempKeyHolder);

		isSettingKey = false;
		keyLockout = Time.time + keyLockoutDelay;
	}

	/// <summary>
	/// Draws the left column on every pass, plus the bottom-right buttons of the current page. Each
	/// button here also requires isQuiting to be false, so nothing acts while the quit dialog is
	/// up; the options Apply and Cancel buttons also require the key dialog to be closed.
	/// </summary>
	void CreateButtons() {
		// Script to avoid "Resume" button on newLevel, and instead "New Game"
		if (newGame == true) {
			if (GUI.Button(new Rect(Screen.width / horPadding, Screen.height / 1.39f, Screen.width / buttonHorSize, Screen.height / 16), "New Game", menuStyle) && isQuiting == false) { 
				Application.LoadLevel(1);
			}
		} else {
			if (GUI.Button(new Rect(Screen.width / horPadding, Screen.height / 1.57f, Screen.width / buttonHorSize, Screen.height / 16), "Resume", menuStyle) && isQuiting == false) { //on first start, do nothing.
			}
			if (GUI.Button(new Rect(Screen.width / horPadding, Screen.height / 1.39f, Screen.width / buttonHorSize, Screen.height / 16), "Load Level", menuStyle) && isQuiting == false) {
				menuFlow = 2;
			}
		}

		//Load level's button.
		if (menuFlow == 2) {
			if (GUI.Button(new Rect(Screen.width / 1.19f, Screen.height / 1.13f, Screen.width / 9.36f, Screen.height / 16), "Start", menuStyle) && isQuiting == false) {
				// levelSelected is set by the level list; until a level is clicked it is still 0.
				Application.LoadLevel(levelSelected);
			}
		}

		if (GUI.Button(new Rect(Screen.width / horPadding, Screen.height / 1.25f, Screen.width / buttonHorSize, Screen.height / 16), "Options", menuStyle) && isQuiting == false) {
			menuFlow = 3;
		}

		//Options Menu's buttons
		if (menuFlow == 3) {
			if (GUI.Button(new Rect(Screen.width / 1.19f, Screen.height / 1.13f, Screen.width / 9.36f, Screen.height / 16), "Apply", menuStyle) && isQuiting == false && isKeyConfig == false) {
				// Applies the chosen size and the fullscreen flag, then stores the same resolution
				// in GameManager.Resolution through Res.
				Screen.SetResolution(resolutions[resolutionSelected].width, resolutions[resolutionSelected].height, isFullScreen);
				GameManager.Resolution = new Res(resolutions[resolutionSelected]);
			}
			if (GUI.Button(new Rect(Screen.width / 1.41f, Screen.height / 1.13f, Screen.width / 9.36f, Screen.height / 16), "Cancel", menuStyle) && isQuiting == false && isKeyConfig == false) {
				menuFlow = 1;
			}
		}

		if (GUI.Button(new Rect(Screen.width / horPadding, Screen.height / 1.13f, Screen.width / buttonHorSize, Screen.height / 16), "Quit", menuStyle) && isQuiting == false) {
			isQuiting = true;
		}
	}

	/// <summary>
	/// The scroll content is levelCount rows tall. The loop starts at 1, so scene 0 never appears
	/// as a choice. Clicking a row only records it; the Start button in CreateButtons loads it.
	/// </summary>
	void LoadingMenu() {
		//Side Panel
		sidePanel();

		//Level Panel
		GUI.DrawTexture(new Rect(Screen.width / 3.05f, Screen.height / 25, Screen.width / 1.57f, Screen.height / 1.25f), contentBackingPanel, ScaleMode.StretchToFill);
		GUI.DrawTexture(new Rect(Screen.width / 2.95f, Screen.height / 5, Screen.width / 3, Screen.height / 1.61f), levelImage, ScaleMode.StretchToFill);

		//Labels
		GUI.Label(new Rect(Screen.width / 2.50f, Screen.height / -7.5f, Screen.width / 2, Screen.height / 2), "Levels", labelStyle);

		scrollLoadingPosition = GUI.BeginScrollView(new Rect(Screen.width / 1.45f, Screen.height / 5.1f, Screen.width / 3.8f, Screen.height / 1.65f), scrollLoadingPosition, new Rect(0, 0, Screen.width / 4.68f, (Screen.height / 10.1f) * Application.levelCount));

		for (int i = 1; i < Application.levelCount; i++) {
			if (GUI.Button(new Rect(Screen.width / 150, Screen.height / 10 * i, Screen.width / 4.5f, Screen.height / 13), "Level: " + i.ToString()))
				levelSelected = i;
		}

		GUI.EndScrollView();
	}

	/// <summary>
	/// While the key dialog is open, only the panels and the title are drawn, so none of this
	/// page's controls can be used underneath it.
	/// </summary>
	void OptionsMenu() {
		//Side Panel
		sidePanel();

		//Content Panel
		GUI.DrawTexture(new Rect(Screen.width / 3.05f, Screen.height / 25, Screen.width / 1.57f, Screen.height / 1.25f), contentBackingPanel, ScaleMode.StretchToFill);

		//Labels
		GUI.Label(new Rect(Screen.width / 2.50f, Screen.height / -7.5f, Screen.width / 2, Screen.height / 2), "Options", labelStyle);

		//Avoid any drawing of "Options" page if keyconfig is true
		if (isKeyConfig == false) {

			scrollOptionsPosition = GUI.BeginScrollView(new Rect(Screen.width / 2.95f, Screen.height / 5.1f, Screen.width / 1.63f, Screen.height / 1.65f), scrollOptionsPosition, new Rect(0, 0, Screen.width / -1f, Screen.height * 1.1f));

			//Resolution Background
			GUI.DrawTexture(new Rect(Screen.width / 15.7f, Screen.height / 25, Screen.width / 1.98f, Screen.height / 2.8f), contentBackingPanel, ScaleMode.StretchToFill);

			GUI.Label(new Rect(Screen.width / 15, Screen.height / -6, Screen.width / 2, Screen.height / 2), "Screen Resolution", labelStyle);
			GUI.Label(new Rect(Screen.width / 4.5f, Screen.height / 8.5f, Screen.width / 5, Screen.height / 14), resolutions[resolutionSelected].width.ToString() + " x " + resolutions[resolutionSelected].height.ToString(), labelStyle);

			// Steps down and wraps from the first entry to the last: with 5 resolutions, index 0
			// goes to 4.
			if (GUI.Button(new Rect(Screen.width / 5, Screen.height / 7.5f, Screen.width / 41, Screen.height / 26), "<")) {
				if (resolutionSelected > 0)
					resolutionSelected--;
				else if (resolutionSelected <= 0)
					resolutionSelected = (resolutions.Length - 1);
			}
			// Steps up and wraps from the last entry to the first: with 5 resolutions, index 4
			// goes to 0.
			if (GUI.Button(new Rect(Screen.width / 2.4f, Screen.height / 7.5f, Screen.width / 41, Screen.height / 26), ">")) {
				if (resolutionSelected >= resolutions.Length - 1)
					resolutionSelected = 0;
				else if (resolutionSelected < resolutions.Length - 1)
					resolutionSelected++;
			}
			GUI.Label(new Rect(Screen.width / 15, Screen.height / 38, Screen.width / 2, Screen.height / 2), "Full Screen", labelStyle);

			//Fullscreen toggle button
			string resizeText = isFullScreen ? "Full-screen Mode" : "Windowed Mode";

			// Only flips the flag; the window mode changes when Apply calls SetResolution.
			if (GUI.Button(new Rect((Screen.width / 4.73f), (Screen.height / 3.3f), (Screen.width / 5), (Screen.height / 14)), resizeText))
				isFullScreen = isFullScreen ? false : true;

			//Mouse Sensitiviy Background
			GUI.DrawTexture(new Rect(Screen.width / 15.7f, Screen.height / 2.32f, Screen.width / 1.98f, Screen.height / 3.15f), contentBackingPanel, ScaleMode.StretchToFill);

			GUI.Label(new Rect(Screen.width / 15, Screen.height / 4.5f, Screen.width / 2, Screen.height / 2), "Mouse Sensitivity: " + Mathf.RoundToInt(GameManager.MouseSpeed), labelStyle);
			// The thumb size is 0, so the slider covers the full range from 1 to 1000; the label
			// above shows the value rounded.
			GameManager.MouseSpeed = GUI.HorizontalScrollbar(new Rect((Screen.width / 5.57f), (Screen.height / 1.98f), (Screen.width / 3.52f), (Screen.height / 37)), GameManager.MouseSpeed, 0f, 1, 1000);

			GUI.Label(new Rect(Screen.width / 15, Screen.height / 2.7f, Screen.width / 2, Screen.height / 2), "Key Config", labelStyle);

			// Opens the key dialog, which hides this page's controls from the next pass on, and
			// calls GameManager.SaveSettings first.
			if (GUI.Button(new Rect(Screen.width / 4.73f, Screen.height / 1.54f, Screen.width / 5, Screen.height / 14), "Set Keys")) {
				isKeyConfig = true;
				GameManager.SaveSettings();
			}

			//Music Volume Background
			GUI.DrawTexture(new Rect(Screen.width / 15.7f, Screen.height / 1.265f, Screen.width / 1.98f, Screen.height / 3.25f), contentBackingPanel, ScaleMode.StretchToFill);

			GUI.Label(new Rect(Screen.width / 15, Screen.height / 1.71f, Screen.width / 2, Screen.height / 2), "Music Volume: " + Mathf.RoundToInt(GameManager.MusicVolume * 100), labelStyle);
			// Volumes are stored as fractions and edited as percentages. The thumb is 10 wide on a
			// 0–110 track, so the value runs 0–100, i.e. 0 to 1 after the division; for example,
			// 0.5 shows as 50.
			GameManager.MusicVolume = GUI.HorizontalScrollbar(new Rect((Screen.width / 5.57f), (Screen.height / 1.155f), (Screen.width / 3.52f), (Screen.height / 37)), GameManager.MusicVolume * 100, 10, 0, 110) / 100;

			GUI.Label(new Rect(Screen.width / 15, Screen.height / 1.37f, Screen.width / 2, Screen.height / 2), "Sound Effect Volume: " + Mathf.RoundToInt(GameManager.EffectVolume * 100), labelStyle);
			GameManager.EffectVolume = GUI.HorizontalScrollbar(new Rect((Screen.width / 5.57f), (Screen.height / 0.99f), (Screen.width / 3.52f), (Screen.height / 37)), GameManager.EffectVolume * 100, 10, 0, 110) / 100;

			GUI.EndScrollView();
		}
	}

	/// <summary>
	/// Draws a confirmation over a dimmed screen. Yes quits the application; No clears isQuiting,
	/// which re-enables the menu buttons.
	/// </summary>
	void quitGame() {
		GUI.DrawTexture(new Rect(-10, -10, Screen.width + 10, Screen.height + 10), fadeBlack, ScaleMode.StretchToFill);
		GUI.DrawTexture(new Rect(Screen.width / 19.75f, Screen.height / 1.6f, Screen.width / 1.12f, Screen.height / 3), modalWindow, ScaleMode.StretchToFill);

		GUI.Label(new Rect(Screen.width / 2, Screen.height / 1.36f, 1f, 1f), ("Quit to Desktop?"), labelStyle);

		// menuStyle is shared with the menu buttons. Its alignment is centered for Yes and No and
		// set back to middle-left at the end, while the zeroed left padding stays until Update
		// resets it.
		menuStyle.alignment = TextAnchor.MiddleCenter;
		menuStyle.padding.left = 0;

		if (GUI.Button(new Rect(Screen.width / 1.8f, Screen.height / 1.2f, Screen.width / 6.5f, Screen.height / 11.7f), "Yes", menuStyle)) {
			Application.Quit();
		}

		if (GUI.Button(new Rect(Screen.width / 3.4f, Screen.height / 1.2f, Screen.width / 6.5f, Screen.height / 11.7f), "No", menuStyle)) {
			isQuiting = false;
		}

		menuStyle.alignment = TextAnchor.MiddleLeft;
	}

	/// <summary>
	/// Draws the backing strip and a small title logo on the left; both the loading and options
	/// pages use it.
	/// </summary>
	void sidePanel() {
		//Background Panel
		GUI.DrawTexture(new Rect(0, 0, Screen.width / 3.4f, Screen.height), sideBackingPanel, ScaleMode.StretchToFill);

		//Title
		GUI.DrawTexture(new Rect(0, Screen.height / 8.50f, Screen.width / 3.50f, Screen.height / 9.20f), titleLogo, ScaleMode.StretchToFill);
	}
}
