/*
 * Holds the static catalogue of level types and decides which of them the player can be given as a
 * prize. MakeAvailable rebuilds AvailableLevels from four base junk types plus every entry of
 * LevelUnlockOrder whose paired threshold in LevelUnlockTimes the saved level has reached.
 * GetPrize then draws from that list, with fixed results for early levels, a small chance of a
 * rare type and a retry loop against repeating prevLevel. MakeAvailable should run before GetPrize
 * or GetPrizeFromID, because both read AvailableLevels, which starts empty. All state is static
 * and shared across the game.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelTypes : MonoBehaviour
{
    /// <summary>
    /// This is the pool that GetPrize and GetPrizeFromID draw from. It starts empty, MakeAvailable
    /// replaces it with a new list, and AddAvailable appends to whichever list is current.
    /// </summary>
    public static List<LevelType> AvailableLevels = new List<LevelType>();
    /// <summary>
    /// Only MakeRare fills this list, and no method here reads it; GetPrize refers to rare_0 and
    /// rare_1 directly.
    /// </summary>
    public static List<LevelType> RareLevels = new List<LevelType>();
    /// <summary>
    /// These are ascending thresholds paired by index with LevelUnlockOrder, and both lists have 24
    /// entries: index 0 (5) goes with special_0 and index 1 (12) with junk_1. MakeAvailable relies
    /// on the ascending order to stop at the first unmet threshold, and GetUnlockedLevel matches a
    /// value against them exactly.
    /// </summary>
    public static List<int> LevelUnlockTimes = new List<int>()
    {
        5,
        12,
        18,
        24,
        30,
        36,
        42,
        48,
        54,
        60,
        70,
        80,
        90,
        100,
        110,
        120,
        130,
        140,
        150,
        160,
        170,
        180,
        190,
        200
    };
    /// <summary>
    /// Holds the last randomly drawn prize, which GetPrize uses to avoid giving the same type twice
    /// in a row; the fixed early-level prizes neither read nor set it.
    /// </summary>
    public static LevelType prevLevel;

    /// <summary>
    /// Appends both rare types without clearing first, so each further call adds another copy of
    /// each.
    /// </summary>
    public static void MakeRare()
    {
        RareLevels.Add(rare_0);
        RareLevels.Add(rare_1);
    }

    public static void MakeAvailable()
    {
        // A fresh list is created on each call, so any types added earlier through AddAvailable
        // are dropped when the pool is rebuilt.
        AvailableLevels = new List<LevelType>();
        // These four base junk types are always present. Their strIDs 1, 3, 4 and 6 are the ones
        // GetPrize asks for at levels 0 to 3, 5 to 7 and 9.
        AvailableLevels.Add(junk_0);
        AvailableLevels.Add(junk_2);
        AvailableLevels.Add(junk_3);
        AvailableLevels.Add(junk_5);
        for (int i = 0; i < LevelUnlockTimes.Count; i++)
        {
            int lut = LevelUnlockTimes[i];
            // The check compares thresholds against the saved level plus one. For example, saved
            // level 11 gives 12, which meets 5 and 12, so special_0 and junk_1 are added and the
            // list holds six types. Since 18 is not met, the loop returns there.
            if (pd.saveData.level + 1 >= lut)
            {
                AvailableLevels.Add(LevelUnlockOrder[i]);
            }
            else
            {
                // Because the thresholds ascend, no later threshold can be met once one fails, so
                // returning early skips nothing.
                return;
            }      
        }
    }

    /// <summary>
    /// No duplicate check is made, so a type added twice is twice as likely to be drawn by
    /// GetPrize.
    /// </summary>
    public static void AddAvailable(LevelType _type)
    {
        AvailableLevels.Add(_type);
    }

    public static LevelType GetUnlockedLevel()
    {
        // The returned value must equal a threshold exactly; any value between thresholds, or past
        // 200, matches none.
        int _milestone = gv.GetNextLevelUnlock(1);
        for (int i = 0; i < LevelUnlockTimes.Count; i++){
            int lut = LevelUnlockTimes[i];
            if(_milestone == lut){
                // Returns the type at the same index as the matched threshold; for example, 18
                // gives special_7.
                return LevelUnlockOrder[i];
            }
        }
        // Null tells the caller that the given milestone unlocks no new type.
        return null;
    }

    /// <summary>
    /// Picks the next prize from the saved level: fixed types for levels 0 to 9, 13 and 22, and a
    /// random draw from AvailableLevels for every other level.
    /// </summary>
    public static LevelType GetPrize()
    {
        // Fixed prizes for levels 0 to 9 go through GetPrizeFromID, so each is returned only if
        // that type is in AvailableLevels at the time; otherwise the first entry of the list comes
        // back instead.
        if (pd.saveData.level == 0)
        {
            return GetPrizeFromID("3");
        }
        else if (pd.saveData.level == 1)
        {
            return GetPrizeFromID("1");
        }
        else if (pd.saveData.level == 2)
        {
            return GetPrizeFromID("4");
        }
        else if (pd.saveData.level == 3)
        {
            return GetPrizeFromID("6");
        }
        else if (pd.saveData.level == 4)
        {
            // strID 19 is special_0, which MakeAvailable adds once the saved level plus one
            // reaches 5. At saved level 4 that holds, so special_0 is found if the list was
            // rebuilt for this level, and junk_0 is returned if it was not.
            return GetPrizeFromID("19");
        }
        else if (pd.saveData.level == 5)
        {
            return GetPrizeFromID("3");
        }
        else if (pd.saveData.level == 6)
        {
            return GetPrizeFromID("4");
        }
        else if (pd.saveData.level == 7)
        {
            return GetPrizeFromID("1");
        }
        else if (pd.saveData.level == 8)
        {
            return GetPrizeFromID("19");
        }
        else if (pd.saveData.level == 9)
        {
            return GetPrizeFromID("6");
        }
        else if (pd.saveData.level == 13)
        {
            // Rare types are returned directly, without a lookup, so they need not be in
            // AvailableLevels.
            return rare_1;
        }
        else if (pd.saveData.level == 22)
        {
            return rare_0;
        }

        // The list indexer throws if AvailableLevels is empty, as it is at startup, so the list
        // must be filled before a random draw.
        LevelType nextPrize = AvailableLevels[Util.Rand(AvailableLevels.Count)];
        int tries = 0;

        // A second draw can override the pick: below 5 gives rare_1 and 5 to 9 gives rare_0. If
        // Util.Rand(1000) spreads evenly over 0 to 999, each rare type comes up about 5 times in
        // 1000.
        int randomMod = Util.Rand(1000);
        if (randomMod < 5)
        {
            nextPrize = rare_1;
        }
        else if (randomMod < 10)
        {
            nextPrize = rare_0;
        }

        // Redraws while the pick equals the previous prize, at most 50 times. Redraws come only
        // from AvailableLevels, so a rare pick equal to prevLevel is replaced by an ordinary type,
        // and with a single-entry list the repeat is still returned after 50 tries.
        while (nextPrize == prevLevel && tries < 50)
        {
            tries++;
            nextPrize = AvailableLevels[Util.Rand(AvailableLevels.Count)];
        }

        // Only random draws update prevLevel, so the next random prize is checked against this
        // one.
        prevLevel = nextPrize;
        return nextPrize;
    }

    /// <summary>
    /// This is a linear search on strID, the string key. The numeric id repeats across groups
    /// (junk_0 and candy_0 both have id 0), so it does not identify a single type.
    /// </summary>
    public static LevelType GetPrizeFromID(string id)
    {
        for (int i = 0; i < AvailableLevels.Count; i++)
        {
            var lt = AvailableLevels[i];
            if (lt.strID == id)
            {
                return lt;
            }
        }
        // Falls back to the first entry rather than returning null; after MakeAvailable that entry
        // is junk_0, and an empty list throws here.
        return AvailableLevels[0];
    }

    /// <summary>
    /// Basic types set levelBannerColor, leave strID unset and stageNameColor empty, and appear in
    /// neither the starting junk pool nor LevelUnlockOrder; they are grouped only in basicLevels.
    /// </summary>
    public static LevelType basic_0 = new LevelType()
    {
        name = "basic",
        id = 0,
        displayStr = "",
        pieceColors = new List<string>()
        {
            "b8b611",
            "2f6a2a"
        },
        rarityType = "basic",
        stageNameColor = "",
        value = 1,
        soundHit = "impact_00",
        soundBreak = "impactDone",
        levelBannerColor = "77b929"
    };

    public static LevelType basic_1 = new LevelType()
    {
        name = "basic",
        id = 1,
        displayStr = "",
        pieceColors = new List<string>()
        {
            "03c083",
            "215377"
        },
        rarityType = "basic",
        stageNameColor = "",
        value = 1,
        soundHit = "impact_00",
        soundBreak = "impactDone",
        levelBannerColor = "34ab8b"
    };

    public static LevelType basic_2 = new LevelType()
    {
        name = "basic",
        id = 2,
        displayStr = "",
        pieceColors = new List<string>()
        {
            "e94a8a",
            "ced42e",
            "dc8c5e"
        },
        rarityType = "basic",
        stageNameColor = "",
        value = 1,
        soundHit = "impact_00",
        soundBreak = "impactDone",
        levelBannerColor = "e7446e"
    };

    public static LevelType basic_3 = new LevelType()
    {
        name = "basic",
        id = 3,
        displayStr = "",
        pieceColors = new List<string>()
        {
            "e4e6b2",
            "ed689d",
        },
        rarityType = "basic",
        stageNameColor = "",
        value = 1,
        soundHit = "impact_00",
        soundBreak = "impactDone",
        levelBannerColor = "ff5f5f"
    };

    public static LevelType basic_4 = new LevelType()
    {
        name = "basic",
        id = 4,
        displayStr = "",
        pieceColors = new List<string>()
        {
            "b41130",
            "7f0914",
        },
        rarityType = "basic",
        stageNameColor = "",
        value = 1,
        soundHit = "impact_00",
        soundBreak = "impactDone",
        levelBannerColor = "680c0c"
    };

    public static LevelType basic_5 = new LevelType()
    {
        name = "basic",
        id = 5,
        displayStr = "",
        pieceColors = new List<string>()
        {
            "aee15e",
            "a341d6",
            "ef4398",
        },
        rarityType = "basic",
        stageNameColor = "",
        value = 1,
         soundHit = "impact_00",
        soundBreak = "impactDone",
        levelBannerColor = "f22fb4"
    };

    public static LevelType basic_6 = new LevelType()
    {
        name = "basic",
        id = 6,
        displayStr = "",
        pieceColors = new List<string>()
        {
            "b52d2d",
            "d23939",
            "8e1616",
        },
        rarityType = "basic",
        stageNameColor = "",
        value = 1,
         soundHit = "impact_00",
        soundBreak = "impactDone",
        levelBannerColor = "ccb98a"
    };

    /// <summary>
    /// Junk types share the name and rarityType "junk" and differ in colors, value and sounds.
    /// junk_0 writes its colors as plain six-digit hex while later types use a 0x prefix, so
    /// readers of pieceColors and stageNameColor receive both forms.
    /// </summary>
    public static LevelType junk_0 = new LevelType()
    {
        name = "junk",
        id = 0,
        strID = "1",
        displayStr = "junk0",
        pieceColors = new List<string>()
        {
            "3c3733",
            "4e2d0a",
            "7a7069"
        },
        rarityType = "junk",
        stageNameColor = "5a514b",
        value = 3,
        soundHit = "rubber_hit",
        soundBreak = "rubber_break"
    };

    /// <summary>
    /// junk_1 and junk_4 are left out of the starting four and are unlocked through
    /// LevelUnlockOrder instead, at thresholds 12 and 24.
    /// </summary>
    public static LevelType junk_1 = new LevelType()
    {
        name = "junk",
        id = 1,
        strID = "2",
        displayStr = "junk1",
        pieceColors = new List<string>()
        {
            "0x2f2b27",
            "0x815c38",
            "0x675f57"
        },
        rarityType = "junk",
        stageNameColor = "0x675f57",
        value = 5,
        soundHit = "metal_hit",
        soundBreak = "metal_break"
    };

    public static LevelType junk_2 = new LevelType()
    {
        name = "junk",
        id = 2,
        strID = "3",
        displayStr = "junk2",
        pieceColors = new List<string>()
        {
            "0x8e7567",
            "0x8b491f",
            "0xb6a59b"
        },
        rarityType = "junk",
        stageNameColor = "0x8a6e60",
        value = 2,
        soundHit = "high_metal_hit",
        soundBreak = "high_metal_break"
    };

    public static LevelType junk_3 = new LevelType()
    {
        name = "junk",
        id = 3,
        strID = "4",
        displayStr = "junk3",
        pieceColors = new List<string>()
        {
            "0x4b4542",
            "0x7b7571",
            "0x2c2a28"
        },
        rarityType = "junk",
        stageNameColor = "0x7a7470",
        value = 2,
        soundHit = "rock_hit",
        soundBreak = "rock_break"
    };

    public static LevelType junk_4 = new LevelType()
    {
        name = "junk",
        id = 4,
        strID = "5",
        displayStr = "junk4",
        pieceColors = new List<string>()
        {
            "0x435c78",
            "0x8f8178",
            "0x55909d"
        },
        rarityType = "junk",
        stageNameColor = "0x5a95a0",
        value = 4,
        soundHit = "metal_hit",
        soundBreak = "metal_break"
    };

    public static LevelType junk_5 = new LevelType()
    {
        name = "junk",
        id = 5,
        strID = "6",
        displayStr = "junk5",
        pieceColors = new List<string>()
        {
            "0x784e3f",
            "0x8f643d",
            "0x737c3f",
        },
        rarityType = "junk",
        stageNameColor = "0x8f643d",
        value = 3,
        soundHit = "rubber_hit",
        soundBreak = "rubber_break"
    };

    /// <summary>
    /// Candy types are reached only through LevelUnlockOrder; candy_1 is the earliest, at index 4
    /// with threshold 30.
    /// </summary>
    public static LevelType candy_0 = new LevelType()
    {
        name = "candy",
        id = 0,
        strID = "7",
        displayStr = "candy0",
        pieceColors = new List<string>()
        {
            "0xe74b2f",
            "0xffdbbc",
            "0xf54b54"
        },
        rarityType = "candy",
        stageNameColor = "0xff5834",
        value = 6,
        soundHit = "crunch_hit",
        soundBreak = "crunch_break"
    };

    public static LevelType candy_1 = new LevelType()
    {
        name = "candy",
        id = 1,
        strID = "8",
        displayStr = "candy1",
        pieceColors = new List<string>()
        {
            "0x845444",
            "0x87c2d7",
            "0xd2638e",
            "0xa5ca7f",
            "0xe6c266"
        },
        rarityType = "candy",
        stageNameColor = "0x976b5b",
        value = 7,
        soundHit = "crunch_hit1",
        soundBreak = "crunch_break1"
    };

    public static LevelType candy_2 = new LevelType()
    {
        name = "candy",
        id = 2,
        strID = "9",
        displayStr = "candy2",
        pieceColors = new List<string>()
        {
            "0x87c3dd",
            "0x4a9acb",
            "0x107bc1"
        },
        rarityType = "candy",
        stageNameColor = "0x94cae2",
        value = 5,
        soundHit = "rubber_hit",
        soundBreak = "rubber_break"
    };

    public static LevelType candy_3 = new LevelType()
    {
        name = "candy",
        id = 3,
        strID = "10",
        displayStr = "candy3",
        pieceColors = new List<string>()
        {
            "0xe49b1a",
            "0xa2552f",
            "0xee534c"
        },
        rarityType = "candy",
        stageNameColor = "0xfdba02",
        value = 8,
        soundHit = "crunch_hit",
        soundBreak = "crunch_break"
    };

    public static LevelType candy_4 = new LevelType()
    {
        name = "candy",
        id = 4,
        strID = "11",
        displayStr = "candy4",
        pieceColors = new List<string>()
        {
            "0x83582f",
            "0xc29651",
            "0x734128",
        },
        rarityType = "candy",
        stageNameColor = "0x83582f",
        value = 6,
        soundHit = "crunch_hit",
        soundBreak = "crunch_break"
    };

    public static LevelType candy_5 = new LevelType()
    {
        name = "candy",
        id = 5,
        strID = "12",
        displayStr = "candy5",
        pieceColors = new List<string>()
        {
            "0xf4f3f1",
            "0x5885b2",
            "0xe1bf27",
            "0xb34c45",
        },
        rarityType = "candy",
        stageNameColor = "0x5784b0",
        value = 5,
        soundHit = "crunch_hit1",
        soundBreak = "crunch_break1"
    };

    /// <summary>
    /// Tech types carry values from 12 to 25, above any junk or candy type. tech_2 is the first one
    /// unlocked, at index 6 with threshold 42.
    /// </summary>
    public static LevelType tech_0 = new LevelType()
    {
        name = "tech",
        id = 0,
        strID = "13",
        displayStr = "tech0",
        pieceColors = new List<string>()
        {
            "0xbababa",
            "0xe7e7e7"
        },
        rarityType = "tech",
        stageNameColor = "0xbababa",
        value = 25,
        soundHit = "tech_hit",
        soundBreak = "metal_break"
    };

    public static LevelType tech_1 = new LevelType()
    {
        name = "tech",
        id = 1,
        strID = "14",
        displayStr = "tech1",
        pieceColors = new List<string>()
        {
            "0xc8c8c8",
            "0x4f4a48",
            "0x808080"
        },
        rarityType = "tech",
        stageNameColor = "0xf38f8f",
        value = 15,
        soundHit = "tech_hit2",
        soundBreak = "tech_break2"
    };

    public static LevelType tech_2 = new LevelType()
    {
        name = "tech",
        id = 2,
        strID = "15",
        displayStr = "tech2",
        pieceColors = new List<string>()
        {
            "0x5b6472",
            "0x9d9d9d",
            "0x54729a",
        },
        rarityType = "tech",
        stageNameColor = "0x7997bf",
        value = 20,
        soundHit = "tech_hit2",
        soundBreak = "tech_break2"
    };

    public static LevelType tech_3 = new LevelType()
    {
        name = "tech",
        id = 3,
        strID = "16",
        displayStr = "tech3",
        pieceColors = new List<string>()
        {
            "0xde832a",
            "0x9d9d9d",
            "0x54729a",
        },
        rarityType = "tech",
        stageNameColor = "0xde832a",
        value = 16,
        soundHit = "tech_hit2",
        soundBreak = "tech_break2"
    };

    /// <summary>
    /// tech_4 is the only type here that sets verticalExtend, and it is the last entry of
    /// LevelUnlockOrder, unlocked at threshold 200.
    /// </summary>
    public static LevelType tech_4 = new LevelType()
    {
        name = "tech",
        id = 4,
        strID = "17",
        displayStr = "tech4",
        pieceColors = new List<string>()
        {
            "0xadb3ba",
            "0x798187",
            "0xdaa143",
            "0xdd5336",
            "0x33c584"
        },
        rarityType = "tech",
        stageNameColor = "0xc8cacf",
        value = 12,
        soundHit = "metal_hit",
        soundBreak = "metal_break",
        verticalExtend = true
    };

    public static LevelType tech_5 = new LevelType()
    {
        name = "tech",
        id = 5,
        strID = "18",
        displayStr = "tech5",
        pieceColors = new List<string>()
        {
            "0xa19e98",
            "0x2c8b62",
            "0x9a9691",
        },
        rarityType = "tech",
        stageNameColor = "0x64f294",
        value = 13,
        soundHit = "tech_hit",
        soundBreak = "tech_break2"
    };

    /// <summary>
    /// strID 19 lets GetPrize ask for this type at levels 4 and 8, and it is also the first unlock,
    /// at threshold 5.
    /// </summary>
    public static LevelType special_0 = new LevelType()
    {
        name = "special",
        id = 0,
        strID = "19",
        displayStr = "special0",
        pieceColors = new List<string>()
        {
            "0x295f25",
            "0x96bb5c",
            "0xff6664",
        },
        rarityType = "special",
        stageNameColor = "0xff6664",
        value = 4,
        soundHit = "fruit_hit",
        soundBreak = "fruit_break"
    };

    /// <summary>
    /// From here the special ids and strIDs skip a value (id 1 and strID 20), and strID 20 belongs
    /// to rare_1. Every strID stays unique, which GetPrizeFromID needs to find a single match.
    /// </summary>
    public static LevelType special_1 = new LevelType()
    {
        name = "special",
        id = 2,
        strID = "21",
        displayStr = "special1",
        pieceColors = new List<string>()
        {
            "0xf1c7cd",
            "0xb88a4b",
            "0xc32a2a",
        },
        rarityType = "special",
        stageNameColor = "0xe43e3e",
        value = 10,
        soundHit = "fruit_hit",
        soundBreak = "fruit_break"
    };

    public static LevelType special_2 = new LevelType()
    {
        name = "special",
        id = 3,
        strID = "22",
        displayStr = "special2",
        pieceColors = new List<string>()
        {
            "0xba6d54",
            "0x55a78c",
            "0x69829c",
            "0x8c48a6",
            "0x9c5047",
        },
        rarityType = "special",
        stageNameColor = "0xc7f2f3",
        value = 5,
        soundHit = "impact_00",
        soundBreak = "impactDone"
    };

    public static LevelType special_3 = new LevelType()
    {
        name = "special",
        id = 4,
        strID = "23",
        displayStr = "special3",
        pieceColors = new List<string>()
        {
            "0xb9b986",
            "0x7f7b59",
            "0x625641",
            "0x534734",
            "0xa83936",
            "0x6e9d19",
           
        },
        rarityType = "special",
        stageNameColor = "0x7f735c",
        value = 27,
        soundHit = "impact_00",
        soundBreak = "impactDone"
    };

    public static LevelType special_4 = new LevelType()
    {
        name = "special",
        id = 5,
        strID = "24",
        displayStr = "special4", 
        pieceColors = new List<string>()
        {
            "0xf1e2d6",
            "0xdb7b78",
            "0xe19b8f",
            "0xe6c595",
        },
        rarityType = "special",
        stageNameColor = "0xe17773",
        value = 20,
        soundHit = "crunch_hit",
        soundBreak = "crunch_break"
    };

    public static LevelType special_5 = new LevelType()
    {
        name = "special",
        id = 6,
        strID = "25",
        displayStr = "special5",
        pieceColors = new List<string>()
        {
            "0x366148",
            "0x497a5c",
            "0x534840",
            "0x63584f",
        },
        rarityType = "special",
        stageNameColor = "0x74af8c",
        value = 22,
        soundHit = "rock_hit",
        soundBreak = "rock_break"
    };

    public static LevelType special_6 = new LevelType()
    {
        name = "special",
        id = 7,
        strID = "26",
        displayStr = "special6",
        pieceColors = new List<string>()
        {
            "0xb23d34",
            "0x958f8b",
            "0xa1663f"
        },
        rarityType = "special",
        stageNameColor = "0xd4622a",
        value = 5,
        soundHit = "metal_hit",
        soundBreak = "metal_break"
    };

    public static LevelType special_7 = new LevelType()
    {
        name = "special",
        id = 8,
        strID = "27",
        displayStr = "special7",
        pieceColors = new List<string>()
        {
            "0x93a7b8",
            "0x506c8e",
            "0x94a5b7",
            "0xc6d2d9",
        },
        rarityType = "special",
        stageNameColor = "0x2eaeff",
        value = 8,
        soundHit = "ice_hit",
        soundBreak = "ice_break"
    };

    public static LevelType special_8 = new LevelType()
    {
        name = "special",
        id = 9,
        strID = "28",
        displayStr = "special8",
        pieceColors = new List<string>()
        {
            "0xe0c398",
            "0x70624c",
            "0xe6d2b4",
        },
        rarityType = "special",
        stageNameColor = "0xe0c398",
        value = 6,
        soundHit = "impact_00",
        soundBreak = "impactDone"
    };

    public static LevelType special_9 = new LevelType()
    {
        name = "special",
        id = 10,
        strID = "29",
        displayStr = "special9",
        pieceColors = new List<string>()
        {
            "0x5d5d5d",
            "0x04fff7",
            "0x0af2d3",
        },
        rarityType = "special",
        stageNameColor = "0x37fbe1",
        value = 35,
        soundHit = "rock_hit",
        soundBreak = "rock_break"
    };

    /// <summary>
    /// Rare types are never in LevelUnlockOrder; GetPrize hands out rare_0 at level 22 and on a
    /// random draw of 5 to 9.
    /// </summary>
    public static LevelType rare_0 = new LevelType()
    {
        name = "rare",
        id = 0,
        strID = "30",
        displayStr = "rare0",
        pieceColors = new List<string>()
        {
            "0x564000",
            "0xffdd98",
            "0xb58d33",
            "0xe7ce33"
        },
        rarityType = "rare",
        stageNameColor = "0xf3e872",
        value = 50,
        soundHit = "glass_hit",
        soundBreak = "glass_break"
    };

    /// <summary>
    /// rare_1 has the highest value here, 75, and is the prize at level 13 and on a random draw
    /// below 5.
    /// </summary>
    public static LevelType rare_1 = new LevelType()
    {
        name = "rare",
        id = 1,
        strID = "20",
        displayStr = "rare1",
        pieceColors = new List<string>()
        {
            "0xb6aea1",
            "0x5a554e",
        },
        rarityType = "rare",
        stageNameColor = "0xFAC827",
        value = 75,
        soundHit = "wood_hit",
        soundBreak = "wood_break"
    };

    /// <summary>
    /// These group lists and LevelUnlockOrder must stay below the instances they name. Static field
    /// initializers run in textual order, so a list placed above an instance would capture null for
    /// it.
    /// </summary>
    public static List<LevelType> basicLevels = new List<LevelType>()
    {
        basic_0,
        basic_1,
        basic_2,
        basic_3,
        basic_4,
        basic_5,
        basic_6
    };

    public static List<LevelType> junkLevels = new List<LevelType>()
    {
        junk_0,
        junk_1,
        junk_2,
        junk_3,
        junk_4,
        junk_5
    };

    public static List<LevelType> candyLevels = new List<LevelType>()
    {
        candy_0,
        candy_1,
        candy_2,
        candy_3,
        candy_4,
        candy_5
    };

    public static List<LevelType> techLevels = new List<LevelType>()
    {
        tech_0,
        tech_1,
        tech_2,
        tech_3,
        tech_4,
        tech_5
    };

    public static List<LevelType> specialLevels = new List<LevelType>()
    {
        special_0,
        special_1,
        special_2,
        special_3,
        special_4,
        special_5,
        special_6,
        special_7,
        special_8,
        special_9,
    };

    /// <summary>
    /// Each index pairs with the same index of LevelUnlockTimes, so both lists must keep the same
    /// length and order. MakeAvailable adds a prefix of this list and GetUnlockedLevel returns one
    /// entry. Each of the 24 entries appears once, and the four starting junk types are absent.
    /// </summary>
    public static List<LevelType> LevelUnlockOrder = new List<LevelType>(){
        special_0,
        junk_1,
        special_7,
        junk_4,
        candy_1,
        special_1,
        tech_2,
        candy_5,
        special_3,
        tech_5,
        special_8,
        candy_4,
        special_4,
        special_2,
        tech_3,
        candy_0,
        special_6,
        tech_0,
        special_5,
        candy_2,
        tech_1,
        special_9,
        candy_3,
        tech_4,
    };


}
