// Stand-in for NGUI's UIPanel: the container of widgets, holding its alpha (which TweenAlpha animates); Refresh
// has nothing to redraw.
using UnityEngine;

public class UIPanel : UIRect
{
    float alphaValue = 1f;

    public override float alpha { get { return alphaValue; } set { alphaValue = Mathf.Clamp01(value); } }

    public void Refresh() { }
}
