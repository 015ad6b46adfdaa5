/*
 * Drives the TutorialNarrative on the object named TutorialManager in the way narTrig chooses. An
 * invisible trigger sets newNarStep on player entry and destroys itself, a lever sets it once its
 * Trigger is on, and a pressure plate passes its Trigger counter every frame.
 */
using UnityEngine;


public class NarrativeTrigger : MonoBehaviour {
        public enum interaction {
        InvisibleTrigger,
        Lever,
        CleaningPressurePlate,
        boundary
    };

    public interaction narTrig;
    public int newNarStep;

    TutorialNarrative tutcomp;


    // Use this for initialization
    void Start() {
        tutcomp = GameObject.Find("TutorialManager").GetComponent<TutorialNarrative>();
    }

    void OnTriggerEnter(Collider other) {
        if(narTrig == interaction.InvisibleTrigger && other.tag == "Player") {
            tutcomp.narrativeStep = this.newNarStep;
            Destroy(gameObject);
        }
    }

    void OnTriggerExit(Collider other) {
        if(narTrig == interaction.boundary) {

        }
    }

    // Update is called once per frame
    void Update() {
        if(narTrig == interaction.CleaningPressurePlate) {
            tutcomp.usePressurePlate(GetComponent<Trigger>().stateCounter);
        }
        else if(narTrig == interaction.Lever && GetComponent<Trigger>().State) {
            tutcomp.narrativeStep = this.newNarStep;
            // Removes only this component, so the lever object stays.
            Destroy(this);
        }
    }
}
