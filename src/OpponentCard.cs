/*
 * Shows one opponent choice with a red tint when selected. A click marks it selected, then hands
 * index and number to the DinoBattleSelect, and the tint changes only when CardUpdate runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpponentCard : MonoBehaviour {

	[HideInInspector]
	public DinoBattleSelect battleSelect;
	[HideInInspector]
    public bool select;
    [HideInInspector]
    public int index, number;

    public Image illustImage;
    public Image selectImage;

    public void SetIllust(Sprite _illustSprite)
    {
        illustImage.sprite = _illustSprite;
    }

    public void CardUpdate()
    {
        selectImage.color = select ? (Color)new Color32(255, 121, 121, 255) : new Color(0, 0, 0, 0);
    }

	public void _Click () {
		select = true;
		battleSelect.CardClickFunction (index, number);
	}
}
