/*
 * Parses one tournament result from JSON into rank, points, prize, machine id and machine name,
 * plus an id that may be absent.
 */
namespace Game.SlotGame.Server
{
	public class TournamentResultData
	{
		
		public TournamentResultData (string jsonData)
		{
			SimpleJson.JsonObject result = SimpleJson.SimpleJson.DeserializeObject<SimpleJson.JsonObject>(jsonData);

			// When the key is absent, id stays null.
			if(result.ContainsKey("id"))
			{
				id = APIDataParser.ParseString(result["id"]);
			}
			prize = APIDataParser.ParseLong(result["prize"]);
			machineID = APIDataParser.ParseInt(result["machine_id"]);
			rank = APIDataParser.ParseInt(result["rank"]);
			// The JSON key is the singular "point", and its value is stored as Points.
			points = APIDataParser.ParseInt(result["point"]);
			machineName = APIDataParser.ParseString(result["machine_name"]);
		}
		
		private int rank;
		public int Rank
		{
			get { return this.rank; }
			set { this.rank = value; }
		}
		
		private int points;
		public int Points
		{
			get { return this.points; }
			set { this.points = value; }
		}
		
		private long prize;
		public long Prize
		{
			get { return this.prize; }
			set { this.prize = value; }
		}
		
		private int machineID;
		public int MachineID
		{
			get { return this.machineID; }
			set { this.machineID = value; }
		}
		
		private string id;
		public string Id
		{
			get { return this.id; }
			set { this.id = value; }
		}
		
		private string machineName;
		public string MachineName
		{
			get { return this.machineName; }
			set { this.machineName = value; }
		}
	}
}
