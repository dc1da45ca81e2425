/*
 * Saves and loads the game's SystemData and DinoData as one JSON document in a Google Play Games
 * saved-game file. The file is either the fixed SaveFileName or one the player picks in the
 * platform's selection UI. A request opens the file, and the open callback reads the static
 * dataState to choose a branch: the save branch commits serialized bytes, and the load branch
 * reads the bytes and rebuilds GameData. Results go to the static cloudCallback as a
 * CallbackState. All requests share dataState and cloudCallback, so a request started before the
 * previous one answers replaces both, and the earlier caller is never called back.
 */
using System;
using System.Text;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class GPGSCloud : MonoBehaviour
{
    public enum DataState { Save, Load }
    /// <summary>
    /// Decides which branch the open callbacks take on success. It is set just before a file is
    /// opened and read when the open answers.
    /// </summary>
    static DataState dataState;
    /// <summary>
    /// DataSaveLoad always opens this name, and the selection UI opens it when the player picks a
    /// new slot.
    /// </summary>
    static string SaveFileName = "dinobattlearena_SaveFile";
    /// <summary>
    /// Starts as a no-op delegate, so failures reported before any caller has registered, for
    /// example from CloudUIShow, still have something to call.
    /// </summary>
    static Action<CallbackState> cloudCallback = delegate { };

    /// <summary>
    /// The wire format of a cloud save. The constructor takes references to the current GameData
    /// parts, so serializing a freshly built container captures the live local state.
    /// </summary>
    [System.Serializable]
    public class DataContainer
    {
        [SerializeField] public SystemData sys;
        [SerializeField] public DinoData dino;

        public DataContainer()
        {
            this.sys = Singleton<GameData>.singleton.SystemData;
            this.dino = Singleton<GameData>.singleton.DinoData;
        }
    }

#region DataOpen
    /// <summary>
    /// Runs a full load with a no-op callback. If the cloud file has content, it still replaces and
    /// saves local GameData; only the result report is thrown away.
    /// </summary>
    public static void CheckDataEmpty()
    {
        DataSaveLoad(DataState.Load, delegate { });
    }
    /// <summary>
    /// The callback is stored before the sign-in check, so NotSign and exceptions reach this
    /// caller. The mode is set only when a file is actually opened. ReadNetworkOnly makes the open
    /// read from the server.
    /// </summary>
    public static void DataSaveLoad(DataState _dataState, Action<CallbackState> _callback)
    {
        try
        {
            cloudCallback = _callback;

            if (GameService.GetSign)
            {
                dataState = _dataState;
                PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(SaveFileName, GooglePlayGames.BasicApi.DataSource.ReadNetworkOnly,
                    ConflictResolutionStrategy.UseUnmerged, OnSavedGameOpened);
            }
            else
            {
                cloudCallback(CallbackState.NotSign);
            }
        }
        catch
        {
            cloudCallback(CallbackState.DataOpenFail);
        }
    }
    /// <summary>
    /// Continues a DataSaveLoad request. On Success it dispatches on dataState, and the save branch
    /// passes an empty metadata update so only the file bytes change. The listed error statuses
    /// report DataOpenFail; any other status reports nothing.
    /// </summary>
    static void OnSavedGameOpened(SavedGameRequestStatus _status, ISavedGameMetadata _game)
    {
        Debug.Log("OnSavedGameOpened : " + _status);

        switch (_status)
        {
            case SavedGameRequestStatus.Success:
            {
                switch(dataState)
                {
                    case DataState.Save:
                        SavedGameMetadataUpdate update = new SavedGameMetadataUpdate.Builder().Build();

                        DataSave(_game, update);
                        break;

                    case DataState.Load:
                        DataLoad(_game);
                        break;
                }
            }
            break;

            case SavedGameRequestStatus.BadInputError:
            case SavedGameRequestStatus.AuthenticationError:
            case SavedGameRequestStatus.InternalError:
            case SavedGameRequestStatus.TimeoutError:
                cloudCallback(CallbackState.DataOpenFail);
                break;
        }
    }
#endregion //DataOpen


#region UIOpen
    /// <summary>
    /// Shows the platform picker with at most one listed save and with creating and deleting
    /// allowed. It does not set cloudCallback, so NotSign or an error goes to whichever callback
    /// the last DataSaveLoad stored.
    /// </summary>
    public static void CloudUIShow()
    {
        try
        {
            const uint maxNumToDisplay = 1;
            const bool allowCreateNew = true;
            const bool allowDelete = true;

            if (GameService.GetSign)
            {
                ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
                savedGameClient.ShowSelectSavedGameUI("dinobattlearena Google Cloud", maxNumToDisplay, allowCreateNew, allowDelete, OnSavedGameSelected);
            }
            else
            {
                cloudCallback(CallbackState.NotSign);
            }
        }
        catch
        {
            cloudCallback(CallbackState.DataOpenFail);
        }
    }

    /// <summary>
    /// A null or empty file name means the player chose to create a new save, so the fixed file
    /// name is opened in Save mode. A named file is opened in Load mode. Closing the picker reports
    /// nothing.
    /// </summary>
    static void OnSavedGameSelected(SelectUIStatus _status, ISavedGameMetadata _game)
    {
        try
        {
            string fileName = _game?.Filename;

            Debug.Log("OnSavedGameSelected : " + _status);

            switch (_status)
            {
                case SelectUIStatus.SavedGameSelected:
                    if ((fileName == null) || (fileName.Length == 0))
                    {
                        dataState = DataState.Save;
                        fileName = SaveFileName;
                    }
                    else
                    {
                        dataState = DataState.Load;
                    }
                    PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(fileName, GooglePlayGames.BasicApi.DataSource.ReadNetworkOnly,
                        ConflictResolutionStrategy.UseUnmerged, GameOpened);
                    break;

                case SelectUIStatus.UserClosedUI:
                    break;

                case SelectUIStatus.BadInputError:
                case SelectUIStatus.AuthenticationError:
                case SelectUIStatus.TimeoutError:
                case SelectUIStatus.InternalError:
                    cloudCallback(CallbackState.DataOpenFail);
                    break;
            }
        }
        catch
        {
            cloudCallback(CallbackState.DataOpenFail);
        }
    }

    /// <summary>
    /// Dispatches the same way as OnSavedGameOpened, except that a save started from the picker
    /// also attaches a PNG cover from the Resources texture GPGS/Cover. If that texture is missing
    /// or cannot be encoded, the exception is reported as DataOpenFail.
    /// </summary>
    static void GameOpened(SavedGameRequestStatus _status, ISavedGameMetadata _game)
    {
        try
        {
            Debug.Log("GameOpened : " + _status);
            switch (_status)
            {
                case SavedGameRequestStatus.Success:
                {
                    switch (dataState)
                    {
                        case DataState.Save:
                            Texture2D savedImage = Resources.Load<Texture2D>("GPGS/Cover");
                            SavedGameMetadataUpdate update = new SavedGameMetadataUpdate.Builder().WithUpdatedPngCoverImage(savedImage.EncodeToPNG()).Build();
                            
                            DataSave(_game, update);
                            break;

                        case DataState.Load:
                            DataLoad(_game);
                            break;
                    }
                }
                break;

                case SavedGameRequestStatus.BadInputError:
                case SavedGameRequestStatus.AuthenticationError:
                case SavedGameRequestStatus.InternalError:
                case SavedGameRequestStatus.TimeoutError:
                    cloudCallback(CallbackState.DataOpenFail);
                    break;
            }
        }
        catch
        {
            cloudCallback(CallbackState.DataOpenFail);
        }
    }
#endregion //UIOpen


#region DataSaveLoad
    /// <summary>
    /// Writes local data to disk first, then serializes the same in-memory data and commits it to
    /// the opened cloud file. GameDataSave reports the result.
    /// </summary>
    static void DataSave(ISavedGameMetadata game, SavedGameMetadataUpdate update)
    {
        try
        {
            Singleton<GameData>.singleton.Save();

            byte[] bytes = ToBytes(new DataContainer());

            PlayGamesPlatform.Instance.SavedGame.CommitUpdate(game, update, bytes, GameDataSave);
        }
        catch
        {
            cloudCallback(CallbackState.DataOpenFail);
        }
    }
    /// <summary>
    /// Reads the whole file's bytes; GameDataLoad decodes them and applies them.
    /// </summary>
    static void DataLoad(ISavedGameMetadata game)
    {
        PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, GameDataLoad);
    }

    /// <summary>
    /// NotSign comes only from the sign-in checks, and FileEmpty only from a successful read of
    /// zero bytes.
    /// </summary>
    public enum CallbackState { DataOpenFail, SaveSuccess, LoadSuccess, LoadFail, SaveFail, FileEmpty, NotSign }
    /// <summary>
    /// Maps the commit status to SaveSuccess or SaveFail; unlisted statuses report nothing.
    /// </summary>
    static void GameDataSave(SavedGameRequestStatus _status, ISavedGameMetadata game)
    {
        try
        {
            Debug.Log("GameDataSave : " + _status);

            switch (_status)
            {
                case SavedGameRequestStatus.Success:
                    cloudCallback(CallbackState.SaveSuccess);
                    break;

                case SavedGameRequestStatus.BadInputError:
                case SavedGameRequestStatus.AuthenticationError:
                case SavedGameRequestStatus.InternalError:
                case SavedGameRequestStatus.TimeoutError:
                    cloudCallback(CallbackState.SaveFail);
                    break;
            }
        }
        catch
        {
            cloudCallback(CallbackState.DataOpenFail);
        }
    }
    static void GameDataLoad(SavedGameRequestStatus _status, byte[] _data)
    {
        try
        {
            Debug.Log("GameDataLoad : " + _status);

            switch (_status)
            {
                case SavedGameRequestStatus.Success:
                    // A zero-length read means no save exists yet, so it reports FileEmpty and the
                    // caller can create one. A null buffer throws here and is reported as
                    // DataOpenFail.
                    if (_data.Length != 0)
                    {
                        DataContainer gameData = FromBytes(_data);
                        // Cloning through JSON gives GameData its own copy rather than the
                        // deserialized container's object.
                        Singleton<GameData>.singleton.SystemData = Clone(gameData.sys);
                        // Dino data is rebuilt from a fresh DinoData, and only entries whose key
                        // the fresh instance already holds are overwritten. A cloud entry with an
                        // unknown key is dropped, and a key the cloud lacks keeps its default
                        // value.
                        Singleton<GameData>.singleton.DinoData = new DinoData();
                        foreach (KeyValuePair<int, DinoData.Dino> @set in gameData.dino.data)
                        {
                            if (Singleton<GameData>.singleton.DinoData.data.ContainsKey(@set.Key))
                            {
                                Singleton<GameData>.singleton.DinoData.data[@set.Key] = Clone(@set.Value);
                            }
                        }
                        // Persists the applied data locally before reporting LoadSuccess.
                        Singleton<GameData>.singleton.Save();

                        cloudCallback(CallbackState.LoadSuccess);
                    }
                    else
                    {
                        cloudCallback(CallbackState.FileEmpty);
                    }
                    break;

                case SavedGameRequestStatus.BadInputError:
                case SavedGameRequestStatus.AuthenticationError:
                case SavedGameRequestStatus.InternalError:
                case SavedGameRequestStatus.TimeoutError:
                    cloudCallback(CallbackState.LoadFail);
                    break;
            }
        }
        catch
        {
            cloudCallback(CallbackState.DataOpenFail);
        }
    }
#endregion //DataSaveLoad

#region UnityFunction
    /// <summary>
    /// Makes a deep copy by a JSON round trip, so only the fields JsonUtility serializes survive
    /// the copy.
    /// </summary>
    static T Clone<T>(T source)
    {
        return JsonUtility.FromJson<T>(JsonUtility.ToJson(source));
    }
    /// <summary>
    /// ToBytes and FromBytes are inverses: the container as UTF-8 JSON text, which is the format of
    /// every cloud file written here.
    /// </summary>
    static byte[] ToBytes(DataContainer _gameData)
    {
        return Encoding.UTF8.GetBytes(JsonUtility.ToJson(_gameData));
    }
    static DataContainer FromBytes(byte[] _bytes)
    {
        return JsonUtility.FromJson<DataContainer>(Encoding.UTF8.GetString(_bytes));
    }
#endregion //UnityFunction
}
