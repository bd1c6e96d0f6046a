/*
 * Static helpers shared across the game: building UI objects (text, empty, image, button,
 * scroller) under a parent at runtime, parsing hex colours, haptics gated by saved settings,
 * random ints, and shortening large numbers. ConvertNumber is the longest path: it floors the
 * number, returns short values as plain digits, and otherwise keeps the first three digits, lets
 * CheckPeriodOne and CheckPeriodTwo place a decimal point by digit count, and appends a suffix
 * from GetNumberEnder.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;
using MoreMountains.NiceVibrations;

public static class Util {

    private static UnityEngine.Random randInstance;

    public static void Setup() 
    {
    }

    public static void trace(string str, bool sendToLogger = false) 
    {
        if (sendToLogger) 
        {
           
        }

        // Logs through Debug.Log every time, independent of AlvaraLogger's bDebug switch.
        Debug.Log(str);
    }

    public static Txt MakeText(GameObject parent, string font_type, int font_size, Color text_color, TextAlignmentOptions _align = TextAlignmentOptions.Center)
    {
        GameObject _container = new GameObject("Text");
        _container.transform.SetParent(parent.transform);

        RectTransform _rect = _container.AddComponent<RectTransform>();
        Txt _txt = _container.AddComponent<Txt>();

        TextMeshProUGUI text = _container.AddComponent<TextMeshProUGUI>();
        _txt.txt = text;

        text.fontSize = font_size;
        text.fontStyle = FontStyles.Bold;

        text.color = text_color; 
        text.overflowMode = TextOverflowModes.Overflow;
        // font_type is a Resources path; if no TMP_FontAsset is found there the cast yields null.
        text.font = Resources.Load(font_type, typeof(TMP_FontAsset)) as TMP_FontAsset;

        text.GetComponent<RectTransform>().sizeDelta = new Vector2(294, 54);
        text.GetComponent<RectTransform>().anchoredPosition = new Vector3(0,0,0);
        text.alignment = _align;

        // The 294 by 54 box is scaled by 0.01, so it spans about 2.94 by 0.54 units in the
        // parent's space.
        _rect.localScale = new Vector3(0.01f, 0.01f, 0);
        _txt.z = 0;

        return _txt;
    }

    public static BaseObj MakeEmpty(GameObject parent, string _name)
    {
        GameObject _container = new GameObject(_name);
        BaseObj _base = _container.AddComponent<BaseObj>();
        _container.AddComponent<RectTransform>();

        _container.GetComponent<RectTransform>().SetParent(parent.transform);
        return _base;
    }

    public static BaseObj MakeImage(GameObject parent, string _image)
    {
        GameObject _container = new GameObject(_image);
        BaseObj _base = _container.AddComponent<BaseObj>();

        // The sprite must exist in Resources, since its texture size is read below to size the
        // object.
        Sprite _img = Resources.Load<Sprite>(_image);
        Image img = _container.AddComponent<Image>();
        _container.AddComponent<RectTransform>();

        img.sprite = _img;
        _base._img = img;
        // Sizes at 0.005 units per texture pixel: a 200 by 100 texture gives 1 by 0.5.
        _base.trans.sizeDelta = new Vector2(_img.texture.width * 0.005f, _img.texture.height * 0.005f);


        img.GetComponent<RectTransform>().SetParent(_container.transform);
        _container.GetComponent<RectTransform>().SetParent(parent.transform);
        return _base;
    }

    public static BaseButton MakeButton(GameObject parent, string _id, string _image)
    {
        GameObject _container = new GameObject("BaseButton::"+_id);
        BaseButton _base = _container.AddComponent<BaseButton>();
        _container.AddComponent<RectTransform>();

        _base.myType = _id;
        BoxCollider _col = _container.AddComponent<BoxCollider>();

        Sprite _img = Resources.Load<Sprite>(_image);
        _base.imgContainer = new GameObject("ButtonImage");

        _base._img = _base.imgContainer.AddComponent<Image>();
        _base._img.sprite = _img;

        _base.imgContainer.GetComponent<RectTransform>().SetParent(_container.transform);
        _base.imgContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(_img.texture.width * 0.005f, _img.texture.height * 0.005f);

        Vector2 _spriteSize = _img.bounds.size;
        // The collider covers half the sprite's bounds on each axis, and the button's own rect is
        // then sized to that collider.
        _col.size = new Vector3(_spriteSize.x * 0.5f, _spriteSize.y * 0.5f, 0);
        _base.trans.sizeDelta = new Vector2(_col.size.x, _col.size.y);

        _container.GetComponent<RectTransform>().SetParent(parent.transform);
        _base.z = 0;
        return _base;
    }

    public static Scroller MakeScroller(GameObject parent, BaseObj content, double _width, double _height, string _mode)
    {
        GameObject _container = new GameObject("Scroller");
        Scroller _scroller = _container.AddComponent<Scroller>();

        // RectMask2D clips the content to the scroller's width and height.
        _container.AddComponent<RectMask2D>();
        _container.AddComponent<RectTransform>();

        _container.GetComponent<RectTransform>().SetParent(parent.transform);
        content.gameObject.GetComponent<RectTransform>().SetParent(_container.transform);

        _scroller.trans.sizeDelta = new Vector2((float)_width, (float)_height);


        content.trans.sizeDelta = new Vector2(0, 0);
        content.trans.anchoredPosition = new Vector2(0, 1);
        // A top-left pivot makes the fitted content grow right and down from its corner rather
        // than around its centre.
        content.trans.pivot = new Vector2(0, 1);

        ScrollRect _sr = _scroller.gameObject.AddComponent<ScrollRect>();
        _sr.content = content.trans;

        ContentSizeFitter _sf = content.gameObject.AddComponent<ContentSizeFitter>();

        // Any mode other than exactly "horizontal" builds a vertical list; the layout group stacks
        // children without resizing them, and the fitter sizes the content along the scroll axis
        // only.
        if (_mode == "horizontal")
        {
            _sr.vertical = false;
            HorizontalLayoutGroup _hlg = content.gameObject.AddComponent<HorizontalLayoutGroup>();
            _hlg.childControlHeight = false;
            _hlg.childControlWidth = false;
            _sf.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        }
        else
        {
            _sr.horizontal = false;
            VerticalLayoutGroup _vlg = content.gameObject.AddComponent<VerticalLayoutGroup>();
            _vlg.childControlHeight = false;
            _vlg.childControlWidth = false;
            _sf.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        }

        _scroller.z = 0;
        return _scroller;
    }

    public static Color GetColor(string hex, double alpha = 1)
    {
        // hex needs at least two characters, as Substring(0, 2) throws otherwise; removing "0x"
        // lets "0xFF8800" and "FF8800" parse alike.
        if (hex.Substring(0, 2) == "0x")
        {
            hex = hex.Replace("0x", "");
        }

        Color _newColor;
        ColorUtility.TryParseHtmlString("#" + hex, out _newColor);
        // Alpha comes from the argument, replacing any alpha channel given in the string.
        _newColor.a = (float)alpha;
        
        return _newColor;
    }

    public static void Vibrate(HapticTypes _type) 
    {
        // Haptics fire only when the saved haptics setting is on.
        if (pd.saveData.haptics) 
        {
            MMVibrationManager.Haptic(_type);
        }
    }

    public static void ScreenShake() 
    {
    }

    public static int Rand(int amt)
    {
        // Returns 0 to amt - 1; the int overload of Random.Range excludes its upper bound.
        return UnityEngine.Random.Range(0, amt);
    }


    public static string ConvertNumber(float num, bool log = false, bool raw = false)
    {
        // Flooring first means 999999.9 becomes "999999" before its six digits are counted.
        num = Mathf.Floor(num);
        string _num = num.ToString("F0");

        // Up to five digits come back unchanged: 99999 stays "99999", while 123456 goes on.
        if (_num.Length < 6) 
        {
            return _num;
        }

        Debug.Log("PRE CONVERT "+_num);

        // raw skips abbreviation and returns comma-grouped digits, e.g. "1,234,567".
        if (raw) 
        {
            return formatNumber(_num);
        }

        string _retStr = _num.Substring(0, 3);

        // For 1234567 (7 digits) CheckPeriodOne is true, so "123" times 0.01 prints as "1.23" and
        // the 7-digit suffix m gives "1.23m"; 8 digits take the CheckPeriodTwo branch, giving
        // "12.3m"; 6 or 9 digits match neither and keep "123", as in "123k".
        if (CheckPeriodOne(_num.Length))
        {
            _retStr = (System.Convert.ToDouble(_retStr) * 0.01).ToString("F");
            _retStr = AddExtraZero(_retStr, _num.Length);
            _retStr = _retStr.Substring(0, 4);
        }
        else if(CheckPeriodTwo(_num.Length) ) 
        {
            _retStr = (System.Convert.ToDouble(_retStr) * 0.1).ToString("F");
            _retStr = AddExtraZero(_retStr, _num.Length);
             // Keeping four characters trims the two-decimal "12.30" to "12.3".
             _retStr = _retStr.Substring(0, 4);
        }

        if (log) 
        { 
        }

        _retStr += GetNumberEnder(_num.Length);

        return _retStr;
    }

    public static string formatNumber(string number)
    {
        string retStr = number;
        string bitOut = string.Empty;

        // Peels three digits at a time off the right: "1234567" gives ",567", then ",234,567",
        // leaving "1" in front; stopping at three or fewer keeps a leading comma out.
        while (retStr.Length > 3)
        {
            string tmpStr1 = retStr.Substring(retStr.Length - 3);
            retStr = retStr.Substring(0, retStr.Length - 3);
            bitOut = "," + tmpStr1 + bitOut;
        }
        if (retStr.Length == 0)
        {
            return bitOut;
        }
        else
        {
            return retStr + bitOut;
        }
    }

    public static string AddExtraZero(string str, float leng)
    {
        string _str = str;

        // Pads short values when leng is above 3: "1" becomes "1.00", "12" becomes "12.0", "123"
        // becomes "1230".
        if (_str.Length == 1 && leng > 3)
        {
            _str += ".00";
        }
        if (_str.Length == 2 && leng > 3)
        {
            _str += ".0";
        }
        if (_str.Length == 3 && leng > 3)
        {
            _str += "0";
        }

        return _str;
    }

    public static string GetNumberEnder(float len)
    {
        Debug.Log("LEN IS "+len);
        // Each suffix covers three digit counts: 4 to 6 k, 7 to 9 m, 10 to 12 b, 13 to 15 t, and
        // so on; 97 digits or more gives ∞.
        if (len < 4)
        {
            return string.Empty;
        }
        if (len < 7)
        {
            return "k";
        }
        if (len < 10)
        {
            return "m";
        }
        if (len < 13)
        {
            return "b";
        }
        if (len < 16)
        {
            return "t";
        }
        if (len < 19)
        {
            return "q";
        }
        if (len < 22)
        {
            return "a";
        }
        if (len < 25)
        {
            return "B";
        }
        if (len < 28)
        {
            return "c";
        }
        if (len < 31)
        {
            return "d";
        }
        if (len < 34)
        {
            return "e";
        }
        if (len < 37)
        {
            return "f";
        }
        if (len < 40)
        {
            return "g";
        }
        if (len < 43)
        {
            return "h";
        }
        if (len < 46)
        {
            return "i";
        }
        if (len < 49)
        {
            return "j";
        }
        if (len < 52)
        {
            return "K";
        }
        if (len < 55)
        {
            return "l";
        }
        if (len < 58)
        {
            return "M";
        }
        if (len < 61)
        {
            return "n";
        }
        if (len < 64)
        {
            return "o";
        }
        if (len < 67)
        {
            return "p";
        }
        if (len < 70)
        {
            return "Q";
        }
        if (len < 73)
        {
            return "r";
        }
        if (len < 76)
        {
            return "s";
        }
        if (len < 79)
        {
            return "t";
        }
        if (len < 82)
        {
            return "u";
        }
        if (len < 85)
        {
            return "v";
        }
        if (len < 88)
        {
            return "w";
        }
        if (len < 91)
        {
            return "x";
        }
        if (len < 94)
        {
            return "y";
        }
        if (len < 97)
        {
            return "z";
        }
        return "∞";
    }

    /// <summary>
    /// True for digit counts 4, 7, 10, 13 and on (len mod 3 equal to 1, from 4): after len += 1, i
    /// first reaches 3 at j = 4 and again every third step, so j + 1 == len matches new lengths 5,
    /// 8, 11.
    /// </summary>
    public static bool CheckPeriodOne(float len)
    {
        len += 1;
        float i = -2;

        for (int j = 0; j < len; j++)
        {
            i += 1f;
            if (i == 3)
            {
                i = 0;

                if (j + 1 == len)
                {
                    return true;
                }

            }
        }

        return false;
    }

    /// <summary>
    /// True for digit counts 5, 8, 11 and on (len mod 3 equal to 2, from 5): after len += 2, i
    /// first reaches 3 at j = 5 and again every third step, so j + 2 == len matches new lengths 7,
    /// 10, 13.
    /// </summary>
    public static bool CheckPeriodTwo(float len)
    {
        len += 2;
        float i = -3;

        for (int j = 0; j < len; j++)
        {
            i += 1f;
            if (i == 3)
            {
                i = 0;

                if (j + 2 == len)
                {
                    return true;
                }

            }
        }

        return false;
    }
}
