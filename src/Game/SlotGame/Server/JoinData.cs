using UnityEngine;
using System;
using SimpleJson;

namespace Game.SlotGame.Server
{
    /// <summary>
    /// Join data.
    /// </summary>
    public class JoinData
    {
        private int playerPoints;
        private int pointsRequired;
        private System.TimeSpan startsIn;
        private System.TimeSpan endsIn;
        private string tournamentName;
        private string levelDesc;

        /// <summary>
        /// Initializes a new instance of the <see cref="JoinData"/> class.
        /// </summary>
        /// <param name="jsonData">Json data.</param>
        public JoinData(string jsonData)
        {
            // Times arrive as whole seconds; for example startsIn 90 becomes 00:01:30. A missing
            // key throws, and the dispatcher turns that into a join event with all nulls.
            JsonObject json = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(jsonData);
            StartsIn = System.TimeSpan.FromSeconds(APIDataParser.ParseLong(json["startsIn"]));
            EndsIn = System.TimeSpan.FromSeconds(APIDataParser.ParseLong(json["endsIn"]));
            TournamentName = APIDataParser.ParseString(json["machineName"]);
            LevelDesc = APIDataParser.ParseString(json["level"]);
            PlayerPoints = APIDataParser.ParseInt(json["playerPoints"]);
            PointsRequired = APIDataParser.ParseInt(json["pointsRequired"]);
        }

        /// <summary>
        /// Gets or sets the player points.
        /// </summary>
        /// <value>The player points.</value>
        public int PlayerPoints
        {
            get { return playerPoints; }
            set { playerPoints = value; }
        }

        /// <summary>
        /// Gets or sets the points required.
        /// </summary>
        /// <value>The points required.</value>
        public int PointsRequired
        {
            get { return pointsRequired; }
            set { pointsRequired = value; }
        }

        /// <summary>
        /// Gets or sets the starts in.
        /// </summary>
        /// <value>The starts in.</value>
        public System.TimeSpan StartsIn
        {
            get { return startsIn; }
            set { startsIn = value; }
        }

        /// <summary>
        /// Gets or sets the ends in.
        /// </summary>
        /// <value>The ends in.</value>
        public System.TimeSpan EndsIn
        {
            get { return endsIn; }
            set { endsIn = value; }
        }

        /// <summary>
        /// Gets or sets the name of the tournament.
        /// </summary>
        /// <value>The name of the tournament.</value>
        public string TournamentName
        {
            get { return tournamentName; }
            set { tournamentName = value; }
        }

        /// <summary>
        /// Gets or sets the level desc.
        /// </summary>
        /// <value>The level desc.</value>
        public string LevelDesc
        {
            get { return levelDesc; }
            set { levelDesc = value; }
        }
    }
}
