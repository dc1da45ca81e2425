/*
 * Saves and loads one object per type as a file in the app's persistent data folder, named after
 * the type. Saving turns the object into JSON, encrypts it with AES when isAES is set, and writes
 * the string through BinaryFormatter. Loading reverses those steps, using a binder that admits
 * only strings. A missing, empty or unreadable file is replaced by a fresh default instance, which
 * is written back at once.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public sealed class DataIO
{
    /// <summary>
    /// FileSave and FileLoad both branch on this flag, so it selects the format for writing and
    /// reading alike.
    /// </summary>
    private bool isAES = true;

    public void SaveData<T>(T data)
    {
        // OpenOrCreate creates the file if it is absent. Any exception during the write is caught
        // and ignored, and the stream is always closed in finally.
        FileStream saveFile = new FileStream(GetPath<T>(), FileMode.OpenOrCreate, FileAccess.ReadWrite);

        try
        {
            FileSave(saveFile, JsonUtility.ToJson(data, true));
        }
        catch
        {
        }
        finally
        {
            saveFile.Close();
        }
    }

    public void LoadData<T>(ref T data) where T : new()
    {
        // Because OpenOrCreate has already created the file, a first run shows up as a zero-length
        // stream, which gets a new T saved.
        FileStream saveFile = new FileStream(GetPath<T>(), FileMode.OpenOrCreate, FileAccess.ReadWrite);

        try
        {
            if (File.Exists(GetPath<T>()))
            {
                if (saveFile != null && saveFile.Length > 0)
                {
                    FileLoad(saveFile, ref data);
                }

                else
                {
                    data = new T();
                    FileSave(saveFile, JsonUtility.ToJson(data, true));
                }
            }

            else
            {
                data = new T();
                FileSave(saveFile, JsonUtility.ToJson(data, true));
            }
        }
        catch
        {
            data = new T();
            saveFile.SetLength(0);
            FileSave(saveFile, JsonUtility.ToJson(data, true));
        }
        finally
        {
            saveFile.Close();
        }
    }

    private string GetPath<T>()
    {
        // For example, a type named SystemData is stored as SystemData.dat. typeof(T).ToString()
        // includes the namespace and any generic arguments when present.
        return Application.persistentDataPath + "/" + typeof(T).ToString() + ".dat";
    }

    private void FileSave(FileStream saveFile, string json)
    {
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        if (isAES == true)
        {
            binaryFormatter.Serialize(saveFile, AES.encryptAES256(json));
        }
        else
        {
            binaryFormatter.Serialize(saveFile, json);
        }
    }

    private void FileLoad<T>(FileStream file, ref T data) where T : new()
    {
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        // Deserialization rejects every type other than string, so only a serialized string can be
        // read back.
        binaryFormatter.Binder = new StringOnlyBinder();
        if (isAES == true)
        {
            data = JsonUtility.FromJson<T>(AES.decryptAES256((string)binaryFormatter.Deserialize(file)));
        }
        else
        {
            data = JsonUtility.FromJson<T>((string)binaryFormatter.Deserialize(file));
        }
    }

    /// <summary>
    /// 저장 파일에서 문자열 이외의 타입은 허용하지 않는다.
    /// </summary>
    private sealed class StringOnlyBinder : SerializationBinder
    {
        /// <summary>
        /// Only the full type name is compared; the assembly name is ignored.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(string).FullName)
            {
                return typeof(string);
            }

            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
    }
}
