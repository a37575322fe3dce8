/*
 * A social gifts dialog that lets the player send gifts to friends and collect gifts friends sent.
 * Start stores the GameObject in a static and hides it. The static Activate opens it, plays the
 * open tweens and starts two server downloads that fill the send and receive grids. Each row is
 * named with its index in the downloaded list, and CreateEventParam wires the row's buttons to
 * handlers that parse that name back into the list entry. Deactive closes with reverse tweens, and
 * OnDisable destroys every row so the next opening rebuilds them.
 */
using UnityEngine;
using Game.SlotGame.Server;
using System.Collections.Generic;
using static Constants;
using UnityEngine.Analytics;

public class Send_AskGiftDialogBox : MonoBehaviour {

	public GameObject SendGiftPrefab, AskGiftPrefab, GiftContents, Transparent;
	public UIGrid SendGiftGridView, AskGiftGridView;
    public GameObject LoadingText;
    /// <summary>
    /// Holds every downloaded friend, including those already gifted, because send rows are named
    /// by their index in this full list.
    /// </summary>
    private List<FriendRequestData> friendsList;
    private List<GiftData> giftsList;
    public UISprite onlineOffline;
    /// <summary>
    /// Set in Start, which runs only after the object has been active once, so Activate needs that
    /// to have happened.
    /// </summary>
    static GameObject Send_AskGiftDialogBox_go;
    /// <summary>
    /// Stops friends downloads from overlapping; an Activate while one is pending adds no new
    /// friend rows.
    /// </summary>
    private bool isDownloading = false;
	// Use this for initialization
	void Start () {
        Send_AskGiftDialogBox_go = gameObject;
        gameObject.SetActive(false);
	}
	
	public static void Activate()
    {
        if (API.IsInternetAvailable(true))
        {
            // Opens only when signed in to the server with a Facebook login; otherwise the
            // Facebook login prompt is shown instead.
            if (API.state == OnlineState.LOGGED_IN && PlayerLocalData.LoginTypeProp == LoginType.FACEBOOK)
            {
                Send_AskGiftDialogBox script = Send_AskGiftDialogBox_go.GetComponent<Send_AskGiftDialogBox>();
                Send_AskGiftDialogBox_go.SetActive(true);
                script.LoadingText.SetActive(true);

                script.GiftContents.GetComponent<TweenScale>().PlayForward();
                script.Transparent.GetComponent<TweenAlpha>().PlayForward();
                script.AddItemInList();
                // The two downloads are independent, and their callbacks may arrive in either
                // order.
                script.AddReceivedGifts();

            }
            else
            {
                FBLoginRequiredPopUp.Activate();
            }
        }
    }

	void AddItemInList () {

        if (!isDownloading)
        {
            isDownloading = true;
            SocialAPI.DownloadFriendsList(ProfileManager.MyProfile.LoginToken, (data) =>
            {
                isDownloading = false;

                // The reply may come after the dialog is closed; then no rows are built and
                // friendsList keeps its old value.
                if (gameObject.activeInHierarchy)
                {
                    // friendsLeft picks the label. With three friends all marked GiftSent, the
                    // all-gifts-sent text shows. With an empty list, the invite text shows. With
                    // at least one friend not yet gifted, the loading text is hidden.
                    bool friendsLeft = false;
                    for (int i = 0; i < data.Count; i++)
                    {
                        if (!data[i].GiftSent)
                        {
                            friendsLeft = true;
                            break;
                        }
                    }


                    friendsList = data;
                    if (data.Count > 0 && friendsLeft != false)
                    {
                        LoadingText.SetActive(false);
                    }
                    else if (data.Count > 0)
                    {
                        LoadingText.GetComponent<UILabel>().text = "All gifts sent to your buddies\n\n Send Gifts every 24 hours";
                    }
                    else
                    {
                        LoadingText.GetComponent<UILabel>().text = "Great Gifts await you!\n\nInvite buddies to earn\nFree Coins & Free Spins";
                    }


                    // Rows are made only for friends not yet gifted, but each keeps its index in
                    // the full list. For data [sent, not sent], the single row is named "1", and
                    // its handlers use friendsList[1].
                    for (int i = 0; i < data.Count; i++)
                    {
                        if (!data[i].GiftSent)
                        {
                            GameObject row = NGUITools.AddChild(SendGiftGridView.gameObject, SendGiftPrefab);
                            row.name = i.ToString();
                            // These child indices follow the row prefab's layout: 0 name, 1 level,
                            // 3 button holder (0 free spins, 1 coins), and 4 avatar with the
                            // online sprite at its child 3. Reordering the prefab breaks them.
                            data[i].Texture = row.transform.GetChild(4).GetComponentInChildren<UITexture>();
                            CreateEventParam("ClickOnSendFreeSpinButton", row, row.transform.GetChild(3).GetChild(0).GetComponentInChildren<UIEventTrigger>());
                            CreateEventParam("ClickOnSendCoinsButton", row, row.transform.GetChild(3).GetChild(1).GetComponentInChildren<UIEventTrigger>());
                            row.transform.GetChild(0).GetComponent<UILabel>().text = data[i].Friendname;
                            row.transform.GetChild(1).GetComponent<UILabel>().text = "Level " + data[i].Level.ToString();
                            if (data[i].IsOnline)
                            {
                                row.transform.GetChild(4).GetChild(3).GetComponent<UISprite>().spriteName = "Gifts_IMG_FriendsOnline";
                            }
                            else
                            {
                                row.transform.GetChild(4).GetChild(3).GetComponent<UISprite>().spriteName = "Gifts_IMG_FriendsOffline";
                            }
                        }
                    }

                    SendGiftGridView.Reposition();

                }
            });
        }
            
    }
    
    /// <summary>
    /// The gifts friends sent, waiting to be collected, as rows of the Ask grid. Each row's name is
    /// its index in giftsList; child 0 is its label, and its trigger collects it.
    /// </summary>
    void AddReceivedGifts()
    {
        SocialAPI.DownloadGiftsReceived(ProfileManager.MyProfile.LoginToken, (data) =>
        {
            giftsList = data;
            // When the dialog is inactive, no rows are added, yet giftsList is still replaced.
            for (int i = 0; i < data.Count && gameObject.activeInHierarchy; i++)
            {
                GameObject row = NGUITools.AddChild(AskGiftGridView.gameObject, AskGiftPrefab);
                row.name = i.ToString();
                data[i].Texture = row.GetComponentInChildren<UITexture>();
                row.transform.GetChild(0).GetComponent<UILabel>().text = data[i].Full_name + " sent you " + data[i].Amount + " " + data[i].Gift_type;
                CreateEventParam("ClickOnCollectGiftButton", row, row.GetComponentInChildren<UIEventTrigger>());
            }
            AskGiftGridView.Reposition();
        });
    }

    /// <summary>
    /// Collects a received gift once the server confirms it: coins are added, free spins are
    /// played as gifted free spins in the first machine.
    /// </summary>
    public void ClickOnCollectGiftButton(GameObject param)
    {
        // The parsed index is valid only while giftsList is still the list these rows were built
        // from.
        GiftData gift = giftsList[int.Parse(param.name)];
        MachineLoading.Activate(true);
        SocialAPI.CollectGift(gift.Id, (success) =>
        {
            MachineLoading.Activate(false);
            // On failure the row stays, so the gift can be collected again later.
            if (!success)
                return;
            Destroy(param);
            if (gift.Gift_type == GiftData.COINS_GIFT)
            {
                EconomyManager.totalCoins += gift.Amount;
                EconomyManager.SaveDataToFile(true);
                EventManager.ChangeTotalCoins(EconomyManager.totalCoins, 0f, 50);
            }
            else
            {
                // Assigns rather than adds, so an earlier unplayed amount is overwritten.
                EconomyManager.freeSpinsGifted = gift.Amount;
                // The free-spin path hides the dialog at once, skipping the reverse tweens, and
                // loads the machine with the gifted count.
                gameObject.SetActive(false);
                GameController.SetMachine(MachineType.Cleopatra, gift.Amount);
            }
        });
    }

    public void ClickOnSendFreeSpinButton(GameObject param)
    {
        // The internet check happens only on the free-spin send; the coin send calls the server
        // directly.
        if (API.IsInternetAvailable(true))
        {
            MachineLoading.Activate(true);
            SocialAPI.SendGift(ProfileManager.MyProfile.LoginToken, friendsList[int.Parse(param.name)].Login_token, GiftType.freespins.ToString(), (success, receivedFromServer) =>
            {
                MachineLoading.Activate(false);
                if (gameObject.activeInHierarchy)
                {

                    // The row's two send buttons are hidden and its third child shows the outcome.
                    // A refusal the server answered is shown as already sent; no answer at all is
                    // shown as a failed send.
                    GameObject parent = param.transform.FindChild("ButtonParent").gameObject;
                    parent.transform.GetChild(0).gameObject.SetActive(false);
                    parent.transform.GetChild(1).gameObject.SetActive(false);
                    parent.transform.GetChild(2).gameObject.SetActive(true);
                    if (success)
                    {
                        parent.GetComponentInChildren<UILabel>().text = "You have sent freespins!!";
                    }
                    else
                    {
                        if (receivedFromServer)
                            parent.GetComponentInChildren<UILabel>().text = "Gift Already Sent!!";
                        else
                            parent.GetComponentInChildren<UILabel>().text = "Sending Failed";
                    }

                    // The event is logged for every reply that arrives while the dialog is open,
                    // whether or not the send succeeded.
                    Analytics.CustomEvent(CustomEvents.GiftSent.ToString(), new Dictionary<string, object> { { "GiftType", GiftType.freespins.ToString() } });
                }
            });
        }
    }

    public void ClickOnSendCoinsButton(GameObject param)
    {
        MachineLoading.Activate(true);
        // Works like the free-spin send but with the coins gift type and no internet check
        // beforehand.
        SocialAPI.SendGift(ProfileManager.MyProfile.LoginToken, friendsList[int.Parse(param.name)].Login_token, GiftType.coins.ToString(), (success, receivedFromServer) =>
        {
            MachineLoading.Activate(false);
            if (gameObject.activeInHierarchy)
            {
                GameObject parent = param.transform.FindChild("ButtonParent").gameObject;
                parent.transform.GetChild(0).gameObject.SetActive(false);
                parent.transform.GetChild(1).gameObject.SetActive(false);
                parent.transform.GetChild(2).gameObject.SetActive(true);
                if (success)
                {
                    parent.GetComponentInChildren<UILabel>().text = "You have sent Coins!!";
                }
                else
                {
                    if (receivedFromServer)
                        parent.GetComponentInChildren<UILabel>().text = "Gift Already Sent!!";
                    else
                        parent.GetComponentInChildren<UILabel>().text = "Sending Failed";

                }

                Analytics.CustomEvent(CustomEvents.GiftSent.ToString(), new Dictionary<string, object> { { "GiftType", GiftType.coins.ToString() } });
            }
        });
    }

    void OnDisable()
    {
        // Destroy is deferred to the end of the frame, so childCount does not shrink during the
        // loop and every row is reached.
        for (int i = 0; i < SendGiftGridView.transform.childCount; i++)
        {
            Destroy(SendGiftGridView.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < AskGiftGridView.transform.childCount; i++)
        {
            Destroy(AskGiftGridView.transform.GetChild(i).gameObject);
        }
    }
    //Creating a parameter list for click event
    public void CreateEventParam(string methodName, GameObject row, UIEventTrigger trigger)
    {
        // The delegate finds the handler by name, so handlers must stay public with one GameObject
        // parameter named param. parameters[0] can be set only after the delegate has resolved
        // that method.
        EventDelegate evntDelegate = new EventDelegate(this, methodName);
        trigger.onClick.Add(evntDelegate);
        evntDelegate.parameters[0] = new EventDelegate.Parameter(row, "param");

    }

    public void Deactive()
    {
        GiftContents.GetComponent<TweenScale>().PlayReverse();
        Transparent.GetComponent<TweenAlpha>().PlayReverse();
        // The 0.7 s delay lets the reverse tweens play before hiding, and hiding then triggers
        // OnDisable to clear the rows.
        Invoke("DelayForDeactive", 0.7f);

    }

    void DelayForDeactive()
    {
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        // Clears the static handle so it does not keep pointing at a destroyed object.
        Send_AskGiftDialogBox_go = null;
    }
	
}
