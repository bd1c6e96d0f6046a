/*
 * Reads a text file under StreamingAssets; on Android those files sit inside the APK, so it
 * fetches through WWW and spins, blocking the caller, until done.
 */
using UnityEngine;

public static class StreamingAssetsReader {

    public static string Read(string filePath) 
    {
        string sourceText = null;
        string _path = string.Format("{0}/{1}", Application.streamingAssetsPath, filePath);
        
        if (Application.platform == RuntimePlatform.Android) 
        {
            WWW reader = new WWW(_path);

            while (!reader.isDone) { }
            sourceText = reader.text;
        }
        else 
        {
            sourceText = System.IO.File.ReadAllText(_path);
        }
        return sourceText;
    }
}
