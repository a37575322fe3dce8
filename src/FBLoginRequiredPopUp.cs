using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Popup telling the player that gifting friends needs a Facebook login; Send_AskGiftDialogBox
/// opens it when the player is not logged in with Facebook. One button signs in with Facebook,
/// the other closes it.
/// </summary>
public class FBLoginRequiredPopUp : MonoBehaviour
{
    static GameObject FBLoginRequiredPopUp_go;

    UITweener UITweenAlpha;

    void Start()
    {
        // Activate reads this static, so Start must have run before it is called.
        FBLoginRequiredPopUp_go = gameObject;
        UITweenAlpha = transform.GetComponent<UITweener>();
        FBLoginRequiredPopUp_go.SetActive(false);
    }

    void OnEnable()
    {
        if (UITweenAlpha != null)
        {
            UITweenAlpha.PlayForward();
        }
    }

    public static void Activate()
    {
        FBLoginRequiredPopUp_go.GetComponent<FBLoginRequiredPopUp>().CancelInvoke("DelayForDeactive");
        FBLoginRequiredPopUp_go.SetActive(true);
    }

    /// <summary>
    /// Button: signs in with Facebook; _FacebookControll takes the result on to the player's data
    /// and a new sign-in.
    /// </summary>
    public void Login()
    {
        Deactive();
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "email" }, FindObjectOfType<MyUnityVersion._FacebookControll>().AuthCallBack);
    }

    /// <summary>
    /// Button: closes the popup.
    /// </summary>
    public void Deactive()
    {
        if (UITweenAlpha != null)
        {
            UITweenAlpha.PlayReverse();
        }
        // The 0.7 s delay lets the fade finish before the object is hidden.
        Invoke("DelayForDeactive", 0.7f);
    }

    void DelayForDeactive()
    {
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        FBLoginRequiredPopUp_go = null;
    }
}
