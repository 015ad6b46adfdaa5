/*
 * Keeps a health value that regenerates by one point per second, capped at maxHealth. Damage
 * subtracts from it, shakes the camera, emits a particle, and plays a zap at most once per
 * zapPlayInterval. When health reaches zero, LateUpdate reloads the current scene.
 */
using UnityEngine;

[AddComponentMenu("Scripts-Player/Player Health")]
public class PlayerHealth : MonoBehaviour {
	
	public float maxHealth, zapPlayInterval = .1f;
	
	public ParticleSystem ps;
	
	public AudioClip zapSound;

	float Health = 3f, zapPlayed;

	FpsController ctlr;
	
	void Awake () 
	{
		// Store components
		
		ctlr = GetComponent<FpsController>(); 

		// Load Audio Clip
		
		zapSound = Resources.Load("Audio/Sounds/Objects/Plasma/Obj_Plasma_ZappingPlayer", typeof(AudioClip)) as AudioClip;

	}
	

	void LateUpdate () 
	{
		if(Health <= 0)								// Death
		{	
			Application.LoadLevel(Application.loadedLevel);				
		}
		
		else
		{
			Health = Mathf.Clamp(Health += Time.deltaTime, 0f, maxHealth);
		}
	}
		
	public void Damage (float amount)
	{
		ctlr.CameraShake(.1f, Time.deltaTime); 

		ps.Emit(1);
		
		Health -= amount;

		if (Time.time > zapPlayed + zapPlayInterval) {
			zapPlayed = Time.time;
			audio.PlayOneShot (zapSound);
		}

	}
}
