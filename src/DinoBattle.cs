/*
 * Runs the AI battle setup window. On enable it registers itself with the window stack, clears any
 * chosen difficulty, fills the localized labels and shows lock covers on stages above the unlocked
 * level. Stage buttons set the difficulty on the shared Players singleton. Once a difficulty is
 * set, the start button configures the enemy through DinoBattleFunction in a fixed order and loads
 * the in-game scene. Disabling the window hands control back to the main view.
 */
using UnityEngine;
using UnityEngine.UI;

public class DinoBattle : MonoBehaviour
{
  public Main main;
  public Buttons buttons;

  [Space]
  public GameObject[] colorTintObject;
  public GameObject[] lockObject;

  [Header("UI Lnaguage")]
  public Text normalBattle;
  public Text dinoManagement;
  public Text random;
  public Text select;
  public Text battleStart;
  public Text[] maxDice;
  public Text[] gameLevel;
  public Text[] expReward;

  /// <summary>
  /// Set on the first accepted start and not cleared anywhere in this class. Further presses while
  /// the scene loads only play the cancel sound.
  /// </summary>
  private bool once;


  private void OnEnable()
  {
    UIObejctDeepManager.PushWindow(gameObject);
    // Runs before the labels and locks are set. It puts gameAILevel back to None, so _BattleStart
    // refuses until a stage is clicked in this opening of the window.
    SelectReset();
    SetLanguageText();
    SetUnlockSate();
  }

  private void OnDisable()
  {
    main.ViewMain();
  }
  private void SetLanguageText()
  {
    normalBattle.text = Xml.GetXmlString(Xml.BattleElement.NormalBattle);
    dinoManagement.text = Xml.GetXmlString(Xml.UIElement.DinoManagement);
    random.text = Xml.GetXmlString(Xml.UIElement.Random);
    select.text = Xml.GetXmlString(Xml.UIElement.Select);
    battleStart.text = Xml.GetXmlString(Xml.UIElement.BattleStart);
    foreach (var item in maxDice)
    {
      item.text = Xml.GetXmlString(Xml.ResourceElement.MaxDice) + " :";
    }

    gameLevel[0].text = Xml.GetXmlString(Xml.BattleElement.Easy);
    gameLevel[1].text = Xml.GetXmlString(Xml.BattleElement.Normal);
    gameLevel[2].text = Xml.GetXmlString(Xml.BattleElement.Hard);
    gameLevel[3].text = Xml.GetXmlString(Xml.BattleElement.VeryHard);
    gameLevel[4].text = Xml.GetXmlString(Xml.BattleElement.Expert);

    // These ranges are display text only. They match the gameExpRewardMin/Max values that
    // SetAIGameReward assigns per level, so a change to one needs the same change to the other.
    expReward[0].text = Xml.GetXmlString(Xml.UIElement.Exp) + " : 0 ~ 1";
    expReward[1].text = Xml.GetXmlString(Xml.UIElement.Exp) + " : 1 ~ 2";
    expReward[2].text = Xml.GetXmlString(Xml.UIElement.Exp) + " : 2";
    expReward[3].text = Xml.GetXmlString(Xml.UIElement.Exp) + " : 2 ~ 3";
    expReward[4].text = Xml.GetXmlString(Xml.UIElement.Exp) + " : 3 ~ 5";
  }
  public void _BattleStart()
  {
    var players = Singleton<Players>.singleton;

    // Proceeds only when a stage has been picked and this window has not already started a battle.
    if (!once && players.gameAILevel != GameEnum.GameAILevel.None)
    {
      once = true;
      buttons._ClickSound();

      // The mode is fixed to AI just before the switch, so the AI branch is the one that runs
      // here.
      players.gameMod = GameEnum.Mod.AI;

      // Order matters. The enemy is reset first, then motion, skin and rewards are chosen, then
      // stats are written (which also refills HP). Only after that is everything copied into user
      // data, ahead of the scene load.
      players.PlayerReset(GameEnum.Player.Enemy);
      switch (players.gameMod)
      {
        case GameEnum.Mod.AI: DinoBattleFunction.SetAIMotionAndSkin(); DinoBattleFunction.SetAIGameReward(); break;
        case GameEnum.Mod.Multiplay: break;
      }
      DinoBattleFunction.SetEnemyStat();

      players.PutDinoDataIntoUserData();

      NextScene();
    }
    else
    {
      buttons._CancelSound();
    }
  }
  public void _StageButton(int _satge)
  {
    var players = Singleton<Players>.singleton;
    var unlockState = Singleton<GameData>.singleton.SystemData.AIStateUnlock;

    // Stages are zero-based, and a stage is playable when its index is at most AIStateUnlock. For
    // example, unlock 2 allows stages 0, 1 and 2.
    if (_satge > unlockState)
    {
      buttons._CancelSound();
      return;
    }

    buttons._ClickSound();
    ButtonColor(_satge);

    switch (_satge)
    {
      case 0: players.gameAILevel = GameEnum.GameAILevel.Easy; break;
      case 1: players.gameAILevel = GameEnum.GameAILevel.Normal; break;
      case 2: players.gameAILevel = GameEnum.GameAILevel.Hard; break;
      case 3: players.gameAILevel = GameEnum.GameAILevel.VeryHard; break;
      case 4: players.gameAILevel = GameEnum.GameAILevel.Expert; break;
      default: players.gameAILevel = GameEnum.GameAILevel.Easy; break;
    }
  }

  public void _CancelButton()
  {
    UIObejctDeepManager.EscapeKeyDown();
  }

  private void SetUnlockSate()
  {
    var unlock = Singleton<GameData>.singleton.SystemData.AIStateUnlock;

    // Uses the same rule as _StageButton. With unlock 1, locks 0 and 1 are hidden and locks 2 and
    // up are shown.
    for (int i = 0; i < lockObject.Length; i++)
    {
      lockObject[i].SetActive(i > unlock);
    }
  }
  private void NextScene()
  {
    LoadingScene.Execute(GameConst.IN_GAME, 2);
    main._StopBGM();
  }
  private void ButtonColor(int _satge)
  {
    foreach (var item in colorTintObject)
    {
      item.SetActive(true);
    }
    // -1 means no selection, so every tint stays on.
    if (_satge == -1) return;

    colorTintObject[_satge].SetActive(false);
  }
  private void SelectReset()
  {
    var players = Singleton<Players>.singleton;
    players.gameAILevel = GameEnum.GameAILevel.None;
    ButtonColor(-1);
  }
}
