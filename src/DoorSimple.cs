/*
 * Opens and closes a two-leaf door with locking rings and status lights, driven each frame by the
 * Trigger on the same object unless it is a prop. OpenDoor and CloseDoor are meant to be called
 * every frame while the door should be in that state. Each switch between them restarts a delay
 * timer through doorState, and the rings, lights and leaves are staged against that timer. Sound
 * flags make each open or close sound play once per movement.
 */
using UnityEngine;

public class DoorSimple : MonoBehaviour
{
    //Checks for Reversedity
    public bool reversed;
    /// <summary>
    /// A prop skips Update, so it only moves when OpenDoor or CloseDoor is called from elsewhere.
    /// </summary>
    public bool prop;
    bool playedSoundOpen;
    bool playedSoundClose;

    Trigger triggerComp;

    private GameObject doorA;
    private GameObject doorB;
    private GameObject innerLight;
    private GameObject outerLight;
    private GameObject frameLight;
    private GameObject innerRing;
    private GameObject outerRing;

    public Texture2D[] lights;

    Vector3 destinationA;
    Vector3 destinationB;
    Quaternion[] rotateDest = new Quaternion[4];

    //Values for animation
    float speed;
    float lockSpeed;

    //Values for delayed door paths
    private float doorTimer;
    private float doorOpenDelay;
    private float doorCloseDelay;
    /// <summary>
    /// Holds 0 after a close was staged (and at start), and 1 after an open; only a change of
    /// direction sets doorTimer.
    /// </summary>
    int doorState;

    public AudioClip[] doorSound;

	// Use this for initialization
	void Start ()
    {
        triggerComp = GetComponent<Trigger>();
        doorA = transform.FindChild("Door A").gameObject;
        doorB = transform.FindChild("Door B").gameObject;
        innerLight = doorA.transform.FindChild("Inner Light").gameObject;
        outerLight = doorA.transform.FindChild("Outer Light").gameObject;
        frameLight = transform.FindChild("Door Frame").FindChild("Frame Lights").gameObject;
        innerRing = doorA.transform.FindChild("Inner Ring").gameObject;
        outerRing = doorA.transform.FindChild("Outer Ring").gameObject;
		
        destinationA = new Vector3(-1.9f, 0, 0);
        destinationB = new Vector3(1.9f, 0, 0);
        doorOpenDelay = 1.0f;
        doorCloseDelay = 2.0f;
        speed = 2.0f;
        lockSpeed = 5.0f;

        // Indexes 0 and 2 hold the rotations of the Ring2 helpers, used as the open ring pose.
        // Indexes 1 and 3 keep the rings' starting rotations as the closed pose. The helpers are
        // destroyed once read.
        rotateDest[0] = doorA.transform.FindChild("Inner Ring2").localRotation;
        rotateDest[1] = doorA.transform.FindChild("Inner Ring").localRotation;
        rotateDest[2] = doorA.transform.FindChild("Outer Ring2").localRotation;
        rotateDest[3] = doorA.transform.FindChild("Outer Ring").localRotation;

        Destroy(doorA.transform.FindChild("Inner Ring2").gameObject);
        Destroy(doorA.transform.FindChild("Outer Ring2").gameObject);
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(!prop)
        {
            // The second test is the exact complement of the first, so each frame runs one of the
            // two.
            if ((triggerComp.State && !reversed) || (!triggerComp.State && reversed))
            {
                OpenDoor();
            }
            else if ((!triggerComp.State && !reversed) || (triggerComp.State && reversed))
            {
                CloseDoor();
            }
        }
	}

    public void OpenDoor()
    {
        playedSoundClose = false;

        if (!playedSoundOpen == true)
        {
            // No open sound plays if the leaves already rest at the open position; Vector3 ==
            // compares approximately, and MoveTowards lands exactly on its target.
            if (doorA.transform.localPosition == destinationA)
            {

            }
            else
            {
                audio.PlayOneShot(doorSound[0]);
                playedSoundOpen = true;
            }
        }

        if(doorState == 0)
        {
            doorState = 1;
            doorTimer = Time.time + doorOpenDelay;
        }

        outerRing.transform.localRotation = Quaternion.Lerp(outerRing.transform.localRotation, rotateDest[2], lockSpeed * Time.deltaTime);
        innerRing.transform.localRotation = Quaternion.Lerp(innerRing.transform.localRotation, rotateDest[0], lockSpeed * Time.deltaTime);

        // Example: opening starts at t = 10, so doorTimer = 11. The lights switch at 10.75, and
        // the leaves slide from 11 at 2 units/s over 1.9 units, arriving at 11.95.
        if (Time.time > doorTimer - 0.25f)
        {
            outerLight.renderer.material.SetTexture("_MainTex", lights[0]);
            innerLight.renderer.material.SetTexture("_MainTex", lights[0]);
            frameLight.renderer.material.SetTexture("_MainTex", lights[0]);
        }

        if (Time.time > doorTimer)
        {
            doorA.transform.localPosition = Vector3.MoveTowards(doorA.transform.localPosition, destinationA, speed * Time.deltaTime);
            doorB.transform.localPosition = Vector3.MoveTowards(doorB.transform.localPosition, destinationB, speed * Time.deltaTime);
        }

        if(doorA.transform.localPosition == destinationA)
        {
            // Rearms the open sound for the next movement.
            playedSoundOpen = false;
        }
    }

    public void CloseDoor()
    {
        playedSoundOpen = false;

        if (!playedSoundClose == true)
        {
            if (doorA.transform.localPosition == Vector3.zero)
            {

            }
            else
            {
                audio.PlayOneShot(doorSound[1]);
                playedSoundClose = true;
            }
        }

        if (doorState == 1)
        {
            doorState = 0;
            // Closing at t = 20 sets doorTimer = 22: the leaves start back at once, the rings
            // relock from 21.05 and the lights switch at 22.
            doorTimer = Time.time + doorCloseDelay;
        }

        doorA.transform.localPosition = Vector3.MoveTowards(doorA.transform.localPosition, Vector3.zero, speed * Time.deltaTime);
        doorB.transform.localPosition = Vector3.MoveTowards(doorB.transform.localPosition, Vector3.zero, speed * Time.deltaTime);

        if (Time.time > doorTimer)
        {
            outerLight.renderer.material.SetTexture("_MainTex", lights[1]);
            innerLight.renderer.material.SetTexture("_MainTex", lights[1]);
            frameLight.renderer.material.SetTexture("_MainTex", lights[1]);
        }

        if (Time.time > doorTimer - 0.95f)
        {
            outerRing.transform.localRotation = Quaternion.Lerp(outerRing.transform.localRotation, rotateDest[3], lockSpeed * Time.deltaTime);
            innerRing.transform.localRotation = Quaternion.Lerp(innerRing.transform.localRotation, rotateDest[1], lockSpeed * Time.deltaTime);
        }

        if (doorA.transform.localPosition == Vector3.zero)
        {
            playedSoundClose = false;
        }
    }
}
