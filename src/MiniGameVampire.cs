/*
 * Runs a grave-picking bonus game. LoadMathData reads a multiplier/probability table, LoadGame
 * stores the bet and shows the game, and StartGame deals a drawn total multiplier into a shuffled
 * sequence of prizes. Each click on an unopened grave takes the next sequence entry and adds its
 * prize to totalWin, and the third zero ends play. LevelCompleted reveals the undealt values and
 * applies the game multiplier, then EndGame reports totalWin and resets.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Helpers;
using System.Globalization;

public class MiniGameVampire : MonoBehaviour
{
	public Camera cam;
	
	public UILabel totalMultiplierLabel;
	
	public UILabel failLabel;

	public UILabel outDialogueBoxLabel;

	public UILabel[] remainingValueLabel;

	private long bet;
	private long totalWin;

	private Array2DFloat probabilities = new Array2DFloat();
	System.Random rand = new System.Random();
	List<float> sequence = new List<float>();
	List<float> poolNumbers = new List<float>();
	private int currentMultiplierIndex = -1;
	private bool[] clicked = new bool[15];

	private bool canPlay;

	public GameObject StartDialogueBox;
	public GameObject ExitDialogueBox;
	private int fails;
	private int MiniGameMultiplier;

	private void Awake()
	{
		EventManager.LoadMiniGameEvent += LoadMathData;
		EventManager.StartMiniGameEvent += LoadGame;
	}

	/// <summary>
	/// Expects one row per line, tab-separated: column 0 is a multiplier and column 1 is its
	/// probability. Parsing uses the invariant culture, so '.' is the decimal point.
	/// </summary>
	public void LoadMathData(object data)
	{
		string content = (string)data;
		string[] lines = content.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

		probabilities.value = new float[lines.Length, 2];

		for(int i = 0; i < lines.Length; i++)
		{
			for(int j = 0; j < 2; j++)
			{
				probabilities[i,j] = float.Parse(lines[i].Split(new char[] { '\t' })[j], CultureInfo.InvariantCulture);
			}
		}

		// The game stays hidden until LoadGame activates it.
		gameObject.SetActive(false);

		EventManager.MiniGameLoaded();
	}

	public void LoadGame(object currentBet, object multiplier)
	{
		bet = (long) currentBet;
		MiniGameMultiplier = (int) multiplier;
		gameObject.SetActive(true);
	}

	public void StartGame()
	{
		Audiomanager.Audio.PlayMusic(Music.Creepy);
		StartDialogueBox.SetActive(false);
		currentMultiplierIndex = 0;
		GetSequence();

		canPlay = true;
	}

	public void EndGame()
	{
		Audiomanager.Audio.StopMusic(Music.Creepy);
		// BroadcastMessage sends Reset to every component on this object and its children.
		gameObject.BroadcastMessage("Reset");

		totalMultiplierLabel.text = "0";

		failLabel.text = "0";
		fails = 0;

		currentMultiplierIndex = -1;

		for(int i = 0; i < remainingValueLabel.Length; i++)
		{
			remainingValueLabel[i].text = string.Empty;
			remainingValueLabel[i].alpha = 0.5f;
			clicked[i] = false;
		}

		StartDialogueBox.SetActive(true);
		ExitDialogueBox.SetActive(false);
		gameObject.SetActive(false);

		// Must run before totalWin is cleared below.
		GameController.ControllerInstance.MiniGameOver(totalWin, 4.5f);
		totalWin = 0;
	}

	void ThreadedRun()
	{
		Action sequenceAction = ()=>
		{
			GetSequence();
		};
		ThreadingManager.RunAsync(sequenceAction);
	}

	/// <summary>
	/// Draws 0.001 to 1.000 and returns the multiplier of the first row whose running probability
	/// reaches it. For example, rows (0, 0.5), (6, 0.3), (10, 0.2) and a draw of 0.65 give 6. A
	/// draw beyond the table's total yields 0.
	/// </summary>
	float GetTotalMultiplier()
	{
		// Rounded, as the running sum below, to the draw's thousandths, so a draw of 0.35 falls in a
		// row whose probabilities add up to 0.35.
		double randomValue = Math.Round(rand.Next(1, 1001) * 0.001f, 3);

		float multiplier = 0;
		double cumulativeProbability = 0f;

		for(int i = 0; i < probabilities.MaxRows; i++)
		{
			cumulativeProbability = Math.Round(cumulativeProbability + probabilities[i, 1], 3);

			if(randomValue <= cumulativeProbability)
			{
				multiplier = probabilities[i, 0];
				break;
			}
		}

		return multiplier;
	}

	/// <summary>
	/// Builds sequence so its nonzero values add up to the drawn multiplier, taken from a pool
	/// holding two of each value from 1 to 7.
	/// </summary>
	void GetSequence()
	{
		sequence.Clear();
		poolNumbers.Clear();

		for(float i = 1f; i <= 7f; i++)
		{
			poolNumbers.Add(i);
			poolNumbers.Add(i);
		}

		float multiplier = GetTotalMultiplier();
		// Solves k(k+1) = multiplier for n = 2k. When n is an even whole number the prizes are
		// 1,1,2,2,...,k,k, so 6 gives n = 4 and 1,1,2,2, and 0 gives n = 0 and no prizes.
		float totalNumbers = (-2 + Mathf.Sqrt(4 + 16 * multiplier)) / 2;

		if(totalNumbers % 2 == 0)
		{
			for(int i = 2; i <= totalNumbers; i+=2)
			{
				sequence.Add(i / 2);
				sequence.Add(i / 2);
			}

			RandomizeSequence();
		}

		//Get random numbers
		else
		{
			float sumSequence = 0f;

			// Otherwise values are picked greedily, skipping any that would overshoot and stopping
			// when the sum hits the multiplier exactly.
			if(multiplier <= 35)
			{
				// Each step tries a small value (indices 6 down to 0: 4,3,3,2,2,1,1), then a large
				// one (4,5,5,6,6,7,7 up to 25, else 7,7,6,6,5,5,4). For example, 10 takes 4, 4,
				// then 2.
				for(int i = 6; i >= 0; i--)
				{
					float adjustSum = multiplier - poolNumbers[i] - sumSequence;
					if(adjustSum > 0)
					{
						sequence.Add(poolNumbers[i]);
						sumSequence += poolNumbers[i];
					}

					else if(adjustSum == 0)
					{
						sequence.Add(poolNumbers[i]);
						sumSequence += poolNumbers[i];
						break;
					}

					if(multiplier <= 25)
					{
						adjustSum = multiplier - poolNumbers[13 - i] - sumSequence;
						if(adjustSum > 0)
						{
							sequence.Add(poolNumbers[13 - i]);
							sumSequence += poolNumbers[13 - i];
						}

						else if(adjustSum == 0)
						{
							sequence.Add(poolNumbers[13 - i]);
							sumSequence += poolNumbers[13 - i];
							break;
						}
					}

					else
					{
						adjustSum = multiplier - poolNumbers[i + 7] - sumSequence;
						if(adjustSum > 0)
						{
							sequence.Add(poolNumbers[i + 7]);
							sumSequence += poolNumbers[i + 7];
						}

						else if(adjustSum == 0)
						{
							sequence.Add(poolNumbers[i + 7]);
							sumSequence += poolNumbers[i + 7];
							break;
						}
					}
				}
			}

			else
			{
				// Above 35, all fourteen pool values are tried from largest to smallest.
				for(int i = 13; i >= 0; i--)
				{
					float adjustSum = multiplier - poolNumbers[i] - sumSequence;
					if(adjustSum > 0)
					{
						sequence.Add(poolNumbers[i]);
						sumSequence += poolNumbers[i];
					}

					else if(adjustSum == 0)
					{
						sequence.Add(poolNumbers[i]);
						sumSequence += poolNumbers[i];
						break;
					}
				}
			}

			RandomizeSequence();
		}
	}

	/// <summary>
	/// Removes dealt values from the pool, adds three zeros, shuffles, and pads with zeros to 15
	/// entries. It then forces a zero last and shuffles the rest of the pool for
	/// ShowRemainingValues.
	/// </summary>
	void RandomizeSequence()
	{
		for(int i = 0; i < sequence.Count; i++)
		{
			// Remove drops one occurrence per dealt value, so a value dealt once leaves its twin
			// in the pool.
			poolNumbers.Remove(sequence[i]);
		}

		//Add 3 zeros at the beginning
		sequence.Insert(0, 0);
		sequence.Insert(0, 0);
		sequence.Insert(0, 0);

		DateTime now = DateTime.Now;
		System.Random seedRandom = new System.Random((int)now.Ticks & 0x0F00F00F);
		System.Random random = new System.Random((int)DateTime.Now.Ticks + seedRandom.Next());

		//RANDOMIZE THE SEQUENCE PERFORMING ON EACH ITERATION A SWAP WITH A RANDOM POSITION
		//PERFOMED BY FISHER-YATES SHUFFLE https://es.wikipedia.org/wiki/Algoritmo_Fisher-Yates
		for(int i = sequence.Count; i > 0; i--)
		{
			int k = random.Next(0, i);
			float temp = sequence[k];

			sequence[k] = sequence[i - 1];
			sequence[i - 1] = temp;
		}

		int seqCount = sequence.Count;

		for(int i = seqCount; i < 15; i++)
		{
			// Inserting before the last element leaves the shuffled last entry where the check
			// below looks.
			sequence.Insert(sequence.Count - 1, 0);
		}

		//Ensure a 0 in the last position
		if(sequence[sequence.Count - 1] != 0)
		{
			for(int i = 0; i < sequence.Count; i++)
			{
				if(sequence[i] == 0)
				{
					float temp = sequence[sequence.Count - 1];
					sequence[sequence.Count - 1] = 0;
					sequence[i] = temp;
					break;
				}
			}
		}

		for(int i = poolNumbers.Count; i > 0; i--)
		{
			int k = random.Next(0, i);
			float temp = poolNumbers[k];

			poolNumbers[k] = poolNumbers[i - 1];
			poolNumbers[i - 1] = temp;
		}
	}

	private void Update()
	{
		if(canPlay == false)
			return;

		Ray ray = cam.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, 10) && Input.GetMouseButtonDown(0))
		{
			if(hit.collider.name.Contains("Grave"))
			{
				//Ckecks if the grave was selected previously
				string graveName = hit.collider.name.Substring(5);
				// Names are "Grave" plus a 1-based id, so Grave7 marks clicked[6].
				int graveId = int.Parse(graveName);
				if(clicked[graveId - 1] == true)
					return;

				// The prize comes from the next sequence entry, not from the grave itself, so the
				// dealt order alone decides each pick.
				float multiplier = sequence[currentMultiplierIndex];
				currentMultiplierIndex++;

				// Scaled by BetHandler.totalBet and truncated to whole units when added.
				float graveWin = multiplier * BetHandler.totalBet;
				totalWin += (long)graveWin;

				gameObject.BroadcastMessage("RaiseDead", new string[] { hit.collider.name, graveWin.ToString() });

				totalMultiplierLabel.text = totalWin.ToString();

				if(multiplier == 0)
				{
					Audiomanager.Audio.PlaySfx(SFX.WrongBonus_Corrected);
					fails++;

					failLabel.text = fails.ToString();
				}

				else
				{
					Audiomanager.Audio.PlaySfx(SFX.Bonus_Select3);
				}

				// Three zero picks stop input; the coroutine then reveals the rest and totals the
				// win.
				if(fails == 3)
				{
					canPlay = false;
					StartCoroutine(LevelCompleted());
				}

				clicked[graveId - 1] = true;
			}
		}
	}

	IEnumerator LevelCompleted()
	{
		yield return new WaitForSeconds(2f);

		ShowRemainingValues();

		yield return new WaitForSeconds(2f);

		ExitDialogueBox.SetActive(true);
		totalWin = totalWin * MiniGameMultiplier;

		outDialogueBoxLabel.text = totalWin.ToString();
	}

	void ShowRemainingValues()
	{
		int index = 0;
		// Undealt pool values go to unopened graves in order, at the same bet scale as picks.
		for(int i = 0; i < remainingValueLabel.Length; i++)
		{
			if(clicked[i] == true)
				continue;
			// The pool holds the prizes not dealt; unopened graves show them while they last.
			if(index == poolNumbers.Count)
				break;

			remainingValueLabel[i].text = (poolNumbers[index] * BetHandler.totalBet).ToString();

			index++;
		}
	}

	private void OnDestroy()
	{
		EventManager.LoadMiniGameEvent -= LoadMathData;
		EventManager.StartMiniGameEvent -= LoadGame;
	}
}
