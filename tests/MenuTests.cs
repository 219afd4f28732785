/*
 * Drives the main menu end to end and checks what the player sees and what gets persisted. Each
 * test sets fields on the shared Data store, calls LoadMenu, and then issues scripted input
 * strings through Run, such as "click X", "type Field text", "slide Name value" and "frames N". It
 * then inspects panel visibility with Shown, label text with TextOf, the Sound state, and the
 * settings file on disk. Several tests call Data.Save and Data.Load so the checks cover the round
 * trip through the file, not just values held in memory.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : EngineTest
{
    [Fact]
    public void D1_SettingsAreSavedAsJsonAndLoadedBackUnchanged()
    {
        // A fresh store starts with music volume 100, so this also checks the defaults.
        Assert.Equal(100, Data.Data.SoundSettings.Music);
        Data.Data.SoundSettings.Muted = true;
        Data.Data.Player.HighestLevelBeat = 7;
        Data.Data.Achievements.Played50Games = true;
        Data.Data.HighScores[0].Name = "Ada";
        // The whole store is serialized before the save, so the comparison after reloading catches
        // any field that fails to survive, not only the four changed above.
        string saved = JsonUtility.ToJson(Data.Data, true);

        Data.Save();
        Data.Load();

        Assert.True(File.Exists("Data\\Settings.dat"));
        Assert.Equal(saved, JsonUtility.ToJson(Data.Data, true));
        // Exactly five high scores remain after a reload.
        Assert.Equal(5, Data.Data.HighScores.Count);
    }

    [Fact]
    public void M1_StartPlaysMusicAtSavedVolumesAndShowsNewHiScoreOnlyForABeatenScore()
    {
        Data.Data.SoundSettings = new SoundData { Music = 40, SoundFX = 30, Muted = true };
        Data.Save();
        Data.Load();
        // 10 equals the lowest stored high score, which M5 shows as the last entry. A tie must not
        // count as a new high score; 11 on the second load must.
        Data.Temp.FinalScore = 10;

        LoadMenu();

        Assert.Equal(new[] { 40, 30 }, new[] { Sound.MusicVolume, Sound.SoundFXVolume });
        Assert.True(Sound.Mute);
        Assert.Equal("MenuMusic", Sound.MusicSource.clip.name);
        Assert.True(Shown("MainMenuPanel"));
        Assert.False(Shown("NewHiScorePanel"));

        Data.Temp.FinalScore = 11;
        LoadMenu();

        Assert.True(Shown("NewHiScorePanel"));
        Assert.False(Shown("MainMenuPanel"));
        Assert.Equal("11", TextOf("Score"));
    }

    [Fact]
    public void M2_EachButtonShowsItsPanelBackSavesAndExitQuits()
    {
        LoadMenu();
        var panels = new[] { ("Play", "LevelSelectPanel"), ("Hi Scores", "HiScoresPanel"), ("Achievements", "AchievementsPanel"),
            ("Settings", "SettingsPanel"), ("Help", "HelpPanel"), ("Credits", "CreditsPanel") };

        foreach (var (button, panel) in panels)
        {
            Run($"click {button}");
            Assert.True(Shown(panel));
            Assert.False(Shown("MainMenuPanel"));
            Assert.Equal(button == "Credits", Shown("UnityLogo"));

            // Each panel name has a different length, so this gives every pass its own volume
            // value. Reading the file after Back then proves that Back saved the current volume.
            Sound.MusicVolume = panel.Length;
            Run("click Back");
            Assert.True(Shown("MainMenuPanel"));
            Assert.False(Shown(panel));
            Assert.Equal(panel.Length, JsonUtility.FromJson<DataContainer>(File.ReadAllText("Data\\Settings.dat")).SoundSettings.Music);
        }

        bool quit = false;
        // The handler is removed again right after the click so it does not outlive this test.
        System.Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Run("click Exit");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void M3_LevelSelectOffersLevelsUpToHighestBeatPlusOneAndStartsTheClickedOne()
    {
        Data.Data.Player.HighestLevelBeat = 2;
        LoadMenu();
        Run("click Play");

        var labels = GameObject.Find("Levels").GetChildren().Select(b => b.GetComponentInChildren<Text>().text);
        Assert.Equal(new[] { "Level 1", "Level 2", "Level 3" }, labels);

        Data.Data.Player.HighestLevelBeat = 60;
        Run("click Back", "click Play");
        // Highest beaten 60 plus one would offer 61 buttons. The list stops at 55.
        Assert.Equal(55, GameObject.Find("Levels").transform.childCount);

        // The two frames give the scene time to start the level before its state is read.
        Run("click Level 3", "frames 2");
        Assert.Equal(3, GameManager.Instance.CurrentLevel);
        Assert.Equal("Level 3 Start", TextOf("GameText"));
    }

    [Fact]
    public void M4_DoneNeedsANameAndInsertsTheScoreInOrder()
    {
        Data.Temp.FinalScore = 300;
        LoadMenu();
        var done = GameObject.Find("Done").GetComponent<Button>();
        Assert.False(done.interactable);

        // A name made only of spaces keeps Done disabled, and clicking it leaves the entry panel
        // open.
        Run("type Name    ");
        Run("click Done");
        Assert.False(done.interactable);
        Assert.True(Shown("NewHiScorePanel"));

        // A name with spaces around it enables Done.
        Run("type Name  Ada ");
        Assert.True(done.interactable);
        Run("click Done");

        Assert.True(Shown("MainMenuPanel"));
        Data.Load();
        // 300 goes between 500 and 250. The old lowest score of 10 is dropped, so the list stays
        // at five in descending order.
        Assert.Equal(new[] { "Rowan", "Ada", "Milo", "Tessa", "Quill" }, Data.Data.HighScores.Select(s => s.Name));
        Assert.Equal(new[] { 500, 300, 250, 125, 50 }, Data.Data.HighScores.Select(s => s.Score));
    }

    [Fact]
    public void M5_HiScoresTableListsNamesAndScores()
    {
        LoadMenu();
        Run("click Hi Scores");

        Assert.Equal(new[] { "Rowan", "Milo", "Tessa", "Quill", "Juno" }, TextOf("Names").Split('\n').Select(s => s.Trim()));
        Assert.Equal(new[] { "500", "250", "125", "50", "10" }, TextOf("Scores").Split('\n').Select(s => s.Trim()));
    }

    [Fact]
    public void M6_EarnedAchievementsAreMarkedAndAClickShowsTheirInfo()
    {
        Data.Data.Achievements.Scored4000Points = true;
        LoadMenu();
        Run("click Achievements", "frames 1");
        var icons = GameObject.Find("Icons").GetChildControllers<Achievement>();

        // The icon at index 4 is the 4000-point one; the other 11 of the 12 stay locked.
        Assert.Equal("Earned", icons[4].GetComponent<Image>().sprite.name);
        Assert.Equal(11, icons.Count(i => i.GetComponent<Image>().sprite.name == "Locked"));

        Run("click Score 4000 points");
        Assert.Equal("Score 4000 points", TextOf("Info"));
        // After the click, the Selection child is active only on the clicked icon.
        Assert.Equal(new[] { 4 }, Enumerable.Range(0, 12).Where(i => icons[i].transform.Find("Selection").gameObject.activeSelf));
    }

    [Fact]
    public void M7_SettingsChangeVolumesAndMuteAndAreKeptAfterARestart()
    {
        LoadMenu();
        Run("click Settings", "frames 1", "slide Music 40", "slide SoundFX 30", "click Mute");

        Assert.Equal(new[] { 40, 30 }, new[] { Sound.MusicVolume, Sound.SoundFXVolume });
        Assert.True(Sound.Mute);
        // Exactly one clip named SliderSound is played.
        Assert.Single(Sound.SFXSource.played, c => c.name == "SliderSound");

        Run("click Back");
        // The live sound state is reset so the checks below can only pass if the values come from
        // the saved file.
        Sound.MusicVolume = 100;
        Sound.Mute = false;
        Data.Load();
        LoadMenu();
        Run("click Settings", "frames 1");

        Assert.Equal(40, Sound.MusicVolume);
        Assert.True(Sound.Mute);
        Assert.Equal(30, GameObject.Find("SoundFX").GetComponent<Slider>().value);
    }

    [Fact]
    public void M8_CreditsOpenTheWebsiteAndTheVersionIsShown()
    {
        var output = new StringWriter();
        var console = System.Console.Out;
        // Opening the website is observed through the console text, so standard output is captured
        // and then restored before the assertions run.
        System.Console.SetOut(output);
        LoadMenu();
        Run("click Credits", "click Website");
        System.Console.SetOut(console);

        Assert.Contains("https://example.com/brick-breaker", output.ToString());
        Assert.Equal(Application.version, TextOf("Version"));
    }

    [Fact]
    public void M9_TheBackgroundScrolls()
    {
        LoadMenu();
        var material = GameObject.Find("Background").GetComponent<Renderer>().sharedMaterial;
        Run("frames 30");
        float before = material.GetTextureOffset("_MainTex").x;
        Run("frames 30");

        Assert.NotEqual(before, material.GetTextureOffset("_MainTex").x);
        // The offset is time multiplied by 0.05, wrapped into the range 0 to 1 and compared to 4
        // decimals. At 30 seconds, 1.5 wraps to 0.5.
        Assert.Equal(Mathf.Repeat(Time.time * 0.05f, 1f), material.GetTextureOffset("_MainTex").x, 4);
    }
}
