using System.Collections.Generic;
using UnityEngine;

//class used to keep track of different types of colors
public class ColorManager : MonoBehaviour
{

  //colors in hex
  static public List<string> basicSpamColors = new List<string>() { "cccccc", "757575", "646464", "959595" };
  /// <summary>
  /// Unlike the basic list, these entries carry a 0x prefix, so a parser must accept both forms.
  /// </summary>
  static public List<string> greenSpamColors = new List<string>() { "0xb1ff37", "0x7cbe13", "0xa5e246", "0xcefd84" };
  static public List<string> goldSpamColors = new List<string>() { "0xffed74", "0xf2dc4a", "0xfff088", "0xd5c517" };
}
