using UnityEngine;

/// <summary>
/// Removes the rigidbody, and the collider unless keepCollider is set, about seven seconds after
/// Start, then removes itself.
/// </summary>
public class RemoveRigidbody : MonoBehaviour {
	
	float destTimer;
	public bool keepCollider;
	
	float storedTimer;

	// Use this for initialization
	void Start () {
		destTimer = 7;
	}
	
	// Update is called once per frame
	void Update () {
		// Counts down once per second of game time; the first tick comes one second after game
		// start, not after Start.
		if (Time.time > storedTimer+1 && destTimer > 0){
			storedTimer = Time.time;
			destTimer--;
				}
		if (destTimer == 0){
			Destroy(GetComponent<Rigidbody>());
			if (!keepCollider){
				Destroy(GetComponent<Collider>());
			}
			Destroy(this);
		}
	}
}
