using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Globalization;

public class MiniGameRichSprite : MonoBehaviour
{
	
	private GameObject SelectedItem;///< To Store Selected item.
    private string GameStatus;///< To Store Status of the game.
    private MiniGamePlayStatesTypes MiniGamePlayState;///< To Store Current State Of GamePlay.
    private MiniGameLogic MiniGameLogicRef;///< To Store MiniGameLogic Reference.
    public List<KeyValueObject> RoundOneList;///< To Store 1st Level Probabilities and Its Corrosponding Multipler.
    public List<KeyValueObject> RoundTwoList;///< To Store 2nd Level Probabilities and Its Corrosponding Multipler.
    public List<KeyValueObject> RoundThreeList;///< To Store 3rd Level Probabilities and Its Corrosponding Multipler.
    public List<KeyValueObject> RoundFourList;///< To Store 4th Level Probabilities and Its Corrosponding Multipler.
	private GameObject SelectedObject;
	private int[] RemainingValue;///< To Store Remaining Multiplier.
    public GameObject[] Level_One;///< To Store All Gameobject Of Level Rounds
    public GameObject[] Level_Two;
    public GameObject[] Level_Three;
    public GameObject[] Level_Four;
    public GameObject[] Level_Panel;
    public GameObject GamePlayCamera;///< To Assign Camera For MiniGame.
    public GameObject EntryDialogBox;///< Assign Entry Intro Of MiniGame.
    public GameObject OutroDialogBox;///< Assign Exit Outro Of MiniGame.
    public UILabel WinMultiplierOnExitDialog;///< Display MiniGame Win Multiplier On Outro Panel.
    public UILabel WinMultiplierOnGamePlay;///< Dispaly MiniGame win Multiplier on Top of MiniGame Game Play.
    public UISprite[] AnimalGlow;///< Store Glow Reference fot Active Level Effect.
    public UILabel FirstTopText;///< Dispaly First line on Displayboard.
    public UILabel SecondTopText;///< Dispaly Secnd line on Displayboard.
    private long BetAmount;///< To Store Latest Bet.
    private long TotalWinAmount;///< To Calculate Total Win Amount.
    private int WinningMultiplier;///< To Store Current Multiplier From Primary Selection.
    private int LevelCount;///< To Keep Track of Level of MiniGame.
    private int TotalWinMultiplier;///< Calculate Total MultiplayerR.
    private int MiniGameMultiplier;///< To Store Current Multipliers effect on Minigame.
    /// <summary>
    /// Each display array must hold the same values as the multipliers in its round table.
    /// StoreRemainingValues matches the won value here to find what the other options reveal.
    /// </summary>
    int[] RoundOne = new int[] { 1, 2, 3, 4, 5 };///< Temparory Array To Store Primary Multiplayer Values.
    int[] RoundTwo = new int[] { 2, 4, 6, 8, 0 };///< Temparory Array To Store Secondary Multiplayer Values.
    int[] RoundThree = new int[] { 6, 9, 12, 0, 0 };///< Temparory Array To Store Third Multiplayer Values.
    int[] RoundFour = new int[] { 10, 15, 0, 0, 0 };///< Temparory Array To Store Fourth Multiplayer Values.
    void Awake()
    {
        EventManager.LoadMiniGameEvent += LoadData;
        EventManager.StartMiniGameEvent += ActiveGame;
        MiniGameLogicRef = new MiniGameLogic();
        // Starts hidden. ActiveGame re-enables the object, which triggers OnEnable's state reset
        // for each new round.
        gameObject.SetActive(false);
    }
    void OnEnable()
    {
        // LevelCount starts at 0 because ClickOnAnimImg increments it before EffectAfterClick,
        // making the first pick level 1.
        LevelCount = 0;
        WinningMultiplier = 0;
        TotalWinMultiplier = 0;
        MiniGamePlayState = MiniGamePlayStatesTypes.Start;
        WinMultiplierOnExitDialog.text = string.Empty;
        WinMultiplierOnGamePlay.text = "0x";
        GameStatus = "Start";
        Level_Panel[0].SetActive(true);
        FirstTopText.text = "SPIRITUAL JOURNEY BEGINS!";
        SecondTopText.text = "Pick your animal spirit to win!";             
    }
    /// <summary>
    /// Load the received data and notify that MiniGame is loaded.
    /// </summary>
    private void LoadData(object data)
    {
        string txtData = (string)data;
        Load_GameData(txtData);
        EventManager.MiniGameLoaded();
    }
    /// <summary>
    /// Parse the String to Create List of Probabilities and Its Multiplier.
    /// </summary>
    public void Load_GameData(string txtData)
    {
        RoundOneList = new List<KeyValueObject>();
        RoundTwoList = new List<KeyValueObject>();
        RoundThreeList = new List<KeyValueObject>();
        RoundFourList = new List<KeyValueObject>();
        // first, separate by new line        
        string[] lines = txtData.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        int j = 0;
        int k = 5;
        // Row j (0..4) holds probabilities and row k (5..9) holds the matching multipliers. Tab
        // column 0..3 selects the round.
        for (int i = 0; i < 5; i++)
        {
                        
            RoundOneList.Add(new KeyValueObject(float.Parse(lines[j].Split('\t')[0], CultureInfo.InvariantCulture),int.Parse(lines[k].Split('\t')[0])));
            RoundTwoList.Add(new KeyValueObject(float.Parse(lines[j].Split('\t')[1], CultureInfo.InvariantCulture),int.Parse(lines[k].Split('\t')[1])));
            RoundThreeList.Add(new KeyValueObject(float.Parse(lines[j].Split('\t')[2], CultureInfo.InvariantCulture),int.Parse(lines[k].Split('\t')[2])));
            RoundFourList.Add(new KeyValueObject(float.Parse(lines[j].Split('\t')[3], CultureInfo.InvariantCulture),int.Parse(lines[k].Split('\t')[3])));
            j++;
            k++;
        }
    }
    /// <summary>
    /// Deactive the Camea which dispaly MiniGame Information.
    /// </summary>
    public void DeactivatCamera()
    {
        GamePlayCamera.SetActive(false);
        OutroDialogBox.SetActive(false);
        // Indexes with LevelCount-1, so this requires at least one pick in the round.
        Level_Panel[LevelCount - 1].GetComponent<TweenAlpha>().PlayReverse();
        for (int i = 0; i < AnimalGlow.Length; i++)
        {
            AnimalGlow[i].color = new Color32(248, 0, 0, 255);
        }
        AnimalGlow[0].color = new Color32(116, 255, 3, 255);
        EventManager.ResetValueOfMiniGame();
        // The delay lets the panel's reverse alpha tween play before the panel and the game are
        // deactivated.
        Invoke("DelayForDeactive", 1.2f);
        GameController.ControllerInstance.MiniGameOver(TotalWinAmount, 6f);
    }
    /// <summary>
    /// Hide the current level panel and deactivate the MiniGame.
    /// </summary>
    private void DelayForDeactive()
    {
        Level_Panel[LevelCount - 1].SetActive(false);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Active the Scaling effect on level one.
    /// </summary>
    public void ScaleUpLevelOne()
    {
        EntryDialogBox.SetActive(false);
        for (int i = 0; i < Level_One.Length; i++)
        {
            Level_One[i].GetComponent<SpiritsImgs>().ScaleUpImg();
        }
        MiniGamePlayState = MiniGamePlayStatesTypes.Start;
        FirstTopText.text = "SPIRITUAL JOURNEY BEGINS !";
        SecondTopText.text = "Pick your animal spirit to win!";
    }
    /// <summary>
    /// Active the scaling effect on level two.
    /// </summary>
    public void ScaleUpLevelTwo()
    {
        for (int i = 0; i < Level_Two.Length; i++)
        {
            Level_Two[i].GetComponent<SpiritsImgs>().ScaleUpImg();
           
        }
        MiniGamePlayState = MiniGamePlayStatesTypes.Start;
        AnimalGlow[1].color = new Color32(116, 255, 3, 255);
        FirstTopText.text = "VERY GOOD!";
        SecondTopText.text = "Pick your animal spirit to win!";
    }
    /// <summary>
    /// Active the scaling effect on level three.
    /// </summary>
    public void ScaleUpLevelThree()
    {
        for (int i = 0; i < Level_Three.Length; i++)
        {
            Level_Three[i].GetComponent<SpiritsImgs>().ScaleUpImg();
      
        }
        MiniGamePlayState = MiniGamePlayStatesTypes.Start;
        AnimalGlow[2].color = new Color32(116, 255, 3, 255);
        FirstTopText.text = "ROAD TO ENLIGHTENMENT !";
        SecondTopText.text = "Pick Again";
    }
    /// <summary>
    /// Active the scaling effect on level Four.
    /// </summary>
    public void ScaleUpLevelFour()
    {
        for (int i = 0; i < Level_Four.Length; i++)
        {
            Level_Four[i].GetComponent<SpiritsImgs>().ScaleUpImg();
           
        }
        MiniGamePlayState = MiniGamePlayStatesTypes.Start;
        AnimalGlow[3].color = new Color32(116, 255, 3, 255);
        FirstTopText.text = "SPIRITUAL JOURNEY ALMOST OVER !";
        SecondTopText.text = "Pick your last animal spirit!";
    }
    /// <summary>
    /// Pick the Item Clicked on MiniGame And Proceed Next.
    /// </summary>
    /// <param name="go"></param>
    public void ClickOnAnimImg(GameObject go)
    {
        // Clicks are ignored once the round has ended or while a pick is still animating. State
        // returns to Start only in a ScaleUpLevel method.
        if (GameStatus != "End")
            if (MiniGamePlayState == MiniGamePlayStatesTypes.Start)
            {
                SelectedItem = go;
                // Blocking further picks here prevents a second click from advancing LevelCount
                // twice before the level change.
                MiniGamePlayState = MiniGamePlayStatesTypes.Stop;
                LevelCount += 1;
                EffectAfterClick();
            }     
    }
    /// <summary>
    /// Active the MiniGame Entry Dialog Cameras and Board.
    /// </summary>
    /// <param name="multiplier"></param>
    private void ActiveGame(object betObj, object multiplier)
    {
        Audiomanager.Audio.PlayMusic(Music.Bonus_bgm1);
        BetAmount = (long)betObj;
        MiniGameMultiplier = (int)multiplier;
        gameObject.SetActive(true);
        GamePlayCamera.SetActive(true);
        EntryDialogBox.SetActive(true);
    }
    /// <summary>
    /// Based on Mutliplier Store the Remaining Multiplayer.
    /// </summary>
    private void EffectAfterClick()
    {
        switch (LevelCount)
        {
            case 1:
                // A new unseeded Random is created for each pick. The 0 check below relies on the
                // tables containing a zero multiplier.
                WinningMultiplier = MiniGameLogicRef.CalculateBonus(RoundOneList, new System.Random());

                if (WinningMultiplier == 0)
                {
                    Audiomanager.Audio.PlaySfx(SFX.WrongBonus_Corrected);
                    EventManager.SelectItem(SelectedItem, LevelCount, WinningMultiplier);
                    // Setting End here, before the delayed GameEnd, blocks further clicks during
                    // the fail animation.
                    GameStatus = "End";
                    Invoke("GameEnd", 7f);
                }
                else
                {
                    Audiomanager.Audio.PlaySfx(SFX.Bonus_Select3);
                    EventManager.SelectItem(SelectedItem, LevelCount, WinningMultiplier);
                    Invoke("LevelFinish", 8f);
                }
                // Must run after WinningMultiplier is set, because the won value is excluded from
                // the revealed values.
                StoreRemainingValues(RoundOne);
                ShowRemainingValues(Level_One);
                break;
            case 2:
                WinningMultiplier = MiniGameLogicRef.CalculateBonus(RoundTwoList, new System.Random());
                if (WinningMultiplier == 0)
                {
                    Audiomanager.Audio.PlaySfx(SFX.WrongBonus_Corrected);
                    EventManager.SelectItem(SelectedItem, LevelCount, WinningMultiplier);
                    GameStatus = "End";
                    Invoke("GameEnd", 7f);
                }
                else
                {
                    Audiomanager.Audio.PlaySfx(SFX.Bonus_Select3);
                    EventManager.SelectItem(SelectedItem, LevelCount, WinningMultiplier);
                    Invoke("LevelFinish", 8f);
                }
                StoreRemainingValues(RoundTwo);
                ShowRemainingValues(Level_Two);
                break;
            case 3:
                WinningMultiplier = MiniGameLogicRef.CalculateBonus(RoundThreeList, new System.Random());
                if (WinningMultiplier == 0)
                {
                    Audiomanager.Audio.PlaySfx(SFX.WrongBonus_Corrected);
                    EventManager.SelectItem(SelectedItem, LevelCount, WinningMultiplier);
                    GameStatus = "End";
                    Invoke("GameEnd", 7f);
                }
                else
                {
                    Audiomanager.Audio.PlaySfx(SFX.Bonus_Select3);
                    EventManager.SelectItem(SelectedItem, LevelCount, WinningMultiplier);
                    Invoke("LevelFinish", 8f);
                }
                StoreRemainingValues(RoundThree);
                ShowRemainingValues(Level_Three);
                break;
            case 4:
                WinningMultiplier = MiniGameLogicRef.CalculateBonus(RoundFourList, new System.Random());
                if (WinningMultiplier == 0)
                {
                    Audiomanager.Audio.PlaySfx(SFX.WrongBonus_Corrected);
                    EventManager.SelectItem(SelectedItem, LevelCount, WinningMultiplier);
                }
                else
                {
                    Audiomanager.Audio.PlaySfx(SFX.Bonus_Select3);
                    EventManager.SelectItem(SelectedItem, LevelCount, WinningMultiplier);
                }
                // Level four always ends the round, whether the pick is zero or not.
                GameStatus = "End";
                Invoke("GameEnd", 7f);
                StoreRemainingValues(RoundFour);
                ShowRemainingValues(Level_Four);
                break;
        }
        // Adds the pick to the total after the selection animation. GameEnd, 7s in, therefore
        // includes the final pick.
        Invoke("ShowWinAmount",3.5f);
    }
    /// <summary>
    /// Add Winning Multiplier to the Total Multiplier and display it.
    /// </summary>
    void ShowWinAmount()
    {
        TotalWinMultiplier += WinningMultiplier;
        WinMultiplierOnGamePlay.text = TotalWinMultiplier + "x";
    }
    /// <summary>
    ///  Remove First Wining Value from the Round-ARray and Stoe the Remaining-value.
    /// </summary>
    /// <param name="RoundArrayValue"></param>
    private void StoreRemainingValues(int[] RoundArrayValue)
    {
        bool skippedWin = false;
        // Holds four slots for the five options minus the one won. A zero multiplier fills an
        // unused slot, so Collect shows.
        RemainingValue = new int[4];
        int j = 0;
        for (int i = 0; i < RoundArrayValue.Length; i++)
        {
            // Only the first match is skipped, so duplicate values such as the two zeros in
            // RoundThree still appear among the others.
            if ((RoundArrayValue[i] == WinningMultiplier) && !skippedWin)
            {
                skippedWin = true;
            }
            else
            {
                RemainingValue[j] = (RoundArrayValue[i]);
                j += 1;
            }
        }
    }
    /// <summary>
    /// Display Remaining Value On Unselected MiniGame Items.
    /// </summary>
    private void ShowRemainingValues(GameObject[] LevelObjects)
    {
        int i = 0;
        int j = 0;
        for (i = 0; i < LevelObjects.Length; i++)
        {
            // Compares object identity and consumes RemainingValue in order, once for each
            // unselected item.
            if (LevelObjects[i] != SelectedItem)
            {
                LevelObjects[i].GetComponent<SpiritsImgs>().ShowRemainingAmount(RemainingValue[j]);
                j += 1;
            }
        }
    }
    /// <summary>
    /// Active Exit Board on Game End..
    /// </summary>
    private void GameEnd()
    {
        Audiomanager.Audio.StopMusic(Music.Bonus_bgm1);
        OutroDialogBox.SetActive(true);
        // For example, a bet of 100 with a total of 7x and a bonus factor of 2 pays 1400.
        TotalWinAmount = (BetAmount * TotalWinMultiplier) * MiniGameMultiplier;
        WinMultiplierOnExitDialog.text = TotalWinAmount.ToString();
    }
    /// <summary>
    /// Change Levels.
    /// </summary>
    private void LevelFinish()
    {
        // There is no case for level 4, because that level always ends through GameEnd.
        if (LevelCount == 1)
        {
            StartCoroutine(ResetLevels(Level_One,Level_Panel[0]));
            Level_Panel[1].SetActive(true);
            Level_Panel[1].GetComponent<TweenAlpha>().PlayForward();
            Invoke("ScaleUpLevelTwo", 1f);
        }
        else if (LevelCount == 2)
        {
            StartCoroutine(ResetLevels(Level_Two,Level_Panel[1]));
            Level_Panel[2].SetActive(true);
            Level_Panel[2].GetComponent<TweenAlpha>().PlayForward();
            Invoke("ScaleUpLevelThree", 1f);
        }
        else if (LevelCount == 3)
        {
            StartCoroutine(ResetLevels(Level_Three,Level_Panel[2]));
            Level_Panel[3].SetActive(true);
            Level_Panel[3].GetComponent<TweenAlpha>().PlayForward();
            Invoke("ScaleUpLevelFour", 1f);
        }
    }
    /// <summary>
    /// For Delay Purpose.
    /// </summary>
    /// <param name="LevelArray"></param>
    /// <param name="LevelPanel"></param>
    /// <returns></returns>
    IEnumerator ResetLevels(GameObject[] LevelArray, GameObject LevelPanel)
    {
        // Waits for the level-change tween to begin before resetting the old level's items and
        // fading out its panel.
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < LevelArray.Length; i++)
        {
            LevelArray[i].GetComponent<SpiritsImgs>().ResetValues();
        }
        if (LevelPanel.GetComponent<TweenAlpha>() != null)
        {
            LevelPanel.GetComponent<TweenAlpha>().PlayReverse();
        }
        yield return new WaitForSeconds(1f);
    }
    void OnDestroy()
    {
        EventManager.LoadMiniGameEvent -= LoadData;
        EventManager.StartMiniGameEvent -= ActiveGame;
    }
}
