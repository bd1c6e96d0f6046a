/*
 * Drives the game through a host that steps simulated seconds and clicks named buttons, checking
 * the rewarded-video power-ups, interstitial ads and the offline-earnings popup. Each test starts
 * a fresh game with Play.Start and reads the effects from save data, on-screen texts, particle
 * counts and logged event names. Entry 0 of entryPushed starts the golden brick video and entry 1
 * starts the chainsaw. Time away is simulated by backdating stored timestamps.
 */
using System;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UTNotifications;
using Xunit;

public class AdTests
{
    /// <summary>
    /// Backdates the stored away time between Pause and Resume so that Resume sees an absence of
    /// exactly away; the two extra seconds let the offline popup appear before the caller reads it.
    /// </summary>
    static void ComeBackAfter(SmashHost host, TimeSpan away)
    {
        host.Pause();
        pd.saveData.awayTime = (DateTime.UtcNow - away).ToString();
        host.Resume();
        host.Step(2);
    }

    [Fact]
    public void TheGoldenBrickVideoMakesTheBlockPayThreeAPieceForThirtySeconds()
    {
        SmashHost host = Play.Start();
        SmashManager smash = gv.core.smashManager;
        host.Step(1);
        Assert.True(host.Click("entryPushed", 0));
        host.Step(0.1f);
        Assert.True(smash.goldBlockActive);
        Assert.Equal("Golden Brick", host.Text("goldObjName"));

        host.Click("BigTap");
        host.Step(0.05f);
        ParticleSystem.Particle[] pieces = new ParticleSystem.Particle[100];
        Assert.Equal(0, smash.blockDispense.GetParticles(pieces));
        Assert.Equal(10, smash.specialDispense.GetParticles(pieces));
        // Each special piece carries its value in position.z, so ten pieces at 3 each give the 30
        // gold asserted after three seconds.
        Assert.All(pieces.Take(10), p => Assert.Equal(3, p.position.z));
        host.Step(3);
        Assert.Equal(30, pd.saveData.gold);

        host.Step(27);
        Assert.False(smash.goldBlockActive);
        Assert.Null(host.Text("goldObjName"));
    }

    [Fact]
    public void ASecondVideoIsRefusedWhileThePowerUpRuns()
    {
        SmashHost host = Play.Start();
        host.Click("entryPushed", 0);
        host.Step(0.1f);
        host.Click("entryPushed", 0);
        host.Step(0.1f);
        // Single with a value counts matching entries, so a second ad_reward_video entry from the
        // refused click would fail the test.
        Assert.Single(FB.loggedEvents, "ad_reward_video");
    }

    [Fact]
    public void TheChainsawVideoCutsTheBlockWithoutTapsForThirtySeconds()
    {
        SmashHost host = Play.Start();
        SmashManager smash = gv.core.smashManager;
        host.Click("entryPushed", 1);
        host.Step(1);
        Assert.Equal(1, smash.destroyState);
        Assert.True(smash.chainsawActive);
        host.Step(30);
        Assert.False(smash.chainsawActive);
    }

    [Fact]
    public void TheChainsawOrTheGoldenBrickBreaksAHitPrizeAtOnceAndSendsOneLevel()
    {
        SmashHost host = Play.Start();
        SmashManager smash = gv.core.smashManager;
        foreach (int entry in new[] { 1, 0 })
        {
            // Read on each pass, so each power-up (the chainsaw first, then the golden brick) must
            // raise the level by exactly one.
            int level = pd.saveData.level;
            host.TapWhile(() => smash.destroyState == 0);
            host.Step(0.6f);
            host.Click("BigTap");
            host.Step(0.1f);
            host.Click("entryPushed", entry);
            host.Step(0.1f);
            // A destroyState of 2 right after the power-up starts shows that the prize broke at
            // once, with no further taps.
            Assert.Equal(2, smash.destroyState);
            host.Step(3);
            Assert.Equal(level + 1, pd.saveData.level);
        }
    }

    [Fact]
    public void AfterALevelTheAdComingPopupShowsThenTheInterstitialPlays()
    {
        SmashHost host = Play.Start();
        SmashManager smash = gv.core.smashManager;
        // Moving the last interstitial 31 seconds back makes one due after this level.
        Beldatia.interstitialLastCalled = DateTime.UtcNow.AddSeconds(-31);
        smash.SendNext();
        host.Step(1.1f);
        Assert.Equal("An ad is coming...", host.Text("adComingTxt"));
        Assert.False(smash.miniSmashersActive);

        host.Step(1.5f);
        Assert.Null(host.Text("adComingTxt"));
        Assert.Contains("ad_interstitial", FB.loggedEvents);
        Assert.True(DateTime.UtcNow - Beldatia.interstitialLastCalled < TimeSpan.FromSeconds(5));
        Assert.True(smash.miniSmashersActive);
        Assert.True(Beldatia.interstitialReady);
    }

    [Fact]
    public void NoInterstitialWithAdsRemovedOrAPowerUpRunning()
    {
        SmashHost host = Play.Start();
        Beldatia.interstitialLastCalled = DateTime.UtcNow.AddSeconds(-31);
        pd.saveData.removedAds = true;
        gv.core.smashManager.SendNext();
        host.Step(1.1f);
        Assert.Null(host.Text("adComingTxt"));

        pd.saveData.removedAds = false;
        // Entry 1 starts the chainsaw, so this second check covers a running power-up rather than
        // removed ads.
        host.Click("entryPushed", 1);
        gv.core.smashManager.SendNext();
        host.Step(1.1f);
        Assert.Null(host.Text("adComingTxt"));
    }

    [Fact]
    public void AfterFiveMinutesAwayTheCollectPaysAndTheDailyReminderIsSet()
    {
        SmashHost host = Play.Start();
        ComeBackAfter(host, TimeSpan.FromMinutes(5));
        Assert.Equal("Welcome back!", host.Text("offlinePopup/txtTitle"));
        Assert.Equal("105", host.Text("txtCash"));
        Assert.Equal("$105", host.Text("txtBasicAmt"));
        // The video reward shown is twice the basic amount.
        Assert.Equal("$210", host.Text("txtRewardAmt"));

        host.Click("offlineCollectBasic");
        host.Step(0.1f);
        Assert.Equal(105, pd.saveData.gold);
        Assert.Null(host.Text("txtCash"));
        ScheduledNotification reminder = Manager.Instance.scheduled.Single();
        Assert.Equal("Smashing time!", reminder.title);
        Assert.Equal("Your blocks are waiting to be smashed.", reminder.text);
        Assert.Equal(86400, reminder.intervalSeconds);

        // A further pause and resume must not schedule a second daily reminder.
        host.Pause();
        host.Resume();
        Assert.Single(Manager.Instance.scheduled);
    }

    [Fact]
    public void OnStartTheOfflineVideoPaysTwice()
    {
        string data = Play.NewFolder();
        // Starting and quitting once creates the save in data; it is then backdated ten minutes,
        // so the next start opens the offline popup by itself.
        Play.Start(data).Quit();
        pd.saveData.awayTime = DateTime.UtcNow.AddMinutes(-10).ToString();
        pd.save();
        SmashHost host = Play.Start(data);
        host.Step(1);
        Assert.Equal("$220", host.Text("txtRewardAmt"));
        host.Click("offlineCollectReward");
        host.Step(0.1f);
        Assert.Equal(220, pd.saveData.gold);
        Assert.Null(host.Text("txtRewardAmt"));
    }

    [Fact]
    public void OfflineEarningsStopAtOneDay()
    {
        SmashHost host = Play.Start();
        ComeBackAfter(host, TimeSpan.FromDays(3));
        // Three days away pay the same as the one-day cap.
        Assert.Equal("$1540", host.Text("txtBasicAmt"));
    }
}
