/*
 * Drives the player camera's colour gun and its object grabbing. While Time.timeScale is above
 * zero, Update runs ColourShoot on frames where any key is held and ObjectInteract on every frame.
 * ColourShoot moves colours between the gun node colourWeapon and MKNodes hit by a forward ray,
 * and spawns colourSplat projectiles when a colour has nowhere else to go. ObjectInteract calls
 * Triggers or grabs movable nodes by spring-jointing them to the kinematic anchor hPos; the scroll
 * wheel moves that anchor, and HeldObjectRelease undoes the grab. A Colour above MKNode.State.None
 * means loaded.
 */
using UnityEngine;

[RequireComponent (typeof(Camera))]
[AddComponentMenu("Scripts-Player/Shoot Control")]
public class ShootControl : MonoBehaviour
{
	/// <summary>
	/// The gun's loaded colour is this node's Colour. Awake uses it, so it must be assigned in the
	/// inspector.
	/// </summary>
	public MKNode colourWeapon;
	public GameObject colourSplat;
	
	/// <summary>
	/// Only the Absorb branch checks this. DeviceScrambler clears it while the player is inside its
	/// zone and sets it again on exit.
	/// </summary>
	public bool CanShoot {get; set;}
	
	private Vector3 ejectPosition{ get{ return colourWeapon.transform.position + transform.forward * 2f; }}
	
	public float absorbRange 	= Mathf.Infinity;
	public float shootRange 	= Mathf.Infinity;
	public float grabRange 		= 6;
	public float grabThrowStrength = 10;
	public float grabScrollSpeed = 1;

	private GameObject crosshairHUD;
	private GameObject grabHUD;
	private GameObject triggerHUD;

	public HandAnimator hand;
	
	private GameObject  heldObject;

	private Transform 	hPos;
	
	/// <summary>
	/// Start shortens each range by the camera's local z offset; for example, grabRange 6 with a
	/// local z of 0.5 gives 5.5.
	/// </summary>
	private float _aRange;		//absorb		Range	With	Z	Correction
	private float _sRange;		//shoot			Range	With	Z	Correction
	private float _gRange;		//grab to Move	Range	With	Z	Correction

	private bool grabbed = false;

	public ParticleSystem drainParticles;
	public ParticleSystem grabParticles;
	
	public ParticleSystem[] shootParticles;
	public ParticleSystem[] persistentGrabParticles;
	
	public PerlinPlasmaLine lineEmitter;

	public AudioClip shootSound, drainSound, drainFailSound, EjectSound, GrabSound;

	public AudioClip[] drainTypeSound = new AudioClip[3];

	void Awake()
	{
		// hPos is the point a held object springs toward. It is a child of the camera so it
		// follows the view, and its rigidbody is kinematic and fully frozen so the joint moves the
		// object, never the anchor.
		hPos = new GameObject("HolderHelper").transform;
		hPos.parent = transform;
		hPos.gameObject.AddComponent<Rigidbody>();
		hPos.rigidbody.mass = 1f;
		hPos.rigidbody.drag = 0;
		hPos.rigidbody.angularDrag = 0;
		hPos.rigidbody.useGravity = false;
		hPos.rigidbody.isKinematic = true;
		hPos.rigidbody.interpolation = RigidbodyInterpolation.None;
		hPos.rigidbody.constraints = RigidbodyConstraints.FreezeAll;

		colourWeapon.Gun = true;

		lineEmitter.Init(transform);
	}
	
	void Start()
	{
		_aRange = absorbRange - transform.localPosition.z;
		_gRange = grabRange - transform.localPosition.z;
		_sRange = shootRange - transform.localPosition.z;

		CanShoot = true;
		
		if(colourSplat == null)
		{
			this.Log("Shoot script needs a projectile assigned");
			if( Application.isEditor )
				Debug.LogWarning("Shoot script needs a projectile assigned");
		}
		crosshairHUD 	= HUDControl.GetHUD("crosshair");
		grabHUD 		= HUDControl.GetHUD("grab");
		triggerHUD 		= HUDControl.GetHUD("trigger");

		triggerHUD.SetActive(false);
		grabHUD.SetActive(false);
	}
	
	void Update()
	{
		if(Time.timeScale > 0)
		{
			// ObjectInteract still runs on frames with no key held, because it also drives the HUD
			// prompts and tracks a held object.
			if(Input.anyKey)
			{
				hand.ResetIdle();
				ColourShoot();
			}
			ObjectInteract();
		}
	}
	
	void ColourShoot()
	{
		if(GameManager.GetKeyDown("Shoot"))
		{
			if(colourWeapon.Colour > (int)MKNode.State.None)
			{
				RaycastHit hit = GetRayHit(_sRange, Helper.LayermaskInverse("Player", "BarrierMK", "BarrierPlayer","Ignore Raycast", "Trigger"));
				
				if(hit.transform != null)
				{
					MKNode m = hit.transform.GetComponent<MKNode>();
					if(m != null && !m.isProjectile)
					{
					
//	---------------  Steal Power
						if(!m.unlimitedSource)
						{
							// For a node with limited colour, this swaps: any colour the node
							// already had is thrown out as a projectile half a unit off the
							// surface, the node takes the gun's colour, and the gun empties.
							// Non-sticky nodes are also freed from their joint.
							if(m.Colour > (int)MKNode.State.None){
								CreateProjectile(hit.point + hit.normal/2f, hit.normal, m.Colour);
							}
							m.Colour = colourWeapon.Colour;
							lineEmitter.RenderLine( colourWeapon.transform.position, hit.point - colourWeapon.transform.position, Time.time,
							                       colourWeapon.myColor);
							colourWeapon.Colour = (int)MKNode.State.None;

							if(m.state != MKNode.State.Sticky)
								m.BreakJoint();
						}
						else if(colourWeapon.Colour == m.Colour || m.Colour == (int)MKNode.State.None)
						{
							// An unlimited source only accepts a matching colour or an empty slot,
							// and each deposit raises unlimitedLimiter. If the source holds
							// another colour, neither branch runs, so the gun keeps its colour
							// while the animation and sound below still play.
							m.unlimitedLimiter++;
							lineEmitter.RenderLine( colourWeapon.transform.position, hit.point - colourWeapon.transform.position, Time.time, 
							                       colourWeapon.myColor);
							if(m.Colour == (int)MKNode.State.None)
								m.Colour = colourWeapon.Colour;
							colourWeapon.Colour = (int)MKNode.State.None;
						}
					}
					else
					{
						// Surfaces that are not usable nodes get a projectile half a unit off the
						// hit. Its velocity is the unit normal, so it moves at a speed of 1.
						CreateProjectile(hit.point + hit.normal * 0.5f, hit.normal, colourWeapon.Colour);
						lineEmitter.RenderLine( colourWeapon.transform.position, hit.point+ hit.normal*0.5f - colourWeapon.transform.position,
						                       Time.time, colourWeapon.myColor);
						colourWeapon.Colour = (int)MKNode.State.None;
					}
					
					hand.PlayAnimation(HandAnimator.Clips.Shoot);
					
					if(shootParticles.Length != 0)
					{
						shootParticles[0].Emit(10);
						foreach(ParticleSystem particle in shootParticles)
						{
							particle.Emit(1);
						}
					}
					audio.PlayOneShot(shootSound);
				}
			}
		}
		else if(GameManager.GetKeyDown("Absorb") && CanShoot)
		{
			RaycastHit hit = GetRayHit(_aRange, Helper.LayermaskInverse("Ignore Raycast", "Player", "BarrierMK","BarrierPlayer","BarrierGlass", "Trigger"));

			if(hit.transform != null)
			{
				MKNode m = hit.transform.GetComponent<MKNode>();
				if(m != null && m.Colour > (int)MKNode.State.None)
				{
					if(m.state == MKNode.State.Sticky)
						m.BreakJoint();

					// The drained colour is saved before the node is emptied, because the sound
					// index below needs it.
					int drained = m.Colour;
					RaycastHit l;
					// If geometry blocks the line from the hit back to the camera, the colour
					// cannot reach the gun. A non-projectile node's colour is spawned as a
					// projectile at the blocking point instead, and the gun is unchanged; a
					// blocked projectile node is left alone.
					if (Physics.Linecast(hit.point, transform.position, out l, Helper.LayermaskInverse("Player", "BarrierMK", "BarrierPlayer", "MK", "Trigger", "Ignore Raycast")))
					{
						//make glove projectile
						if(!m.isProjectile)
						{
							CreateProjectile(l.point + l.normal/2f, l.normal, m.Colour);

							if(!m.unlimitedSource)
								m.Colour = (int)MKNode.State.None;
							else
							{

								// Each drain of an unlimited source lowers unlimitedLimiter and
								// empties the source at zero or below. For example, a limiter of 1
								// allows one drain, after which Colour becomes None.
								m.unlimitedLimiter--;
								
								if(m.unlimitedLimiter <= 0)
									m.Colour = (int)MKNode.State.None;
							}
						}
						
					}
					else
					{
						// Any colour already loaded is thrown forward from the gun before the
						// drained colour replaces it.
						if(colourWeapon.Colour > (int)MKNode.State.None) 
						{
							CreateProjectile(colourWeapon.transform.position, transform.forward, colourWeapon.Colour);
						}
						colourWeapon.Colour = m.Colour;

						if(m.isProjectile){
							Destroy(m.gameObject);
						}
						else if(!m.unlimitedSource)
						{
							m.Colour = (int)MKNode.State.None;
						}
						else
						{
							m.unlimitedLimiter--;
							
							if(m.unlimitedLimiter <= 0)
								m.Colour = (int)MKNode.State.None;
						}
					}

					audio.PlayOneShot(drainSound);
					// Indexed by the drained colour minus one, so drainTypeSound needs an entry for
					// every colour above None.
					audio.PlayOneShot(drainTypeSound[drained - 1]);


					hand.PlayAnimation(HandAnimator.Clips.Drain);

					if(drainParticles)
					{
						drainParticles.Emit(10);
					}

					// The drain line runs from the hit point to 99% of the way to the gun.
					lineEmitter.RenderLine( hit.point, ( colourWeapon.transform.position - hit.point)*0.99f,
					                       Time.time, colourWeapon.myColor);
				}
				else
				{
					hand.PlayAnimation(HandAnimator.Clips.DrainFail);
				}
			}
			else
			{
				hand.PlayAnimation(HandAnimator.Clips.DrainFail);
			}
		}

		if(crosshairHUD.renderer.material.color != colourWeapon.myColor)
		{
			crosshairHUD.renderer.material.color = colourWeapon.myColor;
		}
	}

	void ObjectInteract()
	{
		RaycastHit hit = GetRayHit(_gRange, Helper.LayermaskInverse("BarrierMK", "BarrierScrambler","Player", "Ignore Raycast", "Projectile"));

		if(heldObject == null)
		{
			// Interaction is allowed only while the parent FpsController's xyRotation.y is below
			// 65; otherwise both prompts are hidden.
			if(transform.parent.GetComponent<FpsController>().xyRotation.y < 65f)
			{
				if(hit.transform != null)
				{
					MKNode m = hit.transform.GetComponent<MKNode>();
					Trigger t = hit.transform.GetComponent<Trigger>();
					// A Trigger wins over an MKNode on the same object. Only Button triggers show
					// the prompt, but every trigger type is called on the interact key.
					if(t != null)
					{
						if(t.type == Trigger.TriggerType.Button)
						{
							triggerHUD.SetActive(true);
							grabHUD.SetActive(false);
						}
						
						if(GameManager.GetKeyDown("Grab/Release/Interact"))
						{
							Logger.Add(t.gameObject.name);
							t.CallTrigger();
						}
					}
					else if(m != null)
					{
						if(m.canMove && m.rigidbody != null)
						{
							if(m.state != MKNode.State.Smog || m.isProp) //if it is not in smog state or is a prop
							{
								grabHUD.SetActive(true);
								triggerHUD.SetActive(false);
								
								if(GameManager.GetKeyDown("Grab/Release/Interact"))
								{
									m.BreakJoint();
									
									// The anchor starts at the object's own position, so the
									// object is held where it was grabbed. Drag 20 and zeroed
									// velocities let the spring (30, with zero min and max
									// distance) settle it on the anchor. A force or torque above
									// 100 breaks the joint, and the check below then releases the
									// object.
									hPos.position = hit.transform.position;
									heldObject = hit.transform.gameObject;
									heldObject.layer = LayerMask.NameToLayer("MKGrabbed");
									heldObject.rigidbody.angularDrag = 5f;
									heldObject.rigidbody.drag = 20;
									heldObject.rigidbody.velocity = Vector3.zero;
									heldObject.rigidbody.angularVelocity = Vector3.zero;

									heldObject.rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
									
									SpringJoint joint = heldObject.AddComponent<SpringJoint>();
									joint.anchor = Vector3.zero;
									joint.spring = 30;
									joint.damper = 0.05f;
									joint.minDistance = 0;
									joint.maxDistance = 0;
									
									joint.breakForce = 100;
									joint.breakTorque = 100;
									joint.connectedBody = hPos.rigidbody;
									grabbed = true;

									hand.PlayAnimation(HandAnimator.Clips.Grab);
									grabParticles.Emit(1);
									

									// The first persistent grab particle system is moved onto the
									// held object and parented to it, so the array needs at least
									// one entry.
									persistentGrabParticles[0].transform.position = heldObject.transform.position;
									persistentGrabParticles[0].transform.parent = heldObject.transform;
									foreach(ParticleSystem particle in persistentGrabParticles)
									{
										particle.enableEmission = true;
									}

									audio.PlayOneShot(GrabSound);
								}
							}
						}
					}
					else
					{
						grabHUD.SetActive(false);
						triggerHUD.SetActive(false);
					}
				}
				else
				{
					grabHUD.SetActive(false);
					triggerHUD.SetActive(false);
				}
		}
		else{
					grabHUD.SetActive(false);
					triggerHUD.SetActive(false);
				}
			
		}
		else if(GameManager.GetKeyDown("Grab/Release/Interact"))
		{
			HeldObjectRelease();
			return;
		}
		
		
		
		if(heldObject != null)
		{
			// If grabbed is true but the joint is gone, the joint broke under load, so the object
			// is released.
			if(heldObject.GetComponent<SpringJoint>() == null && grabbed == true)
			{
				HeldObjectRelease();
				return;
			}
			
			if(GameManager.GetKeyDown("Throw"))
			{
				// Throw speed grows with distance: an object 3 units ahead with strength 10 leaves
				// at 30 units per second.
				Vector3 direction = (heldObject.transform.position - transform.position) * grabThrowStrength;
				HeldObjectRelease(direction);
			}
			else if (Physics.Linecast(transform.position, heldObject.transform.position, Helper.Layermask("BarrierPlayer", "Default")))
			{
				//if between barriers
				HeldObjectRelease();
			}
			else if( Vector3.Distance(heldObject.transform.position, transform.position) > _gRange+1.5f){
				// The object is dropped once it is more than 1.5 units past the grab range, for
				// example beyond 7 with a range of 5.5.
				HeldObjectRelease();
			}
			
			float scrollWheel;
			// Scrolling moves hPos along the camera-to-hPos line by the scroll value times its
			// distance; from 4 units away, 0.1 gives 4.4 and -0.1 gives 3.6. Positive values apply
			// only while hPos is nearer than the grab range, and negative values only while it is
			// farther than 2.
			if((scrollWheel = Input.GetAxis ("Mouse ScrollWheel")) != 0.0f)
			{
				if(scrollWheel > 0){//towards
					if(Vector3.Distance(hPos.position, transform.position) < _gRange)
					{
						hPos.position -= (transform.position - hPos.position) * scrollWheel;
					}
				}
				else{//away
					if(Vector3.Distance(hPos.position, transform.position) > 2f){
						hPos.position -= (transform.position - hPos.position) * scrollWheel;
					}
				}
			}
		}
	}//grab close
	
	void HeldObjectRelease()
	{
		HeldObjectRelease(Vector3.zero);
	}
	
	void HeldObjectRelease(Vector3 velocity)
	{
		if(heldObject.GetComponent<SpringJoint>())
			Destroy(heldObject.GetComponent<SpringJoint>());
		
		MKNode m = heldObject.GetComponent<MKNode>();
		
		// if it was not in smog state, restore its physics
		if(m.state != MKNode.State.Smog || m.isProp){
			heldObject.rigidbody.useGravity = true;
			heldObject.rigidbody.angularDrag = 0.05f;
			heldObject.rigidbody.drag = 0.05f;
			heldObject.rigidbody.interpolation = RigidbodyInterpolation.None;
		}
		
		// restore its layer and apply the throw velocity
		if(m.state != MKNode.State.Smog || m.isProp)
		{
			heldObject.gameObject.layer = LayerMask.NameToLayer("MK");
			if( velocity != Vector3.zero)
				heldObject.rigidbody.velocity = velocity;
		}
		
		heldObject = null;
		grabbed = false;
		persistentGrabParticles[0].transform.parent = transform;
		foreach(ParticleSystem particle in persistentGrabParticles)
		{
			particle.enableEmission = false;
		}
	}
	
	void CreateProjectile(Vector3 position, Vector3 direction, int colour)
	{
		// The projectile spawns with the camera's rotation. VelocityChange adds the direction
		// straight to its velocity regardless of mass, so the prefab must carry a Rigidbody and an
		// MKNode.
		GameObject splat = (GameObject)Instantiate(colourSplat, position, transform.rotation);
		
		splat.rigidbody.AddForce( direction, ForceMode.VelocityChange);

		MKNode m = splat.GetComponent<MKNode>();
		m.isProjectile = true;
		m.Colour = colour;

		m.gameObject.layer = LayerMask.NameToLayer("Projectile");
	}
	
	public void ReleaseColour(Vector3 direction)
	{
			if(colourWeapon.Colour > (int)MKNode.State.None){
				CreateProjectile(colourWeapon.transform.position, direction, colourWeapon.Colour);
				colourWeapon.Colour = (int)MKNode.State.None;
				
			}
	}
	
	private RaycastHit GetRayHit(float range){
		return GetRayHit(range, -1);
	}
	
	/// <summary>
	/// A layerMask of -1 hits every layer.
	/// With no hit the returned transform is null.
	/// </summary>
	private RaycastHit GetRayHit(float range, int layerMask){
		RaycastHit hit;
		Physics.Raycast(transform.position, transform.forward, out hit, range, layerMask);
		
		return hit;
	}
}
