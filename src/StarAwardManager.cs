using UnityEngine;

/// <summary>
/// Shows the XP star flying to the XP bar: from an XP symbol that has just landed, or from the
/// spin button when the bet is charged (which earns XP too). Awake sets the static instance that
/// ShowStar reaches; with no instance in the scene there is no star to show.
/// </summary>
public class StarAwardManager : MonoBehaviour
{
    static StarAwardManager instance;

    public StarPathAnimator starPath;
    /// <summary>
    /// Where the star lands: the XP bar.
    /// </summary>
    public Transform xpBar;
    /// <summary>
    /// Where the star starts when the bet is charged.
    /// </summary>
    public Transform betChargePoint;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public static void ShowStar(Vector3 position, bool atBetCharge)
    {
        if (instance == null)
        {
            return;
        }
        instance.starPath.transform.position = atBetCharge ? instance.betChargePoint.position : position;
        instance.starPath.PlayAnimationEndPoint(instance.xpBar.position, false);
    }
}
