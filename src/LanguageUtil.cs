/*
 * Stores the chosen SystemLanguage through DataManager and picks an action or a string for it.
 * Only English and Korean get their own branch; any other language uses the English choice.
 */
using System;
using UnityEngine;

public sealed class LanguageUtil
{
    static SystemLanguage language;
    public static SystemLanguage Language
    {
        get
        {
            // Reads storage on every get, with Unknown as the fallback when nothing is stored, so
            // the static field only mirrors the last value read or written.
            language = (SystemLanguage)DataManager.LoadIntData(DataManager.intData.Language, (int)SystemLanguage.Unknown);
            if (language == SystemLanguage.Unknown) // 初回は言語がUnknownなのでOSの言語に合わせつつ保存しておく
            {
                language = Application.systemLanguage;
                DataManager.SaveIntData(DataManager.intData.Language, (int)language);
            }
            return language;
        }

        set
        {
            language = value;
            DataManager.SaveIntData(DataManager.intData.Language, (int)language);
        }
    }

    public static void SelectByLanguage(Action _en, Action _ja, Action _ko)
    {
        switch (Language)
        {
            case SystemLanguage.English:
                _en();
                break;
            case SystemLanguage.Korean:
                _ko();
                break;
            default:
                _en();//デフォルトEnglishにしておきます。
                break;
        }
    }

    /// <summary>
    /// Uses the same mapping as SelectByLanguage: Korean returns _ko, and every other language
    /// returns _en.
    /// </summary>
    public static string SelectString(string _en, string _ko)
    {
        switch (Language)
        {
            case SystemLanguage.English:
                return _en;
            case SystemLanguage.Korean:
                return _ko;
            default:
                return _en;
        }
    }
}
