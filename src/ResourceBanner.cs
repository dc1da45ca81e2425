/*
 * Shows the player's coin count and moves the banner between a main-screen spot and a spot shared
 * by the gacha, shop and stat-up screens. It redraws whenever UpdateResource fires while the
 * object is active, subscribing in OnEnable and unsubscribing in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourceBanner : MonoBehaviour
{
    public Text dinoCoinText;

    public Canvas canvas;
    public RectTransform rect;

    /// <summary>
    /// Turning the object off and on runs OnDisable and then OnEnable, which leaves exactly one
    /// UpdateResource listener registered.
    /// </summary>
    private void Start()
    {
        SetResource();
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    private void OnEnable()
    {
        EventManager.AddListening(EventManager.Events.UpdateResource, SetResource);
    }

    private void OnDisable()
    {
        EventManager.RemoveListening(EventManager.Events.UpdateResource, SetResource);
    }

    private void SetResource()
    {
        dinoCoinText.text = GameData.singleton.SystemData.DinoCoin.ToString();
    }

    public void ResourceMoveMain()
    {
        rect.anchoredPosition = new Vector2(-12f, -41f);
        SetCanvas(false);
    }

    public void ResourceMoveGacha()
    {
        rect.anchoredPosition = new Vector2(-20f, -10f);
        SetCanvas(true);
    }

    public void ResourceMoveShop()
    {
        rect.anchoredPosition = new Vector2(-20f, -10f);
        SetCanvas(true);
    }

    public void ResourceMoveStatUp()
    {
        rect.anchoredPosition = new Vector2(-20f, -10f);
        SetCanvas(true);
    }

    /// <summary>
    /// With true, a Canvas is added if missing and set to override sorting at order 1, so the
    /// banner sorts independently of its parent canvas. The off/on toggle then reruns the listener
    /// setup. With false, any existing canvas is destroyed.
    /// </summary>
    private void SetCanvas(bool _set)
    {
        if (_set)
        {
            if (canvas == null)
            {
                canvas = gameObject.AddComponent<Canvas>();
            }

            canvas.overrideSorting = true;
            canvas.sortingOrder = 1;
            gameObject.SetActive(false);
            gameObject.SetActive(true);
        }

        else
        {
            if (canvas != null)
            {
                Destroy(canvas);
            }
        }
    }
}
