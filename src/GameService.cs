/*
 * Initializes Google Play Games with saved games enabled and wraps sign-in, profile, leaderboard,
 * achievement and cloud-save calls as static helpers over the Social API and GPGSCloud. Awake
 * activates the platform before asking GameServiceUI for a silent login, so gameServiceUI must be
 * assigned in the scene.
 */
using System;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class GameService : MonoBehaviour
{
    public GameServiceUI gameServiceUI;
    
    void Awake()
    {
        Init();
    }
    
    void Init()
    {
        Debug.Log("GPGS Init");

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .EnableSavedGames()
            .Build();

        // Activate makes Play Games the platform behind Social, which GetSign, SignIn and the
        // profile getters read. It comes after InitializeInstance so that the saved-games
        // configuration is in effect.
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        gameServiceUI.SilentLogin();
    }


    #region SignInOut
    public static void SignIn(Action<bool> _singIn)
    {
        Social.localUser.Authenticate((bool success) => { _singIn(success); });
    }
    /// <summary>
    /// The true argument requests a silent attempt, so no sign-in UI is shown and success is false
    /// when the player cannot be signed in without it.
    /// </summary>
    public static void SilentLogin(Action<bool> _callback)
    {   
        PlayGamesPlatform.Instance.Authenticate((bool success) =>
        {   
            _callback(success);
        }, true);
    }
    public static void SignOut()
    {
        PlayGamesPlatform.Instance.SignOut();
    }
    public static bool GetSign
    {
        // GPGSCloud checks this before every cloud request.
        get { return Social.localUser.authenticated; }
    }
    #endregion


    #region Leaderboard
    public static void ShowLeaderBoard(string _boardId)
    {
    }
    public static void LeaderboardPutScore(string _boardID, int _score)
    {
        Social.ReportScore(_score, _boardID, (bool success) => { });
    }
    #endregion


    #region Achievement
    public static void ShowAchievement()
    {
        Social.ShowAchievementsUI();
    }
    public void AchievementUnlock(string _id)
    {
        // A progress of 100 reports the achievement as complete.
        Social.ReportProgress(_id, 100.0, (bool success) => { });
    }
    public void AchievementIncrement(string _id, int _stepsToIncrement = 10)
    {
    }
    #endregion


    #region FriendListShow
    public static void FriendListShow()
    {
        Social.localUser.LoadFriends((bool success) => { });
    }
    #endregion


    #region UserProfileData
    /// <summary>
    /// Falls back to the text Guest when the platform has no id; GetName does the same for the user
    /// name.
    /// </summary>
    public static string GetID()
    {
        if (Social.localUser.id != null)
            return Social.localUser.id;
        else
            return "Guest";
    }
    public static string GetName()
    {
        if (Social.localUser.userName != null)
            return Social.localUser.userName;
        else
            return "Guest";
    }
    public static Texture2D GetImage()
    {
        return Social.localUser.image;
    }
    #endregion

    #region CloudGameData
    /// <summary>
    /// This passes no callback, so picker errors reach the callback stored by the last CloudSave or
    /// CloudLoad.
    /// </summary>
    public static void CloudUIShow()
    {
        GPGSCloud.CloudUIShow();
    }
    public static void CloudSave(Action<GPGSCloud.CallbackState> _callback)
    {
        GPGSCloud.DataSaveLoad(GPGSCloud.DataState.Save, _callback);
    }
    public static void CloudLoad(Action<GPGSCloud.CallbackState> _callback)
    {
        GPGSCloud.DataSaveLoad(GPGSCloud.DataState.Load, _callback);
    }
    #endregion
}
