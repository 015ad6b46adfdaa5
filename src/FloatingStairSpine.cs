/*
 * Drives one piece of a floating stair from the parent's Trigger each frame. While the trigger is
 * on, a step returns to its starting place and rotation and a rail piece bobs around its start.
 * While it is off, a step becomes a falling physics body and a rail piece snaps back to its start.
 */
using UnityEngine;

/// <summary>
/// Floating stair spine.
/// </summary>
public class FloatingStairSpine : MonoBehaviour 
{

	private Vector3 startingPos;
	private Quaternion startingRotate;

	public bool isStep;
	
	private bool storedStats;
	
	private int state = 0;
	 
	private int randomDirection;

	private float speed = 0.6f;

	private float bounce = 0.03f;
	/// <summary>
	/// Set to 1 once a direction has been picked in the upper half of the current second, so a new
	/// one is picked only once per second.
	/// </summary>
	private int hasChanged;

	private Trigger trigger;

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start () 
	{
		pickRandomDirection();
		
		startingPos = gameObject.transform.localPosition;
		startingRotate = gameObject.transform.localRotation;
		
		trigger = transform.parent.gameObject.GetComponent<Trigger>();
	
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update () 
	{
		if (trigger.State)
		{
			state = 0;
		}else {
			state = 1;
		}
				
		 if (state == 1)
		{
			
			if (isStep)
			{
				collapse();
			}else {
				railAssemble();
			}
			
		}else if (state == 0) {
			
			if (isStep)
			{
				assemble();
			}
			if(!isStep)
			{
				railHover();
			}
		}
	}
	
	/// <summary>
	/// Collapse this instance.
	/// </summary>
	public void collapse()
	{
		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;
		collider.enabled = true;

	}
	
	/// <summary>
	/// Assemble this instance.
	/// </summary>
	public void assemble()
	{
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
			
		transform.localPosition = Vector3.MoveTowards( transform.localPosition, startingPos, 6.0f * Time.deltaTime );
		
		// The collider stays off while the step travels and comes back on only when it sits
		// exactly at its start, where rotation eases faster.
		if(transform.localPosition == startingPos)
		{
			
			collider.enabled = true;
			transform.localRotation = Quaternion.Lerp( transform.localRotation, startingRotate, Time.deltaTime * 2.5f );
			
		}else{
			collider.enabled = false;
			transform.localRotation = Quaternion.Lerp( transform.localRotation, startingRotate, Time.deltaTime * 1.5f );
		}
	}
	
	/// <summary>
	/// Rail the hover.
	/// </summary>
	public void railHover()
	{
		
		// 2 is left by railAssemble and means a fresh direction of 1 or -1 is needed before
		// hovering resumes.
		if (randomDirection == 2)
			pickRandomDirection();
		
		if ( (Time.time % 1.0f) > 0.5f && hasChanged == 0)
		{
			pickRandomDirection();
			hasChanged = 1;
		}else if((Time.time % 1.0f) < 0.5f){
			hasChanged = 0;
		}
		
		// With randomDirection 1 and bounce 0.03, the target is 0.03 above the start in the upper
		// half of each second and 0.03 below it in the lower half.
		if ( (Time.time % 1.0f) > 0.5f )
		{
			gameObject.transform.localPosition = Vector3.Lerp( gameObject.transform.localPosition, new Vector3(startingPos.x, startingPos.y + (bounce * randomDirection), startingPos.z), speed * Time.deltaTime );
		}
		else
		{
			gameObject.transform.localPosition = Vector3.Lerp( gameObject.transform.localPosition, new Vector3(startingPos.x, startingPos.y - (bounce * randomDirection), startingPos.z), speed * Time.deltaTime );
		}
	}
	
	/// <summary>
	/// Rails the assemble.
	/// </summary>
	public void railAssemble()
	{
		randomDirection = 2;
		gameObject.transform.localPosition = startingPos;
	}
	
	/// <summary>
	/// Picks the random direction.
	/// </summary>
	private void pickRandomDirection()
	{
		if (Random.value > 0.5f)
		{
			randomDirection = -1;
		}else{
			randomDirection = 1;
		}
	}
}
