/*
 * Once the Firebase dependency check finishes, logs the app-open and login analytics events each
 * time this component starts, or logs an error naming the status when dependencies are unavailable.
 * The payment and purchase events are logged by IAPManager when a purchase brings its coins.
 */
using System;
using UnityEngine;
using Firebase;
using Firebase.Analytics;

public class FireBaseAnalytics : Singleton<FireBaseAnalytics> {
    private void Start() {
        // The continuation runs when the asynchronous check completes, not during Start itself, so
        // task.Result is already available.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            DependencyStatus dependencyStatus = task.Result;
            if (dependencyStatus == DependencyStatus.Available) {
                //게임 실행 이벤트.
                FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventAppOpen);

                //로그인 이벤트.
                FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);
            }
            else {
                Debug.LogError(String.Format("Could not resolve all Firebase dependencies: {0}", dependencyStatus));
            }
        });
    }
}
