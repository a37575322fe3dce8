/*
 * Abstract component base; subclasses implement reversing an animation and delayed deactivation.
 */
using UnityEngine;

public abstract class CrossHandler : MonoBehaviour
{
    public abstract void ReverseAnimation();

    public abstract void DelayForDeactive();
}
