/*
 * Draws two rings of rays from this object, one green and one red. Each ray is a unit direction
 * scaled by one axis of Mathr.perlinVec2.
 */
using System.Collections.Generic;
using UnityEngine;

public class PerlinWave : MonoBehaviour 
{
    int lines = 360;
    List<Vector2> vectors = new List<Vector2>();
    List<Vector2> vectors2 = new List<Vector2>();

    void Start () 
    {
        for (int i = 1; i <= lines; i++ )
        {
            var test = Mathr.perlinVec2(Time.deltaTime * i);
            // The i++ here moves i on after the sine is taken, so vectors gets the odd degrees 1
            // to 359 and vectors2 the even degrees 2 to 360, 180 rays each.
            vectors.Add(new Vector2(Mathf.Cos(2 * Mathf.PI * i / 360), Mathf.Sin(2 * Mathf.PI * i++ / 360)) * test.x);
            vectors2.Add(new Vector2(Mathf.Cos(2 * Mathf.PI * i / 360), Mathf.Sin(2 * Mathf.PI * i / 360)) * test.y);
        }
	}

    void FixedUpdate()
    {
        foreach(Vector2 vect in vectors)
        {
            Debug.DrawRay(transform.position, new Vector3(vect.x, vect.y, 0), Color.green);
        }

        foreach (Vector2 vect in vectors2)
        {
            Debug.DrawRay(transform.position, new Vector3(vect.x, vect.y, 0), Color.red);
        }
    }
}
