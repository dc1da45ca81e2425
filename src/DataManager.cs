/*
 * Small settings kept in PlayerPrefs, so they last across runs: flags under "BOOL_" + name
 * (stored as 1 or 0) and numbers under "INT_" + name.
 */
using UnityEngine;

public static class DataManager
{
    /// <summary>
    /// The key text is the member name, as in BOOL_GameGuide, so renaming a member leaves its saved
    /// value under the old key unread.
    /// </summary>
    public enum boolData
    {
        GameGuide,
        BattleSelectType,
        EnemyActionCheat,
        PlayerDamageCheat,
        EnemyDamageCheat,
        CheckDeletedBefore,
        Option_Sound
    }

    public enum intData
    {
        Language,
        playerNumber,
        BattleSelectNumber
    }

    private const string BOOL = "BOOL_";
    private const string INT = "INT_";

    public static bool GetBool(boolData _key)
    {
        // A flag never saved reads false, and so does any stored number other than 1.
        return PlayerPrefs.GetInt(BOOL + _key, 0) == 1;
    }

    public static void SetBool(boolData _key, bool _value)
    {
        PlayerPrefs.SetInt(BOOL + _key, _value ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static int LoadIntData(intData _key, int _defaultValue = 0)
    {
        return PlayerPrefs.GetInt(INT + _key, _defaultValue);
    }

    public static void SaveIntData(intData _key, int _value)
    {
        PlayerPrefs.SetInt(INT + _key, _value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Takes the whole key, so a caller must pass the prefixed text such as INT_Language, not the
    /// enum member alone.
    /// </summary>
    public static bool CheckingData(string _key)
    {
        return PlayerPrefs.HasKey(_key);
    }
}
