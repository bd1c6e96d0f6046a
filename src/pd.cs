/*
 * A static shortcut to gv's save data; save hands persistence to DataManager.
 */
using UnityEngine;

public static class pd
{
    public static void Setup() {
    }

    public static SaveData saveData {
        get { return gv.saveData; }
        set { 
            gv.saveData = value;
        }
    }

    public static void save(bool backUp = false ) {
        DataManager.Save(backUp);
    }
}
