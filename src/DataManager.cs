/*
 * Persists the game's save data as a binary file under Application.persistentDataPath and mirrors
 * its fields into PlayerPrefs as a second copy. Save writes the file and can also refresh that
 * PlayerPrefs copy. Load reads the file through a type-restricting binder, falls back to the
 * PlayerPrefs copy when the file is missing or refused, resets data whose tapPower is zero, and
 * then tells the load screen it is done. BackUpSave and RestoreFromBackup must use the same key
 * names and types, field for field.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Text;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

 public static class DataManager 
{
    /// <summary>
    /// Save and Load build the same path from this name, so changing it means Load no longer finds
    /// an existing file and falls back to the PlayerPrefs copy.
    /// </summary>
    static string loadStr = "savedGameFinal";
    public static void Save(bool backUp)
    {
        // File.Create truncates any existing file, so each save fully replaces the previous one.
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/" + loadStr + ".gd");
        bf.Serialize(file, pd.saveData);
        file.Close();
        if (backUp) { BackUpSave(); }
    }
    public static void Load()
    {
        // This ends up true only when neither the file nor the PlayerPrefs copy supplied data.
        bool firstLaunch = false;
        if (File.Exists(Application.persistentDataPath + "/" + loadStr + ".gd"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // Each type named in the stream passes through the binder, and a refused type throws a
            // SerializationException that the catch below handles.
            bf.Binder = new SaveDataBinder();
            FileStream file = File.Open(Application.persistentDataPath + "/" + loadStr + ".gd", FileMode.Open);
            try
            {
                pd.saveData = (SaveData)bf.Deserialize(file);
            }
            catch (SerializationException)
            {
                // A truncated or refused save is treated like a missing one.
                pd.saveData = new SaveData();
                // The fresh SaveData is filled from PlayerPrefs when a copy exists;
                // RestoreFromBackup returns false when there is none, which marks this as a first
                // launch.
                firstLaunch = !RestoreFromBackup();
            }
            finally
            {
                // The stream is closed whether or not deserialization threw.
                file.Close();
            }
        }
        else
        {
            pd.saveData = new SaveData();
            firstLaunch = !RestoreFromBackup();
        }
        // Data that came from the file or from PlayerPrefs but has tapPower 0 is replaced by a
        // fresh SaveData. For example, a PlayerPrefs copy lacking the tapPower key reads back as 0
        // and is reset. On a first launch the fresh SaveData is kept as is.
        if (pd.saveData.tapPower == 0 && firstLaunch == false)
        {
            pd.saveData = new SaveData();
        }
        gv.loadScr.LoadComplete();
    }
    /// <summary>
    /// Bools are stored as 1 or 0 and the upgrade levels as floats, matching the Get calls in
    /// RestoreFromBackup.
    /// </summary>
    public static void BackUpSave()
    {
        PlayerPrefs.SetFloat("gold", pd.saveData.gold); //float
        PlayerPrefs.SetInt("level", pd.saveData.level); //int
        PlayerPrefs.SetInt("audioEnabled", pd.saveData.audioEnabled ? 1 : 0);
        PlayerPrefs.SetString("activeLanguage", pd.saveData.activeLanguage);
        PlayerPrefs.SetInt("removedAds", pd.saveData.removedAds ? 1 : 0);
        PlayerPrefs.SetInt("firstOpen", pd.saveData.firstOpen ? 1 : 0);
        PlayerPrefs.SetInt("newsLoc", pd.saveData.newsLoc); //int
        PlayerPrefs.SetInt("haptics", pd.saveData.haptics ? 1 : 0);

        PlayerPrefs.SetFloat("blocksLevel", pd.saveData.blocksLevel);
        PlayerPrefs.SetFloat("speedLevel", pd.saveData.speedLevel);
        PlayerPrefs.SetFloat("miniSmasherCount", pd.saveData.miniSmasherCount); // Mini Pounders
        PlayerPrefs.SetFloat("offlineEarning", pd.saveData.offlineEarning); // Offline Earning
        PlayerPrefs.SetFloat("marketing", pd.saveData.marketing); // Marketing
        PlayerPrefs.SetFloat("tapPower", pd.saveData.tapPower); // Tap Power
        PlayerPrefs.SetString("awayTime", pd.saveData.awayTime);
        PlayerPrefs.SetInt("firstAwayCollect", pd.saveData.firstAwayCollect ? 1 : 0);
        // Flushes the PlayerPrefs values to storage instead of waiting for the application to
        // quit.
        PlayerPrefs.Save();
    }
    public static bool RestoreFromBackup()
    {
        // The -1 default only comes back when no gold key exists, so gold alone decides whether a
        // copy is present and the other keys are read on that basis.
        float backedUpGold = PlayerPrefs.GetFloat("gold", -1);
        if (backedUpGold == -1) { return false; }
        pd.saveData.gold = PlayerPrefs.GetFloat("gold");
        pd.saveData.level = PlayerPrefs.GetInt("level");
        // Convert.ToBoolean maps 0 to false and any other int to true.
        pd.saveData.audioEnabled = Convert.ToBoolean(PlayerPrefs.GetInt("audioEnabled"));
        pd.saveData.activeLanguage = PlayerPrefs.GetString("activeLanguage");
        pd.saveData.removedAds = Convert.ToBoolean(PlayerPrefs.GetInt("removedAds"));
        pd.saveData.firstOpen = Convert.ToBoolean(PlayerPrefs.GetInt("firstOpen"));
        pd.saveData.newsLoc = PlayerPrefs.GetInt("newsLoc");
        pd.saveData.haptics = Convert.ToBoolean(PlayerPrefs.GetInt("haptics"));

        pd.saveData.blocksLevel = PlayerPrefs.GetFloat("blocksLevel");
        pd.saveData.speedLevel = PlayerPrefs.GetFloat("speedLevel");
        pd.saveData.miniSmasherCount = PlayerPrefs.GetFloat("miniSmasherCount");
        pd.saveData.offlineEarning = PlayerPrefs.GetFloat("offlineEarning");
        pd.saveData.marketing = PlayerPrefs.GetFloat("marketing");
        pd.saveData.tapPower = PlayerPrefs.GetFloat("tapPower");
        pd.saveData.awayTime = PlayerPrefs.GetString("awayTime");
        pd.saveData.firstAwayCollect = Convert.ToBoolean(PlayerPrefs.GetInt("firstAwayCollect"));
        return true;
    }
    //Only lets the save file bring in game data and plain value types
    sealed class SaveDataBinder : SerializationBinder
    {
        /// <summary>
        /// A name that does not resolve to a loaded type, or resolves to a refused one, throws, and
        /// Load treats that like an unreadable file.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type)) { throw new SerializationException("Type not allowed in save file: " + typeName); }
            return type;
        }
        static bool IsAllowed(Type type)
        {
            // Arrays are judged by their element type, so int[][] passes through two recursions to
            // int.
            if (type.IsArray) { return IsAllowed(type.GetElementType()); }
            if (type.IsEnum || type.IsPrimitive || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(TimeSpan)) { return true; }
            if (type.Assembly == typeof(SaveData).Assembly) { return true; }
            // Any other generic type is allowed only when it is in System.Collections.Generic and
            // every type argument passes too: List<int> passes, while a type from any other
            // namespace is refused.
            if (!type.IsGenericType || type.Namespace != "System.Collections.Generic") { return false; }
            foreach (Type arg in type.GetGenericArguments()) { if (!IsAllowed(arg)) { return false; } }
            return true;
        }
    }
}
