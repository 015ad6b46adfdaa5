/*
 * Checks checkpoints, hazards, level exits, the demo finale, the chapter card, the respawn pit and
 * a set of small object-helper components. The tests run in the scene that loads as "Level 01".
 * Each test adds objects through Build, moves the player or presses keys, advances the host a
 * number of frames, and then checks positions, loaded level names, recorded sounds and screen
 * lines. The constructor runs before every test, so each one starts from a freshly loaded scene 3
 * with the "Player" object kept in a field. Once a reset or a hazard replaces the player, that
 * field compares equal to null, and LivePlayer looks up the current rig instead.
 */
using UnityEngine;
using Xunit;

/// <summary>J18, J19, J25, J27: checkpoints, hazards, scene flow and the object helpers, in the start's level.</summary>
public class FlowTests : Scene
{
	/// <summary>
	/// Captured once per test. After the player is destroyed it tests equal to null through Unity's
	/// overloaded ==, which several assertions rely on.
	/// </summary>
	GameObject player;

	public FlowTests()
	{
		Scenes.Register();
		Host.LoadScene(3);
		player = GameObject.Find("Player");
	}

	/// <summary>
	/// Returns the GameObject of whichever FpsController exists at the moment of the call. If none
	/// exists, the cast yields null and the .gameObject access throws.
	/// </summary>
	static GameObject LivePlayer() { return ((FpsController)Object.FindObjectOfType(typeof(FpsController))).gameObject; }

	/// <summary>
	/// Creates a box through Box with true as its fourth argument, then adds T to that box's
	/// GameObject. It is used for the checkpoint, the exit, the back volume and the pit.
	/// </summary>
	static T Volume<T>(string name, Vector3 position, Vector3 size) where T : Component
	{
		return Box(name, position, size, true).gameObject.AddComponent<T>();
	}

	[Fact]
	public void LeavingACheckpointSavesAndResetRestoresTheCopies()
	{
		Checkpoint checkpoint = null;
		Build(() => { checkpoint = Volume<Checkpoint>("Checkpoint", new Vector3(0, 1, 0), new Vector3(2, 4, 2)); checkpoint.destroyOnSave = true; });
		Host.Frames(2);
		// Moving to x = 5 leaves the volume. The rotation is set before the next frames run, so
		// the saved copy holds both (5, 1, 0) and a yaw of 30.
		player.transform.position = new Vector3(5, 1, 0);
		player.GetComponent<FpsController>().xyRotation = new Vector2(30, 0);
		Host.Frames(2);
		// Exactly one copy is kept, and it is inactive. "Player" in the reference manager still
		// points at the live object, not at the copy.
		Assert.Equal(1, SavedObjects.Count);
		Assert.Same(player, ReferenceManager.GetRefs("Player")[0]);
		Assert.False(SavedObjects.List[0].activeSelf);
		Assert.True(checkpoint == null);

		// The player is sent far from the saved spot so that the restore is visible. Holding L for
		// two frames is the reset.
		player.transform.position = new Vector3(0, 1, 20);
		Host.Hold(KeyCode.L);
		Host.Frames(2);
		Host.Release(KeyCode.L);
		GameObject restored = LivePlayer();
		// The reset destroys the original object and activates a copy, so the position and
		// rotation are read from LivePlayer.
		Assert.True(player == null);
		Near(new Vector3(5, 1, 0), restored.transform.position);
		Assert.Equal(30f, restored.GetComponent<FpsController>().xyRotation.x);

		// A laser screen at z = 25 is built with an empty lasers array and a receiver in state 0.
		// Walking the restored player into it destroys that player, and another copy appears at
		// (5, 1, 0). This shows the save serves more than one restore.
		Build(() => { Receiver(Box("Laser", new Vector3(0, 1, 25), new Vector3(4, 4, 1), true).gameObject, 0).gameObject.AddComponent<LaserScreen>().lasers = new Transform[0]; });
		restored.transform.position = new Vector3(0, 1, 25);
		Host.Frames(2);
		Assert.True(restored == null);
		Near(new Vector3(5, 1, 0), LivePlayer().transform.position);

		// The copies go with their level; in the next one Reset reloads that level.
		Host.LoadScene(4);
		Host.Frames(2);
		Host.Hold(KeyCode.L);
		Host.Frames(2);
		Host.Release(KeyCode.L);
		// Scene 4 is "Level 02". Reset there reloads the same level rather than restoring
		// anything, because the saved list was emptied when the earlier level was left.
		Assert.Equal("Level 02", Application.loadedLevelName);
		Assert.Empty(SavedObjects.List);
	}

	[Fact]
	public void PlasmaHurtsThePlayerWhoRegeneratesUntilTheLevelReloads()
	{
		Plasma plasma = null;
		Build(() =>
		{
			plasma = new GameObject("Plasma").AddComponent<Plasma>();
			plasma.transform.position = new Vector3(0, 1, 5);
			plasma.damage = 1.5f;
			Receiver(plasma.gameObject, 0);
		});
		BoxCollider wall = Box("Wall", new Vector3(0, 1, 2.5f), new Vector3(4, 4, 0.5f));
		Host.Frames(25);
		// With the wall in place, 25 frames pass without a single particle on the player.
		Assert.Equal(0, player.GetComponent<ParticleSystem>().Emitted);
		Object.Destroy(wall.gameObject);
		// After the wall is gone, 200 frames of damage 1.5 play the zap sound and the hit
		// particles, but the player survives.
		Host.Frames(200);
		Assert.True(player != null);
		Assert.Contains("Player: Obj_Plasma_ZappingPlayer", Host.Sounds);
		Assert.True(player.GetComponent<ParticleSystem>().Emitted > 0);
		ParticleEmitter mainLine = plasma.transform.FindChild("mainLine").GetComponent<ParticleEmitter>();
		int emitted = mainLine.Emitted;
		Host.Frame();
		// While zapping, the mainLine emitter adds mainLineDots + 2 particles in one frame.
		Assert.Equal(plasma.mainLineDots + 2, mainLine.Emitted - emitted);
		Host.Frames(200);
		// Another 200 frames kill the player, and the level restarts as "Level 01".
		Assert.True(player == null);
		Assert.Equal("Level 01", Application.loadedLevelName);
	}

	[Fact]
	public void BeamBreaksATriggerInItsWayForOneSecond()
	{
		Trigger gate = null, power = null;
		Build(() =>
		{
			Plasma plasma = new GameObject("Plasma").AddComponent<Plasma>();
			// The beam runs from (10, 1, 0) to its target at (10, 1, 10), so the gate box at z = 5
			// lies on its line.
			plasma.transform.position = new Vector3(10, 1, 0);
			plasma.target = new GameObject("Target").transform;
			plasma.target.position = new Vector3(10, 1, 10);
			power = Receiver(plasma.gameObject, 0);
			gate = Receiver(Box("Gate", new Vector3(10, 1, 5), Vector3.one).gameObject, 0);
		});
		// Three frames are enough for the beam to break the gate.
		Host.Frames(3);
		Assert.True(gate.Broken());
		// Once stateCounter is set, the gate stays broken after 40 frames and is whole after 60
		// more. The one-second break falls between those two checks.
		power.stateCounter = 1;
		Host.Frames(40);
		Assert.True(gate.Broken());
		Host.Frames(20);
		Assert.False(gate.Broken());
	}

	[Fact]
	public void ScramblerEjectsTheGlovesColourAndBlocksAbsorbingUntilLeft()
	{
		// The scrambler box is 2 wide around x = 10, so it covers x from 9 to 11.
		Build(() => { Box("Scrambler", new Vector3(10, 1, 0), new Vector3(2, 3, 2)).gameObject.AddComponent<DeviceScrambler>(); });
		ShootControl shooter = player.transform.GetComponentInChildren<ShootControl>();
		Host.Frames(2);
		shooter.colourWeapon.Colour = (int)MKNode.State.Sticky;
		// The player's centre at x = 8.6 is outside the box, yet the overlap is enough to eject
		// the Sticky colour and to block shooting.
		player.transform.position = new Vector3(8.6f, 1, 0);
		Host.Frames(2);
		Assert.False(shooter.CanShoot);
		Assert.Equal((int)MKNode.State.None, shooter.colourWeapon.Colour);
		MKNode blob = System.Array.Find((MKNode[])Object.FindObjectsOfType(typeof(MKNode)), m => m.isProjectile);
		Assert.Equal((int)MKNode.State.Sticky, blob.Colour);
		// The ejected blob moves along -x, away from the zone and toward the player standing on
		// its -x side.
		Assert.Equal(new Vector3(-1, 0, 0), blob.rigidbody.velocity);

		// Back at the origin, outside the zone, the glove can shoot again.
		player.transform.position = new Vector3(0, 1, 0);
		Host.Frames(2);
		Assert.True(shooter.CanShoot);

		// A player whose centre is already inside the zone: the colour goes from the zone toward them.
		shooter.colourWeapon.Colour = (int)MKNode.State.Smog;
		player.transform.position = new Vector3(9.5f, 1, 0);
		Host.Frames(2);
		blob = System.Array.Find((MKNode[])Object.FindObjectsOfType(typeof(MKNode)), m => m.isProjectile && m.Colour == (int)MKNode.State.Smog);
		Assert.Equal(new Vector3(-1, 0, 0), blob.rigidbody.velocity);
	}

	[Fact]
	public void ExitsLoadTheNextOrPreviousSceneAndWrap()
	{
		// The exit is 1 deep around z = 3, so z = 2.8 is inside it, and entering moves on to
		// "Level 02".
		Build(() => { Volume<LevelExit>("Exit", new Vector3(0, 1, 3), new Vector3(2, 2, 1)); });
		player.transform.position = new Vector3(0, 1, 2.8f);
		Host.Frames(2);
		Assert.Equal("Level 02", Application.loadedLevelName);
		// NextLevel from "Level 02" loads "Logo", wrapping from the last scene back to the first.
		LevelExit.NextLevel();
		Host.Frame();
		Assert.Equal("Logo", Application.loadedLevelName);

		Host.LoadScene(3);
		// With level = 2, the back volume loads the scene at build index 2, which is "Tutorial".
		Build(() => { Volume<MechanicsDemoLevelLoads>("Back", new Vector3(0, 1, 0), Vector3.one).level = 2; });
		Host.Frames(2);
		Assert.Equal("Tutorial", Application.loadedLevelName);
	}

	[Fact]
	public void DemoFinalePlaysItsDroneThenParticlesSoundAndThanks()
	{
		GameObject drone = null, sparks = null;
		Build(() =>
		{
			drone = new GameObject("Drone");
			drone.AddComponent<Animation>().AddClip(UnityEngine.AnimationClip.Blank("fly", 5f), "MechanicsDemoDrone");
			sparks = new GameObject("Sparks");
			sparks.SetActive(false);
			GameObject finale = new GameObject("Finale");
			// The finale object receives state 1 at build time, so its sequence starts without any
			// further input.
			Receiver(finale, 1);
			finale.AddComponent<AudioSource>();
			MechanicsDemoDrone demo = finale.AddComponent<MechanicsDemoDrone>();
			demo.drone = drone;
			demo.particles = new[] { sparks, sparks, sparks };
			demo.tada = AudioClip.Blank("tada", 1f);
			demo.style = new GUIStyle();
		});
		// The drone animation is not playing after 70 frames and is playing after 80. The sparks
		// stay off until 30 frames later.
		Host.Frames(70);
		Assert.False(drone.animation.isPlaying);
		Host.Frames(10);
		Assert.True(drone.animation.IsPlaying("MechanicsDemoDrone"));
		Assert.False(sparks.activeSelf);
		Host.Frames(30);
		Assert.True(sparks.activeSelf);
		Assert.Contains("Finale: tada", Host.Sounds);
		Assert.Contains(Host.Screen, l => l.Contains("Thanks for playing!"));
	}

	[Fact]
	public void ChapterCardTakesAClickOnlyOnceItsSecondLineShows()
	{
		Build(() =>
		{
			Primer card = new GameObject("Card").AddComponent<Primer>();
			card.images = new[] { new Texture2D(4, 4) };
			card.style = new GUIStyle();
			card.text1 = "Chapter 1";
			card.text2 = "The lab";
		});
		// A click on the first frame is ignored, and the scene is still "Level 01".
		Host.Frame();
		Host.Press(KeyCode.Mouse0);
		Host.Frame();
		Assert.Equal("Level 01", Application.loadedLevelName);
		Host.Frames(80);
		// After 80 frames the second line is drawn in quotes. From then on a click loads the next
		// scene, "Level 02".
		Assert.Contains(Host.Screen, l => l.Contains("\"The lab\""));
		Host.Press(KeyCode.Mouse0);
		Host.Frame();
		Assert.Equal("Level 02", Application.loadedLevelName);
	}

	[Fact]
	public void RespawnVolumeReturnsThePlayerToTheStart()
	{
		// The pit is 4 deep around z = 10, so it covers z from 8 to 12, and z = 9 lies inside it.
		Build(() => { Volume<MovePlayer>("Pit", new Vector3(0, 1, 10), new Vector3(4, 4, 4)); });
		Host.Frame();
		player.transform.position = new Vector3(0, 1, 9);
		Host.Frames(2);
		// The player is sent back to (0, 1, 0), its start in this level.
		Near(new Vector3(0, 1, 0), player.transform.position);
	}

	[Fact]
	public void ObjectHelpersEachMakeTheirChange()
	{
		GameObject timed = null, sparks = null, part = null, settled = null, sphere = null, child = null, glass = null;
		Transform holder = null;
		Build(() =>
		{
			timed = new GameObject("Timed");
			timed.AddComponent<DestroyAfterT>().destroyAfterTime = new Vector2(1, 1);
			sparks = new GameObject("Sparks");
			sparks.AddComponent<ParticleSystem>();
			sparks.AddComponent<DestroyParticle>();
			part = new GameObject("Part");
			part.AddComponent<Rigidbody>();
			part.AddComponent<DetachPartForce>();
			settled = Box("Settled", new Vector3(30, 5, 0), Vector3.one).gameObject;
			settled.AddComponent<Rigidbody>();
			settled.AddComponent<RemoveRigidbody>();
			sphere = new GameObject("Sky");
			sphere.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new Vector3[3], normals = new[] { Vector3.up, Vector3.up, Vector3.up }, triangles = new[] { 0, 1, 2 } };
			sphere.AddComponent<MeshCollider>();
			sphere.AddComponent<ReverseNormals>();
			holder = new GameObject("Holder").transform;
			child = new GameObject("Child");
			child.AddComponent<SetParent>().parent = holder;
			glass = new GameObject("Glass");
			glass.AddComponent<MeshRenderer>();
			glass.AddComponent<SetRenderQueue>();
		});
		// Both of these take effect during Build, before any frame runs. The render queue becomes
		// 3000.
		Assert.Same(holder, child.transform.parent);
		Assert.Equal(3000, glass.renderer.material.renderQueue);
		Host.Frame();
		// After one frame SetParent has removed itself.
		Assert.Null(child.GetComponent<SetParent>());
		Assert.True(part.rigidbody.velocity.y >= 0f);
		Mesh mesh = sphere.GetComponent<MeshFilter>().mesh;
		Assert.Equal(Vector3.down, mesh.normals[0]);
		// Every normal is negated, and the first two indices of each triangle swap, so 0,1,2
		// becomes 1,0,2. The collider is then given that same mesh.
		Assert.Equal(new[] { 1, 0, 2 }, mesh.triangles);
		Assert.Same(mesh, sphere.GetComponent<MeshCollider>().sharedMesh);
		// Without a MeshCollider the mesh is flipped all the same.
		Object.Destroy(sphere.GetComponent<MeshCollider>());
		Host.Frame();
		// Adding ReverseNormals again flips the already flipped mesh, which brings the normal back
		// to up.
		sphere.AddComponent<ReverseNormals>();
		Host.Frame();
		Assert.Equal(Vector3.up, mesh.normals[0]);

		// Once the particle system is finished, 60 frames are enough to destroy it. They are also
		// enough for the DestroyAfterT object, whose time range is (1, 1).
		sparks.particleSystem.Finish();
		Host.Frames(60);
		Assert.True(sparks == null);
		Assert.True(timed == null);
		// The settled box still has its rigidbody after 61 frames. By 400 frames later the
		// rigidbody, the collider and the helper itself have all been removed.
		Assert.NotNull(settled.rigidbody);
		Host.Frames(400);
		Assert.Null(settled.rigidbody);
		Assert.Null(settled.GetComponent<Collider>());
		Assert.Null(settled.GetComponent<RemoveRigidbody>());
	}
}
