/*
 * Laser barrier whose collider and particle emission follow the Trigger on the same object; the
 * player or an MK-layer object entering it calls Checkpoint.Load.
 */
using UnityEngine;

public class LaserScreen : MonoBehaviour
{
    Trigger triggerComponent;
    public bool Reversed;
    public Transform[] lasers;

    // Use this for initialization
    void Start()
    {
        triggerComponent = GetComponent<Trigger>();
    }

	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player" || other.gameObject.layer == LayerMask.NameToLayer("MK"))
		{
			Checkpoint.Load();
		}
	}
	
    // Update is called once per frame
    void Update()
    {
        // With Reversed false this is !State, so the lasers run while the trigger is off; with
        // Reversed true it equals State.
        collider.enabled = triggerComponent.State ^ !Reversed;
        foreach(Transform laser in lasers)
        {
            laser.gameObject.particleSystem.enableEmission = triggerComponent.State ^ !Reversed;
        }
    }
}
