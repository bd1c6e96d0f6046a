/*
 * Holds global game state and helpers as statics. Core and LoadScreen are looked up on Camera.main
 * at every access. SetLanguage changes the currency symbol and font dilation, saves, and then
 * refreshes localization, score and menu. Level progression works in order: SetBlocksRequired
 * starts the timer and EndLevel reads it, so a later SetBlocksRequired(true) can raise difficulty
 * from the previous level's time. The cost and speed curves compute from the upgrade levels in
 * pd.saveData.
 */
using UnityEngine;
using System;

using TMPro;

public static class gv
{
	//**Version
	public static string AppVersion = "5.0.7";
	
	public static int score;
	
	//**Detect Screen Size
	public static bool minimalMode;
	public static bool IpadMode;
	public static bool XMode;
	public static bool BasicMode;
	//**Core REF
	static public Core core
	{
		// GetComponent runs on every access, and Camera.main finds only the camera tagged
		// MainCamera.
		get { return Camera.main.GetComponent<Core>();}
	}
	static public LoadScreen loadScr
	{
		get { return Camera.main.GetComponent<LoadScreen>();}
	}
	//Data
	public static SaveData saveData;
    //Fonts
    public static Material fontMaterial;
   public static float removeAdsMod = 0.7f;
	static public int GetSecondsPassed(DateTime d1, DateTime d2)
	{
		// The cast truncates toward zero, and the result is negative when d2 is earlier than d1.
		return (int)(d2 - d1).TotalSeconds;
	}
	static public int GetSecondsPassedGame()
	{
        DateTime awayStoredTime;
        // An empty stored time counts as now, giving 0 seconds away; otherwise the string must
        // parse with Convert.ToDateTime.
        if (pd.saveData.awayTime == string.Empty) { awayStoredTime = DateTime.UtcNow; }
        else { awayStoredTime = Convert.ToDateTime(pd.saveData.awayTime); }
        return (int)(DateTime.UtcNow - awayStoredTime).TotalSeconds;
	}
	public static string coreYellow = "FFFEDC";
	public static string dollarSymbol = "$";
	/// <summary>
	/// "eng" selects $ and a face dilation of 0.223, and any other code selects ¥ and 0.090.
	/// fontMaterial must be assigned before this runs.
	/// </summary>
	static public void SetLanguage(string _str)
	{
        //Save Language
        pd.saveData.activeLanguage = _str;
        if (_str == "eng") {
            dollarSymbol = "$";
            //***FONTS
            fontMaterial.SetFloat(ShaderUtilities.ID_FaceDilate, 0.223f);
        }
        else {
            dollarSymbol = "¥";
            //***FONTS
            fontMaterial.SetFloat(ShaderUtilities.ID_FaceDilate, 0.090f);
        }
        // The language is saved (without the PlayerPrefs copy) before the UI is refreshed.
        pd.save(false);
        Localizer.ParseXML(_str);
        Localizer.UpdateReferences();
        core.SetScore(true);
        core.UpdateMenu(false);
	}
    //LEVEL PROGRESSION
    #region
    public static DateTime mark;
    public static bool timing = false;
    public static int prevLevelTime = 0;
    public static int prevBlockCount = 0;
    public static float blocksRequired = 0;
    public static LevelType activePrize;
    public static void startLevelTiming()
    {
        mark = DateTime.UtcNow;
        timing = true;
    }
    public static void EndLevel()
    {
        prevLevelTime = gv.GetSecondsPassed(gv.mark, DateTime.UtcNow);
        Debug.Log("LEVEL TIME: " + prevLevelTime);
    }
    /// <summary>
    /// Trace: blocksLevel 40 and a previous level of 25 seconds with incrementDifficulty give 48. A
    /// Util.Rand result of 0 halves it to 24, 1 gives ceil(36) = 36, and anything else keeps 48.
    /// Levels 0 to 6 then override this with fixed counts.
    /// </summary>
    public static void SetBlocksRequired(bool incrementDifficulty = false)
    {
        gv.startLevelTiming();
        int variance = 8;
        if (incrementDifficulty)
        {
            if (prevLevelTime <= 30) { pd.saveData.blocksLevel += variance; }
        }
        float mod = pd.saveData.blocksLevel;
        var num = Util.Rand(3);
        if (num == 0) { mod = Mathf.Ceil(mod * 0.5f); }
        if (num == 1) { mod = Mathf.Ceil(mod * 0.75f); }
        

        // Only a zero blocksLevel reaches this, and it is bumped to 5 blocks.
        if (mod == 0) { mod = 5;}
        blocksRequired = mod;
        if (pd.saveData.level == 0) { blocksRequired = 5; }
        if (pd.saveData.level == 1) { blocksRequired = 10; }
        if (pd.saveData.level == 2) { blocksRequired = 15; }
        if (pd.saveData.level == 3) { blocksRequired = 25; }
        if (pd.saveData.level == 4) { blocksRequired = 30; }
        if (pd.saveData.level == 5) { blocksRequired = 50; }
        if (pd.saveData.level == 6) { blocksRequired = 65; }
        

    }
    public static float GetBlockCount()
    {
        return blocksRequired;
    }
    public static float GetSegmentCount()
    {
        // The division is not rounded: 50 blocks give 12.5 segments.
        return GetBlockCount() / 4;
    }

    #endregion
    #region Curves
    //*****CURVES
    //Upgrade Speed
    static public float GetSpeedCost()
    {
        // Level 0 gives the same 2750 as the formula; level 2 gives 2750 × 1.96 = 5390.
        if (pd.saveData.speedLevel == 0) { return 2750; }
        return (2750 * Mathf.Pow(1.4f, pd.saveData.speedLevel)); //1.4
    }
    static public float GetHelperSpeed()
    {
        // Speed follows the table down to 0.3 at level 11, then drops 0.005 per level, reaching
        // the 0.1 floor at level 51.
        if (pd.saveData.speedLevel == 0) { return 2f; }
        if (pd.saveData.speedLevel == 1) { return 1.5f; }
        if (pd.saveData.speedLevel == 2) { return 1.3f; }
        if (pd.saveData.speedLevel == 3) { return 1.1f; }
        if (pd.saveData.speedLevel == 4) { return 1f; }
        if (pd.saveData.speedLevel == 5) { return 0.9f; }
        if (pd.saveData.speedLevel == 6) { return 0.8f; }
        if (pd.saveData.speedLevel == 7) { return 0.7f; }
        if (pd.saveData.speedLevel == 8) { return 0.6f; }
        if (pd.saveData.speedLevel == 9) { return 0.5f; }
        if (pd.saveData.speedLevel == 10) { return 0.4f; }
        if (pd.saveData.speedLevel == 11) { return 0.3f; }
        var speed = 0.3f;
        speed -= (pd.saveData.speedLevel - 11) * 0.005f;
        if (speed < 0.1) { speed = 0.1f; }
        return speed;
    }
    //Upgrade Quantity
    static public float GetHelperCost()
    {
        // A count of 11 or more, or a fractional one, returns -1; EntryManager shows MAX from 11
        // helpers.
        if (pd.saveData.miniSmasherCount == 0) { return 500; }
        if (pd.saveData.miniSmasherCount == 1) { return 1500; }
        if (pd.saveData.miniSmasherCount == 2) { return 3000; }
        if (pd.saveData.miniSmasherCount == 3) { return 8000; }
        if (pd.saveData.miniSmasherCount == 4) { return 15000; }
        if (pd.saveData.miniSmasherCount == 5) { return 30000; }
        if (pd.saveData.miniSmasherCount == 6) { return 80000; }
        if (pd.saveData.miniSmasherCount == 7) { return 200000; }
        if (pd.saveData.miniSmasherCount == 8) { return 500000; }
        if (pd.saveData.miniSmasherCount == 9) { return 1000000; }
        if (pd.saveData.miniSmasherCount == 10) { return 2000000; }
        return -1;
    }
    static public float GetOfflineCost()
    {
        // The level starts at 1, where the formula also gives 2000. Each further level multiplies
        // the cost by 1.4.
        if (pd.saveData.offlineEarning == 1) { return 2000; }
        return (2000 * Mathf.Pow(1.4f, pd.saveData.offlineEarning - 1));
    }
    static public float GetMarketingCost()
    {
        // Each level doubles the cost: marketing 3 costs 25000 × 4 = 100000.
        if (pd.saveData.marketing == 1) { return 25000; }
        return (25000 * Mathf.Pow(2, pd.saveData.marketing - 1));
    }
    static public float GetTapCost()
    {
        // Tap power 3 costs 2500 × 2.89 = 7225.
        if (pd.saveData.tapPower == 1) { return 2500; }
        return (2500 * Mathf.Pow(1.7f, pd.saveData.tapPower - 1));
    }

    #endregion
    public static int GetNextLevelUnlock(int mod)
    {
        // Returns the first entry, in list order, that is at least level plus mod, or -1 when
        // there is none. For example, level 4 with mod 1 against [3, 5, 8] returns 5.
        for (var i = 0; i < LevelTypes.LevelUnlockTimes.Count; i++)
        {
            var testVal = LevelTypes.LevelUnlockTimes[i];
            if (pd.saveData.level+mod <= testVal) { return testVal; }
        }
        return -1;
    }
}
