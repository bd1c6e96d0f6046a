/*
 * Option bag for TweenHelper.Animate: numeric fields left at -999 (or -10e15 for rotation) are
 * skipped, as are an empty color, a notUsed ease, null callbacks and false PingPong.
 */
using UnityEngine;

public class TweenOptions 
{
    public double MoveY = -999;
    public double MoveX = -999;
    public double alpha = -999;
    public double delay = -999;
    public double scale = -999;
    public int repeat = -999;
    public double rotation = -10e15;
    public string color = string.Empty;
    public bool isText = false;
    public double alphaText = -999;

    public LeanTweenType ease = LeanTweenType.notUsed;
    public System.Action complete;
    public System.Action<float> update;
    public bool PingPong = false;
}
