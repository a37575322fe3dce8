// Plain stand-in for the Facebook SDK's results and access token: what the FB stand-in hands its callbacks. The
// ResultDictionary is a Dictionary<string, object> (nested values too), so callers can read it as an IDictionary.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        Dictionary<string, object> ResultDictionary { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public interface ILoginResult : IResult
    {
    }

    /// <summary>The signed-in user's token: CurrentAccessToken is set once the user has logged in.</summary>
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
    }

    class Result : IResult
    {
        public Result(Dictionary<string, object> data, string error)
        {
            ResultDictionary = data ?? new Dictionary<string, object>();
            Error = error;
        }

        public string Error { get; private set; }
        public Dictionary<string, object> ResultDictionary { get; private set; }
    }

    class GraphResult : Result, IGraphResult
    {
        public GraphResult(Dictionary<string, object> data, string error) : base(data, error)
        {
        }
    }

    class LoginResult : Result, ILoginResult
    {
        public LoginResult(Dictionary<string, object> data, string error) : base(data, error)
        {
        }
    }
}
