// Stand-in for Nice Vibrations (MoreMountains.NiceVibrations): each haptic asked for is recorded in
// MMVibrationManager.played; no device vibrates.
using System.Collections.Generic;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { Selection, Success, LightImpact, HeavyImpact }

    public static class MMVibrationManager
    {
        public static List<HapticTypes> played = new List<HapticTypes>();
        public static void Haptic(HapticTypes type) { played.Add(type); }
    }
}
