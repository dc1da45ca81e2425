/*
 * Static helpers check the running platform and fetch objects under a cached "Canvas" transform,
 * while two instance methods build a PNG from screen pixels and parse hex colour text.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// OS判定をする
/// </summary>
public sealed class Util
{
    /// <summary>
    /// 引数の__platformがプラットフォームと一緒であればtrue
    /// </summary>
    public static bool BoolByPlatform(RuntimePlatform _platform, bool _set)
    {
        // Compares the platform match against _set, so passing false returns true on every other
        // platform, e.g. IPhonePlayer while running on Android.
        if (_platform == Application.platform == _set)
            return true;

        return false;
    }

    private static Transform canvas;


    public static GameObject FindInActiveInUI(string _name)
    {
        // The canvas is looked up once and cached; Transform.Find then reaches its children even
        // while they are hidden.
        if (canvas == null) canvas = GameObject.Find("Canvas").transform;
        return canvas.Find(_name).gameObject;
    }
    /// <summary>
    /// iosもandroidも
    /// </summary>
    public static bool IsDevice()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android;
    }

    public static bool IsAndroid()
    {
        return Application.platform == RuntimePlatform.Android;
    }


    public static bool IsIOS()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer;
    }

    /// <summary>
    /// スクリーンショットを取ります
    /// </summary>
    public byte[] GetScreenshot()
    {
        Texture2D tex = new Texture2D(Screen.width, Screen.width * 700 / 1024);
        tex.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);

        byte[] png = tex.EncodeToPNG();
        Object.Destroy(tex);
        return png;
    }

    public Color HexToGetColor(string _hex)
    {
        Color col;
        // The "#" is added here, so callers pass bare hex such as "FF8800".
        ColorUtility.TryParseHtmlString("#" + _hex, out col);

        return col;
    }
}
