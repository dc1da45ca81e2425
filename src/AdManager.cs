/*
 * Loads a medium-rectangle banner, an interstitial and a rewarded video at startup, keeps them
 * hidden until asked, and reloads each after it closes or fails. Failed loads retry on real-time
 * timers, 3 s for banners and interstitials and 5 s for rewarded video. Show methods act only on
 * Android. Interstitials call a stored callback when closed, and rewarded videos call theirs with
 * true only if the reward event fired before the video closed.
 */
using System;
using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdManager : Singleton<AdManager> {
    /// <summary>
    /// The shared rewarded-video object; InitReward attaches its handlers once and they stay for
    /// every later load.
    /// </summary>
    RewardBasedVideoAd rewardInstance = RewardBasedVideoAd.Instance;

    private const string And_Banner = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
    private const string And_Interstitial = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
    private const string And_Reward1 = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";

    AdRequest adRequest;
    BannerView bandBanner;
    BannerView rectBanner;
    InterstitialAd interstitial;
    Action interstitialCloseAction;
    Action<bool> rewardAction;
    /// <summary>
    /// Set by OnAdRewarded and cleared by each ShowReward call, so a video closed before the reward
    /// grants nothing.
    /// </summary>
    bool rewawrdSuccess;
    int failCount = 0;

    private bool isRewardRun = false;

    void Start() {
        Init();
    }

    private void Init() {
        // Any exception is swallowed, so if an early step throws, the later ad objects are never
        // created.
        try {
            InitRectBanner(And_Banner, AdPosition.Top);
            InitInterstitial(And_Interstitial);
            InitReward();
            RewardLoadStart(And_Reward1);
        }
        catch {
        }
    }

    /// <summary>
    /// One request is built on first use and reused for every load.
    /// </summary>
    AdRequest CreateAdRequest() {
        if (adRequest != null) {
            return adRequest;
        }
        else {
            return adRequest = new AdRequest.Builder().Build();
        }
    }

    void InitBandBanner(string _adCodeId, AdPosition _adPosition = AdPosition.Top) {
        // Destroying the old view first keeps only one native banner alive when a failed load
        // rebuilds it.
        if (bandBanner != null) {
            bandBanner.Destroy();
        }

        bandBanner = new BannerView(_adCodeId, AdSize.SmartBanner, _adPosition);
        bandBanner.Hide();

        bandBanner.OnAdFailedToLoad += delegate(object sender, AdFailedToLoadEventArgs args) {
            Debug.Log("Game/BandBanner_fail : " + args.Message);
            // Waits 3 seconds of real time, so the retry still happens while the time scale is
            // zero, then rebuilds the whole view.
            StartCoroutine(IEBandBanner(_adCodeId, _adPosition));
        };

        bandBanner.LoadAd(CreateAdRequest());
    }

    IEnumerator IEBandBanner(string _adCodeId, AdPosition _adPosition) {
        yield return new WaitForSecondsRealtime(3f);
        InitBandBanner(_adCodeId, _adPosition);
    }

    void InitRectBanner(string _adCodeId, AdPosition _adPosition = AdPosition.Top) {
        if (rectBanner != null) {
            rectBanner.Destroy();
        }

        rectBanner = new BannerView(_adCodeId, AdSize.MediumRectangle, _adPosition);
        rectBanner.Hide();

        rectBanner.OnAdFailedToLoad += delegate(object sender, AdFailedToLoadEventArgs args) {
            Debug.Log("Game/RectBanner_fail : " + args.Message);
            StartCoroutine(IERectBanner(_adCodeId, _adPosition));
        };

        rectBanner.LoadAd(CreateAdRequest());
    }

    IEnumerator IERectBanner(string _adCodeId, AdPosition _adPosition) {
        yield return new WaitForSecondsRealtime(3f);
        InitRectBanner(_adCodeId, _adPosition);
    }

    public void InitInterstitial(string _adCodeId) {
        if (interstitial != null) {
            interstitial.Destroy();
        }

        interstitial = new InterstitialAd(_adCodeId);

        interstitial.OnAdOpening += delegate(object sender, EventArgs args) {
        };

        // The callback stored by ShowInterstitial runs first, then a new ad object (a shown one
        // cannot load again) loads the next interstitial for the following show.
        interstitial.OnAdClosed += delegate(object sender, EventArgs args) {
            if (interstitialCloseAction != null) {
                interstitialCloseAction();
            }

            InitInterstitial(_adCodeId);
        };

        interstitial.OnAdFailedToLoad += delegate(object sender, AdFailedToLoadEventArgs args) {
            Debug.Log("Game/interstitial_fail : " + args.Message);
            StartCoroutine(IEInterstitial(_adCodeId));
        };

        interstitial.LoadAd(CreateAdRequest());
    }

    IEnumerator IEInterstitial(string _adCodeId) {
        yield return new WaitForSecondsRealtime(3f);
        InitInterstitial(_adCodeId);
    }

    void InitReward() {
        rewardInstance.OnAdRewarded += delegate(object sender, Reward args) { rewawrdSuccess = true; };

        rewardInstance.OnAdStarted += delegate(object sender, EventArgs args) {
        };

        rewardInstance.OnAdClosed += delegate(object sender, EventArgs args) {
            // With no reward event, closing sends no callback at all rather than false.
            if (rewardAction != null && rewawrdSuccess) {
                rewardAction(true);
            }

            RewardLoadStart(And_Reward1);
        };

        rewardInstance.OnAdFailedToLoad += delegate(object sender, AdFailedToLoadEventArgs args) {
            Debug.Log("Game/reward_fail : " + args.Message);
            // Retries after 5 seconds; failCount only ever grows and is printed on each retry.
            StartCoroutine(IEReLoadReward());
            failCount++;
        };
    }

    IEnumerator IEReLoadReward() {
        yield return new WaitForSecondsRealtime(5f);
        RewardLoadStart(And_Reward1);
        print("RewardLoad Fail Count : " + failCount);
    }

    void RewardLoadStart(string _rewardId) {
        // Initialize runs with the ad unit id before every rewarded load, retries included.
        MobileAds.Initialize(_rewardId);
        rewardInstance.LoadAd(CreateAdRequest(), _rewardId);
    }

    public void ShowBandBanner() {
        if (Application.platform == RuntimePlatform.Android) {
            if (bandBanner != null)
                bandBanner.Show();
        }
    }

    public void HideBandBanner() {
        if (Application.platform == RuntimePlatform.Android) {
            if (bandBanner != null)
                bandBanner.Hide();
        }
    }

    public void ShowRectBanner() {
        if (Application.platform == RuntimePlatform.Android) {
            if (rectBanner != null)
                rectBanner.Show();
        }
    }

    public void HideRectBanner() {
        if (Application.platform == RuntimePlatform.Android) {
            if (rectBanner != null)
                rectBanner.Hide();
        }
    }

    public void ShowInterstitial(Action _action) {
        if (Application.platform == RuntimePlatform.Android) {
            // On Android a non-null action always runs, either at once when no ad is ready or
            // later when the ad closes; on other platforms neither the ad nor the action runs.
            if (interstitial.IsLoaded()) {
                // A null action leaves the previously stored close callback in place.
                if (_action != null) {
                    interstitialCloseAction = _action;
                }

                interstitial.Show();
            }
            else if (_action != null) {
                _action();
            }
        }
    }

    public bool IsInterstitialLoad() {
        if (!Util.IsDevice())
            return false;

        if (interstitial != null)
            return interstitial.IsLoaded();
        else
            return false;
    }

    public void ShowReward(Action<bool> _rewardAction) {
        // Blocks a second call while one is running; every path clears the flag before returning.
        if (isRewardRun)
            return;

        isRewardRun = true;
        rewawrdSuccess = false;
        rewardAction = _rewardAction;
        if (Application.platform == RuntimePlatform.Android) {
            if (rewardInstance.IsLoaded()) {
                rewardInstance.Show();
                isRewardRun = false;
            }
            else {
                rewardAction(false);
                isRewardRun = false;
            }
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor) {
            rewardAction(true);
            isRewardRun = false;
        }
        else {
            rewardAction(false);
            isRewardRun = false;
        }
    }
}
