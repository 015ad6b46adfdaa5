/*
 * While its Trigger holds, forces the TestingLabTable's scrambler states to deviceTemplate every
 * frame; otherwise it restores the values they had at Start.
 */
using UnityEngine;

public class TestingTableDSTrigger : MonoBehaviour
{
    Trigger trigger;
    TestingLabTable tableScript;
    public int[] deviceTemplate;
    int[] startingTemplate;

    // Use this for initialization
    void Start()
    {
        trigger = GetComponent<Trigger>();
        tableScript = GetComponent<TestingLabTable>();

        // Sized 3, so deviceTemplate may hold at most three entries; only that many states are
        // saved and written.
        startingTemplate = new int[3];
        for (int i = 0; i < deviceTemplate.Length; i++)
        {
            startingTemplate[i] = tableScript.scramblerStates[i];
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (trigger.State == true)
        {
            for(int i = 0; i < deviceTemplate.Length; i++)
            {
                tableScript.scramblerStates[i] = deviceTemplate[i];
            }
        }
        else
        {
            for (int i = 0; i < deviceTemplate.Length; i++)
            {
                tableScript.scramblerStates[i] = startingTemplate[i];
            }
        }
    }
}
