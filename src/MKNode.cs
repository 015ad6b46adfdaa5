using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource), typeof(Renderer))]
[AddComponentMenu("Scripts-Player/MonoKrome (MK Node)")]
public class MKNode : MonoBehaviour
{
	public Color shockwave = Color.cyan;
	public float shkwaveInterval = 10.0f;
	public float shkwaveBlastDelay = 3f;
	public float shkwaveStrength = 15.0f;
	public float shkwaveMaxDist = 5f;
	private float shkwaveTimer;
	/// <summary>
	/// The curve runs from 1 at distance 0 to 0 at shkwaveMaxDist. It is sampled with distance
	/// divided by shkwaveMaxDist, so the input stays in 0..1 for anything closer than the max
	/// distance.
	/// </summary>
	public AnimationCurve shkwaveMagnitude = new AnimationCurve(new Keyframe(0f, 1f, 0f, 0f), new Keyframe(1f, 0f, -Mathf.PI, 0f));

	private AudioClip[] shockwaveSounds = new AudioClip[2];
	//Sound attempt
	private float shockWaveEffectTimer;
	private bool startShock;

	public Color sticky = Color.magenta;
	private Rigidbody stickyJoint;
	private AudioClip stickySound;

	public Color smog = Color.yellow;
	public float smogDrag = 5;
	private AudioClip[] smogSound = new AudioClip[3];
	private const float playerForceMultiplier = 4f;

	private bool isGun;
	public bool unlimitedSource;
	public int unlimitedLimiter = 5;
	public bool canMove = true;

	private bool isBlob;
	public bool isProp = true;

	public State state;

	private AudioClip[] collisionSounds = new AudioClip[3];
	public float collisionSoundThreshold = .5f;
	private float collisionLastPlayedThreshold = .3f;
	private float lastCollision = 0f;

	[SerializeField]
	private Vector3 shockCollisionPos = Vector3.zero;

	[SerializeField]
	private Vector3 shockCollisionSize = Vector3.zero;

	/// <summary>
	/// Are we a projectile?
	/// </summary>
	public bool isProjectile
	{
		get { return isBlob; }
		set { isBlob = value; }
	}

	//Ensures the audio components exist
	void OnDrawGizmos()
	{
		if(!GetComponent<AudioSource>())
		{
			gameObject.AddComponent<AudioSource>();
			gameObject.AddComponent<SoundControl>();
		}
	}

   	void OnDrawGizmosSelected()
	{
		if(shockCollisionSize != Vector3.zero)
		{
			Gizmos.color = Color.red;
			Vector3[] points = GetCollisionPoints();

			// Each corner is joined to the three corners that differ from it on one axis, which
			// gives the twelve box edges.
			Gizmos.DrawLine(points[0], points[1]);
			Gizmos.DrawLine(points[0], points[2]);
			Gizmos.DrawLine(points[0], points[3]);

			Gizmos.DrawLine(points[1], points[4]);
			Gizmos.DrawLine(points[1], points[6]);

			Gizmos.DrawLine(points[2], points[5]);
			Gizmos.DrawLine(points[2], points[6]);

			Gizmos.DrawLine(points[3], points[4]);
			Gizmos.DrawLine(points[3], points[5]);

			Gizmos.DrawLine(points[4], points[7]);
			Gizmos.DrawLine(points[5], points[7]);
			Gizmos.DrawLine(points[6], points[7]);
		}
	}

	private Vector3 GetPoint(Vector3 transformPoint)
	{
		return Helper.GetPoint(transform, transformPoint, shockCollisionPos);
	}

	public Vector3[] GetCollisionPoints()
	{
		if(shockCollisionSize != Vector3.zero)
		{
			// Each half-extent is doubled, so the box runs from shockCollisionPos to
			// shockCollisionPos plus twice the size. It is not centred on that position.
			Vector3 x = new Vector3(shockCollisionSize.x, 0, 0) * 2;
			Vector3 y = new Vector3(0, shockCollisionSize.y, 0) * 2;
			Vector3 z = new Vector3(0, 0, shockCollisionSize.z) * 2;

			// The order of these eight corners is the one the gizmo edges index. Reordering them
			// breaks the wireframe drawing.
			return new Vector3[]{	GetPoint(Vector3.zero),
						            GetPoint(x),
						            GetPoint(y),
						            GetPoint(z),
						            GetPoint(z + x),
						            GetPoint(z + y),
						            GetPoint(y + x),
						            GetPoint(y + z + x),	
						        };
		}
		// A zero size gives null. Shockwave iterates the result without checking, so any cube that
		// can reach Shockwave state needs a non-zero shockCollisionSize.
		return null;
	}

	void Awake()
	{
		//Set Material
		renderer.material.color = StateToColour(state);

		// The first cycle starts at the full interval plus the delay, so a cube created in
		// Shockwave state waits the whole cycle before its first buildup.
		shkwaveTimer = shkwaveInterval + shkwaveBlastDelay;

		shockwaveSounds[0] = Resources.Load("Audio/Sounds/Monokrome/MK Sounds/Mk_Sounds_CyanBuildup", typeof(AudioClip)) as AudioClip;		
		shockwaveSounds[1] = Resources.Load("Audio/Sounds/Monokrome/MK Sounds/Mk_Sounds_CyanShockwave", typeof(AudioClip)) as AudioClip;
		
		stickySound = Resources.Load("Audio/Sounds/Monokrome/MK Sounds/Mk_Sounds_Magenta", typeof(AudioClip)) as AudioClip;
		
		smogSound[0] = Resources.Load("Audio/Sounds/Monokrome/MK Sounds/Mk_Sounds_YellowActive", typeof(AudioClip)) as AudioClip;
		smogSound[2] = Resources.Load("Audio/Sounds/Monokrome/MK Sounds/Mk_Sounds_YellowDisperse", typeof(AudioClip)) as AudioClip;

		collisionSounds[0] = Resources.Load("Audio/Sounds/Monokrome/MK Cubes/Mk_Cube_CollisionWithSurface", typeof(AudioClip)) as AudioClip;
		collisionSounds[1] = Resources.Load("Audio/Sounds/Monokrome/MK Cubes/Mk_Cubes_CollisionWhileHolding", typeof(AudioClip)) as AudioClip;
		collisionSounds[2] = Resources.Load("Audio/Sounds/Monokrome/MK Cubes/Mk_Cubes_CollisionWithOtherCubes", typeof(AudioClip)) as AudioClip;

		// Runs once the clips are loaded. Passing None as the previous state means a cube that
		// starts as Smog plays the smog start clip. A cube that starts in any other state gets no
		// disperse sound.
		UpdateState(State.None);
	}

	void OnEnable()
	{
		ReferenceManager.AddRef("MK", gameObject);
	}
	
	void OnDisable()
	{
		ReferenceManager.RemoveRef("MK", gameObject);
	}
		
	void OnCollisionStay(Collision collision)
	{
		// A joint whose connected body was destroyed, such as the helper going away with its
		// parent, is removed here so that the sticky check below can create a fresh one.
		if(GetComponent<ConfigurableJoint>() && !GetComponent<ConfigurableJoint>().connectedBody)
		{
			Destroy(GetComponent<ConfigurableJoint>());
		}

		//If we're in sticky mode, if we're not already in a fixed joint already and the contact object isnt a bullet
		//tag check, changed so any area with collisions off of the magenta, ie doesnt prevent magenta locking when in a draggable area
		if(canMove && !isProp && state == State.Sticky && rigidbody && !GetComponent<SpringJoint>() && !GetComponent<ConfigurableJoint>() && 
			collision.gameObject.tag != "Bullet" && collision.gameObject.tag !="Player" && collision.gameObject.tag != "MK" && 
			Helper.LayerInLayer(LayerMask.NameToLayer("BarrierMK"), collision.gameObject.layer) &&
			collision.contacts.Length > 0)
		{
			CreateJoint(collision.contacts[0].point, collision.transform);

			if(GetComponent<MKAnimation>())
			{
				GetComponent<MKAnimation>().Play("MagentaAnimation");
			}
		}

		//if enough time passes
		if(Time.time > lastCollision + collisionLastPlayedThreshold && !isProjectile)
		{
			PlayCollisionSound(collision);
			lastCollision = Time.time;
		}
	}

	//play sound if collided
	void PlayCollisionSound(Collision collision)
	{
		if(collision.relativeVelocity.magnitude > collisionSoundThreshold)
		{	
			AudioClip soundToPlay = null;
			
			// While the cube is stuck, every contact uses the holding clip. When it is not stuck,
			// only untagged or MK-tagged objects make a sound.
			if(!GetComponent<ConfigurableJoint>())
			{
				switch(collision.gameObject.tag)
				{
					case "Untagged":
						soundToPlay = collisionSounds[0];
					break;
					
					case "MK":
						soundToPlay = collisionSounds[2];
					break;
				}
			}
			else
			{
				soundToPlay = collisionSounds[1];
			}
			
			if(soundToPlay != null)
			{
				// The volume scales from 0 at the threshold speed to 1 at four times that speed.
				// With the 0.5 default it is 0 at 0.5, 0.5 at 1.25 and full from 2 upward.
				audio.PlayOneShot(soundToPlay, Mathf.InverseLerp(collisionSoundThreshold, collisionSoundThreshold * 4, collision.relativeVelocity.magnitude));
			}
		}
	}

	//creates a joint and stuff
	void CreateJoint(Vector3 jointPos, Transform parent)
	{
		//creates new point of contact object
		Transform newT = new GameObject("JointHelper").transform;
		//Sets it to collision position
		newT.position = jointPos;
		// Parenting the helper to the touched object makes the kinematic anchor follow it, so the
		// cube stays stuck to moving surfaces.
		newT.parent = parent;
		//Add rigidbody, set to non reactive in reference to located object
		stickyJoint = newT.gameObject.AddComponent<Rigidbody>();
		stickyJoint.mass = .5f;
		stickyJoint.drag = 0;
		stickyJoint.angularDrag = 0;
		stickyJoint.useGravity = false;
		stickyJoint.isKinematic = true;
		stickyJoint.interpolation = RigidbodyInterpolation.Interpolate;
		stickyJoint.constraints = RigidbodyConstraints.FreezeAll;

		//Add configurable joint
		ConfigurableJoint cj = gameObject.AddComponent<ConfigurableJoint>();
		cj.projectionMode = JointProjectionMode.PositionAndRotation;
		cj.xMotion = ConfigurableJointMotion.Locked;
		cj.yMotion = ConfigurableJointMotion.Locked;
		cj.zMotion = ConfigurableJointMotion.Locked;
		cj.angularXMotion = ConfigurableJointMotion.Locked;
		cj.angularYMotion = ConfigurableJointMotion.Locked;
		cj.angularZMotion = ConfigurableJointMotion.Locked;
		cj.connectedBody = stickyJoint;
	}

	//Destroy the sticky joint
	public void BreakJoint()
	{
		if(GetComponent<ConfigurableJoint>())
		{
			Destroy(GetComponent<ConfigurableJoint>());
			// stickyJoint is only dereferenced when a ConfigurableJoint exists. A joint added by
			// other code without a helper would make this throw.
			Destroy(stickyJoint.gameObject);
		}
	}
	
	void LateUpdate()
	{
		//After update has run, stopping the spring physics from overriding the sound third person
		if(!unlimitedSource && !isProjectile && !isProp && !GetComponent<SpringJoint>())
		{
			if(state == State.Sticky)
			{
				//if we arent playing the sticky notice, play it
				if(!audio.isPlaying)
				{
					if(audio.clip != stickySound)
					{
						audio.clip = stickySound;
					}
					audio.Play();
				}
			}
			else if (state == State.Shockwave)
			{
				//if timer <= blast delay and timer is not below 0 and we havent started
				if(shkwaveTimer <= shkwaveBlastDelay && shkwaveTimer >= 0f && !startShock)
				{
					startShock = true;

					//pop out cool explosion effect
					Instantiate(PrefabManager.GetPrefabs("shockwave")[0], transform.position, Quaternion.identity);

					//Play in animation
					if(GetComponent<MKAnimation>())
					{
						GetComponent<MKAnimation>().Play("CyanAnimation");

						if(shockwaveSounds[0] != null)
						{
							audio.PlayOneShot(shockwaveSounds[0]);
						}
						else
						{
							Debug.LogWarning("shockwave sounds are null?");
						}
					}
				}
				else if (shkwaveTimer <= 0)
				{
					// Resetting before firing makes the next cycle run for shkwaveInterval plus
					// shkwaveBlastDelay seconds. With the defaults (10 and 3) the buildup starts
					// 10 s after a blast and the blast follows 3 s later, so blasts are 13 s
					// apart.
					shkwaveTimer = shkwaveInterval + shkwaveBlastDelay;
					startShock = false;
				
					//explode and pulse out
					Instantiate(PrefabManager.GetPrefabs("shockwave")[1], transform.position, Quaternion.identity);
					
					//Pulse out animation
					if(GetComponent<MKAnimation>())
					{
						GetComponent<MKAnimation>().Play("CyanPulse");
						
						if(shockwaveSounds[1] != null)
						{
							audio.PlayOneShot(shockwaveSounds[1]);
						}
					}
					
					Shockwave();
				}
				else
				{
					shkwaveTimer -= Time.deltaTime;
				}
			}
		}
	}

	//Shakes all shit
	void Shockwave()
	{
		Vector3[] pointsList = GetCollisionPoints();

		// This assumes at least one object is registered under "Player". Otherwise the indexer
		// fails and no push happens.
		Transform playerT = ((GameObject)ReferenceManager.GetRefs("Player")[0]).transform;
		
		Vector3 playerPosition = playerT.position;
		List<GameObject> mKObjects = new List<GameObject>();

		foreach(Object obj in ReferenceManager.GetRefs("MK"))
		{
			mKObjects.Add((GameObject)obj);
		}

		List<Vector3> points = new List<Vector3>();

		foreach(GameObject mkObj in mKObjects)
		{
			MKNode mk = mkObj.GetComponent<MKNode>();

			//utilize the cubemovement checking, if this is true then the cube is allow to move, if not then its restricted
            if(mk.canMove && !mk.Gun)
            {
				//if its not too far and there is no object inbetween
				points.Clear();
				for(int i = 0; i < pointsList.Length; i++)
				{
					if(Vector3.Distance(pointsList[i], mkObj.transform.position) < shkwaveMaxDist && 
						!Physics.Linecast(mkObj.transform.position,pointsList[i], Helper.Layermask("Default")) && 
						!points.Contains(pointsList[i]))
					{
						points.Add(pointsList[i]);
					}
				}

				//push rigidbody in direction of force
				if(points.Count > 0 && mkObj.rigidbody)
					mkObj.rigidbody.velocity = (mkObj.transform.position - ExtensionMethods.Average(points.ToArray())).SnapTo(45) * 
						ExtensionMethods.EvaluateCurve(shkwaveMagnitude, Vector3.Distance(ExtensionMethods.Average(points.ToArray()), mkObj.transform.position)/shkwaveMaxDist, shkwaveStrength);
			}	
		}

		points.Clear();
		for(int i = 0; i < pointsList.Length; i++)
		{
			//if its not too far away and theres no objects in the way
			if(Vector3.Distance(pointsList[i], playerPosition) < (shkwaveMaxDist) && 
				!Physics.Linecast(playerPosition, pointsList[i], Helper.Layermask("Default")) && 
				!points.Contains(pointsList[i]))
			{
				points.Add(pointsList[i]);
			}
		}

		//FORCE PUSH PLAYER THEN DAMN
		if(points.Count > 0)
		{
			playerT.GetComponent<FpsController>().AddForce((playerPosition - (ExtensionMethods.Average(points))).SnapTo(45) * 
               ExtensionMethods.EvaluateCurve(shkwaveMagnitude, Vector3.Distance(playerPosition, ExtensionMethods.Average(points))/shkwaveMaxDist, shkwaveStrength) * 
               playerForceMultiplier);
		}
		
		List<GlassShatter> glasses = new List<GlassShatter>();

		foreach(Object obj in ReferenceManager.GetRefs("Shatterable") ?? new Object[0])
		{
			glasses.Add((GlassShatter)obj);
		}

		for(int i = 0; i < glasses.Count; i++)
		{
			// The first test is a direct line from the cube centre to the glass. If that fails,
			// each glass vertex is tried against each box corner, and the first clear pair within
			// range shatters it.
			if(Vector3.Distance(transform.position, glasses[i].transform.position) < shkwaveMaxDist && 
				!Physics.Linecast(transform.position, glasses[i].transform.position, Helper.Layermask("Default")))
			{
				glasses[i].GetComponent<GlassShatter>().Shatter(transform.position, shkwaveMaxDist);
			}
			else
			{
				//get e vertices
				bool broke = false;
				Vector3[] vertices = glasses[i].transform.GetMyVertices();

				for(int vert = 0; vert < vertices.Length; vert++)
				{
					for(int point = 0; point < pointsList.Length; point ++)
					{
						if(Vector3.Distance(pointsList[point], vertices[vert]) < shkwaveMaxDist
							&& !Physics.Linecast(pointsList[point], vertices[vert], Helper.Layermask("Default")))
						{
							glasses[i].Shatter(transform.position, shkwaveMaxDist);
							broke = true;
							// This break only leaves the corner loop. The flag then leaves the
							// vertex loop, so Shatter runs at most once per glass.
							break;
						}
					}

					if(broke)
						break;
				}
			}
		}
	}

	//Updates music state
	public void UpdateState(State previous)
	{
		// Props never change physics, layer or visuals on a state change.
		if(!isProp)
		{
			if(GetComponent<MKAnimation>())
			{
				GetComponent<MKAnimation>().Stop();
			}

			//if were changed to smog state update music
			if(state == State.Smog && previous != State.Smog)
			{
				audio.clip = smogSound[0];
				audio.Play();
			}
			else if (state != State.Smog && previous == State.Smog)
			{
				audio.clip = smogSound[2];
				audio.Play();
			}

			if(state == State.Smog)
			{
				//if it has a spring joint break it
				if(gameObject.layer == LayerMask.NameToLayer("MKGrabbed") && GetComponent<SpringJoint>())
				{
					Destroy(GetComponent<SpringJoint>());
				}

				if(rigidbody != null)
				{
					rigidbody.useGravity = false;
					// Velocity is cleared so that momentum carried into smog does not keep going
					// under the high drag.
					rigidbody.velocity = Vector3.zero;	//stop ourselves from flying away
					rigidbody.drag = smogDrag;
					rigidbody.angularDrag = smogDrag;
					rigidbody.isKinematic = false;	//For some reason if we dont set it to false it breaks after a while, calls drawrender in along with render in def
				}
				gameObject.layer = LayerMask.NameToLayer("MKSmog");
				
				//Turn shit on
				particleEmitter.emit = true;
				renderer.enabled = false;
			}
			else
			{
				// A cube that is still being held keeps its grabbed layer and physics settings.
				// These are only restored once it is let go.
				if(gameObject.layer != LayerMask.NameToLayer("MKGrabbed"))
				{
					if(rigidbody != null)
					{
						rigidbody.useGravity = true;
						rigidbody.drag = .05f;
						rigidbody.angularDrag = .05f;
						rigidbody.isKinematic = false;	//For some reason if we dont set it to false it breaks after a while, calls drawrender in along with render in def
					}
					gameObject.layer = LayerMask.NameToLayer("MK");
				}
						
				//turn shit off
				particleEmitter.emit = false;
				renderer.enabled = true;
			}
		}
	}

	public bool Gun
	{
		get
		{
			return isGun;
		}
		set
		{
			isGun =  value;
		}
	}

	//Gets Mirror state
	public int Colour
	{
		get
		{
			return (int)state;
		}

		set
		{
			State previous = state;
			state = (State)value;

			if(renderer)
			{
				renderer.material.color = StateToColour(state);
			}

			if(isGun)
			{
				// This assumes a gun always has a ParticleSystem. Emission is on for every state
				// except None.
				particleSystem.enableEmission = !(state == State.None);
			}

			foreach(ParticleSystem sys in GetComponentsInChildren<ParticleSystem>())
			{
				if(sys.gameObject.name != "grab effect 1")	//too lazyy to re texture it tbh tbh
					sys.startColor = myColor;
			}

			// Guns, projectiles and props only update their colour and particles here. They never
			// get the physics and audio changes that come with a state change.
			if(!isGun && !isProjectile && !isProp)
			{
				UpdateState(previous);
			}
		}
	}

	/// <summary>
	/// Converts the state to colour
	/// </summary>
	/// <returns>The colour</returns>
	/// <param name="state">State.</param>
	public Color StateToColour(State state)
	{
		switch(state)
		{
			case State.Shockwave:
				return shockwave;
			case State.Sticky:
				return sticky;
			case State.Smog:
				return smog;
			default:
				return Color.white;
		}
	}

	/// <summary>
	/// Gets the update mirror state colour.
	/// </summary>
	/// <value>My colour.</value>
	public Color myColor
	{
		get
		{
			return StateToColour(state);
		}
	}

	public enum State
	{
		None,
		Shockwave,
		Sticky,
		Smog
	}
}
