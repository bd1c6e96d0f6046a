// Stand-in for TextMesh Pro (TMPro): a UI text that holds its string, size, style and colour.
// Nothing is rendered; the host reads the text to show the screen.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { Center }
    public enum FontStyles { Normal, Bold }
    public enum TextOverflowModes { Overflow }

    public class TMP_FontAsset : Object { }

    public static class ShaderUtilities
    {
        public static int ID_FaceDilate = 1;
    }

    public class TextMeshProUGUI : Graphic
    {
        Material _sharedMaterial;
        public string text { get; set; } = string.Empty;
        public float fontSize { get; set; } = 36;
        public FontStyles fontStyle { get; set; }
        public TextOverflowModes overflowMode { get; set; }
        public TMP_FontAsset font { get; set; }
        public TextAlignmentOptions alignment { get; set; }
        public Material fontSharedMaterial { get { return _sharedMaterial ?? (_sharedMaterial = new Material()); } }
    }
}
