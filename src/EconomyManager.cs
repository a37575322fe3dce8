/*
 * Holds the player's economy state as static properties that read and write straight through to
 * one shared SaveData object, so any code can reach coins, XP, level, bets, unlocked machines and
 * spin counts without a reference to this component. Awake builds the EconomyData and then runs
 * Initialize, which loads the saved state and falls back to defaults when both coins and XP are
 * zero. Machine unlocks are bits in an integer mask. XP changes are rounded up and announced
 * through EventManager. SaveDataToFile writes locally and may push the data to the server.
 */
using UnityEngine;
using Game.SlotGame.Server;

public class EconomyManager : MonoBehaviour 
{
	public static EconomyData data { get; private set; }
	/// <summary>
	/// Each static property here forwards to saveData, so none of them can be read or written until
	/// Initialize has created it.
	/// </summary>
	public static int currentLevel { get { return saveData.level; } set { saveData.level = value; } }
	public static long betPerLine { get { return saveData.betPerLine; } set { saveData.betPerLine = value; } }
	public static double totalCoins { get { return saveData.totalCoins; } set { saveData.totalCoins = value; } }
	public static double totalXp { get { return saveData.totalXp; } private set { saveData.totalXp = value; } }
	public const float xpProbability = .3f;
	private const float betToXpRatio = 1f;
	public const int hourlyBonusGap = 2;
	public const int hourlyBonusMultiplier = 2;
	public float startingCoins = 0;
	public static int betIndex { get { return saveData.betIndex; } set { saveData.betIndex = value; } }
	public static int lockMask { get { return saveData.lockMask; } private set { saveData.lockMask = value; } }
	public static int LoyaltyLevel { get { return saveData.loyality; } set { saveData.loyality = value; } }
	public static int[] celebrationCount { get { return saveData.celebrationCount; } set { saveData.celebrationCount = value; } }
	public static long[] celebrationReward { get { return saveData.celebrationReward; } set { saveData.celebrationReward = value; } }
	public static long totalSpins { get { return saveData.totalSpins; } set { saveData.totalSpins = value; } }
	public static long secondmachineSpins { get { return saveData.secondmachineSpins; } set { saveData.secondmachineSpins = value; } }
	public static long firstmachineSpins { get { return saveData.firstmachineSpins; } set { saveData.firstmachineSpins = value; } }
	public static long atlantisSpins { get { return saveData.atlantisSpins; } set { saveData.atlantisSpins = value; } }
	public static long wildsafariSpins { get { return saveData.wildsafariSpins; } set { saveData.wildsafariSpins = value; } }
	public static long vampireSpins { get { return saveData.vampireSpins; } set { saveData.vampireSpins = value; } }
	public static long geishaSpins { get { return saveData.geishaSpins; } set { saveData.geishaSpins = value; } }
	public static long gladiatorSpins { get { return saveData.gladiatorSpins; } set { saveData.gladiatorSpins = value; } }
	public static long pirateSpins { get { return saveData.pirateSpins; } set { saveData.pirateSpins = value; } }
	public static long goldSpins { get { return saveData.goldSpins; } set { saveData.goldSpins = value; } }
	public static long junglemadnessSpins { get { return saveData.junglemadnessSpins; } set { saveData.junglemadnessSpins = value; } }
	public static long mayanSpins { get { return saveData.mayanSpins; } set { saveData.mayanSpins = value; } }
	public static long unicornSpins { get { return saveData.unicornSpins; } set { saveData.unicornSpins = value; } }
	public static double coinsWon { get { return saveData.coinsWon; } set { saveData.coinsWon = value; } }
	public static double coinsLost { get { return saveData.coinsLost; } set { saveData.coinsLost = value; } }
	public static float totalBets { get { return saveData.totalBets; } set { saveData.totalBets = value; } }
	public static long version { get { return saveData.version; } set { saveData.version = value; } }
	/// <summary>
	/// This is the backing store for every forwarding property. Each Initialize call replaces it
	/// with a new object, so a reference to an older instance held elsewhere no longer reflects the
	/// live state.
	/// </summary>
	public static SaveData saveData;
	/// <summary>
	/// This value lives only in memory. It is not part of saveData, so SaveDataToFile never writes
	/// it.
	/// </summary>
	public static int freeSpinsGifted = 0;
	public static readonly float[] xpNumberProbability = {.5f, .3f, .2f};
	void Awake()
	{
		// This has to run before Initialize, because Initialize calls methods on data, which must
		// already exist.
		SetEconomyData(null);
		Initialize();
	}
	public static void Initialize()
	{
		saveData = new SaveData();
		GetDataFromFile();
		// A loaded file with both zero coins and zero XP is treated as having no save, so the
		// starting values are written instead.
		if (totalCoins == 0 && totalXp == 0)
		{
			SetDefaultData();
		}
		data.Set_XP();
		data.Set_LevelBonus();
	}
	public static void SetDefaultData()
	{
		totalCoins = 10000000;
		currentLevel = 1;
		betPerLine = 1;
		totalXp = 0;
		betIndex = 2;
		// Bit 0 is set first, and UnLockMachine then ORs in the Cleopatra bit. The starting mask
		// therefore holds just those two bits, or one bit if Cleopatra's value is 0.
		lockMask = 1;
		LoyaltyLevel = 1;
		// The array is allocated only when absent, so existing counts survive. Its length matches
		// the number of WinCelebration names, giving one slot per celebration.
		if (celebrationCount == null)
		{
			celebrationCount = new int[System.Enum.GetNames(typeof(Model.Machine.WinCelebration)).Length];
		}
		if (celebrationReward  == null)
		{
			celebrationReward = new long[System.Enum.GetNames(typeof(Model.Machine.WinCelebration)).Length];
		}
		UnLockMachine(MachineType.Cleopatra);
		// The defaults are persisted at once and may also be pushed to the server.
		SaveDataToFile();
	}
	public static bool IsMachineUnLocked(MachineType machine)
	{
		
		// With the global switch on, the saved mask is ignored and a fixed mask is tested instead.
		if(Constants.UnlockAllMachines){
			return (524287 & (1 << (int) machine)) > 0;
		}
		// This tests the machine's bit. For a machine whose value is 3, 1 << 3 is 8; with lockMask
		// 9 (binary 1001), 9 & 8 = 8, so the machine counts as unlocked.
		return ((lockMask & (1 << (int) machine)) > 0);

	}
	public static void UnLockMachine(MachineType machine)
	{
		// Setting a bit that is already set leaves the mask unchanged, so repeated unlocks have no
		// further effect. The change is not saved here.
		lockMask |= (1 << (int) machine);
	}
	public static void ChangeXp(float iXp)
	{
		// The value is rounded up before it is added, so 2.1 XP adds 3 and any positive fraction
		// adds at least 1.
		totalXp += Mathf.Ceil(iXp);
		// xpForNextLevel is indexed by level minus one, so level 1 reads entry 0. currentLevel
		// must be at least 1 and within that array's length.
		EventManager.ChangeXp(totalXp, data.xpForNextLevel[currentLevel - 1]);
		Debug.Log("xp"+ data.xpForNextLevel[currentLevel - 1]);
	}
	public static void SetEconomyData(EconomyData iData)
	{
		data = new EconomyData();
	}
	public static void SaveDataToFile(bool update = true) 
	{
		// Local writes happen only for guest and Facebook logins; other login types skip the file.
		if (PlayerLocalData.LoginTypeProp == LoginType.GUEST)
		{
			saveData.SaveDataToFile();
		}
		else if (PlayerLocalData.LoginTypeProp == LoginType.FACEBOOK)
		{
			saveData.SaveDataToFile();
		}

		// A server sync is attempted only when update is true, a connection is reported and the
		// API is logged in. Pass false to save locally only.
		if (update && API.IsInternetAvailable() && API.state == OnlineState.LOGGED_IN) 
		{
			HttpAPI.UpdateServerWithLocalData();
		}
	}

	public static void GetDataFromFile()
	{
		saveData.GetDataFromFile();
		// Loaded data may lack the celebration arrays. They are allocated here, sized by the
		// WinCelebration names, so later code can index them without null checks.
		if (celebrationCount == null)
		{
			celebrationCount = new int[System.Enum.GetNames(typeof(Model.Machine.WinCelebration)).Length];
		}
		if (celebrationReward  == null)
		{
			celebrationReward = new long[System.Enum.GetNames(typeof(Model.Machine.WinCelebration)).Length];
		}
	}
}
