/*
 * Runs a pick round in which each pick pays the next amount from a list drawn at start, until a 0
 * amount ends it. Load_GameData parses a 13-row table, and ActiveGame draws a bonus total through
 * MiniGameLogic, which BreakIntoSubValues splits into per-pick amounts followed by a 0. After the
 * 0 pick, unpicked items show fixed amounts and the exit dialog applies the multiplier. Awake
 * subscribes and only OnDestroy unsubscribes, so the handlers stay live while the object is
 * inactive, and the start event can reactivate it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class AtlantisRoot : MonoBehaviour {
	
	private MiniGameLogic MiniGameLogicRef;
	public List<KeyValueObject> RoundOneList;
	private int SelectStep;
	public GameObject GamePlayCamera;
	public GameObject EntryDialogBox;
	public GameObject ExitDialogBox;
	private long BetValue;
	private long TotalWin;
	private int ClickCount;
	private string GameStatus;
	private MiniGamePlayStatesTypes MiniGamePlayState;

	public UILabel WinAmountLabel;
	public UILabel WinAmountOnExitDialog;
	
	public EffectOnOceanItem[] AllOceanItems;
	/// <summary>
	/// Amounts are in click order, not per item: whichever item is clicked nth gets entry n. The
	/// entries sum to SelectStep and a final 0 ends the round.
	/// </summary>
	private List<int> AmountContainingList = new List<int>();
	/// <summary>
	/// Indexed by item position in ShowRemainingValue. It has 13 entries, so AllOceanItems must not
	/// hold more.
	/// </summary>
	private int[] RemainingAmount = new int[] {1, 2, 3, 4, 5, 6, 7, 2, 3, 4, 5, 6, 7};
	private int MiniGameMultiplier;
	
	void Awake() {
		EventManager.LoadMiniGameEvent += LoadData;
		EventManager.StartMiniGameEvent += ActiveGame;
		MiniGameLogicRef = new MiniGameLogic();
		gameObject.SetActive(false);
	}
	
    void OnDisable(){
		ResetValues();
	}

	void ResetValues() {
		MiniGamePlayState = MiniGamePlayStatesTypes.Start;
		GameStatus = "Start";
		ClickCount = 0;
		TotalWin = 0;
		WinAmountLabel.text = "0";
	}

	public void DeactiveEntryDialog() {
		EntryDialogBox.SetActive(false);
	}
	
	public void DeactivateCamera() {
		EventManager.ResetValueOfMiniGame();
		ExitDialogBox.SetActive(false);
		GamePlayCamera.SetActive(false);
		Invoke("DelayForDeactive", 2.0f);
		GameController.ControllerInstance.MiniGameOver(TotalWin, 6.0f);		
	}
	
	void DelayForDeactive() {
		gameObject.SetActive(false);
	}
	
	void ShowExitDialogBox() {
		Audiomanager.Audio.StopMusic(Music.Pearl);
		ExitDialogBox.SetActive(true);
		// The multiplier is applied once, here; DeactivateCamera then reports this multiplied
		// total.
		TotalWin *= MiniGameMultiplier;
		WinAmountOnExitDialog.text = TotalWin.ToString();
	}
	
	void ActiveGame(object betObj, object multiplier) {
		Audiomanager.Audio.PlayMusic(Music.Pearl);
		gameObject.SetActive(true);
		GamePlayCamera.SetActive(true);
		EntryDialogBox.SetActive(true);
		// SelectStep must be set before BreakIntoSubValues, which splits it.
		SelectStep = MiniGameLogicRef.CalculateBonus (RoundOneList, new System.Random());
		BreakIntoSubValues();
		// These are unboxing casts, so betObj must box a long and multiplier an int, or they throw
		// InvalidCastException.
		BetValue = (long)betObj;
		MiniGameMultiplier = (int)multiplier;
	}

	void LoadData(object data) {
			string txtData = (string)data;
			Load_GameData(txtData);
			EventManager.MiniGameLoaded();
	}
	
	public void Load_GameData(string txtData) {
		RoundOneList = new List<KeyValueObject>();
		string[] list = txtData.Split(new char[] {'\n'}, System.StringSplitOptions.RemoveEmptyEntries);
		int i=0;
		int j=13;

		while(i< 13) {
			RoundOneList.Add(new KeyValueObject(float.Parse(list[i].Split('\t')[0], CultureInfo.InvariantCulture), int.Parse(list[j].Split('\t')[0])));
			i +=1;j +=1;
		}
	}
	
	public void ClickOnOcenImg(GameObject go) {
		if(GameStatus != "End" && MiniGamePlayState == MiniGamePlayStatesTypes.Start) {
			EventManager.SelectItem(go, 2, (AmountContainingList[ClickCount] * BetValue));
			ShowWinAmount(AmountContainingList[ClickCount]);
			// From the thirteenth pick (ClickCount 12) the entry is zeroed after it has been paid,
			// so that pick always ends the round.
			if(ClickCount > 11) {
				AmountContainingList[ClickCount] = 0;
			}
			if(AmountContainingList[ClickCount] == 0) {
				Audiomanager.Audio.PlaySfx(SFX.WrongBonus_Corrected);
				GameStatus = "End";
				Invoke("ShowRemainingValue", 2.0f);
			}
			else {
				Audiomanager.Audio.PlaySfx(SFX.Bonus_Select2);
			}
			ClickCount++;
		}
	}
	
	void OnDestroy() {
		EventManager.LoadMiniGameEvent -= LoadData;
		EventManager.StartMiniGameEvent -= ActiveGame;
	}
	
	void ShowRemainingValue() {
		for(int i = 0; i < AllOceanItems.Length; i++) {
			AllOceanItems[i].RemainingValue(RemainingAmount[i] * BetValue);
		}
		Invoke("ShowExitDialogBox", 6.0f);	
	}
	
	void ShowWinAmount(int amount) {
		TotalWin += (amount * BetValue);
		WinAmountLabel.text = TotalWin.ToString();
	}
	
	bool CheckValueForInsertion(int randomNo) {
		int count = 0;
		if(AmountContainingList.Count == 0) {
			return true;	
		}
		else {
			for (int i = 0; i < AmountContainingList.Count; i++) {
				if (AmountContainingList[i] == randomNo) {
					count++;
				}
			}
			// Rejects a value already present twice, so in the draw loop each value enters at most
			// twice.
			if(count > 1) {
				return false;
			}
		}
		return true;
		
	}
	
	/// <summary>
	/// Draws 1 to 5 when SelectStep is under 7, else 1 to 7. It keeps draws while the running sum
	/// stays at or below SelectStep. Example with SelectStep 8: 3 and 4 are kept (sum 7), then a 5
	/// makes 12 and stops the loop. CalculateLastItemNo then supplies 1, giving 3, 4, 1, 0.
	/// </summary>
	void BreakIntoSubValues () {
		int sumWithLastDraw = 0, checkingSum = 0, randomNo = 0;
		AmountContainingList.Clear();
		System.Random random = new System.Random();
		while(true) {
			if(SelectStep < 7) {
				randomNo = random.Next(1, 6);
			}
			else {
				randomNo = random.Next(1, 8);
			}
			if(CheckValueForInsertion(randomNo)) {
				sumWithLastDraw += randomNo;
				if(sumWithLastDraw > SelectStep) {
					break;
				}
				checkingSum += randomNo;
				AmountContainingList.Add(randomNo);
			}
			
		}
		if(SelectStep != checkingSum) {
			int lastValue = CalculateLastItemNo(randomNo, checkingSum);
			AmountContainingList.Add(lastValue);
		}	
		AmountContainingList.Add(0);
	}
	
	/// <summary>
	/// Lowers the overshooting draw one step at a time until it exactly fills the gap to
	/// SelectStep. With draw 5 and sum 7 toward 8 it tries 4, 3 and 2, then returns 1. Since the
	/// draw exceeds the gap, a match is always reached.
	/// </summary>
	int CalculateLastItemNo (int lastRandomNo, int sumOfValues) {
		int remSum = sumOfValues;
		while(true) {
			--lastRandomNo;
			sumOfValues +=lastRandomNo;
            if (sumOfValues == SelectStep) {
                break;
            }
            else {
                sumOfValues = remSum;
            }
		}
		return 	lastRandomNo;
	}
	
}
