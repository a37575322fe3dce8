// Stand-in for the EasyFontTextMesh add-on: a 3D text mesh component that holds its text, size and top and bottom
// gradient colours.
using UnityEngine;

[AddOn]
public class EasyFontTextMesh : MonoBehaviour
{
    string textValue = "";
    float sizeValue = 1f;
    Color fontColorTopValue = Color.white;
    Color fontColorBottomValue = Color.white;

    public string Text { get { return textValue; } set { textValue = value ?? ""; } }
    public float Size { get { return sizeValue; } set { sizeValue = value; } }
    public Color FontColorTop { get { return fontColorTopValue; } set { fontColorTopValue = value; } }
    public Color FontColorBottom { get { return fontColorBottomValue; } set { fontColorBottomValue = value; } }
}
