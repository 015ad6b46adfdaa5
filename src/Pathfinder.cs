using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The pathfinder that assists the AI in getting around the level
/// </summary>
public class Pathfinder : MonoBehaviour 
{
	/// <summary>
	/// The current node.
	/// </summary>
	public PathNode currentNode;
	
	/// <summary>
	/// The instruction index of the current node.
	/// </summary>
	private int index;
	
	/// <summary>
	/// All the nodes that are explored already
	/// </summary>
	private List<PathNode> Explored = new List<PathNode>();
	
	/// <summary>
	/// The back path of the nodes that are explored, for returning when the patrol goes out of bounds
	/// </summary>
	private List<PathNode> BackPath = new List<PathNode>();
	
	/// <summary>
	/// Sets the current node to the nearest one if no node has been set.
	/// </summary>
	private void Awake()
	{	
		// Only searches when nothing is set. It runs inside AddComponent, before the drone applies
		// startNode.
		if (currentNode == null)
		{
			PathNode[] nodes = (PathNode[])FindObjectsOfType(typeof(PathNode));
			
			foreach (PathNode node in nodes)
			{
				// Only nodes in line of sight count, with the BarrierMK layer ignored.
				if (!Physics.Linecast(transform.position, node.transform.position, Helper.LayermaskInverse("BarrierMK")))
				{
					if (currentNode != null)
					{
						// Keeps the closest of the visible nodes.
						if (Vector3.Distance(currentNode.transform.position, transform.position) > Vector3.Distance(node.transform.position, transform.position))
						{
							currentNode = node;
						}
					}
					else 
					{
						currentNode = node;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The different kinds of pathing that can occur
	/// </summary>
	public enum PathingType { Patrol, Loop }
	
	/// <summary>
	/// Gets the next path based on the pathing type specified.
	/// </summary>
	/// <returns>The next path.</returns>
	/// <param name="pathingType">What kind of pathing to use.</param>
	public Vector3 GetNextPath(AI.PathType pathingType)
	{
		// Pathfind and any other value return this object's own position, so the drone stays where
		// it is.
		if (pathingType == AI.PathType.Patrol)
			return GetNextPatrolPath();

		else if (pathingType == AI.PathType.Loop)
			return GetNextLoopPath();
		
		return this.transform.position;
	}
	
	/// <summary>
	/// Gets the next loop based path.
	/// </summary>
	/// <returns>The next loop path.</returns>
	private Vector3 GetNextLoopPath()
	{
		// Always takes the first link, so the node needs at least one link.
		return SetNode(currentNode.availablePaths[0]);
	}
	
	/// <summary>
	/// Gets the next patrol based path.
	/// </summary>
	/// <returns>The next patrol path.</returns>
	private Vector3 GetNextPatrolPath()
	{
		// Depth-first walk: go to an unexplored neighbour, otherwise step back along BackPath.
		Explored.Add(currentNode);

		foreach (PathNode node in currentNode.availablePaths)
		{
			if (!Explored.Contains(node))
			{
				// The node being left is remembered so the walk can come back through it.
				BackPath.Add(currentNode);
				return SetNode(node);
			}
		}
		
		foreach (PathNode node in currentNode.availablePaths)
		{
			if (BackPath.Contains(node))
			{
				BackPath.Remove(node);
				return SetNode(node);
			}
		}
		
		// With nothing unexplored and no step back left, both lists reset and the walk restarts
		// from the current node; a node without links keeps the drone where it is.
		Explored.Clear();
		BackPath.Clear();
		
		// The call moves currentNode itself, and its position is returned below.
		if (currentNode.availablePaths.Count > 0)
			GetNextPatrolPath();

		return currentNode.transform.position;
	}
	
	/// <summary>
	/// Sets the next node.
	/// </summary>
	/// <returns>The position of the node.</returns>
	/// <param name="newNode">The new node to set.</param>
	private Vector3 SetNode(PathNode newNode)
	{
		currentNode = newNode;
		
		return newNode.transform.position;
	}
}
