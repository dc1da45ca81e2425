/*
 * Startup singleton that, in Awake, restores the saved language if one was stored, applies the
 * saved sound option to music and effects, and makes sure the saved player dinosaur number is one
 * of the configured dinosaurs.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class Init : Singleton<Init> {

    private void Awake() {
        Init_Language();
        Init_Sound();
        Init_Number();

        print("B : 36");
    }
    private void Init_Language() {
        // Without a stored value the current language is kept.
        if (DataManager.CheckingData("INT_" + DataManager.intData.Language)) {
            LanguageUtil.Language = (SystemLanguage)DataManager.LoadIntData(DataManager.intData.Language, 0);
        }
    }
    private void Init_Sound() {
        bool mute = DataManager.GetBool(DataManager.boolData.Option_Sound);
        // The single sound option mutes or unmutes music and effects together.
        Singleton<SoundManager>.singleton.BGMMute(mute);
        Singleton<SoundManager>.singleton.SEMute(mute);
    }
    private void Init_Number() {
        var dinoNumbers = new List<int>(DinoSetting.setting.Keys);
        int playerNumber = DataManager.LoadIntData(DataManager.intData.playerNumber, 0);
        // An unknown number is replaced with 1, and so is the default 0 returned when nothing is
        // saved, unless 0 is a configured key.
        if (!dinoNumbers.Contains(playerNumber)) {
            DataManager.SaveIntData(DataManager.intData.playerNumber, 1);
        }
    }
}
