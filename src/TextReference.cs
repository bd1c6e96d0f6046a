/*
 * Pairs a TextMeshPro text component with a key string and num, empty by default.
 */
using UnityEngine;
using TMPro;

public class TextReference
{

    public TextMeshProUGUI reference;
    public string key;
    public string num = string.Empty;

}
