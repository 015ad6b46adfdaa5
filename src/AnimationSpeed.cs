using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Overrides the animation speed based on a manually set list of animations to override
/// </summary>
public class AnimationSpeed : MonoBehaviour 
{
	/// <summary>
	/// The clip names and speed to modify them at.
	/// </summary>
	[SerializeField]
	public List<AnimationClip> clips = new List<AnimationClip>();

	/// <summary>
	/// Modifies each animation depending on the name and speed specified
	/// </summary>
	private void Start () 
	{
		// Runs once, so later edits to the list have no effect.
		foreach (AnimationClip clip in clips)
		{
			// AnimationClip here means the class below, not Unity's, because global-namespace
			// types take precedence over using imports. Each name must match a state on the legacy
			// Animation component.
			animation[clip.animationName].speed = clip.animationSpeed;
		}
	}
}

/// <summary>
/// The animation clip to modify with its speed
/// </summary>
[Serializable]
public class AnimationClip
{
	/// <summary>
	/// The name of the animation.
	/// </summary>
	public string animationName;

	/// <summary>
	/// The speed to overwrite the animation speed with.
	/// </summary>
	public float animationSpeed;
}
