// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenPosition, TweenScale): a tween moves its value from `from`
// to `to` over `duration` virtual seconds (after `delay`), forward or in reverse, applying it to its object each
// frame; it is enabled while it plays, and at the end it disables itself and runs its onFinished calls.
using System.Collections.Generic;
using UnityEngine;

[AddOn]
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float factor;
    int direction = 1;
    bool started;
    float startTime;

    /// <summary>Applies the value at the given point of the tween (0 = from, 1 = to).</summary>
    protected abstract void OnUpdate(float factor);

    void Update()
    {
        float now = ignoreTimeScale ? Time.unscaledTime : Time.time;
        if (!started)
        {
            started = true;
            startTime = now + delay;
        }
        if (now < startTime) return;
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        factor += duration > 0f ? direction * delta / duration : direction;
        if (factor > 0f && factor < 1f)
        {
            OnUpdate(factor);
            return;
        }
        factor = Mathf.Clamp01(factor);
        OnUpdate(factor);
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    public void PlayForward() { Play(1); }
    public void PlayReverse() { Play(-1); }

    void Play(int towards)
    {
        direction = towards;
        enabled = true;
    }

    /// <summary>Goes back to the start of the current direction (delay included) and shows that value.</summary>
    public void ResetToBeginning()
    {
        started = false;
        factor = direction < 0 ? 1f : 0f;
        OnUpdate(factor);
    }

    /// <summary>Plays forward from the start with a new duration (the static Begin helpers).</summary>
    protected void Restart(float newDuration)
    {
        duration = newDuration;
        direction = 1;
        ResetToBeginning();
        enabled = true;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    float alphaValue = 1f;

    /// <summary>The alpha of the widget or panel on this object (kept here when there is none).</summary>
    float value
    {
        get { UIRect rect = GetComponent<UIRect>(); return rect != null ? rect.alpha : alphaValue; }
        set { UIRect rect = GetComponent<UIRect>(); if (rect != null) rect.alpha = value; else alphaValue = value; }
    }

    protected override void OnUpdate(float factor) { value = Mathf.Lerp(from, to, factor); }

    /// <summary>Fades the object's alpha from its current value to the given one over the duration.</summary>
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
        tween.from = tween.value;
        tween.to = alpha;
        tween.Restart(duration);
        return tween;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}
