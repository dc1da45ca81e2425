/*
 * Opens a dinosaur's story page with its text, looked up by dinosaur number, and its illustration,
 * taken by index from publicData. Tapping the background hides or shows the text, backdrop and
 * close button together so the picture can be seen alone. The close button leaves through
 * UIObejctDeepManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class MStory : MonoBehaviour
{
    [Space]
    public PublicData publicData;
    public Buttons buttons;

    [Space]
    public GameObject stoeyBackgroundObject;
    public GameObject stoeyCancelButtonObject;
    public Image storyIllustImage;
    public Text storyText;

    /// <summary>
    /// Flipped on each background tap; true means the text, backdrop and close button are shown.
    /// </summary>
    private bool storyStat = true;

    /// <summary>
    /// 화면 설정
    /// </summary>
    public void StoryActive(int _dinoNum, int _dinoIndex)
    {
        UIObejctDeepManager.PushWindow(gameObject);
        storyStat = true;
        stoeyBackgroundObject.SetActive(storyStat);
        stoeyCancelButtonObject.SetActive(storyStat);
        storyText.gameObject.SetActive(storyStat);
        storyText.text = Xml.GetXmlString(ref Xml.DinoStory, "Dino" + _dinoNum);
        storyIllustImage.sprite = publicData.illustSprite[_dinoIndex];
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 버튼 시스템에서 사용
    /// </summary>
    public void _StoryCancelButton()
    {
        UIObejctDeepManager.EscapeKeyDown();
    }

    /// <summary>
    /// 버튼 시스템에서 사용
    /// </summary>
    public void _StoryBackgroundClick()
    {
        buttons._ClickSound();
        storyStat = !storyStat;
        stoeyBackgroundObject.SetActive(storyStat);
        stoeyCancelButtonObject.SetActive(storyStat);
        storyText.gameObject.SetActive(storyStat);
    }
}
