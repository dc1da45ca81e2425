/*
 * Rolls the exp gain for one use: GetRandomInt's result plus one.
 */
using UnityEngine;

public class LFunction : MonoBehaviour
{
    public LAnimation lAnimation;

    public int GetUpExp()
    {
        return GameMath.GetRandomInt( GameConst.GET_EXP_PERCENT ) + 1;
    }
}
