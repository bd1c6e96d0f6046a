/*
 * Checks what survives quitting, pausing and a damaged save file, and which layout an aspect ratio
 * selects. Each test starts a host on a data folder, changes pd.saveData or the files there, then
 * starts again on the same folder. Play.Saved reads the written file directly.
 */
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void QuitAndStartAgainComesBackWithTheSameGame()
    {
        string data = Play.NewFolder();
        SmashHost host = Play.Start(data);
        host.TapWhile(() => pd.saveData.level == 0);
        host.Step(3);
        pd.saveData.gold += 1000;
        // Level one's 260 gold plus 1000 makes 1260. Buying a helper at 500 leaves the 760 that is
        // checked after the restart, shown in yuan.
        host.Click("entryPushed", 2);
        host.Click("settings");
        host.Click("toggleSFX");
        host.Click("setChinese");
        host.Quit();

        host = Play.Start(data);
        Assert.Equal("2", host.Text("lvlTxtRef"));
        Assert.Equal("¥760", host.Text("scoreTxt"));
        Assert.Equal(1, pd.saveData.miniSmasherCount);
        Assert.False(pd.saveData.audioEnabled);
        Assert.True(AudioListener.pause);
    }

    [Fact]
    public void WithTheSaveFileGoneTheBackupIsRestored()
    {
        string data = Play.NewFolder();
        SmashHost host = Play.Start(data);
        pd.saveData.gold = 1234;
        pd.saveData.level = 7;
        host.Quit();
        // Only the main save is removed, so the restored values must come from the backup.
        File.Delete(Path.Combine(data, "savedGameFinal.gd"));

        host = Play.Start(data);
        Assert.Equal("$1234", host.Text("scoreTxt"));
        // The stored level 7 shows as 8 because the label is one-based.
        Assert.Equal("8", host.Text("lvlTxtRef"));
        Assert.Null(host.Text("tapToSmash"));
    }

    [Fact]
    public void PauseSavesTheAwayTimeAndResumeWithinThreeMinutesPaysNothing()
    {
        string data = Play.NewFolder();
        SmashHost host = Play.Start(data);
        host.Pause();
        // Pausing also writes the gold, 0 here, under the PlayerPrefs key gold; the -1 default
        // would mean it was never written.
        Assert.NotEqual(string.Empty, Play.Saved(data).awayTime);
        Assert.Equal(0, PlayerPrefs.GetFloat("gold", -1));
        host.Resume();
        host.Step(1);
        Assert.Null(host.Text("offlinePopup/txtTitle"));
        Assert.True(gv.core.smashManager.miniSmashersActive);
    }

    [Fact]
    public void ASaveHoldingAForeignTypeIsRefusedAndTheBackupIsRestored()
    {
        string data = Play.NewFolder();
        SmashHost host = Play.Start(data);
        pd.saveData.gold = 1234;
        host.Quit();
        using (FileStream file = File.Create(Path.Combine(data, "savedGameFinal.gd")))
        {
            // An ArrayList is a type the loader must refuse, so the gold has to come from the
            // backup.
            new BinaryFormatter().Serialize(file, new ArrayList { 1 });
        }

        host = Play.Start(data);
        Assert.Equal("$1234", host.Text("scoreTxt"));
    }

    [Fact]
    public void ASaveWithNoTapPowerIsReplacedByANewGame()
    {
        string data = Play.NewFolder();
        using (FileStream file = File.Create(Path.Combine(data, "savedGameFinal.gd")))
        {
            // A tapPower of 0 marks the save as unusable: a new game starts at level 1 with no
            // gold, despite the file's level 3 and 500 gold.
            new BinaryFormatter().Serialize(file, new SaveData { tapPower = 0, gold = 500, level = 3, firstOpen = false });
        }
        SmashHost host = Play.Start(data);
        Assert.Equal("1", host.Text("lvlTxtRef"));
        Assert.Equal("$0", host.Text("scoreTxt"));
    }

    [Theory]
    [InlineData(0.75f, true, false, false, -1.32f)]
    [InlineData(0.46f, false, true, false, 0f)]
    [InlineData(0.5625f, false, false, true, -0.42f)]
    public void TheAspectPicksOneLayout(float aspect, bool ipad, bool x, bool basic, float menuX)
    {
        // Each aspect must turn on exactly one layout flag and set the menu's x position, which is
        // checked to three decimals.
        Play.Start(aspect: aspect);
        Assert.Equal(ipad, gv.IpadMode);
        Assert.Equal(x, gv.XMode);
        Assert.Equal(basic, gv.BasicMode);
        Assert.Equal(menuX, gv.core.MenuContainer.transform.position.x, 3);
    }
}
