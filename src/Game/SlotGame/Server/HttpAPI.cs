///<summary>
///  This class handles all the Http requests made to and from the server except for Authentication. 
///</summary>

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using HTTP;
using SimpleJson;
using Game.SlotGame.Server.Exceptions;



namespace Game.SlotGame.Server
{
	/// <summary>
	/// Reads and writes player, jackpot, tournament and server-state data on a REST backend through
	/// the callback-based Request helper. Most public methods first check connectivity, then build
	/// a URL from Constants.API_END_POINT with the access token, send it, and parse the reply
	/// inside the callback. A failed or offline call hands the callback null, false or NONE, except
	/// the status check, which falls back to RUNNING on error. UpdateServerWithLocalData and
	/// GetCountryCode both send their data through UpdateProfile. For guest logins, a pending
	/// purchase is added to EconomyManager.totalCoins before the upload, then cleared or subtracted
	/// again depending on the outcome.
	/// </summary>
	public class HttpAPI
	{
		/// <summary>
		/// Holds the state from the last ServerStatusAPI reply. It becomes RUNNING when the reply
		/// lacks "state" or cannot be parsed, and it is left unchanged when offline.
		/// </summary>
		public static ServerStatus SERVER_Status;
		
		/// <summary>
		/// Reset to Constants.PROFILE_UPDATE_FREQUENCY each time UpdateProfile actually sends a
		/// request.
		/// </summary>
		private static int profileUpdateCount;

		#region GameServer Publicly callable methods

		/// <summary>
		/// Updates the profile with behaviour local data.
		/// </summary>
		/// <param name="callBack">Call back.</param>
		public static void UpdateServerWithLocalData(Action callBack = null)
		{
			// These are parallel arrays: keys[i] pairs with values[i]. UpdateProfile turns each
			// pair into a "user[key]" form field and rejects arrays of unequal length.
			string[] keys = new string[9];
			string[] values = new string[9];
			keys[0] = "current_level";
			values [0] = EconomyManager.currentLevel.ToString ();

			// A guest's pending purchase is counted in totalCoins before upload. With 1000 coins
			// and LastPurchase 200, the server receives 1200. On success UpdateProfile zeroes
			// LastPurchase and the coins stay 1200. On failure it subtracts 200 back to 1000, and
			// LastPurchase stays for the next attempt.
			if(PlayerLocalData.LastPurchase > 0 && PlayerLocalData.LoginTypeProp == LoginType.GUEST) {
				EconomyManager.totalCoins += PlayerLocalData.LastPurchase;
			}
			keys[1] = "total_coins";
			// InvariantCulture keeps the number free of locale-specific digit grouping or
			// separators.
			values [1] = EconomyManager.totalCoins.ToString (System.Globalization.CultureInfo.InvariantCulture);
			keys[2] = "stars";
			values [2] = EconomyManager.totalXp.ToString (System.Globalization.CultureInfo.InvariantCulture);
			// UpdateProfile wraps this key again, so the field is sent as
			// "user[[celebration_attributes][celebrations]]".
			keys[3] = "[celebration_attributes][celebrations]";
			keys[4] = "[celebration_attributes][reward]";
			values [3] = string.Empty;
			values [4] = string.Empty;
			// Values are joined with a trailing comma, so counts 2, 0, 5 become "2,0,5,". An empty
			// collection sends an empty string.
			foreach (int celebration in EconomyManager.celebrationCount) {
				values [3] += celebration + ",";
			}
			foreach (long reward in EconomyManager.celebrationReward) {
				values [4] += reward + ",";
			}
			keys[5] = "machine_unlocked";
			values [5] = EconomyManager.lockMask.ToString ();
			keys[6]= "version";
			values [6] = EconomyManager.version.ToString ();
			keys[7]= "bet_index";
			values [7] = EconomyManager.betIndex.ToString ();
			keys[8]= "bet_per_line";
			values [8] = EconomyManager.betPerLine.ToString ();

			UpdateProfile (keys, values, callBack);
		}

		/// <summary>
		/// Fetches the Recent Winners in jackpot.
		/// </summary>
		/// <param name="callBack">Call back.</param>
		public static void JackpotStatus(string type, Action<List<JackpotResultData>> callBack = null)
		{
			if(API.IsInternetAvailable ()) {

				WWWForm form = new WWWForm ();
				form.AddField ("type", type);
				// The jackpot type goes in the form, while the user's login token and the access
				// token are part of the URL.
				Request request = new Request ("get", Constants.API_END_POINT + "/users/" + ProfileManager.MyProfile.LoginToken + "/winner_jackpot.json?token=" + Constants.API_ACCESS_TOKEN, form);
				request.Send ((req) => {

					try {
						JSONObject data = new JSONObject (req.response.Text);
						Logger.UnityLog("Jackpot Status : " + req.response.Text);
						int count = data.Count;
						List<JackpotResultData> jackpots = new List<JackpotResultData> ();

						// The reply is treated as an array. Each entry is deserialized once to
						// check winner_token, and only entries where that parses to non-null are
						// passed on to JackpotResultData as raw JSON text.
						for (int i = 0; i < count; i++) {
							SimpleJson.JsonObject jackpot = SimpleJson.SimpleJson.DeserializeObject<SimpleJson.JsonObject>(data[i].ToString());
							string userToken = APIDataParser.ParseString(jackpot["winner_token"]);
							if(userToken != null) {
							jackpots.Add (new JackpotResultData(data[i].ToString()));
							}
						}

						if(callBack != null) {
							callBack (jackpots);
						}
					}
					catch(Exception causation) {
						// A null request or response means no body was received, so a placeholder
						// text is reported instead of the reply.
						if(req != null && req.response != null) {
							SlotExceptionHandler.Handle (causation, "HttpAPI JackpotStatus", req.response.Text.ToString (), true);
						} else {
							SlotExceptionHandler.Handle (causation, "HttpAPI JackpotStatus", "null : may be timed out", true);
						}
						if(callBack != null) {
							// On a parse error the callback gets null rather than an empty list,
							// so callers must treat the two differently.
							callBack (null);
						}
					}

				});
			} else {
				if(callBack != null) {
					callBack (null);
				}
			}
		}
		
		/// <summary>
		/// APIS the server status.
		/// </summary>
		/// <param name="callBack">Call back.</param>
		public static void ServerStatusAPI(Action<ServerStatus> callBack)
		{
			if (API.IsInternetAvailable ()) {
				Request statusRequest = new Request ("get", Constants.MAINTAINENCESERVER_URL);
				statusRequest.Send ((request) => 
				{
					try
					{
						SimpleJson.JsonObject jsonData = SimpleJson.SimpleJson.DeserializeObject<SimpleJson.JsonObject>(request.response.Text);
						Logger.UnityLog("ServerStatus " + request.response.Text);
						if(jsonData.ContainsKey("state")){
							// The state text is upper-cased before Enum.Parse, so "running" maps
							// to RUNNING. A name with no matching member throws and ends in the
							// catch below.
							SERVER_Status = (ServerStatus) System.Enum.Parse(typeof(ServerStatus), jsonData["state"].ToString().ToUpper());
							if(callBack != null) {
								callBack (SERVER_Status);
							}
						}else{
							SERVER_Status = ServerStatus.RUNNING;
							if(callBack != null) {
								callBack (SERVER_Status);
							}
						}
					}
					catch(Exception causation) {
						// Any failure to read the status leaves the game treated as running rather
						// than blocked.
						SERVER_Status = ServerStatus.RUNNING;
						if(request != null && request.response != null) {
							SlotExceptionHandler.Handle (causation, "HttpAPI ServerStatusAPI", request.response.Text.ToString (), true);
						} else {
							SlotExceptionHandler.Handle (causation, "HttpAPI ServerStatusAPI", "null : may be timed out", true);
						}
						if(callBack != null) {
							callBack (SERVER_Status);
						}
					}
				});
			} else {
				if(callBack != null) {
					// When offline the callback gets NONE, but SERVER_Status keeps its previous
					// value.
					callBack (ServerStatus.NONE);
				}
			}
		}
		
		
		/// <summary>
		/// Get tournament status.
		/// </summary>
		/// <param name="callBack">Call back.</param>
		public static void TournamentStatus (Action<List<TournamentResultData>> callBack = null)
		{
			if(API.IsInternetAvailable ()) {
				Request request = new Request ("get", Constants.API_END_POINT + "/users/" + ProfileManager.MyProfile.LoginToken + "/get_reward.json?token=" + Constants.API_ACCESS_TOKEN);
				request.Send ((req) => {
				
					try {
						JSONObject data = new JSONObject (req.response.Text);
						Logger.UnityLog("Tournament Status : " + req.response.Text);
						int count = data.Count;
						List<TournamentResultData> tourneys = new List<TournamentResultData> ();

						// Unlike JackpotStatus, every entry of the reply array is kept without
						// filtering.
						for(int i = 0; i < count; i++) {
							tourneys.Add (new TournamentResultData (data[i].ToString()));
						}

						if(callBack != null) {
							callBack (tourneys);
						}
					}
					catch(Exception causation) {
						if(req != null && req.response != null) {
							SlotExceptionHandler.Handle (causation, "HttpAPI TournamentStatus", req.response.Text.ToString (), true);
						} else {
							SlotExceptionHandler.Handle (causation, "HttpAPI TournamentStatus", "null : may be timed out", true);
						}
						if(callBack != null) {
							callBack (null);
						}
					}
					
				});
			} else {
				if(callBack != null) {
					callBack (null);
				}
			}
		}


		/// <summary>
		/// Updates the tourney status.
		/// </summary>
		/// <param name="id">Identifier.</param>
		/// <param name="callBack">Call back.</param>
		public static void UpdateTourneyStatus (string id, Action<bool> callBack) {
			if(API.IsInternetAvailable ()) {
				WWWForm form = new WWWForm ();
				// Sends a PUT that sets the tournament_user record's status to true for the given
				// id.
				form.AddField ("tournament_user[status]", "true");
				Request request = new Request ("put", Constants.API_END_POINT + "/tournament_users/" + id + ".json?token=" + Constants.API_ACCESS_TOKEN, form);
				request.Send ((req) => {
					try {
						SimpleJson.JsonObject jsonData = SimpleJson.SimpleJson.DeserializeObject<SimpleJson.JsonObject>(req.response.Text);
						Logger.UnityLog("UpdateTourneyStatus : " + req.response.Text);
						// Boolean.Parse needs "True" or "False" text. A missing "success" key or
						// other text throws and yields false through the catch.
						if(System.Boolean.Parse(jsonData["success"].ToString())) {
							if(callBack != null) {
								callBack (true);
							}
						} else if(callBack != null) {
							callBack (false);
						}
					}
					catch(Exception causation) {
						if(req != null && req.response != null) {
							// The last argument passed to the handler is false here, while the
							// other fetch methods pass true.
							SlotExceptionHandler.Handle (causation, "HttpAPI UpdateTourneyStatus", req.response.Text.ToString (), false);
						} else {
							SlotExceptionHandler.Handle (causation, "HttpAPI UpdateTourneyStatus", "null : may be timed out", false);
						}
						if(callBack != null) {
							callBack (false);
						}
					}
				});
			} else {
				// Offline, this also disconnects the API and raises the connection-break event
				// before reporting false.
				API.Disconnect ();
				ServerEvents.TriggerConnectionBreak ();
				if(callBack != null) {
					callBack (false);
				}
			}
		}

		#endregion


		#region Communication with the server

		/// <summary>
		/// Updates the profile.
		/// </summary>
		/// <param name="updateKeys">Update keys.</param>
		/// <param name="updateValues">Update values.</param>
		/// <param name="callBack">Call back.</param>
		public static void UpdateProfile(string[] updateKeys, string[] updateValues, Action callBack = null) {

			// Every condition must hold. A null profile, empty arrays or mismatched lengths take
			// the same branch as being offline.
			if(API.IsInternetAvailable () && ProfileManager.MyProfile != null && updateKeys != null && updateKeys.Length > 0 && updateValues != null && updateValues.Length > 0 && updateKeys.Length == updateValues.Length) {
				Logger.UnityLog("Update Profile");
				profileUpdateCount = Constants.PROFILE_UPDATE_FREQUENCY;
				string loginToken = ProfileManager.MyProfile.LoginToken;
				WWWForm form = new WWWForm ();
				bool update = true;
				for(int i = 0; i < updateKeys.Length; i++) {
					form.AddField ("user[" + updateKeys [i] + "]", updateValues [i]);
					// If the batch contains "total_iap_made" or "country", exceptions while
					// reading the reply are not reported, but the callback still runs.
					if (updateKeys [i] == "total_iap_made" || updateKeys [i] == "country") {
						update = false;
					}
				}
				Request requestObj = new Request ("put", Constants.API_END_POINT + "/users/" + loginToken + ".json?token=" + Constants.API_ACCESS_TOKEN, form);
				requestObj.Send ((request) => {	try {
						SimpleJson.JsonObject jsonData = SimpleJson.SimpleJson.DeserializeObject<SimpleJson.JsonObject>(request.response.Text);
						Logger.UnityLog("Update Profile Response  : " + request.response.Text);
						if (System.Boolean.Parse (jsonData ["success"].ToString ())) {

							// The pending guest purchase is cleared only after the server
							// confirms, since UpdateServerWithLocalData already added it to
							// totalCoins.
							if (PlayerLocalData.LastPurchase > 0 && PlayerLocalData.LoginTypeProp == LoginType.GUEST) {
								PlayerLocalData.LastPurchase = 0;
							}

							if (callBack != null) {
								callBack ();
							}
						} else {
							// An unsuccessful reply is reported, but LastPurchase is kept and
							// totalCoins is not reduced here.
							SlotExceptionHandler.Handle ("HttpAPI UpdateProfile  :  " + request.response.Text.ToString (), PlayerLocalData.LoginTypeProp == LoginType.GUEST);
							if (callBack != null) {
								callBack ();
							}
						}
					} catch (Exception causation) {
						if (update) {
							if (request != null && request.response != null) {
								SlotExceptionHandler.Handle (causation, "HttpAPI UpdateProfile", request.response.Text.ToString (), PlayerLocalData.LoginTypeProp == LoginType.GUEST);
							} else {
								SlotExceptionHandler.Handle (causation, "HttpAPI UpdateProfile", "null : may be timed out", PlayerLocalData.LoginTypeProp == LoginType.GUEST);
							}
						}

						if (callBack != null) {

							// The coin rollback runs only inside the callback check, so a call
							// made without a callback keeps the added purchase in totalCoins.
							if(PlayerLocalData.LastPurchase > 0 && PlayerLocalData.LoginTypeProp == LoginType.GUEST) {
								EconomyManager.totalCoins -= PlayerLocalData.LastPurchase;
							}

							callBack ();
						}
					}
				});
			} else {
				// Offline or invalid input disconnects and raises the connection-break event
				// before any rollback.
				API.Disconnect ();
				ServerEvents.TriggerConnectionBreak();

				if(callBack != null) {

					if(PlayerLocalData.LastPurchase > 0 && PlayerLocalData.LoginTypeProp == LoginType.GUEST) {
						EconomyManager.totalCoins -= PlayerLocalData.LastPurchase;
					}

					callBack ();
				}
			}
		}

		/// <summary>
		/// Gets the country code.
		/// </summary>
		public static void GetCountryCode () {
			if(API.IsInternetAvailable ()) {
				Request request = new Request ("get", Constants.API_END_POINT + "/fetch_country.json?token=" + Constants.API_ACCESS_TOKEN);
				request.Send ((req) => {
					try {
						SimpleJson.JsonObject jsonData = SimpleJson.SimpleJson.DeserializeObject<SimpleJson.JsonObject>(req.response.Text);
						// The country name is sent without a callback. Because the key is
						// "country", UpdateProfile does not report exceptions from reading the
						// reply, and the guest-purchase rollback is skipped.
						UpdateProfile (new string[] {"country"}, new string[] {jsonData["country_name"].ToString ()});
						Logger.UnityLog("Country " + jsonData);
					} catch(Exception causation) {
						if(req != null && req.response != null) {
							SlotExceptionHandler.Handle (causation, "HttpAPI GetCountryCode", req.response.Text.ToString (), true);
						} else {
							SlotExceptionHandler.Handle (causation, "HttpAPI GetCountryCode", "null : may be timed out", true);
						}
					}
				});
			}
		}

		/// <summary>
		/// Sends the report without waiting for a result, using an empty callback. When offline the
		/// report is dropped.
		/// </summary>
		public static void ReportClientBug (string bugType, string errorMessage) {
			if(API.IsInternetAvailable ()) {
				WWWForm form = new WWWForm ();
				// Unlike the other calls, the access token is sent in the form body rather than
				// the URL query.
				form.AddField ("token", Constants.API_ACCESS_TOKEN);
				form.AddField ("bug_type", bugType);
				// bool.ToString gives "True" or "False", lowercased here to "true" or "false".
				form.AddField ("test_mode", Constants.IsTestMode.ToString().ToLower());
				// Constants.MODE is prefixed directly to the message with no separator.
				form.AddField ("exception", Constants.MODE + errorMessage);
				Debug.Log("Bug  : " + errorMessage);
				Request request = new Request ("post", Constants.API_END_POINT + "/client_bugs.json", form);
				request.Send ((req) => {
				});
			}
		}

		#endregion

	}
}
