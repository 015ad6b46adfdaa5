/*
 * Central switch for puzzle objects: stateCounter counts incoming on-signals, and State is true
 * once it reaches requirement, which other components poll. Buttons, player volumes, pressure pads
 * and sensor fields each decide when to fire the Events list. Each EventNode acts on its receiver,
 * often by raising or lowering another Trigger's counter, so triggers chain into gates. Pads and
 * fields track the distinct objects pressing them in pressureObjects, firing on the first arrival
 * and the last departure. A running break timer suppresses all events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class Trigger : MonoBehaviour
{
    public enum TriggerType
    {
        Button,
        PlayerTrigger,
        PressurePad,
        SensorField,
        Receiver,
    };

    public TriggerType type;
    /// <summary>
    /// Example: a receiver with requirement 2, fed by Toggle events from two pressure pads, is true
    /// only while both pads are held.
    /// </summary>
    public int requirement = 1;
    public int stateCounter;

    public EventNode[] Events = new EventNode[0];

    List<GameObject> pressureObjects = new List<GameObject>();

    public AudioClip on;
    public AudioClip off;
    /// <summary>
    /// Starts false, so the first press plays the off clip and later presses alternate.
    /// </summary>
    bool audioState = false;

    float breakTimer = 0;

    void OnDrawGizmos() //Should only used for editing
    {
        Gizmos.color = Color.blue;
        // Editor aid: draws a blue line from this trigger to each receiver that is set.
        foreach (var e in Events)
        {
            if (e.Receiver)
            {
                Gizmos.DrawLine(transform.position, e.Receiver.transform.position);
            }
        }
    }

    public void CallTrigger()
    {
        // Only buttons respond; other types ignore CallTrigger, including calls from Switch
        // events.
        if (type == TriggerType.Button)
        {
            CallEvent();
            audio.PlayOneShot(audioState ? on : off);
            audioState = !audioState;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        TriggerHelper(other, true);
    }

    void OnTriggerStay(Collider other)
    {
        //Can't use OnTriggerEnter because platforms push the MK off unexpectedly.
        if (type == TriggerType.PressurePad)
        {
            // Adds every frame an object stays; CheckPressure ignores one already recorded, so the
            // count stays one per object.
            if (other.gameObject.tag == "Player" || other.gameObject.layer == LayerMask.NameToLayer("MK") ||
                other.gameObject.layer == LayerMask.NameToLayer("MKGrabbed"))
            {
                CheckPressure(other, true);
            }

            if (pressureObjects.Count > 0)
            {
                if (other.gameObject.layer == LayerMask.NameToLayer("MKSmog"))
                {
                    CheckPressure(other, false);
                }
            }
        }
        else if (type == TriggerType.SensorField)
        {
            if (other.gameObject.layer == LayerMask.NameToLayer("MKSmog"))
            {
                CheckPressure(other, true);
            }
            else if (other.gameObject.layer == LayerMask.NameToLayer("MK") ||
                     other.gameObject.layer == LayerMask.NameToLayer("MKGrabbed") ||
                     other.gameObject.layer == LayerMask.NameToLayer("Projectile"))
            {
                // MK nodes of colour None don't activate sensor fields.
                if (other.GetComponent<MKNode>().Colour > (int)MKNode.State.None)
                {
                    CheckPressure(other, true);
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        TriggerHelper(other, false);
    }

    void TriggerHelper(Collider other, bool EnterExit)
    {
        // Player volumes fire once per entry and ignore exits.
        if (type == TriggerType.PlayerTrigger && EnterExit)
        {
            if (other.gameObject.tag == "Player")
            {
                CallEvent();
            }
        }
        else if (type == TriggerType.PressurePad) //Operates *weirdly with 2 collision boxes on a single object.
        {
            if (other.gameObject.tag == "Player" || other.gameObject.layer == LayerMask.NameToLayer("MK") ||
                other.gameObject.layer == LayerMask.NameToLayer("MKGrabbed"))
            {
                CheckPressure(other, EnterExit);
            }
        }
        else if (type == TriggerType.SensorField)
        {
            if (other.gameObject.layer == LayerMask.NameToLayer("MKSmog"))
            {
                CheckPressure(other, EnterExit);
            }
            else if (other.gameObject.layer == LayerMask.NameToLayer("MK") ||
                     other.gameObject.layer == LayerMask.NameToLayer("MKGrabbed") ||
                     other.gameObject.layer == LayerMask.NameToLayer("Projectile"))
            {
                // An object that entered leaves whatever its colour is now.
                if (other.GetComponent<MKNode>().Colour > (int)MKNode.State.None || pressureObjects.Contains(other.gameObject))
                {
                    CheckPressure(other, EnterExit);
                }
            }
        }
    }

    void CheckPressure(Collider collision, bool addRemove)
    {
        if (addRemove)
        {
            // Duplicate entries are ignored, so each object counts once however many colliders or
            // frames report it.
            if (!pressureObjects.Contains(collision.gameObject))
            {
                // Events fire only when the first object arrives. Toggle nodes are replaced by a
                // fresh On node, so the pad's press and release pair up as +1 and -1.
                if (pressureObjects.Count == 0)
                {
                    foreach (EventNode e in Events)
                    {
                        if (e.Event == EventNode.EventType.Toggle)
                        {
                            CallEvent(new EventNode(EventNode.EventType.On, e.Receiver));
                        }
                        else
                        {
                            CallEvent(e);
                        }
                    }
                }
                pressureObjects.Add(collision.gameObject);
            }
        }
        else
        {
            if (pressureObjects.Contains(collision.gameObject))
            {
                pressureObjects.Remove(collision.gameObject);
            }
            else
            {
                // An object that was not recorded, such as a second collider of one object,
                // releases nothing.
                return;
            }
            if (pressureObjects.Count == 0)
            {
                foreach (EventNode e in Events)
                {
                    if (e.Event == EventNode.EventType.Toggle)
                    {
                        // addRemove is false in this branch, so Toggle nodes always become Off
                        // here, undoing the On sent on first arrival.
                        CallEvent(new EventNode(addRemove ? EventNode.EventType.On : EventNode.EventType.Off, e.Receiver));
                    }
                    else
                    {
                        CallEvent(e);
                    }
                }
            }
        }
    }

    #region Calling
    public bool State
    {
        get { return stateCounter >= requirement; }
    }

    public void CallEvent()
    {
        foreach (EventNode e in Events)
        {
            CallEvent(e);
        }
    }

    public void CallEvent(EventNode[] events)
    {
        foreach (EventNode e in events)
        {
            CallEvent(e);
        }
    }

    /// <summary>
    /// Every dispatch path ends here, so the Broken check covers buttons, volumes and pads alike.
    /// </summary>
    void CallEvent(EventNode e)
    {
        if (!Broken())
        {
            switch (e.Event)
            {
                case EventNode.EventType.Switch:
                    if (e.Receiver.GetComponent<Trigger>())
                    {
                        e.Receiver.GetComponent<Trigger>().CallTrigger();
                    }
                    break;
                case EventNode.EventType.Destroy:
                    Destroy(e.Receiver);
                    break;
                case EventNode.EventType.Animate:
                    // Uses this trigger's own counter: Play while it has any on-signal, Stop at
                    // zero or below.
                    if (stateCounter > 0)
                    {
                        e.Receiver.animation.Play();
                    }
                    else
                    {
                        e.Receiver.animation.Stop();
                    }
                    break;
                case EventNode.EventType.EnableDisable:
                    // Flips the receiver's active state, so the pad's paired press and release
                    // calls restore it.
                    e.Receiver.gameObject.SetActive(!e.Receiver.gameObject.activeSelf);
                    break;
                case EventNode.EventType.On:
                    e.Receiver.GetComponent<Trigger>().stateCounter += 1;
                    break;
                case EventNode.EventType.Off:
                    e.Receiver.GetComponent<Trigger>().stateCounter -= 1;
                    break;
                case EventNode.EventType.Toggle:
                    // Toggled lives on the node, so a stored node alternates +1 and -1 on
                    // successive calls; the temporary nodes from CheckPressure never reach this
                    // case.
                    if (!e.Toggled)
                    {
                        e.Receiver.GetComponent<Trigger>().stateCounter += 1;
                    }
                    else
                    {
                        e.Receiver.GetComponent<Trigger>().stateCounter -= 1;
                    }
                    e.Toggled = !e.Toggled;
                    break;
            }
        }
    }
    #endregion

    #region Breaking (for logical gates like AND, NAND, OR, NOR, XOR, NXOR)
    void LateUpdate()
    {
        if (Broken())
        {
            breakTimer -= Time.deltaTime;
        }
    }

    public bool Broken()
    {
        return breakTimer > 0;
    }

    public void Break()
    {
        // Events are ignored for about one second: a break at t = 3 lets CallEvent act again from
        // roughly t = 4, as LateUpdate counts the timer down by frame time.
        breakTimer = 1;
    }
    #endregion
}
