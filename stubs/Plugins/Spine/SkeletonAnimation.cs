// Stand-in for spine-unity's SkeletonAnimation (2.x era): the component that plays a Spine skeleton's animations in
// virtual time while it is enabled. Setting AnimationName starts that animation on track 0 (looping if loop is
// set; empty clears the track); Reset starts over with a fresh state, dropping its Complete handlers.
using System;
using UnityEngine;

[AddOn]
public class SkeletonAnimation : MonoBehaviour
{
    public bool loop;
    /// <summary>The animation that plays from the start (and after Reset); setting AnimationName changes it.</summary>
    public string animationName = "";
    [NonSerialized] Spine.AnimationState stateValue = new Spine.AnimationState();
    [NonSerialized] Spine.Skeleton skeletonValue = new Spine.Skeleton();

    public Spine.AnimationState state { get { return stateValue; } }
    public Spine.Skeleton skeleton { get { return skeletonValue; } }

    public string AnimationName
    {
        get { return stateValue.Current(0); }
        set
        {
            if (value == AnimationName) return;
            animationName = value;
            if (string.IsNullOrEmpty(value)) stateValue.ClearTrack(0);
            else stateValue.SetAnimation(0, value, loop);
        }
    }

    void Awake()
    {
        if (stateValue.Current(0) == null && !string.IsNullOrEmpty(animationName)) stateValue.SetAnimation(0, animationName, loop);
    }

    void Update() { stateValue.Update(Time.deltaTime); }

    public void Reset()
    {
        stateValue = new Spine.AnimationState();
        skeletonValue = new Spine.Skeleton();
        if (!string.IsNullOrEmpty(animationName)) stateValue.SetAnimation(0, animationName, loop);
    }
}
