/*
 * Plain data holder with public fields and no methods; gv keeps one as activePrize, and other code
 * fills and reads it.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelType {
    public string name;
    public string strID = string.Empty;
    public int id;
    public List<string> pieceColors;
    public string rarityType;
    public string stageNameColor;
    public string levelBannerColor;
    public int value;
    public string displayStr;
    public string soundHit;
    public string soundBreak;
    public bool verticalExtend;
}
