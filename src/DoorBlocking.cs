/*
 * Marks one panel of the root object's sliding door as blocked while an MK or MKGrabbed object is
 * inside this volume; entry and exit each flip that panel's flag.
 */
using UnityEngine;

public class DoorBlocking : MonoBehaviour
{
    /// <summary>
    /// Each name's ToString gives "top", "A" or "B", which are the strings
    /// DoorOpenClose.setDoorBlockage matches.
    /// </summary>
    public enum door
    {
        top,
        A,
        B
    };
    public door WhatDoorIsThis;

    DoorOpenClose parentDoorComponent;

    // Use this for initialization
    void Start()
    {
        parentDoorComponent = transform.root.gameObject.GetComponent<DoorOpenClose>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("MK") || other.gameObject.layer == LayerMask.NameToLayer("MKGrabbed"))
        {
            parentDoorComponent.setDoorBlockage(WhatDoorIsThis.ToString());
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("MK") || other.gameObject.layer == LayerMask.NameToLayer("MKGrabbed"))
        {
            parentDoorComponent.setDoorBlockage(WhatDoorIsThis.ToString());
        }
    }
}
