/*
 * Exercises the game's library helpers one at a time: the XML self-check and reader, number
 * shortening, tweens, button building, the logger switch, streaming-asset reads and the tracker
 * start-up. Tests that touch statics call Play.Reset first, and console text is captured with
 * Play.Out. Time moves only through Engine.Step, so component start-up and tweens are stepped
 * explicitly.
 */
using System;
using System.IO;
using System.Xml;
using MelleVia.DarkXML;
using TMPro;
using UnityEngine;
using Xunit;

public class LibraryTests
{
    [Fact]
    public void TheDarkXmlSelfCheckLogsNoFailure()
    {
        Play.Reset();
        // The working directory is process-wide, so it is saved here and put back after the check,
        // which runs from the test binary's folder.
        string folder = Directory.GetCurrentDirectory();
        string log = Play.Out(() =>
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            new GameObject("check").AddComponent<DarkXMLUnitTests>();
            Engine.Step(SmashHost.Frame);
        });
        Directory.SetCurrentDirectory(folder);
        // Success is judged from the log alone: the completion line must be present and no failure
        // line may appear.
        Assert.Contains("Completed DarkXML Unit Tests", log);
        Assert.DoesNotContain("Failed!", log);
    }

    [Fact]
    public void DarkXmlRefusesABadAttributeAndIgnoresARemovalOutOfRange()
    {
        DarkXML xml = new DarkXML("<xml><a id='ten'/><b/></xml>");
        Assert.Throws<XmlException>(() => xml.GetChildAt(0).GetAttribute<int>("id"));
        // With two children only indexes 0 and 1 are valid; 2 and -1 are ignored without throwing,
        // so the count stays 2.
        xml.RemoveChildAt(2);
        xml.RemoveChildAt(-1);
        Assert.Equal(2, xml.NumChildren);
    }

    [Fact]
    public void DarkXmlReadsPastTheDeclarationAndWritesBackWhatItHolds()
    {
        DarkXML xml = new DarkXML("<?xml version='1.0'?>\n<!-- strings -->\n<strings><a q='1 &amp; &lt;2&gt; &quot;x&quot;'/><b><c/></b></strings>");
        Assert.Equal("strings", xml.Name);
        // Writing out and parsing again must give back the decoded entities unchanged.
        Assert.Equal("1 & <2> \"x\"", new DarkXML(xml.ToXMLString()).GetChildAt(0).GetAttribute("q"));

        DarkXML b = xml.GetChildAt(1);
        // Adding b's only child under a leaves b empty, so the child moves rather than being
        // copied, and the empty b then writes as a self-closing element.
        xml.GetChildAt(0).AddChild(b.GetChildAt(0));
        Assert.True(b.IsLeaf());
        Assert.Equal("<b/>", b.ToXMLString());

        DarkXML leaf = new DarkXML("<k>old</k>");
        leaf.Text = string.Empty;
        Assert.Equal("<k/>", leaf.ToXMLString());
    }

    [Fact]
    public void NumbersShortenFromSixDigits()
    {
        // Shortening starts at six digits and keeps three significant figures: 123456 becomes
        // 123k, 1234567 becomes 1.23m and 12345678 becomes 12.3m. The flags false, true give comma
        // grouping instead.
        Assert.Equal("12345", Util.ConvertNumber(12345));
        Assert.Equal("123k", Util.ConvertNumber(123456));
        Assert.Equal("1.23m", Util.ConvertNumber(1234567));
        Assert.Equal("12.3m", Util.ConvertNumber(12345678));
        Assert.Equal("1,234,567", Util.ConvertNumber(1234567, false, true));
        Assert.Equal("k", Util.GetNumberEnder(6));
    }

    [Fact]
    public void AnimateRunsEveryOptionAndCompletesOnce()
    {
        Play.Reset();
        BaseObj box = new GameObject("box").AddComponent<BaseObj>();
        int completed = 0;
        TweenHelper.Animate(box, 0.5, new TweenOptions { MoveX = 2, scale = 3, complete = () => completed++ });
        // The delayed call is cancelled by its id at once. Because it would add 10, any count of
        // 10 or more would show that it still fired.
        int killed = TweenHelper.delayed(() => completed += 10, 0.2);
        TweenHelper.killDelayed(killed);
        // At 0.3 s the half-second tween has not completed; at 0.6 s it has completed exactly
        // once, with both end values reached.
        Engine.Step(0.3f);
        Assert.Equal(0, completed);
        Engine.Step(0.3f);
        Assert.Equal(1, completed);
        Assert.Equal(2, box.transform.position.x);
        Assert.Equal(3, box.scale);
    }

    [Fact]
    public void MakeButtonBuildsAClickableButtonWithALabel()
    {
        Play.Reset();
        BaseButton button = Util.MakeButton(new GameObject("menu"), "play", "playButton");
        button.text = "Play";
        Assert.Equal("play", button.myType);
        Assert.Equal("Play", button.txt.txt.text);
        Assert.Equal(0.5f, button.trans.sizeDelta.x);
        Assert.Equal(0.5f, button.imgContainer.GetComponent<RectTransform>().sizeDelta.x);
    }

    [Fact]
    public void TheLoggerIsSilencedBySetDebug()
    {
        Play.Reset();
        AlvaraLogger.SetDebug(false);
        Assert.Equal(string.Empty, Play.Out(() => AlvaraLogger.LogError("hidden")));
        AlvaraLogger.SetDebug(true);
        Assert.Contains("shown", Play.Out(() => AlvaraLogger.LogError("shown")));
    }

    [Fact]
    public void StreamingAssetsAreRead()
    {
        Play.Reset();
        Application.streamingAssetsPath = Play.NewFolder();
        File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "levels.txt"), "level data");
        Assert.Equal("level data", StreamingAssetsReader.Read("levels.txt"));
    }

    [Fact]
    public void TheTrackerStartsWithTheAndroidKey()
    {
        Play.Reset();
        // One frame after the component is added, the tracker has set the Android app id and dev
        // key.
        new GameObject("tracker").AddComponent<AF>();
        Engine.Step(SmashHost.Frame);
        Assert.Equal("YOUR_GOOGLE_PLAY_APP_ID", AppsFlyer.appID);
        Assert.Equal("YOUR_APPSFLYER_DEV_KEY", AppsFlyer.devKey);
    }
}
