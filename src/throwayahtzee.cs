/*
 * Estimates how many throws of six dice it takes for all of them to match. It runs 30 trials a
 * frame until iterations is reached, then prints the minimum, maximum and average and pauses the
 * editor.
 */
using UnityEngine;
public class throwayahtzee : MonoBehaviour
{
    public int iterations = (6 * 6 * 6 * 6);
    int x = 0;
    float average = 0;
    int min = (6 * 6 * 6 * 6),
        max = (6 * 6 * 6 * 6);

    void Update()
    {
        if (x < iterations)
        {
            for (int i = 0; i < 30; i++)
            {
                int tries = TryThrow();
                if (tries < min) { min = tries; }
                if (tries > max) { max = tries; }
                // Running mean: after throws of 4 and then 2, average goes to 4, then to 4 + (2 -
                // 4) / 2 = 3.
                average += (tries - average) / (x + 1);
                x++;
            }
        }
        else
        {
            print("Min: " + min + " Max: " + max + " Average: " + average);
            Debug.Break();
        }
    }

    /// <summary>
    /// Throws six dice until they all match and returns the number of throws
    /// </summary>
    int TryThrow()
    {
        int[] dies = new int[6];
        bool ahtzee = false;
        int tries = 0;

        while (!ahtzee)
        {
            for (int i = 0; i < dies.Length; i++)
            {
                // Faces are 0 to 5, as the int upper bound is exclusive; all six match with a
                // chance of 6 / 6^6 = 1/7776 per throw.
                dies[i] = Random.Range(0, 6);
            }
            tries++;
            if (dies[0] == dies[1] && dies[1] == dies[2] && dies[2] == dies[3] && dies[3] == dies[4] && dies[4] == dies[5])
            {
                ahtzee = true;
                break;
            }
        }
        return tries;
    }
}
