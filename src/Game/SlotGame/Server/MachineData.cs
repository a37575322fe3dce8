/*
 * Parses one machine description from JSON into its id, name, type, minimum and maximum player
 * counts and machine number, all in the constructor through APIDataParser. The setters let callers
 * overwrite any of these values afterwards.
 */
namespace Game.SlotGame.Server
{
	public class MachineData
	{
		/// <summary>
		/// None of the six keys is checked with ContainsKey before it is read. The values are
		/// stored as parsed, and min_players is not compared with max_players.
		/// </summary>
		public MachineData(string jsonData)
		{
			SimpleJson.JsonObject machineData = SimpleJson.SimpleJson.DeserializeObject<SimpleJson.JsonObject>(jsonData);
			id = APIDataParser.ParseString(machineData["id"]);
			name = APIDataParser.ParseString(machineData["name"]);
			machine_type = APIDataParser.ParseString(machineData["machine_type"]);
			min_players = APIDataParser.ParseInt(machineData["min_players"]);
			max_players = APIDataParser.ParseInt(machineData["max_players"]);
			machine_number = APIDataParser.ParseInt(machineData["machine_number"]);
		}
		
		private string id;
		public string Id
		{
			get { return this.id; }
			set { this.id = value; }
		}
		
		private string name;
		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}
		
		private string machine_type;
		public string Machine_type
		{
			get { return this.machine_type; }
			set { this.machine_type = value; }
		}
		
		private int min_players;
		public int Min_players
		{
			get { return this.min_players; }
			set { this.min_players = value; }
		}
		
		private int max_players;
		public int Max_players
		{
			get { return this.max_players; }
			set { this.max_players = value; }
		}
		
		private int machine_number;
		public int Machine_number
		{
			get { return this.machine_number; }
			set { this.machine_number = value; }
		}
	}
}
