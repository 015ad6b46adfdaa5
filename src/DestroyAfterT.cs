/*
 * Destroys its object after a random delay, drawn once, between destroyAfterTime.x and
 * destroyAfterTime.y seconds.
 */
using UnityEngine;

public class DestroyAfterT : MonoBehaviour {

    public Vector2 destroyAfterTime;

	void Start () 
    {
        Destroy(gameObject, Random.Range(destroyAfterTime.x, destroyAfterTime.y));
	}
}
