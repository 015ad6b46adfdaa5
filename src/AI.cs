using UnityEngine;

public abstract class AI : MonoBehaviour 
{
	/// <summary>
	/// The datatype representing the different path styles for an AI
	/// Patrol = the enemy will go from A to B then from B to A
	/// Loop = The enemy will (if possible) loop from A through B back to A
	/// Pathfind = The enemy will use the pathfinder to navigate the path nodes
	/// </summary>
	public enum PathType { Patrol, Loop, Pathfind }
	/// <summary>
	/// Each value maps to one of State's flags.
	/// </summary>
	protected enum StateType { Idle, Moving, LookingForPlayer, AttackingPlayer }
	
	/// <summary>
	/// A struct to represent the AI state. Helps with some nice debugging, and makes it easier than just an int alone.
	/// </summary>
	protected struct State {

		public bool Idle { get; set; }
		public bool Moving { get; set; }
		public bool LookingForPlayer { get; set; }
		public bool AttackingPlayer { get; set; }

		/// <summary>
		/// Sets the state of the AI.
		/// </summary>
		/// <param name="state">The StateType to set the AI to</param>
		public void Set(StateType state) 
		{
			// Exactly one flag is true after Set. Get's order only matters if the flags are set
			// one by one through the properties.
			Idle = (state == StateType.Idle);
			Moving = (state == StateType.Moving);
			LookingForPlayer = (state == StateType.LookingForPlayer);
			AttackingPlayer = (state == StateType.AttackingPlayer);
		}
		
		/// <summary>
		/// Gets the state of the AI based on its bools.
		/// </summary>
		/// <returns>The state of the AI.</returns>
		public StateType Get() 
		{
			// Order decides the winner when several flags are true: Moving, then LookingForPlayer,
			// then AttackingPlayer. If no flag is set, Get returns Idle.
			if (Moving)
				return StateType.Moving;
			
			if (LookingForPlayer)
				return StateType.LookingForPlayer;
			
			if (AttackingPlayer)
				return StateType.AttackingPlayer;
			
			return StateType.Idle;
		}
	}
	
	/// <summary>
	/// The path that this AI will take when going through the level
	/// </summary>
	[SerializeField]
	protected PathType pathingStyle;

	/// <summary>
	/// The player transform
	/// </summary>
	[SerializeField]
	protected Transform player;
	
	/// <summary>
	/// The pathfinder.
	/// </summary>
	protected Pathfinder pathing;
	
	/// <summary>
	/// The state of the AI
	/// </summary>
	protected State state;
	
	/// <summary>
	/// When the AI wakes up
	/// </summary>
	protected virtual void Awake () 
	{
		// AddComponent runs the Pathfinder's Awake straight away. It picks the nearest visible
		// node before a subclass can assign its own start node.
		pathing = gameObject.AddComponent<Pathfinder>();

		// Every AI starts in Moving.
		state.Set(StateType.Moving);
	}

	/// <summary>
	/// Returns a vector with the direction of the object from where the AI is
	/// </summary>
	/// <returns>The direction vector.</returns>
	/// <param name="target">The target.</param>
	protected Vector3 DirectionTo(Transform target)
	{
		return DirectionTo(target.position);
	}

	/// <summary>
	/// Returns a vector with the direction of the object from where the AI is
	/// </summary>
	/// <returns>The direction vector.</returns>
	/// <param name="target">The target.</param>
	protected Vector3 DirectionTo(Vector3 target)
	{
		// The result is not normalized, so its length is the distance to the target.
		return target - transform.position;
	}
}
