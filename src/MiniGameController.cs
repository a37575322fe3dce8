using System.Collections;
using UnityEngine;
using Network.Data;

/// <summary>
/// Scene object of GamePlay that brings in the machine's bonus (mini) game and starts it. The
/// bonus game's root script subscribes to LoadMiniGame and StartMiniGame in its Awake, reads its
/// table on LoadMiniGame and then raises MiniGameLoaded itself.
/// </summary>
public class MiniGameController : MonoBehaviour
{
    public static MiniGameController Instance { get; private set; }

    bool loaded;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Instantiates the bonus prefab and hands its root the bonus table. A machine with no bonus
    /// prefab is reported loaded at once, since GameController waits for MiniGameLoaded.
    /// </summary>
    public IEnumerator loadMiniGames(MiniGameServerData data)
    {
        loaded = data.bundleData != null;
        if (!loaded)
        {
            EventManager.MiniGameLoaded();
            yield break;
        }

        // The root subscribes in its Awake, which runs as it is instantiated.
        GameObject miniGame = Instantiate(data.bundleData) as GameObject;
        miniGame.name = data.bundleData.name;

        // The loaders put the table text in miniGameMathText; the TextAsset is the other form.
        string table = data.miniGameMathText;
        if (string.IsNullOrEmpty(table) && data.maths != null)
        {
            table = data.maths.text;
        }
        EventManager.LoadMiniGame(table);
    }

    /// <summary>
    /// The root unboxes the bet as long and the multiplier as int. A machine that loaded no bonus
    /// game (a scripted bonus can still land on it) ends the bonus at once, with nothing won.
    /// </summary>
    public void startMiniGame(long totalBet, int multiplier)
    {
        if (!loaded)
        {
            StartCoroutine(EndWithNothingWon());
            return;
        }
        EventManager.StartMiniGame(totalBet, multiplier);
    }

    /// <summary>Ends the bonus a frame later, once the start has gone through as for a real one.</summary>
    IEnumerator EndWithNothingWon()
    {
        yield return null;
        GameController.ControllerInstance.MiniGameOver(0, 0);
    }
}
