/*
 * Holds one shared string naming the base font asset's resource path.
 */
using UnityEngine;
using TMPro;

public static class Fonts
{
	public static string Base = "Fonts & Materials/KozGoPro-Heavy SDF";
}
