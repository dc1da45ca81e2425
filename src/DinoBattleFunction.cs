/*
 * Static helpers that build the AI opponent from the Players singleton and the DinoSetting table.
 * SetAIMotionAndSkin picks the enemy dinosaur, then a skin for the current difficulty, then one
 * enabled attack, smash and defence motion for that skin, and writes them to the enemy.
 * SetAIGameReward and SetEnemyStat write the dice cap, experience range and stat levels for that
 * difficulty, but only when gameMod is AI. All of them read gameAILevel, so the difficulty must be
 * set before they are called.
 */
using System.Collections.Generic;
using UnityEngine;

public class DinoBattleFunction
{
  /// <summary>
  /// 사용가능한 공룡의 번호를 반환합니다.
  /// </summary>
  private static int GetAIDinoNumber()
  {
    // When the player chose a fixed opponent, the saved number is returned as is. This skips the
    // difficulty filter and the removal of the player's own dinosaur.
    var battleSelectType = DataManager.GetBool(DataManager.boolData.BattleSelectType);
    if (battleSelectType)
    {
      return DataManager.LoadIntData(DataManager.intData.BattleSelectNumber);
    }

    Players players = Singleton<Players>.singleton;
    List<int> dinoNumbers = new List<int>();

    // 이지 ~ 베리하드일 때
    switch (players.gameAILevel)
    {
      case GameEnum.GameAILevel.Easy:
      case GameEnum.GameAILevel.Normal:
      case GameEnum.GameAILevel.Hard:
      case GameEnum.GameAILevel.VeryHard:
        // For Easy through VeryHard, only dinosaurs whose skin[3] flag is true become candidates.
        // Expert instead takes every key in the table.
        foreach (var item in DinoSetting.setting)
        {
          if (item.Value.motion.skin[3])
            dinoNumbers.Add(item.Key);
        }
        break;

      // 익스퍼트 일 때
      case GameEnum.GameAILevel.Expert:
        dinoNumbers = new List<int>(DinoSetting.setting.Keys);
        break;
    }

    // 내 공룡 번호는 제외합니다.
    dinoNumbers.Remove(players.PlayerData(GameEnum.Player.Player).dinoNumber);

    // The int overload of Random.Range excludes its upper bound, so this picks uniformly from
    // positions 0 to Count-1.
    return dinoNumbers[Random.Range(0, dinoNumbers.Count)];
  }

  /// <summary>
  /// Ai타입의 대전모드일 때 모션과 스킨을 정합니다.
  /// </summary>
  public static void SetAIMotionAndSkin()
  {
    Players players = Singleton<Players>.singleton;
    var dinoNum = GetAIDinoNumber();
    var skinNum = GetAISkin(dinoNum);

    // Each motion is chosen from the flags of the chosen skin, so the skin must be picked first.
    var at = GetAIMotionNum(GameEnum.Action.Attack, dinoNum, skinNum);
    var sm = GetAIMotionNum(GameEnum.Action.Smash, dinoNum, skinNum);
    var df = GetAIMotionNum(GameEnum.Action.Defence, dinoNum, skinNum);
    players.PlayerData(GameEnum.Player.Enemy).dinoNumber = dinoNum;

    // The stored values combine skin and motion as skin*3 plus motion position. For example, skin
    // 2 with attack position 1 stores 7.
    at += skinNum * 3; sm += skinNum * 3; df += skinNum * 3;
    players.PlayerData(GameEnum.Player.Enemy).attack = at;
    players.PlayerData(GameEnum.Player.Enemy).smash = sm;
    players.PlayerData(GameEnum.Player.Enemy).defence = df;
    players.PlayerData(GameEnum.Player.Enemy).skin = skinNum;

    // Leaves the mode at AI, so SetAIGameReward and SetEnemyStat take their AI branches
    // afterwards.
    players.gameMod = GameEnum.Mod.AI;
  }

  /// <summary>
  /// AI타입에서 AI에게 부여될 보상수치를 설정합니다. 
  /// </summary>
  public static void SetAIGameReward()
  {
    Players players = Singleton<Players>.singleton;

    switch (players.gameMod)
    {
      case GameEnum.Mod.AI:
        switch (players.gameAILevel)
        {
          // Each level sets the dice cap and the experience range. Hard's min and max are equal,
          // so it always gives 2.
          case GameEnum.GameAILevel.Easy: players.gameDicePoinMax = 3; players.gameExpRewardMin = 0; players.gameExpRewardMax = 1; break;
          case GameEnum.GameAILevel.Normal: players.gameDicePoinMax = 3; players.gameExpRewardMin = 1; players.gameExpRewardMax = 2; break;
          case GameEnum.GameAILevel.Hard: players.gameDicePoinMax = 4; players.gameExpRewardMin = 2; players.gameExpRewardMax = 2; break;
          case GameEnum.GameAILevel.VeryHard: players.gameDicePoinMax = 5; players.gameExpRewardMin = 2; players.gameExpRewardMax = 3; break;
          case GameEnum.GameAILevel.Expert: players.gameDicePoinMax = 6; players.gameExpRewardMin = 3; players.gameExpRewardMax = 5; break;
        }
        break;

      case GameEnum.Mod.Multiplay:
        break;
    }
  }

  /// <summary>
  /// 적의 스텟을 설정합니다.
  /// </summary>
  public static void SetEnemyStat()
  {
    Players players = Singleton<Players>.singleton;

    // Easy's case does nothing, so Easy keeps these defaults: level 1 and all stat levels 0.
    int level = 1;
    int at = 0;
    int sm = 0;
    int df = 0;
    int vt = 0;

    switch (players.gameMod)
    {
      case GameEnum.Mod.AI:
        switch (players.gameAILevel)
        {
          case GameEnum.GameAILevel.Easy: break;
          case GameEnum.GameAILevel.Normal: level = 12; at = 5; sm = 5; df = 5; vt = 10; break;
          case GameEnum.GameAILevel.Hard: level = 27; at = 8; sm = 8; df = 8; vt = 30; break;
          case GameEnum.GameAILevel.VeryHard: level = 40; at = 10; sm = 10; df = 10; vt = 50; break;
          case GameEnum.GameAILevel.Expert: level = 62; at = 15; sm = 15; df = 15; vt = 80; break;
        }

        players.PlayerData(GameEnum.Player.Enemy).stat.SetLevel(level);
        players.PlayerData(GameEnum.Player.Enemy).stat.attackLevel = at;
        players.PlayerData(GameEnum.Player.Enemy).stat.smashLevel = sm;
        players.PlayerData(GameEnum.Player.Enemy).stat.defenceLevel = df;
        players.PlayerData(GameEnum.Player.Enemy).stat.vitalityLevel = vt;
        // HP is filled only after the level and stat levels are written, so it follows the new
        // values.
        players.SetHpToMax(GameEnum.Player.Enemy);
        break;

      case GameEnum.Mod.Multiplay:
        break;
    }
  }

  private static int GetAISkin(int _dinoNum)
  {
    // The skin flags of the chosen dinosaur. Only VeryHard consults them.
    var setMotionSkin = DinoSetting.setting[_dinoNum].motion.skin;
    var skinList = new List<int>();
    int skinNum = 0;

    switch (Singleton<Players>.singleton.gameAILevel)
    {
      case GameEnum.GameAILevel.Easy:
      case GameEnum.GameAILevel.Normal:
        // Easy and Normal always use the base skin, 0.
        skinNum = 0;
        break;
      case GameEnum.GameAILevel.Hard:
        // Hard picks skin 0, 2 or 3 without looking at the dinosaur's flags.
        int[] hardRandNum = { 0, 2, 3 };
        skinNum = hardRandNum[Random.Range(0, hardRandNum.Length)];
        break;
      case GameEnum.GameAILevel.VeryHard:
        // skinNum serves as a running position here. For example, flags [true, false, true, true]
        // collect {0, 2, 3}, and one of those is then drawn.
        foreach (var item in setMotionSkin)
        {
          if (item) skinList.Add(skinNum);
          skinNum++;
        }
        skinNum = skinList[Random.Range(0, skinList.Count)];
        break;
      case GameEnum.GameAILevel.Expert:
        // Expert adds every skin position, whether or not its flag is set.
        foreach (var item in setMotionSkin)
        {
          skinList.Add(skinNum);
          skinNum++;
        }
        skinNum = skinList[Random.Range(0, skinList.Count)];
        break;
    }

    return skinNum;
  }

  /// <summary>
  /// Returns a random position whose flag is true in the chosen dinosaur's per-skin list for that
  /// action. For example, [false, true, true] yields 1 or 2.
  /// </summary>
  private static int GetAIMotionNum(GameEnum.Action motion, int _dinoNum, int _skinNum)
  {
    var setMotion = new List<bool>();
    switch (motion)
    {
      case GameEnum.Action.Attack:
        setMotion = DinoSetting.setting[_dinoNum].motion.attack[_skinNum];
        break;
      case GameEnum.Action.Smash:
        setMotion = DinoSetting.setting[_dinoNum].motion.smash[_skinNum];
        break;
      case GameEnum.Action.Defence:
        setMotion = DinoSetting.setting[_dinoNum].motion.defence[_skinNum];
        break;
    }

    var motionList = new List<int>();
    for (int i = 0; i < setMotion.Count; i++)
    {
      if (setMotion[i])
        motionList.Add(i);
    }

    return motionList[Random.Range(0, motionList.Count)];
  }

}
