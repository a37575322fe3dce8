// Stand-in for NGUI's layout components (UIGrid, UIAnchor, UICenterOnChild, UICenterOnClick, SpringPanel): a grid lays
// its active children out in cells (at once with Reposition, or next frame with repositionNow); a centring view
// centres on its nearest child when it starts and remembers the child it is centred on, which a tap (UICenterOnClick)
// on a child sets; anchors and the spring panel hold their settings.
using UnityEngine;

[AddOn]
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>Cells per row; 0 puts every child in one column.</summary>
    public int maxPerLine;
    public bool repositionNow;

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    public void Reposition()
    {
        int perLine = maxPerLine > 0 ? maxPerLine : 1, index = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            child.localPosition = new Vector3(index % perLine * cellWidth, -(index / perLine) * cellHeight, child.localPosition.z);
            index++;
        }
    }
}

[AddOn]
public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    public Camera uiCamera;
    public Side side = Side.Center;
    public bool runOnlyOnce = true;
    public Vector2 relativeOffset;
}

[AddOn]
public class UICenterOnChild : MonoBehaviour
{
    GameObject centered;

    public GameObject centeredObject { get { return centered; } }

    /// <summary>On start the view centres on its active child nearest its centre (the first of equals).</summary>
    void Start()
    {
        Transform nearest = null;
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf && (nearest == null || child.localPosition.sqrMagnitude < nearest.localPosition.sqrMagnitude)) nearest = child;
        if (nearest != null) CenterOn(nearest);
    }

    internal void CenterOn(Transform target) { centered = target.gameObject; }
}

[AddOn]
public class UICenterOnClick : MonoBehaviour
{
    /// <summary>Centres the view that holds this object on it.</summary>
    public void OnClick()
    {
        UICenterOnChild center = GetComponentInParent<UICenterOnChild>();
        if (center != null) center.CenterOn(transform);
    }
}

[AddOn]
public class SpringPanel : MonoBehaviour
{
}
