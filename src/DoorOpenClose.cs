/*
 * Drives a three-panel door from the Trigger on the same object. While its State holds, each
 * working panel eases toward an open offset; otherwise each eases back to where it started. Panels
 * flagged broken instead bob around their start position. Panels reported blocked by DoorBlocking
 * volumes stay put instead of closing. Start must run first, since it caches the panels and their
 * starting local positions.
 */
using UnityEngine;

public class DoorOpenClose : MonoBehaviour
{
    Trigger trigger;
    private Transform topDoor;
    private Transform leftDoor;
    private Transform rightDoor;

    Vector3 topStart;
    Vector3 leftStart;
    Vector3 rightStart;

    Vector3 topDestination;
    Vector3 leftDestination;
    Vector3 rightDestination;

    /// <summary>
    /// While set, the panel jitters through pulse() and skips the open and close easing below.
    /// </summary>
    public bool topBroken;
    public bool bBroken;
    public bool aBroken;

    /// <summary>
    /// Flipped by setDoorBlockage and checked only when closing, so a blocked panel still opens.
    /// </summary>
    private bool topBlocked;
    private bool bBlocked;
    private bool aBlocked;

    /// <summary>
    /// Fraction of the remaining gap covered each frame, not scaled by frame time; 0.1 moves a
    /// panel 10% closer per frame.
    /// </summary>
    public float speed;
    public float tempA;

    public float bounceFrequency;
    public float bounceStrength;
    public float bounceSpeed;

    void Start()
    {
        trigger = GetComponent<Trigger>();
        topDoor = transform.FindChild("Panel top");
        // The B flags drive leftDoor ("Panel bottomB") and the A flags drive rightDoor ("Panel
        // bottomA").
        leftDoor = transform.FindChild("Panel bottomB");
        rightDoor = transform.FindChild("Panel bottomA");

        topStart = topDoor.localPosition;
        leftStart = leftDoor.localPosition;
        rightStart = rightDoor.localPosition;
    }

    void Update()
    {
        if (topBroken)
        {
            topDoor.transform.localPosition = topStart + Vector3.forward * pulse();
        }

        if (bBroken)
        {
            leftDoor.transform.localPosition = leftStart - Vector3.up * pulse();
        }

        if (aBroken)
        {
            rightDoor.transform.localPosition = rightStart + Vector3.up * pulse();
        }

        if (trigger.State)
        {
             if (!topBroken)
             {
                // Open offsets: the top panel moves +3 on local z, the B panel -3.9 and the A
                // panel +3.9 on local y.
                topDoor.transform.localPosition = Vector3.Lerp(topDoor.localPosition, new Vector3(topStart.x, topStart.y, topStart.z + 3), speed);
             }

             if (!bBroken)
             {
                leftDoor.transform.localPosition = Vector3.Lerp(leftDoor.localPosition, new Vector3(leftStart.x, leftStart.y - 3.9f, leftStart.z), speed);
             }

             if (!aBroken)
             {
                 rightDoor.transform.localPosition = Vector3.Lerp(rightDoor.localPosition, new Vector3(rightStart.x, rightStart.y + 3.9f, rightStart.z), speed);
             }
        }
        else
        {
            if (!topBlocked && !topBroken)
            {
                topDoor.transform.localPosition = Vector3.Lerp(topDoor.localPosition, topStart, speed);
            }

            if (!bBlocked && !bBroken)
            {
                leftDoor.transform.localPosition = Vector3.Lerp(leftDoor.localPosition, leftStart, speed);
            }

            if (!aBlocked && !aBroken)
            {
                rightDoor.transform.localPosition = Vector3.Lerp(rightDoor.localPosition, rightStart, speed);
            }
        }
    }

    public void setDoorBlockage(string myDoor)
    {
        // Strings other than these names leave every flag unchanged.
        if (myDoor == "A")
        {
            aBlocked = aBlocked ? false : true;
        }
        if (myDoor == "B")
        {
            bBlocked = bBlocked ? false : true;
        }
        if (myDoor == "Top" || myDoor == "top")
        {
            topBlocked = topBlocked ? false : true;
        }
    }

    private float pulse()
    {
        return bounceStrength * Mathr.Oscillate(Time.time * bounceSpeed, bounceFrequency, Mathf.PI);
    }
}
