/*
 * Shows and sounds the pressed state of a pad. When the Trigger's stateCounter reaches 1, the
 * button and base swap to images[1] with a click; when it falls back below 1, they return to
 * images[0] with another click.
 */
using UnityEngine;

public class PressurePad : MonoBehaviour
{
    Trigger triggerComponent;

    public GameObject[] childs = new GameObject[2];
    public Texture2D[] images = new Texture2D[2];
    public AudioClip pressureClick;
    /// <summary>
    /// Edge latch: false while pressed, so the swap and click happen once per transition, not every
    /// frame.
    /// </summary>
    public bool canPlay = true;

    // Use this for initialization
    void Start()
    {
        childs[0] = transform.FindChild("Button").gameObject;
        childs[1] = transform.FindChild("Base").gameObject;
        triggerComponent = GetComponent<Trigger>();
    }

    // Update is called once per frame
    void Update()
    {
        if (triggerComponent.stateCounter >= 1)
        {
            if (canPlay == true)
            {
                childs[0].renderer.material.SetTexture("_MainTex", images[1]);
                childs[1].renderer.material.SetTexture("_MainTex", images[1]);

                audio.PlayOneShot(pressureClick);
                canPlay = false;
            }
        }
        else
        {
            if (canPlay == false)
            {
                childs[0].renderer.material.SetTexture("_MainTex", images[0]);
                childs[1].renderer.material.SetTexture("_MainTex", images[0]);
                
                audio.PlayOneShot(pressureClick);
                canPlay = true;
            }
        }
    }
}
