/*
 * Gives static access to a single free-spin outro dialog. Start stores the GameObject and its
 * component in static fields and hides the dialog, so Activate can be called only after Start has
 * run. Activate shows the spin count and the winnings, ReturnToGame fades the dialog out, and
 * OnDestroy clears the statics.
 */
using UnityEngine;

public class UpdatedFreeSpinOutroDialogBox : MonoBehaviour {
	
	static GameObject FreeSpinOutroDialogBox_go;
	public UILabel FreeSpinNoLabel;
	public UILabel WinningAmountLabel;
	UITweener UITweenAlpha;
	
	static UpdatedFreeSpinOutroDialogBox instance;
	
	// Use this for initialization
	void Start ()
	{
		FreeSpinOutroDialogBox_go = gameObject;
		UITweenAlpha = transform.GetComponent<UITweener>();
		instance = FreeSpinOutroDialogBox_go.GetComponent<UpdatedFreeSpinOutroDialogBox>();
		FreeSpinOutroDialogBox_go.SetActive(false);
	}

    private void OnEnable()
    {
        if (UITweenAlpha != null)
        {
            // On the first enable UITweenAlpha is still null, since Start runs after OnEnable, so
            // no fade plays then.
            UITweenAlpha.PlayForward();
        }
    }

    public static void Activate(long coins, int freeSpinCount, System.Action callBack = null)
    {
        FreeSpinOutroDialogBox_go.SetActive(true);
        instance.ShowLabel(coins,freeSpinCount);

        // The callback runs right after the dialog is shown, not when it closes.
        if (callBack != null)
            callBack();
    }

    public static void Activate(long coins, int freeSpinCount,int multiplier, System.Action callBack = null)
    {
        FreeSpinOutroDialogBox_go.SetActive(true);
        instance.ShowLabel(coins, freeSpinCount,multiplier);

        if (callBack != null)
            callBack();
    }

    public void ReturnToGame()
    {
        UITweenAlpha.PlayReverse();
        

        GameController.ControllerInstance.FreeSpinsReturnToGame();
        // Deactivation waits 1.5 s, after the reverse fade has started.
        Invoke("DelayInDeactivation", 1.5f);
    }

    private void DelayInDeactivation()
    {
        gameObject.SetActive(false);
    }

	void ShowLabel(long coins ,int FreespinCount)
	{
		FreeSpinNoLabel.text = FreespinCount.ToString();
		WinningAmountLabel.text = coins.ToString();
	}

    void ShowLabel(long coins, int FreespinCount,int multiplier)
    {
        FreeSpinNoLabel.text = FreespinCount.ToString();
        long CoinsWithMultiplier = coins * multiplier;
        // With 200 coins and multiplier 3 the label reads "200 X 3 = 600".
        WinningAmountLabel.text = coins +" X "+ multiplier + " = " + CoinsWithMultiplier;
    }

    void OnDestroy()
    {
        FreeSpinOutroDialogBox_go = null;
        instance = null;
    }
}
