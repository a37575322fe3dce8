/*
 * Runs the unicorn pick bonus. SetProbabilites parses the probabilities, Start collects one tile
 * per child and subscribes to the bonus event, and ShowBonusGame places the tiles over the reel
 * symbols before Activate shows them. Each click on an unpicked tile draws either a multiplier or
 * extra free spins, adds it to SlotMachineBase and displays it. After nTurns picks, GameEnd greys
 * the remaining tiles, runs the callback, queues the animal choice dialog and resets.
 */
using Model.Machine;
using UnityEngine;
using System.Collections;
using System.Globalization;

public class MiniGameUnicorn : MonoBehaviour
{
	/// <summary>
	/// Number of picks per bonus; the pick that reaches it starts GameEnd.
	/// </summary>
	public int nTurns = 5;
	private GameObject[] bonusSprites;
	private PoolManager pool;
	private System.Action unicornCallBack;

	private int currentTurn = 0;
	private float[] choosingProbability;
	private float[] multiplierProbability;
	private float[] freeSpinsProbability;
	private bool[] clicked;

	public void SetProbabilites(string data)
	{
		// Expects at least three non-empty lines of tab-separated values, parsed with invariant
		// culture. The first line holds two values (multiplier vs free spins), and the second and
		// third hold three each (amounts 1 to 3).
		string[] lines = data.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
		choosingProbability = new float[2];
		for (int i = 0; i < 2; i++) {
			choosingProbability [i] = float.Parse (lines [0].Split (new char[]{ '\t' }) [i], CultureInfo.InvariantCulture);
		}
		multiplierProbability = new float[3];
		for (int i = 0; i < 3; i++) {
			multiplierProbability [i] = float.Parse (lines [1].Split (new char[]{ '\t' }) [i], CultureInfo.InvariantCulture);
		}
		freeSpinsProbability = new float[3];
		for (int i = 0; i < 3; i++) {
			freeSpinsProbability [i] = float.Parse (lines [2].Split (new char[]{ '\t' }) [i], CultureInfo.InvariantCulture);
		}

		gameObject.SetActive (false);
	}
	// Use this for initialization
	void Start ()
	{
		int childCount = transform.childCount;
		bonusSprites = new GameObject[childCount];
		// Update indexes clicked by the hit collider's sibling index. That matches these arrays
		// when the collider sits on the direct child.
		clicked = new bool[childCount];
		for (int i = 0; i < childCount; i++) {
			bonusSprites [i] = transform.GetChild (i).gameObject;
			bonusSprites [i].SetActive (false);
		}
		pool = transform.parent.GetComponentInChildren<PoolManager> ();
		EventManager.StartOnReelBonusEvent += ShowBonusGame;
	}

	public void ShowBonusGame(object data)
	{
		unicornCallBack = (System.Action)data;
		gameObject.SetActive (true);
		// Needs at least as many child tiles as there are symbolPointer entries.
		for (int i = 0; i < pool.symbolPointer.Length; i++) {
			bonusSprites [i].transform.position = pool.symbolScripts [pool.symbolPointer [i]].thisTransform.position;
			pool.symbolScripts [pool.symbolPointer [i]].ShowOnReelBonusTransition ();
		}
		StartCoroutine (Activate());
	}

	IEnumerator Activate()
	{
		yield return new WaitForSeconds (2.1f);
		for (int idx = 0; idx < bonusSprites.Length; idx++) {
			bonusSprites [idx].SetActive (true);
		}
	}	

	void Reset()
	{
		currentTurn = 0;
		for (int i = 0; i < clicked.Length; i++) {
			clicked [i] = false;
			bonusSprites [i].transform.GetChild (0).GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 1);
		}
		for (int i = 0; i < pool.symbolPointer.Length; i++) {
			pool.symbolScripts [pool.symbolPointer [i]].HideOnReelBonusTransition ();
		}
		for (int i = 0; i < bonusSprites.Length; i++) {
			bonusSprites [i].SetActive (false);
		}
	}

	int[] CalculateValue()
	{
		int[] reward = new int[2];
		System.Random rand = new System.Random ();
		// The first draw is a multiple of 0.1 in (0.1, 1]. For example, 0.6, 0.4 with a draw of
		// 0.7 gives index 1, free spins. If the sums fall short, index stays -1 and both rewards
		// are 0.
		float draw = rand.Next (1, 11) * 0.1f;
		int index = -1;

		float cumulative = 0;
		for (int i = 0; i < choosingProbability.Length; i++) {
			cumulative += choosingProbability [i];
			if (draw <= cumulative) {
				index = i;
				break;
			}

		}
		switch (index) {
		case 0:
			cumulative = 0;
			// Position i gives i + 1, so the amount is 1, 2 or 3. For example, 0.5, 0.3, 0.2 with
			// a draw of 0.85 gives 2.
			draw = rand.Next (1, 101) * 0.01f;
			for (int i = 0; i < multiplierProbability.Length; i++) {
				cumulative += multiplierProbability [i];
				if (draw <= cumulative) {
					reward [0] = i + 1;
					break;
				}
			}
			// Multipliers add up across picks in the shared SlotMachineBase value.
			SlotMachineBase.Multiplier += reward [0];
			break;
		case 1:
			cumulative = 0;
			draw = rand.Next (1, 101) * 0.01f;
			for (int i = 0; i < freeSpinsProbability.Length; i++) {
				cumulative += freeSpinsProbability [i];
				if (draw <= cumulative) {
					reward [1] = i + 1;
					break;
				}
			}
			SlotMachineBase.CurrentFreeSpins += reward [1];
			SlotMachineBase.freeSpinCount = SlotMachineBase.CurrentFreeSpins;
			break;
		}
		return reward;
	}

	IEnumerator GameEnd()
	{
		yield return new WaitForSeconds (0.5f);
		for (int i = 0; i < clicked.Length; i++) {
			if (!clicked [i]) {
				// Greys unpicked tiles by darkening the sprite on their first child.
				bonusSprites [i].transform.GetChild (0).GetComponent<SpriteRenderer> ().color = new Color (0.5f, 0.5f, 0.5f, 1);
			}
		}
		yield return new WaitForSeconds (2);
		if (unicornCallBack != null) {
			unicornCallBack ();
			unicornCallBack = null;
		}
        
		// Clears the free-spin winnings, then shows the dialog with the accumulated free spins and
		// multiplier.
		CommandQueue.AddAction ((callBack) => {
			SlotMachineBase.FreeSpinWinnedCoins = 0;
			ChooseAnimalDialogBox.Activate(SlotMachineBase.CurrentFreeSpins,  SlotMachineBase.Multiplier,callBack);  
			}, 1f, (int)CommandQueue.CommandQueueActions.SHOW_FOOTER,false);
		
		CoroutineStarter.Instance.StartCoroutine (CommandQueue.StartExecution());		

		// Calls ResetBonusGame on every component at or below this object that has it, such as
		// DisplayTextUnicorn. Reset then hides the tiles and reverses the reel transitions.
		gameObject.BroadcastMessage("ResetBonusGame");
		Reset();
	}

	void Update()
	{
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		if (Physics.Raycast (ray, out hit)) {
			if (Input.GetMouseButtonDown (0) && hit.collider.name == "Unicorn_Bonus") {
				int _index = hit.collider.transform.GetSiblingIndex ();
				// Ignores repeat clicks on a tile and any click after nTurns picks.
				if (!clicked [_index] && currentTurn < nTurns) {
					currentTurn++;
					// GameEnd waits half a second first, so this final pick is still revealed
					// below.
					if (currentTurn == nTurns) {
						StartCoroutine (GameEnd ());
					}				
				
					clicked [_index] = true;
					int[] reward = CalculateValue ();
					// A nonzero multiplier is shown as a multiplier; otherwise the free-spin count
					// is shown, which is 0 if the draw fell through.
					if (reward [0] != 0) {
						hit.collider.transform.GetChild (1).gameObject.SetActive (true);
						hit.collider.transform.GetChild (1).GetComponent<DisplayTextUnicorn> ().ShowMultiplier(reward[0]);
					} else {
						hit.collider.transform.GetChild (1).gameObject.SetActive (true);
						hit.collider.transform.GetChild (1).GetComponent<DisplayTextUnicorn> ().ShowFreeSpin(reward[1]);
					}
				}
			}
		}
	}
	void OnDestroy()
	{
		EventManager.StartOnReelBonusEvent -= ShowBonusGame;
	}
}
