/*
 * Passes a link to a JavaScript function named openWindow that is linked into browser builds.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

public class OpenWindow : MonoBehaviour
{
    [DllImport("__Internal")]
    private static extern void openWindow(string url);

    public static void openURL(string _link) 
    {
        openWindow(_link);
    }
}
