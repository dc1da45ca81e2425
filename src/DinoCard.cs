/*
 * Drives one creature card in a grid, showing portrait, lock state, new badge, level bar and a
 * selection tint. Level, experience and unlock state are read from the shared game data by number.
 * Clicks are routed by selectFunction, and in management mode the card reports its index and
 * number to the owning Management. Callers set the hidden fields first, then call CardUpdate to
 * refresh the visuals.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DinoCard : MonoBehaviour {

	[HideInInspector]
	public bool newUpdateDino;
	/// <summary>
	/// number is the key into DinoData.data, so a number missing from that dictionary throws when
	/// the card updates; index only travels with it to the click handler.
	/// </summary>
	[HideInInspector]
	public int index, number;
    [HideInInspector]
    public bool playerSelect, enemySelect;
    [HideInInspector]
    public SelectFunction selectFunction;
    public enum SelectFunction {
        Management, BattleSelect
    }
	[HideInInspector]
	public Management management;

    [Header("Images")]
    public Image illustImage;
    public Image selectImage, selectOutLineImage;
    public Image sliderFillImage;

    [Header("GameObject")]
	public GameObject lockImageObject;
	public GameObject newTextObject;

	[Header("ETC")]
	public Slider levelSlider;
	public Text sliderText;

	#region ButtonClick
	public void _click() {
		switch (selectFunction) {
			case SelectFunction.Management:
				management.DinoClick (index, number);
				break;
			case SelectFunction.BattleSelect:
				
				break;
		}
	}
    #endregion

    public void SetIllust(Sprite _illustSprite) {
        illustImage.sprite = _illustSprite;
    }

    public void CardUpdate()
    {
        lockImageObject.SetActive ( !(Singleton<GameData>.singleton.DinoData.data[number].unlock.dino) );
		newTextObject.SetActive (newUpdateDino);
        UpdateSlider();
        // playerSelect wins over enemySelect: green for the player, red for the enemy, and fully
        // transparent when neither is set.
        if (playerSelect)
        {
            selectOutLineImage.color = selectImage.color = new Color32(70, 250, 70, 255);
        }
        else if (enemySelect)
        {
            selectOutLineImage.color = selectImage.color = new Color32(250, 130, 130, 255);
        }
        else {
            selectOutLineImage.color = selectImage.color = new Color(0, 0, 0, 0);
        }
    }

	private void UpdateSlider() {
		Dictionary <int, DinoData.Dino > dinoDatas = Singleton<GameData>.singleton.DinoData.data;
		int nowLevel = dinoDatas [number].stat.level;

        // At level 100 or above the bar is shown full as 10 of 10. Below that its maximum is the
        // experience needed for the current level and its value is the stored experience.
        if (nowLevel >= GameConst.MAX_LEVEL) {
            levelSlider.maxValue = 10;
            levelSlider.value = 10;
        } else {
			levelSlider.maxValue = DinoDataFunction.GetLevelToNeedExp (nowLevel);
            levelSlider.value = dinoDatas[number].stat.exp;
        }

		sliderText.text = "Lv " + nowLevel;
	}
}
