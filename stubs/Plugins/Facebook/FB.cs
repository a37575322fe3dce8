// Plain stand-in for the Facebook SDK's sign-in: FB logs in a fixed local test user whose id and name come from the
// setting FB_TEST_USER_ID (an environment variable, default 100000000000001), answers the graph queries
// "me?fields=..." and "me/picture" from that user, and prints purchases. Nothing talks to Facebook; every callback
// runs a frame later on the main thread, as the SDK's replies do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        static readonly string userId = Environment.GetEnvironmentVariable("FB_TEST_USER_ID") ?? "100000000000001";

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// <summary>
        /// Here Init only sets IsInitialized a frame later, and onHideUnity is never called, unlike
        /// the SDK, which calls it when its own overlays hide or show the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            PlayerLoop.Post(() =>
            {
                IsInitialized = true;
                onInitComplete?.Invoke();
            });
        }

        public static void ActivateApp()
        {
            Debug.Log("Facebook stand-in: app activated");
        }

        /// <summary>
        /// The permissions are ignored and no dialog is shown: login always succeeds a frame later
        /// with only user_id in the result, while the SDK lets the user cancel or decline.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            PlayerLoop.Post(() =>
            {
                AccessToken.CurrentAccessToken = new AccessToken();
                callback?.Invoke(new LoginResult(new Dictionary<string, object> { { "user_id", userId } }, null));
            });
        }

        /// <summary>Answers "me" (with the fields asked for, id and name by default) and "me/picture" from the test user.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            // Method and formData are ignored and no request is sent, unlike the SDK, which sends
            // every query to the Graph API.
            PlayerLoop.Post(() =>
            {
                Dictionary<string, object> data = null;
                string error = null;
                string[] parts = query.TrimStart('/').Split('?');
                string path = parts[0].TrimEnd('/');
                if (path.StartsWith(userId)) path = "me" + path.Substring(userId.Length);
                if (!IsLoggedIn) error = "An active access token must be used to query information about the current user.";
                else if (path == "me") data = UserFields(parts.Length > 1 ? parts[1] : "");
                else if (path == "me/picture") data = new Dictionary<string, object> { { "data", Picture() } };
                else error = "The Facebook stand-in answers only me and me/picture, not " + query;
                callback?.Invoke(new GraphResult(data, error));
            });
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("Facebook stand-in: purchase " + logPurchase + " " + currency + Describe(parameters));
        }

        static Dictionary<string, object> UserFields(string queryString)
        {
            string fields = queryString.Split('&').Where(p => p.StartsWith("fields=")).Select(p => p.Substring(7)).FirstOrDefault() ?? "id,name";
            Dictionary<string, object> user = new Dictionary<string, object>();
            foreach (string field in fields.Split(','))
            {
                int end = field.IndexOfAny(new[] { '.', '{', '(' });
                string name = end < 0 ? field : field.Substring(0, end);
                if (name == "id") user["id"] = userId;
                else if (name == "name") user["name"] = "Test User " + userId;
                else if (name == "email") user["email"] = "test" + userId + "@example.invalid";
                else if (name == "picture") user["picture"] = new Dictionary<string, object> { { "data", Picture() } };
            }
            return user;
        }

        static Dictionary<string, object> Picture()
        {
            string file = Path.Combine(Application.persistentDataPath, "fb_" + userId + ".png");
            return new Dictionary<string, object> { { "url", new Uri(file).AbsoluteUri }, { "is_silhouette", false } };
        }

        static string Describe(Dictionary<string, object> parameters)
        {
            return parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + ": " + p.Value)) + "}";
        }
    }
}
