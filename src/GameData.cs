/*
 * Holds the saved progress: the dinosaurs (DinoData) and the coins, reward time and unlocks
 * (SystemData). Both are loaded through DataIO when the object wakes and written back through it
 * by Save, and whenever the application pauses or quits.
 */
using UnityEngine;

public class GameData : Singleton<GameData>
{
    private DinoData dinoData;
    private SystemData systemData;

    public DinoData DinoData
    {
        get { return dinoData; }
        // A loaded DinoData goes into the dictionary already in use: the screens keep DinoData.data from Awake.
        set
        {
            if (dinoData == null || value == null || value == dinoData)
            {
                dinoData = value;
                return;
            }

            dinoData.data.Clear();
            foreach (var pair in value.data)
            {
                dinoData.data.Add(pair.Key, pair.Value);
            }
        }
    }

    public SystemData SystemData
    {
        get { return systemData; }
        set { systemData = value; }
    }

    private void Awake()
    {
        DataIO dataIO = new DataIO();
        dataIO.LoadData(ref dinoData);
        dataIO.LoadData(ref systemData);
    }

    public void Save()
    {
        DataIO dataIO = new DataIO();
        dataIO.SaveData(dinoData);
        dataIO.SaveData(systemData);
    }

    private void OnApplicationPause(bool _pause)
    {
        if (_pause)
        {
            Save();
        }
    }

    private void OnApplicationQuit()
    {
        Save();
    }
}
