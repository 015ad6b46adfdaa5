/*
 * Once doorState is true, slides this object at 5 units/s to a point offset from its start. The
 * object named Slide-away wall moves 2.1 along z at once. Any other object moves 2 toward negative
 * x after a 2 s delay counted from the first frame doorState is true. Clearing doorState stops it
 * in place.
 */
using UnityEngine;


public class TutorialAlterationA : MonoBehaviour {
    bool isDoor;
    public bool doorState;

    Vector3 startingPos;
    Vector3 destination;
    float doorDelay;
    bool delayAdded;
    void Start() {
        if(transform.name == "Slide-away wall") {
            isDoor = true;
        }
        startingPos = transform.localPosition;
        if(isDoor) {
            destination = new Vector3(startingPos.x, startingPos.y, startingPos.z + 2.1f);
        }
        else {
            destination = new Vector3(startingPos.x - 2f, startingPos.y, startingPos.z);
        }
    }
    void Update() {
        if(doorState == true) {
            if(isDoor) {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, destination, 5f * Time.deltaTime);
            }
            else {
                if(delayAdded == false) {
                    doorDelay = Time.time + 2f;
                    delayAdded = true;
                }
                if(Time.time > doorDelay) {
                    transform.localPosition = Vector3.MoveTowards(transform.localPosition, destination, 5f * Time.deltaTime);
                }

            }
        }
    }
}
