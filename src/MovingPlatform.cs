/*
 * Moves a platform in local space between startingPoint and destination under its Trigger. In
 * point-to-point mode it heads to whichever end the trigger state and reversed select. In
 * continuous mode, while the trigger holds, it travels to one end, rests for restingDelay, flips
 * reversed and returns, shuttling back and forth. Elevators also parent MK-tagged riders to
 * themselves and play a lift sound while moving.
 */
using UnityEngine;
using System.Collections.Generic;

public class MovingPlatform : MonoBehaviour
{
    public Vector3 startingPoint;
    public Vector3 destination;
    public float speed;
    Trigger triggerComponent;

    /// <summary>
    /// Flipped at runtime by continuous platforms after each rest, so its inspector value is only
    /// the starting direction.
    /// </summary>
    public bool reversed;
    public bool isElevator;
    public bool isContinuous;
    bool resting;
    bool playingAudio;

    public float restingDelay;
    float restingTime;

    AudioClip liftSounds;
    
    //Collision detection stuff
    struct CollisionObject
    {
        public GameObject gameobject;
        /// <summary>
        /// Parent the rider had before boarding, restored when it leaves.
        /// </summary>
        public Transform oldParent;

        public CollisionObject(GameObject obj)
        {
            this.gameobject = obj;
            oldParent = obj.transform.parent;
        }
    }

    List<CollisionObject> collisionObjects = new List<CollisionObject>();

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;

        // Points are local, so the gizmo adds the parent's world position (or zero without a
        // parent) to place the line.
        Vector3 vec = transform.parent ? transform.parent.position : Vector3.zero;
        Gizmos.DrawLine(vec + startingPoint, vec + destination);
    }

    // Use this for initialization
    void Start()
    {
        liftSounds = Resources.Load("Audio/Sounds/Objects/Elevator/Obj_Elevator_Activation") as AudioClip;
        triggerComponent = GetComponent<Trigger>();
    }

    #region Collision Detection
    void OnCollisionEnter(Collision other)
    {
        if (isElevator)
        {
            // Ignores repeat contacts from a tracked rider; a second entry would record this
            // platform as its old parent, since the rider is already reparented.
            for (int i = 0; i < collisionObjects.Count; i++)
            {
                if (collisionObjects[i].gameobject == other.gameObject)
                {
                    return;
                }
            }

            if (other.gameObject.tag == "MK")
            {
                collisionObjects.Add(new CollisionObject(other.gameObject));
                other.transform.parent = transform;
            }
        }
    }

    void OnCollisionExit(Collision other)
    {
        foreach (CollisionObject i in collisionObjects)
        {
            if (other.gameObject == i.gameobject)
            {
                other.transform.parent = i.oldParent;
                // The return right after Remove ends the loop before the enumerator would see the
                // changed list.
                collisionObjects.Remove(i);

                return;
            }
        }
        // Objects that were not tracked but ride this platform get no parent at all; others keep
        // theirs.
        if (other.transform.parent == transform)
            other.transform.parent = null;
    }
    #endregion

    void LateUpdate()
    {
        if (!isContinuous && !resting)
        {
            pointToPointAction();
        }
        else if (!resting)
        {
            // A continuous platform stopped by its trigger halts where it is, including mid-path.
            if (triggerComponent.State)
            {
                turnOnResting((!reversed) ? destination : startingPoint);
            }
            else if (isElevator)
            {
                audio.Stop();
                playingAudio = false;
            }
        }

        if (resting == true)
        {
            // Example: with restingDelay 2 and arrival at t = 5, the first LateUpdate after t = 7
            // flips reversed, so the next trip heads to the other end.
            if (Time.time > restingTime)
            {
                reversed = !reversed;
                resting = false;
            }
        }
    }

    void pointToPointAction()
    {
        if ((triggerComponent.State && !reversed) || (!triggerComponent.State && reversed))
        {
            Move(destination);
        }
        else if ((!triggerComponent.State && !reversed) || (triggerComponent.State && reversed))
        {
            Move(startingPoint);
        }
    }

    void turnOnResting(Vector3 point)
    {
        Move(point);

        // Resting begins only once the platform sits exactly at the point; MoveTowards reaches the
        // target without overshoot.
        if (transform.localPosition == point)
        {
            if (isElevator)
            {
                audio.Stop();
                playingAudio = false;
            }
            restingTime = Time.time + restingDelay;
            resting = true;
        }
    }

    void Move(Vector3 point) //This type of movement is unfriendly towards mk due to collision detection
    {
        // A lift at its point stands still: its sound stops, and plays again when it next moves.
        if (transform.localPosition == point)
        {
            if (isElevator && playingAudio)
            {
                audio.Stop();
                playingAudio = false;
            }
            return;
        }
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, point, speed * Time.deltaTime);

        if (isElevator && !playingAudio)
        {
            audio.PlayOneShot(liftSounds);
            playingAudio = true;
        }
    }
}
