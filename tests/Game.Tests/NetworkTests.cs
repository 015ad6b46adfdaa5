/*
 * Tests how triggers send their events to receivers. The triggers are buttons, pressure pads,
 * player volumes, sensor fields and an AND gate made from a receiver with a requirement of 2. The
 * helpers make three kinds of object: plain triggers with an AudioSource, 2-unit box volumes
 * holding a trigger, and half-unit rigid bodies on a named layer. Each body starts at y = 5, above
 * its volume, and is moved to y = 0 to enter and back up to leave. One frame runs first, so every
 * body begins outside. The assertions read the receivers' State and stateCounter, the door's
 * animation, the crate's active flag, and whether the door still exists.
 */
using UnityEngine;
using Xunit;

/// <summary>J15: triggers and their events.</summary>
public class NetworkTests : Scene
{
	static Trigger Trigger(string name, Trigger.TriggerType type, params EventNode[] events)
	{
		Trigger t = new GameObject(name).AddComponent<Trigger>();
		t.type = type;
		t.Events = events;
		t.gameObject.AddComponent<AudioSource>();
		return t;
	}

	/// <summary>
	/// Unlike Trigger, this helper adds no AudioSource.
	/// </summary>
	static Trigger Volume(string name, Vector3 position, Trigger.TriggerType type, params EventNode[] events)
	{
		BoxCollider box = Box(name, position, Vector3.one * 2, true);
		Trigger t = box.gameObject.AddComponent<Trigger>();
		t.type = type;
		t.Events = events;
		return t;
	}

	static GameObject Body(string name, Vector3 position, string layer)
	{
		BoxCollider box = Box(name, position, Vector3.one * 0.5f);
		box.gameObject.AddComponent<Rigidbody>();
		box.gameObject.layer = LayerMask.NameToLayer(layer);
		return box.gameObject;
	}

	static EventNode Event(EventNode.EventType type, Component receiver) { return new EventNode(type, receiver.gameObject); }

	[Fact]
	public void TriggersSendTheirEventsToTheReceivers()
	{
		Trigger gate = null, lamp = null, button = null, pad = null, beacon = null;
		GameObject door = null, crate = null, player = null;
		Build(() =>
		{
			gate = Trigger("Gate", global::Trigger.TriggerType.Receiver);
			lamp = Trigger("Lamp", global::Trigger.TriggerType.Receiver);
			door = new GameObject("Door");
			door.AddComponent<Animation>().AddClip(UnityEngine.AnimationClip.Blank("open", 2f), "open");
			crate = new GameObject("Crate");
			button = Trigger("Button", global::Trigger.TriggerType.Button, Event(EventNode.EventType.Toggle, lamp), Event(EventNode.EventType.EnableDisable, crate.transform));
			pad = Volume("Pad", new Vector3(0, 0, 0), global::Trigger.TriggerType.PressurePad);
			// The pad toggles itself and the gate, and animates the door. So entering raises both
			// counters to 1, and leaving drops the gate back to 0 and stops the animation.
			pad.Events = new[] { Event(EventNode.EventType.Toggle, pad), Event(EventNode.EventType.Toggle, gate), Event(EventNode.EventType.Animate, door.transform) };
			Volume("Entry", new Vector3(10, 0, 0), global::Trigger.TriggerType.PlayerTrigger,
				Event(EventNode.EventType.Switch, button), Event(EventNode.EventType.On, gate), Event(EventNode.EventType.Destroy, door.transform));
			// The body is on the "Player" layer and tagged "Player", which is what the "Entry"
			// volume reacts to.
			player = Body("Player", new Vector3(10, 5, 0), "Player");
			player.tag = "Player";
			beacon = Trigger("Beacon", global::Trigger.TriggerType.Receiver);
			Volume("Field", new Vector3(20, 0, 0), global::Trigger.TriggerType.SensorField, Event(EventNode.EventType.Toggle, beacon));
		});
		GameObject cube = Body("Cube", new Vector3(0, 5, 0), "MK");
		// A second collider of the same cube releases the pad only once.
		cube.AddComponent<BoxCollider>();
		Host.Frame();

		cube.transform.position = Vector3.zero;
		Host.Frames(2);
		Assert.Equal(1, gate.stateCounter);
		Assert.Equal(1, pad.stateCounter);
		Assert.True(door.animation.isPlaying);
		cube.transform.position = new Vector3(0, 5, 0);
		Host.Frames(2);
		Assert.Equal(0, gate.stateCounter);
		Assert.False(door.animation.isPlaying);

		player.transform.position = new Vector3(10, 0, 0);
		Host.Frames(2);
		// Entry's Switch on the button toggles the lamp and disables the crate. Its On sets the
		// gate to 1, and its Destroy removes the door.
		Assert.True(lamp.State);
		Assert.False(crate.activeSelf);
		Assert.Equal(1, gate.stateCounter);
		Assert.True(door == null);

		// A coloured cube drained inside the sensor field still leaves it.
		MKNode coloured = Node("Coloured", new Vector3(20, 5, 0), MKNode.State.Shockwave);
		coloured.gameObject.layer = LayerMask.NameToLayer("MK");
		Host.Frame();
		coloured.transform.position = new Vector3(20, 0, 0);
		Host.Frames(2);
		Assert.True(beacon.State);
		// The cube's colour is drained while it is inside, and leaving still toggles the beacon
		// back off.
		coloured.state = MKNode.State.None;
		coloured.transform.position = new Vector3(20, 5, 0);
		Host.Frames(2);
		Assert.False(beacon.State);

		// A colour splat passing through the field.
		MKNode splat = Node("Splat", new Vector3(20, 5, 0), MKNode.State.Sticky);
		// A node on the "Projectile" layer turns the sensor field on and off in the same way.
		splat.gameObject.layer = LayerMask.NameToLayer("Projectile");
		Host.Frame();
		splat.transform.position = new Vector3(20, 0, 0);
		Host.Frames(2);
		Assert.True(beacon.State);
		splat.transform.position = new Vector3(20, 5, 0);
		Host.Frames(2);
		Assert.False(beacon.State);
	}

	[Fact]
	public void ReceiverWithRequirementTwoIsAnAndGateAndABreakMutesForASecond()
	{
		Trigger and = null, left = null, right = null;
		Build(() =>
		{
			and = Trigger("And", global::Trigger.TriggerType.Receiver);
			// With a requirement of 2, the receiver turns on only when both the sensor and the pad
			// have switched it.
			and.requirement = 2;
			left = Volume("Left", new Vector3(0, 0, 0), global::Trigger.TriggerType.SensorField, Event(EventNode.EventType.On, and));
			right = Volume("Right", new Vector3(10, 0, 0), global::Trigger.TriggerType.PressurePad, Event(EventNode.EventType.Toggle, and));
		});
		GameObject smog = Body("Smog", new Vector3(0, 5, 0), "MKSmog"), cube = Body("Cube", new Vector3(10, 5, 0), "MK");
		Host.Frame();
		smog.transform.position = Vector3.zero;
		Host.Frames(2);
		Assert.False(and.State);
		// While broken, the pad ignores the cube, so the gate stays off. After 55 frames the break
		// has passed, and the next press completes the AND.
		right.Break();
		cube.transform.position = new Vector3(10, 0, 0);
		Host.Frames(2);
		Assert.False(and.State);
		cube.transform.position = new Vector3(10, 5, 0);
		Host.Frames(55);
		cube.transform.position = new Vector3(10, 0, 0);
		Host.Frames(2);
		Assert.True(and.State);
	}
}
