/*
 * Drives a Unity scene's tile transitions, frame highlighting and a bonus simulation.
 * ScalingUPTiles and ScalingDownTiles only set shared fields and raise changeValueFlag. Update
 * then animates the tiles' scale and the shared material's alpha each frame until both targets are
 * passed. A click event from EventManager is subscribed in Awake and removed in OnDestroy; each
 * click stores the clicked object, schedules DelayActivationInFrames to show the matching frame
 * 0.2 seconds later, and restarts a repeating TestSingleLevel. TestSingleLevel plays one simulated
 * game per call against the round lists from ReadDataFromExcel through SingleLevelMiniGameLogic,
 * adding to run-wide totals until a million calls have been made.
 */
using UnityEngine;
using System;

public class CommonBehaviour : MonoBehaviour {
	
	/// <summary>
	/// alphaStartValue and alphaEndValue pick the direction Update animates in: 0 to 1 fades in
	/// while shrinking, and 1 to 0 fades out while growing. tileAlphaChange and tileScaleChanger
	/// hold the current alpha and the uniform scale, and changeValueFlag is true while an animation
	/// runs.
	/// </summary>
	float alphaStartValue,alphaEndValue,tileAlphaChange,tileScaleChanger;
	bool changeValueFlag;
	/// <summary>
	/// Taken from the fourth tile's renderer. Because it is the shared material, changing its
	/// colour changes every renderer that uses it.
	/// </summary>
	Material spriteMaterial;
	Transform[] TilesTransform;
	/// <summary>
	/// One generator per round, each with a fixed seed, so round n draws the same sequence on each
	/// run of the same runtime and one round's draws never shift another's. TestMultilevel shares
	/// rnd1 to rnd4 with the first four rounds.
	/// </summary>
	System.Random rnd1 = new System.Random(1);
	System.Random rnd2 = new System.Random(2);
	System.Random rnd3 = new System.Random(3);
	System.Random rnd4 = new System.Random(4);
	System.Random rnd5 = new System.Random(5);
	System.Random rnd6 = new System.Random(6);
	System.Random rnd7 = new System.Random(7);
	System.Random rnd8 = new System.Random(8);
	System.Random rnd9 = new System.Random(9);
	System.Random rnd10 = new System.Random(10);
	System.Random rnd11 = new System.Random(11);
	System.Random rnd12 = new System.Random(12);
	System.Random rnd13 = new System.Random(13);
	System.Random rnd14 = new System.Random(14);
	System.Random rnd15 = new System.Random(15);
	/// <summary>
	/// Per-round totals of every bonus drawn in that round across all games; the shown code only
	/// adds to them.
	/// </summary>
	float roundOne,roundTwo,roundThree,roundFour,roundFive,roundSix,roundSeven,roundEight,roundNine,roundTen,roundEleven,roundTwelve,roundThirteen,roundFourteen,roundFifteen;
	/// <summary>
	/// Highlight objects at indices 0 to 4, matched by DelayActivationInFrames to the five picture
	/// names.
	/// </summary>
	public GameObject[] Frames;
	GameObject HitObject;
	public ReadDataFromExcel ReadDataFromExcelRef;
	public SingleLevelMiniGameLogic SingleLevelMiniGameLogicRef;
	public MiniGameLogic MiniGameLogicRef;
	/// <summary>
	/// Fixed five-slot tables for TestMultilevel, with one probability array and one bonus array
	/// per level. Each probability array adds up to 1. The weights on zero-bonus slots add to 0.16
	/// for level 2, 0.43 (0.2 + 0.23) for level 3 and 0.61 for level 4, and level 1 has no zero
	/// slot.
	/// </summary>
	float[] ProbabilityLevel1 = {0.3f, 0.2f, 0.2f, 0.1f, 0.2f};
	int[] BonusLevel1 = { 1, 2, 3, 4, 5 };
	float[] ProbabilityLevel2 = { 0.3f, 0.25f, 0.19f, 0.1f, 0.16f };
	int[] BonusLevel2 = { 2, 4, 6, 8, 0 };
	float[] ProbabilityLevel3 = { 0.19f, 0.2f, 0.18f, 0.2f, 0.23f };
	int[] BonusLevel3 = { 6, 9, 12, 0, 0 };
	float[] ProbabilityLevel4 = { 0.19f, 0.2f, 0.2f, 0.2f, 0.21f };
	int[] BonusLevel4 = { 10, 15, 0, 0, 0 };
	/// <summary>
	/// Run-wide counters: RepeateNo counts simulated games, PlayCount counts rounds played in them
	/// and checkValue totals the bonuses won. Nothing shown resets them.
	/// </summary>
	double checkValue,RepeateNo,PlayCount;


	// Use this for initialization
	void Awake () {
		// EventManager.OnItemClick is reached through the type rather than an instance, so the
		// subscription outlives this component unless OnDestroy removes it.
		EventManager.OnItemClick += ActiveFrames;
	}

	void OnDestroy () {
		EventManager.OnItemClick -= ActiveFrames;
	}

	// Update is called once per frame
	void Update () {
		if(changeValueFlag)
		{
		// Fade in: scale drops 0.8 per second from 1.5 while alpha rises 1.7 per second from 0.
		// Alpha reaches 1 after about 0.59 s and scale reaches 1 after about 0.63 s, and the
		// animation stops only when both have arrived.
		if(alphaStartValue == 0 && alphaEndValue == 1)
		{
			tileScaleChanger-=Time.deltaTime * 0.8f;
			tileAlphaChange+=Time.deltaTime*1.7f;
			foreach(Transform ScalingTransformChild in TilesTransform)
			{
				ScalingTransformChild.localScale= new Vector3(tileScaleChanger,tileScaleChanger,tileScaleChanger);
			}
			spriteMaterial.color = new Color(1,1,1,tileAlphaChange);
			// Neither value is clamped, so the frame that ends the animation can leave alpha above
			// 1 or scale slightly below 1, and they stay at those values.
			if(tileAlphaChange >= 1 && tileScaleChanger <= 1)
			{
				changeValueFlag = false;
			}
		}
		else if (alphaStartValue == 1 && alphaEndValue == 0)
		{
			// Fade out mirrors the fade in: alpha falls 1.7 per second from 1 while scale grows
			// 0.8 per second from 1 toward 1.5, again stopping only once both limits are passed.
			tileAlphaChange-=Time.deltaTime*1.7f;
			tileScaleChanger+=Time.deltaTime*0.8f;
			Debug.Log(tileAlphaChange + " : "+tileScaleChanger);	
			foreach(Transform ScalingTransformChild in TilesTransform)
			{
				ScalingTransformChild.localScale= new Vector3(tileScaleChanger,tileScaleChanger,tileScaleChanger);
			}
			spriteMaterial.color = new Color(1,1,1,tileAlphaChange);
			if(tileAlphaChange <= 0 && tileScaleChanger >=1.5)
			{
				changeValueFlag = false;
			}
		}
		}
	}

	/// <summary>
	/// Scalings up tiles.
	/// </summary>
	/// <param name="transformTiles">Transform tiles.</param>
	public void ScalingUPTiles(Transform[] transformTiles)
	{
		// Needs at least four transforms, and the fourth must carry a SpriteRenderer. Colour is
		// reset to opaque white before Update takes over, and a call during a running animation
		// restarts it from these start values.
		spriteMaterial = transformTiles[3].GetComponent<SpriteRenderer>().sharedMaterial;
		spriteMaterial.color = new Color(1.0f,1.0f,1.0f,1.0f);
		TilesTransform = transformTiles;
		alphaStartValue = 0;
		alphaEndValue = 1;
		tileAlphaChange = 0;
		tileScaleChanger = 1.5f;
		changeValueFlag = true;
	}
	
	public void ScalingDownTiles(Transform[] transformTiles)
	{
		// Same setup as ScalingUPTiles, but it starts opaque at scale 1 so that Update runs the
		// fade-out branch.
		spriteMaterial = transformTiles[3].GetComponent<SpriteRenderer>().sharedMaterial;
		spriteMaterial.color = new Color(1.0f,1.0f,1.0f,1.0f);
		TilesTransform = transformTiles;
		alphaStartValue = 1;
		alphaEndValue = 0;
		tileAlphaChange = 1;
		tileScaleChanger = 1f;
		changeValueFlag = true;
	}

	/// <summary>
	/// Handler for EventManager.OnItemClick; only the hit object is used. HitObject is overwritten
	/// on each click, so two clicks within 0.2 s both show the frame of the later one.
	/// </summary>
	void ActiveFrames(object hitObj,object levelNo,object winningAmount)
	{
		HitObject = (GameObject)hitObj;
		Invoke("DelayActivationInFrames", 0.2f);
		// Cancelling before InvokeRepeating keeps a second click from adding a second repeating
		// schedule. The totals are fields, so a restart continues the same counts.
		CancelInvoke("TestSingleLevel");
		InvokeRepeating("TestSingleLevel",0,0.01f);
	}
	/// <summary>
	/// Simulates one game per call: round n draws from rnd n against round list n, and each round's
	/// running sum is kept. A zero result counts toward zeroBonusCount, and the game ends when that
	/// count reaches 3. Ending adds the rounds played to PlayCount and the bonuses so far to
	/// checkValue. ClearList resets the logic object before the next game.
	/// </summary>
	void TestSingleLevel()
	{
		// Counted per call, so zero rounds from an earlier game never carry into this one.
		int zeroBonusCount = 0;
		// Cancelling only stops later calls, so this call returns without playing a game.
		if(RepeateNo >= 1000000)
		{
			CancelInvoke("TestSingleLevel");
			return;
		}
		// Incremented before any round is drawn, so it equals the number of games started.
		RepeateNo++;
		// Example: rounds 1, 2 and 4 return 0 and round 3 returns 5. The third zero comes at round
		// 4, so PlayCount grows by 4 and checkValue by 0 + 0 + 5 + 0 = 5, and rnd5 to rnd15 are
		// not advanced that game.
		int StatusOne = SingleLevelMiniGameLogicRef.CalculateBonus(rnd1, ReadDataFromExcelRef.RoundOneList);
		roundOne = roundOne + StatusOne;
		Debug.Log("firstRound"+roundOne);
		if(StatusOne == 0)
		{
			zeroBonusCount++;
			if(zeroBonusCount == 3)
			{
			PlayCount+=1;
			Debug.Log("first "+RepeateNo+" , "+PlayCount);
			checkValue+=StatusOne;
			Debug.Log("Total"+checkValue);
				SingleLevelMiniGameLogicRef.ClearList();
				return;

			}
		}
		// Each later round repeats this pattern with its own generator and list, and the amount
		// added to PlayCount equals the round at which the third zero occurs.
		int StatusTwo = SingleLevelMiniGameLogicRef.CalculateBonus(rnd2, ReadDataFromExcelRef.RoundTwoList);
		roundTwo = roundTwo + StatusTwo;
		Debug.Log("secondRound"+roundTwo);
		if(StatusTwo == 0)
		{
			zeroBonusCount++;
			if(zeroBonusCount == 3)
			{
			PlayCount+=2;
			Debug.Log("second "+RepeateNo+" , "+PlayCount);
			checkValue=checkValue+StatusOne+StatusTwo;
			Debug.Log("Total"+checkValue);
				SingleLevelMiniGameLogicRef.ClearList();
				return;

			}
		}
		int StatusThree = SingleLevelMiniGameLogicRef.CalculateBonus(rnd3, ReadDataFromExcelRef.RoundThreeList);
		roundThree = roundThree + StatusThree;
		Debug.Log("thirdRound"+roundThree);
		if(StatusThree == 0)
		{
			zeroBonusCount++;
			if(zeroBonusCount == 3)
			{
			PlayCount+=3;
			Debug.Log("third "+RepeateNo+" , "+PlayCount);
			checkValue=checkValue+StatusOne+StatusTwo+StatusThree;
			Debug.Log("Total"+checkValue);
				SingleLevelMiniGameLogicRef.ClearList();
				return;

			}
		}
		int StatusFour = SingleLevelMiniGameLogicRef.CalculateBonus(rnd4, ReadDataFromExcelRef.RoundFourList);
		roundFour = roundFour + StatusFour;
		Debug.Log("fourRound"+roundFour);
		if(StatusFour == 0)
		{
			zeroBonusCount++;
			if(zeroBonusCount == 3)
			{
			PlayCount+=4;
			Debug.Log("forth "+RepeateNo+" , "+PlayCount);
			checkValue=checkValue+StatusOne+StatusTwo+StatusThree+StatusFour;
			Debug.Log("Total"+checkValue);
				SingleLevelMiniGameLogicRef.ClearList();
				return;

			}
		}
		int StatusFive = SingleLevelMiniGameLogicRef.CalculateBonus(rnd5, ReadDataFromExcelRef.RoundFiveList);
		roundFive = roundFive + StatusFive;
		Debug.Log("fiveRound"+roundFive);
		if(StatusFive == 0)
		{
			zeroBonusCount++;
			if(zeroBonusCount == 3)
			{
			PlayCount+=5;
			Debug.Log("fifth "+RepeateNo+" , "+PlayCount);
			checkValue=checkValue+StatusOne+StatusTwo+StatusThree+StatusFour+StatusFive;
			Debug.Log("Total"+checkValue);
				SingleLevelMiniGameLogicRef.ClearList();
				return;

			}
		}
		int StatusSix = SingleLevelMiniGameLogicRef.CalculateBonus(rnd6, ReadDataFromExcelRef.RoundSixList);
		roundSix = roundSix + StatusSix;
		Debug.Log("sixRound"+roundSix);
		if(StatusSix == 0)
		{
			zeroBonusCount++;
			if(zeroBonusCount == 3)
			{
			PlayCount+=6;
			Debug.Log("sixth "+RepeateNo+" , "+PlayCount);
			checkValue=checkValue+StatusOne+StatusTwo+StatusThree+StatusFour+StatusFive+StatusSix;
			Debug.Log("Total"+checkValue);
				SingleLevelMiniGameLogicRef.ClearList();
				return;

			}
		}
		int StatusSeven = SingleLevelMiniGameLogicRef.CalculateBonus(rnd7, ReadDataFromExcelRef.RoundSevenList);
		roundSeven = roundSeven + StatusSeven;
		Debug.Log("sevenRound"+roundSeven);
		if(StatusSeven == 0)
		{
			zeroBonusCount++;
			if(zeroBonusCount == 3)
			{
			PlayCount+=7;
			Debug.Log("seven "+RepeateNo+" , "+PlayCount);
			checkValue=checkValue+StatusOne+StatusTwo+StatusThree+StatusFour+StatusFive+StatusSix+StatusSeven;
			Debug.Log("Total"+checkValue);
				SingleLevelMiniGameLogicRef.ClearList();
				return;

			}
		}
		int StatusEight = SingleLevelMiniGameLogicRef.CalculateBonus(rnd8, ReadDataFromExcelRef.RoundEightList);
		roundEight = roundEight + StatusEight;
		Debug.Log("eightRound"+roundEight);
		if(StatusEight == 0)
		{
			zeroBonusCount++;
			if(zeroBonusCount == 3)
			{
			PlayCount+=8;
			
			Debug.Log("eight "+RepeateNo+" , "+PlayCount);
			checkValue=checkValue+StatusOne+StatusTwo+StatusThree+StatusFour+StatusFive+StatusSix+StatusSeven+StatusEight;
			Debug.Log("Total"+checkValue);
				SingleLevelMiniGameLogicRef.ClearList();
				return;

			}
		}
		int StatusNine = SingleLevelMiniGameLogicRef.CalculateBonus(rnd9, ReadDataFromExcelRef.RoundNineList);
		roundNine = roundNine + StatusNine;
		Debug.Log("nineRound"+roundNine);
		if(StatusNine == 0)
		{
			zeroBonusCount++;
			if(zeroBonusCount == 3)
			{
			PlayCount+=9;
			Debug.Log("ninth "+RepeateNo+" , "+PlayCount);
			checkValue=checkValue+StatusOne+StatusTwo+StatusThree+StatusFour+StatusFive+StatusSix+StatusSeven+StatusEight+StatusNine;
			Debug.Log("Total"+checkValue);
				SingleLevelMiniGameLogicRef.ClearList();
				return;

			}
		}
		int StatusTen = SingleLevelMiniGameLogicRef.CalculateBonus(rnd10, ReadDataFromExcelRef.RoundTenList);
		roundTen = roundTen + StatusTen;
		Debug.Log("tenRound"+roundTen);
		if(StatusTen == 0)
		{
			zeroBonusCount++;
			if(zeroBonusCount == 3)
			{
			PlayCount+=10;
			Debug.Log("ten "+RepeateNo+" , "+PlayCount);
			checkValue=checkValue+StatusOne+StatusTwo+StatusThree+StatusFour+StatusFive+StatusSix+StatusSeven+StatusEight+StatusNine+StatusTen;
			Debug.Log("Total"+checkValue);
				SingleLevelMiniGameLogicRef.ClearList();
				return;

			}
		}
		int StatusEleven = SingleLevelMiniGameLogicRef.CalculateBonus(rnd11, ReadDataFromExcelRef.RoundElevenList);
		roundEleven = roundEleven + StatusEleven;
		Debug.Log("elevenRound"+roundEleven);
		if(StatusEleven == 0)
		{
			zeroBonusCount++;
			if(zeroBonusCount == 3)
			{
			PlayCount+=11;
			Debug.Log("eleven "+RepeateNo+" , "+PlayCount);
			checkValue=checkValue+StatusOne+StatusTwo+StatusThree+StatusFour+StatusFive+StatusSix+StatusSeven+StatusEight+StatusNine+StatusTen+StatusEleven;
			Debug.Log("Total"+checkValue);
				SingleLevelMiniGameLogicRef.ClearList();
				return;

			}
		}
		int StatusTwelve = SingleLevelMiniGameLogicRef.CalculateBonus(rnd12, ReadDataFromExcelRef.RoundTwelveList);
		roundTwelve = roundTwelve + StatusTwelve;
		Debug.Log("twelevRound"+roundTwelve);
		if(StatusTwelve == 0)
		{
			zeroBonusCount++;
			if(zeroBonusCount == 3)
			{
			PlayCount+=12;
			Debug.Log("twelve "+RepeateNo+" , "+PlayCount);
			checkValue=checkValue+StatusOne+StatusTwo+StatusThree+StatusFour+StatusFive+StatusSix+StatusSeven+StatusEight+StatusNine+StatusTen+StatusEleven+StatusTwelve;
			Debug.Log("Total"+checkValue);
				SingleLevelMiniGameLogicRef.ClearList();
				return;

			}
		}
		int StatusThirteen = SingleLevelMiniGameLogicRef.CalculateBonus(rnd13, ReadDataFromExcelRef.RoundThirteenList);
		roundThirteen = roundThirteen + StatusThirteen;
		Debug.Log("thirteenRound"+roundThirteen);
		if(StatusThirteen == 0)
		{
			zeroBonusCount++;
			if(zeroBonusCount == 3)
			{
			PlayCount+=13;
			Debug.Log("thirteen "+RepeateNo+" , "+PlayCount);
			checkValue=checkValue+StatusOne+StatusTwo+StatusThree+StatusFour+StatusFive+StatusSix+StatusSeven+StatusEight+StatusNine+StatusTen+StatusEleven+StatusTwelve+StatusThirteen;
			Debug.Log("Total"+checkValue);
				SingleLevelMiniGameLogicRef.ClearList();
				return;

			}
		}
		int StatusFourteen = SingleLevelMiniGameLogicRef.CalculateBonus(rnd14, ReadDataFromExcelRef.RoundForteenList);
		roundFourteen = roundFourteen + StatusFourteen;
		Debug.Log("fourteenRound"+roundFourteen);
		if(StatusFourteen == 0)
		{
			zeroBonusCount++;
			if(zeroBonusCount == 3)
			{
			PlayCount+=14;
			Debug.Log("forteen "+RepeateNo+" , "+PlayCount);
			checkValue=checkValue+StatusOne+StatusTwo+StatusThree+StatusFour+StatusFive+StatusSix+StatusSeven+StatusEight+StatusNine+StatusTen+StatusEleven+StatusTwelve+StatusThirteen+StatusFourteen;
			Debug.Log("Total"+checkValue);
				SingleLevelMiniGameLogicRef.ClearList();
				return;

			}
		}
		int StatusFifteen = SingleLevelMiniGameLogicRef.CalculateBonus(rnd15, ReadDataFromExcelRef.RoundFifteenList);
		roundFifteen = roundFifteen + StatusFifteen;
		Debug.Log("fifteenRound"+roundFifteen);
		if(StatusFifteen == 0)
		{
			zeroBonusCount++;
			if(zeroBonusCount == 3)
			{
			// A third zero on round 15 and the fallback below both add 15 to PlayCount and all
			// fifteen bonuses to checkValue.
			PlayCount+=15;
			Debug.Log("fifteen "+RepeateNo+" , "+PlayCount);
			checkValue=checkValue+StatusOne+StatusTwo+StatusThree+StatusFour+StatusFive+StatusSix+StatusSeven+StatusEight+StatusNine+StatusTen+StatusEleven+StatusTwelve+StatusThirteen+StatusFourteen+StatusFifteen;
			Debug.Log("Total"+checkValue);
				SingleLevelMiniGameLogicRef.ClearList();
				return;

			}
		}
		{
			// Reached when fewer than three of the fifteen rounds returned 0. The whole game's
			// bonus is added; for example, fifteen rounds of 2 add 30. The logic object is cleared
			// here just as on the early exits.
			checkValue=checkValue+StatusOne+StatusTwo+StatusThree+StatusFour+StatusFive+StatusSix+StatusSeven+StatusEight+StatusNine+StatusTen+StatusEleven+StatusTwelve+StatusThirteen+StatusFourteen+StatusFifteen;
			PlayCount+=15;
			Debug.Log("PlayCount"+PlayCount);
			Debug.Log("Repeat"+RepeateNo);
			Debug.Log("Total"+checkValue);
			SingleLevelMiniGameLogicRef.ClearList();
		}
	}
	/// <summary>
	/// Simulates one four-level game per call from the fixed tables. All four draws happen before
	/// any check, so rnd1 to rnd4 each advance once per call whatever the outcome. The game then
	/// stops at the first level that returned 0 and adds the bonuses up to and including it.
	/// </summary>
	void TestMultilevel()
	{
		
		// RepeateNo and checkValue are the same counters TestSingleLevel uses.
		RepeateNo++;
		int Status1 = MiniGameLogicRef.CalculateBonus(ProbabilityLevel1, BonusLevel1, rnd1);
		int Status2 = MiniGameLogicRef.CalculateBonus(ProbabilityLevel2, BonusLevel2, rnd2);
		int Status3 = MiniGameLogicRef.CalculateBonus(ProbabilityLevel3, BonusLevel3, rnd3);
		int Status4 = MiniGameLogicRef.CalculateBonus(ProbabilityLevel4, BonusLevel4, rnd4);
		// Example: draws of 3, 4, 0 and 10 stop at level 3 and add 3 + 4 + 0 = 7; level 4's 10 is
		// discarded.
		if (Status1 == 0)
		{
			Debug.Log("first "+RepeateNo+" , "+Status1);
			checkValue+=Status1;
			Debug.Log("Total"+checkValue);
			return;
			
		}
		if (Status2 == 0)
		{
			Debug.Log("second "+RepeateNo+" , "+Status2);
			checkValue=checkValue+Status1+Status2;
			Debug.Log("Total"+checkValue);
			return;
		}
		if (Status3 == 0)
		{
			Debug.Log("third "+RepeateNo+" , "+Status3);
			checkValue=checkValue+Status1+Status2+Status3;
			Debug.Log("Total"+checkValue);
			return;
		}
		if (Status4 == 0)
		{
			Debug.Log("forth "+RepeateNo+" , "+Status4);
			checkValue=checkValue+Status1+Status2+Status3+Status4;
			Debug.Log("Total"+checkValue);
			return;
		}
		// Only a call in which all four levels were nonzero gets past the early returns to the
		// million-call check below.
		checkValue+=Status1+Status2+Status3+Status4;
		Debug.Log("first " + RepeateNo + " , " + Status1);
		Debug.Log("second " + RepeateNo + " , " + Status2);
		Debug.Log("third " + RepeateNo + " , " + Status3);
		Debug.Log("forth " + RepeateNo + " , " + Status4);
		Debug.Log("Total" + checkValue);
		if (RepeateNo >= 1000000)
		{
		CancelInvoke("TestMultilevel");
		}

	}

	void DelayActivationInFrames()
	{
		// Matches on the clicked object's name. Any name outside the five listed leaves every
		// frame as it is, and Frames needs at least five entries for these cases.
		switch (HitObject.name)
		{
		case "FirstLionPic":
			Frames[0].SetActive(true);
			break;
		case "SecondLionPic":
			Frames[1].SetActive(true);
			break;
		case "ThirdLionPic":
			Frames[2].SetActive(true);
			break;
		case "ForthLionPic":
			Frames[3].SetActive(true);
			break;
		case "FifthLionPic":
			Frames[4].SetActive(true);
			break;
		}
	}
}
