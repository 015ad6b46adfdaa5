/*
 * Drives a plasma beam drawn as particles. FixedUpdate casts along the beam, damages a player it
 * reaches and stores the hit in targetHit; LateUpdate reads that hit, sets Emit from the sibling
 * Trigger, aims, builds both lines to the beam end and places the hit effect and hum. Triggers on
 * objects the beam strikes, other than the target itself, are broken. Without a target the beam
 * tracks the player inside aimMaxDist or else wanders via Targetting; with one it stays fixed on
 * that transform.
 */
using UnityEngine;

public class Plasma : MonoBehaviour {
    /// <summary>
    /// When set, the beam always points at this transform; when null it aims at the player or
    /// wanders.
    /// </summary>
    public Transform target;

    /// <summary>
    /// Health per second: it is multiplied by Time.deltaTime each physics step, so 3 with a 0.02 s
    /// fixed step takes 0.06 per step.
    /// </summary>
    public float damage = 3.0f;
    /// <summary>
    /// Seconds between new random aim directions while wandering.
    /// </summary>
    public float aimChangeTimer = 1.0f;
    public float aimMaxDist = 10.0f;
    public float aimRotationSpeed = 1.0f;

    public float mainTextureSize = 1.0f;
    public int mainLineDots = 10;
    public bool mainDotCalculation;
    public float mainLineSize = 0.2f;
    /// <summary>
    /// Particles are emitted on frames whose frameCount is a multiple of this; 1 emits every frame,
    /// 2 every other frame.
    /// </summary>
    public float mainParticleFrequency = 1.0f;
    public float mainParticleLifetime = 0.08f;
    public float outerTextureSize = 1.0f;
    public int outerLineDots = 30;
    public bool outerDotCalculation;
    public float outerLineSize = 1.0f;
    public float outerRotateSpeed = 3.0f;
    public float outerParticleFrequency = 1.0f;
    public float outerParticleLifetime = 0.08f;

    public Material mainLineTexture;
    public Material outerLineTexture;

    public ParticleSystem hitEffectParticles;

    Vector3 aimDirection;
    Quaternion aimDirectionDelta;

    Transform audioSource;

    Vector3[] mainLine;
    Vector3[] outerLine;

    ParticleEmitter mainLineRenderer;
    ParticleEmitter outerLineRenderer;

    RaycastHit targetHit;

    Trigger trig;
    PlayerHealth player;

    bool emit = false;
    public bool Emit
    {
        get { return emit; }
        set
        {
            // Setting Emit also switches the hit effect, keeping it in step with the beam.
            emit = value;
            if (hitEffectParticles != null)
                hitEffectParticles.enableEmission = emit;
        }
    }

    bool blocked = false;
    public bool Blocked
    {
        // Reads false whenever the beam is off, whatever was stored.
        get { return blocked && Emit; }
        set { blocked = value; }
    }
    float aimTimer;


    void OnDrawGizmosSelected()
    {
        if (target != null)
            Gizmos.DrawLine(transform.position, target.position);
        else
            Gizmos.DrawWireSphere(transform.position, aimMaxDist);
    }

    void Awake()
    {
        // A child object at the beam origin carries the hum AudioSource; playOnAwake is off so
        // only LateUpdate starts it.
        audioSource = new GameObject().transform;
        audioSource.parent = transform;
        audioSource.localPosition = Vector3.zero;
        audioSource.name = "Audio";
        audioSource.gameObject.AddComponent<AudioSource>();
        audioSource.audio.playOnAwake = false;
        audioSource.gameObject.AddComponent<SoundControl>();
        audioSource.audio.clip = Resources.Load("Audio/Sounds/Objects/Plasma/Obj_Plasma_ActiveHum", typeof(AudioClip)) as AudioClip;
        player = ReferenceManager.GetRef<GameObject>("Player").GetComponent<PlayerHealth>();
    }

    void Start()
    {
        mainLineRenderer = Helper.BuildLegacyParticleSystem("mainLine", mainLineTexture, transform);
        outerLineRenderer = Helper.BuildLegacyParticleSystem("outerLine", outerLineTexture, transform);
        if (hitEffectParticles != null)
            hitEffectParticles.enableEmission = false;
        trig = GetComponent<Trigger>();
    }

	void FixedUpdate()
	{
        // Reset each step so that a step with the beam off or paused leaves no stale hit for
        // LateUpdate.
        targetHit = new RaycastHit();
		if (Emit && Time.timeScale > 0) {
			if (!target) {
				// The sphere cast finds the first thing along the beam, and only a player hit first
				// is damaged; the ray below then overwrites targetHit with whatever blocks the beam.
				if (Physics.SphereCast (transform.position, 0.3f, aimDirection.normalized, out targetHit, aimDirection.magnitude)) {	
					DamagePlayer (targetHit.transform.gameObject);
				} 
				// The ray reaches aimMaxDist, while the sphere cast above stops at aimDirection's
				// length: the player's distance when tracking, one unit when wandering.
				Physics.Raycast (transform.position, aimDirection, out targetHit, aimMaxDist);
			} else {
					
				// The sphere cast stops at the target, so only a player between origin and target
				// is damaged.
				if (Physics.SphereCast (transform.position, 0.3f, ((target.transform.position - transform.position).normalized), out targetHit, (target.transform.position - transform.position).magnitude)) {	
					DamagePlayer (targetHit.transform.gameObject);
				} 
					
				// The linecast result replaces the sphere cast hit: a first hit other than the
				// target is a blocker, whose Trigger is broken and where the beam will end.
				if (Physics.Linecast (transform.position, target.transform.position, out targetHit)) {
					if (targetHit.transform != target) {
						TriggerBreak (targetHit);
						Blocked = true;
					} else {
						Blocked = false;
					}
				} else {
					Blocked = false;
				}
			}
		}
	}
    void LateUpdate()
    {
        // With a Trigger present, the beam runs only while that Trigger's State is false.
        if (trig != null)
            Emit = !trig.State;
        if (Emit)
        {
            

            if (audioSource != null && !audioSource.audio.isPlaying)
                audioSource.audio.Play();
            if (Time.timeScale > 0)
            {
                if (!target)
                {
                    // E.g. with aimMaxDist 10, a player 8 units away is tracked directly, while at
                    // 12 units the beam wanders.
                    if (Vector3.Distance(transform.position, player.transform.position) < aimMaxDist)
                    {
                        aimDirection = player.transform.position - transform.position;
                    }
                    else
                        Targetting();

                    // Without a target, nothing is drawn unless the last physics step hit
                    // something, so a beam into empty space stays invisible.
                    if (targetHit.transform != null)
                    {
                        TriggerBreak(targetHit);
                        BuildLines(targetHit.point - transform.position);
                        RenderLines();
                        if (hitEffectParticles != null)
                        {
                            hitEffectParticles.enableEmission = true;
                            hitEffectParticles.transform.position = targetHit.point;
                        }
                        audioSource.transform.localPosition = (targetHit.point - transform.position) * 0.5f;
                    }
                    else
                    {
                        if (hitEffectParticles != null)
                        {
                            hitEffectParticles.enableEmission = false;
                        }
                        audioSource.transform.localPosition = Vector3.zero;
                    }
                }
                else
                {
                    // With a target, the beam ends at the stored hit point if FixedUpdate recorded
                    // one, and otherwise at the target itself.
                    BuildLines(((targetHit.transform != null) ? targetHit.point : target.transform.position) - transform.position);
                    RenderLines();
                    if (hitEffectParticles != null)
                    {
                        hitEffectParticles.enableEmission = true;
                        hitEffectParticles.transform.position = (targetHit.transform != null) ? targetHit.point : target.transform.position;
					}
                    audioSource.transform.localPosition = (((targetHit.transform != null) ? targetHit.point : target.transform.position)  - transform.position) * 0.5f;
                }
            }
        }
        else
            if (audioSource != null && audioSource.audio.isPlaying)
                audioSource.audio.Stop();
    }

    void TriggerBreak(RaycastHit targetHit)
    {
        if (targetHit.transform.GetComponent<Trigger>())
            targetHit.transform.GetComponent<Trigger>().Break();
    }

    void DamagePlayer(GameObject hit)
    {
        if ((damage != 0) && (hit.tag == "Player") && hit.GetComponent<PlayerHealth>())
        {
			hit.GetComponent<PlayerHealth>().Damage(Time.deltaTime * damage);
        }
    }

    void Targetting()
    {
        // Once aimTimer passes, a new direction and turn are drawn and the timer moves
        // aimChangeTimer ahead; until then each call turns the aim by the same delta.
        bool timerFinished = aimTimer <= Time.time;       
        if (timerFinished)
        {
            aimTimer = Time.time + aimChangeTimer;
            aimDirection = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized;
            aimDirectionDelta = Quaternion.Euler(new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized * aimRotationSpeed);
        }
        else
            aimDirection = aimDirectionDelta * aimDirection;
    }

    void BuildLines(Vector3 direction)
    {
        Vector3 lineDirection = direction.normalized;
        // Without mainDotCalculation the main line takes mainLineDots, whatever the beam's length.
        mainLine = mainDotCalculation
            ? new Vector3[Mathf.RoundToInt(mainLineDots * direction.magnitude) + 2]
            : new Vector3[mainLineDots + 2];
        // The ends pin the line to the origin and the beam end; e.g. with mainDotCalculation, 10
        // dots and a beam 2.5 long give 25 interior points, 27 in all.
        mainLine[0] = transform.position;
        mainLine[mainLine.Length - 1] = transform.position + direction;

        float perlinTwist = Mathr.perlinVec2(Time.time).x;
        for (int i = 1; i < mainLine.Length - 1; i++)
        {
            Vector3 positionOnLine = transform.position + direction * ((float)i / (float)(mainLine.Length - 1));

            float perlinTime = Time.time + i * 0.2f;
			
			Vector3 perlinValue = new Vector3(Mathr.perlinVec2(perlinTime).x, Mathr.perlinVec2(perlinTime).y, 0);
            // Turns the noise offset about the beam axis by an angle that grows with the index.
            perlinValue = Quaternion.AngleAxis((i + 720) * perlinTwist, direction) * perlinValue; 
			mainLine[i] = positionOnLine + Mathr.RotateToDirection(Vector3.forward, lineDirection, perlinValue * Mathr.CustomTweening((float)i / (float)mainLine.Length) * mainLineSize);



        }

        outerLine = outerDotCalculation
            ? new Vector3[Mathf.RoundToInt(outerLineDots * direction.magnitude) + 2]
            : new Vector3[outerLineDots + 2];
        outerLine[0] = transform.position;
        outerLine[outerLine.Length - 1] = transform.position + direction;

        for (int i = 1; i < outerLine.Length - 1; i++)
        {
            Vector3 positionOnLine = transform.position + Vector3.Scale(direction, Vector3.one * i / (float)(outerLine.Length - 1));
            // FromToRotation(forward, right) is a 90-degree turn about the y axis, so a beam along
            // z gets a sideways offset along x.
            Vector3 rotatedLineDirection = Quaternion.FromToRotation(Vector3.forward, Vector3.right) * lineDirection;
            // AngleAxis takes degrees, so each index step shifts the angle by 2π², about 19.74
            // degrees, forming a helix that turns with time.
            Vector3 rotatedLinePosition = Quaternion.AngleAxis(((Time.time) * outerRotateSpeed - i) * Mathf.PI * (Mathf.PI * 2), direction) * rotatedLineDirection;
            outerLine[i] = positionOnLine + rotatedLinePosition * Mathr.CustomTweening((float)i / (float)outerLine.Length) * outerLineSize;
        }
    }

    void RenderLines()
    {
        if (Time.frameCount % mainParticleFrequency == 0)
            for (int i = 0; i < mainLine.Length; i++)
                mainLineRenderer.Emit(
                    mainLine[i],
                    Vector3.zero,
                    mainTextureSize,
                    mainParticleLifetime,
                    Color.white,
                    Random.Range(0, 360),
                    Random.Range(3f, 5f) + i
                    );

        if (Time.frameCount % outerParticleFrequency == 0)
        {
            for (int i = 0; i < outerLine.Length; i++)
            {
                // Outer particles get a start rotation from noise rather than at random; both
                // lines give each particle an angular velocity of 3 to 5 plus its index.
                outerLineRenderer.Emit(
                outerLine[i],
                Vector3.zero,
                outerTextureSize,
                outerParticleLifetime,
                Color.white,
                Mathr.perlinVec2(Time.time + i).x * 360,
                Random.Range(3f, 5f) + i
                );
            }
        }
    }

}
