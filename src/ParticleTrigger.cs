/*
 * Turns particle emission on while the sibling Trigger's State is true and off while it is false,
 * or the reverse when reversed is set; with isParent it drives each child's system instead of its
 * own.
 */
using UnityEngine;

public class ParticleTrigger : MonoBehaviour {
	
	Trigger trigger;
	public bool isParent;
	GameObject[] childSystems;
	public bool reversed;
	
	// Use this for initialization
	void Start () {
		trigger = GetComponent<Trigger>();
		if (isParent){
			// Children are gathered only once here, so any added later are not driven.
			childSystems = new GameObject[transform.childCount];
			for (int i = 0;i < childSystems.Length;i++){
				childSystems[i] = transform.GetChild(i).gameObject;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if ((trigger.State && !reversed) || (!trigger.State && reversed)){
			if (!isParent){
				particleSystem.enableEmission = true;
			}
			else{
				foreach (GameObject child in childSystems){
					child.particleSystem.enableEmission = true;
				}
			}
		}
		else if ((trigger.State && reversed) || (!trigger.State && !reversed)){
			if (!isParent){
				particleSystem.enableEmission = false;
			}
			else{
				foreach (GameObject child in childSystems){
					child.particleSystem.enableEmission = false;
				}
			}
		}
	}
}
