// Jobs 1-6 of JOBS.md (start, saved progress, language, sound, options, back key) through the host,
// then the rules they rest on: UIObejctDeepManager's four switches, DataIO's fresh and damaged
// files, and GameData's save and load through the AES file.
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs jobs 1–6 through the host; unlike the other host tests, each script here supplies its own
/// waits and quit.
/// </summary>
public class Jobs01to06Tests
{
    /// <summary>
    /// The doubled backslash keeps the literal "\n" the host prints for the two-line label.
    /// </summary>
    static readonly string[] English = { "gacha: Dino Draw", "shop: Shop", "levelUpCenter: Level Up\\nCenter" };
    static readonly string[] Korean = { "gacha: 공룡 뽑기", "shop: 상점", "levelUpCenter: 레벨업\\n센터" };

    static HostRun Run(string dataPath, params string[] lines)
    {
        var run = HostRun.Start(lines, dataPath);
        Assert.True(run.ExitCode == 0 && !run.Lines.Any(l => l.StartsWith("host: ")), run.Stdout + run.Stderr);
        return run;
    }

    [Fact]
    public void Job1_StartLogsPlaysAndShowsTheMenu()
    {
        // Both analytics events must appear in this order, with no others.
        var run = Run(null, "wait 5", "show", "quit");
        Assert.Equal(new[] { "analytics: app_open", "analytics: login" },
            run.Lines.Where(l => l.StartsWith("analytics: ")));
        Assert.Contains("sound: bgm", run.Lines);
        Assert.Subset(run.Lines.ToHashSet(), English.Append("dinoCoinText: 0").ToHashSet());
    }

    [Fact]
    public void Job2_ProgressSurvivesARestartInAesFiles()
    {
        // The first run earns coins, unlocks every dino, levels one up five times to Lv 6, and
        // selects a card; the second run reads the same folder.
        var first = Run(null, "wait 7", "click GameCheat._Cheat_DinoCoin", "click GameCheat._Cheat_Unlock",
            "click GameCheat._Cheat_LevelUp 5", "open Management", "click Management.DinoClick 1 2", "quit");
        var second = Run(first.DataPath, "wait 7", "open Management", "show", "quit");
        foreach (var line in new[] { "dinoCoinText: 100", "dinoSliderText: Dino 33/33", "sliderText: Lv 6", "dinoNameText: Stego" })
            Assert.Contains(line, second.Lines);
        // The saved files must not show SystemData's JSON key in readable form; a lowercase
        // "dinoCoin" is removed first, so only that exact spelling counts.
        foreach (var file in new[] { "SystemData.dat", "DinoData.dat" })
            Assert.DoesNotContain("DinoCoin", File.ReadAllText(Path.Combine(first.DataPath, file)).Replace("dinoCoin", ""));
    }

    [Fact]
    public void Job3_LanguageTurnsKoreanAndBackAndIsKept()
    {
        // Korean must already be shown by the second run's first show, before it switches back to
        // English.
        var first = Run(null, "wait 7", "key escape", "click Option._KOLanguageButton", "show", "quit");
        Assert.Subset(first.Lines.ToHashSet(), Korean.Append("LanguageText: 언어").ToHashSet());
        var second = Run(first.DataPath, "wait 7", "show", "key escape", "click Option._ENLanguageButton", "show", "quit");
        // Each Korean and English line appears exactly once: one show before the switch and one
        // after.
        Assert.All(Korean.Concat(English), line => Assert.Single(second.Lines, line));
    }

    [Fact]
    public void Job4_SoundButtonMutesBgmAndEffectsAcrossARestart()
    {
        // Muting in the first run is saved, so the second run starts silent and never plays the
        // BGM.
        var first = Run(null, "wait 7", "key escape", "click Option._SoundButton", "key escape", "quit");
        Assert.Contains("sound: bgm", first.Lines);
        Assert.Single(first.Lines, "sound: sysCancel");
        var second = Run(first.DataPath, "wait 7", "key escape", "click Option._SoundButton", "key escape", "quit");
        Assert.DoesNotContain("sound: bgm", second.Lines);
        Assert.Single(second.Lines, "sound: sysCancel");
    }

    [Fact]
    public void Job5_OptionsWindowShowsVersionAsksBeforeCloudSaveClosesAndExits()
    {
        // The cloud-save question is declined with the no button, the window returns to the game,
        // then Exit ends the app.
        var run = Run(null, "wait 7", "key escape", "click Option._ShowGameInfoButton", "click Option._HideGameInfoButton",
            "click Option._CloudSaveButton", "show", "click AlertWindow.noButton", "click Option._GameReturnButton", "show",
            "key escape", "click Option._ExitButton", "show");
        Assert.Equal(1, run.Lines.Count(l => l == "versionText: Version 1.0"));
        Assert.Single(run.Lines, "content: Save your progress to the cloud?");
        Assert.Equal(2, run.Lines.Count(l => l == "gacha: Dino Draw"));   // the third show comes after the exit
    }

    [Fact]
    public void Job6_BackKeyClosesTheNewestWindowOpensOptionsAndIsBlocked()
    {
        // The first escape comes during loading, and the one under the purchase-failed alert is
        // blocked; each escape that works plays sysCancel.
        var run = Run(null, "key escape", "show", "wait 7", "open Shop", "open GachaUI", "key escape", "show",
            "click Shop._Consumable1", "key escape", "wait 3", "key escape", "key escape", "show", "quit");
        var shows = run.Stdout.Split("sound: sysCancel");
        Assert.Equal(4, shows.Length);             // the escapes at start and under the purchase-failed alert did nothing
        Assert.DoesNotContain("versionText: Version 1.0", shows[0]);
        Assert.Contains("shopString: Coin Shop", shows[1]);                // GachaUI closed, Shop still open
        Assert.Contains("versionText: Version 1.0", shows[3]);             // none open: Options
    }
}

/// <summary>
/// Runs the text, file and back-key rules in process, each test setting its own fresh save folder.
/// </summary>
[Collection("InProcess")]
public class Jobs01to06RuleTests
{
    static string FreshFolder()
    {
        string path = Directory.CreateTempSubdirectory("dinorule").FullName;
        // DataIO and GameData find their folder through this variable, so each test's files land
        // in a new directory.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", path);
        return path;
    }

#pragma warning disable SYSLIB0011
    /// <summary>
    /// Save files hold a BinaryFormatter-serialized string that decryptAES256 turns back into JSON.
    /// </summary>
    static string Decrypt(string path)
    {
        using var file = File.OpenRead(path);
        return AES.decryptAES256((string)new BinaryFormatter().Deserialize(file));
    }
#pragma warning restore SYSLIB0011

    // Language.xml: every value of every Xml.*Element enum has a text in English and in Korean.
    [Theory]
    [InlineData(SystemLanguage.English)]
    [InlineData(SystemLanguage.Korean)]
    public void EveryTextKeyHasATextInBothLanguages(SystemLanguage language)
    {
        FreshFolder();
        LanguageUtil.Language = language;
        // GetXmlString has a generic overload taking any of the text-key enums; it is made
        // concrete for each value's enum type.
        var getText = typeof(Xml).GetMethods().Single(m => m.Name == "GetXmlString" && m.IsGenericMethod);
        var missing = typeof(Xml).GetNestedTypes().Where(t => t.IsEnum && t.Name.EndsWith("Element"))
            .SelectMany(t => Enum.GetValues(t).Cast<object>())
            .Where(v => v.ToString() != "None" && string.IsNullOrEmpty((string)getText.MakeGenericMethod(v.GetType()).Invoke(null, new[] { v })));
        // The None value of each enum is skipped; every other value must give a non-empty text.
        Assert.Empty(missing);
    }

    [Theory]
    [InlineData(null)]                                   // none yet: OpenOrCreate makes it empty
    [InlineData("{\"DinoCoin\": 500} written as plain JSON, not DataIO's format")]
    public void MissingOrDamagedFileGivesAndWritesAFreshOne(string content)
    {
        string path = Path.Combine(FreshFolder(), "SystemData.dat");
        if (content != null) File.WriteAllText(path, content);
        SystemData data = null;
        // LoadData must give the defaults, 0 coins and 1 die, in both cases.
        new DataIO().LoadData(ref data);
        Assert.Equal((0, 1), (data.DinoCoin, data.DiceNumber));
        // The file is rewritten as the encrypted, pretty-printed JSON of a fresh SystemData.
        Assert.Equal(JsonUtility.ToJson(new SystemData(), true), Decrypt(path));
    }

    [Fact]
    public void GameDataSavesAndLoadsEveryValueThroughTheAesFile()
    {
        string folder = FreshFolder();
        var saved = new GameObject("saved").AddComponent<GameData>();
        var when = new DateTime(2024, 5, 6, 7, 8, 9);
        saved.SystemData.DinoCoin = 42; saved.SystemData.AIStateUnlock = 3; saved.SystemData.DiceNumber = 4;
        saved.SystemData.RewardTime = when;
        // Nine level-ups take dino 7 from level 1 to 10.
        saved.DinoData.data[7].unlock.skin[2] = true; saved.DinoData.data[7].stat.LevelUp(9);
        saved.DinoData.data[7].currentSkin = 2;
        saved.Save();

        // Adding a second GameData loads what the first one saved.
        var loaded = new GameObject("loaded").AddComponent<GameData>();
        Assert.Equal((42, 3, 4, when), (loaded.SystemData.DinoCoin, loaded.SystemData.AIStateUnlock, loaded.SystemData.DiceNumber, loaded.SystemData.RewardTime));
        var dino = loaded.DinoData.data[7];
        Assert.Equal((true, 10, 2), (dino.unlock.skin[2], dino.stat.level, dino.currentSkin));
        // Pretty-printed JSON puts a space after the colon, so the decrypted file shows
        // "DinoCoin": 42.
        Assert.Contains("\"DinoCoin\": 42", Decrypt(Path.Combine(folder, "SystemData.dat")));
    }

    [Theory]
    [InlineData("Loading")]
    [InlineData("Option")]
    [InlineData("Alert")]
    [InlineData("Etc")]
    public void BackKeyWaitsForEverySwitch(string name)
    {
        // Each row picks one of the four SetFunction switches by name.
        var setter = typeof(UIObejctDeepManager).GetMethod("SetFunction" + name);
        var window = new GameObject("window");
        // The stack is static and shared, so it is cleared before the window is pushed.
        UIObejctDeepManager.windowStack.Clear();
        UIObejctDeepManager.PushWindow(window);

        // With the switch off, escape leaves the window open; with it on, escape closes the window
        // and pops it from the stack.
        setter.Invoke(null, new object[] { false });
        UIObejctDeepManager.EscapeKeyDown();
        Assert.True(window.activeSelf);
        setter.Invoke(null, new object[] { true });
        UIObejctDeepManager.EscapeKeyDown();
        Assert.False(window.activeSelf);
        Assert.Empty(UIObejctDeepManager.windowStack);
    }
}
