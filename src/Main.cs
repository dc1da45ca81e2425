/*
 * Drives the main screen: localized menu labels, a title image that fades after four seconds, the
 * selected dinosaur's Spine model, background music and a ten-minute reward cooldown. Start runs
 * each piece once; language changes re-run SetLanguage through an event subscribed while enabled.
 * The cached dinosaur data from Awake is used to pick skins whenever the model is rebuilt,
 * including when Management calls SetSelectSpine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Main : MonoBehaviour
{
	public enum RewardStat
	{
		Wait,
		CheckSuccess,
		InternetError,
		TimerError,
	}

	/// <summary>
	/// Cached in Awake so Start and later calls already have it.
	/// </summary>
	private Dictionary<int, DinoData.Dino> data;
	public PublicData publicData;
	public ResourceBanner resourceBanner;
	public Buttons buttons;
	[Space]
	public GameObject mainObject;
	[Space]
	public AudioClip bgm;
	[Header("UI Lnaguage")]
	public Text gacha;
	public Text dinoBattle;
	public Text shop;
	public Text dinoSetting;
	public Text levelUpCenter;
	public Image titleImage;
	[Space]
	public Sprite titleEn;
	public Sprite titleJa;
	public Sprite titleKo;
	[Space]
	public Transform spinePosition;
	private DinoSpine dinoSpine;

	[HideInInspector]
	public RewardStat rewardStat;
	[Space]
	public Image rewardButtotTopImage;
	public Text rewardTimerText;
	public GameObject rewardInfoObjectFull;
	public GameObject rewardInfoObjectHalf;
	public GameObject timerObject;

	void Awake()
	{
		data = Singleton<GameData>.singleton.DinoData.data;
	}
	void Start()
	{
		SetLanguage();
		TitleFadeOut();
		SetSelectSpine();
		StartBGM();
		StartRewardTimer();
	}
	void OnEnable()
	{
		EventManager.AddListening(EventManager.Events.LanguageEvent, SetLanguage);
	}
	void OnDisable()
	{
		EventManager.RemoveListening(EventManager.Events.LanguageEvent, SetLanguage);
		// Also ends the reward timer and title fade; Start does not run again on re-enable, so
		// StartRewardTimer must be called to resume the timer.
		StopAllCoroutines();
	}

	void SetLanguage()
	{
		gacha.text = Xml.GetXmlString(Xml.UIElement.DinoGacha);
		dinoBattle.text = Xml.GetXmlString(Xml.UIElement.DinoBattle);
		shop.text = Xml.GetXmlString(Xml.ResourceElement.Shop);
		dinoSetting.text = Xml.GetXmlString(Xml.UIElement.DinoManagement);
		levelUpCenter.text = Xml.GetXmlString(Xml.UIElement.LevelUp) + "\n" + Xml.GetXmlString(Xml.UIElement.Center);
		LanguageUtil.SelectByLanguage( 
			()=>{ titleImage.sprite = titleEn; },
			()=>{ titleImage.sprite = titleEn; },
			()=>{ titleImage.sprite = titleKo; }
		);
		// Sizes the image to the chosen sprite, since the title sprites can differ in size.
		titleImage.SetNativeSize();
	}

	void TitleFadeOut()
	{
		StartCoroutine(IETitleFadeOut());
	}
	IEnumerator IETitleFadeOut()
	{
		float alpha = 1;
		// Keeps the title fully visible for four seconds, then lowers alpha by 0.05 per step and
		// hides the image once alpha reaches 0 or below.
		yield return new WaitForSeconds(4f);
		while (true)
		{
			alpha -= 0.05f;
			titleImage.color = new Color(1, 1, 1, alpha);
			if (titleImage.color.a <= 0)
			{
				titleImage.gameObject.SetActive(false);
			}
			yield return new WaitForSeconds(Time.deltaTime);
		}
	}
	public void ViewMain()
	{
		mainObject.SetActive(true);
	}

	void StartBGM()
	{
		Singleton<SoundManager>.singleton.BGMPlay(bgm);
	}
	public void _StopBGM()
	{
		StartCoroutine(IEStopBGM());
	}
	IEnumerator IEStopBGM()
	{
		while (true)
		{
			// Calls BGMSumVolume(-0.06f) every frame; when its returned value is 0 or below, music
			// stops and volume goes back to 1 so the next track starts at full volume.
			if (0 >= Singleton<SoundManager>.singleton.BGMSumVolume(-0.06f))
			{
				Singleton<SoundManager>.singleton.BGMStop();
				Singleton<SoundManager>.singleton.BGMSetVolume(1);
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// メインスパインを設定する
	/// </summary>
	public void SetSelectSpine()
	{
		int number = Singleton<Players>.singleton.PlayerData(GameEnum.Player.Player).dinoNumber;
		int index = DinoDataFunction.GetNumberToIndex(number);
		// Old models are destroyed first so only one Spine object sits under spinePosition.
		foreach (Transform child in spinePosition)
		{
			Destroy(child.gameObject);
		}
		bool isDouble = DinoDataFunction.GetIsDoubleRootSkin(number, data[number].currentSkin);
		GameObject obj = publicData.GetDinoUI(index, number, isDouble);

		GameObject spine = Instantiate(obj, spinePosition);
		dinoSpine = spine.GetComponent<DinoSpine>();
		int skinNum = data[number].currentSkin;
		// Skins 0 to 3 map to none and skin1 to skin3; any other value leaves the prefab's own
		// skin.
		switch (skinNum)
		{
			case 0:
				dinoSpine.SetSkin(SpineController.Skin.none);
				break;

			case 1:
				dinoSpine.SetSkin(SpineController.Skin.skin1);
				break;

			case 2:
				dinoSpine.SetSkin(SpineController.Skin.skin2);
				break;

			case 3:
				dinoSpine.SetSkin(SpineController.Skin.skin3);
				break;
		}
		bool isRobot = DinoDataFunction.GetIsRobot(number, skinNum);
		// Robot skins use a different stand motion, so the robot flag is derived from both number
		// and skin.
		dinoSpine.SetStand(isRobot);
	}
	public void _SpineClick()
	{
		int number = Singleton<Players>.singleton.PlayerData(GameEnum.Player.Player).dinoNumber;
		int skinNum = data[number].currentSkin;
		bool isRobot = DinoDataFunction.GetIsRobot(number, skinNum);
		if (isRobot)
		{
			// The cry starts only if the matching cry motion is not already playing, so repeated
			// taps do not restart it.
			if (!dinoSpine.CompareCurrentMotion(SpineController.motion.R_cry))
			{
				dinoSpine.Cry(isRobot);
			}
		}
		else
		{
			if (!dinoSpine.CompareCurrentMotion(SpineController.motion.N_cry))
			{
				dinoSpine.Cry(isRobot);
			}
		}
	}

	public void StartRewardTimer()
	{
		StartCoroutine(IERewardTimer());
	}

	IEnumerator IERewardTimer()
	{
		System.TimeSpan minute10 = new System.TimeSpan(0, 10, 0);
		while (true)
		{
			System.TimeSpan gap = System.DateTime.Now - Singleton<GameData>.singleton.SystemData.RewardTime;
			// プレイヤーが時間を戻したとき
			if (System.DateTime.Now <= Singleton<GameData>.singleton.SystemData.RewardTime)
			{
				Singleton<GameData>.singleton.SystemData.RewardTime = System.DateTime.Now;
			}
			if (minute10 > gap)
			{
				rewardInfoObjectFull.SetActive(false);
				rewardInfoObjectHalf.SetActive(true);
				timerObject.SetActive(true);
				rewardButtotTopImage.color = Color.gray;
				// Remaining time is ten minutes minus the elapsed gap, e.g. 3:20 elapsed shows
				// "06:40".
				System.TimeSpan remaing = minute10 - gap;
				rewardTimerText.text = string.Format("{0:D2}:{1:D2}", remaing.Minutes, remaing.Seconds);
			}
			else
			{
				rewardInfoObjectFull.SetActive(true);
				rewardInfoObjectHalf.SetActive(false);
				timerObject.SetActive(false);
				rewardButtotTopImage.color = Color.white;
			}

			// Real-time wait, so the countdown keeps updating when Time.timeScale changes.
			yield return new WaitForSecondsRealtime(1);
		}
	}

	public bool CheckRewardTime()
	{
		System.TimeSpan minute10 = new System.TimeSpan(0, 10, 0);
		System.TimeSpan gap = System.DateTime.Now - Singleton<GameData>.singleton.SystemData.RewardTime;
		// Uses the same ten-minute threshold as the timer display, ready once the gap is at least
		// ten minutes.
		return gap >= minute10;
	}
}
