using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// "New machine unlocked" dialog, queued by LevelHandler before the level-up dialog. It shows the
/// machine's lobby title and screen sprites (the names and atlases LoadingScreen uses); Continue
/// hides it and runs the callback once (the queued step's continuation).
/// </summary>
public class MachineUnlock : MonoBehaviour
{
    public UISprite machine_sprite;
    public UISprite machine_image;

    public UIAtlas SlotMachinesOne;
    public UIAtlas SlotMachinestwo;

    public UILabel MachineNameLabel;

    static GameObject MachineUnlock_go;
    static MachineUnlock instance;

    UITweener UITweenAlpha;
    Action callBack;
    bool isClicked = false;

    void Start()
    {
        // Activate reads these statics, so Start must have run before it is called.
        MachineUnlock_go = gameObject;
        UITweenAlpha = transform.GetComponent<UITweener>();
        instance = this;
        MachineUnlock_go.SetActive(false);
    }

    void OnEnable()
    {
        if (UITweenAlpha != null)
        {
            UITweenAlpha.PlayForward();
        }
    }

    public static void Activate(MachineType machine, Action callBack)
    {
        Audiomanager.Audio.PlaySfx(SFX.Congrats);
        MachineUnlock_go.SetActive(true);
        instance.callBack = callBack;
        instance.isClicked = false;
        instance.ShowMachine(machine);
    }

    void ShowMachine(MachineType machine)
    {
        machine_sprite.spriteName = ((int)machine) + "_Lobby_M_IMG_Title";
        // Machines below 9 are in the first atlas, 9 and above in the second.
        machine_image.atlas = (int)machine < 9 ? SlotMachinesOne : SlotMachinestwo;
        machine_image.spriteName = ((int)machine) + "_Lobby_M_IMG_Screen";
        MachineNameLabel.text = machine.ToString();
    }

    /// <summary>
    /// Button: closes the dialog.
    /// </summary>
    public void Continue()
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
        StartCoroutine(DelayDeactive());
    }

    /// <summary>
    /// Waits for the fade-out, hides the dialog, then runs the callback once.
    /// </summary>
    IEnumerator DelayDeactive()
    {
        yield return new WaitForSeconds(1.0f);
        gameObject.SetActive(false);
        if (callBack != null)
        {
            Action pendingCallBack = callBack;
            callBack = null;
            pendingCallBack();
        }
    }

    void OnDestroy()
    {
        MachineUnlock_go = null;
        instance = null;
    }
}
