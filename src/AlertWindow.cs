/*
 * Shows a yes/no confirmation window and wires each button to run its optional callback and then
 * destroy the window. The static flag lets only the first Execute per window take effect.
 * OnDestroy resets the flag, so the next window accepts a call. Disabling the window, including
 * through AlertDisable, also destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public sealed class AlertWindow : MonoBehaviour
{
    private const string PATH = "Alert/AlertWindow";
    public static AlertWindow _instance;
    public static AlertWindow instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject prefab = Resources.Load<GameObject>(PATH);
                GameObject canvas = Instantiate(prefab, GameObject.Find("Canvas").transform);
                _instance = canvas.GetComponent<AlertWindow>();
            }
            return _instance;
        }
    }

    [Space]
    [Header("Button")]
    public Button yesButton;
    public Button noButton;
    [Space]
    public Text content;
    public Canvas canvas;
    /// <summary>
    /// Static, so it spans every window, not only this instance.
    /// </summary>
    static bool only = true;


    private void OnDisable()
    {
        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        only = true;
    }

    public void Execute(string _text, System.Action _yesAction, System.Action _noAction, int _fontSize = 32)
    {
        // A second Execute while a window exists is ignored, along with its text and callbacks.
        if (only)
        {
            only = false;
            canvas.overrideSorting = true;
            content.fontSize = _fontSize;
            content.text = _text;

            yesButton.onClick.AddListener(() =>
            {
                // The callback runs before the window is destroyed, so it can still read the
                // window's state.
                if (_yesAction is not null) _yesAction();

                Destroy(gameObject);
            });
            noButton.onClick.AddListener(() =>
            {
                if (_noAction is not null) _noAction();

                Destroy(gameObject);
            });
        }
    }

    public void AlertDisable()
    {
        if (gameObject != null)
        {
            gameObject.SetActive(false);
        }
    }
}
