/*
 * Builds a gift entry from a JSON string. It holds the sender's name and login token, the gift
 * type and amount, and an image URL. A non-empty image URL starts a coroutine on API.instance that
 * waits one frame, downloads the image and sets it on every UITexture added through the Texture
 * setter before the download ends. A texture added after that gets nothing. The two constants are
 * the gift_type values for coin gifts and free-spin gifts.
 */
using UnityEngine;
using System.Collections;
using SimpleJson;
using System.Collections.Generic;

namespace Game.SlotGame.Server {
    public class GiftData
    {
        private string id;
        private string full_name;
        private string gift_type;
        private string image_url;
        private int amount;
        private string loginToken;
        private bool confirmed;
        private int level;
        private bool online;
        private List<UITexture> texture;

        public const string COINS_GIFT = "coins";
        public const string FREE_SPINS_GIFT = "freespins";

        /// <summary>
        /// Level and online are never read from the JSON here, so they stay 0 and false unless set
        /// later. Amount is how many coins or free spins the gift holds.
        /// </summary>
        public GiftData(string jsonData)
        {
            JsonObject obj = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(jsonData);
            id = APIDataParser.ParseString((obj["id"]));
            full_name = APIDataParser.ParseString((obj["full_name"]));
            loginToken = APIDataParser.ParseString((obj["user_login_token"]));
            gift_type = APIDataParser.ParseString((obj["gift_type"]));
            amount = APIDataParser.ParseInt(obj["amount"]);
            image_url = APIDataParser.ParseString((obj["image_url"]));
            // bool.Parse throws unless confirmed reads "true" or "false" in any letter case, so a
            // gift without it cannot be built.
            confirmed = bool.Parse(APIDataParser.ParseString(obj["confirmed"]));

            texture = new List<UITexture>();
            if (image_url != null && image_url.Length > 0)
                API.instance.StartCoroutine(WaitAndLoadImage());
        }

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Full_name
        {
            get { return full_name; }
            set { full_name = value; }
        }

        public string Gift_type
        {
            get { return gift_type; }
            set { gift_type = value; }
        }

        public string Image_url
        {
            get { return image_url; }
            set { image_url = value; }
        }

        public int Amount
        {
            get { return amount; }
            set { amount = value; }
        }

        public string LoginToken
        {
            get { return loginToken; }
            set { loginToken = value; }
        }

        public bool Online
        {
            get { return online; }
            set { online = value; }
        }

        public UITexture Texture
        {
            // Adding the same widget twice sets the image on it twice.
            set { texture.Add(value); }
        }

        IEnumerator WaitAndLoadImage()
        {
            // Waits one frame before starting the download, so textures added right after
            // construction still get the image.
            yield return null;
            WWW www = new WWW(image_url);
            yield return www;
            // When the download fails, no widget gets an image.
            if (www.error != null)
            {

            }
            else
            {
                if (texture != null)
                {
                    foreach (UITexture tex in texture)
                    {
                        tex.mainTexture = www.texture;
                    }
                }
            }
        }
    }
}
