using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// The game's Facebook manager: it starts the Facebook SDK once, survives scene loads, and reports
/// coin purchases to Facebook App Events through fbmanager.
/// </summary>
public class FacebookScript : MonoBehaviour
{
    public static FacebookScript fbmanager;

    void Awake()
    {
        fbmanager = this;
        DontDestroyOnLoad(gameObject);
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            FB.Init(OnInitComplete);
        }
    }

    void OnInitComplete()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
    }

    /// <summary>
    /// Logs a purchase of qty items (e.g. 1 "coins" pack with its store id) at price in currency.
    /// </summary>
    public void LogPurchasedEvent(int qty, string contentType, string contentId, string currency, double price)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters["fb_num_items"] = qty;
        parameters["fb_content_type"] = contentType;
        parameters["fb_content_id"] = contentId;
        FB.LogPurchase((float)price, currency, parameters);
    }

    void OnDestroy()
    {
        if (fbmanager == this)
        {
            fbmanager = null;
        }
    }
}
