using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>J14: what a node's colour does, in the start's level with a PrefabManager.</summary>
public class ColourTests : Scene
{
	readonly GameObject player;

	public ColourTests()
	{
		Scenes.Register();
		Host.LoadScene(3);
		player = GameObject.Find("Player");
		Build(() =>
		{
			PrefabManager prefabs = new GameObject("Prefabs").AddComponent<PrefabManager>();
			GameObject shard = Host.Prefab("Shard");
			shard.AddComponent<Rigidbody>();
			prefabs.prefabList = new List<Prefab> {
				new Prefab("shockwave", new Object[] { Host.Prefab("Buildup"), Host.Prefab("Blast") }),
				new Prefab("shards", new Object[] { shard }) };
		});
	}

	static MKNode Animated(string name, Vector3 position, MKNode.State state)
	{
		return Node(name, position, state, "CyanAnimation", "CyanPulse", "MagentaAnimation", "Idle");
	}

	[Fact]
	public void ShockwaveBuildsUpThenPushesCubesAndThePlayerAndShattersGlass()
	{
		MKNode blaster = null, cube = null;
		GameObject glass = null;
		Build(() =>
		{
			blaster = Animated("Blaster", new Vector3(3, 1, 3), MKNode.State.Shockwave);
			blaster.shkwaveInterval = 1f;
			blaster.shkwaveBlastDelay = 0.5f;
			typeof(MKNode).GetField("shockCollisionSize", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(blaster, Vector3.one * 0.25f);
			cube = Animated("Cube", new Vector3(5, 1, 3), MKNode.State.None);
			glass = new GameObject("Glass");
			glass.transform.position = new Vector3(3, 1, 6);
			glass.AddComponent<MeshFilter>();
			glass.AddComponent<GlassShatter>().shardAmount = 4;
		});
		Assert.Equal(Color.cyan, blaster.renderer.material.color);
		Host.Frames(55);
		Assert.True(blaster.animation.IsPlaying("CyanAnimation"));
		Assert.NotNull(GameObject.Find("Buildup(Clone)"));
		Vector3 start = player.transform.position;
		Host.Frames(30);
		Assert.NotNull(GameObject.Find("Blast(Clone)"));
		Assert.True(cube.rigidbody.velocity.x > 1f);
		Assert.True(glass == null);
		Assert.Equal(4, System.Array.FindAll((Rigidbody[])Object.FindObjectsOfType(typeof(Rigidbody)), b => b.name == "Shard(Clone)").Length);
		Assert.True(player.transform.position.x < start.x - 0.1f && player.transform.position.z < start.z - 0.1f);
	}

	[Fact]
	public void StickyLocksToWhatItTouchesAndSmogFloats()
	{
		MKNode sticky = null, smog = null, fog = null, knock = null;
		Build(() =>
		{
			Box("Wall", new Vector3(10, 1, 0.9f), new Vector3(4, 4, 1));
			sticky = Animated("Sticky", new Vector3(10, 1, 0), MKNode.State.Sticky);
			smog = Animated("Smog", new Vector3(20, 1, 0), MKNode.State.None);
			fog = Animated("Fog", new Vector3(30, 1, 0), MKNode.State.Smog);
			knock = Animated("Knock", new Vector3(45, 1, 0), MKNode.State.None);
			Animated("Other", new Vector3(40, 1, 0), MKNode.State.None).tag = "MK";
		});
		Assert.Equal("Mk_Sounds_YellowActive", fog.audio.clip.name);
		Host.Frames(3);
		ConfigurableJoint joint = sticky.GetComponent<ConfigurableJoint>();
		Assert.Equal(ConfigurableJointMotion.Locked, joint.xMotion);
		Assert.Equal("JointHelper", joint.connectedBody.name);
		Assert.Equal("Wall", joint.connectedBody.transform.parent.name);
		Assert.True(sticky.animation.IsPlaying("MagentaAnimation"));

		smog.Colour = (int)MKNode.State.Smog;
		Assert.False(smog.rigidbody.useGravity);
		Assert.Equal(smog.smogDrag, smog.rigidbody.drag);
		Assert.Equal(LayerMask.NameToLayer("MKSmog"), smog.gameObject.layer);
		Assert.True(smog.particleEmitter.emit);
		Assert.False(smog.renderer.enabled);

		// A free cube knocking into another cube plays the cube-to-cube clip.
		knock.transform.position = new Vector3(40.6f, 1, 0);
		knock.rigidbody.velocity = new Vector3(5, 0, 0);
		Host.Frames(20);
		Assert.Contains("Knock: Mk_Cubes_CollisionWithOtherCubes", Host.Sounds);
	}

	[Fact]
	public void PrefabManagerFindsPrefabsByNameAndIndex()
	{
		Host.Frame();
		Assert.Equal("Shard", PrefabManager.GetPrefabs("shards")[0].name);
		Assert.Equal("Blast", PrefabManager.GetPrefabs(0)[1].name);
		Assert.Null(PrefabManager.GetPrefabs("sparks"));
	}
}
