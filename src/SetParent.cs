/*
 * Reparents its GameObject to the assigned parent on Awake, then removes itself.
 */
using UnityEngine;

public class SetParent : MonoBehaviour {

	public Transform parent;
	void Awake () {
		transform.parent = parent;
		Destroy(this);
	}
}
