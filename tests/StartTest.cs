// Job 1 (Start): the host starts, shows the main menu texts in English and ends cleanly on quit.
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System;
using Xunit;

public class StartTest
{
    /// <summary>English text of Language.xml's Locale/section/element, as shipped beside the build.</summary>
    static string En(string section, string element) =>
        XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "Language", "Language.xml"))
            .Root.Element(section).Element(element).Attribute("en").Value;

    [Fact]
    public void ShowsTheMainMenuAndQuits()
    {
        var run = HostRun.Start(new[] { "show", "wait 5", "show", "quit" });

        Assert.True(run.ExitCode == 0, "exit code " + run.ExitCode + "\n" + run.Stdout + run.Stderr);
        foreach (var menu in new[] {
            "gacha: " + En("UI", "DinoGacha"),
            "dinoBattle: " + En("UI", "DinoBattle"),
            "shop: " + En("Resource", "Shop"),
            "dinoSetting: " + En("UI", "DinoManagement"),
            "levelUpCenter: " + En("UI", "LevelUp") + "\\n" + En("UI", "Center") })
            Assert.Equal(2, run.Lines.Count(l => l == menu));
        Assert.Contains("sound: bgm", run.Lines);
        Assert.DoesNotContain(run.Lines, l => l.StartsWith("host: "));
    }
}
