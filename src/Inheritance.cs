/*
 * Fills an array typed by an abstract serializable base with two subclasses, from the inspector
 * context menu, and prints each item through its override of Data.
 */
using UnityEngine;
using System;


public class InheritanceTest : MonoBehaviour 
{
    [SerializeField]
    public MyBase[] test;

    [ContextMenu("test")]
    public void addItems()
    {
        //adding 
        test = new MyBase[2];
        // Base constructors run first, so both items also hold namelol "test1", but each override
        // prints its own field: "10", then fNum as text.
        test[0] = new MyNum();
        test[1] = new MyFloat();

        //print out the data in those to check the data is preserved using a virtual function.
        print(test[0].Data());
        print(test[1].Data());
    }
}

[Serializable]
public abstract class MyBase
{
    public string namelol;
    public MyBase() { namelol = "test1"; }
    public virtual string Data() { return namelol; }
}


[Serializable]
public class MyNum : MyBase
{
    [SerializeField]
    public int num;
    public MyNum() { num = 10; }
    public override string Data() { return num.ToString(); }
}

[Serializable]
public class MyFloat : MyBase
{
    [SerializeField]
    public float fNum;
    public MyFloat() { fNum = 0.1f; }
    public override string Data() { return fNum.ToString(); }
}
