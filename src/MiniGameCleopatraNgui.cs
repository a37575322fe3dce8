/*
 * Runs a two-level bonus round. The Pyramid level draws a multiplier of 1, 3 or 5 from a weighted
 * list, reveals the other two values on the unpicked items and then opens the Pharaoh level. Each
 * Pharaoh pick draws from the round table for that pick number, is scaled by the pyramid
 * multiplier and the bet, and is added to the total. A zero result ends the game, reveals the
 * unpicked items and opens the exit dialog, which applies the session multiplier.
 * MiniGamePlayState blocks clicks between the Invoke-delayed steps.
 */
#region Using Reference
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;
#endregion

public class MiniGameCleopatraNgui : MonoBehaviour {
    #region Private Variable Declaration
    private MiniGameLogic MiniGameLogicRef;
    /// <summary>
    /// Pharaoh picks so far; picks 1 to 13 draw from RoundOneList through RoundThirteenList.
    /// </summary>
    private int ClickedImgNo = 0;
    /// <summary>
    /// PyramidMultiplier is the Pyramid level result and scales every Pharaoh pick; CalculatedBonus
    /// holds the latest pick's scaled value.
    /// </summary>
    private long CalculatedBonus = 0, PyramidMultiplier = 0, WinningAmount = 0;
    /// <summary>
    /// Becomes "End" on the first zero pick. It blocks further Pharaoh clicks and stops
    /// SelectBonusForPharohLevel from applying effects.
    /// </summary>
    private string GameStatus;
    private MiniGamePlayStatesTypes MiniGamePlayState;
    private GameObject SelectedObject;
    #endregion

    #region Public Variable Declaration
    /// <summary>
    /// One item per round table, thirteen in all, indexed by RemainingValuesForPharaoh.
    /// </summary>
    public GameObject[] PharaohLevelItems;
    /// <summary>
    /// Three items, which RemainingValuesForPyramid matches against the picked one by name.
    /// </summary>
    public GameObject[] PyramidLevelItems;
    private List<GameObject> SelectedItems;
    public UILabel WinAmountLabel, WinAmountOnExitDialog;
    public GameObject GamePlayCamera, EntryDialogBox, ExitDialogBox, LevelOneObject, LevelTwoObject;
    #endregion
    private long BetValue;
    private List<KeyValueObject> RoundOneList, RoundTwoList, RoundThreeList, RoundFourList, RoundFiveList, RoundSixList, RoundSevenList, RoundEightList, RoundNineList,
   RoundTenList, RoundElevenList, RoundTwelveList, RoundThirteenList;

    #region Pyramid Probaility Declaration
    List<KeyValueObject> Pyramid_BonusProbList = new List<KeyValueObject>();
    /// <summary>
    /// PyramidBonus and PyramidProbability are parallel arrays: 1 goes with 0.65, 3 with 0.25 and 5
    /// with 0.10. AddInPyramidList pairs them into Pyramid_BonusProbList.
    /// </summary>
    int[] PyramidBonus = { 1, 3, 5 };
    float[] PyramidProbability = { 0.65f, 0.25f, 0.10f };
    #endregion

    private int MiniGameMultiplier;
    #region Unity Callback Methods
    /// <summary>
    /// Awake Method used for event
    /// </summary>
    void Awake() {
        EventManager.LoadMiniGameEvent += LoadData;
        EventManager.StartMiniGameEvent += ActiveGame;
        MiniGameLogicRef = new MiniGameLogic();
        // The handlers stay subscribed while the object is inactive, and ActiveGame re-activates
        // it.
        this.gameObject.SetActive(false);
    }
    void Start() {

    }

    void OnEnable() {
        SelectedItems = new List<GameObject>();
        MiniGamePlayState = MiniGamePlayStatesTypes.Start;
    }
    void OnDisable() {
        ResetValues();
    }

    #endregion
    /// <summary>
    /// Appends without clearing, so each LoadData call adds three more entries to
    /// Pyramid_BonusProbList.
    /// </summary>
    private void AddInPyramidList() {
        for (int i = 0; i < PyramidBonus.Length; i++) {
            Pyramid_BonusProbList.Add(new KeyValueObject(PyramidProbability[i], PyramidBonus[i]));
        }
    }

    #region  To Deactivate and reset Camera 
    /// <summary>
    /// Set the camera deactive for bonus game until bonus game not started
    /// </summary>
    public void DeactivateCamera() {
        EventManager.ResetValueOfMiniGame();
        ExitDialogBox.SetActive(false);
        // Reverses the Level One tween that ChangeAlphaForPyramidLevel played forward.
        LevelOneObject.GetComponent<UITweener>().PlayReverse();
        GamePlayCamera.SetActive(false);
        Invoke("DelayForDeactive", 1f);
        // Called before the delayed deactivation, because OnDisable runs ResetValues, which zeroes
        // WinningAmount.
        GameController.ControllerInstance.MiniGameOver(WinningAmount, 6f);
    }

    private void DelayForDeactive() {
        this.gameObject.SetActive(false);
        // Both levels are hidden so the next session starts from Level One, which ActiveGame
        // re-activates.
        LevelTwoObject.SetActive(false);
        LevelOneObject.SetActive(false);
    }
    #endregion

    #region Show ExitDialogBox
    private void ShowExitDialogBox() {
        Invoke("DelayForExitDialogBox", 2f);
    }
    private void DelayForExitDialogBox() {
        ExitDialogBox.SetActive(true);
        // The multiplier is applied once: a total of 300 with multiplier 2 shows and reports 600.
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
        WinAmountLabel.text = "Win : 0";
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
        Audiomanager.Audio.PlayMusic(Music.Bonus_bgm1);
        this.gameObject.SetActive(true);
        GamePlayCamera.SetActive(true);
        EntryDialogBox.SetActive(true);
        // Only Level One is shown at first; Level Two appears after the Pyramid pick.
        LevelOneObject.SetActive(true);
        // These are unboxing casts, so betObj must be a boxed long and multiplier a boxed int, or
        // InvalidCastException is thrown.
        BetValue = (long)betObj;
        MiniGameMultiplier = (int)multiplier;
    }

    #region Deactive Welcome DialogBox
    /// <summary>
    /// To Deactive bonus gmae on clicking press Enter
    /// </summary>
    public void DeactiveStartDialogBox() {
        EntryDialogBox.SetActive(false);
    }
    #endregion
    #region To Read The Text data from User file system and fill list for The Game
    /// <summary>
    /// To Readb The Data for Odds 11 and Load it
    /// </summary>
    void LoadData(object data) {
        string txtData = (string)data;
        // The pyramid list and the round tables are both built before MiniGameLoaded is raised.
        AddInPyramidList();
        Load_GameData(txtData);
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
        // Expects at least 26 non-empty lines with 13 tab-separated columns each: float rows 0–12
        // are paired with int rows 13–25. Column c becomes round c+1, and row r becomes that
        // round's entry r.
        string[] words = txtData.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        int i = 0, Count = 0;
        while (i < 13) {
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
    /// <summary>
    /// To Detect touch event on Pyramid Level
    /// </summary>
    /// <param name="go"></param>
    public void ClickOnPyramidLevelImg(GameObject go) {
        // Pyramid picks are allowed only while MiniGamePlayState is Start, and it stays Stop until
        // ChangeAlphaForPyramidLevel runs 3 seconds later.
        if (MiniGamePlayState == MiniGamePlayStatesTypes.Start) {
            Audiomanager.Audio.PlaySfx(SFX.Bonus_Select3);
            MiniGamePlayState = MiniGamePlayStatesTypes.Stop;
            SelectedObject = go;
            // A weighted draw from Pyramid_BonusProbList, kept for the rest of the session because
            // TotalValue multiplies every Pharaoh pick by it.
            PyramidMultiplier = MiniGameLogicRef.CalculateBonus(Pyramid_BonusProbList, new System.Random());
            EventManager.SelectItem(go, 1, PyramidMultiplier);
            // The other pyramid values are revealed after 1 second, and Level Two opens after 3
            // seconds.
            Invoke("RemainingValuesForPyramid", 1f);
            Invoke("ChangeAlphaForPyramidLevel", 3f);
        }
    }
    /// <summary>
    /// To Change the Scene when Pyramid Level Over
    /// </summary>
    private void ChangeAlphaForPyramidLevel() {
        LevelOneObject.GetComponent<UITweener>().PlayForward();
        LevelTwoObject.SetActive(true);
        MiniGamePlayState = MiniGamePlayStatesTypes.Start;
    }
    /// <summary>
    /// Called When CLick on Item In Pharaoh Level
    /// </summary>
    /// <param name="go"></param>
    public void ClickOnPharaohLevelImg(GameObject go) {
        // After a zero pick, GameStatus "End" keeps clicks blocked even though DelayAfterClick
        // sets the play state back to Start.
        if (GameStatus != "End" && MiniGamePlayState == MiniGamePlayStatesTypes.Start) {
            SelectedItems.Add(go);
            ClickedImgNo++;
            SelectedObject = go;
            MiniGamePlayState = MiniGamePlayStatesTypes.Stop;
            SelectBonusForPharohLevel(ClickedImgNo);
        }
    }
    private void SelectBonusForPharohLevel(int listNo) {
        switch (listNo) {
            case 1:
                CalculatedBonus = MiniGameLogicRef.CalculatePharaohBonus(RoundOneList, new System.Random());
                TotalValue();
                break;
            case 2:
                CalculatedBonus = MiniGameLogicRef.CalculatePharaohBonus(RoundTwoList, new System.Random());
                TotalValue();
                break;
            case 3:
                CalculatedBonus = MiniGameLogicRef.CalculatePharaohBonus(RoundThreeList, new System.Random());
                TotalValue();
                break;
            case 4:
                CalculatedBonus = MiniGameLogicRef.CalculatePharaohBonus(RoundFourList, new System.Random());
                TotalValue();
                break;
            case 5:
                CalculatedBonus = MiniGameLogicRef.CalculatePharaohBonus(RoundFiveList, new System.Random());
                TotalValue();
                break;
            case 6:
                CalculatedBonus = MiniGameLogicRef.CalculatePharaohBonus(RoundSixList, new System.Random());
                TotalValue();
                break;
            case 7:
                CalculatedBonus = MiniGameLogicRef.CalculatePharaohBonus(RoundSevenList, new System.Random());
                TotalValue();
                break;
            case 8:
                CalculatedBonus = MiniGameLogicRef.CalculatePharaohBonus(RoundEightList, new System.Random());
                TotalValue();
                break;
            case 9:
                CalculatedBonus = MiniGameLogicRef.CalculatePharaohBonus(RoundNineList, new System.Random());
                TotalValue();
                break;
            case 10:
                CalculatedBonus = MiniGameLogicRef.CalculatePharaohBonus(RoundTenList, new System.Random());
                TotalValue();
                break;
            case 11:
                CalculatedBonus = MiniGameLogicRef.CalculatePharaohBonus(RoundElevenList, new System.Random());
                TotalValue();
                break;
            case 12:
                CalculatedBonus = MiniGameLogicRef.CalculatePharaohBonus(RoundTwelveList, new System.Random());
                TotalValue();
                break;
            case 13:
                CalculatedBonus = MiniGameLogicRef.CalculatePharaohBonus(RoundThirteenList, new System.Random());
                TotalValue();
                break;
        }
        // During RemainingValuesForPharaoh, GameStatus is already "End". Reveals therefore compute
        // values without adding them to the total or ending the game again.
        if (GameStatus != "End") {
            EfffectOnItems();
        }
    }
    private void TotalValue() {
        // A PyramidMultiplier of 3, a drawn value of 2 and a bet of 50 give 300. A drawn 0 stays 0
        // and ends the game in EfffectOnItems.
        CalculatedBonus = PyramidMultiplier * CalculatedBonus * BetValue;
    }
    private void EfffectOnItems() {
        Audiomanager.Audio.PlaySfx(SFX.Bonus_Select3);
        Debug.Log("....CalculatedBonus....." + CalculatedBonus);
        EventManager.SelectItem(SelectedObject, 2, CalculatedBonus);
        Invoke("DelayAfterClick", 0.2f);
        // Added before the zero check, so the ending pick adds nothing to the total.
        WinningAmount += CalculatedBonus;
        WinAmountLabel.text = ("Win : " + WinningAmount.ToString());
        // A zero ends the game, and the leftovers are revealed after 1 second.
        if (CalculatedBonus == 0) {
            Audiomanager.Audio.PlaySfx(SFX.WrongBonus_Corrected);
            Invoke("RemainingValuesForPharaoh", 1f);
            GameStatus = "End";
        }
    }

    private void DelayAfterClick() {
        MiniGamePlayState = MiniGamePlayStatesTypes.Start;
    }
    /// <summary>
    /// To Show The Remaining Values
    /// </summary>
    private void RemainingValuesForPharaoh() {
        // Unpicked items take the tables that follow the picks made, in PharaohLevelItems order.
        // After 4 picks, the 9 unpicked items get rounds 5 to 13.
        int ClickedNoInt = ClickedImgNo + 1;
        for (int index = 0, i = ClickedNoInt; index < 13; index++) {
            if (!SelectedItems.Contains(PharaohLevelItems[index])) {
                SelectBonusForPharohLevel(i);
                // Each leftover is shown with the absolute value of its bonus.
                CalculatedBonus = System.Math.Abs(CalculatedBonus);
                PharaohLevelItems[index].GetComponent<FadeOutNguiTextImg>().ShowUnSelectedImg(CalculatedBonus);
                i++;
            }
        }
        ShowExitDialogBox();
        Audiomanager.Audio.StopMusic(Music.Bonus_bgm1);
    }
    /// <summary>
    /// To Remaining Values After Pyramid Level
    /// </summary>
    private void RemainingValuesForPyramid() {
        int[] CalculatedValues = new int[2];
        // Collects the two values that were not drawn, in array order; a draw of 3 gives {1, 5}.
        for (int i = 0, j = 0; i < 3; i++) {
            if (PyramidBonus[i] != PyramidMultiplier) {
                CalculatedValues[j++] = PyramidBonus[i];
            }
        }
        for (int index = 0, i = 0; index < 3; index++) {
            // Matched by name, so the three items need distinct names; the unpicked ones receive
            // the collected values in PyramidLevelItems order.
            if (PyramidLevelItems[index].name != SelectedObject.name) {
                PyramidLevelItems[index].GetComponent<Dull_Img_Text>().ShowUnselectedImg(CalculatedValues[i++]);
            }
        }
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
