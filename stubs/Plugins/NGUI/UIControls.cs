// Stand-in for NGUI's controls (UIButton, UIEventTrigger, UIToggle, UIProgressBar, UISlider): a tap reaches an
// object as the messages OnPress(true), OnPress(false) and OnClick; buttons and triggers run their onClick calls,
// a toggle flips (or, in a radio group, turns on and the others of its group off); bars hold a value in 0..1.
using System.Collections.Generic;
using UnityEngine;

[AddOn]
public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (enabled) EventDelegate.Execute(onClick);
    }
}

[AddOn]
public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick() { EventDelegate.Execute(onClick); }
}

[AddOn]
public class UIToggle : MonoBehaviour
{
    /// <summary>Toggles with the same non-zero group are radio buttons: one of them is on.</summary>
    public int group;
    bool valueOn;

    public bool value
    {
        get { return valueOn; }
        set
        {
            valueOn = value;
            if (!value || group == 0) return;
            foreach (UIToggle other in FindObjectsOfType<UIToggle>())
                if (other != this && other.group == group) other.valueOn = false;
        }
    }

    void OnClick()
    {
        if (enabled) value = group != 0 || !valueOn;
    }
}

[AddOn]
public class UIProgressBar : MonoBehaviour
{
    float valueAmount;

    public float value { get { return valueAmount; } set { valueAmount = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar
{
}
