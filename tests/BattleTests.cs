// Jobs 9-11 (battle setup, rounds, result) through the host, then the rules they rest on:
// BattleResult's table, Players' damage and HP, stage unlock and reward coins from dice.
// Host runs use RANDOM_SEED=1: the enemy's first action is defence (the AI-view cheat prints it).
using System;
using System.IO;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

public class BattleHostTests
{
    /// <summary>
    /// The shared path into a round: open the battle menu, pick stage 0, start, and wait before the
    /// round commands run.
    /// </summary>
    static readonly string[] ToBattle = {
        "open DinoBattle", "click DinoBattle._StageButton 0", "click DinoBattle._BattleStart", "wait 6" };

    /// <summary>
    /// Every run begins with "wait 7", then the given setup lines (cheats applied in the main menu
    /// before the battle), then ToBattle and the round lines, and ends with "quit" so the host
    /// exits.
    /// </summary>
    static HostRun Run(string[] before, params string[] after) =>
        HostRun.Start(new[] { "wait 7" }.Concat(before).Concat(ToBattle).Concat(after).Append("quit"));

    /// <summary>
    /// The host prefixes its own complaints with "host: ", so any such line fails the test, and the
    /// message carries the whole output for diagnosis.
    /// </summary>
    static void NoHostProblem(HostRun run) =>
        Assert.True(!run.Lines.Any(l => l.StartsWith("host: ")), run.Stdout + run.Stderr);

    [Fact]
    public void SetupRefusesNoOrLockedStageAndFightsTheChosenOpponent()
    {
        // Clicking start with no stage chosen and clicking the locked stage 1 are both refused,
        // which is where the two cancel sounds come from; the opponent card is then picked, and
        // the valid stage 0 starts the battle.
        var run = HostRun.Start(new[] { "wait 7", "open DinoBattle", "click DinoBattle._BattleStart",
            "click DinoBattle._StageButton 1", "click DinoBattleSelect._OpponentSelectButton",
            "click DinoBattleSelect.CardClickFunction 2 3", "click DinoBattle._StageButton 0",
            "click DinoBattle._BattleStart", "wait 6", "show", "quit" });

        NoHostProblem(run);
        Assert.Equal(2, run.Lines.Count(l => l == "sound: cancelAudioClip"));
        // The two name lines are the player's dino first, then the chosen opponent.
        Assert.Equal(new[] { "nameText: Raptor", "nameText: Trike" }, run.Lines.Where(l => l.StartsWith("nameText")));
        Assert.Contains("play: Battle!", run.Lines);
    }

    [Fact]
    public void RoundsRefuseNoActionAndFollowTheTable()
    {
        // The first action click comes before any action is picked and is refused with a cancel
        // sound; after Attack, the second action click lands while the round plays.
        var run = Run(new[] { "click GameCheat._Cheat_AIActionView" },
            "show", "click ActionInfoUser._ActionButton",
            "click ActionInfoUser._AttackButton", "click ActionInfoUser._ActionButton", "click ActionInfoUser._ActionButton",
            "wait 6", "show", "click ActionInfoUser._AttackButton", "click ActionInfoUser._ActionButton", "wait 6");

        // While a round plays the action panel is closed: no second turn.
        Assert.Equal(new[] { "host: click ActionInfoUser._ActionButton: no active ActionInfoUser" },
            run.Lines.Where(l => l.StartsWith("host: ")));
        Assert.Contains("sound: cancelAudioClip", run.Lines);
        // && binds tighter than ||, so the != test applies only to sound lines: this keeps every
        // cheat line and every round sound except the start sound.
        var rounds = run.Lines.Where(l => l.StartsWith("cheatText") || l.StartsWith("sound: audioClip") && l != "sound: audioClipStart");
        // Enemy defends against attack (lost), then smashes into attack (won).
        Assert.Equal(new[] { "cheatText: D", "sound: audioClipLose", "cheatText: S", "sound: audioClipWin" }, rounds.Take(4));
    }

    [Fact]
    public void WonBattleUnlocksDiceAndStageAndBringsCoinsAndExpToMain()
    {
        // The cheats make the enemy fall in one smash and give 100 coins, so the stage-0 win lands
        // on the result screen, where dice 0 is bought before returning to the main menu.
        var run = Run(new[] { "click GameCheat._Cheat_PlayerDamage", "click GameCheat._Cheat_DinoCoin", "click GameCheat._Cheat_ExpUp 2" },
            "click ActionInfoUser._SmashButton", "click ActionInfoUser._ActionButton", "wait 18",
            "click GameResult._DiceLockButton 0", "click GameResultDiceBuyQuestion._OkButton", "show",
            "click GameResult._OkButton", "wait 6", "show", "open DinoBattle", "click DinoBattle._StageButton 1");

        NoHostProblem(run);
        Assert.Contains("gameResultText: Victory!", run.Lines);
        // The reward is the number after the 'X' in the reward text; with a reward of 2 the main
        // menu must show 100 - 50 + 2 = 52 coins, 50 being the dice's price.
        int reward = int.Parse(run.Lines.Single(l => l.StartsWith("gameRewardCoinText")).Split('X')[1]);
        Assert.Contains("dinoCoinText: " + (100 - 50 + reward), run.Lines);
        Assert.Contains("expText: Total Level (4/20)", run.Lines);
        // Stage 1 is unlocked by the win, so its button answers with the click sound rather than a
        // cancel sound.
        Assert.Equal("sound: clickAudioClip", run.Lines.Last(l => l.StartsWith("sound: ")));
    }

    [Fact]
    public void LostBattleContinuesByAdThenSurrendersBackToMain()
    {
        // With the enemy cheat the player loses the first round; the ad continues the battle with
        // a heal, and escape opens the options, from which the battle is surrendered.
        var run = Run(new[] { "click GameCheat._Cheat_EnemyDamage" },
            "click ActionInfoUser._AttackButton", "click ActionInfoUser._ActionButton", "wait 10", "show",
            "click GameResult._AdButton", "wait 6", "key escape", "click Option._SurrenderButton", "show",
            "click Surrender._SurrenderOkButton", "wait 3", "show", "click GameResult._OkButton", "wait 6", "show");

        NoHostProblem(run);
        // Two defeat screens, one before and one after the surrender, but the ad offer appears
        // only once.
        Assert.Equal(2, run.Lines.Count(l => l == "gameResultText: Defeat"));
        Assert.Single(run.Lines, "rewardAgainText: Watch a video to continue");
        Assert.Contains("sound: healClip", run.Lines);
        Assert.Contains("surrenderText: Give up this battle?", run.Lines);
        // The last battle-menu label proves the run ended in the main menu.
        Assert.Equal("dinoBattle: Dino Battle", run.Lines.Last(l => l.StartsWith("dinoBattle")));
    }
}

/// <summary>
/// The "InProcess" collection keeps these classes from running in parallel, since they share static
/// singletons and the PERSISTENT_DATA_PATH variable.
/// </summary>
[Collection("InProcess")]
public class BattleRuleTests
{
    /// <summary>
    /// Shared across every test here; each test sets the fields it reads before it reads them.
    /// </summary>
    static readonly Players players;

    static BattleRuleTests()
    {
        // The path must be set before the Players singleton is first touched, so any file it reads
        // or writes goes to a fresh temporary folder.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("dinobattle").FullName);
        players = Singleton<Players>.singleton;
    }

    /// <summary>
    /// The component is added while its object is inactive so that, as in Unity, Awake and OnEnable
    /// wait; tests can fill fields first and activate later.
    /// </summary>
    static T Inactive<T>() where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Attack beats Smash, Smash beats Defence and Defence beats Attack; equal actions draw.
    /// </summary>
    [Theory]
    [InlineData(GameEnum.Action.Attack, GameEnum.Action.Attack, GameEnum.RoundResult.Draw)]
    [InlineData(GameEnum.Action.Attack, GameEnum.Action.Smash, GameEnum.RoundResult.Win)]
    [InlineData(GameEnum.Action.Attack, GameEnum.Action.Defence, GameEnum.RoundResult.Lose)]
    [InlineData(GameEnum.Action.Smash, GameEnum.Action.Attack, GameEnum.RoundResult.Lose)]
    [InlineData(GameEnum.Action.Smash, GameEnum.Action.Defence, GameEnum.RoundResult.Win)]
    [InlineData(GameEnum.Action.Defence, GameEnum.Action.Attack, GameEnum.RoundResult.Win)]
    [InlineData(GameEnum.Action.Defence, GameEnum.Action.Smash, GameEnum.RoundResult.Lose)]
    public void BattleResultFollowsTheTable(GameEnum.Action user, GameEnum.Action enemy, GameEnum.RoundResult expected)
    {
        players.PlayerData(GameEnum.Player.Player).action = user;
        players.PlayerData(GameEnum.Player.Enemy).action = enemy;
        Assert.Equal(expected, Inactive<Scene02GameData>().BattleResult());
    }

    [Fact]
    public void DamageIsTheActionsStatAndHpStaysWithinZeroAndMax()
    {
        // Reset first so that no earlier test's stats or HP carry over.
        players.PlayerReset(GameEnum.Player.Enemy);
        var enemy = players.PlayerData(GameEnum.Player.Enemy);
        enemy.stat.attackLevel = 1; enemy.stat.smashLevel = 3; enemy.stat.defenceLevel = 5; enemy.stat.vitalityLevel = 11;
        players.SetHpToMax(GameEnum.Player.Enemy);

        // Damage is the action's stat level plus 9: levels 1, 3 and 5 give 10, 12 and 14, and no
        // action deals 0.
        Assert.Equal(new[] { 10, 12, 14, 0 }, new[] { GameEnum.Action.Attack, GameEnum.Action.Smash,
            GameEnum.Action.Defence, GameEnum.Action.None }.Select(a => players.GetDamage(GameEnum.Player.Enemy, a)));
        // Vitality level 11 gives a maximum of 50 HP; healing is capped at that maximum, damage is
        // floored at 0, and reaching 0 marks the dino dead.
        Assert.Equal(50, players.GetHp(GameEnum.Player.Enemy));
        players.SetHpPlus(GameEnum.Player.Enemy, -12);
        Assert.Equal(38, players.GetHp(GameEnum.Player.Enemy));
        players.SetHpPlus(GameEnum.Player.Enemy, 100);
        Assert.Equal(50, players.GetHp(GameEnum.Player.Enemy));
        players.SetHpPlus(GameEnum.Player.Enemy, -12000);
        Assert.Equal(0, players.GetHp(GameEnum.Player.Enemy));
        Assert.False(enemy.isAlive);
    }

    /// <summary>
    /// Only a player win at the highest unlocked stage raises the unlock count by one (0→1, 3→4); a
    /// win at an older stage or the enemy's win keeps it, and 4 is not raised further.
    /// </summary>
    [Theory]
    [InlineData(GameEnum.GameAILevel.Easy, 0, GameEnum.Player.Player, 1)]
    [InlineData(GameEnum.GameAILevel.VeryHard, 3, GameEnum.Player.Player, 4)]
    [InlineData(GameEnum.GameAILevel.Easy, 2, GameEnum.Player.Player, 2)]
    [InlineData(GameEnum.GameAILevel.Expert, 4, GameEnum.Player.Player, 4)]
    [InlineData(GameEnum.GameAILevel.Normal, 1, GameEnum.Player.Enemy, 1)]
    public void FirstWinOfAStageUnlocksTheNext(GameEnum.GameAILevel level, int unlocked, GameEnum.Player winner, int expected)
    {
        // A fresh SystemData, so the unlock count starts from the row's value alone.
        var system = Singleton<GameData>.singleton.SystemData = new SystemData();
        system.AIStateUnlock = unlocked;
        players.gameAILevel = level;
        players.gameDicePoinMax = 3;

        // Init with the winner is where the stage unlock is applied.
        Inactive<GameResultFunction>().Init(winner);

        Assert.Equal(expected, system.AIStateUnlock);
    }

    // The robot transform of a double-root dino puts on the robot skin (skin 3), also on the robot
    // prefab that replaces the dino.
    [Theory]
    [InlineData(16)]
    [InlineData(31)]
    public void RobotTransformPutsOnTheRobotSkin(int number)
    {
        // A minimal dino prefab: a root with SpineController and DinoSpine, and a child skeleton
        // whose data has one animation per motion name and the three skins.
        var dino = Engine.Asset(() =>
        {
            var go = new GameObject("dino");
            var skeleton = new GameObject("skeleton");
            skeleton.transform.SetParent(go.transform, false);
            skeleton.AddComponent<SkeletonAnimation>().skeletonDataAsset = new SkeletonDataAsset(new Spine.SkeletonData(
                Enum.GetNames(typeof(SpineController.motion)), 1f, new[] { "skin1", "skin2", "skin3" }));
            skeleton.AddComponent<MeshRenderer>();
            go.AddComponent<SpineController>().isSprite = true;
            go.AddComponent<DinoSpine>();
            return go;
        });
        players.PlayerData(GameEnum.Player.Player).dinoNumber = 1;
        players.PlayerData(GameEnum.Player.Player).skin = 0;
        players.PlayerData(GameEnum.Player.Enemy).dinoNumber = number;
        players.PlayerData(GameEnum.Player.Enemy).skin = 3;
        var publicData = Inactive<PublicData>();
        // All 33 entries point to the same prefab, so any dino number resolves to it, as do both
        // robot replacement prefabs.
        publicData.spineSprite = Enumerable.Repeat(dino, 33).ToArray();
        publicData.dino16Sprite_R = publicData.dino31Sprite_R = dino;
        var sceneData = Inactive<Scene02GameData>();
        sceneData.publicData = publicData;
        // Activated only after publicData is set, so its start-up can find the prefabs.
        sceneData.gameObject.SetActive(true);
        var action = new GameObject("action").AddComponent<Scene02GameAction>();
        action.publicData = publicData;
        action.sceneData = sceneData;

        action.StartCoroutine(action.IETrans(GameEnum.Player.Enemy));
        // Advances three seconds of frames so the transform coroutine can run to its end.
        Engine.Run(3f);

        // Read from the scene's current enemy spine, which after the transform is the robot
        // prefab's instance.
        var skeletonAnimation = sceneData.GetDinoSpine(GameEnum.Player.Enemy).GetComponentInChildren<SkeletonAnimation>();
        Assert.Equal("skin3", skeletonAnimation.Skeleton.Skin?.Name);
    }

    /// <summary>
    /// The reward multiplies the first DiceNumber entries of the dice: one die gives 2 and four
    /// give 2·3·4·5 = 120.
    /// </summary>
    [Theory]
    [InlineData(1, 2)]
    [InlineData(4, 120)]
    public void RewardCoinsAreTheProductOfTheUnlockedDice(int diceNumber, int coins)
    {
        Singleton<GameData>.singleton.SystemData = new SystemData { DiceNumber = diceNumber };
        var result = Inactive<GameResultFunction>();
        // The dice are set through reflection because the property offers no setter the test can
        // call directly.
        typeof(GameResultFunction).GetProperty("dice").SetValue(result, new[] { 2, 3, 4, 5 });

        Assert.Equal(coins, result.GetRewardCoin());
    }
}
