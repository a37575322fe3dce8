/*
 * Stores a mini-game number and splits a given text asset into its non-empty newline-separated
 * rows, then calls StoreData, whose body is empty, so no row is parsed.
 */
using UnityEngine;

[System.Serializable]
public class ReadDataFromText {

    private string MiniGameInString;
    private int MiniGameNo;
    private string[] MiniGameRow;
    public void Load_GameData(TextAsset txtData, int miniGameNo)
    {
        this.MiniGameNo = miniGameNo;
        MiniGameInString = txtData.text;
        MiniGameRow = MiniGameInString.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        StoreData();
    }

    private void StoreData()
    {
    }
}
