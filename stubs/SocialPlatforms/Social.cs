// Stand-in for Unity's UnityEngine.Social and UnityEngine.SocialPlatforms: Social forwards to the active
// platform (PlayGamesPlatform.Activate sets it); the default platform has no service (sign-in fails).
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
        void LoadFriends(Action<bool> callback);
    }

    /// <summary>
    /// Unity's ISocialPlatform also has members for loading users, achievements and scores and for
    /// leaderboards; this one keeps four.
    /// </summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
    }

    // Unity's built-in platform when no other is active: nobody can sign in.
    public class Local : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser => this;
        public string userName => null;
        public string id => null;
        public Texture2D image => null;
        public bool authenticated => false;
        public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
        public void LoadFriends(Action<bool> callback) { callback?.Invoke(false); }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
        public void ReportScore(long score, string board, Action<bool> callback) { callback?.Invoke(false); }
        public void ShowAchievementsUI() { }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active { get; set; } = new SocialPlatforms.Local();
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }
}
