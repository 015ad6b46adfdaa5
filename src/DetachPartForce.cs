/*
 * Pushes its own rigidbody once at start with a random force and radius.
 */
using UnityEngine;

public class DetachPartForce : MonoBehaviour {


	void Start () {
		rigidbody.AddExplosionForce(Random.value*500, transform.position, Random.value*10);
	}
	
	void Update () {
	}
}
