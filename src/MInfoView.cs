/*
 * Shows the header of the info screen for the dinosaur MInfo currently holds: its name and skin
 * name, a level bar and its group emblem. Everything is set on enable. UpdateInfoViewText is
 * public so the skin panel can refresh the names after a skin switch.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MInfoView : MonoBehaviour
{
    private Dictionary<int, DinoData.Dino> data;

    [Space]
    public PublicData publicData;

    [Space]
    public MInfo mInfo;

    [Space]
    public Image emblemImage;

    [Space]
    public Text nameText;
    public Text skinText;

    [Space]
    public Slider levelSlider;
    public Text levelText;

    void Awake()
    {
        data = Singleton<GameData>.singleton.DinoData.data;
    }

    void OnEnable()
    {
        UpdateInfoViewText(mInfo.dinoNumber);
        UpdateLevelUI(mInfo.dinoNumber);

        SetEmblem(DinoSetting.setting[mInfo.dinoNumber].group);
    }

    public void UpdateInfoViewText(int _dinoNum)
    {
        nameText.text = DinoDataFunction.GetDinoName(_dinoNum);
        skinText.text = DinoDataFunction.GetSkinName(_dinoNum, data[_dinoNum].currentSkin);
    }

    /// <summary>
    /// At or above MAX_LEVEL the bar is drawn full, as 10 of 10. Below it, the maximum is the exp
    /// needed at the current level and the value is the stored exp.
    /// </summary>
    void UpdateLevelUI(int _dinoNum)
    {
        int level = data[_dinoNum].stat.level;

        if (level >= GameConst.MAX_LEVEL)
        {
            levelSlider.maxValue = 10;
            levelSlider.value = 10;
        }

        else
        {
            levelSlider.maxValue = DinoDataFunction.GetLevelToNeedExp(level);
            levelSlider.value = data[_dinoNum].stat.exp;
        }

        levelText.text = "Lv " + level;
    }

    /// <summary>
    /// Each group maps to a fixed emblem slot from 0 to 7, and any unlisted group shares slot 7
    /// with Independent. After the swap the image is resized to the sprite's native size.
    /// </summary>
    void SetEmblem(DinoSetting.Group _group)
    {
        switch (_group)
        {
            case DinoSetting.Group.StormDragon:
                emblemImage.sprite = publicData.emblemSprtie[0];
                break;

            case DinoSetting.Group.HolyDino:
                emblemImage.sprite = publicData.emblemSprtie[1];
                break;

            case DinoSetting.Group.DoubleTarget:
                emblemImage.sprite = publicData.emblemSprtie[2];
                break;

            case DinoSetting.Group.BlackUnion:
                emblemImage.sprite = publicData.emblemSprtie[3];
                break;

            case DinoSetting.Group.MachineCorps:
                emblemImage.sprite = publicData.emblemSprtie[4];
                break;

            case DinoSetting.Group.PteranLab:
                emblemImage.sprite = publicData.emblemSprtie[5];
                break;

            case DinoSetting.Group.BladeOfNinja:
                emblemImage.sprite = publicData.emblemSprtie[6];
                break;

            case DinoSetting.Group.Independent:
                emblemImage.sprite = publicData.emblemSprtie[7];
                break;

            default:
                emblemImage.sprite = publicData.emblemSprtie[7];
                break;
        }

        emblemImage.SetNativeSize();
    }
}
