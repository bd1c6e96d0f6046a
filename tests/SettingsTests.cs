/*
 * Drives the settings screen by clicks on a running host: opening and closing it, the sound and
 * haptics toggles, the policy popup and its links, the debug taps, the language switch, and the
 * remove-ads and restore flows. Results are read from on-screen texts, pd.saveData and the save
 * file, the vibration record, the logged events, and console output captured by Play.Out. The last
 * test calls the localizer directly after Play.Reset, with no host.
 */
using System;
using System.Linq;
using Facebook.Unity;
using MoreMountains.NiceVibrations;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void SettingsHideTheGameAndBackBringsItBack()
    {
        SmashHost host = Play.Start();
        host.Click("settings");
        host.Step(0.1f);
        Assert.Equal("Settings", host.Text("settingsScreen/title"));
        Assert.Equal("ON", host.Text("sfxLabel"));
        // While settings are open, the score and the entry titles leave the screen and the helpers
        // stop.
        Assert.Null(host.Text("scoreTxt"));
        Assert.Empty(host.Texts("txtTitle"));
        Assert.False(gv.core.smashManager.miniSmashersActive);

        host.Click("settingsBack");
        host.Step(0.1f);
        Assert.Null(host.Text("settingsScreen/title"));
        Assert.Equal("$0", host.Text("scoreTxt"));
        Assert.Equal(7, host.Texts("txtTitle").Count);
        Assert.True(gv.core.smashManager.miniSmashersActive);
    }

    [Fact]
    public void TogglesFlipTheSoundAndTheHaptics()
    {
        SmashHost host = Play.Start();
        host.Click("settings");
        host.Click("toggleSFX");
        Assert.Equal("OFF", host.Text("sfxLabel"));
        Assert.True(AudioListener.pause);

        host.Click("toggleHaptics");
        Assert.Equal("OFF", host.Text("hapticsLabel"));
        // With haptics off, turning sound back on must add no vibration, so the count is taken
        // before and compared after.
        int felt = MMVibrationManager.played.Count;
        host.Click("toggleSFX");
        Assert.Equal("ON", host.Text("sfxLabel"));
        Assert.False(AudioListener.pause);
        Assert.Equal(felt, MMVibrationManager.played.Count);
    }

    [Fact]
    public void ThePolicyPopupAndTheLinksOpenAndSixDebugTapsShowTheDebugTexts()
    {
        SmashHost host = Play.Start();
        host.Click("settings");
        host.Click("privacy");
        Assert.Equal("Privacy", host.Text("policyPopup/title"));
        Assert.Equal("Terms of Service", host.Text("terms"));
        // Click returns whether the control acted. Back is inert while the popup is open and works
        // once the popup closes.
        Assert.False(host.Click("settingsBack"));
        string opened = Play.Out(() =>
        {
            foreach (string link in new[] { "privacyLink", "termsLink", "adChoicesLink", "policyBack", "alvara", "sr" }) { host.Click(link); }
        });
        // Six controls are clicked but only five links open: policyBack closes the popup instead,
        // as the missing title afterwards confirms.
        Assert.Equal(5, opened.Split('\n').Count(l => l.StartsWith("open http")));
        Assert.Contains("PrivacyPolicy.html", opened);
        Assert.Null(host.Text("policyPopup/title"));

        for (int i = 0; i < 6; i++) { host.Click("settingsDebug"); }
        // Six debug taps move the debug text to y -2.8, which marks it as shown.
        Assert.Equal(-2.8f, gv.core.settingsScreen.debugTxt.transform.localPosition.y);
        Assert.True(host.Click("settingsBack"));
    }

    [Fact]
    public void ChineseRedrawsEveryTextWithTheYenAndIsSaved()
    {
        string data = Play.NewFolder();
        SmashHost host = Play.Start(data);
        host.Click("settings");
        host.Click("setChinese");
        Assert.Equal("设置", host.Text("settingsScreen/title"));
        host.Click("settingsBack");
        host.Step(0.1f);
        // After Back, the score, costs and titles use the yen sign and Chinese strings, and zh is
        // written to the save file.
        Assert.Equal("¥0", host.Text("scoreTxt"));
        Assert.Equal("黄金砖", host.Texts("txtTitle")[0]);
        Assert.Equal("¥500", host.Texts("txtCost")[0]);
        Assert.Equal("第5关解锁新物品", host.Text("newItemAtLabel"));
        Assert.Equal("zh", Play.Saved(data).activeLanguage);

        host.Click("settings");
        // Switching back to English restores the dollar sign and the English titles.
        host.Click("setEnglish");
        host.Click("settingsBack");
        Assert.Equal("$0", host.Text("scoreTxt"));
        Assert.Equal("Golden Brick", host.Texts("txtTitle")[0]);
    }

    [Fact]
    public void ChoosingTheActiveLanguageDoesNothing()
    {
        SmashHost host = Play.Start();
        host.Click("settings");
        // Choosing the language already active gives no haptic feedback, which is taken here as
        // doing nothing.
        int felt = MMVibrationManager.played.Count;
        host.Click("setEnglish");
        Assert.Equal(felt, MMVibrationManager.played.Count);
    }

    [Fact]
    public void AFirstStartOnAChinesePhoneOpensInChinese()
    {
        string lang = Environment.GetEnvironmentVariable("LANG");
        // LANG is process-wide, so it is set to a Chinese locale only inside try and restored in
        // finally.
        Environment.SetEnvironmentVariable("LANG", "zh_CN.UTF-8");
        try
        {
            SmashHost host = Play.Start();
            Assert.Equal("点击砸碎", host.Text("tapToSmash"));
            Assert.Equal("zh", pd.saveData.activeLanguage);
        }
        finally { Environment.SetEnvironmentVariable("LANG", lang); }
    }

    [Fact]
    public void RemoveAdsIsUnpaidAndTheProcessingPopupClosesAfterTwoSeconds()
    {
        SmashHost host = Play.Start();
        host.Click("settings");
        // Without a paying store the purchase fails: the popup closes after two seconds, the ads
        // stay and the button stays clickable.
        host.Click("removeAds");
        host.Step(0.1f);
        Assert.Equal("Processing...", host.Text("processingTxt"));
        host.Step(2);
        Assert.Null(host.Text("processingTxt"));
        Assert.False(pd.saveData.removedAds);
        Assert.True(host.Click("removeAds"));
    }

    [Fact]
    public void APaidPurchaseRemovesTheAds()
    {
        string data = Play.NewFolder();
        SmashHost host = Play.Start(data);
        host.Step(3.1f);
        Assert.True(AlvaraBELDATIAHelper.Instance.bannerShown);
        // FakeStore now pays, so the click completes the purchase at once.
        FakeStore.paysForPurchases = true;
        host.Click("settings");
        host.Click("removeAds");
        Assert.True(pd.saveData.removedAds);
        Assert.True(Play.Saved(data).removedAds);
        Assert.Contains("remove_ads_bought", FB.loggedEvents);
        Assert.False(host.Click("removeAds"));
        Assert.Equal(0.7f, Camera.main.transform.position.y);
        host.Step(3);
        Assert.False(AlvaraBELDATIAHelper.Instance.bannerShown);

        // A new start on the same folder shows no banner, so the purchase is kept across runs.
        host.Quit();
        Play.Start(data).Step(3.1f);
        Assert.False(AlvaraBELDATIAHelper.Instance.bannerShown);
    }

    [Fact]
    public void RestoreShowsTheProcessingPopupForTwoSeconds()
    {
        SmashHost host = Play.Start();
        host.Click("settings");
        // Restore shows the popup at once, with no step, and the popup is gone by 2.1 s.
        host.Click("restore");
        Assert.Equal("Processing...", host.Text("processingTxt"));
        host.Step(2.1f);
        Assert.Null(host.Text("processingTxt"));
    }

    [Fact]
    public void AMissingKeyShowsNotFoundAndNumFillsIn()
    {
        Play.Reset();
        // Only the eng strings are loaded. A missing key puts not found on a label, while
        // GetString returns none. {num} is filled in when a value is given and left as is when
        // none is given.
        Localizer.ParseXML("eng");
        TextMeshProUGUI label = new GameObject("label").AddComponent<TextMeshProUGUI>();
        Localizer.str(label, "nope");
        Assert.Equal("not found", label.text);
        Assert.Equal("none", Localizer.GetString("nope"));
        Localizer.str(label, "newItemAtLevel", "12");
        Assert.Equal("NEW ITEM AT LEVEL 12", label.text);
        Localizer.str(label, "newItemAtLevel");
        Assert.Equal("NEW ITEM AT LEVEL {num}", label.text);
    }
}
