/*
 * Reads tab-separated tables from four text assets under Resources and turns one of them into
 * per-round lists of KeyValueObject pairs, each a probability with a bonus. Awake creates all
 * fifteen lists empty and then calls Load_GameData, which loads every asset and splits it into
 * non-empty lines before StoreData parses them. The lists must exist first because StoreData only
 * appends to them. MiniGameNo picks the table, and only value 2 fills more than the first four
 * lists, while TestSingleLevel in CommonBehaviour reads all fifteen.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

[System.Serializable]
public class ReadDataFromExcel : MonoBehaviour
{

    /// <summary>
    /// Public so other components can read them. Awake replaces whatever the inspector held with
    /// new empty lists.
    /// </summary>
    public List<KeyValueObject> RoundOneList;
    public List<KeyValueObject> RoundTwoList;
    public List<KeyValueObject> RoundThreeList;
    public List<KeyValueObject> RoundFourList;
    public List<KeyValueObject> RoundFiveList;
    public List<KeyValueObject> RoundSixList;
    public List<KeyValueObject> RoundSevenList;
    public List<KeyValueObject> RoundEightList;
    public List<KeyValueObject> RoundNineList;
    public List<KeyValueObject> RoundTenList;
    public List<KeyValueObject> RoundElevenList;
    public List<KeyValueObject> RoundTwelveList;
    public List<KeyValueObject> RoundThirteenList;
    public List<KeyValueObject> RoundForteenList;
    public List<KeyValueObject> RoundFifteenList;
    /// <summary>
    /// Raw text and line arrays of each loaded asset; StoreData reads only MiniGame1Row and
    /// TestGame.
    /// </summary>
    private string BonusInString;
    private string ProbabilityInString;
    private string GametestInString;
    private string MiniGame1InString;
    private string[] BonusRow;
    private string[] ProbabilityRow;
    private string[] TestGame;
    private string[] MiniGame1Row;
    char tempo;
    /// <summary>
    /// A value serialized on the object overrides this default of 1. Values other than 1 or 2 leave
    /// every list empty.
    /// </summary>
    public int MiniGameNo = 1;
    void Awake()
    {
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
        RoundForteenList = new List<KeyValueObject>();
        RoundFifteenList = new List<KeyValueObject>();
        Load_GameData();
    }

    private void Load_GameData()
    {
        // Each asset is looked up by name under a Resources folder. If one is missing or is not a
        // text asset, the cast yields null and reading its text throws, so all four must exist
        // whichever MiniGameNo is chosen.
        TextAsset Bonus = Resources.Load("TestBonus") as TextAsset;
        TextAsset Probability = Resources.Load("TestProbability") as TextAsset;
        TextAsset Gametest = Resources.Load("GameDataTest") as TextAsset;
        TextAsset MiniGame1 = Resources.Load("MiniGame1") as TextAsset;
        BonusInString = Bonus.text;
        ProbabilityInString = Probability.text;
        GametestInString = Gametest.text;
        MiniGame1InString = MiniGame1.text;
        // Splitting on '\n' with RemoveEmptyEntries drops blank lines, so a blank line between the
        // probability and bonus blocks does not shift the row indices StoreData uses. Lines saved
        // with '\r\n' keep a trailing '\r', which the number parsers accept as trailing white
        // space.
        BonusRow = BonusInString.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        ProbabilityRow = ProbabilityInString.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        TestGame = GametestInString.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        MiniGame1Row = MiniGame1InString.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        StoreData();
    }

    private void StoreData()
    {
        // MiniGameNo is set on the object: 1 reads MiniGame1 (four rounds), 2 reads GameDataTest
        // (fifteen rounds).
        if (MiniGameNo == 1)
        {
            // Rows 0-4 hold probabilities as floats and rows 5-9 hold bonuses as ints; tab column c is
            // round c+1. Example: row 0 column 2 paired with row 5 column 2 becomes the first
            // entry of RoundThreeList.
            int probabilityRowIndex = 0;
            int bonusRowIndex = 5;
            for (int rows = 0; rows < 5; rows++)
            {
                // The probability is parsed with the invariant culture, so '.' is the decimal mark
                // under any device locale, while the bonus uses the current culture. Fewer than
                // ten non-empty lines, fewer than four tab-separated fields in a row, or a
                // non-numeric cell throws out of Awake and leaves the lists partly filled.
                RoundOneList.Add(new KeyValueObject(float.Parse(MiniGame1Row[probabilityRowIndex].Split('\t')[0], CultureInfo.InvariantCulture), int.Parse(MiniGame1Row[bonusRowIndex].Split('\t')[0])));
                RoundTwoList.Add(new KeyValueObject(float.Parse(MiniGame1Row[probabilityRowIndex].Split('\t')[1], CultureInfo.InvariantCulture), int.Parse(MiniGame1Row[bonusRowIndex].Split('\t')[1])));
                RoundThreeList.Add(new KeyValueObject(float.Parse(MiniGame1Row[probabilityRowIndex].Split('\t')[2], CultureInfo.InvariantCulture), int.Parse(MiniGame1Row[bonusRowIndex].Split('\t')[2])));
                RoundFourList.Add(new KeyValueObject(float.Parse(MiniGame1Row[probabilityRowIndex].Split('\t')[3], CultureInfo.InvariantCulture), int.Parse(MiniGame1Row[bonusRowIndex].Split('\t')[3])));
                probabilityRowIndex++;
                bonusRowIndex++;
            }

        }
        if (MiniGameNo == 2)
        {

            // Same layout scaled up: rows 0-14 hold probabilities, rows 15-29 hold bonuses, and 15
            // columns give 15 rounds of 15 entries each.
            int probabilityRowIndex = 0;
            int bonusRowIndex = 15;
            for (int rows = 0; rows < 15; rows++)
            {
                // Needs at least 30 non-empty lines with 15 tab-separated fields each; the same
                // failure rules as the four-round table apply.
                RoundOneList.Add(new KeyValueObject(float.Parse(TestGame[probabilityRowIndex].Split('\t')[0], CultureInfo.InvariantCulture), int.Parse(TestGame[bonusRowIndex].Split('\t')[0])));
                RoundTwoList.Add(new KeyValueObject(float.Parse(TestGame[probabilityRowIndex].Split('\t')[1], CultureInfo.InvariantCulture), int.Parse(TestGame[bonusRowIndex].Split('\t')[1])));
                RoundThreeList.Add(new KeyValueObject(float.Parse(TestGame[probabilityRowIndex].Split('\t')[2], CultureInfo.InvariantCulture), int.Parse(TestGame[bonusRowIndex].Split('\t')[2])));
                RoundFourList.Add(new KeyValueObject(float.Parse(TestGame[probabilityRowIndex].Split('\t')[3], CultureInfo.InvariantCulture), int.Parse(TestGame[bonusRowIndex].Split('\t')[3])));
                RoundFiveList.Add(new KeyValueObject(float.Parse(TestGame[probabilityRowIndex].Split('\t')[4], CultureInfo.InvariantCulture), int.Parse(TestGame[bonusRowIndex].Split('\t')[4])));
                RoundSixList.Add(new KeyValueObject(float.Parse(TestGame[probabilityRowIndex].Split('\t')[5], CultureInfo.InvariantCulture), int.Parse(TestGame[bonusRowIndex].Split('\t')[5])));
                RoundSevenList.Add(new KeyValueObject(float.Parse(TestGame[probabilityRowIndex].Split('\t')[6], CultureInfo.InvariantCulture), int.Parse(TestGame[bonusRowIndex].Split('\t')[6])));
                RoundEightList.Add(new KeyValueObject(float.Parse(TestGame[probabilityRowIndex].Split('\t')[7], CultureInfo.InvariantCulture), int.Parse(TestGame[bonusRowIndex].Split('\t')[7])));
                RoundNineList.Add(new KeyValueObject(float.Parse(TestGame[probabilityRowIndex].Split('\t')[8], CultureInfo.InvariantCulture), int.Parse(TestGame[bonusRowIndex].Split('\t')[8])));
                RoundTenList.Add(new KeyValueObject(float.Parse(TestGame[probabilityRowIndex].Split('\t')[9], CultureInfo.InvariantCulture), int.Parse(TestGame[bonusRowIndex].Split('\t')[9])));
                RoundElevenList.Add(new KeyValueObject(float.Parse(TestGame[probabilityRowIndex].Split('\t')[10], CultureInfo.InvariantCulture), int.Parse(TestGame[bonusRowIndex].Split('\t')[10])));
                RoundTwelveList.Add(new KeyValueObject(float.Parse(TestGame[probabilityRowIndex].Split('\t')[11], CultureInfo.InvariantCulture), int.Parse(TestGame[bonusRowIndex].Split('\t')[11])));
                RoundThirteenList.Add(new KeyValueObject(float.Parse(TestGame[probabilityRowIndex].Split('\t')[12], CultureInfo.InvariantCulture), int.Parse(TestGame[bonusRowIndex].Split('\t')[12])));
                RoundForteenList.Add(new KeyValueObject(float.Parse(TestGame[probabilityRowIndex].Split('\t')[13], CultureInfo.InvariantCulture), int.Parse(TestGame[bonusRowIndex].Split('\t')[13])));
                RoundFifteenList.Add(new KeyValueObject(float.Parse(TestGame[probabilityRowIndex].Split('\t')[14], CultureInfo.InvariantCulture), int.Parse(TestGame[bonusRowIndex].Split('\t')[14])));
                probabilityRowIndex++;
                bonusRowIndex++;

            }
            // Logs the bonus of each of the fifteen RoundOneList entries, one line each.
            for (int i = 0; i < RoundOneList.Count; i++)
            {
                Debug.Log(RoundOneList[i].Bonus);
            }
        }
    }
}
