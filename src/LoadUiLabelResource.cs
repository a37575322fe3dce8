/*
 * Sets the bitmap font of the attached UILabel from Resources according to FontTag, and SetFontTag
 * does the reverse, taking FontTag from the current font's name.
 */
using UnityEngine;

public class LoadUiLabelResource : MonoBehaviour
{
    public FontType FontTag;

    // Use this for initialization
    void Awake()
    {
        if (FontTag == FontType.SimpleWhite)
            GetComponent<UILabel>().bitmapFont = (UIFont)Resources.Load("ui/Fonts/SimpleWhite", typeof(UIFont));
        else if (FontTag == FontType.GoldenHeader)
        {
            GetComponent<UILabel>().bitmapFont = (UIFont)Resources.Load("ui/Fonts/GoldenHeader", typeof(UIFont));
            // Four of the fonts also scale the size by 1.33, rounded up, so 30 becomes 39.9 and
            // then 40.
            GetComponent<UILabel>().fontSize = (int)Mathf.Ceil(GetComponent<UILabel>().fontSize * 1.33f);
        }
        else if (FontTag == FontType.GoldenNumber)
        {
            GetComponent<UILabel>().bitmapFont = (UIFont)Resources.Load("ui/Fonts/GoldenNumber", typeof(UIFont));
            GetComponent<UILabel>().fontSize = (int)Mathf.Ceil(GetComponent<UILabel>().fontSize * 1.33f);
        }
        else if (FontTag == FontType.StorkLetter)
            GetComponent<UILabel>().bitmapFont = (UIFont)Resources.Load("ui/Fonts/StorkLetter", typeof(UIFont));
        else if (FontTag == FontType.StorkNumber)
            GetComponent<UILabel>().bitmapFont = (UIFont)Resources.Load("ui/Fonts/StorkNumber", typeof(UIFont));
        else if (FontTag == FontType.Stylish)
            GetComponent<UILabel>().bitmapFont = (UIFont)Resources.Load("ui/Fonts/Stylish", typeof(UIFont));
        else if (FontTag == FontType.WhiteUi)
        {
            GetComponent<UILabel>().bitmapFont = (UIFont)Resources.Load("ui/Fonts/WhiteUi", typeof(UIFont));
            GetComponent<UILabel>().fontSize = (int)Mathf.Ceil(GetComponent<UILabel>().fontSize * 1.33f);
        }
        else if (FontTag == FontType.WheelFortune)
        {
            GetComponent<UILabel>().bitmapFont = (UIFont)Resources.Load("ui/Fonts/WheelFortune", typeof(UIFont));
            GetComponent<UILabel>().fontSize = (int)Mathf.Ceil(GetComponent<UILabel>().fontSize * 1.33f);
        }

        // Centering applies to every tag, including None, which leaves the font unchanged.
        GetComponent<UILabel>().pivot = UILabel.Pivot.Center;

    }
    public void SetFontTag()
    {
        UIFont theFont = GetComponent<UILabel>().bitmapFont;
        if (theFont != null)
        {
            // The font asset's name must match a FontType member exactly, or Enum.Parse throws an
            // ArgumentException.
            FontTag = (FontType)System.Enum.Parse(typeof(FontType), theFont.name);
        }
    }
    /// <summary>
    /// Except for None, each name equals its font file name under ui/Fonts, and SetFontTag relies
    /// on this.
    /// </summary>
    public enum FontType
    {
        None = 0,
        GoldenHeader = 1,
        GoldenNumber = 2,
        SimpleWhite = 3,
        StorkLetter = 4,
        StorkNumber = 5,
        Stylish = 6,
        WhiteUi = 7,
        WheelFortune = 8
    }
}
