/*
 * Drives the player's glove in the scene loaded as "Level 01". Targets are placed straight ahead
 * on +z at height 1.45, so they sit on the glove's aim. The constructor loads scene 3, finds the
 * ShootControl under "Player" and lets two frames pass before any test acts. Key presses one key
 * and then advances one frame. In these tests Mouse1 absorbs a colour, Mouse0 shoots it, F
 * interacts, E throws and scrolling moves the holder. The assertions read the glove's colour, the
 * nodes' states, the projectile nodes, the HUD and the joints.
 */
using UnityEngine;
using Xunit;

/// <summary>J12, J13: the glove on the start's player rig, aimed along +z at nodes, objects and buttons.</summary>
public class GunTests : Scene
{
	readonly ShootControl gun;

	public GunTests()
	{
		Scenes.Register();
		Host.LoadScene(3);
		gun = GameObject.Find("Player").transform.GetComponentInChildren<ShootControl>();
		Host.Frames(2);
	}

	/// <summary>
	/// Builds one node through Build and hands it back, so each test can place targets after the
	/// constructor has already run its frames.
	/// </summary>
	static MKNode Built(string name, Vector3 position, MKNode.State state)
	{
		MKNode node = null;
		Build(() => { node = Node(name, position, state); });
		return node;
	}

	static void Key(KeyCode key) { Host.Press(key); Host.Frame(); }

	[Fact]
	public void AbsorbTakesANodesColourAndShootGivesItToAnother()
	{
		MKNode source = Built("Source", new Vector3(0, 1.45f, 5), MKNode.State.Smog);
		Key(KeyCode.Mouse1);
		Assert.Equal((int)MKNode.State.Smog, gun.colourWeapon.Colour);
		// Absorbing empties the source and turns the "crosshair" HUD yellow.
		Assert.Equal(MKNode.State.None, source.state);
		Assert.Equal(Color.yellow, HUDControl.GetHUD("crosshair").renderer.material.color);

		// The target at z = 3 is nearer than the emptied source at z = 5, so the shot hits the
		// target first.
		MKNode target = Built("Target", new Vector3(0, 1.45f, 3), MKNode.State.Shockwave);
		Key(KeyCode.Mouse0);
		Assert.Equal(MKNode.State.Smog, target.state);
		Assert.Equal((int)MKNode.State.None, gun.colourWeapon.Colour);
		MKNode ejected = System.Array.Find((MKNode[])Object.FindObjectsOfType(typeof(MKNode)), m => m.isProjectile);
		// The target's own Shockwave colour is pushed out as a projectile node when it takes the
		// Smog.
		Assert.Equal(MKNode.State.Shockwave, ejected.state);
		Assert.True(gun.transform.FindChild("particleEmitter").GetComponent<ParticleEmitter>().Emitted > 0);
	}

	[Fact]
	public void UnlimitedSourceCountsDownAndTakesItsColourBack()
	{
		MKNode source = Built("Source", new Vector3(0, 1.45f, 5), MKNode.State.Sticky);
		source.unlimitedSource = true;
		// With the limiter at 2, one absorb leaves the source's state unchanged and lowers the
		// limiter to 1. Shooting the colour back raises it to 2 again.
		source.unlimitedLimiter = 2;
		Key(KeyCode.Mouse1);
		Assert.Equal(MKNode.State.Sticky, source.state);
		Assert.Equal(1, source.unlimitedLimiter);
		Key(KeyCode.Mouse0);
		Assert.Equal(2, source.unlimitedLimiter);
		Assert.Equal((int)MKNode.State.None, gun.colourWeapon.Colour);
		Key(KeyCode.Mouse1);
		Key(KeyCode.Mouse1);
		// Two absorbs in a row leave even the unlimited source empty.
		Assert.Equal(MKNode.State.None, source.state);
	}

	[Fact]
	public void GeometryInTheWayOrAPlainWallTurnsTheColourIntoAProjectile()
	{
		gun.drainTypeSound = new[] { AudioClip.Blank("shock", 1), AudioClip.Blank("sticky", 1), AudioClip.Blank("smog", 1) };
		MKNode source = Built("Source", new Vector3(0, 1.45f, 5), MKNode.State.Smog);
		BoxCollider glass = Box("Glass", new Vector3(0, 1.45f, 3), new Vector3(2, 2, 0.2f));
		// On the BarrierGlass layer the glass does not stop the drain. The source still empties,
		// but the colour lands as a projectile instead of reaching the glove.
		glass.gameObject.layer = LayerMask.NameToLayer("BarrierGlass");
		Key(KeyCode.Mouse1);
		Assert.Equal(MKNode.State.None, source.state);
		Assert.Equal((int)MKNode.State.None, gun.colourWeapon.Colour);
		Assert.Contains("Main Camera: smog", Host.Sounds);
		MKNode blob = System.Array.Find((MKNode[])Object.FindObjectsOfType(typeof(MKNode)), m => m.isProjectile);
		Assert.Equal(MKNode.State.Smog, blob.state);

		Object.Destroy(blob.gameObject);
		Object.Destroy(source.gameObject);
		gun.colourWeapon.Colour = (int)MKNode.State.Shockwave;
		// On layer 0 the same glass is a plain wall with no node behind it. The shot becomes a
		// Shockwave blob in front of the wall's near face at z = 2.9.
		glass.gameObject.layer = 0;
		Key(KeyCode.Mouse0);
		blob = System.Array.Find((MKNode[])Object.FindObjectsOfType(typeof(MKNode)), m => m.isProjectile);
		Assert.Equal(MKNode.State.Shockwave, blob.state);
		Near(new Vector3(0, 1.45f, 2.4f), blob.transform.position);
	}

	[Fact]
	public void InteractHoldsAnObjectOnASpringAndThrowReleasesIt()
	{
		MKNode box = Built("Box", new Vector3(0, 1.45f, 4), MKNode.State.None);
		Host.Frame();
		// The "grab" HUD appears after a frame while a colourless node is aimed at.
		Assert.True(HUDControl.GetHUD("grab").activeSelf);
		Key(KeyCode.F);
		// Two F presses leave the box without a joint, and the third one holds it.
		Key(KeyCode.F);
		Assert.Null(box.GetComponent<SpringJoint>());
		Key(KeyCode.F);
		SpringJoint joint = box.GetComponent<SpringJoint>();
		Assert.Equal("HolderHelper", joint.connectedBody.name);
		Assert.Equal(LayerMask.NameToLayer("MKGrabbed"), box.gameObject.layer);
		Transform holder = joint.connectedBody.transform;
		// Scrolling 0.5 moves the holder until it sits at z = 6.
		Host.Scroll(0.5f);
		Host.Frame();
		Assert.Equal(6f, holder.position.z, 2);

		Key(KeyCode.E);
		Host.Frame();
		Assert.Null(box.GetComponent<SpringJoint>());
		Assert.Equal(LayerMask.NameToLayer("MK"), box.gameObject.layer);
		// The throw removes the joint, returns the box to the "MK" layer and gives it a speed
		// along z above 20.
		Assert.True(box.rigidbody.velocity.z > 20f);
	}

	[Fact]
	public void InteractPressesAButton()
	{
		Trigger button = null, door = null;
		Build(() =>
		{
			door = Receiver(new GameObject("Door"));
			button = Box("Button", new Vector3(0, 1.45f, 3), Vector3.one).gameObject.AddComponent<Trigger>();
			button.gameObject.AddComponent<AudioSource>();
			// The button toggles the door receiver. Each F press on the button flips the door's
			// State once.
			button.Events = new[] { new EventNode(EventNode.EventType.Toggle, door.gameObject) };
		});
		Host.Frame();
		Assert.True(HUDControl.GetHUD("trigger").activeSelf);
		Key(KeyCode.F);
		Assert.True(door.State);
		Key(KeyCode.F);
		Assert.False(door.State);
	}
}
