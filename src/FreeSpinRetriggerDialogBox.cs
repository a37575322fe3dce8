/*
 * Shows the free spin retrigger dialog with a spin count and waits for StartTheGame, which fades
 * the dialog out. After 1.5 seconds that tells GameController to set spinning to Idle and run
 * FreeSpinner. Activate saves an optional callback on the instance, and it is called once just
 * before the game resumes. Start must run before Activate, because it fills the static references.
 */
using UnityEngine;
using System.Collections;
using System;

using System.Collections.Generic;

using Game.SlotGame;

using Model.Machine;


public class FreeSpinRetriggerDialogBox : MonoBehaviour
{
    private static GameObject FreeSpinRetriggerDialogBox_go;
    public UILabel FreeSpinNoLabel;
    UITweener UITweenAlpha;
    static FreeSpinRetriggerDialogBox instance;
    Action callBack;
    void Start()
    {
        FreeSpinRetriggerDialogBox_go = gameObject;
        // Takes the first UITweener on this object, which both fades in and fades out.
        UITweenAlpha = transform.GetComponent<UITweener>();
        instance = FreeSpinRetriggerDialogBox_go.GetComponent<FreeSpinRetriggerDialogBox>();
        FreeSpinRetriggerDialogBox_go.SetActive(false);


    }

    void OnEnable()
    {
        // The first OnEnable comes before Start has cached the tweener, so the null check skips
        // the fade on that first enable.
        if (UITweenAlpha != null)
        {
            UITweenAlpha.PlayForward();
        }
    }

    IEnumerator GoOnSleep()
    {
        yield return new WaitForSeconds(5.0f);
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static void Activate(int freeSpinCount, Action callBack = null)
    {
        FreeSpinRetriggerDialogBox_go.SetActive(true);
		instance.callBack = callBack;
		instance.ShowLabel(freeSpinCount);
    }

    /// <summary>
    /// Starts the free spin game.
    /// </summary>
    public void StartTheGame()
    {
        UITweenAlpha.PlayReverse();
        Invoke("DelayInDeactivation", 1.5f);
    }

    void DelayInDeactivation()
    {
		// The callback is cleared after it is called, so a later StartTheGame without a new
		// Activate does not call it again.
		if(callBack != null)
		{
			callBack();
			callBack = null;
		}
        // The spin state is set to Idle before FreeSpinner runs.
        GameController.ControllerInstance.spinStates = SpinStatesTypes.Idle;
        GameController.ControllerInstance.FreeSpinner();
        gameObject.SetActive(false);
    }

    void ShowLabel(int FreespinCount)
    {
        FreeSpinNoLabel.text = FreespinCount.ToString();
    }

	
	void OnDestroy()
	{
		FreeSpinRetriggerDialogBox_go = null;
		instance = null;
	}
}
