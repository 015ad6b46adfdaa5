/*
 * Drives a first-person player on a CharacterController. Each unpaused frame it reads the mouse
 * and the bound keys, updates vertical speed, settles grounding and a gravity direction that can
 * change, smooths horizontal movement, moves the controller, then turns the camera. When the
 * player bumps a qualifying sticky MKNode while airborne, gravity turns toward that surface, and
 * GroundCheck pulls the player onto it. GroundCheck sets gravity back to straight down once
 * grounding is lost. Footstep clips come from Resources and play in a shuffled order. Other
 * scripts push the player through AddForce, CameraShake and SetMouseSpeed.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(CharacterController))]
[AddComponentMenu("Scripts-Player/Fps Controller")]
public class FpsController : MonoBehaviour
{
    /// <summary>
    /// Scales Time.deltaTime in the smoothing factors. With acceleration 3 at 60 fps the factor is
    /// 1/60 * 10 * 3 = 0.5, so speed closes half the gap to its target each frame.
    /// </summary>
    private const float deltaMod = 10;
    Vector3 movement = Vector3.zero;
    float speed = 1;

    CharacterController controller;
    Vector3 inputDirection;	//direction info

	//Set control vectors
	public float maxSpeed = 5f;		//speed, in other words, factor of (movement vector)
	public float walkSpeed = 0.5f;
	public float backSpeed = 0.75f;
	public float acceleration = 3;	//rate of change of speed

    public float jumpStrength = 11.5f;	//jumping and gravity info
    public float gravity = 25;
    public float airAcceleration = 0.5f;

    /// <summary>
    /// Fixed reference for "down". Whenever gravityDirection differs from it the player is stuck to
    /// a wall or ceiling, and several branches below test exactly that inequality.
    /// </summary>
    readonly Vector3 controllerDirection = Vector3.down;
    Vector3 gravityDirection = Vector3.down;
    /// <summary>
    /// Minimum angle in degrees between the contact direction and gravity before a hit is
    /// considered for sticking.
    /// </summary>
    public float stickyAngleThreshhold = 12f;

    Quaternion rotation;	//rotation info
    /// <summary>
    /// Positive means against gravityDirection. It reaches movement only while gravity is the
    /// default, in Movement.
    /// </summary>
    float verticalSpeed;	//vertical speed, or y-vector velocity magnitude
    bool jumping;
    bool walking;
    bool backing;
    bool isGrounded;

    public Camera playerCamera;
    /// <summary>
    /// x is the lowest and y the highest pitch in degrees; CameraControl clamps yRotation to this
    /// range.
    /// </summary>
    public Vector2 cameraVertLimit = new Vector2(-90, 90);
    Vector2 cameraRotateSpeed = Vector2.one * 50;
    float xRotation;
    float yRotation;

    public Vector2 startRotation;

    public Transform handPivot;
    public HandAnimator hand;

    AudioSource footSound;
    Object[] moveSound;
    Object[] moveSoundBio;
    public int soundLayer;
    public float moveSoundInterval = 0.3f;
    int footStep;
    /// <summary>
    /// Indices into moveSound in shuffled order, consumed by footStep. moveSoundBio is indexed with
    /// the same entries, so it needs at least as many clips as moveSound.
    /// </summary>
    List<int> footStepQueue = new List<int>();
    float moveSoundTimer = 0;

    /// <summary>
    /// An absolute end time (Time.time plus duration), not a duration; CameraControl jitters the
    /// camera until Time.time passes it.
    /// </summary>
    float cameraShake = 0;
    float cameraShakeMag = 0;
    bool cameraShaking = false;

    void Awake()
    {
        // Awake runs before any Start in the scene, so components that look the player up under
        // "Player" from their Start can already find it.
        ReferenceManager.SetRef("Player", new GameObject[] { gameObject });
    }
    void Start()
    {
        controller = GetComponent<CharacterController>();

        Screen.showCursor = false;
        Screen.lockCursor = true;

        // Falls back to a child camera, then any camera in the scene, then a new one. Whichever is
        // chosen is parented to the player.
        if (playerCamera == null)
        {
            if (GetComponentInChildren(typeof(Camera)) == null)
            {
                if (FindObjectOfType(typeof(Camera)) != null)
                    playerCamera = (Camera)FindObjectOfType(typeof(Camera));
                else
                    playerCamera = new GameObject("Camera").AddComponent<Camera>();
            }
            else playerCamera = (Camera)GetComponentInChildren(typeof(Camera));
            (playerCamera).transform.parent = transform;
        }

        // Requires a child named "Footstep" carrying an AudioSource.
        footSound = transform.FindChild("Footstep").audio;

        moveSound = Resources.LoadAll("Audio/Sounds/Main Character/Movement/Footsteps");
        moveSoundBio = Resources.LoadAll("Audio/Sounds/Main Character/Movement/FootstepsScreen");
        // The queue holds 0 to n-1 once each before shuffling.
        for (int i = 0; i < moveSound.Length; i++)
        {
            footStepQueue.Add(i);
        }
        footStepQueue.Shuffle<int>();

        // x of startRotation becomes yaw and y becomes pitch.
        xyRotation = startRotation;
    }

    void Update()
    {
        // A time scale of 0 skips every step, so pausing freezes input, gravity and movement.
        // Gravity runs before GroundCheck and so uses the previous frame's grounding.
        if (Time.timeScale > 0)
        {
            GetInputs();
            Gravity();

            GroundCheck();
            Movement();
            CameraControl();
        }
    }

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Audio uses this last touched layer to choose the clip set.
        soundLayer = hit.gameObject.layer;
        // Angle, from 0 to 180 degrees, between the contact direction passed through
        // RotateToDirection and the current gravity. It drives both the stick test and the ceiling
        // bounce below.
        float angle = Vector3.Angle(RotateToDirection(-hit.normal), gravityDirection);

        if (angle > stickyAngleThreshhold)
        {
            // An object without an MKNode makes node null, so the field access throws; the empty
            // catch treats that contact as not sticky.
            try
            {
                MKNode node = hit.gameObject.GetComponent<MKNode>();
                // Sticking happens only on contact while airborne, and only with a static,
                // non-source, non-prop sticky node.
                if (node.state == MKNode.State.Sticky && !node.canMove && !node.unlimitedSource && !node.isProp && !isGrounded)
                {
                    gravityDirection = -hit.normal;
                    isGrounded = true;
                }
            }
            catch (System.Exception) { }

        }
        if (hit.gameObject.layer == LayerMask.NameToLayer("AI"))
        {
            // Pushes the player horizontally away from an AI object. For example, a normal of
            // (0.6, 0.8, 0) loses its y to give (0.6, 0, 0), which normalizes to (1, 0, 0).
            movement = (hit.normal - new Vector3(0, hit.normal.y, 0)).normalized;
            isGrounded = false;
        }

        // Hitting something overhead while rising turns the speed into a small fall. For example,
        // 10 at an angle of 180 becomes 10 * -(180/180) * 0.1 = -1.
        if (verticalSpeed > 0 && angle > 120)
        {
            verticalSpeed *= -((angle) / 180) * 0.1f;
        }
    }

    void Movement()
    {
        // Normalizing keeps diagonal input from being faster than straight input.
        Vector3 direction = inputDirection.normalized;

        // The multipliers compound. Walking backwards gives 0.5 * 0.75 = 0.375 of maxSpeed, a
        // target of 1.875.
        if (walking)
            direction *= walkSpeed;
        if (backing)
            direction *= backSpeed;

        // Mathf.Lerp clamps t to 1. At low frame rates, where the factor exceeds 1, speed jumps
        // straight to its target.
        speed = Mathf.Lerp(speed, direction.magnitude * maxSpeed, Time.deltaTime * deltaMod * (isGrounded ? acceleration : airAcceleration));

        // The first rotation maps default down onto the current gravity and is the identity while
        // gravity is default; yaw is applied after it.
        rotation = Quaternion.FromToRotation(controllerDirection, gravityDirection) * Quaternion.Euler(0, xRotation, 0);

        transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * 20f);

        // Movement follows the target rotation, not the eased transform rotation, so direction
        // changes take effect before the body finishes turning.
        movement = Vector3.Lerp(movement, rotation * direction * speed, Time.deltaTime * deltaMod * (isGrounded ? acceleration : airAcceleration));

        if (gravityDirection == controllerDirection)
        {
            // Under default gravity, Scale(movement, down) is (0, -y, 0), so adding it cancels the
            // y component, and the second term puts verticalSpeed in its place. For example, y of
            // 3 with verticalSpeed -2 gives 3 - 3 - 2 = -2.
            movement += Vector3.Scale(movement, gravityDirection) - gravityDirection * verticalSpeed;
        }
        // The gravity value (25) also caps total speed, both falling and horizontal.
        movement = Vector3.ClampMagnitude(movement, gravity);

        Audio(movement);

        // Move also refreshes controller.isGrounded, which GroundCheck reads on the next frame.
        if (movement != Vector3.zero)
            controller.Move(Time.deltaTime * movement);
    }
    void Audio(Vector3 movement)
    {
        // The timer counts while any movement key is held, whatever the actual speed, and resets
        // on release.
        if (inputDirection != Vector3.zero)
        {
            moveSoundTimer += Time.deltaTime;
        }
        else moveSoundTimer = 0;

        // The first step plays after 0.3 s of input. The timer then restarts at -0.15, so later
        // steps come every 0.45 s.
        if (moveSoundTimer > moveSoundInterval && isGrounded)
        {
            // Once every index has been used, the queue is reshuffled, so each clip plays once per
            // cycle.
            if (footStep >= moveSound.Length)
            {
                footStepQueue.Shuffle<int>();
                footStep = 0;
            }
            if (soundLayer == LayerMask.NameToLayer("BarrierPlayer"))
                footSound.clip = (AudioClip)moveSoundBio[footStepQueue[footStep++]];
            else
                footSound.clip = (AudioClip)moveSound[footStepQueue[footStep++]];

            footSound.Play();

            moveSoundTimer = -moveSoundInterval / 2;
        }
    }

    #region Gravity and Grounding
    void Gravity()
    {
        // Standing keeps vertical speed near zero, so a fall that starts from an edge begins from
        // rest.
        if (!jumping && isGrounded) { verticalSpeed = 0.001f; }
        else
        {
            // The -= inside Clamp lowers verticalSpeed before clamping it to [-25, 11.5] with the
            // defaults. A jump's 11.5 drops to about 11.08 in the same frame at 60 fps. Clearing
            // jumping means a jump forces only one pass through this branch while still grounded.
            verticalSpeed = Mathf.Clamp(verticalSpeed -= gravity * Time.deltaTime, -gravity, jumpStrength);
            jumping = false;
        }
    }
    /// <summary>
    /// The controller's own flag wins. Otherwise a ray along gravity, reaching half the height plus
    /// 0.2, decides. Within 0.51 of a sticky node, isGrounded keeps its previous value.
    /// </summary>
    void GroundCheck()
    {
        if (controller.isGrounded)
            isGrounded = true;
        else
        {
            Debug.DrawRay(transform.position, (gravityDirection) * controller.height / 2);
            RaycastHit hitInfo = GetRayHit(gravityDirection, controller.height / 2 + 0.2f, Helper.LayermaskInverse("Player"));
            if (hitInfo.transform != null)
            {
                if (hitInfo.transform.GetComponent<MKNode>() != null)
                {
                    MKNode node = hitInfo.transform.GetComponent<MKNode>();
                    if ((node.state == MKNode.State.Sticky && !node.isProp))
                    {
                        if (Vector3.Distance(transform.position, hitInfo.point) > 0.51f)
                            controller.Move(gravityDirection * (Vector3.Distance(transform.position, hitInfo.point) - 0.61f));
                    }
                    else
                        isGrounded = false;
                }
                else isGrounded = false;
            }
            else isGrounded = false;
        }

        // Losing ground while stuck to a surface drops gravity back to straight down, so the
        // player falls off it.
        if (gravityDirection != controllerDirection && !isGrounded)
        {
            gravityDirection = controllerDirection;
        }

        RaycastHit hit = new RaycastHit();

        Physics.SphereCast(transform.position, controller.radius, gravityDirection, out hit, 1.5f, Helper.LayermaskInverse("Player"));
        // Parenting to a Platform makes the player ride it. The parent is dropped once the ground
        // within 1.5 below is no longer that platform.
        if (hit.transform != null && hit.transform.tag == "Platform")
        {
            if (transform.parent != hit.transform)
                transform.parent = hit.transform;
        }
        else
        {
            // A plain ray replaces the sphere result. If it still strikes the current parent, the
            // parent is kept even though the sphere found no Platform.
            hit = GetRayHit(gravityDirection, 1.500f, Helper.LayermaskInverse("Player"));

            if (transform.parent != null && hit.transform != transform.parent)
                transform.parent = null;
        }
    }
    #endregion

    #region Inputs

    void GetInputs()
    {
        // Cleared every frame and set again only while a movement key is held.
        hand.Moving = false;
        float rotateX = Input.GetAxis("Mouse X") * cameraRotateSpeed.x;
        float rotateY = Input.GetAxis("Mouse Y") * cameraRotateSpeed.y;
        if (rotateX != 0 || rotateY != 0)
        {
            hand.ResetIdle();
            xRotation += rotateX;
            // Mouse up lowers yRotation, which pitches the camera upward.
            yRotation -= rotateY;
        }

        float forwardInput = 0;
        float strafeInput = 0;

        // With no key down this block is skipped, so walking and backing keep their last values,
        // while inputDirection is still zeroed below.
        if (Input.anyKey)
        {
            if (GameManager.GetKey("Forward"))
                forwardInput = 1;
            // Backward overrides Forward when both are held, and Left wins over Right.
            if (GameManager.GetKey("Backward"))
            {
                forwardInput = -1;
                backing = true;
            }
            else backing = false;

            if (GameManager.GetKey("Left"))
                strafeInput = -1;
            else if (GameManager.GetKey("Right"))
                strafeInput = 1;

            if (forwardInput != 0 || strafeInput != 0)
            {
                hand.Moving = true;
            }

            walking = (GameManager.GetKey("Walk")) ? true : false;

            // Holding Jump, not only pressing it, jumps again on landing, because the check
            // repeats every frame.
            if (GameManager.GetKey("Jump"))
            {
                if (!jumping && isGrounded)
                {
                    // A wall leap needs a fresh press, an upward look (negative pitch) and
                    // non-default gravity. With jumpStrength 11.5 it launches 23 along the view
                    // plus about 3.83 up. Otherwise a stuck player pushes off along the surface
                    // normal, and a normal player gets plain upward speed.
                    if (GameManager.GetKeyDown("Jump") && yRotation < 0 && gravityDirection != controllerDirection)
                    {
                        gravityDirection = controllerDirection;

                        AddForce(playerCamera.transform.forward * jumpStrength * 2f + Vector3.up * jumpStrength / 3f);
                    }
                    else
                        if (gravityDirection != controllerDirection)
                            AddForce(-gravityDirection * jumpStrength);
                        else
                            verticalSpeed = jumpStrength;

                    jumping = true;
                }
            }
            // The cursor is hidden and locked again before the checkpoint loads.
            if (GameManager.GetKeyDown("Reset"))
            {
                Screen.showCursor = false;
                Screen.lockCursor = true;
                Checkpoint.Load();
            }
            if (Application.isEditor)
            {
                // Editor only: Period and Comma step to the next or previous level index.
                if (Input.GetKeyDown(KeyCode.Period))
                    Application.LoadLevel(Application.loadedLevel + 1);
                if (Input.GetKeyDown(KeyCode.Comma))
                    Application.LoadLevel(Application.loadedLevel - 1);
            }

            // Any held key counts as activity for the hand's idle timer.
            hand.ResetIdle();
        }

        // x is strafe and z is forward, in local terms; Movement rotates this vector into the
        // world.
        inputDirection = new Vector3(strafeInput, 0, forwardInput);
    }

    /// <summary>
    /// Replaces movement instead of adding to it, and copies its y into verticalSpeed. Under
    /// default gravity Movement then overwrites movement.y with verticalSpeed, and the horizontal
    /// push decays as movement eases back toward input.
    /// </summary>
    public void AddForce(Vector3 direction)
    {
        jumping = true;
        movement = direction;
        verticalSpeed = direction.y;
    }
    #endregion

    #region Camera
    /// <summary>
    /// x is yaw and y is pitch, in degrees.
    /// </summary>
    public Vector2 xyRotation
    {
        get { return new Vector2(xRotation, yRotation); }
        set
        {
            xRotation = value.x;
            yRotation = value.y;
        }
    }

    void CameraControl()
    {
        yRotation = Mathf.Clamp(yRotation, cameraVertLimit.x, cameraVertLimit.y);

        xRotation = Mathr.LoopAround(xRotation, 0, 360);

        Quaternion.Lerp(playerCamera.transform.rotation,
            transform.rotation * Quaternion.Euler(yRotation, 0, 0), Time.deltaTime * 20f);

        // The body carries yaw and gravity tilt; the camera adds pitch on top, eased at the same
        // rate as the body.
        playerCamera.transform.rotation = Quaternion.Lerp(playerCamera.transform.rotation,
            transform.rotation * Quaternion.Euler(yRotation, 0, 0), Time.deltaTime * 20f);

        if (cameraShake > Time.time)
        {
            // Jitters the camera within ±magnitude around its rest offset of 0.45 up. When the
            // shake ends, the offset is restored once.
            playerCamera.transform.localPosition = new Vector3(Random.Range(-cameraShakeMag, cameraShakeMag), Random.Range(-cameraShakeMag, cameraShakeMag) + 0.45f, 0);
        }
        else if (cameraShaking)
        {
            playerCamera.transform.localPosition = new Vector3(0, 0.45f, 0);
            cameraShaking = false;
        }
    }

    public void SetMouseSpeed(float mouseSpeed)
    {
        // Both axes get the same factor; until this is called they use 50.
        cameraRotateSpeed = mouseSpeed * Vector2.one;
        Logger.Add("Mouse speed: " + cameraRotateSpeed.x.ToString());
    }

    public void CameraShake(float magnitude, float duration)
    {
        // A new call replaces any running shake rather than extending it.
        cameraShake = Time.time + duration;
        cameraShakeMag = magnitude;
        cameraShaking = true;
    }

    Vector3 RotateToDirection(Vector3 vector)
    {
        return Mathr.RotateToDirection(controllerDirection, gravityDirection, vector);
    }
    #endregion

    #region Raycast Calls
    /// <summary>
    /// The shorter overloads pass -1 (all layers) and Vector3.forward, which is a world direction,
    /// not the facing direction.
    /// </summary>
    RaycastHit GetRayHit(float range)
    {
        return GetRayHit(range, -1);
    }
    RaycastHit GetRayHit(float range, int layerMask)
    {
        return GetRayHit(Vector3.forward, range, layerMask);
    }
    RaycastHit GetRayHit(Vector3 direction, float range)
    {
        return GetRayHit(direction, range, -1);
    }
    RaycastHit GetRayHit(Vector3 direction, float range, int layerMask)
    {
        RaycastHit hit;
        // When nothing is hit the returned RaycastHit is default, so callers test hit.transform
        // for null.
        Physics.Raycast(transform.position, direction, out hit, range, layerMask);
        return hit;
    }
    #endregion
}
