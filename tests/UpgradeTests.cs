/*
 * Tests the upgrade side: the unlock popup after a finished level, the rating prompt, buying from
 * menu entries by index, refused buys, and the cost and speed curves at their edges. Host tests
 * set pd.saveData, then call SendNext or click an entry before reading the screen and the save.
 * The curve tests call the gv helpers on a fresh SaveData after Play.Reset.
 */
using UnityEngine;
using Xunit;

public class UpgradeTests
{
    [Fact]
    public void FinishingLevelFourUnlocksThePrizeAndOkClosesThePopup()
    {
        SmashHost host = Play.Start();
        // Finishing zero-based level 3 reaches the level shown as 5. Its unlock popup holds the
        // helpers back until OK is pressed.
        pd.saveData.level = 3;
        string said = Play.Out(() =>
        {
            gv.core.smashManager.SendNext();
            host.Step(1.5f);
            Assert.Equal("NEW ITEM!", host.Text("unlockPopup/txtTitle"));
            Assert.Equal("#19: Watermelon", host.Text("txtObjTitle"));
            Assert.Equal("$4/piece", host.Text("txtValue"));
            Assert.False(gv.core.smashManager.CanMiniSmash());

            host.Click("unlockItemOk");
            host.Step(1.5f);
        });
        Assert.Null(host.Text("unlockPopup/txtTitle"));
        Assert.True(gv.core.smashManager.CanMiniSmash());
        // The next unlock is announced for level 12, and no rating prompt is logged at this
        // unlock.
        Assert.Equal("NEW ITEM AT LEVEL 12", host.Text("newItemAtLabel"));
        Assert.DoesNotContain("rate prompt", said);
    }

    [Fact]
    public void ClosingTheUnlockPopupAtLevelTwelveAsksForARating()
    {
        SmashHost host = Play.Start();
        // Finishing level 10 reaches the level shown as 12, and closing that unlock popup logs the
        // rating prompt.
        pd.saveData.level = 10;
        gv.core.smashManager.SendNext();
        host.Step(1.5f);
        string said = Play.Out(() => host.Click("unlockItemOk"));
        Assert.Contains("rate prompt: Enjoying the game? | Please take a moment to rate it. | [Rate] [Later]", said);
    }

    [Fact]
    public void BuyingTapPowerTakesItsCostAndSaves()
    {
        string data = Play.NewFolder();
        SmashHost host = Play.Start(data);
        pd.saveData.gold = 3000;
        // Entry 4 is tap power at 2500, so 3000 gold leaves 500 and the next cost becomes 4250.
        // One tap then takes two blocks, so 5 left becomes 3.
        host.Click("entryPushed", 4);
        host.Step(0.1f);

        Assert.Equal(500, pd.saveData.gold);
        Assert.Equal(2, pd.saveData.tapPower);
        Assert.Equal("$4250", host.Texts("txtCost")[2]);
        Assert.Equal("2/hit", host.Texts("txtLevel")[2]);
        Assert.Equal(2, Play.Saved(data).tapPower);
        host.Click("BigTap");
        host.Step(0.1f);
        Assert.Equal("3", host.Text("countTxt"));
    }

    [Fact]
    public void ABuyIsRefusedWhenGoldIsShortOrHelpersAreMaxed()
    {
        SmashHost host = Play.Start();
        pd.saveData.gold = 2749;
        // Gold of 2749 is one short of the 2750 speed cost, so the buy is refused.
        host.Click("entryPushed", 3);
        Assert.Equal(0, pd.saveData.speedLevel);

        // With 11 helpers, UpdateMenu redraws the helper cost as MAX, and the click changes
        // neither the helper count nor the gold.
        pd.saveData.gold = 10000000;
        pd.saveData.miniSmasherCount = 11;
        gv.core.UpdateMenu(false);
        Assert.Equal("MAX", host.Texts("txtCost")[0]);
        host.Click("entryPushed", 2);
        Assert.Equal(11, pd.saveData.miniSmasherCount);
        Assert.Equal(10000000, pd.saveData.gold);
    }

    [Fact]
    public void ABoughtHelperSmashesTheBlockWithoutTaps()
    {
        SmashHost host = Play.Start();
        pd.saveData.gold = 500;
        // A helper at 500 uses all the gold. Within 3 s it breaks at least one of the 5 blocks
        // without a tap.
        host.Click("entryPushed", 2);
        host.Step(3);
        Assert.Equal(1, pd.saveData.miniSmasherCount);
        Assert.True(int.Parse(host.Text("countTxt")) < 5);
    }

    [Fact]
    public void CostCurvesAtTheirEdges()
    {
        Play.Reset();
        pd.saveData = new SaveData();
        Assert.Equal(2750, gv.GetSpeedCost());
        Assert.Equal(2f, gv.GetHelperSpeed());
        Assert.Equal(500, gv.GetHelperCost());
        Assert.Equal(2500, gv.GetTapCost());
        Assert.Equal(25000, gv.GetMarketingCost());
        Assert.Equal(2000, gv.GetOfflineCost());

        // With these values, speed goes from 2750 to 3850 and helper speed from 2 to 1.5. Ten
        // helpers cost 2,000,000, tap goes from 2500 to 4250, marketing doubles to 50000 and
        // offline goes from 2000 to 2800.
        pd.saveData = new SaveData { speedLevel = 1, miniSmasherCount = 10, tapPower = 2, marketing = 2, offlineEarning = 2 };
        Assert.Equal(3850, gv.GetSpeedCost(), 1);
        Assert.Equal(1.5f, gv.GetHelperSpeed());
        Assert.Equal(2000000, gv.GetHelperCost());
        Assert.Equal(4250, gv.GetTapCost(), 1);
        Assert.Equal(50000, gv.GetMarketingCost());
        Assert.Equal(2800, gv.GetOfflineCost(), 1);

        // At speed level 100 the helper speed floors at 0.1, and 11 helpers give a cost of -1,
        // which the menu shows as MAX.
        pd.saveData = new SaveData { speedLevel = 100, miniSmasherCount = 11 };
        Assert.Equal(0.1f, gv.GetHelperSpeed());
        Assert.Equal(-1, gv.GetHelperCost());
    }

    [Fact]
    public void NoUnlockIsLeftPastTheLastMilestone()
    {
        Play.Reset();
        pd.saveData = new SaveData { level = 198 };
        // At level 198 the next unlock is 200; at 199 none is left and -1 is returned.
        Assert.Equal(200, gv.GetNextLevelUnlock(2));
        pd.saveData.level = 199;
        Assert.Equal(-1, gv.GetNextLevelUnlock(2));
    }
}
