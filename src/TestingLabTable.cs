/*
 * Animates three stations on a table, each with a cell, a part paired with it, a scrambler and two
 * hatch pieces, all found in TableThings by index. Update first eases every part toward the up or
 * down pose that its state array selects. It then runs the sequence of any station whose refill or
 * close switch is set. Both sequences advance refillState through animationTimer, which also sets
 * when the next step may run; setting a switch starts a sequence and its last step clears the
 * switch.
 */
using UnityEngine;

public class TestingLabTable : MonoBehaviour 
{
	public GameObject[] TableThings;
	public GameObject glassReplacement;
	private GameObject newGlass;
	private Vector3 glassPos;
	public int[] scramblerStates = {1, 1, 1}; // 0 == down.       1 == up.
	public int[] hatchStates = {1, 1, 1}; // 0 == close(down).  1 == open(up)
	public int[] cellStates = {1, 1, 1}; // 0 == outomatically close.  1 == stay up.
	/// <summary>
	/// Current step of each station's sequence; 0 is idle, and the last step resets it to 0.
	/// </summary>
	public int[] refillState = {0, 0, 0};
	public bool[] refillSwitch = {false, false, false};
	public bool[] closeSwitch = {false, false, false};
	float deviceMoveSpeed = 4;
	/// <summary>
	/// Hatch poses shared by all stations: [0] and [1] are the open pose, read from the first
	/// station's pieces, and [2] and [3] the closed pose, read from the second's.
	/// </summary>
	Quaternion[] startingRotate = new Quaternion[4];
	float[] refillTimer = new float[3];

	void Start () 
	{
		startingRotate[0] = TableThings[9].transform.localRotation;
		startingRotate[1] = TableThings[10].transform.localRotation;
		startingRotate[2] = TableThings[11].transform.localRotation;
		startingRotate[3] = TableThings[12].transform.localRotation;

		// The first station therefore starts closed and swings open, since hatchStates starts at
		// 1.
		TableThings[9].transform.localRotation = startingRotate[2];
		TableThings[10].transform.localRotation = startingRotate[3];
		
		glassPos = transform.FindChild("Test Table Glass-Backing001").localPosition;
	}

	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Alpha1))
			replaceGlass();

		for(int i = 0; i < 3; i ++)
		{
			if(scramblerStates[i] == 1) 
			moveScrambler(1,i);
			else moveScrambler(0,i);
			
			if(hatchStates[i] == 1)
			moveHatch(1,i);
			else moveHatch(0,i);
			
			if(cellStates[i] == 1)
			moveCell(1,i);
			else moveCell(0,i);
		}

		for(int i = 0; i < 3; i++)
		{ 
			if(refillSwitch[i] == true) 
				refill(i);
			if(closeSwitch[i] == true) //if both false, then just sits their entire time, waiting for switch to be flicked
				close(i);
		}
	}

	void moveHatch(int direction, int ID) {
		int obj1 = 0;
		int obj2 = 0;
		
		switch(ID) {
		case 0:
			obj1 = 9;
			obj2 = 10;
			break;
		case 1:
			obj1 = 11;
			obj2 = 12;
			break;
		case 2:
			obj1 = 13;
			obj2 = 14;
			break;
		default:
			break;
		}
		
		if(direction == 1) {	
			// Lerp by speed times frame time closes a fixed share of the gap each frame, about 7%
			// at 60 fps, so the hatch slows as it nears its pose.
			TableThings[obj1].transform.localRotation = Quaternion.Lerp(TableThings[obj1].transform.localRotation, startingRotate[0], deviceMoveSpeed * Time.deltaTime);
			TableThings[obj2].transform.localRotation = Quaternion.Lerp(TableThings[obj2].transform.localRotation, startingRotate[1], deviceMoveSpeed * Time.deltaTime);
		}
		else {
			TableThings[obj1].transform.localRotation = Quaternion.Lerp(TableThings[obj1].transform.localRotation, startingRotate[2], deviceMoveSpeed * Time.deltaTime);
			TableThings[obj2].transform.localRotation = Quaternion.Lerp(TableThings[obj2].transform.localRotation, startingRotate[3], deviceMoveSpeed * Time.deltaTime);
		}
	}
	
	/// <summary>
	/// The scrambler is TableThings[ID + 6], and only its local y changes.
	/// </summary>
	void moveScrambler(int direction, int ID) {
		if(direction == 1) {
			TableThings[ID + 6].transform.localPosition = Vector3.Lerp(TableThings[ID + 6].transform.localPosition, 
			                                                           new Vector3(TableThings[ID + 6].transform.localPosition.x, 0.9266789f,TableThings[ID + 6].transform.localPosition.z), 
			                                                           deviceMoveSpeed * Time.deltaTime);
		}
		else {
			TableThings[ID + 6].transform.localPosition = Vector3.Lerp(TableThings[ID + 6].transform.localPosition, 
			                                                           new Vector3(TableThings[ID + 6].transform.localPosition.x, 0.4538354f,TableThings[ID + 6].transform.localPosition.z), 
			                                                           deviceMoveSpeed * Time.deltaTime);
		}
	}
	
	/// <summary>
	/// MoveTowards moves cells at a constant 2 units/s and their partners at ID + 3 at 1 unit/s, so
	/// they land exactly on their heights.
	/// </summary>
	void moveCell(int direction, int ID) {
		if(direction == 1) {
			TableThings[ID].transform.localPosition = Vector3.MoveTowards(TableThings[ID].transform.localPosition, 
			                                                              new Vector3(TableThings[ID].transform.localPosition.x, 1.187395f,TableThings[ID].transform.localPosition.z), 
			                                                              (deviceMoveSpeed/2) * Time.deltaTime);
			TableThings[ID +  3].transform.localPosition = Vector3.MoveTowards(TableThings[ID +  3].transform.localPosition, 
			                                                                   new Vector3(TableThings[ID +  3].transform.localPosition.x, 0.9067909f,TableThings[ID +  3].transform.localPosition.z), 
			                                                                   (deviceMoveSpeed/4) * Time.deltaTime);
		}
		else {
			TableThings[ID].transform.localPosition = Vector3.MoveTowards(TableThings[ID].transform.localPosition, 
			                                                              new Vector3(TableThings[ID].transform.localPosition.x, 0.6434786f,TableThings[ID].transform.localPosition.z), 
			                                                              (deviceMoveSpeed/2) * Time.deltaTime);
			TableThings[ID +  3].transform.localPosition = Vector3.MoveTowards(TableThings[ID +  3].transform.localPosition, 
			                                                                   new Vector3(TableThings[ID +  3].transform.localPosition.x, 0.6434786f,TableThings[ID +  3].transform.localPosition.z), 
			                                                                   (deviceMoveSpeed/4) * Time.deltaTime);
		}
	}

	

	/// <summary>
	/// Step 0 raises the scrambler at once. Later steps open the hatch if the cell is up, lower the
	/// cell, close the hatch, reopen it 2 s later, raise the cell, then lower the scrambler and
	/// clear the switch. Even a zero duration fails the next check's Time.time &gt; refillTimer in
	/// the same call, so at most one step runs per frame.
	/// </summary>
	void refill(int i) {
		if(refillState[i] == 0) {
			scramblerStates[i] = 1;
			animationTimer(i, 0.5f);
		}
		if(refillState[i] == 1 && Time.time > refillTimer[i]) {
			if(cellStates[i] == 1) {
				hatchStates[i] = 1;
				animationTimer(i, 0.5f);
			}
			else {
				animationTimer(i,0);
			}
		}
		if(refillState[i] == 2 && Time.time > refillTimer[i]) {
			cellStates[i] = 0;
			animationTimer(i, 0.5f);
		}
		if(refillState[i] == 3 && Time.time > refillTimer[i]) {
			hatchStates[i] = 0;
			animationTimer(i, 2f);
		}
		// Only the station being refilled gets its node type, once its hatch is closed and its
		// timer has expired.
		if(i == 0 && hatchStates[0] == 0 && Time.time > refillTimer[0]) {
			TableThings[0].GetComponent<MKNode>().state = MKNode.State.Smog;
		}
		if(i == 1 && hatchStates[1] == 0 && Time.time > refillTimer[1]) {
			TableThings[1].GetComponent<MKNode>().state = MKNode.State.Sticky;
		}
		if(i == 2 && hatchStates[2] == 0 && Time.time > refillTimer[2]) {
			TableThings[2].GetComponent<MKNode>().state = MKNode.State.Shockwave;
		}
		// Step 4 runs after the node checks above, so the node is set in the frame the hatch
		// reopens; in the reverse order the hatch would already read open.
		if(refillState[i] == 4 && Time.time > refillTimer[i]) {
			hatchStates[i] = 1;
			animationTimer(i, 0.5f);
		}
		if(refillState[i] == 5 && Time.time > refillTimer[i]) {
			cellStates[i] = 1;
			animationTimer(i, 1f);
		}
		if(refillState[i] == 6 && Time.time > refillTimer[i]) {
			scramblerStates[i] =0;
			refillSwitch[i] = false;
			refillState[i] = 0;
		}
	}

	/// <summary>
	/// Like refill, but it does not raise the scrambler: it opens the hatch if the cell is up,
	/// lowers the cell, closes the hatch if it is open, then lowers the scrambler, leaving the cell
	/// down and the hatch shut.
	/// </summary>
	void close(int i) {
		if(refillState[i] == 0) {
			animationTimer(i,0);
		}
		if(refillState[i] == 1 && Time.time > refillTimer[i]) {
			if(cellStates[i] == 1) {
				hatchStates[i] = 1;
				animationTimer(i, 0.5f);
			}
			else {
				animationTimer(i,0);
			}
		}
		if(refillState[i] == 2 && Time.time > refillTimer[i]) {
			cellStates[i] = 0;
			animationTimer(i, 0.5f);
		}
		if(refillState[i] == 3 && Time.time > refillTimer[i]) {
			if(hatchStates[i] == 1) {
				hatchStates[i] = 0;
				animationTimer(i, 2f);
			}
			else {
				animationTimer(i,0);
			}
		}
		if(refillState[i] == 4 && Time.time > refillTimer[i]) {
			scramblerStates[i] = 0;
			closeSwitch[i] = false;
			refillState[i] = 0;
		}
	}
	
	/// <summary>
	/// For example, a call at 10 s with 2 lets the next step run after 12 s.
	/// </summary>
	void animationTimer(int i, float duration) {
		refillTimer[i] = Time.time + duration;
		refillState[i] ++;
	}
	/// <summary>
	/// Each call adds another copy under this object; earlier copies stay.
	/// </summary>
	public void replaceGlass() 
	{
		newGlass = Instantiate(glassReplacement) as GameObject;
		newGlass.transform.parent = transform;
		newGlass.transform.localPosition = glassPos;
	}
}
