/*
 * Runs the skin row of the info screen: it shows the skin buttons the settings allow, highlights
 * and marks the current skin, and puts lock icons over locked ones. Choosing an unlocked skin
 * writes currentSkin and then passes the change on to the preview, the name text, the motion
 * panel, the main scene and the management list. Choosing a locked skin opens the buy prompt
 * instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MInfoSkin : MonoBehaviour
{
    private Dictionary<int, DinoData.Dino> data;
    private Dictionary<int, DinoSetting.Dino> setting;

    [Space]
    public Main scene01;
    public Buttons buttons;
    [Space]
    public Management management;
    public MInfo mInfo;
    public MInfoView mInfoView;
    public MInfoSpine mInfoSpine;
    public MInfoMotion mInfoMotion;
    public MInfoCollect mInfoCollect;
    public MBuyQuestion mBuyQuestion;


    [Space]
    public Sprite[] rectButtonSprite;

    [Space]
    public Image[] skinButtonImage;

    public GameObject[] skinLockObject;

    public GameObject[] skinSelectObject;

    [Header("UI Lnaguage Text")]
    public Text skin;
    public Text skin0;
    public Text skin1;
    public Text skin2;
    public Text skin3;

    void Awake()
    {
        data = Singleton<GameData>.singleton.DinoData.data;
        setting = DinoSetting.setting;
    }

    void OnEnable()
    {
        SetLanguageText();
        SetUseSkinButton(mInfo.dinoNumber);
        UpdateButton(mInfo.dinoNumber);
        UpdateSelect(mInfo.dinoNumber);
        UpdateUnlock(mInfo.dinoNumber);
    }

    void SetLanguageText()
    {
        skin.text = Xml.GetXmlString(Xml.DinoUIElement.Skin);

        skin0.text = Xml.GetXmlString(Xml.DinoUIElement.Skin0);
        skin1.text = Xml.GetXmlString(Xml.DinoUIElement.Skin1);
        skin2.text = Xml.GetXmlString(Xml.DinoUIElement.Skin2);
        skin3.text = Xml.GetXmlString(Xml.DinoUIElement.Skin3);
    }

    public void _SkinButtonClick(int _skinNum)
    {
        int dinoNum = mInfo.dinoNumber;
        int dinoIndex = mInfo.dinoIndex;

        if (data[dinoNum].unlock.skin[_skinNum])
        {
            buttons._ClickSound();

            // Nothing happens when the chosen skin is already the current one.
            if (data[dinoNum].currentSkin != 0 || _skinNum != 0)
            {
                if (data[dinoNum].currentSkin != _skinNum)
                {
                    // Written first because every refresh below reads currentSkin from the save
                    // data.
                    data[dinoNum].currentSkin = _skinNum;

                    mInfoSpine.PlayMotion(dinoIndex, dinoNum, MInfoSpine.Motion.Skin);

                    mInfoView.UpdateInfoViewText(dinoNum);

                    UpdateButton(mInfo.dinoNumber);
                    UpdateSelect(mInfo.dinoNumber);

                    // Motion button visibility is reset for the new skin before UpdateAll, since
                    // the set of motion buttons depends on the skin.
                    mInfoMotion.SetMotionNumberText(dinoNum);
                    mInfoMotion.SetUseAttackButton(dinoNum);
                    mInfoMotion.SetUseSmashButton(dinoNum);
                    mInfoMotion.SetUseDefenceButton(dinoNum);
                    mInfoMotion.UpdateAll(dinoNum);

                    scene01.SetSelectSpine();
                    management.UpdateInfo(dinoNum);
                }
            }
        }

        else
        {
            buttons._CancelSound();

            // The callback marks the skin unlocked and refreshes only the lock icons; it does not
            // switch to that skin.
            mBuyQuestion.ViewBuyQuestion(MBuyQuestion.BuyType.Skin, () =>
            {
                data[dinoNum].unlock.skin[_skinNum] = true;
                management.CardSelectUpdate(dinoIndex, true);
                UpdateUnlock(mInfo.dinoNumber);
                mInfoCollect.UpdateCollectText(dinoNum);
            });
        }
    }

    /// <summary>
    /// Indexes by currentSkin with no range check, so both the button and selection arrays need an
    /// entry for every stored skin value.
    /// </summary>
    void UpdateButton(int _number)
    {
        int skinNum = data[_number].currentSkin;

        for (int i = 0; i < skinButtonImage.Length; i++)
        {
            skinButtonImage[i].sprite = rectButtonSprite[1];
        }

        skinButtonImage[skinNum].sprite = rectButtonSprite[0];
    }

    void UpdateSelect(int _number)
    {
        int skinNum = data[_number].currentSkin;

        for (int i = 0; i < skinSelectObject.Length; i++)
        {
            skinSelectObject[i].SetActive(false);
        }

        skinSelectObject[skinNum].SetActive(true);
    }

    /// <summary>
    /// One lock icon per entry of skinLockObject, checked against the unlock.skin flag at the same
    /// index.
    /// </summary>
    void UpdateUnlock(int _number)
    {
        for (int i = 0; i < skinLockObject.Length; i++)
        {
            bool isUnlock = data[_number].unlock.skin[i];
            skinLockObject[i].SetActive(!isUnlock);
        }
    }

    /// <summary>
    /// Hides all skin buttons, then shows each one whose settings flag is true; the settings list
    /// must not be longer than the button array.
    /// </summary>
    public void SetUseSkinButton(int _number)
    {
        DinoSetting.Motion motion = setting[_number].motion;

        for (int i = 0; i < skinButtonImage.Length; i++)
        {
            skinButtonImage[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < motion.skin.Count; i++)
        {
            skinButtonImage[i].gameObject.SetActive(motion.skin[i]);
        }
    }
}
