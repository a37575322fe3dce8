// Stand-in for NGUI's UIAtlas and UIFont: asset components kept on prefabs (a font is loaded with
// Resources.Load("ui/Fonts/..", typeof(UIFont))); the game only passes them around and reads their names.
using UnityEngine;

[AddOn]
public class UIAtlas : MonoBehaviour
{
}

[AddOn]
public class UIFont : MonoBehaviour
{
}
