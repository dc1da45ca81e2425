/*
 * Scene controller for the battle. On start it fills the localized labels, starts the battle music
 * and shows the AI action readout only when the enemy-action cheat flag is saved as on. While
 * enabled it re-localizes the labels on language events, and on request it fades out the music or
 * writes a one-letter code for the enemy's chosen action.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InGame : MonoBehaviour {

    // ### 참조 ###
    public Buttons buttons;

    [Space]
    public AudioClip bgm;

    [Header("Cheat")]
    public GameObject cheatObject;
    public Text cheatText;

    [Header("UI Lnaguage Text")]
    public Text play;
    public Text guide;

    private void Start() {
        SetLanguage();
        StartBGM();

        // Read only once at start, so a later change to the flag does not show or hide the readout
        // in this scene.
        cheatObject.SetActive(DataManager.GetBool(DataManager.boolData.EnemyActionCheat));
    }
    private void OnEnable() {
        // Paired with the removal in OnDisable, so a disabled scene stops receiving language
        // events.
        EventManager.AddListening(EventManager.Events.LanguageEvent, SetLanguage);
    }
    private void OnDisable() {
        EventManager.RemoveListening(EventManager.Events.LanguageEvent, SetLanguage);
    }
    private void SetLanguage() {
        play.text = Xml.GetXmlString(Xml.UIElement.Battle) + "!";
        guide.text = Xml.GetXmlString(Xml.UIElement.AttackGuide);
    }

    private void StartBGM() {
        Singleton<SoundManager>.singleton.BGMPlay(bgm);
    }
    public void _StopBGM() {
        StartCoroutine(IEStopBGM());
    }
    private IEnumerator IEStopBGM() {
        while (true) {
            // Each frame lowers the volume by 0.06 and checks the returned value; once it reaches
            // 0 the music stops and the volume is set back to 1 for the next track.
            if (0 >= Singleton<SoundManager>.singleton.BGMSumVolume(-0.06f)) {
                Singleton<SoundManager>.singleton.BGMStop();
                Singleton<SoundManager>.singleton.BGMSetVolume(1f);
                yield break;
            }
            yield return null;
        }
    }

    public void _AIActionCheat() {
        // Any action not listed leaves the previous text unchanged.
        switch (Singleton<Players>.singleton.PlayerData(GameEnum.Player.Enemy).action) {
            case GameEnum.Action.None:
                cheatText.text = "-";
                break;
            case GameEnum.Action.Attack:
                cheatText.text = "A";
                break;
            case GameEnum.Action.Smash:
                cheatText.text = "S";
                break;
            case GameEnum.Action.Defence:
                cheatText.text = "D";
                break;
        }
    }

}
