/*
 * Parses one leaderboard JSON payload, all in the constructor. It reads the player count, the pot
 * and the machine number, then three arrays: the top-three entries and the remaining entries
 * become LeaderBoardItem objects, and the awards become long amounts. Each array element is turned
 * back into a string and handed to LeaderBoardItem or APIDataParser. The getters return the stored
 * lists themselves, so a caller that changes them changes this object.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJson;

namespace Game.SlotGame.Server
{
	public class LeaderBoardData
	{
		private int players;
		private long prizePool;
		private int winLimit;
		private int machineNumber;
		
		public LeaderBoardData(string jsonData)
		{
			JsonObject leaderBoardData = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(jsonData);
			players = APIDataParser.ParseInt(leaderBoardData["totalPlayers"]);
			prizePool = APIDataParser.ParseLong(leaderBoardData["pot"]);
			machineNumber = APIDataParser.ParseInt(leaderBoardData["machineNumber"]);
			
			// The array value is passed through ToString and parsed again with JSONObject so that
			// its elements can be counted and indexed.
			JSONObject listJson = new JSONObject(leaderBoardData["topThreeList"].ToString());
			int counter = listJson.Count;
		
			topThree = new List<LeaderBoardItem>();
			// An empty array leaves an empty list rather than null, and the same holds for the
			// other two lists.
			if (counter > 0)
			{
				for (int i = 0; i < counter; i++)
				{
					topThree.Add(new LeaderBoardItem(listJson[i].ToString()));
				}
			}

			listJson = new JSONObject(leaderBoardData["remainingList"].ToString());
			counter = listJson.Count;
			neighbors = new List<LeaderBoardItem>();
			if (counter > 0)
			{
				for (int i = 0; i < counter; i++)
				{
					neighbors.Add(new LeaderBoardItem(listJson[i].ToString()));
				}
			}
			
			listJson = new JSONObject(leaderBoardData["awards"].ToString());
			counter = listJson.Count;
			prizes = new List<long>();
			if (counter > 0)
			{
				for (int i = 0; i < counter; i++)
				{
					prizes.Add(APIDataParser.ParseLong(listJson[i].ToString()));
				}
			}
			
			// counter still holds the size of the awards array here, so WinLimit equals the number
			// of prizes; for example, three award entries give WinLimit 3.
			winLimit = counter;
		}
		
		public int Players
		{
			get { return this.players; }
		}
		
		public long PrizePool
		{
			get { return this.prizePool; }
		}
		
		public int WinLimit
		{
			get { return this.winLimit; }
		}
		
		public int MachineNumber
		{
			get { return this.machineNumber; }
		}
		 
		private List<long> prizes;
		public List<long> Prizes
		{
			get { return this.prizes; }
		}
					
		private List<LeaderBoardItem> neighbors;
		public List<LeaderBoardItem> Neighbors
		{
			get { return this.neighbors; }
		}
		
		private List<LeaderBoardItem> topThree;
		public List<LeaderBoardItem> TopThree
		{
			get { return this.topThree; }
		}
		
	}
}
