/*
 * Records an event when any collider enters; a non-repeatable recorder then destroys its game
 * object.
 */
using UnityEngine;

public class LumosEventRecorder : MonoBehaviour {

	public string Category = "Misc";
	public string EventToRecord;
	public bool repeatable;
	void OnTriggerEnter(Collider other)
	{
		LumosAnalytics.RecordEvent(Category,EventToRecord,repeatable);
		if(!repeatable){Destroy(gameObject);}
	}
	
}
