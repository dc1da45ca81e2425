/*
 * Tracks open windows on a global stack and handles the Escape event: a press closes the most
 * recently pushed window, or opens the options screen when none is open, playing a cancel sound
 * either way. Four switches must all be on for Escape to do anything, and the stack is emptied on
 * each scene load.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIObejctDeepManager : Singleton<UIObejctDeepManager> {
    public static Stack<GameObject> windowStack = new Stack<GameObject>();
    private static bool enableLoading = true;
    private static bool enableOption = true;
    private static bool enableAlert = true;
    private static bool enableEtc = true;
    private const string clipPath = "Sound/sysCancel";
    /// <summary>
    /// Static, so the clip is loaded from Resources once and shared by every instance.
    /// </summary>
    private static AudioClip cancelClip;

    private void Awake() {
        if (cancelClip == null) {
            cancelClip = Resources.Load<AudioClip>(clipPath);
        }
    }

    private void OnEnable() {
        EventManager.AddListening(EventManager.Events.EscapeKeyPressEvent, EscapeKeyDown);
        SceneManager.sceneLoaded += LevelWasLoaded;
    }

    private void OnDisable() {
        EventManager.RemoveListening(EventManager.Events.EscapeKeyPressEvent, EscapeKeyDown);
        SceneManager.sceneLoaded -= LevelWasLoaded;
        StopAllCoroutines();
    }

    private void LevelWasLoaded(Scene scene, LoadSceneMode mode) {
        // Windows from the previous scene are destroyed on load, so their stale entries are
        // dropped here.
        windowStack.Clear();
    }

    public static void EscapeKeyDown() {
        if (windowStack.Count != 0 && GetFunction()) {
            GameObject obj = windowStack.Pop();

            SoundManager.singleton.SEPlay(cancelClip);

            // A destroyed window compares equal to null in Unity; its entry is still consumed and
            // the sound still plays.
            if (obj != null) {
                obj.SetActive(false);
            }
        }
        else if (windowStack.Count == 0 && GetFunction()) {
            SoundManager.singleton.SEPlay(cancelClip);
            Option._OptionActive(true);
        }
    }

    public static void PushWindow(GameObject _gameObject) {
        windowStack.Push(_gameObject);
    }

    public static void SetFunctionLoading(bool _set) {
        enableLoading = _set;
    }

    public static void SetFunctionOption(bool _set) {
        enableOption = _set;
    }

    public static void SetFunctionAlert(bool _set) {
        enableAlert = _set;
    }

    public static void SetFunctionEtc(bool _set) {
        enableEtc = _set;
    }

    static bool GetFunction() {
        return enableLoading && enableOption && enableAlert && enableEtc;
    }

    /// <summary>
    /// Throws InvalidOperationException when the stack is empty, as Stack.Pop does.
    /// </summary>
    public static void PopWindow() {
        windowStack.Pop();
    }
}
