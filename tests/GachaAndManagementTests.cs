// Jobs 7, 8 (gacha one egg, 10 + 1) and 12-14 (management, dino info, stat points) through the host,
// then the rules they rest on: GFunction's prize lists, GameMath's weights, DinoDataFunction's
// points, stats and unlock counts, MInfoStat's ranks and MDropdown's group list.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Runs the gacha and management jobs through the host as separate subprocesses, each with its own
/// save folder unless one is passed on.
/// </summary>
public class GachaAndManagementTests
{
    static HostRun Run(string dataPath, params string[] lines)
    {
        // A null dataPath gives a fresh save folder; every run starts with "wait 7" and ends with
        // "quit".
        var run = HostRun.Start(new[] { "wait 7" }.Concat(lines).Append("quit"), dataPath);
        // The check is "host:" without a space, so every host diagnostic fails the run, along with
        // a nonzero exit.
        Assert.True(run.ExitCode == 0 && !run.Lines.Any(l => l.StartsWith("host:")), run.Stdout + run.Stderr);
        return run;
    }

    [Fact]
    public void GachaOneEggTakesThreeCoinsAndKeepsThePrize()
    {
        // The first draw has no coins and is refused; after the coin cheat gives 100, one egg
        // leaves 97.
        var run = Run(null, "open GachaUI", "show", "click Gacha._GachaButton", "show",
            "click GameCheat._Cheat_DinoCoin", "click Gacha._GachaButton", "wait 5", "show");
        Assert.Contains("alertText0: Not enough coins.", run.Lines);
        Assert.Contains("dinoCoinText: 97", run.Lines);
        Assert.Contains(run.Lines, l => l.StartsWith("gachaInfoText: "));
        // A prize is new or a duplicate; neither note shows before the draw.
        Assert.True(run.Lines.Count(l => l == "overlapItem: Duplicate" || l == "newDinoText: New Dino!") <= 1, run.Stdout);
        // A second run on the same folder still shows 97, so the spent coins and the prize were
        // saved.
        Assert.Contains("dinoCoinText: 97", Run(run.DataPath, "show").Lines);
    }

    [Fact]
    public void GachaTenPlusOneShowsElevenPrizes()
    {
        // 10 + 1 costs 30 coins: refused at 0 coins, and leaves 70 of the cheat's 100.
        var lines = new List<string> { "open GachaUI", "click Gacha._GachaContinueButton", "show",
            "click GameCheat._Cheat_DinoCoin", "click Gacha._GachaContinueButton", "wait 5", "show" };
        // Each of the ten prize cards is clicked in turn, with a show after each click.
        for (int i = 0; i < 10; i++) lines.AddRange(new[] { "click GContinueUI._ItemClickButton " + i, "show" });
        lines.AddRange(new[] { "click GContinueUI._OkClickButton", "show" });
        var run = Run(null, lines.ToArray());

        Assert.Contains("alertText0: Not enough coins.", run.Lines);
        Assert.Contains("dinoCoinText: 70", run.Lines);
        // Prize 10 shows first, then prizes 0..9; after OK the window is gone (no twelfth).
        Assert.Equal(11, run.Lines.Count(l => l.StartsWith("infoText: ")));
    }

    [Fact]
    public void GachaRefusesWhenTooFewPrizesAreLeft()
    {
        // The cheats unlock and level everything but one prize; the 10 + 1 is refused without
        // charging, one egg takes that last prize for 3 coins, and a further egg finds nothing.
        var run = Run(null, "click GameCheat._Cheat_DinoCoin", "click GameCheat._Cheat_UnlockOne",
            "click GameCheat._Cheat_LevelUpAll", "open GachaUI", "click Gacha._GachaContinueButton", "wait 5",
            "click Gacha._GachaButton", "wait 5", "show", "click Gacha._GachaButton", "wait 5", "show");
        // 10 + 1 refused (one prize left) without taking coins; the last prize; then nothing left.
        Assert.Equal(new[] { "dinoCoinText: 97", "dinoCoinText: 97" }, run.Lines.Where(l => l.StartsWith("dinoCoinText")));
        Assert.Contains(@"gachaInfoText: Raptor\nBasic\nAttack Motion 2", run.Lines);
        Assert.Contains("gachaAllUnlock: Everything is unlocked!", run.Lines);

        var again = Run(run.DataPath, "open Management", "show");
        // A new run sees every other item unlocked: 1023 of 1023.
        Assert.Contains("etcSliderText: Other 1023/1023", again.Lines);
    }

    [Fact]
    public void ManagementFiltersSelectsAndBuysDinos()
    {
        // Dropdown entry 2 is the Holy Dino group; the card's purchase is refused at 0 coins and
        // goes through after the coin cheat.
        var run = Run(null, "open Management", "choose MDropdown.dropdown 2", "show",
            "click Management.DinoClick 3 4", "click MBuyQuestion._OkButtonClick", "show",
            "click GameCheat._Cheat_DinoCoin", "click MBuyQuestion._OkButtonClick", "click Management.DinoClick 3 4", "show");
        // The Holy Dino group has four cards, and each of the three shows lists them all, so there
        // are 12 level lines.
        Assert.Equal(3 * 4, run.Lines.Count(l => l.StartsWith("sliderText: Lv")));
        Assert.Contains("Label: Holy Dino", run.Lines);
        Assert.Contains("alertText1: Not enough coins.", run.Lines);
        // Owned dinos go from the fresh 3 to 4, the purchase costs 20 of 100 coins, and the total
        // level rises from 3 to 4.
        Assert.Contains("dinoSliderText: Dino 4/33", run.Lines);
        Assert.Contains("dinoCoinText: 80", run.Lines);
        Assert.Equal(new[] { "expText: Total Level (3/20)", "expText: Total Level (3/20)", "expText: Total Level (4/20)" }, run.Lines.Where(l => l.StartsWith("expText")));
        Assert.Equal("dinoNameText: Rex", run.Lines.Last(l => l.StartsWith("dinoNameText")));

        // The selected dino is saved and shown again on the next run.
        var again = Run(run.DataPath, "open Management", "show");
        Assert.Contains("dinoNameText: Rex", again.Lines);
    }

    [Fact]
    public void DinoInfoBuysStorySkinAndMotions()
    {
        // Each item is clicked once to ask, OK buys it, and it is clicked again to open it.
        var run = Run(null, "click GameCheat._Cheat_DinoCoin", "open Management", "click Management._InfoViewButton", "show",
            "click MInfoStory._StoryButtonClick", "click MBuyQuestion._OkButtonClick", "click MInfoStory._StoryButtonClick", "show", "key escape",
            "click MInfoSkin._SkinButtonClick 2", "click MBuyQuestion._OkButtonClick", "click MInfoSkin._SkinButtonClick 2",
            "click MInfoMotion._AttackMotionButtonClick 2", "click MBuyQuestion._OkButtonClick", "click MInfoMotion._AttackMotionButtonClick 2",
            "show");
        // Story, skin and motion together cost 26 of the 100 coins, and the collection rises by
        // three: 5/32 rounds to 16% and 8/32 is 25%.
        foreach (var line in new[] { "nameText: Raptor", "skinText: Basic", "levelText: Lv 1", "levelText0: 10",
            "statRankText0: F", @"collectText: Collection\n5/32 (16%)", "storyText: A quick hunter who never gives up a chase.",
            "skinText: Stone", @"collectText: Collection\n8/32 (25%)", "dinoCoinText: 74" })
            Assert.Contains(line, run.Lines);
    }

    [Fact]
    public void StatPointsAreSpentAndReset()
    {
        // One level-up leaves 2 points; the first reset, with nothing spent, does nothing, and the
        // third spend is refused once both points are used.
        var run = Run(null, "click GameCheat._Cheat_LevelUp 1", "open Management", "click Management._InfoViewButton",
            "click MInfoStat._ViewStatUp", "click MStatUp._StatResetButton", "show",
            "click MStatUp._StatLevelUpButton 0", "click MStatUp._StatLevelUpButton 3", "click MStatUp._StatLevelUpButton 1", "show",
            "click MStatUp._StatResetButton", "show", "wait 3", "click GameCheat._Cheat_DinoCoin", "click MStatUp._StatResetButton",
            "click MStatUp._cancelButton", "show");
        // Only the lines tracing coins, attack level and points are kept, in printed order.
        string[] shown = run.Lines.Where(l => l.StartsWith("StatPointText") || l.StartsWith("statText0") || l.StartsWith("levelText0")
            || l.StartsWith("attakLevelText") || l.StartsWith("UnusedPointsText") || l.StartsWith("dinoCoinText") || l.StartsWith("alertText0")).ToArray();
        Assert.Equal(new[] {
            "dinoCoinText: 0", "attakLevelText: 10", "UnusedPointsText: 2", "levelText0: 10", "StatPointText: 2 / 2", "statText0: 10",
            "dinoCoinText: 0", "attakLevelText: 11", "UnusedPointsText: 0", "levelText0: 11", "StatPointText: 0 / 2", "statText0: 11",
            "dinoCoinText: 0", "attakLevelText: 11", "UnusedPointsText: 0", "levelText0: 11", "StatPointText: 0 / 2", "statText0: 11",
            "alertText0: Not enough coins.",
            // The reset paid, the stat-up window closed: the info and management panels follow.
            "dinoCoinText: 90", "attakLevelText: 10", "UnusedPointsText: 2", "levelText0: 10" },
            shown);
    }
}

/// <summary>
/// Calls the gacha, weight, point and list rules in process on the shared GameData singleton, each
/// test starting from fresh dino data.
/// </summary>
[Collection("InProcess")]
public class GachaAndManagementRuleTests
{
    /// <summary>
    /// PERSISTENT_DATA_PATH is set only if no earlier test in the collection set it; the seed is
    /// fixed so draws repeat from run to run.
    /// </summary>
    static Dictionary<int, DinoData.Dino> Fresh()
    {
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")))
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("dinorules").FullName);
        GameData.singleton.DinoData = new DinoData();
        Gacha.setting = DinoSetting.setting;
        UnityEngine.Random.InitState(1);
        return GameData.singleton.DinoData.data;
    }

    /// <summary>Every dino owned with every story, skin and motion, at level 100.</summary>
    static Dictionary<int, DinoData.Dino> AllOwnedAtMax()
    {
        // Unlocks every dino and its story, all four skins with their seven motions each, and sets
        // level 100.
        var data = Fresh();
        foreach (var dino in data.Values)
        {
            dino.unlock.dino = dino.unlock.story = true;
            for (int i = 0; i < 4; i++)
            {
                dino.unlock.skin[i] = true;
                for (int j = 0; j < 7; j++) dino.unlock.motion[i][j] = true;
            }
            dino.stat.SetLevel(100);
        }
        return data;
    }

    static GFunction NewGFunction() => new GameObject("gacha").AddComponent<GFunction>();

    /// <summary>
    /// Over 300 seeded draws, a prize whose first entry is not 0 must name an owned dino in its
    /// second entry.
    /// </summary>
    [Fact]
    public void ALockedDinoNeverYieldsItsStorySkinsOrMotions()
    {
        var data = Fresh();
        var gFunction = NewGFunction();
        for (int n = 0; n < 300; n++)
        {
            var prize = gFunction.GetGachaItem();
            Assert.True(prize[0] == 0 || data[prize[1]].unlock.dino, string.Join(",", prize));
        }
    }

    [Theory]
    [InlineData(100, 0)]
    [InlineData(99, 11)]
    public void AMaxLevelDuplicateIsLeftOut(int level, int prizes)
    {
        // With everything owned at level 100 nothing is left to draw; with dino 1 at 99, all
        // eleven prizes are level-ups of dino 1.
        var data = AllOwnedAtMax();
        data[1].stat.SetLevel(level);
        var list = NewGFunction().GetGachaItemList();
        Assert.Equal(prizes, list.Count);
        Assert.All(list, prize => Assert.Equal(1, prize[1]));
    }

    // A skin drawn in a 10 + 1 lists its motions anew; a story or motion listed before and not
    // drawn stays in the lists, so all eleven prizes left are drawn whatever the order.
    [Fact]
    public void TenPlusOneKeepsWhatItListedAndDidNotDraw()
    {
        var data = AllOwnedAtMax();
        // The three stories, skin 1 of dino 1 and motions of dino 1 are locked again, so some of
        // each are left to draw.
        data[1].unlock.story = data[2].unlock.story = data[3].unlock.story = data[1].unlock.skin[1] = data[1].unlock.motion[0][1] = false;
        for (int j = 0; j < 7; j++) data[1].unlock.motion[1][j] = false;
        var gFunction = NewGFunction();
        for (int seed = 1; seed <= 20; seed++)
        {
            UnityEngine.Random.InitState(seed);
            // For every seed the eleven prizes must be distinct, and the four listed ones must be
            // among them.
            var list = gFunction.GetGachaItemList().Select(p => string.Join(",", p)).ToList();
            Assert.Equal(11, list.Distinct().Count());
            Assert.Subset(list.ToHashSet(), new HashSet<string> { "1,1,-1,-1", "1,2,-1,-1", "1,3,-1,-1", "3,1,0,1" });
        }
    }

    /// <summary>
    /// Weights 96, 1, 3 give shares of 0.96, 0.01 and 0.03; over 20000 seeded draws each index must
    /// land within 0.01 of its share, and a zero weight must never be picked.
    /// </summary>
    [Theory]
    [InlineData(96f, 1f, 3f)]
    [InlineData(0f, 1f, 3f)]
    public void GetRandomIntFollowsTheWeights(float a, float b, float c)
    {
        float[] weights = { a, b, c };
        UnityEngine.Random.InitState(3);
        var counts = new int[3];
        const int draws = 20000;
        for (int n = 0; n < draws; n++) counts[GameMath.GetRandomInt(weights)]++;
        for (int i = 0; i < 3; i++)
        {
            double share = weights[i] / weights.Sum();
            Assert.InRange(counts[i] / (double)draws, share - 0.01, share + 0.01);
            if (weights[i] == 0) Assert.Equal(0, counts[i]);
        }
    }

    /// <summary>
    /// Points are 2 per level above one, less each stat's level above one: level 5 has 8, spends
    /// (3-1)+(2-1) = 3 and leaves 5; level 100 has 198 and spends 99+99.
    /// </summary>
    [Theory]
    [InlineData(1, 1, 1, 1, 1, 0)]
    [InlineData(5, 3, 2, 1, 1, 5)]
    [InlineData(100, 100, 100, 1, 1, 0)]
    public void RemainingPointsAreTwoPerLevelAboveOneLessThoseSpent(int level, int atk, int smash, int def, int vit, int left)
    {
        Assert.Equal(left, DinoDataFunction.GetReaminingPoint(level, new[] { atk, smash, def, vit }));
        Assert.Equal(2 * (level - 1), DinoDataFunction.GetAllStatPoint(level - 1));
    }

    /// <summary>
    /// The shown value is the stat level plus 9, so 5 gives 14, 6 gives 15 and 41 gives 50, each
    /// with its rank.
    /// </summary>
    [Theory]
    [InlineData(5, "14", "F")]
    [InlineData(6, "15", "E")]
    [InlineData(41, "50", "SSS")]
    public void InfoShowsTheStatValueAndItsRank(int attackLevel, string value, string rank)
    {
        Fresh()[1].stat.attackLevel = attackLevel;
        // MInfo stays inactive so its own setup never runs; only dinoNumber is read from it.
        var infoObject = new GameObject("MInfo");
        infoObject.SetActive(false);
        var info = infoObject.AddComponent<MInfo>();
        info.dinoNumber = 1;
        var go = new GameObject("MInfoStat");
        go.SetActive(false);
        var stat = go.AddComponent<MInfoStat>();
        stat.mInfo = info;
        stat.Stat = go.AddComponent<Text>();
        stat.levelText = Enumerable.Range(0, 4).Select(i => new GameObject("v" + i).AddComponent<Text>()).ToArray();
        stat.statRankText = Enumerable.Range(0, 4).Select(i => new GameObject("r" + i).AddComponent<Text>()).ToArray();
        // Activating the object is what fills the texts the asserts read.
        go.SetActive(true);
        Assert.Equal(value, stat.levelText[0].text);
        Assert.Equal(rank, stat.statRankText[0].text);
    }

    [Fact]
    public void UnlockCountsLeaveOutWhatALockedDinoHolds()
    {
        // Fresh data owns 3 of 33 dinos and 12 of 1023 other items.
        var data = Fresh();
        Assert.Equal(new[] { 3, 33 }, DinoDataFunction.GetDinoUnlockCount());
        Assert.Equal(new[] { 12, 1023 }, DinoDataFunction.GetEtcUnlockCount());
        // Story and skin unlocked on a still-locked dino count for nothing; owning the dino makes
        // its items count.
        data[4].unlock.story = data[4].unlock.skin[1] = true;
        Assert.Equal(new[] { 0, 31 }, DinoDataFunction.GetEtcUnlockCount(4));
        data[4].unlock.dino = true;
        Assert.Equal(new[] { 6, 31 }, DinoDataFunction.GetEtcUnlockCount(4));
    }

    /// <summary>
    /// All lists indexes 0–32, Holy Dino 4–7 and Independent 28–32.
    /// </summary>
    [Theory]
    [InlineData(DinoSetting.Group.All, 0, 33)]
    [InlineData(DinoSetting.Group.HolyDino, 4, 4)]
    [InlineData(DinoSetting.Group.Independent, 28, 5)]
    public void DropdownListsTheGroupsCards(DinoSetting.Group group, int first, int count)
    {
        var go = new GameObject("MDropdown");
        go.SetActive(false);
        // dorpGroup is static, so it is put back to All in the finally block for the tests that
        // follow.
        MDropdown.dorpGroup = group;
        try
        {
            Assert.Equal(Enumerable.Range(first, count), go.AddComponent<MDropdown>().GetDropdownGroupIndexList());
        }
        finally { MDropdown.dorpGroup = DinoSetting.Group.All; }
    }
}
