using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Basically for AI Stuff. This is a node per block for enemies to follow.
/// </summary>
[AddComponentMenu("AI/Path Node")]
public class PathNode : MonoBehaviour 
{
	/// <summary>
	/// All the possible paths this one has.
	/// </summary>
	public List<PathNode> availablePaths = new List<PathNode>();

	/// <summary>
	/// The interaction this node has with the AI.
	/// </summary>
	public List<AIInstruction> instructions = new List<AIInstruction>() { new AIInstruction(AIInstruction.InstructionType.MoveToNextNode) };

	/// <summary>
	/// Finds its paths to its neighbours
	/// </summary>
	private void Start()
	{
		// Links set in the inspector are kept. Only empty lists are filled by line of sight at
		// Start.
		if (availablePaths.Count == 0)
			RepopulatePaths();
	}
	
	/// <summary>
	/// Draws the gizmos even when the obj is deselected.
	/// </summary>
	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "path.png");
	}

	/// <summary>
	/// Draws each path it has in a different color.
	/// </summary>
	private void OnDrawGizmosSelected()
	{
		foreach(PathNode node in availablePaths)
		{
			if (node != null)
			{
				RaycastHit hit;
				
				// Red ends at the first blocking hit, and green means the way is clear.
				if (Physics.Linecast(transform.position, node.transform.position, out hit, Helper.LayermaskInverse(new string[]{"BarrierMK", "MK", "MKSmog", "Player"})))
				{
					Gizmos.color = Color.red;
					Gizmos.DrawLine(transform.position, hit.point);
				}
				else
				{
					Gizmos.color = Color.green;
					Gizmos.DrawLine(transform.position, node.transform.position);
				}
			}
		}
	}

	/// <summary>
	/// Repopulates the paths.
	/// </summary>
	[ContextMenu("Repopulate Paths")]
	private void RepopulatePaths()
	{
		// Rebuilds from scratch, so links set by hand are lost.
		availablePaths.Clear();
		
		PathNode[] nodes = (PathNode[])FindObjectsOfType(typeof(PathNode));
		for (int i = 0; i < nodes.Length; i++)
		{
			// A node never links to itself.
			if (nodes[i].gameObject != gameObject)
			{
				// The AI layer is also ignored here, unlike in the gizmo check above.
				if (!Physics.Linecast(transform.position, nodes[i].transform.position, Helper.LayermaskInverse(new string[]{"BarrierMK", "MK", "MKSmog", "Player", "AI"})))
				{
					availablePaths.Add(nodes[i]);
				}
			}
		}
	}
	
	/// <summary>
	/// Gets the available path.
	/// </summary>
	/// <returns>All the connecting nodes from this.</returns>
	public List<PathNode> GetPath()
	{
		// Returns the node's own list, so changes to it change the node's links.
		return availablePaths;
	}
}
