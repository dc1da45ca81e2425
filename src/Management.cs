/*
 * Runs the dinosaur management window: one card per setting, paged and filtered by MDropdown, with
 * a stat panel and unlock progress sliders. Awake creates the cards once; each OnEnable pushes the
 * window, refreshes every card, opens the page holding the player's dinosaur and shows its info.
 * Clicking an unlocked card makes it the player's dinosaur and rebuilds the main-screen model,
 * while a locked card opens MBuyQuestion with a callback that unlocks it. Disabling the window
 * shows the main screen again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Management : MonoBehaviour
{
	[HideInInspector]
	public Dictionary<int, DinoData.Dino> data;
	[HideInInspector]
	public Dictionary<int, DinoSetting.Dino> setting;
	public Main main;
	[Space]
	public PublicData publicData;
	public Buttons buttons;
	[Space]
	public MInfo mInfo;
	public MDropdown mDropdown;
	public MBuyQuestion mBuyQuestion;
	[Space]
	public Transform cardContentTransform;
	public GameObject cardPrefab;
	[Header("UI Lnaguage Text")]
	public Text dinoManagement;
	public Text UnusedPoints;

	/// <summary>
	/// Setting indexes of the cards passing the current filter, in display order; rebuilt on every
	/// page change.
	/// </summary>
	private List<int> activeList;

	/// <summary>
	/// Looked up as cardList[setting index], so cards must be added here in index order.
	/// </summary>
	private List<DinoCard> cardList = new List<DinoCard>();

	public Sprite[] pageButtonSprites;

	public Image[] pageButtonImages;

	[Header("Info")]
	public Text dinoNameText;
	public Text dinoLevelText;
	public Text attakLevelText;
	public Text smashLevelText;
	public Text defenceLevelText;
	public Text vitalityLevelText;
	public Text UnusedPointsText;
	[Space]
	public Image IllustImage;

	[Header("Sliders")]
	public Slider dinoSlider;
	public Slider etcSlider;
	public Text collecte;
	public Text dinoSliderText;
	public Text etcSliderText;

	void Awake()
	{
		data = Singleton<GameData>.singleton.DinoData.data;
		setting = DinoSetting.setting;
		Init();
	}

	void OnEnable()
	{
		UIObejctDeepManager.PushWindow(gameObject);
		int number = Singleton<Players>.singleton.PlayerData(GameEnum.Player.Player).dinoNumber;
		int index = DinoDataFunction.GetNumberToIndex(number);
		SetLanguageText();
		CardAllUpdate();
		EnablePage(index);
		UpdateMainSliderText();
		UpdateInfo(number);
	}

	void OnDisable()
	{
		main.ViewMain();
	}

	private void Init()
	{
		foreach (var pair in setting)
		{
			GameObject card = Instantiate(cardPrefab, cardContentTransform);
			DinoCard component = card.GetComponent<DinoCard>();
			component.index = pair.Value.index;
			component.number = pair.Key;
			component.selectFunction = DinoCard.SelectFunction.Management;
			component.management = this;
			component.SetIllust(publicData.headSprtie[pair.Value.index]);

			// Marks cards whose number appears in the newly updated dinosaur list.
			for (int j = 0; j < GameConst.NEW_UPDATE_DINO_NUMBERS.Length; ++j)
			{
				int newUpdateNumber = GameConst.NEW_UPDATE_DINO_NUMBERS[j];
				if (newUpdateNumber == pair.Key)
				{
					component.newUpdateDino = true;
					break;
				}
			}

			cardList.Add(component);
		}
		CardAllUpdate();
	}

	public void DinoClick(int _index, int _number)
	{
		if (data[_number].unlock.dino)
		{
			int playerNumber = Singleton<Players>.singleton.PlayerData(GameEnum.Player.Player).dinoNumber;
			int playerIndex = DinoDataFunction.GetNumberToIndex(playerNumber);
			buttons._ClickSound();
			// Clears the highlight on the player's previous card.
			CardSelectUpdate(playerIndex, false);

			// 必ずカーソルを指定している枠に表示したいので、コード上の二重実装を行っている
			CardSelectUpdate(_index, true);

			// The player's dinosaur changes only after the card highlights, then the stat panel
			// and main model follow.
			Singleton<Players>.singleton.PlayerData(GameEnum.Player.Player).dinoNumber = _number;
			UpdateInfo(_number);
			main.SetSelectSpine();
		}
		else
		{
			buttons._CancelSound();
			mBuyQuestion.ViewBuyQuestion(MBuyQuestion.BuyType.Dino,
				() =>
				{
					data[_number].unlock.dino = true;
					CardSelectUpdate(_index, false);
					UpdateMainSliderText();
					EventManager.TriggerEvent(EventManager.Events.GpgsClassExpUiUpdate);
				}
			);
		}
	}

	public void _ManagementCancelButton()
	{
		UIObejctDeepManager.EscapeKeyDown();
	}

	public void _InfoViewButton()
	{
		buttons._ClickSound();
		mInfo.ViewInfo();
	}

	private void SetLanguageText()
	{
		dinoManagement.text = Xml.GetXmlString(Xml.UIElement.DinoManagement);
		UnusedPoints.text = Xml.GetXmlString(Xml.UIElement.UnusedPoints);
	}

	private void CardAllUpdate()
	{
		int selectNumber = Singleton<Players>.singleton.PlayerData(GameEnum.Player.Player).dinoNumber;
		int selectIndex = DinoDataFunction.GetNumberToIndex(selectNumber);
		foreach (var pair in setting)
		{
			// Exactly one card, the player's current one, gets the player highlight, and every
			// enemy highlight is cleared.
			cardList[pair.Value.index].playerSelect = selectIndex == pair.Value.index;
			cardList[pair.Value.index].enemySelect = false;
			cardList[pair.Value.index].CardUpdate();
		}
	}

	public void CardSelectUpdate(int _selectIndex, bool _select)
	{
		// 必して必要な処理
		cardList[_selectIndex].playerSelect = _select;
		cardList[_selectIndex].enemySelect = false;

		cardList[_selectIndex].CardUpdate();
	}

	private void EnablePage(int _index)
	{
		// Integer division picks the page, e.g. with a page size of 12 index 25 is on page 2; this
		// matches the card's list position when the filter is All.
		int pageIndex = Mathf.FloorToInt(_index / GameConst.PAGE_MAX_COUNT);
		_PageButton(pageIndex);
	}

	public void _PageButton(int _pageIndex)
	{
		// The filter is read again on every page change so a new dropdown group applies right
		// away.
		activeList = mDropdown.GetDropdownGroupIndexList();
		SetPageView(_pageIndex);
		SetPageButtonImage(_pageIndex);
	}

	private void SetPageView(int _pageIndex)
	{
		// A page shows list positions from begin up to but not including end, e.g. page 1 of size
		// 12 covers positions 12 to 23.
		int beginIndex = _pageIndex * GameConst.PAGE_MAX_COUNT;
		int endIndex = (_pageIndex + 1) * GameConst.PAGE_MAX_COUNT;
		// Every card is hidden first so cards outside the filter stay hidden.
		for (int i = 0; i < cardList.Count; ++i)
		{
			cardList[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < activeList.Count; ++i)
		{
			if (i >= beginIndex && i < endIndex)
			{
				cardList[activeList[i]].gameObject.SetActive(true);
			}
			else
			{
				cardList[activeList[i]].gameObject.SetActive(false);
			}
		}
	}

	private void SetPageButtonImage(int _pageIndex)
	{
		// One button per started page, e.g. 30 cards of 12 per page give 3; at most four buttons
		// exist, so pageButtonImages needs at least four entries.
		int buttonNum = Mathf.CeilToInt(activeList.Count / (float)GameConst.PAGE_MAX_COUNT);
		for (int i = 0; i < 4; ++i)
		{
			if (i < buttonNum)
			{
				pageButtonImages[i].gameObject.SetActive(true);
				// The current page uses sprite 0 and the others sprite 1.
				pageButtonImages[i].sprite = _pageIndex == i ? pageButtonSprites[0] : pageButtonSprites[1];
			}
			else
			{
				pageButtonImages[i].gameObject.SetActive(false);
			}
		}
	}

	public void UpdateInfo(int _dinoNum)
	{
		int number = _dinoNum;
		int index = DinoDataFunction.GetNumberToIndex(number);

		int level = data[number].stat.level;
		int attackLevel = data[number].stat.attackLevel;
		int smashLevel = data[number].stat.smashLevel;
		int defenceLevel = data[number].stat.defenceLevel;
		int vitalityLevel = data[number].stat.vitalityLevel;

		IllustImage.sprite = publicData.headSprtie[index];
		dinoNameText.text = DinoDataFunction.GetDinoName(number);

		dinoLevelText.text = "Lv " + level;
		// Displayed values are stats computed from each level, not the levels themselves.
		attakLevelText.text = DinoDataFunction.GetStat(GameEnum.Stat.Attack, attackLevel).ToString();
		smashLevelText.text = DinoDataFunction.GetStat(GameEnum.Stat.Smash, smashLevel).ToString();
		defenceLevelText.text = DinoDataFunction.GetStat(GameEnum.Stat.Defence, defenceLevel).ToString();
		vitalityLevelText.text = DinoDataFunction.GetStat(GameEnum.Stat.Vitality, vitalityLevel).ToString();
		int[] statLevels = { attackLevel, smashLevel, defenceLevel, vitalityLevel };
		// Unused points come from the overall level and the four stat levels together.
		UnusedPointsText.text = DinoDataFunction.GetReaminingPoint(level, statLevels).ToString();
	}

	private void UpdateMainSliderText()
	{
		List<int> dinoUnlockCount = DinoDataFunction.GetDinoUnlockCount();
		List<int> etcUnlockCount = DinoDataFunction.GetEtcUnlockCount();
		int currentDinoUnlock = dinoUnlockCount[0];
		int maxDinoUnlock = dinoUnlockCount[1];
		int currentEtcUnlock = etcUnlockCount[0];
		int maxEtcUnlock = etcUnlockCount[1];
		// Sliders are on a 0 to 100 scale, e.g. 6 of 24 unlocked gives 25.
		dinoSlider.value = (float)currentDinoUnlock / maxDinoUnlock * 100f;
		etcSlider.value = (float)currentEtcUnlock / maxEtcUnlock * 100f;
		collecte.text = Xml.GetXmlString(Xml.UIElement.Collect);
		dinoSliderText.text = Xml.GetXmlString(Xml.DinoUIElement.Dino) + " " + currentDinoUnlock + "/" + maxDinoUnlock;
		etcSliderText.text = Xml.GetXmlString(Xml.UIElement.Etc) + " " + currentEtcUnlock + "/" + maxEtcUnlock;
	}
}
