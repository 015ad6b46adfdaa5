using UnityEngine;

/// <summary>
/// Opens and closes the two parts of a blast door one after the other.
/// </summary>
public class BlastDoorsAnim : MonoBehaviour 
{
	//declaring the door states ( closed = false ) 
	public bool doorState; 

	/// <summary>
	/// doors[1] is a child of doors[0], so it rides along and its local position is relative to
	/// that door.
	/// </summary>
	GameObject[] doors = new GameObject[2];

	float[] delay = new float[2];
	bool[] delayed = new bool[2];
	/// <summary>
	/// In local units per second.
	/// </summary>
	float speed = 8.0f;
	float delayTime = 0.5f;

	Vector3[] startingPos;
	Vector3[] destination;

	private void Start()
	{
		//grabbing the doors for the blast door object as well as assigning 
		//a destination thats localized to the parent for placement flexibility 
		doors[0] = transform.GetChild(0).gameObject;
		doors[1] = doors[0].transform.GetChild(0).gameObject;

		// The open positions come from the scene at Start. The closed ones are fixed values, so
		// moving the doors in the editor changes only where they open to.
		destination = new Vector3[]{ doors[0].transform.localPosition, 
									  doors[1].transform.localPosition }; 

		//statically assigning the positions for the doors to their closed position 
		startingPos = new Vector3[]{new Vector3( 8.65675E-08f, -7.500691E-08f, 1.660668f ),
			                                 new Vector3( -7.869922E-08f, -8.941996E-08f, 1.979775f ) };
		
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		// Opening moves doors[0] first and doors[1] after delayTime. Closing runs in the reverse
		// order. MoveTowards lands exactly on the target, and Unity's Vector3 == allows a tiny
		// tolerance, so the arrival checks succeed.
		if ( doorState == true ) 
		{
			//moves the object closer to its destination based on speed and time
			doors[0].transform.localPosition = Vector3.MoveTowards( doors[0].transform.localPosition, 
			                                                          destination[0], speed * Time.deltaTime );

			//if the object is in line with its destination then activate 
			if ( doors[0].transform.localPosition == destination[0] ) 
			{
			   // The delay is armed once per move, 0.5 s after the first door arrives.
			   if ( delayed[1] == false )
				{					
					delayed[1] = true;
					delay[1] = Time.time + delayTime;
				}

				//after thay delay has passed
				if ( Time.time > delay[1] ) 
				{
					//move the second door until it reaches its destination
					doors[1].transform.localPosition = Vector3.MoveTowards( doors[1].transform.localPosition, 
					                                                          destination[1], speed * Time.deltaTime );
				}

				//second door has arrived, reset the delay
				if ( doors[1].transform.localPosition == destination[1] )
				{
					// Clearing the flag lets the next opening arm a fresh delay.
					delayed[1] = false;
				}
			}
		
		//otherwise if its open
		}else {

			//close the door
			doors[1].transform.localPosition = Vector3.MoveTowards( doors[1].transform.localPosition, 
			                                                                startingPos[1], speed * Time.deltaTime );
			
			//if door is in its closed position 
			if ( doors[1].transform.localPosition == startingPos[1] )
			{
				// Same delay gate for the closing order.
				if ( delayed[0] == false )
				{					
					delayed[0] = true;
					delay[0] = Time.time + delayTime;
				}
				
				//after the delay has passed move the door 
				if ( Time.time > delay[0] ) 
				{
					doors[0].transform.localPosition = Vector3.MoveTowards( doors[0].transform.localPosition, 
					                                                                startingPos[0], speed * Time.deltaTime );
				}				
				
				if ( doors[0].transform.localPosition == startingPos[0] )
				{
					delayed[0] = false;
				}

			} 
		}
	}	
}
