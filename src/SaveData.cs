/*
 * A serializable record of the player's saved progress and settings.
 */
using UnityEngine;
[System.Serializable]
public class SaveData {
    public float    gold;
    public int      best;
    public int      level;
    public bool     removedAds;
    public int      newsLoc;
    public float    blocksLevel;
    public float    speedLevel;
    public float    miniSmasherCount;
    public bool     firstAwayCollect;
    public bool     audioEnabled = true;
    public string   activeLanguage = string.Empty;
    public bool     firstOpen = true;
    public bool     haptics = true;

    /// <summary>
    /// These multipliers start at 1 rather than 0, so on a new save the offline per-minute rate and
    /// the golden brick price (3 × marketing) are non-zero.
    /// </summary>
    public float    offlineEarning = 1;
    public float    marketing = 1;
    public float    tapPower = 1;
    public string   awayTime = string.Empty;
}
