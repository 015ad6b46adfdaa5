/*
 * Serializable link from a Trigger to one receiver object, naming the action Trigger.CallEvent
 * performs on it.
 */
using UnityEngine;
using System;

[Serializable]
public class EventNode
{
    public enum EventType
    {
        Switch,
        Destroy,
        Animate,
        EnableDisable,
        On, Off,
        Toggle,
    };

    [SerializeField]
    public EventType Event;

    public GameObject Receiver;

    /// <summary>
    /// Flipped only by Toggle handling; true while this node has added one to the receiver's
    /// counter.
    /// </summary>
    public bool Toggled { get; set; }

    public EventNode()
    {
        Toggled = false;
    }

    public EventNode(EventType type, GameObject receiver)
    {
        Event = type;
        Receiver = receiver;
    }
}
