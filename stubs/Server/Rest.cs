// The stand-in game server's REST API: the routes the game's HttpAPI and SocialAPI call under api/v1/ (the doubled
// slash some of them send, "api/v1//users/...", is the same path), and the maintenance status, answered from what
// clients sent. Forms come url-encoded, in the query for GET.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace SlotsServer
{
    public partial class GameServer
    {
        void ServeHttp()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = http.GetContext(); } catch (Exception) { return; }
                // A request the server can no longer answer (it stopped, or the client went) is dropped.
                ThreadPool.QueueUserWorkItem(_ => { try { Answer(context); } catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException) { } });
            }
        }

        /// <summary>Routes served in another file of the server (path past api/v1/): one answers the request and sets answered.</summary>
        partial void AnswerMore(HttpListenerContext context, string[] path, ref bool answered);

        void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string[] path = request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries).Skip(2).ToArray();
            bool answered = false;
            AnswerMore(context, path, ref answered);
            if (answered) return;
            NameValueCollection form = HttpUtility.ParseQueryString(request.Url.Query);
            using (StreamReader reader = new StreamReader(request.InputStream)) form.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
            JsonNode reply;
            lock (sync) reply = path.Length > 0 ? Route(request.HttpMethod, path, form) : null;
            byte[] text = Encoding.UTF8.GetBytes(reply != null ? reply.ToJsonString() : "{\"error\":\"not found\"}");
            context.Response.StatusCode = reply != null ? 200 : 404;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(text, 0, text.Length);
            context.Response.Close();
        }

        /// <summary>The path past api/v1/, e.g. users/{token}/my_friends.json, with the form fields; null when no route matches.</summary>
        JsonNode Route(string method, string[] path, NameValueCollection form)
        {
            string id = path.Length > 1 ? path[1].Replace(".json", "") : null;
            Player player = Players.Find(p => p.LoginToken == id);
            switch (method + " " + path[0] + (path.Length > 1 ? "/{}" : "") + (path.Length > 2 ? "/" + path[2] : ""))
            {
                case "GET games/{}":
                    return new JsonObject { ["state"] = UnderMaintenance ? "maintenance" : "running" };
                case "PUT users/{}":
                    if (player == null) return Success(false);
                    foreach (string key in form.AllKeys.Where(k => k != null && k.StartsWith("user[")))
                    {
                        // user[current_level] is current_level, user[[celebration_attributes][celebrations]] celebrations.
                        string field = key.TrimEnd(']');
                        player.Save[field.Substring(field.LastIndexOf('[') + 1)] = form[key];
                    }
                    return Success(true);
                case "GET users/{}/winner_jackpot.json":
                    // The wins of the type the player hasn't been told of, newest first; now told.
                    List<JackpotWin> untold = Enumerable.Reverse(JackpotWins).Where(w => w.Type == form["type"] && player != null && w.Told.Add(player)).ToList();
                    return List(untold.Select(Winner));
                case "GET users/{}/get_reward.json":
                    return List(TournamentUsers.Where(t => t.Player == player && !t.Status && t.Prize > 0).Select(Result));
                case "PUT tournament_users/{}":
                    TournamentUser result = TournamentUsers.Find(t => t.Id.ToString() == id);
                    bool collected = result != null && !result.Status && form["tournament_user[status]"] == "true";
                    if (collected) result.Status = true;
                    return Success(collected);
                case "GET fetch_country.json":
                    // The only callers are on this machine, and a loopback address has no country.
                    return new JsonObject { ["country_name"] = "Unknown" };
                case "POST client_bugs.json":
                    BugReports.Add(new BugReport { Type = form["bug_type"], TestMode = form["test_mode"], Exception = form["exception"] });
                    return Success(true);
                case "POST gift_requests.json":
                    Player from = Players.Find(p => p.LoginToken == form["login_token"]);
                    Player to = Players.Find(p => p.LoginToken == form["send_to_token"]);
                    // One gift at a time from a player to a friend: the next once the last is collected.
                    bool sent = from != null && to != null && from != to && !Gifts.Any(g => g.From == from && g.To == to && !g.Confirmed);
                    if (sent) Gifts.Add(new Gift { Id = Gifts.Count + 1, From = from, To = to, Type = form["gift_type"] });
                    return Success(sent);
                case "PUT gift_requests/{}":
                    Gift gift = Gifts.Find(g => g.Id.ToString() == id);
                    bool confirmed = gift != null && !gift.Confirmed && form["gift_request[confirmed]"] == "true";
                    if (confirmed) gift.Confirmed = true;
                    return Success(confirmed);
                case "GET users/{}/received_gift.json":
                    // The gifts waiting to be collected.
                    return List(Gifts.Where(g => player != null && g.To == player && !g.Confirmed).Select(g => GiftRow(g, g.From)));
                case "GET users/{}/sent_gift.json":
                    return List(Gifts.Where(g => player != null && g.From == player).Select(g => GiftRow(g, g.To)));
                case "GET users/{}/my_friends.json":
                    // The Facebook stand-in has one circle of friends: every other player signed in with Facebook.
                    return List(Players.Where(p => player?.FbId != null && p.FbId != null && p != player).Select(p => new JsonObject
                    {
                        ["full_name"] = p.Name, ["image_url"] = p.ImageUrl, ["login_token"] = p.LoginToken, ["current_level"] = p.Saved("current_level"),
                        ["online"] = p.Session != null, ["gift_sent"] = Gifts.Any(g => g.From == player && g.To == p && !g.Confirmed),
                    }));
                default:
                    return null;
            }
        }

        static JsonObject GiftRow(Gift gift, Player other)
        {
            return new JsonObject
            {
                ["id"] = gift.Id, ["full_name"] = other.Name, ["user_login_token"] = other.LoginToken, ["gift_type"] = gift.Type,
                ["amount"] = GiftAmounts.GetValueOrDefault(gift.Type), ["image_url"] = other.ImageUrl, ["confirmed"] = gift.Confirmed,
            };
        }

        static JsonObject Success(bool success)
        {
            return new JsonObject { ["success"] = success };
        }

        static JsonArray List(IEnumerable<JsonNode> items)
        {
            return new JsonArray(items.ToArray());
        }
    }
}
