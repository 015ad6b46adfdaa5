using UnityEngine;
using Xunit;

/// <summary>J16: devices that follow their Trigger's State.</summary>
public class DeviceTests : Scene
{
	/// <summary>An object with a receiving Trigger, an AudioSource and children at the given paths,
	/// each with a renderer and a collider.</summary>
	static Trigger Device(string name, params string[] paths)
	{
		GameObject root = new GameObject(name);
		root.AddComponent<AudioSource>();
		foreach (string path in paths)
			for (Transform t = Child(root.transform, path).transform; t != root.transform; t = t.parent)
				if (t.GetComponent<Collider>() == null) t.gameObject.AddComponent<BoxCollider>();
		return Receiver(root);
	}

	static AudioClip[] Clips() { return new[] { AudioClip.Blank("open", 1), AudioClip.Blank("close", 1) }; }
	static Texture Tex(GameObject go) { return go.renderer.material.GetTexture("_MainTex"); }

	[Fact]
	public void DoorsOpenAndCloseWithTheirTrigger()
	{
		Trigger simple = null, sliding = null, small = null;
		DoorSimple door = null;
		Texture2D[] lights = null;
		Build(() =>
		{
			door = Door("Door");
			simple = door.GetComponent<Trigger>();
			lights = door.lights;
			sliding = Device("Hatch", "Panel top", "Panel bottomA", "Panel bottomB", "Sensor");
			sliding.gameObject.AddComponent<DoorOpenClose>().speed = 0.5f;
			GameObject sensor = sliding.transform.FindChild("Sensor").gameObject;
			sensor.collider.isTrigger = true;
			sensor.AddComponent<DoorBlocking>().WhatDoorIsThis = DoorBlocking.door.top;
			small = Device("Small", "DoorTop/SlotA", "DoorTop/SlotB", "DoorTop/slotMiddle", "DoorBottom", "FloorPanel A", "FloorPanel B", "SlotTrigger");
			Receiver(small.transform.FindChild("SlotTrigger").gameObject);
			small.gameObject.AddComponent<smallDoor>().doorSound = Clips();
		});
		Transform leafA = simple.transform.FindChild("Door A"), top = sliding.transform.FindChild("Panel top"), smallTop = small.transform.FindChild("DoorTop");
		simple.stateCounter = sliding.stateCounter = small.stateCounter = 1;
		Host.Frames(120);
		Near(new Vector3(-1.9f, 0, 0), leafA.localPosition);
		Assert.Same(lights[0], Tex(leafA.FindChild("Inner Light").gameObject));
		Assert.Contains("Door: open", Host.Sounds);
		Near(new Vector3(0, 0, 3), top.localPosition);
		Near(new Vector3(0, 3.9f, 0), sliding.transform.FindChild("Panel bottomA").localPosition);
		Assert.Equal(1.42f, smallTop.localPosition.y, 3);
		Near(new Vector3(-0.0078f, 0.0031f, 1), small.transform.FindChild("FloorPanel A").localPosition);

		BoxCollider crate = Box("Crate", sliding.transform.position, Vector3.one * 0.5f);
		crate.gameObject.layer = LayerMask.NameToLayer("MKGrabbed");
		crate.gameObject.AddComponent<Rigidbody>();
		Host.Frames(2);
		simple.stateCounter = sliding.stateCounter = small.stateCounter = 0;
		Host.Frames(150);
		Near(Vector3.zero, leafA.localPosition);
		Assert.Same(lights[1], Tex(leafA.FindChild("Inner Light").gameObject));
		Near(new Vector3(0, 0, 3), top.localPosition);
		Near(Vector3.zero, sliding.transform.FindChild("Panel bottomA").localPosition);
		Near(Vector3.zero, smallTop.localPosition);
		crate.transform.position = new Vector3(0, 20, 0);
		Host.Frames(150);
		Near(Vector3.zero, top.localPosition);

		door.prop = true;
		for (int i = 0; i < 120; i++) { door.OpenDoor(); Host.Frame(); }
		Near(new Vector3(-1.9f, 0, 0), leafA.localPosition);
	}

	[Fact]
	public void BlastDoorsAndBarriersSwitchWithTheirTrigger()
	{
		Trigger blast = null, barrier = null, screens = null, manager = null;
		Build(() =>
		{
			blast = Device("Blast", "Leaf/Outer/Inner");
			Transform outer = blast.transform.FindChild("Leaf/Outer");
			outer.localPosition = new Vector3(0, 0, 5);
			outer.GetChild(0).localPosition = new Vector3(0, 0, 6);
			blast.transform.FindChild("Leaf").gameObject.AddComponent<BlastDoorsAnim>();
			blast.gameObject.AddComponent<BlastParent>();
			barrier = Device("Barrier");
			barrier.gameObject.AddComponent<MeshRenderer>();
			barrier.gameObject.AddComponent<BoxCollider>();
			barrier.gameObject.AddComponent<BarrierOnOff>();
			screens = Device("Screens", "A", "B");
			screens.gameObject.layer = 14;
			screens.gameObject.AddComponent<BarrierParent>();
			manager = Device("Manager", "0", "1", "2", "3");
			manager.gameObject.AddComponent<BarrierManager>();
		});
		Transform outerLeaf = blast.transform.FindChild("Leaf/Outer");
		Host.Frames(90);
		Assert.Equal(1.660668f, outerLeaf.localPosition.z, 3);
		Assert.True(barrier.renderer.enabled);
		Assert.False(screens.transform.GetChild(1).collider.enabled);
		Assert.Contains("Screens: Obj_PlayerBarrier_Off", Host.Sounds);
		Assert.True(manager.transform.GetChild(0).renderer.enabled);
		Assert.False(manager.transform.GetChild(1).collider.enabled);

		blast.stateCounter = barrier.stateCounter = screens.stateCounter = manager.stateCounter = 1;
		Host.Frames(90);
		Assert.Equal(5f, outerLeaf.localPosition.z, 3);
		Assert.Equal(6f, outerLeaf.GetChild(0).localPosition.z, 3);
		Assert.False(barrier.collider.enabled);
		Assert.True(screens.transform.GetChild(1).renderer.enabled);
		Assert.Contains("Screens: Obj_PlayerBarrier_On", Host.Sounds);
		Assert.False(manager.transform.GetChild(2).renderer.enabled);
		Assert.True(manager.transform.GetChild(3).collider.enabled);
	}

	[Fact]
	public void PlatformsMoveAndTheElevatorCarriesCubes()
	{
		Trigger lift = null, shuttle = null;
		GameObject cube = null;
		Build(() =>
		{
			lift = Device("Lift");
			lift.gameObject.AddComponent<BoxCollider>().size = new Vector3(4, 1, 4);
			MovingPlatform elevator = lift.gameObject.AddComponent<MovingPlatform>();
			elevator.destination = new Vector3(0, 5, 0);
			elevator.speed = 5;
			elevator.isElevator = true;
			shuttle = Device("Shuttle");
			shuttle.transform.position = new Vector3(20, 0, 0);
			MovingPlatform loop = shuttle.gameObject.AddComponent<MovingPlatform>();
			loop.startingPoint = new Vector3(20, 0, 0);
			loop.destination = new Vector3(20, 0, 2);
			loop.speed = 10;
			loop.isContinuous = true;
			loop.restingDelay = 0.5f;
			cube = Box("Cube", new Vector3(0, 0.7f, 0), Vector3.one * 0.5f).gameObject;
			cube.tag = "MK";
			cube.AddComponent<Rigidbody>();
		});
		Host.Frame();
		Assert.Same(lift.transform, cube.transform.parent);
		Assert.DoesNotContain("Lift: Obj_Elevator_Activation", Host.Sounds);
		lift.stateCounter = shuttle.stateCounter = 1;
		Host.Frames(60);
		Near(new Vector3(0, 5, 0), lift.transform.localPosition);
		Near(new Vector3(0, 5.7f, 0), cube.transform.position);
		Assert.Contains("Lift: Obj_Elevator_Activation", Host.Sounds);
		Assert.True(shuttle.GetComponent<MovingPlatform>().reversed);
		Near(new Vector3(20, 0, 0), shuttle.transform.localPosition);
		Host.Frames(40);
		Near(new Vector3(20, 0, 2), shuttle.transform.localPosition);

		lift.stateCounter = 0;
		Host.Frames(60);
		Near(Vector3.zero, lift.transform.localPosition);
		Assert.Equal(2, Host.Sounds.FindAll(s => s == "Lift: Obj_Elevator_Activation").Count);

		// An object that the lift did not take keeps its own parent when it leaves.
		Transform holder = new GameObject("Holder").transform;
		Transform rider = Box("Rider", new Vector3(1.5f, 0.7f, 1.5f), Vector3.one * 0.5f).transform;
		rider.gameObject.AddComponent<Rigidbody>();
		rider.parent = holder;
		Host.Frame();
		rider.position = new Vector3(1.5f, 5, 1.5f);
		Host.Frames(2);
		Assert.Same(holder, rider.parent);
	}

	[Fact]
	public void StairsFallWhenOffAndAssembleWhenOn()
	{
		Trigger stairs = null;
		Build(() =>
		{
			stairs = Device("Stairs", "Step", "Rail");
			Transform step = stairs.transform.FindChild("Step");
			step.localPosition = new Vector3(0, 2, 0);
			step.gameObject.AddComponent<Rigidbody>().isKinematic = true;
			step.gameObject.AddComponent<FloatingStairSpine>().isStep = true;
			stairs.transform.FindChild("Rail").gameObject.AddComponent<FloatingStairSpine>();
		});
		Transform fallen = stairs.transform.FindChild("Step");
		Host.Frame();
		Assert.True(fallen.rigidbody.useGravity);
		Assert.False(fallen.rigidbody.isKinematic);
		fallen.localPosition = new Vector3(0, -3, 0);

		stairs.stateCounter = 1;
		Host.Frames(100);
		Assert.False(fallen.rigidbody.useGravity);
		Near(new Vector3(0, 2, 0), fallen.localPosition);
		Assert.True(fallen.collider.enabled);
		Assert.InRange(stairs.transform.FindChild("Rail").localPosition.y, -0.031f, 0.031f);
	}
}
