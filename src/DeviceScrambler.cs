using UnityEngine;

[RequireComponent(typeof(Collider))]
public class DeviceScrambler : MonoBehaviour 
{
	void Start () {
		// The scrambler works only as a trigger zone, so its collider is forced into trigger mode.
		if(!collider.isTrigger)
			collider.isTrigger = true;
	}

	void OnTriggerEnter(Collider other) 
	{
		if(other.tag == "Player")
		{
			ShootControl shooter = other.GetComponentInChildren<ShootControl>();
			
			if(shooter)
			{
				RaycastHit hit;
				// Aimed from the player toward the zone centre; the hit normal becomes the
				// direction the loaded colour is thrown. A miss, as from a player whose centre is
				// already inside the zone, throws it from the zone centre toward the player.
				if(!Physics.Raycast(other.transform.position, (transform.position - other.transform.position), out hit))
					hit.normal = (other.transform.position - transform.position).normalized;
				shooter.ReleaseColour(hit.normal);

				// Absorbing stays blocked until the player leaves the zone.
				shooter.CanShoot = false;
			}
			
			other.GetComponent<FpsController>().CameraShake(0.05f, 0.2f);
		}
	}
		
		void OnTriggerExit(Collider other) 
	{
		if(other.tag == "Player")
		{
			ShootControl shooter = other.GetComponentInChildren<ShootControl>();
			
			if(shooter)
			{
				shooter.CanShoot = true;
			}
		}
	}
}
