/*
 * Once the Firebase dependency check finishes, logs four standard analytics events each time this
 * component starts, or logs an error naming the status when dependencies are unavailable.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using Firebase;
using Firebase.Analytics;

public class FireBaseAnalytics : Singleton<FireBaseAnalytics> {
    static Action<Task<DependencyStatus>> aat;

    private void Start() {
        // The continuation runs when the asynchronous check completes, not during Start itself, so
        // task.Result is already available.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            DependencyStatus dependencyStatus = task.Result;
            if (dependencyStatus == DependencyStatus.Available) {
                //결제수단 이벤트.
                FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventAddPaymentInfo);

                //게임 실행 이벤트.
                FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventAppOpen);

                //로그인 이벤트.
                FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);

                //구매 이벤트.
                FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventEcommercePurchase);
            }
            else {
                Debug.LogError(String.Format("Could not resolve all Firebase dependencies: {0}", dependencyStatus));
            }
        });
    }
}
