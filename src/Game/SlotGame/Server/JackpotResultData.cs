using UnityEngine;
using System.Collections;
using SimpleJson;

namespace Game.SlotGame.Server
{
    /// <summary>
    /// Jackpot result data.
    /// </summary>
    public class JackpotResultData
    {
        private long prize;
        private int id;
        private string playerName;
        private string type;
        private string imageUrl;
        private bool playerWon;
        private UITexture tex;

        /// <summary>
        /// Initializes a new instance of the <see cref="Game.SlotGame.Server.JackpotResultData"/> class.
        /// </summary>
        /// <param name="jsonData">Json data.</param>
        public JackpotResultData(string jsonData)
        {
            // Id is never filled from the JSON and stays 0.
            JsonObject json = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(jsonData);
            PlayerName = APIDataParser.ParseString((json["winner_name"]));
            Prize = APIDataParser.ParseLong((json["amount"]));
            JackpotType = APIDataParser.ParseString((json["jackpot_type"]));
            ImageUrl = APIDataParser.ParseString((json["image_url"]));
            // Ownership is decided by comparing the winner token with the signed-in profile's
            // login token. This needs MyProfile set before construction, and it is computed once
            // and not rechecked.
            playerWon = (ProfileManager.MyProfile.LoginToken == APIDataParser.ParseString(json["winner_token"]));
        }

        /// <summary>
        /// Gets or sets the prize.
        /// </summary>
        /// <value>The prize.</value>
        public long Prize
        {
            get { return prize; }
            set { prize = value; }
        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Gets or sets the name of the player.
        /// </summary>
        /// <value>The name of the player.</value>
        public string PlayerName
        {
            get { return playerName; }
            set { playerName = value; }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public string JackpotType
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Gets or sets the image URL.
        /// </summary>
        /// <value>The image URL.</value>
        public string ImageUrl
        {
            get { return imageUrl; }
            set { imageUrl = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Game.SlotGame.Server.JackpotResultData"/> player won.
        /// </summary>
        /// <value><c>true</c> if player won; otherwise, <c>false</c>.</value>
        public bool PlayerWon
        {
            get { return playerWon; }
            set { playerWon = value; }
        }

        /// <summary>
        /// Sets the image tex.
        /// </summary>
        /// <value>The image tex.</value>
        public UITexture Tex
        {
            // Each assignment starts a new download and replaces the target, so the last texture
            // assigned gets the image. Assigning twice downloads twice.
            set { tex = value; API.instance.StartCoroutine(WaitAndLoadImage()); }
        }

        /// <summary>
        /// Wait and load image.
        /// </summary>
        /// <returns>The and load image.</returns>
        IEnumerator WaitAndLoadImage()
        {
            yield return null;
            WWW www = new WWW(ImageUrl);
            yield return www;
            // On error the target is left unchanged.
            if (www.error == null)
            {
                if (tex != null)
                    tex.mainTexture = www.texture;
            }
        }
    }
}
