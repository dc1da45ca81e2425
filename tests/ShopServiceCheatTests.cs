// Jobs 15-19 through the host: level-up centre, coin shop, reward video, sign-in with cloud save, cheats;
// then the rules they rest on (reward time window, IAPManager's product-to-coins mapping, GPGSCloud's states).
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopServiceCheatTests
{
    /// <summary>
    /// Prepends the startup wait and appends quit. It fails on a nonzero exit code or any "host: "
    /// line and shows the full output in the message.
    /// </summary>
    static HostRun Run(params string[] lines)
    {
        var run = HostRun.Start(new[] { "wait 7" }.Concat(lines).Append("quit"));
        Assert.True(run.ExitCode == 0 && !run.Lines.Any(l => l.StartsWith("host: ")), run.Stdout + run.Stderr);
        return run;
    }

    /// <summary>
    /// Each search starts at the index of the previous match, so the expected lines must appear in
    /// this order, with other lines allowed between them.
    /// </summary>
    static void InOrder(HostRun run, params string[] expected)
    {
        int at = 0;
        foreach (string line in expected)
        {
            at = Array.IndexOf(run.Lines, line, at);
            Assert.True(at >= 0, line + " missing in order:\n" + run.Stdout);
        }
    }

    [Fact]
    public void LevelUpCentreSellsExpForCoinsUntilLevel100()
    {
        // The first level-up is refused for lack of coins. The coin cheat then gives 100, and
        // three paid level-ups follow. Cheat_LevelUp 99 then raises the level to 100, where the
        // last level-up must be refused.
        var run = Run("open LevelUpCenter", "click LevelUpCenter._LevelUpButton", "show",
            "click GameCheat._Cheat_DinoCoin",
            "click LevelUpCenter._LevelUpButton", "wait 8", "click LevelUpCenter._LevelUpButton", "wait 8",
            "click LevelUpCenter._LevelUpButton", "wait 8", "show",
            "click GameCheat._Cheat_LevelUp 99", "click LevelUpCenter._LevelUpButton", "wait 8", "show");
        Assert.Contains("alertText0: Not enough coins.", run.Lines);
        Assert.Contains("sound: levelUpClip", run.Lines);
        Assert.Contains("expText: Lv 2", run.Lines);
        Assert.Contains("expText: Total Level (4/20)", run.Lines);
        // Three purchases leave 70 of the 100 coins. Two matching lines mean the show after the
        // refused level-up still reads 70.
        Assert.Equal(2, run.Lines.Count(l => l == "dinoCoinText: 70"));   // refused at level 100: coins stay
    }

    [Fact]
    public void CoinShopListsFivePacksAndAnUnpaidPurchaseFails()
    {
        // Clicking a pack without payment must fail and leave the coins at 0, with no purchase
        // analytics.
        var run = Run("open Shop", "click Shop._Consumable1", "show");
        // Pack 0 and pack 4 bound the five packs listed.
        Assert.Contains("ConsumableproductInfoText0: Dino Coin X 20", run.Lines);
        Assert.Contains("ConsumableproductPriceText4: 28.49 <size=18>USD</size>", run.Lines);
        Assert.Contains("alertText: Purchase failed.", run.Lines);
        Assert.Contains("dinoCoinText: 0", run.Lines);
        Assert.DoesNotContain("analytics: ecommerce_purchase", run.Lines);
    }

    [Fact]
    public void RewardVideoGivesFiveCoinsOncePerTenMinutes()
    {
        // Cheat_RewardTime makes the reward available. The second click, 2 s later, is refused
        // with the cancel sound and a timer just under ten minutes.
        var run = Run("click GameCheat._Cheat_RewardTime", "open Shop", "click Shop._ShowVideoRewardButton", "show",
            "wait 2", "click Shop._ShowVideoRewardButton", "show");
        Assert.Contains("alertText: You received 5 Dino Coins!", run.Lines);
        Assert.Single(run.Lines, l => l == "ad: rewarded video");
        Assert.Contains("sound: cancelAudioClip", run.Lines);
        Assert.Contains(run.Lines, l => l.StartsWith("rewardTimerText: 09:5"));
        // Both show commands read 5, so the refused second click added nothing.
        Assert.Equal(2, run.Lines.Count(l => l == "dinoCoinText: 5"));
    }

    [Fact]
    public void SignInCreatesTheCloudSaveAndLogoutResetsUntilTheNextSignIn()
    {
        // The script signs in, gets 100 coins and 20 levels, logs out through the yes button, then
        // signs in again.
        var run = Run("click GameServiceUI._SingAndLoad", "show", "wait 3",
            "click GameCheat._Cheat_DinoCoin", "click GameCheat._Cheat_LevelUp 20",
            "click GameServiceUI._SingAndLoad", "click AlertWindow.yesButton", "show", "wait 3",
            "click GameServiceUI._SingAndLoad", "show");
        Assert.Contains("nameText: Player", run.Lines);
        // The cloud save is written under the run's data folder.
        Assert.True(File.Exists(Path.Combine(run.DataPath, "savedgames", "dinobattlearena_SaveFile.bin")));
        // Logged out: progress reset; signed in again: restored.
        InOrder(run, "alertText: Logged in.", "dinoCoinText: 0", "sign: Log In", "alertText: Saved.",
            "dinoCoinText: 100", "expText: Total Level (23/40)", "alertText: Logged in.");
    }

    [Theory]
    [InlineData(false, "sign: Log Out", "dinoCoinText: 100")]   // still signed in: the next run signs in silently
    [InlineData(true, "sign: Log In", "dinoCoinText: 0")]       // logged out: not signed in, the cloud save kept
    public void TheNextRunSignsInSilentlyUnlessThePlayerLoggedOut(bool logout, string sign, string coins)
    {
        // The first run signs in and takes the coins, and only in the second case logs out. The
        // next run reuses its data folder through first.DataPath.
        var first = Run(new[] { "click GameServiceUI._SingAndLoad", "wait 3", "click GameCheat._Cheat_DinoCoin" }
            .Concat(logout ? new[] { "click GameServiceUI._SingAndLoad", "click AlertWindow.yesButton", "wait 3" } : new string[0]).ToArray());
        // The no button declines the prompt the sign button shows. Escape then returns to Options.
        var next = HostRun.Start(new[] { "wait 7", "show", "click GameServiceUI._SingAndLoad", "click AlertWindow.noButton", "show",
            "wait 3", "key escape", "show", "quit" }, first.DataPath);
        Assert.Contains(sign, next.Lines);
        Assert.Contains(coins, next.Lines);
        // In both cases the run ends at 100 coins. After a logout they come back from the cloud
        // save kept by the first run.
        Assert.Equal("dinoCoinText: 100", next.Lines.Last(l => l.StartsWith("dinoCoinText")));
        Assert.Contains("versionText: Version 1.0", next.Lines);   // the back key opens Options again
    }

    // A logout whose cloud save fails: the failure shows, the player stays signed in, the button and
    // the back key work again.
    [Fact]
    public void ALogoutWhoseCloudSaveFailsKeepsThePlayerSignedIn()
    {
        var first = Run("click GameServiceUI._SingAndLoad", "wait 3");
        string saves = Path.Combine(first.DataPath, "savedgames");
        // Replacing the savedgames folder with a file of the same name makes every later save
        // there fail.
        Directory.Delete(saves, true);
        File.WriteAllText(saves, "");   // the saved games can no longer be written
        var next = HostRun.Start(new[] { "wait 7", "click GameServiceUI._SingAndLoad", "click AlertWindow.yesButton", "show",
            "wait 3", "key escape", "show", "quit" }, first.DataPath);
        Assert.Contains("alertText: Save failed.", next.Lines);
        Assert.Contains("sign: Log Out", next.Lines);
        Assert.Contains("versionText: Version 1.0", next.Lines);
    }

    [Fact]
    public void OptionsCloudSaveSavesWhenSignedIn()
    {
        // Options is opened through Buttons. The cloud save button first asks for confirmation,
        // and only yes saves.
        var run = Run("click GameServiceUI._SingAndLoad", "wait 3", "click Buttons._OptionActive true",
            "click Option._CloudSaveButton", "show", "click AlertWindow.yesButton", "show");
        Assert.Contains("content: Save your progress to the cloud?", run.Lines);
        Assert.Contains("alertText: Saved.", run.Lines);
    }

    [Fact]
    public void CheatsChangeCoinsUnlocksAndLevels()
    {
        // Cheat_LevelUp 4 then Cheat_ExpUp 15 must show Lv 6: if level 1 rises to 5, the next
        // level needs 5 * 3 = 15 EXP, exactly the amount given.
        var run = Run("click GameCheat._Cheat_DinoCoin", "show", "click GameCheat._Cheat_UnlockOne",
            "click GameCheat._Cheat_LevelUp 4", "click GameCheat._Cheat_ExpUp 15", "open Management", "show", "key escape",
            "click GameCheat._Cheat_LevelUpAll", "open Management", "show", "key escape",
            "click GameCheat._Cheat_Reset", "open Management", "show");
        Assert.Contains("dinoCoinText: 100", run.Lines);
        Assert.Contains("dinoSliderText: Dino 33/33", run.Lines);
        Assert.Contains("etcSliderText: Other 1022/1023", run.Lines);
        Assert.Contains("dinoLevelText: Lv 6", run.Lines);
        // After LevelUpAll, 16 slider lines read Lv 100.
        Assert.Equal(16, run.Lines.Count(l => l == "sliderText: Lv 100"));
        // Reset brings the unlocked dinos back to 3 of 33 and the coins to 0.
        Assert.Contains("dinoSliderText: Dino 3/33", run.Lines);
        Assert.Equal("dinoCoinText: 0", run.Lines.Last(l => l.StartsWith("dinoCoinText")));
    }

    [Fact]
    public void CheatsShowTheEnemyActionAndMultiplyThePlayersDamage()
    {
        var run = Run("click GameCheat._Cheat_AIActionView", "click GameCheat._Cheat_PlayerDamage",
            "open DinoBattle", "click DinoBattle._StageButton 0", "click DinoBattle._BattleStart", "wait 15", "show");
        // The enemy's action letter follows the 11 characters of "cheatText: ".
        string letter = run.Lines.Single(l => l.StartsWith("cheatText: ")).Substring(11);
        // The action that beats the enemy's: attack beats smash, smash beats defence, defence beats attack.
        string beat = new[] { "A:_DefenseButton", "S:_AttackButton", "D:_SmashButton" }.Single(p => p[0] == letter[0]).Substring(2);
        // A second run repeats the same opening, chooses the action that beats the shown one, and
        // must win.
        run = HostRun.Start(new[] { "wait 7", "click GameCheat._Cheat_AIActionView", "click GameCheat._Cheat_PlayerDamage",
            "open DinoBattle", "click DinoBattle._StageButton 0", "click DinoBattle._BattleStart", "wait 15",
            "click ActionInfoUser." + beat, "click ActionInfoUser._ActionButton", "wait 15", "show", "quit" });
        Assert.Contains("gameResultText: Victory!", run.Lines);
    }

    [Fact]
    public void CheatsAfterACloudRestoreChangeTheRestoredDinos()
    {
        // The screens keep GameData's dino dictionary from Awake; a restore must fill that one.
        var run = Run("click GameServiceUI._SingAndLoad", "wait 3", "click GameCheat._Cheat_LevelUp 20",
            "click GameServiceUI._SingAndLoad", "click AlertWindow.yesButton", "wait 3",
            "click GameServiceUI._SingAndLoad", "wait 3", "click GameCheat._Cheat_LevelUp 5", "click GameCheat._Cheat_DinoCoin",
            "open LevelUpCenter", "click LevelUpCenter._LevelUpButton", "wait 8", "show");
        // The level must come from the cheat applied after the restore, which shows the screens
        // read the restored dinos.
        Assert.Contains("expText: Lv 26", run.Lines);
    }
}

[Collection("InProcess")]
public class ShopServiceRuleTests
{
    /// <summary>
    /// Each rule test gets a new temporary folder, so saved data from earlier tests cannot change
    /// its result.
    /// </summary>
    static void FreshFolder() =>
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("dinorule").FullName);

    static SystemData Sys => Singleton<GameData>.singleton.SystemData;

    // Level-up: EXP carries over through several levels (each needs level * 3) and stops at level 100.
    [Theory]
    [InlineData(1, 10, 3, 1)]
    [InlineData(99, 1000, 100, 0)]
    public void ExpLevelsUpThroughSeveralLevelsUpTo100(int level, int exp, int newLevel, int leftExp)
    {
        var stat = new DinoData.Stat();
        stat.SetLevel(level);
        // From level 1 with 10 EXP: 3 reaches level 2, 6 more reaches level 3, and the 1 left is
        // short of 9. From level 99, 297 reaches level 100, where the leftover EXP is dropped to
        // 0.
        stat.ExpUp(exp);
        Assert.Equal((newLevel, leftExp), (stat.level, stat.exp));
    }

    [Theory]
    [InlineData(599, false)]
    [InlineData(600, true)]
    public void RewardIsAllowedTenMinutesAfterTheLastOne(int secondsAgo, bool allowed)
    {
        FreshFolder();
        var main = new GameObject("Main").AddComponent<Main>();
        // 600 seconds is the ten-minute boundary: 599 is still refused and 600 is allowed.
        Sys.RewardTime = DateTime.Now.AddSeconds(-secondsAgo);
        Assert.Equal(allowed, main.CheckRewardTime());
        UnityEngine.Object.Destroy(main.gameObject);
    }

    [Fact]
    public void ARewardTimeInTheFutureRestartsTheTenMinutes()
    {
        FreshFolder();
        var main = new GameObject("Main").AddComponent<Main>();
        // StartRewardTimer writes these objects and texts, so each is given one.
        main.rewardInfoObjectFull = new GameObject("full");
        main.rewardInfoObjectHalf = new GameObject("half");
        main.timerObject = new GameObject("timer");
        main.rewardButtotTopImage = new GameObject("top").AddComponent<Image>();
        main.rewardTimerText = new GameObject("text").AddComponent<Text>();
        Sys.RewardTime = DateTime.Now.AddHours(1);
        main.StartRewardTimer();
        // A reward time in the future is pulled back to now. The timer then reads a full 10:00, or
        // 09:59 if a second passes first.
        Assert.True(Sys.RewardTime <= DateTime.Now);
        Assert.Matches("^(10:00|09:59)$", main.rewardTimerText.text);
        Assert.False(main.CheckRewardTime());
        UnityEngine.Object.Destroy(main.gameObject);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    public void APaidPackAddsItsCoins(int pack)
    {
        FreshFolder();
        var shop = Singleton<IAPManager>.singleton;
        // One frame lets the IAP manager finish setting up before the purchase.
        Engine.Frame();
        int before = Sys.DinoCoin;
        var console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        // FakeStore.Paid is set only around the purchase and cleared in the finally, so other
        // tests still see unpaid purchases.
        FakeStore.Paid = true;
        try { shop.BuyConsumable(pack); }
        finally { FakeStore.Paid = false; Console.SetOut(console); }
        // Coins rise by exactly the pack's entry in GameConst.SHOP_COIN.
        Assert.Equal(before + GameConst.SHOP_COIN[pack], Sys.DinoCoin);
        Assert.Contains("analytics: add_payment_info", printed.ToString());
        Assert.Contains("analytics: ecommerce_purchase", printed.ToString());
    }

    [Theory]
    [InlineData(false, false, GPGSCloud.CallbackState.NotSign)]
    [InlineData(true, false, GPGSCloud.CallbackState.FileEmpty)]
    [InlineData(true, true, GPGSCloud.CallbackState.LoadSuccess)]
    public void CloudLoadAnswers(bool signedIn, bool savedBefore, GPGSCloud.CallbackState expected)
    {
        FreshFolder();
        PlayGamesPlatform.Activate();
        // Signed out, the load answers NotSign. Signed in with no save, it answers FileEmpty.
        // After a save of 42 coins it answers LoadSuccess and restores them.
        if (signedIn) GameService.SignIn(_ => { }); else GameService.SignOut();
        var states = new System.Collections.Generic.List<GPGSCloud.CallbackState>();
        Sys.DinoCoin = 42;
        if (savedBefore) GameService.CloudSave(states.Add);
        Sys.DinoCoin = 0;
        GameService.CloudLoad(states.Add);
        Assert.Equal(expected, states.Last());
        Assert.Equal(savedBefore ? 42 : 0, Sys.DinoCoin);
        // Signing out at the end leaves the next test signed out.
        GameService.SignOut();
    }

    // CheckDataEmpty loads the cloud save with no callback; neither it nor the cloud UI throws then.
    [Fact]
    public void CheckDataEmptyLoadsTheCloudSaveWithoutACallback()
    {
        FreshFolder();
        PlayGamesPlatform.Activate();
        GameService.SignIn(_ => { });
        Sys.DinoCoin = 42;
        GameService.CloudSave(_ => { });
        Sys.DinoCoin = 0;
        // Signed in, CheckDataEmpty restores the saved 42 coins. Signed out, it and CloudUIShow
        // pass only if they do not throw.
        GPGSCloud.CheckDataEmpty();
        Assert.Equal(42, Sys.DinoCoin);
        GameService.SignOut();
        GPGSCloud.CheckDataEmpty();
        GameService.CloudUIShow();
    }
}
