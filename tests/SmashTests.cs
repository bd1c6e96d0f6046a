/*
 * Covers the smashing loop: the first start, breaking blocks with taps up to the prize and the
 * next level, the taps that are dropped, the fixed block counts of early levels, the prize each
 * level gets, and how a fallen piece pays out. Host tests tap with Play.TapWhile and read state
 * from gv.core.smashManager. The other tests call the level and prize helpers directly on a fresh
 * SaveData after Play.Reset.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SmashTests
{
    [Fact]
    public void StartLoadsTheSaveAndShowsLevelOneWithSevenEntries()
    {
        string data = Play.NewFolder();
        SmashHost host = Play.Start(data);

        // A new folder means a first start. Only the last five entries show a cost, and these
        // match the helper, speed, tap, marketing and offline starting costs in UpgradeTests.
        Assert.Equal("1", host.Text("lvlTxtRef"));
        Assert.Equal("$0", host.Text("scoreTxt"));
        Assert.Equal("TAP TO SMASH", host.Text("tapToSmash"));
        Assert.Equal("NEW ITEM AT LEVEL 5", host.Text("newItemAtLabel"));
        Assert.Equal(new[] { "Golden Brick", "Ultimate Chainsaw", "Helper", "Helper Speed", "Tap Power", "Piece Value", "Offline Earning" }, host.Texts("txtTitle"));
        Assert.Equal(new[] { "$500", "$2750", "$2500", "$25000", "$2000" }, host.Texts("txtCost"));
        Assert.Equal("eng", pd.saveData.activeLanguage);
        Assert.False(Play.Saved(data).firstOpen);
    }

    [Fact]
    public void TapsBreakTheBlockIntoGoldThenThePrizeAndLevelTwoIsSaved()
    {
        string data = Play.NewFolder();
        SmashHost host = Play.Start(data);
        SmashManager smash = gv.core.smashManager;

        host.TapWhile(() => smash.destroyState == 0);
        // Once destroyState leaves 0 the prize is shown with its name and its per-piece value.
        Assert.Equal("#3: Old Kettle", host.Text("objName"));
        Assert.Equal("$2/piece", host.Text("objValue"));
        host.TapWhile(() => pd.saveData.level == 0);
        host.Step(3);

        // 5 blocks: 4 hits of 10 pieces and a breaking hit of 20, at $1; the prize: 3 hits of 20 and
        // one of 40, at $2.
        Assert.Equal(60 + 200, pd.saveData.gold);
        Assert.Equal("$260", host.Text("scoreTxt"));
        Assert.Equal("2", host.Text("lvlTxtRef"));
        // The save holds level 1, the zero-based value behind the label 2.
        Assert.Equal(1, Play.Saved(data).level);
    }

    [Fact]
    public void TapsAreDroppedWhileSettingsAreOpenFasterThanATenthOfASecondOrJustAfterTheReveal()
    {
        SmashHost host = Play.Start();
        SmashManager smash = gv.core.smashManager;
        host.Click("BigTap");
        host.Click("BigTap");
        host.Step(0.05f);
        host.Click("BigTap");
        host.Step(0.5f);
        // Only the first of these three taps lands. The second comes at the same instant and the
        // third 0.05 s later, both within a tenth of a second, so the blocks left go from 5 to 4.
        Assert.Equal("4", host.Text("countTxt"));

        host.Click("settings");
        // A tap while settings are open is dropped, so the count stays at 4.
        host.Click("BigTap");
        host.Click("settingsBack");
        host.Step(0.5f);
        Assert.Equal("4", host.Text("countTxt"));

        host.TapWhile(() => smash.destroyState == 0);
        // A tap right after the prize appears is dropped, leaving the first shadow sprite. A tap
        // 0.5 s later lands and brings up the second sprite.
        host.Click("BigTap");
        host.Step(0.2f);
        Assert.Equal("junk_2_a", smash.smashObj.objShadow.sprite.name);
        host.Step(0.3f);
        host.Click("BigTap");
        host.Step(0.2f);
        Assert.Equal("junk_2_b", smash.smashObj.objShadow.sprite.name);
    }

    [Fact]
    public void TheFirstSevenLevelsNeedFixedBlockCounts()
    {
        Play.Reset();
        pd.saveData = new SaveData();
        // SetBlocksRequired is called after each level change, before GetBlockCount is read for
        // levels 0 to 6.
        float[] fixedCounts = { 5, 10, 15, 25, 30, 50, 65 };
        for (int level = 0; level < fixedCounts.Length; level++)
        {
            pd.saveData.level = level;
            gv.SetBlocksRequired();
            Assert.Equal(fixedCounts[level], gv.GetBlockCount());
        }
    }

    [Fact]
    public void GetPrizeFollowsTheScriptThenRerollsARepeat()
    {
        Play.Reset();
        pd.saveData = new SaveData { level = 4 };
        // After MakeAvailable, levels 4, 13 and 22 take their scripted prizes.
        LevelTypes.MakeAvailable();
        Assert.Same(LevelTypes.special_0, LevelTypes.GetPrize());
        pd.saveData.level = 13;
        Assert.Same(LevelTypes.rare_1, LevelTypes.GetPrize());
        pd.saveData.level = 22;
        Assert.Same(LevelTypes.rare_0, LevelTypes.GetPrize());

        pd.saveData.level = 40;
        // Past the scripted levels, with two prizes and junk_0 as the previous one, each of 20
        // draws must avoid junk_0, so a repeat is drawn again.
        LevelTypes.AvailableLevels = new List<LevelType> { LevelTypes.junk_0, LevelTypes.junk_1 };
        for (int i = 0; i < 20; i++)
        {
            LevelTypes.prevLevel = LevelTypes.junk_0;
            Assert.NotSame(LevelTypes.junk_0, LevelTypes.GetPrize());
        }
    }

    [Theory]
    [InlineData(75, "gold")]
    [InlineData(50, "gold")]
    [InlineData(2, "green")]
    [InlineData(1, "basic")]
    public void AFallenPieceShowsItsValueInTheColourOfItsKind(int value, string kind)
    {
        SmashHost host = Play.Start();
        // The particle's z carries the piece value and y -3 places it below. One frame later a
        // text for that value shows in a colour from its kind's pool, and the gold rises by the
        // same amount.
        ParticleSystem.EmitParams below = new ParticleSystem.EmitParams { position = new Vector3(0, -3, value) };
        gv.core.smashManager.blockDispense.Emit(below, 1);
        host.Step(SmashHost.Frame);

        // Exactly one active TextSpammer must exist among the engine's objects.
        TextSpammer spam = Engine.Objects.Select(o => o.GetComponent<TextSpammer>()).Single(s => s != null && s.gameObject.activeSelf);
        Assert.Equal("$" + value, spam.txt.text);
        List<string> pool = kind == "gold" ? ColorManager.goldSpamColors : kind == "green" ? ColorManager.greenSpamColors : ColorManager.basicSpamColors;
        Assert.Contains(pool, hex => Util.GetColor(hex).Equals(spam.txt.color));
        Assert.Equal(value, pd.saveData.gold);
    }
}
