/*
 * Checks for an internet connection with a GET of the promo server's address. The check waits until the
 * request is done or the timeout has passed (in real time, so it also runs while the game is
 * paused with timeScale 0), then reports whether the page came back without an error.
 */
using System;
using System.Collections;
using UnityEngine;

public static class NetworkUtil
{
    private const string CHECK_URL = "http://promo-banner.example/";

    public static IEnumerator CheckInternetConnection(Action<bool> _result, int _timeoutSeconds)
    {
        WWW www = new WWW(CHECK_URL);
        float endTime = Time.realtimeSinceStartup + _timeoutSeconds;

        while (!www.isDone && Time.realtimeSinceStartup < endTime)
        {
            yield return null;
        }

        _result(www.isDone && string.IsNullOrEmpty(www.error));
    }
}
