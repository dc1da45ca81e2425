/*
 * Runs the opponent choice panel, which offers a random mode and a fixed mode. The choice is
 * stored as the BattleSelectType flag plus BattleSelectNumber, both read later by GetAIDinoNumber.
 * On Awake it builds one card per DinoSetting entry, and clicking a card saves its number and
 * redraws every card's selected state. The select viewer shows cards one page of
 * GameConst.PAGE_MAX_COUNT at a time, with up to four page buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DinoBattleSelect : MonoBehaviour
{
  public PublicData publicData;
  public Buttons buttons;

  [Space] public Sprite[] buttonSprite;
  [Space] public Image randomButtonImage;
  public Image selectButtonImage;

  public GameObject cardPrefab;
  public Transform cardContentTransform;
  public GameObject opponentSelectViewer;
  public Image[] pageButtonImages;

  /// <summary>
  /// cardList, cardIndexList and numList are all filled in DinoSetting.setting order. UpdateCard
  /// relies on numList[i] naming the card at cardList[i].
  /// </summary>
  private List<OpponentCard> cardList = new List<OpponentCard>();
  private List<int> cardIndexList = new List<int>();
  private List<int> numList = new List<int>(DinoSetting.setting.Keys);
  /// <summary>
  /// Set to false while paging is triggered from code, so _PageButton plays no click sound.
  /// </summary>
  private bool sound = true;

  private void Awake()
  {
    Init();
  }
  private void Init()
  {
    foreach (var item in DinoSetting.setting)
    {
      var cardObject = Instantiate(cardPrefab, cardContentTransform);
      var script = cardObject.GetComponent<OpponentCard>();
      script.index = item.Value.index;
      script.number = item.Key;
      script.battleSelect = this;
      script.select = false;
      script.SetIllust(publicData.headSprtie[item.Value.index]);
      cardList.Add(script);
      cardIndexList.Add(script.index);
    }
  }

  private void OnEnable()
  {
    var type = DataManager.GetBool(DataManager.boolData.BattleSelectType);
    var number = DataManager.LoadIntData(DataManager.intData.BattleSelectNumber);
    // A stored 0 is treated as having no choice yet, so 1 is written back before the cards are
    // drawn.
    if (number == 0)
    {
      number = 1;
      DataManager.SaveIntData(DataManager.intData.BattleSelectNumber, number);
    }

    if (type)
    {
      // 공룡 선택
      randomButtonImage.sprite = buttonSprite[1];
      selectButtonImage.sprite = buttonSprite[0];
    }
    else
    {
      // 랜덤 선택
      randomButtonImage.sprite = buttonSprite[0];
      selectButtonImage.sprite = buttonSprite[1];
    }
    UpdateCard(number);
  }


  public void _OpponentRandomButton()
  {
    buttons._ClickSound();
    DataManager.SetBool(DataManager.boolData.BattleSelectType, false);
    randomButtonImage.sprite = buttonSprite[0];
    selectButtonImage.sprite = buttonSprite[1];
  }
  public void _OpponentSelectButton()
  {
    buttons._ClickSound();
    DataManager.SetBool(DataManager.boolData.BattleSelectType, true);
    randomButtonImage.sprite = buttonSprite[1];
    selectButtonImage.sprite = buttonSprite[0];
    var number = DataManager.LoadIntData(DataManager.intData.BattleSelectNumber);
    // The saved number is turned into a card index so the viewer opens on the page holding that
    // card.
    var index = DinoDataFunction.GetNumberToIndex(number);

    EnablePage(index);

    UIObejctDeepManager.PushWindow(opponentSelectViewer);
    opponentSelectViewer.SetActive(true);
  }
  public void _OpponentSelectCancelButton()
  {
    UIObejctDeepManager.EscapeKeyDown();
  }
  public void CardClickFunction(int _index, int _num)
  {
    buttons._ClickSound();
    DataManager.SaveIntData(DataManager.intData.BattleSelectNumber, _num);
    UpdateCard(_num);
  }
  private void UpdateCard(int _number)
  {
    for (int i = 0; i < numList.Count; i++)
    {
      // Only the card with the matching number is marked selected. Every card is redrawn so
      // earlier selections clear.
      if (numList[i] == _number) cardList[i].select = true;
      else cardList[i].select = false;

      cardList[i].CardUpdate();
    }
  }

  private void EnablePage(int _index)
  {
    // Integer division already rounds down. For example, index 13 with a page size of 8 gives page
    // 1.
    var pageIndex = Mathf.FloorToInt(_index / GameConst.PAGE_MAX_COUNT);
    sound = false;
    _PageButton(pageIndex);
    sound = true;
  }

  public void _PageButton(int _pageIndex)
  {
    if (sound) buttons._ClickSound();
    SetPageView(_pageIndex);
    SetPageButtonImage(_pageIndex);
  }
  private void SetPageView(int _pageIndex)
  {
    // Page p covers the half-open range [p*size, (p+1)*size) of positions. Cards are reached
    // through cardList[cardIndexList[i]], which assumes each card's index equals its position in
    // cardList.
    var first = _pageIndex * GameConst.PAGE_MAX_COUNT;
    var end = (_pageIndex + 1) * GameConst.PAGE_MAX_COUNT;

    for (int i = 0; i < cardList.Count; i++)
    {
      cardList[i].gameObject.SetActive(false);
    }

    for (int i = 0; i < cardIndexList.Count; i++)
    {
      if (i >= first && i < end)
      {
        cardList[cardIndexList[i]].gameObject.SetActive(true);
      }
      else
      {
        cardList[cardIndexList[i]].gameObject.SetActive(false);
      }
    }
  }

  private void SetPageButtonImage(int _pageIndex)
  {
    // Rounds up so a partial last page still gets a button; 10 cards with a page size of 8 make 2
    // pages. Only four button slots exist, and the ones beyond maxPage are hidden.
    var maxPage = Mathf.CeilToInt(cardIndexList.Count / (float)GameConst.PAGE_MAX_COUNT);
    for (int i = 0; i < 4; i++)
    {
      if (i < maxPage)
      {
        pageButtonImages[i].gameObject.SetActive(true);
        pageButtonImages[i].sprite = _pageIndex == i ? buttonSprite[0] : buttonSprite[1];
      }
      else
      {
        pageButtonImages[i].gameObject.SetActive(false);
      }
    }
  }
}
