/*
 * A rate-the-app prompt kept as a single scene instance. Awake registers and hides it, and the
 * static Show reveals it only while the player has not rated the app. A button click hides it,
 * runs any pending callback once, then acts on the clicked button's name. Show needs Awake to have
 * run first, or instance is null.
 */
using System.Collections.Generic;
using System;
using UnityEngine.Analytics;
using Game.SlotGame.Server;
using static Constants;
using UnityEngine;

public class RateUsPopUp : MonoBehaviour
{
    #region Variables
    private static RateUsPopUp instance;

    private Action callBack;
    #endregion


    void Awake()
    {
        instance = this;
        instance.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        instance = null;
    }

    public static void Show()
    {
        if (!PlayerLocalData.IsAppRated)
        {
            instance.gameObject.SetActive(true);
        }

    }



    #region OnClick Event

    public void OnButtonClick(GameObject button)
    {
        instance.gameObject.SetActive(false);

        if (callBack != null)
        {
            callBack();
            callBack = null;
        }
        // The switch matches GameObject names, so a button renamed in the scene only hides the
        // popup.
        switch (button.name)
        {
            case "NeverBtn":
                PlayerLocalData.IsAppRated = true;
                Analytics.CustomEvent(CustomEvents.NeverBtnPressed.ToString(), new Dictionary<string, object> { { "Level", EconomyManager.currentLevel } });
                break;

            case "RateBtn":
                // Offline, a Rate click closes the popup without setting IsAppRated, so a later
                // Show opens it again.
                if (API.IsInternetAvailable(false))
                {
                    PlayerLocalData.IsAppRated = true;
                    Application.OpenURL("market://details?id=com.example.app");
                    Analytics.CustomEvent(CustomEvents.RateBtnPressed.ToString(), new Dictionary<string, object> { { "Level", EconomyManager.currentLevel } });
                }
                break;

            case "RemindBtn":
                PlayerPrefs.SetInt("RateApp", 4);
                GeneralPopUp.instance.SetActive(false);

                Analytics.CustomEvent(CustomEvents.LaterBtnPressed.ToString(), new Dictionary<string, object> { { "Level", EconomyManager.currentLevel } });
                Application.Quit();
                break;

        }
    }

    #endregion
}
