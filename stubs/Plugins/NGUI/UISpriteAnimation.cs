// Stand-in for NGUI's UISpriteAnimation: a frame-by-frame sprite animation, turned on and off through enabled.
// Nothing is drawn, so there are no frames to step through and Reset has nothing to rewind.
using UnityEngine;

[AddOn]
public class UISpriteAnimation : MonoBehaviour
{
    public void Reset() { }
}
