using UnityEngine;

public class HandAnimationTest : MonoBehaviour
{
    Animation hand;
    /// <summary>
    /// Each name must match a clip on this object's Animation component.
    /// </summary>
    public string[] animations = new string[9] { "Idle", "Run", "Shoot", "Drain", "DrainFail", "Grab", "Idle1", "Idle2", "PalmStop" };
    int loopingAnimation = 0;

    /// <summary>
    /// A value of -1 means no one-time animation has been requested.
    /// </summary>
    int playingAnimation = -1;
    float loopingStopTimer = 0;

    float animationTimer = 0;

    void Awake()
    {
        hand = GetComponent<Animation>();
    }

    void LateUpdate()
    {
        // The loop waits while a one-time clip plays.
        if (loopingStopTimer <= 0)
            hand.Play(animations[loopingAnimation]);

        if (animationTimer > 0)
        {
            animationTimer -= Time.deltaTime;
        }
        else
        {
            // When the timer runs out, it is reset to the loop clip's length and the loop clip
            // cross-fades in again.
            animationTimer = hand.GetClip(animations[loopingAnimation]).length;
            hand.CrossFade(animations[loopingAnimation]);
        }

        if (playingAnimation >= 0)
        {
            animationTimer = hand.GetClip(animations[playingAnimation]).length;
            // A one-time clip is blended over the loop; the block below cross-fades to it and
            // clears the request.
            hand.Blend(animations[playingAnimation]);
        }
        
        if (playingAnimation >= 0)
        {
            hand.CrossFade(animations[playingAnimation]);
            loopingStopTimer = hand.GetClip(animations[playingAnimation]).length;
            playingAnimation = -1;
        }
        else if (loopingStopTimer <= 0)
        {
            //If not playing a one-time animation and the cooldown has stopped then keep up the looping animation
            hand.CrossFade(animations[loopingAnimation], Time.deltaTime);
        }
        else if (loopingStopTimer > 0)
        {
            loopingStopTimer -= Time.deltaTime;
        }
    }

    
    void OnGUI()
    {
        // Each row sits 22 pixels lower and holds a label and two buttons 80 pixels apart.
        // Subtracting 160 afterwards returns x to the label column.
        Rect rect = new Rect(5, 5, 75, 20);
        for (int i = 0; i < animations.Length; i++)
        {
            rect.y += 22;
            GUI.Label(rect, animations[i]);
            rect.x += 80;
            if (GUI.Button(rect, "Loop"))
            {
                loopingAnimation = i;
            }
            rect.x += 80;
            if (GUI.Button(rect, "PlayOnce"))
            {
                playingAnimation = i;
            }
            rect.x -= 160;
        }
    }
}
