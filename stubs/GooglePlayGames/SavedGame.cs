// Small working replacement for Google Play Games saved games (GooglePlayGames.BasicApi.SavedGame):
// each named save is a file <Application.persistentDataPath>/savedgames/<name>.bin; callbacks run synchronously.
using System;
using System.IO;
using System.Linq;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy { UseLongestPlaytime, UseOriginal, UseUnmerged, UseManual, UseLastKnownGood, UseMostRecentlySaved }
    public enum SavedGameRequestStatus { Success = 1, TimeoutError = -1, InternalError = -2, AuthenticationError = -3, BadInputError = -4 }
    public enum SelectUIStatus { SavedGameSelected = 1, UserClosedUI = 2, InternalError = -1, TimeoutError = -2, AuthenticationError = -3, BadInputError = -4 }

    /// <summary>
    /// Google's ISavedGameMetadata also has Description, CoverImageURL and TotalTimePlayed, which
    /// this stub lacks.
    /// </summary>
    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }
        string Filename { get; }
        DateTime LastModifiedTimestamp { get; }
    }

    /// <summary>
    /// Google's builder can also set the description and the played time; this one takes only a
    /// cover image.
    /// </summary>
    public struct SavedGameMetadataUpdate
    {
        public byte[] UpdatedPngCoverImage { get; private set; }

        public class Builder
        {
            byte[] png;
            public Builder WithUpdatedPngCoverImage(byte[] newPngCoverImage) { png = newPngCoverImage; return this; }
            public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate { UpdatedPngCoverImage = png }; }
        }
    }

    /// <summary>
    /// Google's client also deletes saves, fetches all of them and opens with manual conflict
    /// resolution; only four calls exist here.
    /// </summary>
    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }

    class LocalSavedGameMetadata : ISavedGameMetadata
    {
        public bool IsOpen { get; set; }
        public string Filename { get; set; }
        public DateTime LastModifiedTimestamp { get; set; }
    }

    // The files kept under persistentDataPath; an open save never committed reads as zero bytes.
    class LocalSavedGameClient : ISavedGameClient
    {
        readonly Func<bool> signedIn;
        public LocalSavedGameClient(Func<bool> signedIn) { this.signedIn = signedIn; }

        static string Folder => Path.Combine(UnityEngine.Application.persistentDataPath, "savedgames");
        static string FileOf(string name) => Path.Combine(Folder, name + ".bin");

        // Play Games accepts 1-100 characters of [a-zA-Z0-9-._~].
        static bool ValidName(string name) =>
            !string.IsNullOrEmpty(name) && name.Length <= 100 && name.All(c => char.IsAsciiLetterOrDigit(c) || "-._~".IndexOf(c) >= 0);

        static LocalSavedGameMetadata Meta(string name, bool open) =>
            new LocalSavedGameMetadata { Filename = name, IsOpen = open, LastModifiedTimestamp = File.Exists(FileOf(name)) ? File.GetLastWriteTime(FileOf(name)) : default };

        /// <summary>
        /// The source and resolutionStrategy arguments are ignored: a single local file never
        /// conflicts, unlike Google's cloud saves.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!signedIn()) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
            if (!ValidName(filename)) { callback(SavedGameRequestStatus.BadInputError, null); return; }
            callback(SavedGameRequestStatus.Success, Meta(filename, true));
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            if (!signedIn()) { completedCallback(SavedGameRequestStatus.AuthenticationError, null); return; }
            if (metadata == null || !metadata.IsOpen) { completedCallback(SavedGameRequestStatus.BadInputError, null); return; }
            string file = FileOf(metadata.Filename);
            completedCallback(SavedGameRequestStatus.Success, File.Exists(file) ? File.ReadAllBytes(file) : new byte[0]);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!signedIn()) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
            if (metadata == null || !metadata.IsOpen || updatedBinaryData == null) { callback(SavedGameRequestStatus.BadInputError, null); return; }
            try
            {
                Directory.CreateDirectory(Folder);
                File.WriteAllBytes(FileOf(metadata.Filename), updatedBinaryData);
                if (updateForMetadata.UpdatedPngCoverImage != null)
                    File.WriteAllBytes(Path.Combine(Folder, metadata.Filename + ".png"), updateForMetadata.UpdatedPngCoverImage);
            }
            catch (IOException) { callback(SavedGameRequestStatus.InternalError, null); return; }
            callback(SavedGameRequestStatus.Success, Meta(metadata.Filename, false));
        }

        // No UI here: the player picks the most recent save, or "create new" (empty file name) when there is none.
        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            // The uiTitle, maxDisplayedSavedGames and showDeleteSaveUI arguments are ignored.
            if (!signedIn()) { callback(SelectUIStatus.AuthenticationError, null); return; }
            var latest = Directory.Exists(Folder)
                ? new DirectoryInfo(Folder).GetFiles("*.bin").OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault()
                : null;
            if (latest != null)
                callback(SelectUIStatus.SavedGameSelected, Meta(Path.GetFileNameWithoutExtension(latest.Name), false));
            else if (showCreateSaveUI)
                callback(SelectUIStatus.SavedGameSelected, new LocalSavedGameMetadata { Filename = string.Empty });
            else
                callback(SelectUIStatus.UserClosedUI, null);
        }
    }
}
