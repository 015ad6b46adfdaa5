/*
 * Fills Host.Scenes with the build's scene list, each entry a name and a method that creates that
 * scene's root objects, so that Host.LoadScene(index) can build a scene by its place in the list:
 * Logo is 0, Menu 1, Tutorial 2, Level 01 3 and Level 02 4. Host.LoadScene runs the method inside
 * Host.Build, which wakes the behaviours added here only after the method returns, in the order
 * they were added, so creation order is Awake order. The three playable scenes share one builder,
 * Level, and differ only in name and index.
 */
using UnityEngine;

/// <summary>
/// The build's scene list, in the order that the code's loadedLevel + 1 and its names imply. The
/// scenes themselves are not written: each entry creates that scene's root objects with the
/// inspector values that their scripts read.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// Clearing first keeps the indices at 0 to 4 if Register runs again; without it the new
		// entries would be appended after the old ones.
		Host.Scenes.Clear();
		Host.Scenes.Add(new System.Collections.Generic.KeyValuePair<string, System.Action>("Logo", Logo));
		Host.Scenes.Add(new System.Collections.Generic.KeyValuePair<string, System.Action>("Menu", Menu));
		Host.Scenes.Add(new System.Collections.Generic.KeyValuePair<string, System.Action>("Tutorial", Level));
		Host.Scenes.Add(new System.Collections.Generic.KeyValuePair<string, System.Action>("Level 01", Level));
		Host.Scenes.Add(new System.Collections.Generic.KeyValuePair<string, System.Action>("Level 02", Level));
	}

	public static void Logo()
	{
		Logo logo = new GameObject("Logo").AddComponent<Logo>();
		logo.logoImages = Blank(2);
		logo.style = new GUIStyle();
	}

	public static void Menu()
	{
		GameManagerObject();
		MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
		menu.buttonStyle = Style();
		menu.layoutStyle = Style();
		menu.skin = new GUISkin();
		menu.extraImages = Blank(1);
		menu.effect = menu.gameObject.AddComponent<AudioSource>();
		// LumosAnalytics records events only while an object named Lumos is in the scene. Kept
		// across loads, this object survives into the levels, and the check stops a return to the
		// menu from making a second one.
		if (!GameObject.Find("Lumos"))
			Host.Keep(new GameObject("Lumos"));
	}

	public static void Level()
	{
		BoxCollider floor = new GameObject("Floor").AddComponent<BoxCollider>();
		floor.size = new Vector3(100, 1, 100);
		floor.transform.position = new Vector3(0, -0.5f, 0);

		GameObject player = new GameObject("Player");
		player.tag = "Player";
		player.layer = LayerMask.NameToLayer("Player");
		player.transform.position = new Vector3(0, 1, 0);
		FpsController controller = player.AddComponent<FpsController>();
		PlayerHealth health = player.AddComponent<PlayerHealth>();
		health.maxHealth = 3;
		health.ps = player.AddComponent<ParticleSystem>();
		player.AddComponent<AudioSource>();
		player.AddComponent<ObjectToSave>().objectType = ObjectToSave.Type.Player;
		Child("Footstep", player.transform, Vector3.zero).AddComponent<AudioSource>();

		// The offset is local to the player, so with the player at y 1 the camera starts at world
		// y 1.45. Music, Gun, Hand, Glove and Grab Particles all hang under this camera.
		GameObject eye = Child("Main Camera", player.transform, new Vector3(0, 0.45f, 0));
		Child("Music", eye.transform, Vector3.zero).AddComponent<AudioSource>();
		controller.playerCamera = eye.AddComponent<Camera>();
		Child("Gun", eye.transform, Vector3.zero).AddComponent<Camera>();
		GameObject hand = Child("Hand", eye.transform, Vector3.zero);
		Animation handClips = hand.AddComponent<Animation>();
		// Adds one 0.5-second clip for each name in HandAnimator.Clips, then a 2-second Idle. The
		// first clip added becomes the Animation's default clip, which Animation.Play() with no
		// argument plays.
		foreach (string clip in System.Enum.GetNames(typeof(HandAnimator.Clips)))
			handClips.AddClip(UnityEngine.AnimationClip.Blank(clip, 0.5f), clip);
		handClips.AddClip(UnityEngine.AnimationClip.Blank("Idle", 2f), "Idle");
		controller.hand = hand.AddComponent<HandAnimator>();
		controller.handPivot = hand.transform;

		eye.AddComponent<AudioSource>();
		ShootControl shoot = eye.AddComponent<ShootControl>();
		shoot.hand = controller.hand;
		GameObject glove = Child("Glove", eye.transform, new Vector3(0.3f, -0.2f, 0.5f));
		glove.AddComponent<MeshRenderer>();
		glove.AddComponent<ParticleSystem>();
		shoot.colourWeapon = glove.AddComponent<MKNode>();
		// Host.Prefab gives an object outside the scene, and Host.Added wakes nothing outside the
		// scene, so no behaviour added to this splat is woken here.
		shoot.colourSplat = Host.Prefab("Splat");
		shoot.colourSplat.AddComponent<MeshRenderer>();
		shoot.colourSplat.AddComponent<SphereCollider>().radius = 0.2f;
		shoot.colourSplat.AddComponent<Rigidbody>();
		shoot.colourSplat.AddComponent<MKNode>();
		shoot.lineEmitter = new PerlinPlasmaLine();
		shoot.drainParticles = shoot.gameObject.AddComponent<ParticleSystem>();
		// One particle system stands in for the drain, the grab and all three shoot slots, so
		// emissions from any of them add up on the same system.
		shoot.grabParticles = shoot.drainParticles;
		shoot.shootParticles = new[] { shoot.drainParticles, shoot.drainParticles, shoot.drainParticles };
		shoot.persistentGrabParticles = new[] { Child("Grab Particles", eye.transform, Vector3.zero).AddComponent<ParticleSystem>() };

		// The player wakes first, so that it is registered when GameManager hands it the settings.
		GameManagerObject();
		InGameMenu pause = new GameObject("InGameMenu").AddComponent<InGameMenu>();
		pause.buttonStyle = Style();
		pause.layoutStyle = Style();
		pause.skin = new GUISkin();
		pause.extraImages = Blank(1);

		GameObject hud = new GameObject("HUD");
		HUDControl hudControl = hud.AddComponent<HUDControl>();
		hudControl.textureAtlas = new Texture2D(256, 256);
		hudControl.objects = new[] {
			new QuadObj("crosshair", Vector3.zero, new Vector4(0, 0, 64, 64)),
			new QuadObj("grab", Vector3.zero, new Vector4(64, 0, 64, 64)),
			new QuadObj("trigger", Vector3.zero, new Vector4(128, 0, 64, 64)) };
		Subtitle subtitle = hud.AddComponent<Subtitle>();
		subtitle.style = Style();
		subtitle.position = new[] { SubtitleSlot(0.5f, 0.95f), SubtitleSlot(0.5f, 0.8f) };
	}

	static void GameManagerObject()
	{
		GameObject manager = new GameObject("GameManager");
		manager.AddComponent<GameManager>();
		manager.AddComponent<Logger>().back = new Texture2D(4, 4);
	}

	static GameObject Child(string name, Transform parent, Vector3 localPosition)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent;
		child.transform.localPosition = localPosition;
		return child;
	}

	static Texture2D[] Blank(int count)
	{
		Texture2D[] textures = new Texture2D[count];
		for (int i = 0; i < count; i++) textures[i] = new Texture2D(4, 4);
		return textures;
	}

	/// <summary>
	/// Each call builds a fresh GUISTYLE with its own six GUISubBtn states, font size 2 and zero
	/// padding, so the menus and the subtitle never share one style object.
	/// </summary>
	static GUISTYLE Style()
	{
		return new GUISTYLE {
			normal = new GUISubBtn(), hover = new GUISubBtn(), active = new GUISubBtn(),
			onNormal = new GUISubBtn(), onHover = new GUISubBtn(), onActive = new GUISubBtn(),
			fontSize = 2, padding = new RectOffset(0, 0, 0, 0) };
	}

	static Subtitle.SubtitlePosition SubtitleSlot(float x, float y)
	{
		return new Subtitle.SubtitlePosition { position = new Vector2(x, y), FadeIn = 0.5f, FadeOut = 0.5f };
	}
}
