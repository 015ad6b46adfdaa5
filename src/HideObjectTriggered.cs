using UnityEngine;

/// <summary>
/// Hides the object while the trigger is on and shows it again when off; it is set every frame, so
/// other scripts can't keep it toggled.
/// </summary>
public class HideObjectTriggered : MonoBehaviour
{
    public GameObject hideThis;
    Trigger trigger;

    // Use this for initialization
    void Start()
    {
        trigger = GetComponent<Trigger>();
    }

    // Update is called once per frame
    void Update()
    {
            if (trigger.State == true)
            {
                hideThis.SetActive(false);
            }
            else
            {
                hideThis.SetActive(true);
            }
    }
}
