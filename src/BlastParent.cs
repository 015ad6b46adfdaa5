/*
 * Opens or closes every child BlastDoorsAnim together, based on the Trigger on the same object. A
 * door is wanted open while the trigger's State differs from reversed. onOff ensures doorState is
 * written only on the frame that state flips.
 */
using UnityEngine;

public class BlastParent : MonoBehaviour {

	
	private BlastDoorsAnim[] blastChildren;
	
bool onOff;
	
	private Trigger trigger;
	
	public bool reversed;

	// Use this for initialization
	void Start () {
	
		
		// Starting onOff at the opposite of reversed makes a false State on the first frame close
		// the doors at once. Each child must carry a BlastDoorsAnim.
		if(reversed == true)
		onOff = false;
		else
		onOff = true;
		
		trigger = GetComponent<Trigger>();	
		blastChildren = new BlastDoorsAnim[transform.childCount];
		
		for( int i = 0; i < blastChildren.Length; i++)
		{
			blastChildren[i] = transform.GetChild(i).gameObject.GetComponent<BlastDoorsAnim>();
		}
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if((( trigger.State))  && reversed == false || (!( trigger.State) && reversed == true))
				{
			
			if(onOff == false){
				
				foreach(BlastDoorsAnim b in blastChildren)
				{
					b.doorState = true;
				}
				
				onOff = true; // Makes it run only once
					}
			
			}
		
		else if(!(trigger.State) && reversed == false || (trigger.State && reversed == true))
		{
				
				if(onOff == true){
				
				foreach(BlastDoorsAnim b in blastChildren)
				{
					b.doorState = false;
				}
				
				onOff = false; // Makes it run only once
					}
			
		}
		
		
	}
}
