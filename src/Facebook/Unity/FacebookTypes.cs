/*
 * Facebook SDK types: a result callback limited to IResult types, a callback told whether Unity is
 * shown, platform and HTTP method enums, and result interfaces for a refreshed access token, an
 * app link with its URLs and extras, and an app request's ID and recipients.
 */
using System.Collections.Generic;

namespace Facebook.Unity {
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public delegate void HideUnityDelegate(bool isUnityShown);

	public enum FacebookUnityPlatform {
		Unknown = 0,
		Android = 1,
		IOS = 2,
		WebGL = 3,
		WebPlayer = 4,
	}

	public enum HttpMethod {
		GET = 0,
		POST = 1,
		DELETE = 2,
	}

	public interface IAccessTokenRefreshResult : IResult {
		AccessToken AccessToken { get; }
	}

	public interface IAppLinkResult : IResult {
		string Url { get; }
		string TargetUrl { get; }
		string Ref { get; }
		IDictionary<string, object> Extras { get; }
	}

	public interface IAppRequestResult : IResult {
		string RequestID { get; }
		IEnumerable<string> To { get; }
	}
}
