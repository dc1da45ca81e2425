/*
 * The player's saved resources: coins, the time the last video reward was taken, the highest
 * unlocked AI stage (0 Easy .. 4 Expert) and how many dice count for the battle reward (1..4).
 * JsonUtility cannot hold a DateTime, so the reward time is kept as ticks.
 */
using System;
using UnityEngine;

[Serializable]
public class SystemData
{
    public int DinoCoin;
    public int AIStateUnlock;
    public int DiceNumber = 1;

    [SerializeField]
    private long rewardTimeTicks;

    public DateTime RewardTime
    {
        get { return new DateTime(rewardTimeTicks); }
        set { rewardTimeTicks = value.Ticks; }
    }

    public void Reset()
    {
        DinoCoin = 0;
        AIStateUnlock = 0;
        DiceNumber = 1;
        RewardTime = DateTime.MinValue;
    }
}
