using UnityEngine;

/// <summary>
/// Destroys this object once its particle system has stopped playing.
/// </summary>
public class DestroyParticle : MonoBehaviour 
{
	/// <summary>
	/// Late Update
	/// </summary>
	private void LateUpdate () 
	{
		// Checked every frame, so a looping system keeps the object alive. A system that is not
		// playing in the first frame is destroyed at once.
		if (!particleSystem.isPlaying)
		{
			Destroy(this.gameObject);
		}
	}
}
