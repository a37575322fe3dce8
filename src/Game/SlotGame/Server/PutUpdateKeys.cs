/*
 * Holds the key names used in profile update requests. Several of them match keys that ProfileData
 * reads from the server, such as current_level, total_coins, stars, machine_unlocked,
 * bet_per_line, bet_index, total_iap_made and country.
 */
namespace Game.SlotGame.Server
{
	public class PutUpdateKeys
	{
		public const string LEVEL = "current_level";
		public const string TOTAL_COINS = "total_coins";
		public const string TOTAL_XP = "stars";
		/// <summary>
		/// Uses a bracketed nested key form, while the profile response carries celebrations inside
		/// a JSON string under "celebration".
		/// </summary>
		public const string CELEBRATION_COUNT = "[celebration_attributes][celebrations]";
		public const string CELEBRATION_REWARD = "[celebration_attributes][reward]";
		public const string LOCK_MASK = "machine_unlocked";
		public const string MIN_JACKPOT_STUTUS = "mini_jackpot_status";
		public const string MAJOR_JACKPOT_STUTUS = "major_jackpot_status";
		public const string VERSION = "version";
		public const string TOTAL_PURCHASE = "total_iap_made";
		public const string Min = "Min";
		public const string Major = "Major";
		public const string betperline = "bet_per_line";
		public const string betIndex = "bet_index";
		public const string COUNTRY = "country";
		
		public PutUpdateKeys ()
		{
		}
	}
}
