/*
 * Fills a battle panel for one player. SetInfo writes portrait, level and name once, UpdateInfo
 * animates the health bar toward current HP, and PlayBrushAnimation wipes two brush images in or
 * out. All data come from the Players singleton for the given player, and each animation is a
 * coroutine that steps once per fixed update.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class InfoContainer : MonoBehaviour {

	public PublicData publicData;
    [Space]
    public Scene02GameData sceneData;
    [Space]
    public Text nameText;
    public Text levelText;
    public Image illust;
    [Space]
    public Slider hpSlider;
    public Image hpBarImage;
    [Space]
    public Color[] hpColor;

    [Space]
    public Image brushImage1;
    public Image brushImage2;

    public void SetInfo(GameEnum.Player _player)
    {
		SetSprite (_player);
		SetLevel (_player);
		SetName (_player);
    }
    public void UpdateInfo(GameEnum.Player _player)
    {
		UpdateHp (_player);
    }

	private void UpdateHp(GameEnum.Player _player) {
		StartCoroutine (IESetHp (_player));
	}

	private IEnumerator IESetHp(GameEnum.Player _player){
		WaitForFixedUpdate wait = new WaitForFixedUpdate ();

		PlayerData playerData = Singleton<Players>.singleton.PlayerData(_player);
		float
			maxHp = playerData.maxHp,
			hp = playerData.hp;

		// Negative HP is clamped to zero both for display and in the stored player data.
		if (hp < 0) {
			hp = 0;
			playerData.hp = 0;
		}
		// Example: hp 30 of maxHp 120 gives 25, so the 0–100 slider walks toward 25.
		float hpPercent = hp / maxHp * 100f;
		hpSlider.maxValue = 100;

		while (true) {
			// compareHp is taken before the step, so the slider moves one point per fixed update.
			// Going from 100 to 25 takes about 75 updates, and the last one snaps to the exact
			// value.
			float compareHp = hpPercent - hpSlider.value;

			if (compareHp > 1) {
				hpSlider.value += GameConst.HP_SLIDER_MOVE_UNIT;
			} else if (compareHp < 1) {
				hpSlider.value -= GameConst.HP_SLIDER_MOVE_UNIT;
			}

			if (Mathf.Abs (compareHp) <= 1f) {
				hpSlider.value = hpPercent;
			}
				
			if (hpSlider.value >= GameConst.HP_BAR_COLOR_BLUE)
				hpBarImage.color = hpColor [0];
			else if (hpSlider.value >= GameConst.HP_BAR_COLOR_YELLOW)
				hpBarImage.color = hpColor [1];
			else
				hpBarImage.color = hpColor [2];

			yield return wait;

			// The exit is checked after the yield using the same compareHp, so the loop ends one
			// fixed update after the snap.
			if (Mathf.Abs (compareHp) <= 1f) {
				break;
			}
		}
	}


    public void PlayBrushAnimation(bool _reverse)
    {
        // Starts empty for a forward wipe and full for a reverse one, before the coroutine changes
        // them.
        brushImage1.fillAmount = _reverse ? 1 : 0;
        brushImage2.fillAmount = _reverse ? 1 : 0;
        StartCoroutine(IEPlayBrushAnimation(_reverse));
    }   
    private IEnumerator IEPlayBrushAnimation (bool _reverse)
    {
        WaitForFixedUpdate wait = new WaitForFixedUpdate();
        int direction = _reverse ? -1 : 1;

        // A forward wipe starts enlarged at 1.2 and shrinks by 0.04 per step while filling, while
        // a reverse wipe stays at scale 1.
        if (_reverse)
        {
            brushImage1.transform.localScale = new Vector2(1f, 1f);
            brushImage2.transform.localScale = new Vector2(1f, 1f);
        }
        else {
            brushImage1.transform.localScale = new Vector2(1.2f, 1.2f);
            brushImage2.transform.localScale = new Vector2(1.2f, 1.2f);
        }
        while (true)
        {
            // Brush 1 changes by 0.1 per step, about ten fixed updates. Brush 2 starts only after
            // it finishes and changes by 0.2 per step, about five.
            brushImage1.fillAmount += 0.1f * direction;
            if (_reverse)
            {
                if (brushImage1.fillAmount <= 0)
                    break;
            }
            else
            {
                brushImage1.transform.localScale -= new Vector3(0.04f * direction, 0.04f * direction);
                if (brushImage1.fillAmount >= 1)
                    break;
            }
            yield return wait;
        }
        while (true)
        {
            brushImage2.fillAmount += 0.2f * direction;
            if (_reverse)
            {
				if (brushImage2.fillAmount <= 0) {
					break;
				}
            }else
            {
                brushImage2.transform.localScale -= new Vector3(0.04f * direction, 0.04f * direction);
				if (brushImage2.fillAmount >= 1) {
					break;
				}
            }

            yield return wait;
        }
    }

	public void SetName(GameEnum.Player _player) {
        
		int dinoNumber = Singleton<Players>.singleton.PlayerData (_player).dinoNumber;
        nameText.text = DinoDataFunction.GetDinoName(dinoNumber);
	}

    private void SetLevel(GameEnum.Player _player) {
		levelText.text = "Lv " + Singleton<Players>.singleton.PlayerData (_player).stat.level;
	}

	private void SetSprite(GameEnum.Player _player) {
		int dinoNumber = Singleton<Players>.singleton.PlayerData (_player).dinoNumber;
		int dinoIndex = DinoDataFunction.GetNumberToIndex (dinoNumber);
		// headSprtie is indexed by position, so the creature number is first converted to its
		// index.
		illust.sprite = publicData.headSprtie [dinoIndex];
	}
}
