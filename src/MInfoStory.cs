/*
 * Handles the story button on the info screen. An unlocked story opens MStory for the current
 * dinosaur. A locked one opens the buy prompt, whose callback unlocks the story and refreshes the
 * button, the management card and the collection text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MInfoStory : MonoBehaviour
{
    private Dictionary<int, DinoData.Dino> data;

    [Space]
    public Buttons buttons;
    [Space]
    public Management management;
    public MInfo mInfo;
    public MStory mStory;
    public MInfoCollect mInfoCollect;
    public MBuyQuestion mBuy;

    [Space]
    public Sprite[] rectButtonSprite;

    [Space]
    public Image storyButtonImage;

    public GameObject storyLockObject;

    [Header("UI Lnaguage Text")]
    public Text story;

    void Awake()
    {
        data = Singleton<GameData>.singleton.DinoData.data;
    }

    void OnEnable()
    {
        SetLanguageText();
        UpdateStoryUI(mInfo.dinoNumber);
    }

    void SetLanguageText()
    {
        story.text = Xml.GetXmlString(Xml.UIElement.Story);
    }

    public void _StoryButtonClick()
    {
        int dinoNum = mInfo.dinoNumber;
        int dinoIndex = mInfo.dinoIndex;

        if (data[dinoNum].unlock.story)
        {
            buttons._ClickSound();

            mStory.StoryActive(dinoNum, dinoIndex);
        }
        else
        {
            buttons._CancelSound();

            mBuy.ViewBuyQuestion(MBuyQuestion.BuyType.Story, () =>
            {
                data[dinoNum].unlock.story = true;
                management.CardSelectUpdate(dinoIndex, true);
                UpdateStoryUI(dinoNum);
                mInfoCollect.UpdateCollectText(dinoNum);
            });
        }
    }

    /// <summary>
    /// An unlocked story shows sprite 0 with no lock icon; a locked one shows sprite 1 with the
    /// lock icon.
    /// </summary>
    public void UpdateStoryUI(int _dinoNum)
    {
        bool isUnlock = data[_dinoNum].unlock.story;
        storyLockObject.SetActive(!isUnlock);
        storyButtonImage.sprite = isUnlock ? rectButtonSprite[0] : rectButtonSprite[1];
    }
}
