using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using TMPro;
using MelleVia.DarkXML;

/// <summary>
/// Loads a key/value string table for a language and keeps TextMeshPro fields registered so they
/// can be re-translated when the language changes.
/// </summary>
public class Localizer : MonoBehaviour
{
    private static List<StringKeyData> KeyData = new List<StringKeyData>();
    private static List<TextReference> TextReferences = new List<TextReference>();

    private void Start()
    {
    }


    /// <summary>
    /// Reads Resources "cs_&lt;Lang&gt;_str". Each child element is expected to hold the key as its
    /// first child and the text as its second. A missing resource leaves data null and throws. The
    /// table is replaced as a whole, not merged.
    /// </summary>
    public static void ParseXML(string Lang)
    {
        string resName = "cs_" + Lang + "_str";

        TextAsset data = (TextAsset) Resources.Load(resName, typeof(TextAsset));

       DarkXML xml = new DarkXML(data.text);
       KeyData = new List<StringKeyData>();
       for (int i = 0; i < xml.NumChildren; i++)
       {
           DarkXML el = xml.GetChildAt(i);
           StringKeyData kd = new StringKeyData();
           kd.key = el.GetChildAt(0).Text;
           kd.value = el.GetChildAt(1).Text;
           KeyData.Add(kd);
       }
       Debug.Log("PARSE COMPLETE: " + KeyData.Count);
    }

    /// <summary>
    /// Re-applies every registered field that still exists, for example after ParseXML loads
    /// another language. Each str call re-registers the same field, which updates that entry in
    /// place and does not add a new one.
    /// </summary>
    public static void UpdateReferences()
    {
        for (int i = 0; i < TextReferences.Count; i++)
        {
            var t = TextReferences[i];
            if (t.reference == null) { continue; }
            Localizer.str(t.reference, t.key, t.num);
        }
     }

    /// <summary>
    /// Keeps one entry per text component and overwrites its key and num. Entries are never
    /// removed, so destroyed components stay in the list and UpdateReferences skips them.
    /// </summary>
    private static void SetReference(TextMeshProUGUI textRef, string _key, string _num = "")
    {
       bool found = false;
       for (int i = 0; i < TextReferences.Count; i++)
       {
            var t = TextReferences[i];
            if (t.reference == textRef)
            {
                found = true;
                t.key = _key;
                t.num = _num;
                break;
            }
        }
        if(!found)
        {
            TextReference tr = new TextReference();
            tr.reference = textRef;
            tr.key = _key;
            tr.num = _num;
            TextReferences.Add(tr);
        }
    }

    /// <summary>
    /// Table keys are stored with a leading "^". The caller passes the bare key and the caret is
    /// added before matching. A missing key shows "not found", and the field is still registered
    /// for later updates.
    /// </summary>
    public static void str(TextMeshProUGUI textRef, string key, string _num = "")
    {
        string _tString = "not found";
        string _swapKey = "^" + key;
        for (int i = 0; i < KeyData.Count; i++)
        {
            var keyData = KeyData[i];
            if(keyData.key == _swapKey)
            {
                _tString = keyData.value;
                break;
            }
        }
        // An empty _num skips substitution, which leaves any "{num}" placeholder in the text.
        if (_num != string.Empty)
            _tString = AddNum(_tString, _num);

        SetReference(textRef, key, _num);

        textRef.text = _tString;
    }

    private static string AddNum(string _base, string _num)
    {
        return _base.Replace("{num}", _num);
    }

    void Update()
    {
    }

    /// <summary>
    /// Same lookup as str but without registering a field. A missing key returns "none" instead of
    /// "not found".
    /// </summary>
    public static string GetString(string _key)
    {
        string _tString = "none";
        string _swapKey = "^" + _key;
        for (int i = 0; i < KeyData.Count; i++)
        {
            var keyData = KeyData[i];
            if (keyData.key == _swapKey)
            {
                _tString = keyData.value;
                break;
            }
        }
        return _tString;
    }
}
