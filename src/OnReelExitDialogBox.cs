using UnityEngine;

/// <summary>
/// Cash-win dialog of the Fairy on-reel bonus. FairyBonus2 has already credited the coins; the
/// dialog shows them, and its button hands play back through FairyBonus2.ReturnToGame, which runs
/// the bonus's queued callback and resumes free spins.
/// </summary>
public class OnReelExitDialogBox : MonoBehaviour
{
    public UILabel WinningAmountLabel;

    static GameObject OnReelExitDialogBox_go;
    static OnReelExitDialogBox instance;

    UITweener UITweenAlpha;
    bool isClicked = false;

    void Start()
    {
        // Activate reads these statics, so Start must have run before it is called.
        OnReelExitDialogBox_go = gameObject;
        UITweenAlpha = transform.GetComponent<UITweener>();
        instance = this;
        OnReelExitDialogBox_go.SetActive(false);
    }

    void OnEnable()
    {
        if (UITweenAlpha != null)
        {
            UITweenAlpha.PlayForward();
        }
    }

    public static void Activate(long coins)
    {
        Audiomanager.Audio.PlaySfx(SFX.FreeSpinBonusWin);
        instance.CancelInvoke("DelayInDeactivation");
        OnReelExitDialogBox_go.SetActive(true);
        instance.isClicked = false;
        instance.WinningAmountLabel.text = coins.ToString();
    }

    /// <summary>
    /// Button: closes the dialog and returns to the game once.
    /// </summary>
    public void ReturnToGame()
    {
        if (isClicked)
        {
            return;
        }
        isClicked = true;
        if (UITweenAlpha != null)
        {
            UITweenAlpha.PlayReverse();
        }
        FairyBonus2.ReturnToGame();
        // The 1.5 s delay lets the reversed fade finish before the object is disabled.
        Invoke("DelayInDeactivation", 1.5f);
    }

    void DelayInDeactivation()
    {
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        OnReelExitDialogBox_go = null;
        instance = null;
    }
}
