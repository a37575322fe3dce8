// Stand-in for NGUI's widgets (UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel): components that hold
// what they show (text, sprite name, texture, colour and alpha, size, fill, font) without drawing anything.
// A widget's alpha is its colour's alpha.
using UnityEngine;

[AddOn]
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    Color colorValue = Color.white;
    int widthValue = 100, heightValue = 100;
    Pivot pivotValue = Pivot.Center;

    public Color color { get { return colorValue; } set { colorValue = value; } }
    public override float alpha { get { return colorValue.a; } set { colorValue.a = value; } }
    /// <summary>
    /// Width and height keep any value here, zero or negative included, where NGUI's widget raises
    /// them to its minimum size.
    /// </summary>
    public int width { get { return widthValue; } set { widthValue = value; } }
    public int height { get { return heightValue; } set { heightValue = value; } }
    public Pivot pivot { get { return pivotValue; } set { pivotValue = value; } }

    public void SetDimensions(int w, int h)
    {
        widthValue = w;
        heightValue = h;
    }
}

public abstract class UIBasicSprite : UIWidget
{
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    Flip flipValue = Flip.Nothing;
    float fillAmountValue = 1f;

    public Flip flip { get { return flipValue; } set { flipValue = value; } }
    public float fillAmount { get { return fillAmountValue; } set { fillAmountValue = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
    UIAtlas atlasValue;
    string spriteNameValue = "";

    public UIAtlas atlas { get { return atlasValue; } set { atlasValue = value; } }
    /// <summary>
    /// A null name stays null here; NGUI's sprite stores an empty string instead.
    /// </summary>
    public string spriteName { get { return spriteNameValue; } set { spriteNameValue = value; } }
}

public class UITexture : UIBasicSprite
{
    Texture mainTextureValue;

    public Texture mainTexture { get { return mainTextureValue; } set { mainTextureValue = value; } }
}

public class UILabel : UIWidget
{
    string textValue = "";
    int fontSizeValue = 16;
    UIFont bitmapFontValue;

    public string text { get { return textValue; } set { textValue = value ?? ""; } }
    public int fontSize { get { return fontSizeValue; } set { fontSizeValue = value; } }
    public UIFont bitmapFont { get { return bitmapFontValue; } set { bitmapFontValue = value; } }
}
