// Plain stand-in for the Facebook SDK's results and access token: what the FB stand-in hands its callbacks. The
// ResultDictionary is a Dictionary<string, object> (nested values too), so callers can read it as an IDictionary.
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        Dictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public class AccessToken
    {
        public AccessToken(string tokenString, string userId, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            Permissions = permissions;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
    }

    class Result : IResult
    {
        public Result(Dictionary<string, object> data, string error)
        {
            ResultDictionary = data ?? new Dictionary<string, object>();
            Error = error;
            RawResult = error == null ? JsonSerializer.Serialize(ResultDictionary) : null;
        }

        public string Error { get; private set; }
        public Dictionary<string, object> ResultDictionary { get; private set; }
        public string RawResult { get; private set; }
        public bool Cancelled { get { return false; } }
    }

    class GraphResult : Result, IGraphResult
    {
        public GraphResult(Dictionary<string, object> data, string error) : base(data, error)
        {
        }
    }

    class LoginResult : Result, ILoginResult
    {
        public LoginResult(Dictionary<string, object> data, string error, AccessToken token) : base(data, error)
        {
            AccessToken = token;
        }

        public AccessToken AccessToken { get; private set; }
    }
}
