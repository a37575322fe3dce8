using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJson;

namespace Game.SlotGame.Server
{
	public class LeaderBoardItem
	{
		
		private UITexture texture;
		/// <summary>
		/// One placeholder shared by every item; while it is null, no placeholder is applied.
		/// </summary>
		public static Texture DefaultTexture;
		
		private int points;
		private string id;
		private int rank;
		private string playerName;
		private string playerImage;
		
		public LeaderBoardItem(string jsonData)
		{
			JsonObject leaderBoardItemData = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(jsonData);
			id = APIDataParser.ParseString(leaderBoardItemData["playerId"]);
			rank = APIDataParser.ParseInt(leaderBoardItemData["rank"]);
			points = APIDataParser.ParseInt(leaderBoardItemData["points"]);
			playerName = APIDataParser.ParseString(leaderBoardItemData["playerName"]);
			playerImage = APIDataParser.ParseString(leaderBoardItemData["playerImage"]);
			
			if (texture != null && DefaultTexture != null)
			{
				texture.mainTexture = DefaultTexture;
			}
		}
		
		public void DownloadImage()
		{
			if (texture != null && DefaultTexture != null)
			{
				texture.mainTexture = DefaultTexture;
			}
			
			// A picture cached for this Id takes precedence over the URL, so no new request is
			// made.
			if (TournamentHandler.downloadedImages.ContainsKey(Id))
			{
				if (texture != null)
					texture.mainTexture = TournamentHandler.downloadedImages[Id];
			}
			else if (this.playerImage != null && this.playerImage.Length > 0)
			{
				// A null or empty URL starts no download, and the placeholder stays.
				API.instance.StartCoroutine(WaitAndLoadImage());
			}
		}
		
		IEnumerator WaitAndLoadImage()
        {
			// Waits one frame before creating the request.
			yield return null;
			WWW www = new WWW(playerImage);
			yield return www;
			// On an error, nothing is shown or cached, so a later DownloadImage call tries the URL
			// again.
			if (www.error != null)
			{
			}
			else if (this.texture != null)
			{
				this.texture.mainTexture = www.texture;
				// The check stops a second finished download for the same Id from adding that key
				// again.
				if (!TournamentHandler.downloadedImages.ContainsKey(Id))
					TournamentHandler.downloadedImages.Add(Id,www.texture);
			}
		}
		
		public UITexture Texture
		{
			get { return this.texture; }
			set { this.texture = value; }
		}
		
		public int Points
		{
			get { return this.points; }
			set { this.points = value; }
		}
		
		public string Id
		{
			get { return this.id; }
			set { this.id = value; }
		}
		
		public int Rank
		{
			get { return this.rank; }
			set { this.rank = value; }
		}
		
		public string PlayerName
		{
			get { return this.playerName; }
			set { this.playerName = value; }
		}
		
		public string PlayerImage
		{
			get { return this.playerImage; }
			set { this.playerImage = value; }
		}
	}
}
