/*
 * Shows the enemy's announced move for the coming round. SetRandom rolls a pick and stores it
 * twice, as an enum and as an index. SetIcon and SetText later turn that stored pick into an icon,
 * a localized label and a percentage.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionInfoEnemy : MonoBehaviour
{
    GameEnum.Action randomAction;
    int randomActionNum;

    public EasyTween tween;

    [Space]
    public Text actionText;
    public Text percentText;

    [Space]
    public GameObject[] actionObject;

    public void PlayTween()
    {
        tween.OpenCloseObjectAnimation();
    }

    public void SetRandom()
    {
        // Unity's integer Random.Range excludes its upper bound, so the index is 0, 1 or 2, mapped
        // below in the order Attack, Smash, Defence.
        randomActionNum = Random.Range(0, 3);
        switch (randomActionNum)
        {
            case 0:
                randomAction = GameEnum.Action.Attack;
                break;
            case 1:
                randomAction = GameEnum.Action.Smash;
                break;
            case 2:
                randomAction = GameEnum.Action.Defence;
                break;
        }
    }

    public void SetIcon()
    {
        actionObject[0].SetActive(false);
        actionObject[1].SetActive(false);
        actionObject[2].SetActive(false);

        switch (randomAction)
        {
            case GameEnum.Action.Attack:
                actionObject[0].SetActive(true);
                break;
            case GameEnum.Action.Smash:
                actionObject[1].SetActive(true);
                break;
            case GameEnum.Action.Defence:
                actionObject[2].SetActive(true);
                break;
        }
    }

    public void SetText()
    {
        switch (randomAction)
        {
            case GameEnum.Action.Attack:
                actionText.text = Xml.GetXmlString(Xml.DinoUIElement.Attack);
                break;
            case GameEnum.Action.Smash:
                actionText.text = Xml.GetXmlString(Xml.DinoUIElement.Smash);
                break;
            case GameEnum.Action.Defence:
                actionText.text = Xml.GetXmlString(Xml.DinoUIElement.Defence);
                break;
            default:
                break;
        }

        // The percentage is read at the rolled index, so entry 0, 1 or 2 of the list is shown for
        // Attack, Smash or Defence.
        percentText.text = AIFunction.GetPercent()[randomActionNum].ToString() + "%";
    }
}
