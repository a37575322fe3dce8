/*
 * Talks to the game's REST backend for gifts and friends. Each request method builds an HTTP call
 * against Constants.API_END_POINT, authenticates it with Constants.API_ACCESS_TOKEN, and reports
 * back through an optional callback. The methods share one pattern. If
 * API.IsInternetAvailable(false) fails, they call API.Disconnect(false), raise
 * ServerEvents.TriggerConnectionBreak and answer the callback at once with a failure value.
 * Otherwise the callback runs later from the response handler. Errors while reading the reply go
 * to SlotExceptionHandler with the raw response text, and the callback still receives a failure
 * value.
 */
using System.Collections.Generic;

using System;
using UnityEngine;
using SimpleJson;
using Random = UnityEngine.Random;

namespace Game.SlotGame.Server
{
    public class SocialAPI : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so it is null until a SocialAPI component has awakened; if several exist,
        /// the last one to awaken replaces the others here.
        /// </summary>
        public static SocialAPI instance;
		/// <summary>
		/// Holds the from argument of the latest DownloadUserFBData call.
		/// </summary>
		public static int type;
        void Awake()
        {
            instance = this;
		} // Awake

        /// <summary>
        /// Stores the callback from the most recent DownloadUserFBData call, replacing any earlier
        /// one.
        /// </summary>
        static Action<JsonObject> loginCallBackA;
        
		public static void DownloadUserFBData(Action<JsonObject> loginCallBack, int from)
        {
            loginCallBackA = loginCallBack;
            type = from;
		} // DownloadUserFBData

		public static void GetUserFriendsFBData()
		{
			
		}

		

		/// <summary>
		/// Posts a gift of giftType from the user identified by loginToken to the user behind
		/// requestedToken. The callback's first bool is the server's success flag, and the second
		/// says whether a readable reply arrived. A reply of {"success": false} gives (false,
		/// true), while being offline or getting an unreadable reply gives (false, false).
		/// </summary>
		public static void SendGift(string loginToken, string requestedToken, string giftType, Action<bool,bool> callBack = null)
        {
            if (API.IsInternetAvailable(false))
            {
                WWWForm form = new WWWForm();
                form.AddField("token", Constants.API_ACCESS_TOKEN);
                form.AddField("send_to_token",requestedToken);
                form.AddField("login_token", loginToken);
                form.AddField("gift_type",giftType);

                HTTP.Request theRequest = new HTTP.Request("post", Constants.API_END_POINT + "gift_requests.json", form);
                theRequest.Send((request) =>
                {
                    {
                        try
                        {
                            // Boolean.Parse accepts the "True" text a deserialized bool produces
                            // as well as "true". A missing or non-boolean success value throws
                            // here and lands in the catch below.
                            JsonObject data = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(request.response.Text);
                            if (callBack != null)
                                callBack(Boolean.Parse(data["success"].ToString()), true);
                        }
                        catch (Exception e)
                        {
                            // request or its response can be null when no reply came back, so a
                            // placeholder message is logged instead of dereferencing them.
                            if (request != null && request.response != null)
                            {
                                Exceptions.SlotExceptionHandler.Handle(e, "SocialAPI SendGift", request.response.Text.ToString());
                            }
                            else
                            {
                                Exceptions.SlotExceptionHandler.Handle(e, "SocialAPI SendGift", "null : may be timed out");
                            }

                            if (callBack != null)
                                callBack(false, false);
                        }
                    }
                });
            } 
            else 
            {
                // The offline path marks the API disconnected and notifies ServerEvents listeners
                // before answering the caller, so break handlers run before the callback.
                API.Disconnect(false);
                ServerEvents.TriggerConnectionBreak();
                if (callBack != null)
                    callBack(false,false);
            }
        }
		
        /// <summary>
        /// Confirms gift request Id by sending a PUT with gift_request[confirmed]=true to
        /// gift_requests/{Id}.json; Id is placed into the URL path as given. The callback receives
        /// the server's success flag, or false when offline or when the reply cannot be read.
        /// </summary>
        public static void CollectGift(string Id , Action<bool> callBack = null)
        {
            if (API.IsInternetAvailable(false))
            {
                WWWForm form = new WWWForm();
                form.AddField("token", Constants.API_ACCESS_TOKEN);
                form.AddField("gift_request[confirmed]", "true");
                HTTP.Request theRequest = new HTTP.Request("put", Constants.API_END_POINT + "gift_requests/" + Id + ".json", form);
                theRequest.Send((request) =>
                {
                    {
                        try
                        {
                            JsonObject data = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(request.response.Text);
                            if (callBack != null)
                                callBack(Boolean.Parse(data["success"].ToString()));
                        }
                        catch (Exception e)
                        {
                            if (request != null && request.response != null)
                            {
                                Exceptions.SlotExceptionHandler.Handle(e, "SocialAPI CollectGift", request.response.Text.ToString());
                            }
                            else
                            {
                                Exceptions.SlotExceptionHandler.Handle(e, "SocialAPI CollectGift", "null : may be timed out");
                            }                                                            
                            if (callBack != null)
                                callBack(false);
                        }
                    }
                });
            }
            else
            {
                API.Disconnect(false);
                ServerEvents.TriggerConnectionBreak();
                if (callBack != null)
                    callBack(false);
            }
        }
		
		/// <summary>
		/// Fetches the gifts received by the user whose login token appears in the path, passing
		/// the access token as a query parameter rather than a form field. On any failure the
		/// callback gets an empty list, the same result as having no gifts.
		/// </summary>
		public static void DownloadGiftsReceived(string loginToken, Action<List<GiftData>> callBack = null)
        {
            if (API.IsInternetAvailable(false))
            {
                HTTP.Request theRequest = new HTTP.Request("get", Constants.API_END_POINT + "users/" + loginToken + "/received_gift.json?token=" + Constants.API_ACCESS_TOKEN);
                theRequest.Send((request) =>
                {
                    {
                        try
                        {
                              
                            // Logs the raw body before it is parsed, so it is recorded even if
                            // parsing then throws.
                            Logger.UnityLog(" Request data  " + request.response.Text);

                            JSONObject data = new JSONObject(request.response.Text);
                            int count = data.Count;
                            List<GiftData> gifts = new List<GiftData>();

                            // The reply is treated as a JSON array. Each element is turned back
                            // into JSON text with ToString and handed to GiftData; for an array of
                            // three objects, i runs 0 to 2 and three GiftData are built. One
                            // element that fails to parse throws and discards the whole list.
                            for (int i = 0; i < count; i++)
                            {
                                gifts.Add(new GiftData(data[i].ToString()));
                            }
							if (callBack != null)
								callBack(gifts);
                        }
                        catch (Exception e)
                        {
                            if (request != null && request.response != null)
                            {
								Exceptions.SlotExceptionHandler.Handle(e, "SocialAPI DownloadGiftsReceived", request.response.Text.ToString());
                            }
                            else
                            {
								Exceptions.SlotExceptionHandler.Handle(e, "SocialAPI DownloadGiftsReceived", "null : may be timed out");
                            }                         
                            // Failure yields a new empty list rather than null, so callers can
                            // iterate the result without a null check.
                            if (callBack != null)
                                callBack(new List<GiftData>());
						}
                    }
                });
            }
            else
            {
                API.Disconnect(false);
                ServerEvents.TriggerConnectionBreak();
                if (callBack != null)
                    callBack(new List<GiftData>());
            }
        }
		
        /// <summary>
        /// Follows the same flow as DownloadGiftsReceived but against sent_gift.json, and it does
        /// not log the raw reply.
        /// </summary>
        public static void DownloadGiftsSent(string loginToken, Action<List<GiftData>> callBack = null)
        {
            if (API.IsInternetAvailable(false))
            {
                HTTP.Request theRequest = new HTTP.Request("get", Constants.API_END_POINT + "users/" + loginToken + "/sent_gift.json?token=" + Constants.API_ACCESS_TOKEN);
                theRequest.Send((request) =>
                {
                    {
                        
                        try
                        {
                        
                            JSONObject data = new JSONObject(request.response.Text);


                            int count = data.Count;
                            List<GiftData> gifts = new List<GiftData>();
                            // An empty array gives count 0 and an empty list, which is still
                            // passed to the callback as a normal result.
                            if (count > 0)
                            {
                                for (int i = 0; i < count; i++)
                                {
                                    gifts.Add(new GiftData(data[i].ToString()));
                                }
                            }
                            if (callBack != null)
                                callBack(gifts);
                        }
                        catch (Exception e)
                        {
                            if (request != null && request.response != null)
                            {
                                Exceptions.SlotExceptionHandler.Handle(e, "SocialAPI DownloadGiftsSent", request.response.Text.ToString());
                            }
                            else
                            {
                                Exceptions.SlotExceptionHandler.Handle(e, "SocialAPI DownloadGiftsSent", "null : may be timed out");
                            }                             
                            if (callBack != null)
                                callBack(new List<GiftData>());
						}
                    }
                });
            }
            else
            {
                API.Disconnect(false);
                ServerEvents.TriggerConnectionBreak();
                if (callBack != null)
                    callBack(new List<GiftData>());
            }
        }

        public static string[] fids;
        
		/// <summary>
		/// Fetches the user's friends from my_friends.json, building one FriendRequestData per
		/// array element from that element's JSON text. Errors and the offline case both yield an
		/// empty list.
		/// </summary>
		public static void DownloadFriendsList(string loginToken, Action<List<FriendRequestData>> callBack = null)
        {
            if (API.IsInternetAvailable(false))
            {
                HTTP.Request theRequest = new HTTP.Request("get", Constants.API_END_POINT + "users/" + loginToken + "/my_friends.json?token=" + Constants.API_ACCESS_TOKEN);
                theRequest.Send((request) =>
                {
                    {
                        try
                        {
                        
                            JSONObject data = new JSONObject(request.response.Text);


                            int count = data.Count;
                            List<FriendRequestData> friends = new List<FriendRequestData>();
                            if (count > 0)
                            {
                                for (int i = 0; i < count; i++)
                                {
                                    friends.Add(new FriendRequestData(data[i].ToString()));
                                }
                            }
                            if (callBack != null)
                                callBack(friends);
                        }
                        catch (Exception e)
                        {
                            if (request != null && request.response != null)
                            {
                                Exceptions.SlotExceptionHandler.Handle(e, "SocialAPI DownloadFriendsList", request.response.Text.ToString());
                            }
                            else
                            {
                                Exceptions.SlotExceptionHandler.Handle(e, "SocialAPI DownloadFriendsList", "null : may be timed out");
                            }                                
                            if (callBack != null)
                                callBack(new List<FriendRequestData>());
                        }
                    }
                });
            }
            else
            {
                // Offline handling matches the gift methods: disconnect, broadcast the break, then
                // return an empty list.
                API.Disconnect(false);
                ServerEvents.TriggerConnectionBreak();
                if (callBack != null)
                    callBack(new List<FriendRequestData>());
            }
        }
    }
}
