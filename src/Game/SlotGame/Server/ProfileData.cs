/*
 * Holds a player's server profile and the economy save data built from it. UpdateServerProfile
 * parses profile JSON into identity fields, tournament stats and flags. It also builds a fresh
 * SaveData with level, coins, stars, unlock mask, bet values, purchase count and celebration
 * arrays. The constructor only calls UpdateServerProfile. UpdateLocalWithServerData then hands
 * that SaveData to EconomyManager, adds free-spin and bonus values stored on the device, makes
 * sure the celebration arrays exist, saves to file and announces the coin total. For this reason,
 * UpdateServerProfile must have run before UpdateLocalWithServerData.
 */
using UnityEngine;
using System;

namespace Game.SlotGame.Server
{
	public class ProfileData
	{
		private string id;
		private string uniqueId;
		private string loginToken;
		private string lastLoginToken;
		private string first_name;
		private string lastName;
		private string email;
		private string fbId;
		private string country;
		private string deviceID;
		private int bestPosition;
		private int numOfTournamentsParticipated;
		private long biggestTournWinAmt;
		private string playerSince;
		private string imageUrl;
		private bool deviceChanged;
		private bool updateRequired;
		private int giftCount;
		private bool firstTimeSync;
		private bool isFBConnected;
		private long version;
		
		private SaveData savedData;
		
		public ProfileData(string json)
		{
			UpdateServerProfile(json);
		}
		
		public void UpdateLocalWithServerData(string json)
		{
			// After this, the free-spin and bonus fields come from PlayerPrefs rather than from
			// the server profile.
			EconomyManager.saveData = this.savedData;   
			// Each value is stored as a string with "0" as the default. Parse throws a
			// FormatException if the stored text is not a valid number.
			EconomyManager.saveData.currentFreeSpins = Int32.Parse(PlayerPrefs.GetString("Data_currentFreeSpins", "0"));
			EconomyManager.saveData.freeSpinMultiplier = Int32.Parse(PlayerPrefs.GetString("Data_freeSpinMultiplier", "0"));
			EconomyManager.saveData.freeSpinMathModel = Int32.Parse(PlayerPrefs.GetString("Data_freeSpinMathModel", "0"));
			// Parsed as a float and then truncated, so "12.7" gives 12.
			EconomyManager.saveData.totalFreeSpins = (int) (float.Parse(PlayerPrefs.GetString("Data_totalFreeSpins", "0")));
			EconomyManager.saveData.freeSpinsWinnedCoins = long.Parse(PlayerPrefs.GetString("Data_freeSpinWinnedCoins", "0"));
			// "None" is the default name. A stored name that is not a MachineType member makes
			// Enum.Parse throw an ArgumentException.
			EconomyManager.saveData.freeSpinMachine = (MachineType) Enum.Parse(typeof(MachineType), PlayerPrefs.GetString("Data_machine", "None"));
			// NumberStyles.None accepts digits only, so a stored "-1" or " 3" throws.
			EconomyManager.saveData.freeSpinsBetIndex = Int32.Parse(PlayerPrefs.GetString("Data_freeSpinsIndex", "0"), System.Globalization.NumberStyles.None);
			// Compared without regard to case; "True" gives true, and any other text gives false.
			EconomyManager.saveData.bonusGameWinned = PlayerPrefs.GetString("Data_bonusGameWinned", "false").ToLower() == "true" ? true : false;
			EconomyManager.saveData.bonusMachine = (MachineType) Enum.Parse(typeof(MachineType), PlayerPrefs.GetString("Data_bonusMachine", "None"));
			
			// These are EconomyManager's own arrays, not the ones in saveData. They are created
			// only when null, with one slot per WinCelebration name; existing arrays are kept as
			// they are.
			if( EconomyManager.celebrationCount == null )
			{
				EconomyManager.celebrationCount = new int[ Enum.GetNames( typeof(Model.Machine.WinCelebration) ).Length ];
			}
			
			if( EconomyManager.celebrationReward == null )
			{
				EconomyManager.celebrationReward = new long[ Enum.GetNames( typeof(Model.Machine.WinCelebration) ).Length ];
			}	
					
			// Saving happens only after every field above is set, and the coin total is announced
			// afterwards.
			EconomyManager.SaveDataToFile();
			EventManager.ChangeTotalCoins(EconomyManager.totalCoins);
		}
		
		public void UpdateServerProfile(string jsonData)
		{
			SimpleJson.JsonObject profileData = SimpleJson.SimpleJson.DeserializeObject<SimpleJson.JsonObject>(jsonData);
			Id = APIDataParser.ParseString(profileData["id"]);
			
			// unique_id is optional. When the key is absent, an earlier uniqueId is kept, which
			// matters when ProfileManager calls this again on an existing profile.
			if(profileData.ContainsKey("unique_id"))
			{
				uniqueId = APIDataParser.ParseString(profileData["unique_id"]);
			}	
			LoginToken = APIDataParser.ParseString(profileData["login_token"]);
			LastLoginToken = APIDataParser.ParseString(profileData["previous_login_token"]);
			First_name =  APIDataParser.ParseString(profileData["first_name"]);
			LastName =  APIDataParser.ParseString(profileData["last_name"]);
			Email =  APIDataParser.ParseString(profileData["email"]);
			Country = APIDataParser.ParseString(profileData["country"]);
			BestPosition = APIDataParser.ParseInt(profileData["best_position_in_tournament"]);
			NumOfTournamentsParticipated = APIDataParser.ParseInt(profileData["num_of_tournament_participated"]);
			// Read with ParseInt and widened to long, so this value cannot go beyond the int
			// range.
			BiggestTournWinAmt = APIDataParser.ParseInt(profileData["biggest_tournament_win_amount"]);
			ImageUrl =  APIDataParser.ParseString(profileData["image_url"]);
			PlayerSince =  APIDataParser.ParseString(profileData["player_since"]);
			
			// bool.Parse accepts only "true" or "false", ignoring case and surrounding whitespace;
			// null or other text throws.
			deviceChanged =bool.Parse(APIDataParser.ParseString(profileData["device_changed"]));
			isFBConnected = bool.Parse(APIDataParser.ParseString(profileData["is_fb_connected"]));
			// Goes through the GiftCount setter, which turns a negative count into 0.
			GiftCount = APIDataParser.ParseInt(profileData["gift_count"]);
			updateRequired = bool.Parse(APIDataParser.ParseString(profileData["update_required"]));
			
			// Each call replaces savedData with a new object. EconomyManager keeps the SaveData it
			// was given earlier until UpdateLocalWithServerData runs again.
			savedData = new SaveData();
			
			// A missing value gives false; otherwise the text must parse as a bool.
			if(APIDataParser.ParseString(profileData["first_fb_sync"]) == null)
			{
				FirstFBSync = false;
			}
			else
			{
				FirstFBSync = bool.Parse(APIDataParser.ParseString(profileData["first_fb_sync"]));
			}
			
			
			savedData.TotalIAPmade = APIDataParser.ParseInt(profileData["total_iap_made"]);
			// A parsed value of -1 is stored as 0.
			if (savedData.TotalIAPmade == -1)
				savedData.TotalIAPmade = 0;
			savedData.level = APIDataParser.ParseInt(profileData["current_level"]);
			savedData.totalCoins = APIDataParser.ParseDouble(profileData["total_coins"]);
			savedData.totalXp = APIDataParser.ParseDouble(profileData["stars"]);
			ExtractCelebrations(profileData);
			
			savedData.lockMask = APIDataParser.ParseInt(profileData["machine_unlocked"]);
            savedData.betPerLine = APIDataParser.ParseLong(profileData["bet_per_line"]);
            savedData.betIndex = APIDataParser.ParseInt(profileData["bet_index"]);
			// Copies the current Version value. No key in the profile JSON sets it here, so it is
			// 0 unless a caller set Version beforehand.
			savedData.version = version;
		}
		
		/// <summary>
		/// The "celebration" value is itself a JSON string whose "celebrations" and "reward"
		/// entries are comma lists. The last split piece is dropped: "3,0,5," splits into "3", "0",
		/// "5" and "", which gives [3, 0, 5]. Empty pieces stay 0, and an empty string gives an
		/// empty array. When the data is absent, the arrays keep the values the new SaveData
		/// started with.
		/// </summary>
		private void ExtractCelebrations(SimpleJson.JsonObject profileDataJson)
		{
			string celebrationText = APIDataParser.ParseString(profileDataJson["celebration"]);
			if( celebrationText != null )
			{
				SimpleJson.JsonObject celebrationJson = SimpleJson.SimpleJson.DeserializeObject<SimpleJson.JsonObject>(celebrationText);
				if( celebrationJson != null && celebrationJson.ContainsKey("celebrations") )
				{
					string entriesText = APIDataParser.ParseString(celebrationJson["celebrations"]);
					string[] entries = null;
					if( entriesText != null )
					{
						entries = entriesText.Split(',');
					}					
					if( entries != null )
					{
						savedData.celebrationCount = new int[ entries.Length -1 ];
						
						for(int i=0; i< entries.Length -1; i++)
						{
							if( entries[i] != null && entries[i].Length > 0 )
								savedData.celebrationCount[i] = int.Parse(entries[i]);
						}
					}
					
					
					entriesText = APIDataParser.ParseString(celebrationJson["reward"]);
					entries = null;
					if( entriesText != null )
					{
						entries = entriesText.Split(',');
					}					
					if( entries != null )
					{
						savedData.celebrationReward = new long[ entries.Length -1 ];
						
						for(int i=0; i< entries.Length -1; i++)
						{
							if( entries[i] != null && entries[i].Length > 0 )
								savedData.celebrationReward[i] = long.Parse(entries[i]);
						}
					}
					
				}
			}
		}
		
		public SaveData SavedData
		{
			get { return this.savedData; }
			set { this.savedData = value; }
		}
		
		public string Id
		{
			get { return this.id; }
			set { this.id = value; }
		}
		
		public string LoginToken
		{
			get { return this.loginToken; }
			set { this.loginToken = value; }
		}
		
		public string LastLoginToken
		{
			get { return this.lastLoginToken; }
			set { this.lastLoginToken = value; }
		}
		
		public string First_name
		{
			get { return this.first_name; }
			set { this.first_name = value; }
		}
		
		public string LastName
		{
			get { return this.lastName; }
			set { this.lastName = value; }
		}
		
		public string Email
		{
			get { return this.email; }
			set { this.email = value; }
		}
		
		public string FbId
		{
			get { return this.fbId; }
			set { this.fbId = value; }
		}
		
		public string Country
		{
			get { return this.country; }
			set { this.country = value; }
		}
		
		public long Version
		{
			get { return this.version; }
			set { this.version = value; }
		}
		
		public string DeviceID
		{
			get { return this.deviceID; }
			set { this.deviceID = value; }
		}
		
		public int BestPosition
		{
			get { return this.bestPosition; }
			set { this.bestPosition = value; }
		}
		
		public int NumOfTournamentsParticipated
		{
			get { return this.numOfTournamentsParticipated; }
			set { this.numOfTournamentsParticipated = value; }
		}
		
		public long BiggestTournWinAmt
		{
			get { return this.biggestTournWinAmt; }
			set { this.biggestTournWinAmt = value; }
		}
		
		public string ImageUrl
		{
			get { return this.imageUrl; }
			set { this.imageUrl = value; }
		}
		
		public string PlayerSince
		{
			get { return this.playerSince; }
			set { this.playerSince = value; }
		}
		
		public bool UpdateRequired
		{
			get { return this.updateRequired; }
			set { this.updateRequired = value; }
		}
		
		public string UniqueId
		{
			get { return this.uniqueId; }
			set { this.uniqueId = value; }
		}
		
		/// <summary>
		/// Negative values are clamped, so setting -2 stores 0.
		/// </summary>
		public int GiftCount
		{
			get { return this.giftCount; }
			set { this.giftCount = value;
				if(this.giftCount <0)
				{
					this.giftCount = 0;
				}
			}
		}
		
		public bool DeviceChanged
		{
			get { return this.deviceChanged; }
			set { this.deviceChanged = value; }
		}
		
		public bool IsFBConnected
		{
			get { return this.isFBConnected; }
			set { this.isFBConnected = value; }
		}
		
		/// <summary>
		/// Backed by the firstTimeSync field.
		/// </summary>
		public bool FirstFBSync
		{
			get { return this.firstTimeSync; }
			set { this.firstTimeSync = value; }
		}
		
	}
}
