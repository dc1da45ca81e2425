// Stand-in for Google Play Games plugin (GooglePlayGames, .BasicApi): signs a local player in at once
// (callbacks run synchronously); as Google sign-in, a silent sign-in fails once the player signed out, in
// later runs too, until they sign in themselves. Activate makes UnityEngine.Social use it.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }

    public struct PlayGamesClientConfiguration
    {
        public bool EnableSavedGames { get; private set; }

        public class Builder
        {
            bool savedGames;
            public Builder EnableSavedGames() { savedGames = true; return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration { EnableSavedGames = savedGames }; }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public const string LocalName = "Player";
        public const string LocalId = "local_player";
        public bool authenticated { get; internal set; }
        public string userName => authenticated ? LocalName : string.Empty;
        public string id => authenticated ? LocalId : string.Empty;
        public Texture2D image => null;
        public void Authenticate(Action<bool> callback) { PlayGamesPlatform.Instance.Authenticate(callback, false); }
        public void LoadFriends(Action<bool> callback) { callback?.Invoke(authenticated); }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        readonly LocalSavedGameClient savedGame;

        PlayGamesPlatform() { savedGame = new LocalSavedGameClient(() => user.authenticated); }

        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();

        /// <summary>
        /// Ignores the configuration, so EnableSavedGames has no effect here; saved games work
        /// whenever the player is signed in.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { instance ??= new PlayGamesPlatform(); }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => user;
        public ISavedGameClient SavedGame => savedGame;

        static string SignedOutFile => System.IO.Path.Combine(Application.persistentDataPath, "playgames_signedout");

        public void Authenticate(Action<bool> callback, bool silent)
        {
            if (silent && System.IO.File.Exists(SignedOutFile)) { callback?.Invoke(false); return; }
            System.IO.File.Delete(SignedOutFile);
            user.authenticated = true;
            callback?.Invoke(true);
        }

        public void SignOut() { user.authenticated = false; System.IO.File.WriteAllText(SignedOutFile, ""); }

        /// <summary>
        /// Neither report is sent anywhere; each callback only tells whether the player is signed
        /// in.
        /// </summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(user.authenticated); }
        public void ReportScore(long score, string board, Action<bool> callback) { callback?.Invoke(user.authenticated); }
        /// <summary>
        /// Does nothing; the plugin shows Google's achievements screen.
        /// </summary>
        public void ShowAchievementsUI() { }
    }
}
