/*
 * Slides this object at 2 units/s between its scene position and a point 0.74 lower: direction 1
 * lowers it, 0 raises it and any other value holds it. A startingDir of 0 starts it lowered. Awake
 * replaces shield with the first child, which removeCover hides for 0 and shows for 1.
 */
using UnityEngine;


public class TutNRGCellAnimate : MonoBehaviour {
    public GameObject shield;
    Vector3 startingPos;
    Vector3 targetPos;

    public int direction;
    public int startingDir;

    void Awake() {

       

        shield = transform.GetChild(0).gameObject;

        startingPos = transform.localPosition;
        targetPos = new Vector3(startingPos.x, startingPos.y-.74f, startingPos.z);
        if(startingDir == 0) {
            transform.localPosition = targetPos;
        }
    }

    void Update() {
        if(direction == 1) {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPos, 2f * Time.deltaTime);

        }
        else if(direction == 0) {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, startingPos, 2f * Time.deltaTime);
        }
    }

    public void removeCover(int state) {
        if(state == 0) {
            shield.SetActive(false);
        }
        else if(state == 1) {
            shield.SetActive(true);
        }
    }
}
