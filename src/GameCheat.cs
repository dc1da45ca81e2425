/*
 * Debug controls that edit saved game data directly: they grant coins, move the reward timer,
 * unlock every dinosaur with its skins and motions, wipe progress, raise levels or experience, and
 * toggle three saved cheat flags. Awake caches the dinosaur data dictionary and the settings
 * dictionary. The unlock and level methods look up data entries by the settings' keys or by the
 * player's current dinosaur number. Each flag toggle reads the stored bool, writes back its
 * inverse and repaints the three button labels through UpdateCheatUI, which Start also runs once
 * so the labels match the saved state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameCheat : MonoBehaviour {

    // ### 참조 ###
    private Dictionary<int, DinoData.Dino> data;
    /// <summary>
    /// _Cheat_Unlock iterates these settings keys, so every key must also exist in data or the data
    /// lookup throws KeyNotFoundException.
    /// </summary>
    private Dictionary<int, DinoSetting.Dino> setting;

    public GameObject cheatObejct;    // 치트라 판단하는 근거가 되는 오브젝트

    public Text aiActionCheatButtonText;
    public Text playerDamageCheatButtonText;
    public Text enemyDamageCheatButtonText;

    private void Awake() {
        // Both dictionaries are looked up once here, and later cheats go through these cached
        // fields instead of fetching them again.
        data = Singleton<GameData>.singleton.DinoData.data;
        setting = DinoSetting.setting;
    }
    private void Start() {
        UpdateCheatUI();
    }

    // ### 기능 ###
    public void _Cheat_SetActive(bool _set) {
        cheatObejct.SetActive(_set);
    }
    public void _Cheat_DinoCoin() {
        // Adds a flat 100 coins, then fires UpdateResource so coin displays refresh.
        Singleton<GameData>.singleton.SystemData.DinoCoin += 100;
        EventManager.TriggerEvent(EventManager.Events.UpdateResource);
    }
    public void _Cheat_RewardTime() {
        // Sets the reward timestamp to 29 minutes 55 seconds before now; at 12:00:00 it becomes
        // 11:30:05.
        Singleton<GameData>.singleton.SystemData.RewardTime = System.DateTime.Now + new System.TimeSpan(0, -29, -55);
    }
    public void _Cheat_Unlock() {
        foreach (var pair in setting) {
            var unlock = data[pair.Key].unlock;

            // 공룡 해금
            unlock.dino = true;
            unlock.story = true;
            // Loops over skin slots, and the attack, smash and defence tables are indexed by the
            // same slot i, so each needs at least as many rows as skin has entries.
            for (int i = 0; i < pair.Value.motion.skin.Count; i++) {
                // 스킨
                if (pair.Value.motion.skin[i]) {
                    unlock.skin[i] = true;
                }

                // 공격
                for (int j = 0; j < 3; j++) {
                    if (pair.Value.motion.attack[i][j]) {
                        unlock.motion[i][j] = true;
                    }
                }

                // 스매시
                for (int j = 0; j < 2; j++) {
                    if (pair.Value.motion.smash[i][j]) {
                        unlock.motion[i][j + 3] = true;
                    }
                }

                // 방어
                for (int j = 0; j < 2; j++) {
                    if (pair.Value.motion.defence[i][j]) {
                        unlock.motion[i][j + 5] = true;
                    }
                }
            }
        }
    }
    public void _Cheat_UnlockOne() {
        // Unlocks everything first, then relocks motion slot 1 of skin 0 for dinosaur key 1 so
        // that a known item stays locked.
        _Cheat_Unlock();
        data[1].unlock.motion[0][1] = false;
    }
    public void _Cheat_Reset() {
        Singleton<GameData>.singleton.DinoData.DataReset();
        Singleton<GameData>.singleton.SystemData.Reset();
        EventManager.TriggerEvent(EventManager.Events.UpdateResource);
        // Assigned after SystemData.Reset so the reset cannot overwrite this MinValue.
        Singleton<GameData>.singleton.SystemData.RewardTime = System.DateTime.MinValue;
    }
    public void _Cheat_AIActionView() {
        // Flips the stored flag, which is the value gameplay reads, and UpdateCheatUI then
        // recolours the label from it.
        bool actionView = !DataManager.GetBool(DataManager.boolData.EnemyActionCheat);
        DataManager.SetBool(DataManager.boolData.EnemyActionCheat, actionView);
        UpdateCheatUI();
    }
    public void _Cheat_PlayerDamage() {
        bool playerDamage = !DataManager.GetBool(DataManager.boolData.PlayerDamageCheat);
        DataManager.SetBool(DataManager.boolData.PlayerDamageCheat, playerDamage);
        UpdateCheatUI();
    }
    public void _Cheat_EnemyDamage() {
        bool enemyDamage = !DataManager.GetBool(DataManager.boolData.EnemyDamageCheat);
        DataManager.SetBool(DataManager.boolData.EnemyDamageCheat, enemyDamage);
        UpdateCheatUI();
    }
    public void _Cheat_LevelUp(int _level) {
        // Applies _level through the stat's LevelUp to whichever dinosaur the player currently has
        // selected.
        var playerNumber = Singleton<Players>.singleton.PlayerData(GameEnum.Player.Player).dinoNumber;
        data[playerNumber].stat.LevelUp(_level);
    }
    public void _Cheat_LevelUpAll() {
        foreach (var dino in data) {
            // Calls LevelUp(100) only on dinosaurs whose unlock.dino is true, so locked ones are
            // left unchanged.
            if (dino.Value.unlock.dino) {
                dino.Value.stat.LevelUp(100);
            }
        }
    }
    public void _Cheat_ExpUp(int _exp) {
        var playerNumber = Singleton<Players>.singleton.PlayerData(GameEnum.Player.Player).dinoNumber;
        data[playerNumber].stat.ExpUp(_exp);
    }
    /// <summary>
    /// White marks a flag that is on and gray one that is off; each label reads its own stored
    /// bool, so a toggle repaints all three consistently.
    /// </summary>
    private void UpdateCheatUI() {
        bool enemyAction = DataManager.GetBool(DataManager.boolData.EnemyActionCheat);
        if (enemyAction) {
            aiActionCheatButtonText.color = Color.white;
        } else {
            aiActionCheatButtonText.color = Color.gray;
        }
        bool playerDamage = DataManager.GetBool(DataManager.boolData.PlayerDamageCheat);
        if (playerDamage) {
            playerDamageCheatButtonText.color = Color.white;
        } else {
            playerDamageCheatButtonText.color = Color.gray;
        }
        bool enemyDamage = DataManager.GetBool(DataManager.boolData.EnemyDamageCheat);
        if (enemyDamage) {
            enemyDamageCheatButtonText.color = Color.white;
        } else {
            enemyDamageCheatButtonText.color = Color.gray;
        }
    }
}
