/*
 * Runs a step-by-step slot tutorial. Awake reads the payline count, fills the bet labels and
 * subscribes to three static EventManager events, which OnDestroy removes. ClickOneTime fires a
 * spin, hides the tutorial and, after 0.1 seconds, queues an action in CommandQueue. That action
 * keeps the queue's completion callback, shows the tutorial again and advances it. NextButton
 * walks count through TutorialObjects and triggers UI changes at set steps. After the last step,
 * DestroyTutorial closes the pay table, calls the kept callback and destroys this object.
 */
using UnityEngine;
using System.Collections;
using System;
using Game.SlotGame.Server;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour {

	public GameObject[] TutorialObjects;
	int count;
	int PayLineNo;

	public UILabel WinningCoinsLabelText;
	public UILabel PayLineNoLabel;
	public UILabel BetLabel;	
	public UILabel TotalBetLabel;
	public UILabel NextLabel;
	public UILabel TotalWinnedCoinsLabel;
	public GameObject NextButton_Object;
	public GameObject UpperButtons;
	public GameObject LowerButtons;

	public UILabel[]LevelNoLabel;
	public UILabel[]achievedToXPdiff_Ratio_Label;
	public UISlider[]StarProgressBarSlider;


	private Action Tutorial_End;
	public UISprite TransparentBg;

	void Awake()
	{
		PayLineNo = Model.Machine.SlotMachineBase.paylineCount;
		// TotalBet is called once here so the labels show the current bet before any event
		// arrives. It multiplies by PayLineNo, so the line above must run first.
		TotalBet(EconomyManager.betPerLine);
		
		EventManager.WinningCoinsEvent += WinningCoins;
		EventManager.TotalBetEvent += TotalBet;		
		EventManager.TotalCoinsEvent += TotalWinnedCoins ;				
	}
	void Start () {		
		PayLineNo =	Model.Machine.SlotMachineBase.paylineCount;
		PayLineNoLabel.text = PayLineNo.ToString();
	}

	void ProgressBar(double ComingStarsValue, double TotalStarsValue){
		double achieved = 0;
		double totalStarsValue = 0;
		if (EconomyManager.currentLevel == 1) {
			achieved = ComingStarsValue;
			totalStarsValue = TotalStarsValue;
		}else{
			// From level 2 up, the previous level's threshold is subtracted from both values, so
			// the bar shows progress within the current level. For example, at level 3 with
			// xpForNextLevel[1]=1000, a passed total of 3000 and 1600 XP, the bar reads 600/2000,
			// which is 0.3 and the label "600/2,000". The label and level arrays must be at least
			// as long as the slider array.
			totalStarsValue = TotalStarsValue - EconomyManager.data.xpForNextLevel[EconomyManager.currentLevel-2];
			achieved = ComingStarsValue - EconomyManager.data.xpForNextLevel[EconomyManager.currentLevel-2];
		}
		for (int i = 0; i<StarProgressBarSlider.Length; i++) {
			StarProgressBarSlider[i].value = (float)(achieved/totalStarsValue);
			achievedToXPdiff_Ratio_Label[i].text = string.Format("{0}/{1}",GetFormattedNumber((long)achieved),GetFormattedNumber((long)totalStarsValue));
			LevelNoLabel[i].text = EconomyManager.currentLevel.ToString();
			
		}
	}
	void TotalWinnedCoins(double totalCoins, float delay = 0, long steps = 50)
	{
		// The optional delay and steps are unused; the total is shown at once.
		TotalWinnedCoinsLabel.text = totalCoins.ToString();
	}

	public void ClickOneTime()
	{
		EventManager.SpinButtonClicked();
		gameObject.SetActive(false);
		// The coroutine runs on CoroutineStarter because Unity cannot start one on this object
		// after it has just been deactivated.
		CoroutineStarter.Instance.StartCoroutine(AddTutorialToQueue());	
	}

	IEnumerator AddTutorialToQueue()
	{
		yield return new WaitForSeconds(0.1f);	
		CommandQueue.AddAction( delegate( Action TutorialEnd){
			// The completion callback is kept, not called; DestroyTutorial calls it when the
			// tutorial ends.
			Tutorial_End = TutorialEnd;
			gameObject.SetActive(true);			
			NextButton();
			return;		
		},0f , 90);
		
		CoroutineStarter.Instance.StartCoroutine (CommandQueue.StartExecution ());

	}


	public void NextButton()
	{	
		// Each branch acts on the step being left. At count 10 the pay table turns a page and the
		// label reads END, and the next call, with count 11, destroys the tutorial.
		if(count == 2){
			NextButton_Object.SetActive(false);
		}
		else if(count == 3){
			NextButton_Object.SetActive(true);
		}
		else if(count == 4){
			LowerButtons.SetActive(true);
			UpperButtons.SetActive(false);
			ProgressBar(EconomyManager.totalXp,EconomyManager.data.xpForNextLevel[EconomyManager.currentLevel-1]);
		}
		else if(count == 7){
			UpperButtons.SetActive(true);
			LowerButtons.SetActive(false);
		}
		else if(count == 8){
			TransparentBg.color = new Color(1,1,1,0.5f);
			PayTable.Activate();
		}
		else if(count == 9){
			PayTable.ClickRightButton();
		}
		else if(count == 10){
			PayTable.ClickRightButton();
			NextLabel.text = "END";
		}
		else if(count>10){
			DestroyTutorial();
		}
		if(count < 11){
			TutorialObjects[count].SetActive(false);
			// The index assignment hides the current object, increments count, then shows the next
			// one; for example, count 0 hides [0] and shows [1]. Because the last step shows index
			// 11, TutorialObjects needs at least twelve entries.
			TutorialObjects[count
			                =count+1].SetActive(true);
		}
	}

	public void DestroyTutorial()
	{
		PayTable.DeactiveForTutorial();
		if (Tutorial_End != null) {
			Tutorial_End();
		}
		// The end callback runs before Destroy, so the queue is released even though the object
		// goes away.
		Destroy(gameObject);
	}
	void WinningCoins(object winningCoins)
	{
		WinningCoinsLabelText.text = winningCoins.ToString();
	}

	/// <summary>
	/// bet is the boxed long per-line bet. The total is the per-line bet times the paylines, unless
	/// AllPaylines is set.
	/// </summary>
	void TotalBet(object bet)
	{
		BetLabel.text = bet.ToString();
		
		// (long)bet unboxes, so the value must be a boxed long; a boxed int throws
		// InvalidCastException.
		float betPerLine = (long)bet ; 
		
		if(Model.Machine.SlotMachineBase.AllPaylines==false)
		{	
			// With 20 paylines and a bet of 50, this shows 1000.
			TotalBetLabel.text = (PayLineNo * betPerLine).ToString();
		}
		else
		{	TotalBetLabel.text = (betPerLine).ToString();
			
		}
		
	}
	/// <summary>
	/// "N2" in en-US adds thousands separators and two decimals, and the last three characters ".00"
	/// are removed, so 12345 becomes "12,345".
	/// </summary>
	public string GetFormattedNumber(long v) {
		
		string baseFormat = string.Format(new System.Globalization.CultureInfo("en-US"), "{0:N2}", v);
		List<char> charList = new List<char>(baseFormat.ToCharArray());
		charList.RemoveAt(charList.Count-1);// DELETE 
		charList.RemoveAt(charList.Count-1);// DELETE 
		charList.RemoveAt(charList.Count-1);// DELETE 
		
		return new String(charList.ToArray());
	}

	void OnDestroy(){
		// These events are static, so handlers that are not removed would keep calling into this
		// destroyed component.
		EventManager.WinningCoinsEvent -= WinningCoins;
		EventManager.TotalBetEvent -= TotalBet;
		EventManager.TotalCoinsEvent -= TotalWinnedCoins;			
	}
	
}
