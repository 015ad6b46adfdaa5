/*
 * Plays the first-person hand animations. FpsController sets Moving every frame and calls
 * ResetIdle on input. LateUpdate crossfades between Run and Idle, and after IdleTimer seconds
 * without a reset, while nothing plays, blends in one of two idle variants.
 */
using UnityEngine;

[AddComponentMenu("Scripts-Player/Hand Animator")]
public class HandAnimator : MonoBehaviour
{
    public bool Moving { get; set; }
    private string[] clips;

    private Animation hand;

    public enum Clips
    {
        Run,
        Shoot,
        Drain,
        DrainFail,
        Grab,
        Idle1,
        Idle2,
        PalmStop
    }

    public float IdleTimer = 30f;

    private float idleTime;

    void Awake()
    {
        Moving = false;
        // Clip names are the enum names in order, which relies on the Clips values running 0 to
        // n-1.
        clips = new string[System.Enum.GetNames(typeof(Clips)).Length];
        for (int i = 0; i < clips.Length; i++)
        {
            clips[i] = ((Clips)i).ToString();
        }

        hand = GetComponent<Animation>();
    }

    void LateUpdate()
    {
        if (idleTime > IdleTimer && !hand.isPlaying)
        {
            // Each variant is picked with even odds, and the timer restarts after it plays.
            PlayAnimation((Random.value > 0.5f) ? Clips.Idle1 : Clips.Idle2);
            idleTime = 0;
        }
        else
        {
            idleTime += Time.deltaTime;
        }


        if (Moving && !hand.IsPlaying("Run"))
        {
            hand.CrossFade("Run");
        }
        else if (!hand.isPlaying)
        {
            hand.Play("Idle");
        }
        if (!Moving && hand.IsPlaying("Run"))
        {
            hand.CrossFade("Idle");
        }
    }

    public void PlayAnimation(Clips clip)
    {
        // Blend mixes the clip in by name without stopping what already plays.
        hand.Blend(clips[(int)clip]);
    }

    public void ResetIdle()
    {
        idleTime = 0;
    }
}
