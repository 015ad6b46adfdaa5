using UnityEngine;

[RequireComponent(typeof(Animation))]
public class MKAnimation : MonoBehaviour {

	//Script variables
	new Animation animation;

	#region Class methods
	void Awake(){
		animation = GetComponent<Animation>();
	}
	#endregion

	#region Public methods
	/// <summary>
	/// Plays a specific animation.
	/// </summary>
	/// <param name="animation">Animation name.</param>
	public void Play(string animation){
		this.animation.Play(animation);
	}

	//Stop animation
	public void Stop(){
		animation.Stop();
		// After stopping, the clip named Idle is blended in so the object doesn't freeze on its
		// last pose.
		animation.Blend("Idle");
	}
	#endregion
}
