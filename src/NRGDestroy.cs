using UnityEngine;


public class NRGDestroy : MonoBehaviour {
    MKNode mkcomp;


    void Awake() {
        mkcomp = GetComponent<MKNode>();
    }

    /// <summary>
    /// Removes this object as soon as its node returns to None.
    /// </summary>
    void Update() {
        if(mkcomp.state ==MKNode.State.None) {
            Destroy(gameObject);
        }
    }

}
