using UnityEngine;

public class BarrierOnOff : MonoBehaviour {

	private Trigger triggerComponent; //The the trigger condition that activates Door
	public bool Reversed; //If you need to do the oppposite of what it says for some reason
	public bool isParent; //If you want to a parent made of many slided parts
	private GameObject[] childrenBarrier; //List for how many children parent has
	
	
	// Use this for initialization
	void Start () {
		
		triggerComponent = GetComponent<Trigger>();
		// Children are only collected when isParent is set; otherwise the array stays empty.
		childrenBarrier = new GameObject[transform.childCount];
		
		if(isParent == true)
		{
		
		for(int i = 0; i < transform.childCount; i++)
		{
			
			childrenBarrier[i] = transform.GetChild(i).gameObject;
			
		}
		
		}	
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(isParent == false)
		{
		//Checks to see when the barriers are disabled and enabled
		GetComponent<MeshRenderer>().enabled = (triggerComponent.State ^ !Reversed);
		GetComponent<Collider>().enabled = (triggerComponent.State ^ !Reversed);
		
		}
		else
		{
			
			for( int i = 0; i < childrenBarrier.Length; i++)
			{
				
				childrenBarrier[i].GetComponent<MeshRenderer>().enabled = (triggerComponent.State ^ !Reversed);
				childrenBarrier[i].GetComponent<Collider>().enabled = (triggerComponent.State ^ !Reversed);
				
			}
			
		}
		
	}
}
