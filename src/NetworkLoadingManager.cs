/*
 * Starts NetworkUtil.CheckInternetConnection with 5 alongside a five-second realtime timer. A
 * finished check reports its result and stops the timer. If the timer fires first, it stops the
 * check and reports false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NetworkLoadingManager : MonoBehaviour
{
    Coroutine loading;
    Coroutine timeOut;
    System.Action<bool> action;

    public void NetworkLoading(System.Action<bool> _action)
    {
        action = _action;
        timeOut = StartCoroutine(IELoadingTimeOut());
        loading = StartCoroutine(NetworkUtil.CheckInternetConnection(check =>
        {
            action(check);
            StopCoroutine(timeOut);
        }, 5));
    }

    IEnumerator IELoadingTimeOut()
    {
        yield return new WaitForSecondsRealtime(5);

        StopCoroutine(loading);

        action(false);
    }
}
