using UnityEngine;

public class LFunction : MonoBehaviour
{
    public LAnimation lAnimation;

    public int GetUpExp()
    {
        int percent = GameMath.GetRandomInt( GameConst.GET_EXP_PERCENT );
        return percent+1;
    }
}
