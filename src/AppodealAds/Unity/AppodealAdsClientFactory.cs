using AppodealAds.Unity.Android;
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity
{
    /// <summary>
    /// The Appodeal ads client factory.
    /// </summary>
    internal class AppodealAdsClientFactory
    {
        /// <summary>
        /// Gets the appodeal ads client.
        /// </summary>
        /// <returns>The appodeal ads client.</returns>
        internal static IAppodealAdsClient GetAppodealAdsClient()
        {
            // Android Implementation
            AndroidAppodealClient result = new AndroidAppodealClient();
            // Only the Android client is ever built here, so every caller gets an
            // AndroidAppodealClient whatever the platform.
            return result;
        }
    }
}
