/*
 * Drives the player rig of scene 3 through the test host. Held keys, mouse moves and counted
 * frames stand in for play, and each test then reads the rig's transform, its FpsController fields
 * and its cameras. The constructor loads the scene, keeps the rig and its controller, and runs two
 * frames so the scripts have started before any input arrives. The tests check walking and
 * jumping, looking and camera shake, riding a platform, a sticky wall that turns the rig, and the
 * reload key.
 */
using UnityEngine;
using Xunit;

/// <summary>J11: the player rig of the start's level scene, moved by the bound keys and the mouse.</summary>
public class PlayerTests : Scene
{
	readonly GameObject player;
	readonly FpsController controller;

	public PlayerTests()
	{
		Scenes.Register();
		Host.LoadScene(3);
		player = GameObject.Find("Player");
		controller = player.GetComponent<FpsController>();
		Host.Frames(2);
	}

	/// <summary>
	/// Holds a key for the given frames, releases it, and lets 20 more frames pass before the
	/// caller reads a position.
	/// </summary>
	void Hold(KeyCode key, int frames) { Host.Hold(key); Host.Frames(frames); Host.Release(key); Host.Frames(20); }

	[Fact]
	public void WalksWithTheBoundKeysAndJumpsFromTheGround()
	{
		Hold(KeyCode.W, 50);
		float forward = player.transform.position.z;
		// Fifty frames of W carry the rig between 4 and 6 units along z.
		Assert.InRange(forward, 4f, 6f);
		Hold(KeyCode.S, 50);
		// The walk back must cover at least one unit, and the upper bound of forward - 0.5 keeps
		// the end z at 0.5 or more.
		Assert.InRange(forward - player.transform.position.z, 1f, forward - 0.5f);
		Hold(KeyCode.D, 20);
		Assert.True(player.transform.position.x > 0.5f);
		float x = player.transform.position.x;
		Host.Hold(KeyCode.LeftAlt);
		Hold(KeyCode.D, 20);
		// With LeftAlt held, the same 20 frames of D gain more than 0.1 but less than x - 0.1, so
		// this strafe is shorter than the first one.
		Assert.InRange(player.transform.position.x - x, 0.1f, x - 0.1f);
		Assert.NotNull(player.transform.FindChild("Footstep").audio.clip);

		Host.Hold(KeyCode.Space);
		Host.Frames(3);
		Host.Release(KeyCode.Space);
		float top = 0;
		// Clamp with top as its lower bound keeps the highest y seen over the 80 frames, and Space
		// is pressed again between loop frames 20 and 30.
		for (int i = 0; i < 80; i++)
		{
			if (i == 20) Host.Hold(KeyCode.Space);
			if (i == 30) Host.Release(KeyCode.Space);
			Host.Frame();
			top = Mathf.Clamp(player.transform.position.y, top, 100);
		}
		// Despite the second press the peak stays between 3 and 4, and after landing the rig rests
		// at y 1, grounded.
		Assert.InRange(top, 3f, 4f);
		Assert.Equal(1f, player.transform.position.y, 2);
		Assert.True(player.GetComponent<CharacterController>().isGrounded);
	}

	[Fact]
	public void LooksWithinTheLimitAndShakesTheCamera()
	{
		// Setting the FOV through GameManager reaches both the player camera and the gun's camera.
		GameManager.FOV = 80;
		Assert.Equal(80f, controller.playerCamera.fieldOfView);
		Assert.Equal(80f, player.transform.FindChild("Main Camera/Gun").GetComponent<Camera>().fieldOfView);
		GameManager.MouseSpeed = 10;
		Host.Mouse(2, 0);
		Host.Frames(40);
		// A mouse x of 2 at speed 10 gives a yaw of 20 degrees.
		Assert.Equal(20f, player.transform.rotation.eulerAngles.y, 1);
		Host.Mouse(0, 50);
		Host.Frames(40);
		// A mouse y of 50 at speed 10 would pass the pitch limit, so the pitch is held at -90,
		// which the camera reports as 270 about x.
		Assert.Equal(new Vector2(20, -90), controller.xyRotation);
		Assert.Equal(270f, controller.playerCamera.transform.rotation.eulerAngles.x, 1);

		controller.CameraShake(0.3f, 0.1f);
		Host.Frame();
		// One frame after the shake starts, the camera has left its rest position of (0, 0.45, 0),
		// and ten frames later it is back exactly.
		Assert.NotEqual(new Vector3(0, 0.45f, 0), controller.playerCamera.transform.localPosition);
		Host.Frames(10);
		Assert.Equal(new Vector3(0, 0.45f, 0), controller.playerCamera.transform.localPosition);

		// A player in a scene with no camera at all gets a camera of its own.
		Host.LoadScene(0);
		FpsController bare = null;
		// Build sets the hand field before the controller wakes, as a scene load would.
		Build(() =>
		{
			GameObject rig = new GameObject("Bare");
			rig.AddComponent<CharacterController>();
			new GameObject("Footstep").AddComponent<AudioSource>().transform.parent = rig.transform;
			bare = rig.AddComponent<FpsController>();
			rig.AddComponent<Animation>();
			bare.hand = rig.AddComponent<HandAnimator>();
		});
		Host.Frame();
		Assert.Same(bare.transform, bare.playerCamera.transform.parent);
	}

	[Fact]
	public void RidesAPlatformUntilItStepsOff()
	{
		// The 4 by 1 by 4 box is centred at y 0.5, so its top is at y 1, just under the rig
		// dropped from y 2.
		BoxCollider platform = Box("Lift", new Vector3(10, 0.5f, 0), new Vector3(4, 1, 4));
		platform.tag = "Platform";
		player.transform.position = new Vector3(10, 2, 0);
		Host.Frames(30);
		Assert.Same(platform.transform, player.transform.parent);

		platform.transform.position += new Vector3(0, 0, 3);
		Host.Frame();
		// As the platform's child, the rig takes the 3-unit shift in z within one frame.
		Assert.Equal(3f, player.transform.position.z, 2);

		// Stepped off onto the floor, the player no longer rides the platform.
		player.transform.position = new Vector3(0, 1, 20);
		Host.Frames(2);
		Assert.Null(player.transform.parent);
		platform.transform.position += new Vector3(0, 0, 1);
		Host.Frame();
		// Once the rig is unparented, a further platform move leaves it at z 20.
		Assert.Equal(20f, player.transform.position.z, 2);
	}

	[Fact]
	public void StickyWallTakesOverGravityWhileAirborne()
	{
		Build(() =>
		{
			GameObject wall = new GameObject("Wall");
			wall.AddComponent<MeshRenderer>();
			wall.AddComponent<ParticleEmitter>();
			// The wall is 1 wide at x 2, so its near face is at x 1.5, a short strafe from a rig
			// at x 0.
			wall.AddComponent<BoxCollider>().size = new Vector3(1, 10, 10);
			wall.transform.position = new Vector3(2, 5, 0);
			MKNode node = wall.AddComponent<MKNode>();
			node.state = MKNode.State.Sticky;
			node.canMove = false;
			node.isProp = false;
		});
		player.transform.position = new Vector3(0, 4, 0);
		Host.Hold(KeyCode.D);
		Host.Frames(40);
		// After 40 frames of D the rig is rolled 90 degrees about z and still above y 3.
		Assert.Equal(90f, player.transform.rotation.eulerAngles.z, 0);
		Assert.True(player.transform.position.y > 3f);
	}

	[Fact]
	public void ResetKeyReloadsTheLevelWhenNothingWasSaved()
	{
		// SavedObjects was cleared, so L reloads the scene: a new Player replaces the cached one,
		// with x and z back at zero after the walk.
		Hold(KeyCode.W, 20);
		Host.Hold(KeyCode.L);
		Host.Frames(2);
		GameObject reloaded = GameObject.Find("Player");
		Assert.NotSame(player, reloaded);
		Assert.Equal(Vector3.zero, new Vector3(reloaded.transform.position.x, 0, reloaded.transform.position.z));
	}
}
