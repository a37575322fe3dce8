/*
 * Runs a pick-based bonus round. EventManager's load event fills thirteen per-round odds tables
 * from tab-separated text, and its start event activates the game with a bet and a multiplier.
 * Each rose click draws a result through MiniGameLogic from the table for that pick number and
 * spends a life. The reveal, the win label update and the re-enabling of clicks are then scheduled
 * with Invoke delays. When lives reach zero, the unpicked roses are revealed, the exit dialog
 * applies the multiplier, and DeactivateCamera reports the total to GameController.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Spine;
using System.Globalization;

public class FairyRoot : MonoBehaviour {

    /// <summary>
    /// To Create The instance of when required
    /// </summary>
    MiniGameLogic MiniGameLogicRef;

    #region Private Variable Declaration
    /// <summary>
    /// ClickedImgNo counts picks and selects which round table the next pick draws from. Life is
    /// the number of picks left and is set to 4 in OnEnable.
    /// </summary>
    private int ClickedImgNo = 0, Life;
    /// <summary>
    /// Calculated Bonus
    /// </summary>
    private float CalculatedBonus = 0, StartedAmount;
    /// <summary>
    /// Set to "End" when the last life is used. It blocks further clicks and makes TotalValue skip
    /// scheduling effects, and only ResetValues sets it back to "Start".
    /// </summary>
    private string GameStatus;
    /// <summary>
    /// Stop from a click until DelayAfterClick runs, so one pick's delayed callbacks cannot overlap
    /// the next pick.
    /// </summary>
    private MiniGamePlayStatesTypes MiniGamePlayState;
    private GameObject SelectedObject;
    #endregion

    #region Public Variable Declaration
    public GameObject[] RoseObjects;
    /// <summary>
    /// Roses already picked this session; RemainingValuesForFairy reveals every rose not in this
    /// list.
    /// </summary>
    private List<GameObject> SelectedItems;
    public UILabel WinAmountLabel, WinAmountOnExitDialog, LeftPicks;
    public GameObject GamePlayCamera, EntryDialogBox, ExitDialogBox;
    #endregion
    /// <summary>
    /// Running total, truncated to long as picks are added, and multiplied by MiniGameMultiplier
    /// once when the exit dialog opens.
    /// </summary>
    private long BetValue, WinningAmount = 0;
    /// <summary>
    /// Two entries from CalculateFairyBonus: [0] is multiplied by the bet, and [1] is checked for
    /// the codes 10, 11 and 12, which grant extra picks.
    /// </summary>
    private int[] CalculatedValue;
    public SkeletonAnimation animController;
    public StarPathAnimator StarPathAnimatorRef;

    /// <summary>
    /// One weighted table per pick number, each holding 13 float/int pairs built by Load_GameData.
    /// </summary>
    private List<KeyValueObject> RoundOneList, RoundTwoList, RoundThreeList, RoundFourList, RoundFiveList, RoundSixList, RoundSevenList, RoundEightList, RoundNineList,
        RoundTenList, RoundElevenList, RoundTwelveList, RoundThirteenList;
    private int MiniGameMultiplier;
    #region Unity Callback Methods
    /// <summary>
    /// Awake Method used for event
    /// </summary>
    void Awake() {
        // Subscribed in Awake so the handlers still receive events while the object is inactive;
        // ActiveGame re-activates it and OnDestroy unsubscribes.
        EventManager.LoadMiniGameEvent += LoadData;
        EventManager.StartMiniGameEvent += ActiveGame;
        // Created before the object is deactivated, because ResetValues, called from OnDisable,
        // uses it.
        MiniGameLogicRef = new MiniGameLogic();
        this.gameObject.SetActive(false);

    }

    void OnEnable() {
        SelectedItems = new List<GameObject>();
        MiniGamePlayState = MiniGamePlayStatesTypes.Start;
        // Every session starts with four picks; OnEnable runs each time ActiveGame re-activates
        // the object.
        Life = 4;
        StartedAmount = 0;
        LeftPicks.text = Life.ToString();
        WinAmountLabel.text = StartedAmount.ToString();
    }
    void OnDisable() {
        ResetValues();
    }

    #endregion
    #region  To Deactivate and reset Camera 
    /// <summary>
    /// Set the camera deactive for bonus game until bonus game not started
    /// </summary>
    public void DeactivateCamera() {
        EventManager.ResetValueOfMiniGame();
        ExitDialogBox.SetActive(false);
        GamePlayCamera.SetActive(false);
        // Deactivation is delayed by one second, and OnDisable zeroes WinningAmount through
        // ResetValues, so the MiniGameOver call below still receives the final total.
        Invoke("DelayForDeactive", 1f);
        GameController.ControllerInstance.MiniGameOver(WinningAmount, 6f);
    }

    private void DelayForDeactive() {
        this.gameObject.SetActive(false);
    }
    #endregion

    #region Show ExitDialogBox
    private void ShowExitDialogBox() {
        Audiomanager.Audio.StopMusic(Music.Pearl);
        // The exit dialog appears two seconds after the music stops.
        Invoke("DelayForExitDialogBox", 2f);
    }

    private void DelayForExitDialogBox() {
        animController.gameObject.SetActive(false);
        ExitDialogBox.SetActive(true);
        // The multiplier is applied once here: a total of 250 with multiplier 2 shows 500, and
        // DeactivateCamera later reports that multiplied value.
        WinningAmount *= MiniGameMultiplier;
        WinAmountOnExitDialog.text = WinningAmount.ToString();
    }
    #endregion
    #region To Reset PickingList
    /// <summary>
    /// Reset The Values
    /// </summary>
    private void ResetValues() {
        WinningAmount = 0;
        CalculatedBonus = 0;
        GameStatus = "Start";
        ClickedImgNo = 0;
        MiniGameLogicRef.ClearList();
    }
    #endregion
    /// <summary>
    /// To Active Game when bonus gets triggered
    /// </summary>
    /// <param name="betObj"></param>
    void ActiveGame(object betObj, object multiplier) {
        Audiomanager.Audio.PlayMusic(Music.Pearl);
        this.gameObject.SetActive(true);
        GamePlayCamera.SetActive(true);
        EntryDialogBox.SetActive(true);
        // These are unboxing casts, so betObj must be a boxed long and multiplier a boxed int; a
        // boxed int passed as betObj throws InvalidCastException.
        BetValue = (long)betObj;
        MiniGameMultiplier = (int)multiplier;
    }

    #region Deactive Welcome DialogBox
    /// <summary>
    /// To Deactive bonus gmae on clicking press Enter
    /// </summary>
    public void DeactiveStartDialogBox() {
        // The fairy is shown only once the entry dialog is dismissed, and DelayForExitDialogBox
        // hides it again.
        animController.gameObject.SetActive(true);
        EntryDialogBox.SetActive(false);
    }
    #endregion
    #region To Read The Text data from User file system and fill list for The Game
    /// <summary>
    /// To Readb The Data for Odds 11 and Load it
    /// </summary>
    void LoadData(object data) {
        string txtData = (string)data;
        Load_GameData(txtData);
        // Raised only after all thirteen tables are built, so a parse failure in Load_GameData
        // prevents it.
        EventManager.MiniGameLoaded();
    }
    /// <summary>
    /// To Load The Text Data and Deserialize It
    /// </summary>
    /// <param name="txtData"></param>
    public void Load_GameData(string txtData) {
        RoundOneList = new List<KeyValueObject>();
        RoundTwoList = new List<KeyValueObject>();
        RoundThreeList = new List<KeyValueObject>();
        RoundFourList = new List<KeyValueObject>();
        RoundFiveList = new List<KeyValueObject>();
        RoundSixList = new List<KeyValueObject>();
        RoundSevenList = new List<KeyValueObject>();
        RoundEightList = new List<KeyValueObject>();
        RoundNineList = new List<KeyValueObject>();
        RoundTenList = new List<KeyValueObject>();
        RoundElevenList = new List<KeyValueObject>();
        RoundTwelveList = new List<KeyValueObject>();
        RoundThirteenList = new List<KeyValueObject>();
        string[] words = txtData.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        // i and Count always advance together, so Count + 13 is the int row that matches float row
        // i.
        int i = 0, Count = 0;
        while (i < 13) {
            // The floats parse with the invariant culture, while the int parse uses the current
            // culture.
            RoundOneList.Add(new KeyValueObject(float.Parse(words[i].Split('\t')[0], CultureInfo.InvariantCulture), int.Parse(words[Count + 13].Split('\t')[0])));
            RoundTwoList.Add(new KeyValueObject(float.Parse(words[i].Split('\t')[1], CultureInfo.InvariantCulture), int.Parse(words[Count + 13].Split('\t')[1])));
            RoundThreeList.Add(new KeyValueObject(float.Parse(words[i].Split('\t')[2], CultureInfo.InvariantCulture), int.Parse(words[Count + 13].Split('\t')[2])));
            RoundFourList.Add(new KeyValueObject(float.Parse(words[i].Split('\t')[3], CultureInfo.InvariantCulture), int.Parse(words[Count + 13].Split('\t')[3])));
            RoundFiveList.Add(new KeyValueObject(float.Parse(words[i].Split('\t')[4], CultureInfo.InvariantCulture), int.Parse(words[Count + 13].Split('\t')[4])));
            RoundSixList.Add(new KeyValueObject(float.Parse(words[i].Split('\t')[5], CultureInfo.InvariantCulture), int.Parse(words[Count + 13].Split('\t')[5])));
            RoundSevenList.Add(new KeyValueObject(float.Parse(words[i].Split('\t')[6], CultureInfo.InvariantCulture), int.Parse(words[Count + 13].Split('\t')[6])));
            RoundEightList.Add(new KeyValueObject(float.Parse(words[i].Split('\t')[7], CultureInfo.InvariantCulture), int.Parse(words[Count + 13].Split('\t')[7])));
            RoundNineList.Add(new KeyValueObject(float.Parse(words[i].Split('\t')[8], CultureInfo.InvariantCulture), int.Parse(words[Count + 13].Split('\t')[8])));
            RoundTenList.Add(new KeyValueObject(float.Parse(words[i].Split('\t')[9], CultureInfo.InvariantCulture), int.Parse(words[Count + 13].Split('\t')[9])));
            RoundElevenList.Add(new KeyValueObject(float.Parse(words[i].Split('\t')[10], CultureInfo.InvariantCulture), int.Parse(words[Count + 13].Split('\t')[10])));
            RoundTwelveList.Add(new KeyValueObject(float.Parse(words[i].Split('\t')[11], CultureInfo.InvariantCulture), int.Parse(words[Count + 13].Split('\t')[11])));
            RoundThirteenList.Add(new KeyValueObject(float.Parse(words[i].Split('\t')[12], CultureInfo.InvariantCulture), int.Parse(words[Count + 13].Split('\t')[12])));
            i++;
            Count++;
        }
    }
    #endregion

    private void PlayFairyAnim(string animationName, bool isLoop) {
        animController.loop = isLoop;
        animController.AnimationName = animationName;
        // Only the one-shot fairy_dust animation gets a completion handler; AnimCompleted uses it
        // to return to the looping Normal animation.
        if (animationName == "fairy_dust")
            animController.state.Complete += AnimCompleted;
    }
    /// <summary>
    /// Detect CLicking On Rose Images
    /// </summary>
    /// <param name="go"></param>
    public void ClickOnRoseImg(GameObject go) {
        if (GameStatus != "End" && MiniGamePlayState == MiniGamePlayStatesTypes.Start) {
            Audiomanager.Audio.PlaySfx(SFX.Bonus_Select2);
            SelectedItems.Add(go);
            ClickedImgNo++;
            SelectedObject = go;
            // Clicks stay blocked until DelayAfterClick runs 3.5 seconds later: EfffectOnItems
            // runs at 2 seconds and adds its own 1.5-second delay.
            MiniGamePlayState = MiniGamePlayStatesTypes.Stop;
            PlayFairyAnim("fairy_dust", false);
            StartCoroutine(StarDustAnim(go));
            // Called with the incremented count, so the first click draws from RoundOneList and
            // the fourth from RoundFourList.
            SelectBonusForFairy(ClickedImgNo);
        }
    }

    IEnumerator StarDustAnim(GameObject RoseObj) {
        // Waits 1.2 seconds into fairy_dust, then sends the star path to the picked rose's parent
        // position.
        yield return new WaitForSeconds(1.2f);
        StarPathAnimatorRef.PlayAnimationEndPoint(RoseObj.transform.parent.position, false);
    }
    void AnimCompleted(Spine.AnimationState state, int trackIndex, int loopCount) {
        // Acts on the first completion only, and removes the handler so later fairy_dust plays do
        // not stack subscriptions.
        if (loopCount == 1) {
            animController.state.Complete -= AnimCompleted;
            animController.loop = false;
            animController.AnimationName = string.Empty;
            animController.Reset();
            PlayFairyAnim("Normal", true);
        }
    }

    /// <summary>
    /// Maps a pick number to its round table. Cases 14 and 15 give fixed wins of 5 and 6 times the
    /// bet and do not call TotalValue, so they leave Life unchanged.
    /// </summary>
    private void SelectBonusForFairy(int clickNo) {
        switch (clickNo) {
            case 1:
                CalculatedValue = MiniGameLogicRef.CalculateFairyBonus(RoundOneList, new System.Random());
                TotalValue();
                break;                                                        
            case 2:                                                           
                CalculatedValue = MiniGameLogicRef.CalculateFairyBonus(RoundTwoList, new System.Random());
                TotalValue();
                break;                                                        
            case 3:                                                           
                CalculatedValue = MiniGameLogicRef.CalculateFairyBonus(RoundThreeList, new System.Random());
                TotalValue();
                break;                                                        
            case 4:                                                           
                CalculatedValue = MiniGameLogicRef.CalculateFairyBonus(RoundFourList, new System.Random());
                TotalValue();
                break;                                                        
            case 5:                                                           
                CalculatedValue = MiniGameLogicRef.CalculateFairyBonus(RoundFiveList, new System.Random());
                TotalValue();
                break;                                                        
            case 6:                                                           
                CalculatedValue = MiniGameLogicRef.CalculateFairyBonus(RoundSixList, new System.Random());
                TotalValue();
                break;                                                        
            case 7:                                                           
                CalculatedValue = MiniGameLogicRef.CalculateFairyBonus(RoundSevenList, new System.Random());
                TotalValue();
                break;                                                        
            case 8:                                                           
                CalculatedValue = MiniGameLogicRef.CalculateFairyBonus(RoundEightList, new System.Random());
                TotalValue();
                break;                                                        
            case 9:                                                           
                CalculatedValue = MiniGameLogicRef.CalculateFairyBonus(RoundNineList, new System.Random());
                TotalValue();
                break;                                                        
            case 10:                                                          
                CalculatedValue = MiniGameLogicRef.CalculateFairyBonus(RoundTenList, new System.Random());
                TotalValue();
                break;                                                        
            case 11:                                                          
                CalculatedValue = MiniGameLogicRef.CalculateFairyBonus(RoundElevenList, new System.Random());
                TotalValue();
                break;                                                        
            case 12:                                                          
                CalculatedValue = MiniGameLogicRef.CalculateFairyBonus(RoundTwelveList, new System.Random());
                TotalValue();
                break;                                                        
            case 13:                                                          
                CalculatedValue = MiniGameLogicRef.CalculateFairyBonus(RoundThirteenList, new System.Random());
                TotalValue();
                break;                                                        
            case 14:
                CalculatedBonus = 5 * BetValue;
                break;
            case 15:
                CalculatedBonus = 6 * BetValue;
                break;
        }
    }
    private void TotalValue() {
        // With a bet of 50 and CalculatedValue {3, 0}, this gives 150 and takes Life from 4 to 3.
        // Codes 10, 11 and 12 in [1] replace the win with the marker 0.1, 0.2 or 0.3 and add 2, 3
        // or 4 lives, so {x, 11} takes Life from 4 to 3 to 6.
        CalculatedBonus = CalculatedValue[0] * BetValue;
        Life--;
        if (CalculatedValue[1] == 10) {
            Life += 2;
            CalculatedBonus = 0.1f;
        }
        else if (CalculatedValue[1] == 11) {
            Life += 3;
            CalculatedBonus = 0.2f;
        }
        else if (CalculatedValue[1] == 12) {
            Life += 4;
            CalculatedBonus = 0.3f;
        }
        // Skipped once GameStatus is "End". This is the case while RemainingValuesForFairy reuses
        // SelectBonusForFairy to reveal leftovers, so those draws schedule no effects.
        if (GameStatus != "End") {
            Invoke("EfffectOnItems", 2f);
            Invoke("ShowWinAmount", 3.5f);
        }
    }

    private void ShowWinAmount() {
        // Marker values from extra-pick draws are not added to the total. Any other bonus is added
        // and truncated, for example 250 + 150.0 gives 400.
        if ((CalculatedBonus == 0.1f) || (CalculatedBonus == 0.2f) || (CalculatedBonus == 0.3f)) {
            WinningAmount = WinningAmount;
        }
        else {
            WinningAmount = (long)(WinningAmount + CalculatedBonus);
        }
        WinAmountLabel.text = WinningAmount.ToString();
        // Shows the lives left after the pick, including any extra lives granted.
        LeftPicks.text = Life.ToString();
    }
    private void EfffectOnItems() {
        // Passes the picked rose and its bonus, which may be a marker value, to EventManager's
        // item-selected event.
        EventManager.SelectItem(SelectedObject, 2, CalculatedBonus);
        Invoke("DelayAfterClick", 1.5f);
        // Life already reflects TotalValue's update from two seconds earlier. At zero, the
        // leftovers are revealed two seconds later, and GameStatus stops further picks.
        if (Life == 0) {
            Invoke("RemainingValuesForFairy", 2f);
            GameStatus = "End";
        }
    }

    private void DelayAfterClick() {
        MiniGamePlayState = MiniGamePlayStatesTypes.Start;
    }
    /// <summary>
    /// Remaining Values For Fairy Image
    /// </summary>
    private void RemainingValuesForFairy() {
        // Unpicked roses take the round tables that follow the picks made, in RoseObjects order.
        // After 5 picks, the 10 leftover roses get rounds 6 to 15, the last two being the fixed 5x
        // and 6x bet values.
        int ClickedNoInt = ClickedImgNo + 1;
        for (int index = 0, i = ClickedNoInt; index < 15; index++) {
            if (!SelectedItems.Contains(RoseObjects[index])) {
                SelectBonusForFairy(i);
                // Each leftover is shown with the absolute value of its bonus.
                CalculatedBonus = Mathf.Abs(CalculatedBonus);
                RoseObjects[index].GetComponent<RoseEffect>().RemainingRewardsAnim(CalculatedBonus);
                i++;
            }
        }
        // The exit dialog follows two seconds after the reveals.
        ShowExitDialogBox();
    }

    #region OnDestroy Callback Methods
    /// <summary>
    /// OnDestroy Method used for remove event
    /// </summary>
    void OnDestroy() {
        // Matches the Awake subscriptions so later events do not reach the destroyed component.
        EventManager.LoadMiniGameEvent -= LoadData;
        EventManager.StartMiniGameEvent -= ActiveGame;
    }
    #endregion

}
