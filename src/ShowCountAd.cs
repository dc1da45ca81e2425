/*
 * Decides which interstitial requests actually show an ad, and waits for that ad behind a loading
 * animation. The static counter starts at 3, so calls 1, 4, 7 and so on start the wait coroutine
 * and all others return null.
 */
using System.Collections;
using UnityEngine;

public class ShowCountAd : Singleton<ShowCountAd> {
    static float watiTime = 0;

    static int adCount = 3;

    public static Coroutine ShowCountInterstitial() {
        if (adCount % 3 == 0) {
            adCount++;
            return singleton.StartCoroutine(IEWating());
        }
        else {
            adCount++;
            return null;
        }
    }

    static IEnumerator IEWating() {
        watiTime = 0;
        LoadingAnimation.instance.Play();
        while (true) {
            if (AdManager.singleton.IsInterstitialLoad()) {
                AdManager.singleton.ShowInterstitial(() => LoadingAnimation.instance.Stop());
                yield break;
            }

            // Load is checked at 0 through 6 seconds, seven checks in all, before giving up
            // without an ad.
            if (watiTime >= 6f) {
                LoadingAnimation.instance.Stop();
                yield break;
            }

            yield return new WaitForSecondsRealtime(1);
            watiTime++;
        }
    }

    public static bool GetIsView() {
        return adCount % 3 == 0;
    }
}
