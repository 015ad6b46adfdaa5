using UnityEngine;

/// <summary>
/// The drone object, it flies around in a preset pattern, and if it detects a player it'll follow them, similar to the M.A.S.S units
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public sealed class Drone : AI 
{
	/// <summary>
	/// How fast the drone will move speed
	/// </summary>
	public float speed = 1f;
	
	/// <summary>
	/// The max possible speed of the drone if it catches up to the player's movement.
	/// </summary>
	public float maxSpeed = 5f;
	
	/// <summary>
	/// How long the drone waits before moving to the next target.
	/// </summary>
	public float timeToLook = 10f;
	
	/// <summary>
	/// How far until the drone will detect a player
	/// </summary>
	public float detectDistance = 10f;
	
	/// <summary>
	/// The angle range the drone will detect a plyaer within
	/// </summary>
	public float detectAngle = 30f;
	
	/// <summary>
	/// The node that this drone starts on
	/// </summary>
	public PathNode startNode;
	
	/// <summary>
	/// The desired speed of the drone
	/// </summary>
	private float desiredSpeed;
	
	/// <summary>
	/// The desired position.
	/// </summary>
	private Vector3 desiredPosition;
	
	/// <summary>
	/// The last rotation the drone used
	/// </summary>
	private Quaternion lastRotation;
	
	/// <summary>
	/// The direction the drone wants to go towards
	/// </summary>
	private Vector3 direction;

	/// <summary>
	/// The acceleration that the enemy is currently using
	/// </summary>
	private float acceleration;
	
	/// <summary>
	/// How long the drone has been looking.
	/// </summary>
	private float timeLooking;
	
	/// <summary>
	/// Sets the desired position and the start node
	/// </summary>
	protected override void Awake() 
	{
		// Must run first, because it creates the pathing used below.
		base.Awake();
		
		desiredPosition = transform.position;

		// Replaces the nearest node the Pathfinder chose in its own Awake.
		if (startNode != null)
			pathing.currentNode = startNode;
	}
	
	/// <summary>
	/// Sets up initial stuff for the drone
	/// </summary>
	private void Start()
	{
		// Needs a current node, either startNode or one the Pathfinder found by line of sight. The
		// first target is that node's position.
		if (pathing != null)
			desiredPosition = pathing.currentNode.transform.position;
		else
			ChangeState(StateType.LookingForPlayer);

		// Stops physics from turning the body, so only RotateTowards sets rotation.
		rigidbody.freezeRotation = true;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		// Checked before the state handling below, so a drone that spots the player already
		// switches to attacking this frame.
		if (player != null && !state.AttackingPlayer)
		{
			if (CheckForPlayer())
			{
				ChangeState(StateType.AttackingPlayer);
			}
		}
		
		direction = DirectionTo(desiredPosition);
		// Eases toward desiredSpeed at a rate of speed per second. With speed 1 at 60 fps, each
		// frame closes about 1/60 of the gap.
		acceleration = Mathf.Lerp(acceleration, desiredSpeed, Time.deltaTime * speed);

		if (state.Moving)
		{
			float dist = Vector3.Distance(transform.position, desiredPosition);
			
			// The drone counts as arrived within 0.5 units of the target.
			if (dist > 0.5f)
			{
				RotateTowards(direction);
				
				if (desiredSpeed != maxSpeed)
					desiredSpeed = maxSpeed;
			}
			else
			{
				ChangeState(StateType.LookingForPlayer);
				
				timeLooking = timeToLook;
				// Keeps only the yaw, so the look sweep stays level.
				lastRotation = Quaternion.Euler(Vector3.Scale(transform.rotation.eulerAngles, Vector3.up));
				desiredSpeed = 0f;
			}
		}
		
		if (state.LookingForPlayer)
		{
			// The angle runs from 360 down to 0 as timeLooking counts down, one full turn per
			// look. With timeToLook 10, that is 36 degrees per second.
			Quaternion desiredRot = lastRotation * Quaternion.Euler(0f, (360f / timeToLook) * timeLooking, 0f);
			
			RotateTowards(desiredRot);
			
			timeLooking -= Time.deltaTime;
			
			if (timeLooking < 0)
			{
				// A new waypoint is chosen only once the look timer has run out.
				desiredPosition = pathing.GetNextPath(pathingStyle);
				ChangeState(StateType.Moving);
			}
		}
		
		if (state.AttackingPlayer)
		{
			RotateTowards(DirectionTo(player));
			// The drone follows the player while it sees them.
			desiredPosition = player.position;
			desiredSpeed = maxSpeed;
			
			if (!CheckForPlayer())
			{
				ChangeState(StateType.LookingForPlayer);
				
				// Losing sight restarts a full look sweep from the current heading.
				timeLooking = timeToLook;
				lastRotation = Quaternion.Euler(Vector3.Scale(transform.rotation.eulerAngles, Vector3.up));
			}
		}

		// direction is not normalized, so velocity grows with the distance to desiredPosition and
		// fades near it. With desiredSpeed 0 while looking, the drone eases to a stop.
		rigidbody.velocity = direction * acceleration;
	}

	/// <summary>
	/// Checks for the player.
	/// </summary>
	/// <returns><c>true</c>, if the player is seen, <c>false</c> otherwise.</returns>
	private bool CheckForPlayer()
	{
		// Both tests must pass. detectAngle is measured from forward to each side, so 30 gives a
		// 60 degree cone.
		if (Vector3.Distance(transform.position, player.position) < detectDistance && Vector3.Angle(transform.forward, DirectionTo(player)) < detectAngle)
		{
			int layermask = Helper.Layermask(new string[]{"Default", "MKSmog"});
			
			// Any hit on the Default or MKSmog layers between drone and player blocks sight.
			if (Physics.Linecast(transform.position, player.position, layermask))
				return false;

			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Rotates towards the direction specified
	/// </summary>
	/// <param name="direction">The direction to rotate towards.</param>
	private void RotateTowards(Quaternion direction)
	{
		// The factor is deltaTime times maxSpeed. Once it reaches 1 in a frame, the rotation snaps
		// to the target.
		transform.rotation = Quaternion.Lerp(transform.rotation, direction, Time.deltaTime * maxSpeed);
	}
	
	/// <summary>
	/// Rotates towards the direction specified
	/// </summary>
	/// <param name="direction">The direction to rotate towards.</param>
	private void RotateTowards(Vector3 direction)
	{	
		// LookRotation of a zero vector has no defined heading, so the turn is skipped when
		// already at the target.
		if (direction != Vector3.zero)
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(direction), Time.deltaTime * maxSpeed);
	}
	
	// For use with scripting
	public void ChangeState(int type)
	{
		ChangeState((StateType)type);
	}

	/// <summary>
	/// Sets the state of the drone.
	/// </summary>
	/// <param name="type">The state to set to.</param>
	private void ChangeState(StateType type)
	{
		// Setting the current state again does nothing.
		if (type != state.Get())
			state.Set(type);
	}
}
