/*
 * Runs one million simulated plays of a step-by-step bonus game and logs where each play ends and
 * what it paid. Awake fills thirteen draw tables from a tab-separated text asset, and Start then
 * schedules TestSingleLevel every 0.01 seconds. Each call plays one game: a life counter starting
 * at 4 drops by one per step, each step draws from its own table through MiniGameLogicRef, and
 * draws of 10, 11 or 12 add lives. When lives reach zero, the draws' amounts go into checkValue,
 * the counter for that step rises, and ClearList is called on the shared MiniGameLogic.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using System.Globalization;


public class FairyMiniGameLogic : MonoBehaviour {

	/// <summary>
	/// One draw table per step, each filled from one column of the data file with 13 probability
	/// and bonus pairs.
	/// </summary>
	private List<KeyValueObject> RoundOneList;
	private List<KeyValueObject> RoundTwoList;
	private List<KeyValueObject> RoundThreeList;
	private List<KeyValueObject> RoundFourList;
	private List<KeyValueObject> RoundFiveList;
	private List<KeyValueObject> RoundSixList;
	private List<KeyValueObject> RoundSevenList;
	private List<KeyValueObject> RoundEightList;
	private List<KeyValueObject> RoundNineList;
	private List<KeyValueObject> RoundTenList;
	private List<KeyValueObject> RoundElevenList;
	private List<KeyValueObject> RoundTwelveList;
	private List<KeyValueObject> RoundThirteenList;
	
	/// <summary>
	/// A single generator serves every draw of every play, so all plays follow one continuing
	/// pseudo-random sequence.
	/// </summary>
	System.Random rnd1 = new System.Random ();

	public TextAsset txtAsset;

	/// <summary>
	/// Number of plays that ended on each step, printed together whenever a play ends.
	/// </summary>
	private float roundOne;
	private float roundTwo;
	private float roundThree;
	private float roundFour;
	private float roundFive;
	private float roundSix;
	private float roundSeven;
	private float roundEight;
	private float roundNine;
	private float roundTen;
	private float roundEleven;
	private float roundTwelve;
	private float roundThirteen;

	/// <summary>
	/// Plays started so far. As a float it still counts exactly up to the one-million limit, which
	/// is far below 2^24, the point where adding 1 stops being exact.
	/// </summary>
	private float RepeateNo;
	 /// <summary>
	 /// Running sum of element 0 of every draw made in plays that ran out of lives.
	 /// </summary>
	 private double checkValue;

	/// <summary>
	/// Lives left in the current play, reset to 4 at the start of every call.
	/// </summary>
	private int Life;
	private int initialValue;
	/// <summary>
	/// Its CalculateFairyBonus performs every draw, and its ClearList is called once at the end of
	/// each play that runs out of lives.
	/// </summary>
	private MiniGameLogic MiniGameLogicRef;

	/// <summary>
	/// Awake runs before Start, so the tables are filled before the first scheduled play.
	/// </summary>
	private void Awake () {

		MiniGameLogicRef = new MiniGameLogic ();

		Load_GameData (txtAsset);
	}

	public void Load_GameData (TextAsset txtData) {
		// New lists replace any earlier ones, so calling this again does not append to old data.
		RoundOneList = new List<KeyValueObject> ();
		RoundTwoList = new List<KeyValueObject> ();
		RoundThreeList = new List<KeyValueObject> ();
		RoundFourList = new List<KeyValueObject> ();
		RoundFiveList = new List<KeyValueObject> ();
		RoundSixList = new List<KeyValueObject> ();
		RoundSevenList = new List<KeyValueObject> ();
		RoundEightList = new List<KeyValueObject> ();
		RoundNineList = new List<KeyValueObject> ();
		RoundTenList = new List<KeyValueObject> ();
		RoundElevenList = new List<KeyValueObject> ();
		RoundTwelveList = new List<KeyValueObject> ();
		RoundThirteenList = new List<KeyValueObject> ();

		string data = txtData.text;

		// Empty lines are dropped, so blank lines do not shift the bonus rows out of step with the
		// probability rows.
		string[] parsingData = data.Split (new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);

		for (int i = 0, j = 13; i < 13; i++, j++) {
			// Probabilities are read with a decimal point whatever the device's culture; a malformed
			// cell throws, which aborts loading partway through.
			RoundOneList.Add (new KeyValueObject (float.Parse (parsingData [i].Split (new char[] { '\t' })[0], CultureInfo.InvariantCulture), int.Parse (parsingData [j].Split (new char[] { '\t' })[0])));
			RoundTwoList.Add (new KeyValueObject (float.Parse (parsingData [i].Split (new char[] { '\t' })[1], CultureInfo.InvariantCulture), int.Parse (parsingData [j].Split (new char[] { '\t' })[1])));
			RoundThreeList.Add (new KeyValueObject (float.Parse (parsingData [i].Split (new char[] { '\t' })[2], CultureInfo.InvariantCulture), int.Parse (parsingData [j].Split (new char[] { '\t' })[2])));
			RoundFourList.Add (new KeyValueObject (float.Parse (parsingData [i].Split (new char[] { '\t' })[3], CultureInfo.InvariantCulture), int.Parse (parsingData [j].Split (new char[] { '\t' })[3])));
			RoundFiveList.Add (new KeyValueObject (float.Parse (parsingData [i].Split (new char[] { '\t' })[4], CultureInfo.InvariantCulture), int.Parse (parsingData [j].Split (new char[] { '\t' })[4])));
			RoundSixList.Add (new KeyValueObject (float.Parse (parsingData [i].Split (new char[] { '\t' })[5], CultureInfo.InvariantCulture), int.Parse (parsingData [j].Split (new char[] { '\t' })[5])));
			RoundSevenList.Add (new KeyValueObject (float.Parse (parsingData [i].Split (new char[] { '\t' })[6], CultureInfo.InvariantCulture), int.Parse (parsingData [j].Split (new char[] { '\t' })[6])));
			RoundEightList.Add (new KeyValueObject (float.Parse (parsingData [i].Split (new char[] { '\t' })[7], CultureInfo.InvariantCulture), int.Parse (parsingData [j].Split (new char[] { '\t' })[7])));
			RoundNineList.Add (new KeyValueObject (float.Parse (parsingData [i].Split (new char[] { '\t' })[8], CultureInfo.InvariantCulture), int.Parse (parsingData [j].Split (new char[] { '\t' })[8])));
			RoundTenList.Add (new KeyValueObject (float.Parse (parsingData [i].Split (new char[] { '\t' })[9], CultureInfo.InvariantCulture), int.Parse (parsingData [j].Split (new char[] { '\t' })[9])));
			RoundElevenList.Add (new KeyValueObject (float.Parse (parsingData [i].Split (new char[] { '\t' })[10], CultureInfo.InvariantCulture), int.Parse (parsingData [j].Split (new char[] { '\t' })[10])));
			RoundTwelveList.Add (new KeyValueObject (float.Parse (parsingData [i].Split (new char[] { '\t' })[11], CultureInfo.InvariantCulture), int.Parse (parsingData [j].Split (new char[] { '\t' })[11])));
			RoundThirteenList.Add (new KeyValueObject (float.Parse (parsingData [i].Split (new char[] { '\t' })[12], CultureInfo.InvariantCulture), int.Parse (parsingData [j].Split (new char[] { '\t' })[12])));
		}
	}

	void Start () {
		// The first play starts at once, and repeats follow every 0.01 seconds until the count
		// reaches the limit.
		InvokeRepeating ("TestSingleLevel", 0, 0.01f);
	}

	/// <summary>
	/// Plays one game of at most thirteen steps. Every step draws from the next table, subtracts a
	/// life and reads element 1 of the result: 10, 11 and 12 add 2, 3 and 4 lives, a net change of
	/// +1, +2 or +3 for that step. From step four on, any other value that leaves Life at 0 ends
	/// the play.
	/// </summary>
	void TestSingleLevel () {
		int takeStep = 0;
		// Per-play state resets here, while the counters and checkValue in fields carry over
		// between calls.
		Life = 4;
		initialValue = 0;

		// CancelInvoke only stops later calls, so this call returns without a round: exactly
		// 1,000,000 rounds execute.
		if (RepeateNo >= 1000000) {
			CancelInvoke ("TestSingleLevel");
			return;
		}
		RepeateNo++;

		int[] bonus = {
			0, 0
		};

		// First Step
		bonus = MiniGameLogicRef.CalculateFairyBonus (RoundOneList, rnd1);
		// The first three steps need no end check: Life starts at 4 and falls by at most one per
		// step, so it is still at least 1 after step three.
		Life--;//--3
		// Element 1 of the draw chooses the extra lives; any other value leaves only the
		// decrement.
		if (bonus [1] == 10) {
			Life += 2;
		}
		else if (bonus [1] == 11) {
			Life += 3;
		}
		else if (bonus [1] == 12) {
			Life += 4;
		}

		// TakeStep 1
		int[] bonus1 = MiniGameLogicRef.CalculateFairyBonus (RoundTwoList, rnd1);
		Life--;//--2
		if (bonus1 [1] == 10) {
			Life += 2;
		}
		else if (bonus1 [1] == 11) {
			Life += 3;
		}
		else if (bonus1 [1] == 12) {
			Life += 4;
		}

		// TakeStep 2
		int[] bonus2 = MiniGameLogicRef.CalculateFairyBonus (RoundThreeList, rnd1);
		Life--;//--1
		if (bonus2 [1] == 10) {
			Life += 2;
		}
		else if (bonus2 [1] == 11) {
			Life += 3;
		}
		else if (bonus2 [1] == 12) {
			Life += 4;
		}

		// Take step 3
		int[] bonus3 = MiniGameLogicRef.CalculateFairyBonus (RoundFourList, rnd1);
		Life--;//0
		if (bonus3 [1] == 10) {
			Life += 2;
		}
		else if (bonus3 [1] == 11) {
			Life += 3;
		}
		else if (bonus3 [1] == 12) {
			Life += 4;
		}
		else if (Life == 0) {
			UnityEngine.Debug.Log ("forth" + RepeateNo);
			// Only plays that run out of lives add to checkValue, and each adds element 0 of every
			// draw it made, here four.
			checkValue = checkValue + bonus [0] + bonus1 [0] + bonus2 [0] + bonus3 [0];
			UnityEngine.Debug.Log ("Total" + checkValue);
			// Called only on these ending paths, before the next scheduled play begins.
			MiniGameLogicRef.ClearList ();
			roundFour++;
			UnityEngine.Debug.Log ("first" + roundOne + "Second" + roundTwo + "Third" + roundThree + "Forth" + roundFour + "Fifth" + roundFive + "Sixth" + roundSix + "Seventh" + roundSeven + "Eighth" + roundEight + "Nine" + roundNine + "Ten" + roundTen + "Eleven" + roundEleven + "Twelve" + roundTwelve + "Thirteen" + roundThirteen);
			// Returning skips the later steps; the next scheduled call starts a new play.
			return;
		}

		// Take Step 4
		var bonus4 = MiniGameLogicRef.CalculateFairyBonus (RoundFiveList, rnd1);
		Life--;
		if (bonus4 [1] == 10) {
			Life += 2;
		}
		else if (bonus4 [1] == 11) {
			Life += 3;
		}
		else if (bonus4 [1] == 12) {
			Life += 4;
		}
		else if (Life == 0) {
			UnityEngine.Debug.Log ("fifth" + RepeateNo);
			checkValue = checkValue + bonus [0] + bonus1 [0] + bonus2 [0] + bonus3 [0] + bonus4 [0];
			UnityEngine.Debug.Log ("Total" + checkValue);
			MiniGameLogicRef.ClearList ();
			roundFive++;
			UnityEngine.Debug.Log ("first" + roundOne + "Second" + roundTwo + "Third" + roundThree + "Forth" + roundFour + "Fifth" + roundFive + "Sixth" + roundSix + "Seventh" + roundSeven + "Eighth" + roundEight + "Nine" + roundNine + "Ten" + roundTen + "Eleven" + roundEleven + "Twelve" + roundTwelve + "Thirteen" + roundThirteen);
			return;
		}

		// Take Step 5
		var bonus5 = MiniGameLogicRef.CalculateFairyBonus (RoundSixList, rnd1);
		Life--;
		if (bonus5 [1] == 10) {
			Life += 2;
		}
		else if (bonus5 [1] == 11) {
			Life += 3;
		}
		else if (bonus5 [1] == 12) {
			Life += 4;
		}
		else if (Life == 0) {
			UnityEngine.Debug.Log ("sixth" + RepeateNo);
			checkValue = checkValue + bonus [0] + bonus1 [0] + bonus2 [0] + bonus3 [0] + bonus4 [0] + bonus5 [0];

			UnityEngine.Debug.Log ("Total" + checkValue);
			MiniGameLogicRef.ClearList ();
			roundSix++;
			UnityEngine.Debug.Log ("first" + roundOne + "Second" + roundTwo + "Third" + roundThree + "Forth" + roundFour + "Fifth" + roundFive + "Sixth" + roundSix + "Seventh" + roundSeven + "Eighth" + roundEight + "Nine" + roundNine + "Ten" + roundTen + "Eleven" + roundEleven + "Twelve" + roundTwelve + "Thirteen" + roundThirteen);
			return;
		}

		// Take Step 6
		var bonus6 = MiniGameLogicRef.CalculateFairyBonus (RoundSevenList, rnd1);
		Life--;
		if (bonus6 [1] == 10) {
			Life += 2;
		}
		else if (bonus6 [1] == 11) {
			Life += 3;
		}
		else if (bonus6 [1] == 12) {
			Life += 4;
		}
		else if (Life == 0) {
			UnityEngine.Debug.Log ("seventh" + RepeateNo);
			checkValue = checkValue + bonus [0] + bonus1 [0] + bonus2 [0] + bonus3 [0] + bonus4 [0] + bonus5 [0] + bonus6 [0];
			UnityEngine.Debug.Log ("Total" + checkValue);
			MiniGameLogicRef.ClearList ();
			roundSeven++;
			UnityEngine.Debug.Log ("first" + roundOne + "Second" + roundTwo + "Third" + roundThree + "Forth" + roundFour + "Fifth" + roundFive + "Sixth" + roundSix + "Seventh" + roundSeven + "Eighth" + roundEight + "Nine" + roundNine + "Ten" + roundTen + "Eleven" + roundEleven + "Twelve" + roundTwelve + "Thirteen" + roundThirteen);
			return;
		}

		// Take Step 7
		var bonus7 = MiniGameLogicRef.CalculateFairyBonus (RoundEightList, rnd1);
		Life--;
		if (bonus7 [1] == 10) {
			Life += 2;
		}
		else if (bonus7 [1] == 11) {
			Life += 3;
		}
		else if (bonus7 [1] == 12) {
			Life += 4;
		}
		else if (Life == 0) {
			UnityEngine.Debug.Log ("eighth" + RepeateNo);
			checkValue = checkValue + bonus [0] + bonus1 [0] + bonus2 [0] + bonus3 [0] + bonus4 [0] + bonus5 [0] + bonus6 [0] + bonus7 [0];
			UnityEngine.Debug.Log ("Total" + checkValue);
			MiniGameLogicRef.ClearList ();
			roundEight++;
			UnityEngine.Debug.Log ("first" + roundOne + "Second" + roundTwo + "Third" + roundThree + "Forth" + roundFour + "Fifth" + roundFive + "Sixth" + roundSix + "Seventh" + roundSeven + "Eighth" + roundEight + "Nine" + roundNine + "Ten" + roundTen + "Eleven" + roundEleven + "Twelve" + roundTwelve + "Thirteen" + roundThirteen);
			return;
		}

		// Take Step 8
		var bonus8 = MiniGameLogicRef.CalculateFairyBonus (RoundNineList, rnd1);
		Life--;
		if (bonus8 [1] == 10) {
			Life += 2;
		}
		else if (bonus8 [1] == 11) {
			Life += 3;
		}
		else if (bonus8 [1] == 12) {
			Life += 4;
		}
		else if (Life == 0) {
			UnityEngine.Debug.Log ("ninth" + RepeateNo);
			checkValue = checkValue + bonus [0] + bonus1 [0] + bonus2 [0] + bonus3 [0] + bonus4 [0] + bonus5 [0] + bonus6 [0] + bonus7 [0] + bonus8 [0];
			UnityEngine.Debug.Log ("Total" + checkValue);
			MiniGameLogicRef.ClearList ();
			roundNine++;
			UnityEngine.Debug.Log ("first" + roundOne + "Second" + roundTwo + "Third" + roundThree + "Forth" + roundFour + "Fifth" + roundFive + "Sixth" + roundSix + "Seventh" + roundSeven + "Eighth" + roundEight + "Nine" + roundNine + "Ten" + roundTen + "Eleven" + roundEleven + "Twelve" + roundTwelve + "Thirteen" + roundThirteen);
			return;
		}

		// Take Step 9
		var bonus9 = MiniGameLogicRef.CalculateFairyBonus (RoundTenList, rnd1);
		Life--;
		if (bonus9 [1] == 10) {
			Life += 2;
		}
		else if (bonus9 [1] == 11) {
			Life += 3;
		}
		else if (bonus9 [1] == 12) {
			Life += 4;
		}
		else if (Life == 0) {
			UnityEngine.Debug.Log ("tenth" + RepeateNo);
			checkValue = checkValue + bonus [0] + bonus1 [0] + bonus2 [0] + bonus3 [0] + bonus4 [0] + bonus5 [0] + bonus6 [0] + bonus7 [0] + bonus8 [0] + bonus9 [0];
			UnityEngine.Debug.Log ("Total" + checkValue);
			MiniGameLogicRef.ClearList ();
			roundTen++;

			UnityEngine.Debug.Log ("first" + roundOne + "Second" + roundTwo + "Third" + roundThree + "Forth" + roundFour + "Fifth" + roundFive + "Sixth" + roundSix + "Seventh" + roundSeven + "Eighth" + roundEight + "Nine" + roundNine + "Ten" + roundTen + "Eleven" + roundEleven + "Twelve" + roundTwelve + "Thirteen" + roundThirteen);
			return;
		}

		// Take Step 10
		var bonus10 = MiniGameLogicRef.CalculateFairyBonus (RoundElevenList, rnd1);
		Life--;
		if (bonus10 [1] == 10) {
			Life += 2;
		}
		else if (bonus10 [1] == 11) {
			Life += 3;
		}
		else if (bonus10 [1] == 12) {
			Life += 4;
		}
		else if (Life == 0) {
			UnityEngine.Debug.Log ("eleventh" + RepeateNo);
			checkValue = checkValue + bonus [0] + bonus1 [0] + bonus2 [0] + bonus3 [0] + bonus4 [0] + bonus5 [0] + bonus6 [0] + bonus7 [0] + bonus8 [0] + bonus9 [0] + bonus10 [0];
			UnityEngine.Debug.Log ("Total" + checkValue);
			MiniGameLogicRef.ClearList ();
			roundEleven++;
			UnityEngine.Debug.Log ("first" + roundOne + "Second" + roundTwo + "Third" + roundThree + "Forth" + roundFour + "Fifth" + roundFive + "Sixth" + roundSix + "Seventh" + roundSeven + "Eighth" + roundEight + "Nine" + roundNine + "Ten" + roundTen + "Eleven" + roundEleven + "Twelve" + roundTwelve + "Thirteen" + roundThirteen);
			return;
		}

		// Take Step 11
		var bonus11 = MiniGameLogicRef.CalculateFairyBonus (RoundTwelveList, rnd1);
		Life--;
		if (bonus11 [1] == 10) {
			Life += 2;
		}
		else if (bonus11 [1] == 11) {
			Life += 3;
		}
		else if (bonus11 [1] == 12) {
			Life += 4;
		}
		else if (Life == 0) {
			UnityEngine.Debug.Log ("twelveth" + RepeateNo);
			checkValue = checkValue + bonus [0] + bonus1 [0] + bonus2 [0] + bonus3 [0] + bonus4 [0] + bonus5 [0] + bonus6 [0] + bonus7 [0] + bonus8 [0] + bonus9 [0] + bonus10 [0] + bonus11 [0];
			UnityEngine.Debug.Log ("Total" + checkValue);
			MiniGameLogicRef.ClearList ();
			roundTwelve++;
			UnityEngine.Debug.Log ("first" + roundOne + "Second" + roundTwo + "Third" + roundThree + "Forth" + roundFour + "Fifth" + roundFive + "Sixth" + roundSix + "Seventh" + roundSeven + "Eighth" + roundEight + "Nine" + roundNine + "Ten" + roundTen + "Eleven" + roundEleven + "Twelve" + roundTwelve + "Thirteen" + roundThirteen);
			return;
		}

		// Take Step 12
		var bonus12 = MiniGameLogicRef.CalculateFairyBonus (RoundThirteenList, rnd1);
		Life--;
		if (bonus12 [1] == 10) {
			Life += 2;
		}
		else if (bonus12 [1] == 11) {
			Life += 3;
		}
		else if (bonus12 [1] == 12) {
			Life += 4;
		}
		else if (Life == 0) {
			UnityEngine.Debug.Log ("thirteenth" + RepeateNo);
			checkValue = checkValue + bonus [0] + bonus1 [0] + bonus2 [0] + bonus3 [0] + bonus4 [0] + bonus5 [0] + bonus6 [0] + bonus7 [0] + bonus8 [0] + bonus9 [0] + bonus10 [0] + bonus11 [0] + bonus12 [0];
			UnityEngine.Debug.Log ("Total" + checkValue);
			MiniGameLogicRef.ClearList ();
			roundThirteen++;
			UnityEngine.Debug.Log ("first" + roundOne + "Second" + roundTwo + "Third" + roundThree + "Forth" + roundFour + "Fifth" + roundFive + "Sixth" + roundSix + "Seventh" + roundSeven + "Eighth" + roundEight + "Nine" + roundNine + "Ten" + roundTen + "Eleven" + roundEleven + "Twelve" + roundTwelve + "Thirteen" + roundThirteen);
			return;
		}
	}
}
