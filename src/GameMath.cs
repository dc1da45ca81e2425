using UnityEngine;

public class GameMath : MonoBehaviour
{
    /// <summary>
    /// ランダムで配列位置を返す。
    /// </summary>
    public static int GetRandomInt(float[] _value)
    {
        float total = 0;
        for (int i = 0; i < _value.Length; i++)
        {
            total += _value[i];
        }
        float random = Random.value * total;
        for (int i = 0; i < _value.Length; i++)
        {
            if (random < _value[i])
            {
                return i;
            }
            else
            {
                random -= _value[i];
            }
        }
        return _value.Length - 1;

    }
}
