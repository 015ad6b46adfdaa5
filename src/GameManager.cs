/*
 * Holds game-wide settings in static fields: volumes, mouse speed, screen mode and resolution,
 * field of view, vsync, subtitles, and the named key bindings that FpsController queries through
 * GetKey and GetKeyDown. Awake loads them from InputSettings.ini under Application.dataPath. If
 * that file is missing, or parsing it throws, the defaults are built and written back, and
 * OnDestroy writes the current values out again. Setters push changes onward: volumes to
 * SoundControl objects in soundControllers, mouse speed and FOV to the player registered with
 * ReferenceManager, and screen values to Unity's Screen and QualitySettings. Key and Res are the
 * small types stored in that file.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts-Player/Game Manager")]
public class GameManager : MonoBehaviour
{
    static Res resolution;

    static bool vSync;
    /// <summary>
    /// -1 marks a value that has not been loaded. Because volumes start there, the first real
    /// assignment always differs and triggers an audio refresh.
    /// </summary>
    static float mouseSpeed = -1;
    static float musicVol = -1, effectVol = -1, voiceVol = -1;
    static bool isFullScreen = false;
    static int fov = 65;

    public static bool SubtitlesEnabled = true;

    public static float MouseSpeed
    {
        get
        {
            return mouseSpeed;
        }
        set
        {
            mouseSpeed = value;
            // Outside the scene named "Menu", and with a player registered, the speed is forwarded
            // at once; otherwise it is only stored.
            if (Application.loadedLevelName != "Menu" && ReferenceManager.GetRefs("Player") != null)
                ((GameObject)ReferenceManager.GetRefs("Player")[0]).GetComponent<FpsController>().SetMouseSpeed(mouseSpeed);
        }
    }
    public static float MusicVolume
    {
        get
        {
            return musicVol;
        }
        set
        {
            // Assigning the current value skips the per-source refresh.
            if (musicVol != value)
            {
                musicVol = value;
                UpdateAudioSources(AudioUpdate.Music);
            }
        }
    }
    public static float EffectVolume
    {
        get
        {
            return effectVol;
        }
        set
        {
            if (effectVol != value)
            {
                effectVol = value;
                UpdateAudioSources(AudioUpdate.Effects);
            }
        }
    }
    public static float VoiceVolume
    {
        get
        {
            return voiceVol;
        }
        set
        {
            if (voiceVol != value)
            {
                voiceVol = value;
                UpdateAudioSources(AudioUpdate.Voice);
            }
        }
    }
    public static bool IsFullScreen
    {
        get
        {
            return isFullScreen;
        }
        set
        {
            if (isFullScreen != value)
            {
                isFullScreen = value;
                Screen.fullScreen = isFullScreen;
            }
        }
    }
    public static Res Resolution
    {
        get
        {
            return resolution;
        }
        set
        {
            // Res does not override equality, so this compares references, and any newly built Res
            // counts as a change even at the same size.
            if(resolution != value)
            {
                resolution = value;

                // In the editor the stored value becomes the current window size, so the
                // SetResolution below is skipped.
                if (Application.isEditor)
                    resolution = new Res(Screen.width, Screen.height);

                if (Screen.width != resolution.width || Screen.height != resolution.height)
                {
                    Logger.Add("Adjusting screen.");
                    Screen.SetResolution(resolution.Width, resolution.Height, isFullScreen);
                }
            }
        }
    }
    public static int FOV
    {
        get
        {
            return fov;
        }
        set
        {
            // Set every time: a level's GameManager loads the value that the menu already set, and
            // the level's cameras still need it. A destroyed registered player is skipped.
            {
                fov = value;
                if (ReferenceManager.GetRef<GameObject>("Player") != null)
                {
                    Camera playerCamera = ReferenceManager.GetRef<GameObject>("Player").GetComponent<FpsController>().playerCamera;
                    // An empty playerCamera is filled later by FpsController.Start.
                    if (playerCamera != null)
                        playerCamera.fieldOfView = fov;
                    // The child that transform.Search finds under the name "Gun" must carry a
                    // Camera, and it gets the same field of view.
                    ReferenceManager.GetRef<GameObject>("Player").transform.Search("Gun").GetComponent<Camera>().fieldOfView = fov;
                }
            }
        }
    }
    public static bool VSync
    {
        get
        {
            return vSync;
        }
        set
        {
            vSync = value;
            // 1 syncs to every vertical blank; 0 turns syncing off.
            QualitySettings.vSyncCount = (value) ? 1 : 0;
        }
    }

    [SerializeField] public static List<Key> Keys = new List<Key>();

    /// <summary>
    /// Only objects in this list receive volume changes from UpdateAudioSources.
    /// </summary>
    public static List<SoundControl> soundControllers = new List<SoundControl>();

    void Awake()
    {
        LoadSettings();
    }
    void FixedUpdate()
    {
        // Time.frameCount is checked inside FixedUpdate, so within one qualifying frame this runs
        // as many times as FixedUpdate does, possibly none. A fullscreen change made outside the
        // IsFullScreen setter is adopted here without calling Screen again.
        if (Time.frameCount % 30 == 0)
        { 
            System.GC.Collect();
            
            if (isFullScreen != Screen.fullScreen)
            {
                isFullScreen = Screen.fullScreen;
                Logger.Add("Adjusting fullscreen");
            }
        }
    }

    void OnDestroy()
    {
        // The file is rewritten whenever this manager is destroyed, including on scene changes.
        SaveSettings();
    }

    /// <summary>
    /// Linear scan with the first match winning. An unknown name maps to KeyCode.Z.
    /// </summary>
    public static KeyCode ReturnKey(string name)
    {
        foreach (Key i in Keys)
        {
            if (i.keyName == name) return i.keyCode;
        }
        return KeyCode.Z;
    }
    public static bool GetKey(string name)
    {
        return Input.GetKey(ReturnKey(name));
    }
    public static bool GetKeyDown(string name)
    {
        return Input.GetKeyDown(ReturnKey(name));
    }

    public static void CreateKey(string name, KeyCode keyCode)
    {
        // Removing first keeps repeated loads from duplicating a binding; RemoveKey drops only the
        // first entry with that name.
        RemoveKey(name);
        Keys.Add(new Key(name, keyCode));
    }
    /// <summary>
    /// Replaces every entry with the name and adds nothing when there is none.
    /// </summary>
    public static void SwapKey(string name, KeyCode newKeyCode)
    {
        Key key = new Key(name, newKeyCode);
        for (int i = 0; i < Keys.Count; i++)
        {
            if(Keys[i].keyName == name)
            {
                Keys[i] = key;
            }
        }
    }
    public static void RemoveKey(string name)
    {
        for (int i = 0; i < Keys.Count; i++)
        {
            if (Keys[i].keyName == name)
            {
                Keys.RemoveAt(i);
                return;
            }
        }
    }

    [ContextMenu("Load Settings")]
    public static void LoadSettings()
    {
        FileIO file = new FileIO();
        string fileName = file.CombineDirectory(Application.dataPath, "InputSettings.ini");

        if (!file.CheckFile(fileName))
        {
            BuildKeys();
            SaveSettings();
            Logger.Add("GameManager: No input file, creating keys from default");
        }
        else
        {
            Logger.Add("GameManager: Loading settings from InputSettings.ini");
            string[] data = file.ReadFile(fileName);

            if (!file.Error)
            {
                if (data.Length > 0)
                {
                    try
                    {
                        List<List<string>> lines = new List<List<string>>();
                        foreach (string s in data)
                        {
                            // A line starting with '[' opens a group, and the lines that follow it
                            // belong to that group. An empty line, or a value before any header,
                            // throws here, and the catch below falls back to defaults.
                            if (s[0] == '[') { List<string> strList = new List<string>(new string[] { s }); lines.Add(strList); }
                            else lines[lines.Count - 1].Add(s);
                        }

                        foreach (List<string> lList in lines)
                        {
                            // Values are read by position. Volume holds music, effects and voice.
                            // Controls holds mouse speed followed by "name code" pairs, for
                            // example "Jump 32" for Space. Screen holds resolution, fullscreen,
                            // FOV, subtitles and vsync.
                            if (lList[0] == "[Volume]")
                            {
                                MusicVolume = float.Parse(lList[1]);
                                EffectVolume = float.Parse(lList[2]);
                                VoiceVolume = float.Parse(lList[3]);
                            }
                            if (lList[0] == "[Controls]")
                            {
                                MouseSpeed = float.Parse(lList[1]);
                                for (int i = 2; i < lList.Count; i++)
                                {
                                    CreateKey(lList[i].Split(' ')[0], (KeyCode)int.Parse(lList[i].Split(' ')[1]));
                                }
                            }
                            if (lList[0] == "[Screen]")
                            {
                                Resolution = new Res(lList[1]);
                                IsFullScreen = bool.Parse(lList[2]);

                                if (!Screen.currentResolution.Equals(Resolution.toResolution))
                                    Screen.SetResolution(Resolution.Width, Resolution.Height, IsFullScreen ^ Application.isEditor);

                                // Values outside 60–90 in the file are clamped.
                                FOV = Mathf.Clamp(int.Parse(lList[3]), 60, 90);
                                SubtitlesEnabled = bool.Parse(lList[4]);
                                VSync = bool.Parse(lList[5]);
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                        // BuildKeys does not reset FOV, VSync or subtitles, so those keep whatever
                        // was parsed before the failure.
                        BuildKeys();
                        SaveSettings();
                    }
                }
            }
            else Debug.LogWarning(file.ErrorMsg);
        }
    }
    [ContextMenu("Save Settings")]
    public static void SaveSettings()
    {
        FileIO file = new FileIO();
        string fileName = file.CombineDirectory(Application.dataPath, "InputSettings.ini");


        // Writes the same sections in the order LoadSettings reads them by position.
        List<string> dataToWrite = new List<string>();
        dataToWrite.Add("[Volume]");
        dataToWrite.Add(MusicVolume.ToString());
        dataToWrite.Add(EffectVolume.ToString());
        dataToWrite.Add(VoiceVolume.ToString());

        dataToWrite.Add("[Controls]");
        dataToWrite.Add(MouseSpeed.ToString());

        for (int i = 0; i < Keys.Count; i++)
        {
            // Key codes are stored as their integer enum values.
            dataToWrite.Add(Keys[i].keyName + ' ' + ((int)Keys[i].keyCode).ToString());
        }

        dataToWrite.Add("[Screen]");
        dataToWrite.Add(Resolution.ToString());
        dataToWrite.Add(IsFullScreen.ToString());
        dataToWrite.Add(FOV.ToString());
        dataToWrite.Add(SubtitlesEnabled.ToString());
        dataToWrite.Add(VSync.ToString());

        file.OverwriteFile(fileName, dataToWrite.ToArray());
    }
    [ContextMenu("Default Settings")]
    public static void BuildKeys()
    {
        // Setters refresh sources only when a value changes, so the explicit refresh to All below
        // covers sources whose volume already matched.
        MouseSpeed = 5.0f;
        IsFullScreen = false;
        Resolution = new Res(1280, 720);
        EffectVolume = 0.3f;
        VoiceVolume = 1f;
        MusicVolume = 0.15f;
        UpdateAudioSources(AudioUpdate.All);
        // Cleared so only the defaults remain; CreateKey would otherwise keep bindings with other
        // names.
        Keys.Clear();

        CreateKey("Forward", KeyCode.W);
        CreateKey("Backward", KeyCode.S);
        CreateKey("Left", KeyCode.A);
        CreateKey("Right", KeyCode.D);
        CreateKey("Walk", KeyCode.LeftAlt);
        CreateKey("Jump", KeyCode.Space);
        CreateKey("Grab/Release/Interact", KeyCode.F);
        CreateKey("Throw", KeyCode.E);
        CreateKey("Shoot", KeyCode.Mouse0);
        CreateKey("Absorb", KeyCode.Mouse1);
        CreateKey("Reset", KeyCode.L);

        CreateKey("Console", KeyCode.BackQuote);
    }

    public enum AudioUpdate
    {
        All,
        Effects,
        Music,
        Voice
    }
    public static void UpdateAudioSources(AudioUpdate type)
    {
        // Each controller receives only the volume of its own type, and only when the requested
        // category covers that type.
        foreach (SoundControl audio in soundControllers)
        {
            if (audio.type == SoundControl.SoundType.Effect)
            {
                if (type == AudioUpdate.All || type == AudioUpdate.Effects)
                {
                    audio.SetVolume(EffectVolume);
                }
            }
            if (audio.type == SoundControl.SoundType.Music)
            {
                if (type == AudioUpdate.All || type == AudioUpdate.Music)
                {
                    audio.SetVolume(MusicVolume);
                }
            }
            if (audio.type == SoundControl.SoundType.Voice)
            {
                if (type == AudioUpdate.All || type == AudioUpdate.Voice)
                {
                    audio.SetVolume(VoiceVolume);
                }
            }
        }
    }
    [ContextMenu("FindAllAudioSources")]
    void FindSoundSources()
    {
        // Adds a SoundControl to every AudioSource that lacks one; nothing here adds them to
        // soundControllers.
        AudioSource[] audioSources = (AudioSource[])FindObjectsOfType(typeof(AudioSource));

        foreach (AudioSource audio in audioSources)
        {
            if (!audio.GetComponent<SoundControl>())
            {
                audio.gameObject.AddComponent<SoundControl>();
            }
        }
    }
}

[System.Serializable]
public class Key
{
    public string keyName;
    public KeyCode keyCode;

    public Key(string name, KeyCode code)
    {
        keyName = name;
        keyCode = code;
    }

    public override string ToString()
    {
        // Formats as "name:code", unlike the "name code" lines in the settings file.
        return keyName + ':' + keyCode.ToString();
    }
}
[System.Serializable]
public class Res
{
    public int Width;
    public int Height;
    
    public Res() { Width = 640; Height = 480; }
    public Res(int width, int height) { Width = width; Height = height; }
    public Res(Resolution resolution) { Width = resolution.width; Height = resolution.height; }
    /// <summary>
    /// Parses "width height" as written by ToString; "1280 720" gives 1280×720. A missing or
    /// non-numeric part throws.
    /// </summary>
    public Res(string resolution) { Width = int.Parse(resolution.Split(' ')[0]); Height = int.Parse(resolution.Split(' ')[1]); }

    public Resolution toResolution { get { return new Resolution() { width = Width, height = Height }; } }
    public int width { get { return Width; } }
    public int height { get { return Height; } }

    public override string ToString()
    {
        return Width.ToString() + ' ' + Height.ToString();
    }
}
