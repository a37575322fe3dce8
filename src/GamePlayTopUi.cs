/*
 * Drives the slot screen's top bar: a coin total tweened on coin events, a level number, and an XP
 * bar that fills gradually and wraps to the next level. Awake subscribes to the economy events
 * only in scene index 2 and sizes the bar at once from EconomyManager. IncreaseProgressSlider sets
 * a target fill and a step size, and Update moves the slider toward that target each frame,
 * recomputing when a level-up has filled the bar. The free-coin ad button depends on PlayerPrefs
 * keys: Set_Ad_Time resets the daily count once a stored 24-hour deadline passes, and a count of
 * four swaps the free-coin button for a buy button. The lobby and purchase buttons act only when
 * no spin or queued command is running.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System;

public class GamePlayTopUi : MonoBehaviour {
    /// <summary>
    /// The achieved to XPdiff_ Ratio_ label.
    /// </summary>
	public UILabel achievedToXPdiff_Ratio_Label;

    /// <summary>
    /// The total winned coins label.
    /// </summary>
	public UILabel TotalWinnedCoinsLabel;

    /// <summary>
    /// The level no label.
    /// </summary>
	public UILabel LevelNoLabel;

    /// <summary>
    /// The star progress bar slider.
    /// </summary>
	public UISlider StarProgressBarSlider;

    /// <summary>
    /// Slider value reached by the last Update step; Update keeps stepping while this is below
    /// sliderUpdatedValue.
    /// </summary>
    private float sliderPreviousValue;

    /// <summary>
    /// Target fill fraction, ComingStars / TotalStars, set by IncreaseProgressSlider.
    /// </summary>
    private float sliderUpdatedValue;

    /// <summary>
    /// Per-frame slider increment, either 0.01 or 0.001, chosen in IncreaseProgressSlider.
    /// </summary>
    private float Offset;

    /// <summary>
    /// XP into the current level from the last computation; Update passes it back in when the bar
    /// wraps.
    /// </summary>
    private double TotalComingStarValue;

    private double TotalStars;

    private double comingStarValue;

    private double totalStarValue;

    /// <summary>
    /// Level the bar was last computed for; Update compares it with EconomyManager.currentLevel to
    /// detect a level-up.
    /// </summary>
    public int CurrentLevel;

    private UILabelNumberTween UILabelNumberTweenRef;

    public static GamePlayTopUi instance;

    int DayDifference;
    DateTime TargetAdTime;
    DateTime InitialAdTime;
    DateTime LastAdTime;

    public GameObject buy_button;
    public GameObject buy_with_freecoin_button;

    public GameObject TopObjectCointainer;
    public GameObject LeftAnchorObj;
    public GameObject RightAnchorObj;

    public int Ads_Count;

    #region StartMethods

    public string GetFormattedNumber(long number)
    {
        // The N format with en-US adds group separators and two decimals, so 1234567 becomes
        // 1,234,567.00; the three RemoveAt calls strip the .00 and leave 1,234,567.
        var formatted = string.Format(new CultureInfo("en-US"), "{0:N}", number); 
        var list = new List<char>(formatted.ToCharArray());
        list.RemoveAt(list.Count - 1);
        list.RemoveAt(list.Count - 1);
        list.RemoveAt(list.Count - 1);
        return new string(list.ToArray());
    }
    public static void UpdateLabel(double coins)
    {
        // Writes the raw value straight to the label through the singleton, with no tween, so
        // Awake must have set instance first.
        instance.TotalWinnedCoinsLabel.text = coins.ToString();
    }

    void SetResolution()
    {
        float device_aspect = (float)Screen.width / (float)Screen.height;
        // Rounding to two places makes 1024x768 (1.333...) give 1.33, so only 4:3 screens get the
        // three anchors nudged down by a small relative offset.
        double roundedAspect = Math.Round(device_aspect, 2);
        if (roundedAspect == 1.33)
        {
            TopObjectCointainer.GetComponent<UIAnchor>().relativeOffset = new Vector2(0, -0.01f);
            LeftAnchorObj.GetComponent<UIAnchor>().relativeOffset = new Vector2(0, -0.01f);
            RightAnchorObj.GetComponent<UIAnchor>().relativeOffset = new Vector2(0, -0.01f);
        }
    }


    void Awake()
    {
        // Set first so the static UpdateLabel can reach this object.
        instance = this;
        // getting the component reference
        UILabelNumberTweenRef = TotalWinnedCoinsLabel.transform.GetComponent<UILabelNumberTween>();
        // Subscribes only in scene index 2, and OnDestroy unsubscribes under the same test, so the
        // handler lists stay balanced.
        if (Application.loadedLevel == 2)
        {
            EventManager.TotalCoinsEvent += TotalWinnedCoins;
            EventManager.ChangeXPEvent += IncreaseProgressSlider;
        }

        // xpForNextLevel is indexed by currentLevel - 1, so currentLevel must be at least 1.
        IncreaseProgressSlider(EconomyManager.totalXp, EconomyManager.data.xpForNextLevel[EconomyManager.currentLevel - 1]);
    }


    void Start() { 

        TotalWinnedCoinsLabel.text = EconomyManager.totalCoins.ToString();

        // An empty key means no deadline is stored yet, so the first 24-hour window starts now;
        // the time is saved as a culture-formatted string and parsed back in Set_Ad_Time.
        if (PlayerPrefs.GetString("TargetAdTime") == string.Empty)
        {
            TimeSpan adTimeReset = new TimeSpan(24, 00, 00);
            PlayerPrefs.SetString("TargetAdTime", DateTime.Now.Add(adTimeReset).ToString());

        }
        // Runs the reset check before Ads_Number is read, so an expired window brings the
        // free-coin button back.
        Set_Ad_Time();
        if (PlayerPrefs.GetInt("Ads_Number") >= 4)
        {
            buy_button.SetActive(true);
            buy_with_freecoin_button.SetActive(false);
        }
        else
        {
            buy_with_freecoin_button.SetActive(true);
            buy_button.SetActive(false);
        }
    }



    void TotalWinnedCoins(double totalCoins, float delay = 0.0f, long steps = 50)
    {
        // Tweens to EconomyManager.totalCoins rather than the totalCoins argument; delay and steps
        // come from whoever raises the event, e.g. 1.2 seconds and 50 steps after a jackpot
        // collect.
        UILabelNumberTweenRef.StartTweening(EconomyManager.totalCoins, steps, delay);
    }

    public void LobbyButton()
    {
        // Only when the command queue is empty and idle and the reels are not spinning, so
        // quitting cannot interrupt a spin or a queued command.
        if (CommandQueue.queue.Count <= 0 && !CommandQueue.isRunning && GameController.ControllerInstance.spinStates != SpinStatesTypes.Spinning)
        {
            GeneralPopUp.ShowPopUp("Warning", "Are you sure you want\n to quit to Lobby ?", "Yes", "No", delegate ()
            {
                GeneralPopUp.instance.SetActive(false);
                MachineLoading.Activate(true);

                
                // Pending commands are dropped before the scene load starts, and the standUp
                // request is sent afterwards.
                CommandQueue.queue.Clear();
                Application.LoadLevelAsync("Lobby");
                   
                Game.SlotGame.Server.API.Request("connector.entryHandler.standUp", new object[0]);
            }, delegate ()
            {

                GeneralPopUp.instance.SetActive(false);


            });
        }
    }

    void OnDestroy()
    {
        if (Application.loadedLevel == 2)
        {
            EventManager.TotalCoinsEvent -= TotalWinnedCoins;
            EventManager.ChangeXPEvent -= IncreaseProgressSlider;
        }
    }

    #endregion StartMethods

    #region UpdateMethods

    // Update is called once per frame
    void Update()
    {
        // Each frame adds Offset until the target is reached; the last step can pass the target by
        // up to one Offset.
        if (sliderPreviousValue < sliderUpdatedValue)
        {
            StarProgressBarSlider.value = StarProgressBarSlider.value + Offset;
            sliderPreviousValue = StarProgressBarSlider.value;
        }

        // A full bar together with a higher economy level means a level-up has finished filling,
        // so the bar restarts at 0 and is recomputed against the new level's threshold.
        if (StarProgressBarSlider.value > .999 && EconomyManager.currentLevel > CurrentLevel)
        {

            double nextLevelXp = EconomyManager.data.xpForNextLevel[EconomyManager.currentLevel - 1];
            StarProgressBarSlider.value = 0;
            sliderPreviousValue = 0;
            // Above level 1, IncreaseProgressSlider recomputes XP from EconomyManager.totalXp, so
            // this first argument only matters at level 1.
            IncreaseProgressSlider(TotalComingStarValue, nextLevelXp);
        }
    }


    public void IncreaseProgressSlider(double ComingStarsValue, double TotalStarsValue)
    {

        double ComingStars = 0;
        // This local hides the field of the same name, so the field is not changed here.
        double TotalStars = 0;
        CurrentLevel = EconomyManager.currentLevel;
        // At level 1 the raw totals are used; from level 2 on, both values are measured from the
        // previous level's threshold.
        if (EconomyManager.currentLevel == 1)
        {
            ComingStars = ComingStarsValue;
            TotalStars = TotalStarsValue;
            Debug.Log("ifcoming" + ComingStars + "total" + TotalStars);

        }
        else
        {
            // Example: thresholds 100 and 300, level 2, totalXp 150 and TotalStarsValue 300 give
            // ComingStars 50 and TotalStars 200, so the bar shows 25% and targets 0.25.
            ComingStars = EconomyManager.totalXp - EconomyManager.data.xpForNextLevel[EconomyManager.currentLevel - 2];
            // A negative value means XP is still below the previous threshold, so it is measured
            // from the one before; this reads index currentLevel - 3 and so needs currentLevel of
            // at least 3.
            if (ComingStars < 0)
            {
                ComingStars = EconomyManager.totalXp - EconomyManager.data.xpForNextLevel[EconomyManager.currentLevel - 3];
            }
            TotalStars = (float)TotalStarsValue - EconomyManager.data.xpForNextLevel[EconomyManager.currentLevel - 2];

            Debug.Log("total xp" + EconomyManager.totalXp + "elsecoming" + EconomyManager.data.xpForNextLevel[EconomyManager.currentLevel - 2] + "total" + EconomyManager.data.xpForNextLevel[EconomyManager.currentLevel - 2]);

        }

        // TotalStars must be nonzero, since dividing by zero gives an infinite or NaN double,
        // which the decimal cast rejects with an OverflowException.
        decimal percent = (decimal)(ComingStars / TotalStars) * 100;
        // The label keeps its old text when the rounded percentage is above 100.
        if (decimal.Round(percent, 2) <= 100)
        {
            achievedToXPdiff_Ratio_Label.text = decimal.Round(percent, 2) + "%";
        }

        sliderUpdatedValue = (float)(ComingStars / TotalStars);
        Debug.Log("sliderUpdatedValue" + sliderUpdatedValue);
        TotalComingStarValue = ComingStars;
        // Bar speed depends on the share still to fill. Example: 5 of 100 gives ratio 20, so the
        // slower 0.001 step.
        float ratio = (float)(TotalStars / ComingStars);
        if (ratio <= 10)
        {
            Offset = .01f;
            Debug.Log(("if" + ratio));

        }
        else
        {
            Offset = .001f;
            Debug.Log(("else" + ratio));
        }
        LevelNoLabel.text = EconomyManager.currentLevel.ToString();
    }
    public void OnFreeCoins_ButtonClicked()
    {
        NGUIDebug.Log("Ad_Number" + PlayerPrefs.GetInt("Ads_Number"));

        // An expired 24-hour window is reset first, so the count checked below is current.
        Set_Ad_Time();
        if (PlayerPrefs.GetString("TodayAdsDate") != string.Empty)
        {
            DateTime availableDate = Convert.ToDateTime(PlayerPrefs.GetString("TodayAdsDate"));
            // Whole days since TodayAdsDate, truncated, so 23 hours gives 0 and 25 hours gives 1.
            DayDifference = (int)DateTime.Now.Subtract(availableDate).TotalDays;
        }

        // An ad is offered only on a new day or with no recorded date, and only while fewer than
        // four are counted; this method itself does not increment Ads_Number.
        if (DayDifference != 0 || PlayerPrefs.GetString("TodayAdsDate") == string.Empty)
        {
            
            if (PlayerPrefs.GetInt("Ads_Number") < 4)
            {
           
                Ad_Manager.instance.showRewardedVideo();
            }
        } 
        // Saved so that Set_Ad_Time can copy it into TodayAdsDate when the window resets.
        LastAdTime = DateTime.Now;
        // Reaching the limit stamps today's date, which makes DayDifference 0 and blocks further
        // ads until a day passes or the window resets.
        if (PlayerPrefs.GetInt("Ads_Number") >= 4)
        {
            PlayerPrefs.SetString("TodayAdsDate", DateTime.Now.ToString());
            buy_button.SetActive(true);
            buy_with_freecoin_button.SetActive(false);
        }
    }
    public void Set_Ad_Button()
    {
        // Swaps buttons only at exactly four; unlike Start, it does nothing for higher counts and
        // never restores the free-coin button.
        if (PlayerPrefs.GetInt("Ads_Number") == 4)
        {
            buy_button.SetActive(true);
            buy_with_freecoin_button.SetActive(false);
        }
    }
    /// <summary>
    /// Once the current time passes TargetAdTime, the ad count goes back to 0, TodayAdsDate
    /// takes LastAdTime and a new 24-hour window starts.
    /// </summary>
    private void Set_Ad_Time()
    {
        TargetAdTime = Convert.ToDateTime(PlayerPrefs.GetString("TargetAdTime"));
        InitialAdTime = Convert.ToDateTime(DateTime.Now);

        // LastAdTime is DateTime.MinValue if there was no free-coin click in this instance, and
        // that value is what gets written to TodayAdsDate.
        if (InitialAdTime > TargetAdTime)
        {
            PlayerPrefs.SetInt("Ads_Number", 0);
            PlayerPrefs.SetString("TodayAdsDate", LastAdTime.ToString());
            PlayerPrefs.SetString("TargetAdTime", DateTime.Now.Add(new TimeSpan(24, 00, 00)).ToString());
        }

    }
    public void InAppPurchase()
    {
        GameStatesTypes gameState = GameController.ControllerInstance.GameStates;
        // Same idle conditions as LobbyButton, and also blocked during auto-spin and free spins.
        if (CommandQueue.queue.Count <= 0 && !CommandQueue.isRunning && GameController.ControllerInstance.spinStates != SpinStatesTypes.Spinning &&
            gameState != GameStatesTypes.AutoSpin && gameState != GameStatesTypes.FreeSpin)
        {
            PurchaseDialogBox.ActiveDialogBox(true);
        }

    }

    public void CollectiblesButton()
    {
        CollectibleDialogBox.Activate();
    }

    public void BoostButton()
    {
        BoostScreen.Active();
    }

    public void MusicButton()
    {
        Game.SlotGame.Server.PlayerLocalData.Music = !Game.SlotGame.Server.PlayerLocalData.Music;
    }

    public void SoundButton()
    {
        Game.SlotGame.Server.PlayerLocalData.Sfx = !Game.SlotGame.Server.PlayerLocalData.Sfx;
    }


    #endregion UpdateMethods
}
