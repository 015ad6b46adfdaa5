/*
 * Wraps parameterless callbacks in DelegateExample objects and, on start, runs a list of four of
 * them in order.
 */
using UnityEngine;
using System.Collections.Generic;

public class DelegateExample
{
    public delegate void Init();
    public Init init;

    public DelegateExample(Init newInit)
    {
        init = newInit;
    }

    public void Start()
    {
        init();
    }
}

public class DelegateTester : MonoBehaviour
{
    public List<DelegateExample> dlgtArr = new List<DelegateExample>();
    static DelegateExample.Init cs;

    public void Start()
    {
        // These run in list order, so the second logs the position before the third moves the
        // object 10 units up, and the fourth logs the raised position.
        dlgtArr.Add(new DelegateExample(delegate { Debug.Log("First delegate being added test!"); }));
        dlgtArr.Add(new DelegateExample(delegate { Debug.Log(transform.position); }));
        dlgtArr.Add(new DelegateExample(delegate { transform.position += Vector3.up * 10; }));
        dlgtArr.Add(new DelegateExample(delegate { Debug.Log(transform.position); }));

        foreach (var dlgt in dlgtArr)
        {
            dlgt.Start();
        }
    }
}
