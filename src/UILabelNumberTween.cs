using UnityEngine;

/// <summary>
/// Counts the number shown by the UILabel on the same object up or down to a target: after the
/// delay it moves in equal steps, one step per frame, and ends exactly on the target. A new target
/// starts from the number on show. A delay of zero or less starts at once; fewer than one step
/// jumps straight to the target.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class UILabelNumberTween : MonoBehaviour
{
    UILabel label;

    double from;
    double to;
    long totalSteps;
    long stepsDone;
    float waitLeft;
    bool tweening = false;

    public void StartTweening(double target, long steps, float delay)
    {
        // Looked up here, since a tween can be asked for before this object has woken.
        label = GetComponent<UILabel>();
        double shown;
        from = double.TryParse(label.text, out shown) ? shown : target;
        to = target;
        totalSteps = steps;
        stepsDone = 0;
        waitLeft = delay;
        tweening = true;
        if (steps < 1)
        {
            Finish();
        }
    }

    void Update()
    {
        if (!tweening)
        {
            return;
        }
        if (waitLeft > 0)
        {
            waitLeft -= Time.deltaTime;
            return;
        }
        stepsDone++;
        if (stepsDone >= totalSteps)
        {
            Finish();
            return;
        }
        double value = from + (to - from) * stepsDone / totalSteps;
        label.text = System.Math.Round(value).ToString();
    }

    void Finish()
    {
        tweening = false;
        label.text = to.ToString();
    }
}
