using UnityEngine;
using System;

/// <summary>
/// Free-spin mode dialog, queued when free spins begin. A count of -1 means the machine lets the
/// player choose the mode (Atlantis: choices 1 to 3 trade spins against multiplier), so the choice
/// buttons are shown. Otherwise the won spins are shown with a continue button; a multiplier of -1
/// means none was won, so the machine's default mode (choice -1) is taken, while a multiplier won
/// in a pick game (Unicorn) is already set and is kept (choice 0, which no controller changes).
/// Either way GameController.ControllerInstance.ChooseFreeSpinMode(choice) starts the free spins,
/// then the callback (the queued step's continuation) runs once.
/// </summary>
public class ChooseAnimalDialogBox : MonoBehaviour
{
    public UILabel FreeSpinCountLabel;
    public UILabel MultiplierLabel;
    /// <summary>
    /// Parent of the multiplier label, hidden when no multiplier was won.
    /// </summary>
    public GameObject MultiplierObject;
    /// <summary>
    /// Shown with the won spins; its button calls Continue.
    /// </summary>
    public GameObject ContinueButton;
    /// <summary>
    /// Mode buttons in choice order: the button at index i chooses mode i + 1 through OnChoiceClick.
    /// </summary>
    public GameObject[] ChoiceButtons;

    const int DefaultChoice = -1;
    const int KeepWonValuesChoice = 0;

    static GameObject ChooseAnimalDialogBox_go;
    static ChooseAnimalDialogBox instance;

    UITweener UITweenAlpha;
    Action callBack;
    int multiplier;
    bool isClicked = false;

    void Start()
    {
        // Activate reads these statics, so Start must have run before it is called.
        ChooseAnimalDialogBox_go = gameObject;
        UITweenAlpha = transform.GetComponent<UITweener>();
        instance = this;
        ChooseAnimalDialogBox_go.SetActive(false);
    }

    void OnEnable()
    {
        if (UITweenAlpha != null)
        {
            UITweenAlpha.PlayForward();
        }
    }

    public static void Activate(int freeSpinCount, int multiplier, Action callBack)
    {
        Audiomanager.Audio.PlaySfx(SFX.FreeSpinBonusWin);
        instance.CancelInvoke("DelayInDeactivation");
        ChooseAnimalDialogBox_go.SetActive(true);
        instance.callBack = callBack;
        instance.multiplier = multiplier;
        instance.isClicked = false;
        instance.ShowChoices(freeSpinCount == -1);
        if (freeSpinCount != -1)
        {
            instance.FreeSpinCountLabel.text = freeSpinCount.ToString();
        }
        instance.MultiplierObject.SetActive(multiplier != -1);
        if (multiplier != -1)
        {
            instance.MultiplierLabel.text = "X " + multiplier;
        }
    }

    void ShowChoices(bool choose)
    {
        for (int index = 0; index < ChoiceButtons.Length; ++index)
        {
            ChoiceButtons[index].SetActive(choose);
        }
        FreeSpinCountLabel.gameObject.SetActive(!choose);
        ContinueButton.SetActive(!choose);
    }

    /// <summary>
    /// Mode button (NGUI passes the clicked button): chooses mode index + 1.
    /// </summary>
    public void OnChoiceClick(GameObject button)
    {
        int index = Array.IndexOf(ChoiceButtons, button);
        if (index >= 0)
        {
            Choose(index + 1);
        }
    }

    /// <summary>
    /// Continue button for the won spins.
    /// </summary>
    public void Continue()
    {
        Choose(multiplier == -1 ? DefaultChoice : KeepWonValuesChoice);
    }

    void Choose(int choice)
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
        // The 1.5 s delay lets the fade finish before the object is hidden.
        Invoke("DelayInDeactivation", 1.5f);
        GameController.ControllerInstance.ChooseFreeSpinMode(choice);
        if (callBack != null)
        {
            Action pendingCallBack = callBack;
            callBack = null;
            pendingCallBack();
        }
    }

    void DelayInDeactivation()
    {
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        ChooseAnimalDialogBox_go = null;
        instance = null;
    }
}
