/*
 * Builds a friend entry from a JSON string, with each field read through APIDataParser. When the
 * image URL is not empty, it starts a coroutine on API.instance. The coroutine waits one frame,
 * downloads the image and sets it on every UITexture added through the Texture setter by then. A
 * texture added after the download ends does not get the image.
 */
using UnityEngine;
using System.Collections;
using SimpleJson;
using System.Collections.Generic;

namespace Game.SlotGame.Server
{
    public class FriendRequestData
    {
        private string friendname;
        private string login_token;
        private string image_url;
        private int level;
        private bool isOnline;
        private bool giftSent;
        private List<UITexture> texture;

        public FriendRequestData(string json)
        {
            JsonObject jsonObject = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(json);
            Friendname = APIDataParser.ParseString((jsonObject["full_name"]));
            Image_url = APIDataParser.ParseString((jsonObject["image_url"]));
            login_token = APIDataParser.ParseString((jsonObject["login_token"]));
            level = APIDataParser.ParseInt(jsonObject["current_level"]);
            // bool.Parse accepts only "true" or "false" in any letter case. Other text throws
            // FormatException, and null throws ArgumentNullException.
            isOnline = bool.Parse(APIDataParser.ParseString(jsonObject["online"]));
            giftSent = bool.Parse(APIDataParser.ParseString(jsonObject["gift_sent"]));

            texture = new List<UITexture>();
            if (image_url != null && image_url.Length > 0)
                API.instance.StartCoroutine(WaitAndLoadImage());
        }

        public int Level
        {
            get { return level; }
            set { level = value; }
        }

        public bool IsOnline
        {
            get { return isOnline; }
            set { isOnline = value; }
        }

        public bool GiftSent
        {
            get { return giftSent; }
            set { giftSent = value; }
        }

        public UITexture Texture
        {
            // Only adds to the list; the widget gets the image when the download ends.
            set { texture.Add(value); }
        }

        IEnumerator WaitAndLoadImage()
        {
            // The one-frame wait gives the caller time to add textures through Texture after
            // construction.
            yield return null;
            WWW www = new WWW(image_url);
            yield return www;
            // When the download fails, no texture is changed.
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


        public string Friendname
        {
            get { return friendname; }
            set { friendname = value; }
        }

        public string Image_url
        {
            get { return image_url; }
            set { image_url = value; }
        }

        public string Login_token
        {
            get { return login_token; }
            set { login_token = value; }
        }



    }

}
