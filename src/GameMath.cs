/*
 * Picks an array index at random, with each index's chance proportional to its weight.
 */
using UnityEngine;

public class GameMath : MonoBehaviour
{
    /// <summary>
    /// ランダムで配列位置を返す。
    /// </summary>
    public static int GetRandomInt(float[] _weights)
    {
        float total = 0;
        for (int i = 0; i < _weights.Length; i++)
        {
            total += _weights[i];
        }
        float random = Random.value * total;
        // E.g. weights {1,3} and random 2.5: it is not below 1, so it drops to 1.5, which is below
        // 3, and index 1 is returned.
        for (int i = 0; i < _weights.Length; i++)
        {
            if (random < _weights[i])
            {
                return i;
            }
            else
            {
                random -= _weights[i];
            }
        }
        // Reached when random equals total, since Random.value can return 1; an empty array gives
        // -1.
        return _weights.Length - 1;

    }
}
