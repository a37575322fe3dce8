/*
 * Runs a fan-picking round with geisha and samurai animations. ActiveGame draws a bonus total
 * through MiniGameLogic, and ValuesAppearOnFan splits it into per-pick values. Each click pays the
 * next value times the bet, moves the samurai by that value and reveals the other fans.
 * MiniGamePlayState gates clicks: it turns Start two seconds after the entry dialog closes, Stop
 * on each click, and Start again when the reveal coroutine finishes. A 0 value, or a running total
 * of 20, ends the round and opens the exit dialog, where the multiplier is applied.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;


public class GeishaRoot : MonoBehaviour {

	private MiniGameLogic MiniGameLogicRef;
	public SkeletonAnimation GeishaAnimController;
	public SkeletonAnimation SamuraiAnimController;
	public TextAsset MiniGame;
	public List<KeyValueObject> RoundOneList;
	private MiniGamePlayStatesTypes MiniGamePlayState;
	private string GameStatus;
	private GameObject SelectedObject;
	private GameObject SamuraiAnchorObj;
	private SamuraiTranslate SamuraiTranslateRef;
	
	public GameObject GamePlayCamera;
	public GameObject EntryDialogBox;
	public GameObject ExitDialogBox;
	public GameObject GeishaShadow;
	
	public UILabel WinAmountOnExitDialog;
	public UILabel WinAmountOnGamePlay;
	private int MiniGameMultiplier;
	
	private long BetValue;
	private int SelectStep;
	private int ClickedTime;
	private int TotalClickedValues;
	private long WinningAmount;
	/// <summary>
	/// Per-pick values in click order, sized SelectStep. Unused slots stay 0, so reading past the
	/// last value ends the round.
	/// </summary>
	private int[] FanObjectsArray;
	public GameObject[] FanObjects;
	/// <summary>
	/// The five face values a fan can show. Its length also bounds the loops that index FanObjects,
	/// so FanObjects must hold five fans.
	/// </summary>
	private int[] UnselectedValuesArrayOfFan = {1, 2, 3, 4, 5};
	
	void Awake() {
		EventManager.LoadMiniGameEvent += LoadData;
		EventManager.StartMiniGameEvent += ActiveGame;
		MiniGameLogicRef = new MiniGameLogic();
		SamuraiAnchorObj = SamuraiAnimController.transform.parent.gameObject;
		SamuraiTranslateRef = SamuraiAnimController.transform.GetComponent<SamuraiTranslate>();
		gameObject.SetActive(false);
	}
	
	void OnEnable() {
		TotalClickedValues = 0;
		ClickedTime = 0;
		WinningAmount = 0;
		WinAmountOnExitDialog.text= "0";
		WinAmountOnGamePlay.text = "0";
	}
	
    void OnDisable(){
		ResetValues();
	}
	
	public void DeactivateCamera() {
		EventManager.ResetValueOfMiniGame();
		ExitDialogBox.SetActive(false);
		GamePlayCamera.SetActive(false);
		Invoke("DelayForDeactive", 1.0f);
		GameController.ControllerInstance.MiniGameOver(WinningAmount, 6.0f);		
	}
	
	void DelayForDeactive() {
		gameObject.SetActive(false);
	}
	
	IEnumerator ShowExitDialogBox() {
		yield return new WaitForSeconds(5);
		PlayGeishaAnim("exit", false);
		PlaySamuraiAnim("exit", false);
		GeishaShadow.SetActive(false);
		yield return new WaitForSeconds(2);
		DelayForExitDialogBox();
		Audiomanager.Audio.StopMusic(Music.Bonus_bgm1);
	}
	
	void DelayForExitDialogBox() {
		ExitDialogBox.SetActive(true);
		// The multiplier is applied after any doubling in CalculateWinAmount; DeactivateCamera
		// then reports this total.
		WinningAmount *= MiniGameMultiplier;
		WinAmountOnExitDialog.text = WinningAmount.ToString();
	}
	
	void ResetValues() {
		MiniGamePlayState = MiniGamePlayStatesTypes.Stop;
		GeishaAnimController.gameObject.SetActive(false);
		SamuraiAnimController.gameObject.SetActive(false);
		WinningAmount = 0;
		GameStatus = "Start";
		SamuraiTranslateRef.ResetValues();
		MiniGameLogicRef.ClearList();
	}
	
	void ActiveGame(object betObj, object multiplier) {
		Audiomanager.Audio.PlayMusic(Music.Bonus_bgm1);
		gameObject.SetActive(true);
		GamePlayCamera.SetActive(true);
		EntryDialogBox.SetActive(true);
		SelectStep = MiniGameLogicRef.CalculateBonus (RoundOneList, new System.Random());
		ValuesAppearOnFan();
		BetValue = (long)betObj;
		MiniGameMultiplier = (int)multiplier;
	}
	
	public void DeactiveStartDialogBox() {
		GeishaAnimController.gameObject.SetActive(true);
		SamuraiAnimController.gameObject.SetActive(true);
		// Each start adds a fresh anchor that pins the samurai near the bottom right.
		// ClickOnFanImg removes it before the first move, so SamuraiTranslate then sets the
		// position.
		UIAnchor uiAnchor = SamuraiAnchorObj.AddComponent<UIAnchor>();
		uiAnchor.relativeOffset = new Vector2(-0.07f, 0.07f);
		uiAnchor.runOnlyOnce = false;
		uiAnchor.uiCamera = GamePlayCamera.GetComponent<Camera>();
		uiAnchor.side = UIAnchor.Side.BottomRight;
		EntryDialogBox.SetActive(false);
		PlayGeishaAnim("Entry", false);
		PlaySamuraiAnim("Entry", false);
		GeishaShadow.SetActive(true);
		// Clicks stay blocked until the entry animations have had two seconds.
		Invoke("ChangePlayState", 2);		
	}

	void ChangePlayState() {
		MiniGamePlayState = MiniGamePlayStatesTypes.Start;
	}
	
	void LoadData(object data) {
		string txtData = (string)data;
		Load_GameData(txtData);
		EventManager.MiniGameLoaded();
	}

	public void Load_GameData(string txtData) {
		RoundOneList = new List<KeyValueObject>();
		string[] list = txtData.Split(new char[] {'\n'}, StringSplitOptions.RemoveEmptyEntries);
		int i=0;
		int j=15;

		while(i< 15) {
			RoundOneList.Add(new KeyValueObject(float.Parse(list[i].Split('\t')[0], CultureInfo.InvariantCulture), int.Parse(list[j].Split('\t')[0])));
			i +=1;j +=1;
		}
	}
	
	public void ClickOnFanImg(GameObject go) {
		if(GameStatus != "End" && MiniGamePlayState == MiniGamePlayStatesTypes.Start) {
			SelectedObject = go;
			// The state is set to Stop at once so further clicks are ignored. UnselectedFanValues
			// restores Start about eight seconds later (1.5 + 4 × 0.5 + 3 + 1.5); the end path
			// never restores it.
			MiniGamePlayState = MiniGamePlayStatesTypes.Stop;
			TotalClickedValues += FanObjectsArray[ClickedTime];
			// A total of 20 also doubles the win, because CalculateWinAmount checks the same
			// counter half a second later.
			if(FanObjectsArray[ClickedTime] == 0 || TotalClickedValues == 20) {
				EventManager.SelectItem(SelectedObject, 2, (float)FanObjectsArray[ClickedTime]);
				StartCoroutine(UnselectedLastFanValues());
				StartCoroutine(ShowExitDialogBox());
				GameStatus = "End";
			}
			else {
				if (SamuraiAnchorObj.GetComponent<UIAnchor>() != null) {
					Destroy(SamuraiAnchorObj.GetComponent<UIAnchor>());
				}
				
				EventManager.SelectItem(SelectedObject, 2, (float)FanObjectsArray[ClickedTime]);
				StartCoroutine(UnselectedFanValues(FanObjectsArray[ClickedTime]));
			}
			// The value is passed now because ClickedTime advances before the coroutine's delay
			// ends.
			StartCoroutine(CalculateWinAmount(FanObjectsArray[ClickedTime]));
			if(FanObjectsArray[ClickedTime] != 0) {
				Audiomanager.Audio.PlaySfx(SFX.Bonus_Select2);
				SamuraiTranslateRef.SamuraiTranslation(FanObjectsArray[ClickedTime]);
			}
			else {
				Audiomanager.Audio.PlaySfx(SFX.WrongBonus_Corrected);
			}
			ClickedTime++;
		}
	}
	
	IEnumerator CalculateWinAmount(int value) {
		yield return new WaitForSeconds(0.5f);
		// The product of value and bet goes through float before it is cast back to long.
		float WinAmount = (value * BetValue);
		WinningAmount = (long)(WinningAmount + WinAmount);
		if(TotalClickedValues == 20) {
			WinningAmount *= 2;
		}
		WinAmountOnGamePlay.text = WinningAmount.ToString();
	}
	
	void GeishaAnimCompleted (Spine.AnimationState state, int trackIndex, int loopCount) {
		// The handler runs once Entry finishes its first pass; it unsubscribes and switches to the
		// looping Animation.
		if (loopCount == 1) {
			GeishaAnimController.state.Complete -= GeishaAnimCompleted;
			GeishaAnimController.loop = false;
			GeishaAnimController.AnimationName = string.Empty;
			GeishaAnimController.Reset();
			PlayGeishaAnim("Animation", true);
		}
	}
	
	void SamuraiAnimCompleted (Spine.AnimationState state, int trackIndex, int loopCount) {
		if (loopCount == 1) {
			SamuraiAnimController.state.Complete -= SamuraiAnimCompleted;
			SamuraiAnimController.loop = false;
			SamuraiAnimController.AnimationName = string.Empty;
			SamuraiAnimController.Reset();
			PlaySamuraiAnim("Animation", true);
		}
	}
	
	void PlayGeishaAnim(string animationName, bool isLoop) {
		GeishaAnimController.loop = isLoop;
		GeishaAnimController.AnimationName = animationName;
		if(animationName == "Entry") {
			GeishaAnimController.state.Complete += GeishaAnimCompleted;
		}
	}
	
	void PlaySamuraiAnim(string animationName, bool isLoop) {
		SamuraiAnimController.loop = isLoop;
		SamuraiAnimController.AnimationName = animationName;
		if(animationName == "Entry") {
			SamuraiAnimController.state.Complete += SamuraiAnimCompleted;
		}	
	}
	
	
	/// <summary>
	/// End-of-round reveal: after 1.5 seconds the four unpicked fans show 2, 3, 4 and 5 in
	/// FanObjects order, half a second apart, then all play their tween together.
	/// </summary>
	IEnumerator UnselectedLastFanValues() {
		int incrForRemainObjects = 0;
		int[] RemainingValues = {2, 3, 4, 5};
		GameObject[] RemainingObjects = new GameObject[4];

		for (int i = 0; i < UnselectedValuesArrayOfFan.Length; i++) {
			if (FanObjects[i] != SelectedObject) {
				RemainingObjects[incrForRemainObjects] = FanObjects[i];
				incrForRemainObjects++;
			}
		}
		yield return new WaitForSeconds(1.5f);
		for (int i = 0; i < 4; i++) {
			yield return new WaitForSeconds(0.5f);
			RemainingObjects[i].GetComponent<ApplyEffectOnFan>().DullFanImg(RemainingValues[i]);
		}
		for (int i = 0; i < 4; i++) {		
			RemainingObjects[i].GetComponent<ApplyEffectOnFan>().PlayTweenAnimOnFan();
		}
	}
	
	IEnumerator UnselectedFanValues(int value) {
		int incrForRemainValues = 0;
		int incrForRemainObjects = 0;
		int[] RemainingValues = new int[4];
		GameObject[] RemainingObjects = new GameObject[4];

		// The picked value is 1 to 5 here, so exactly four values remain for the four unpicked
		// fans.
		for (int i = 0; i < UnselectedValuesArrayOfFan.Length; i++) {
			if (value != UnselectedValuesArrayOfFan[i]) {
				RemainingValues[incrForRemainValues] = UnselectedValuesArrayOfFan[i];
				incrForRemainValues++;
			}
			if (FanObjects[i] != SelectedObject) {
				RemainingObjects[incrForRemainObjects] = FanObjects[i];
				incrForRemainObjects++;
			}			
		}
		yield return new WaitForSeconds(1.5f);
		for (int i = 0; i < 4; i++) {
			yield return new WaitForSeconds(0.5f);
			Debug.Log("Remaining" + RemainingValues[i]);
			// ClickedTime has already been incremented when this runs, so from the third pick on,
			// the fan that would show 1 shows 0.
			if((ClickedTime > 2) && RemainingValues[i] == 1) {
				RemainingObjects[i].GetComponent<ApplyEffectOnFan>().DullFanImg(0);
			}
			else {
				RemainingObjects[i].GetComponent<ApplyEffectOnFan>().DullFanImg(RemainingValues[i]);
			}
		}
		for (int i = 0; i < 4; i++) {		
			RemainingObjects[i].GetComponent<ApplyEffectOnFan>().PlayTweenAnimOnFan();
		}
 		yield return new WaitForSeconds(3);
		EventManager.ResetValueOfMiniGame();
  		yield return new WaitForSeconds(1.5f);
		MiniGamePlayState = MiniGamePlayStatesTypes.Start;
	}
	
	void OnDestroy() {
		EventManager.LoadMiniGameEvent -= LoadData;
		EventManager.StartMiniGameEvent -= ActiveGame;
	}
	
	/// <summary>
	/// The first two draws are 1 to 5 and later ones 2 to 5, kept while the sum stays at or below
	/// SelectStep. Example with SelectStep 8: 3 and 4 are kept, then a draw of 5 overshoots.
	/// CalculateLastValueOnFan adds 1, and ChangesIntoArray turns 3, 4, 1 into 3, 5, 0.
	/// </summary>
	void ValuesAppearOnFan() {
		int sumWithLastDraw = 0, checkingSum = 0, randomNo = 0, incr = 0;
		FanObjectsArray = new int[SelectStep];
		System.Random random = new System.Random();
		while(true) {
			if(incr > 1){
				randomNo = random.Next(2, 6);
			}
			else {
				randomNo = random.Next(1, 6);
			}
			sumWithLastDraw += randomNo;
			if(sumWithLastDraw > SelectStep) {
				break;
			}
			checkingSum += randomNo;
			FanObjectsArray[incr] = randomNo;
			incr++;
		}
		if(SelectStep != checkingSum) {
			int lastValue = CalculateLastValueOnFan(randomNo, checkingSum);
			FanObjectsArray[incr++] = lastValue;
		}
		ChangesIntoArray(FanObjectsArray, incr-1);
	}
	
	/// <summary>
	/// Lowers the overshooting draw one step at a time until it exactly fills the gap to
	/// SelectStep. Because the draw exceeds the gap, the loop ends.
	/// </summary>
	int CalculateLastValueOnFan(int lastRandomNo, int sumOfFanObjArr) {
		int remSum = sumOfFanObjArr;
		while(true) {
			--lastRandomNo;
			sumOfFanObjArr +=lastRandomNo;
            if (sumOfFanObjArr == SelectStep) {
                break;
            }
            else {
                sumOfFanObjArr = remSum;
            }
		}
		return 	lastRandomNo;
	}
	
	/// <summary>
	/// A trailing 1 is folded into the previous value, leaving 0 in its place. If the previous
	/// value is already 5, the pair becomes 4 and 2 instead. The sum is kept either way, and no
	/// value exceeds 5.
	/// </summary>
	void ChangesIntoArray(int[] array, int lastIndex) {
		if( array[lastIndex] == 1) {
			if(array[lastIndex-1] < 5) {
				array[lastIndex] += -1;
				array[lastIndex-1] += 1;
			}
			else {
				array[lastIndex] += 1;
				array[lastIndex-1] += -1;
			}
		}
	}
}
