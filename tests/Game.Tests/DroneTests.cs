using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>J21: path nodes, the pathfinder and the drone. Rigid bodies do not move by themselves
/// here, so the test carries the drone to where its velocity points, as physics would.</summary>
public class DroneTests : Scene
{
	PathNode a, b, c;
	Drone drone;
	Transform player;

	void Level(AI.PathType style)
	{
		Build(() =>
		{
			a = Add<PathNode>("A", new Vector3(0, 1, 0));
			b = Add<PathNode>("B", new Vector3(10, 1, 0));
			c = Add<PathNode>("C", new Vector3(10, 1, 10));
			Box("Pillar", new Vector3(5, 1, 5), Vector3.one);
			player = Box("Player", new Vector3(0, 1, -20), Vector3.one).transform;
			player.gameObject.layer = LayerMask.NameToLayer("Player");
			GameObject go = new GameObject("Drone");
			go.transform.position = new Vector3(0, 1, 1);
			drone = go.AddComponent<Drone>();
			drone.timeToLook = 1f;
			typeof(AI).GetField("pathingStyle", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(drone, style);
			typeof(AI).GetField("player", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(drone, player);
		});
	}

	// Frames until the drone heads for a new node, then puts it there.
	PathNode Fly()
	{
		for (int i = 0; i < 200 && drone.rigidbody.velocity.sqrMagnitude < 0.01f; i++) Host.Frame();
		Vector3 heading = drone.rigidbody.velocity.normalized;
		foreach (PathNode node in new[] { a, b, c })
			if (Vector3.Angle(heading, node.transform.position - drone.transform.position) < 1f)
			{
				drone.transform.position = node.transform.position;
				drone.rigidbody.velocity = Vector3.zero;
				Host.Frame();
				return node;
			}
		return null;
	}

	[Fact]
	public void NodesLinkByLineOfSightAndTheDronePatrolsThem()
	{
		Level(AI.PathType.Patrol);
		Host.Frame();
		Assert.Equal(new[] { b }, a.GetPath().ToArray());
		Assert.Equal(2, b.GetPath().Count);
		Assert.Same(a, drone.GetComponent<Pathfinder>().currentNode);

		Assert.Same(a, Fly());
		Assert.Same(b, Fly());
		Assert.Same(c, Fly());
		Assert.Same(b, Fly());
		Assert.Same(a, Fly());

		// A node left without links keeps the drone there.
		a.GetPath().Clear();
		Host.Frames(100);
		Assert.Same(a, drone.GetComponent<Pathfinder>().currentNode);
	}

	[Fact]
	public void DroneLoopsAndTurnsToFollowThePlayerInItsCone()
	{
		Level(AI.PathType.Loop);
		Host.Frame();
		Assert.Same(a, Fly());
		Assert.Same(b, Fly());
		Assert.Same(a, Fly());

		drone.transform.rotation = Quaternion.identity;
		player.position = drone.transform.position + new Vector3(3, 0, 8);
		Host.Frames(60);
		Assert.True(Vector3.Angle(drone.transform.forward, player.position - drone.transform.position) < 2f);
		Assert.True(Vector3.Angle(drone.rigidbody.velocity, player.position - drone.transform.position) < 2f);
		player.position = drone.transform.position + new Vector3(0, 0, -20);
		Host.Frames(60);
		Assert.Same(b, Fly());
	}
}
