// The game server's objects in the scenes: the server's scripts and the popups they open, kept across scenes; the
// gifts button in the lobby; the jackpot ticker and the tournament panel in a machine.
using System;
using Game.SlotGame.Server;
using MyUnityVersion;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Called once for each of the three area scenes. The "Kept" case runs only when Kept() builds
    /// the kept root, and Start builds that root only if it is missing, so these objects are made
    /// once. The "Lobby" and "GamePlay" cases run on every load of their scene.
    /// </summary>
    static partial void AddServerObjects(string scene, Transform ui)
    {
        // Any scene name other than the three cases adds nothing.
        switch (scene)
        {
            case "Kept":
                KeptServerObjects(ui);
                break;
            case "Lobby":
                // Send_AskGiftDialogBox.Activate is static: the button calls it as a C# callback.
                Make("GiftsButton", null, typeof(UIButton)).GetComponent<UIButton>().onClick.Add(new EventDelegate(Send_AskGiftDialogBox.Activate));
                break;
            case "GamePlay":
                // The jackpot ticker sits under the machine's UI camera, and its two labels are
                // its children.
                var jackpot = Make("InGameJackpot", ui, typeof(InGameJackpot)).GetComponent<InGameJackpot>();
                jackpot.MiniJackpotLabel = Label("MiniJackpotLabel", jackpot.transform);
                jackpot.MajorJackpotLabel = Label("MajorJackpotLabel", jackpot.transform);
                TournamentPanel(ui);
                break;
        }
    }

    /// <summary>The server's scripts on the kept root; the sign-in spinner and the server's popups under the kept UI camera.</summary>
    static void KeptServerObjects(Transform ui)
    {
        // ui is the kept camera under "UI Root" under "DontDestroyOnLoad(Clone)", so root is that
        // kept root. The scripts made here are its children and survive scene loads along with it.
        Transform root = ui.root;
        Make("API", root, typeof(API));
        Make("SocialAPI", root, typeof(SocialAPI));
        Make("AndroidUtility", root, typeof(AndroidUtility));
        // The object is named FacebookControll while its script type is _FacebookControll, so any
        // lookup by name must use FacebookControll.
        Make("FacebookControll", root, typeof(_FacebookControll));
        Make("FacebookScript", root, typeof(FacebookScript));

        // The sign-in's blocking spinner (LoadingIcon id 5 shows and hides its parent).
        Spinner(5, Make("SignInLoading", ui).transform);

        // Each of the four result popups starts hidden and holds its own "Amount" or "Name" child.
        // The same child name therefore repeats under different parents, and a path or NAME#k
        // picks one of them.
        var jackpots = Make("JackpotResults", ui, typeof(JackpotResultHandler)).GetComponent<JackpotResultHandler>();
        jackpots.minorJackpot = Popup("MiniJackpotWin", jackpots.transform, "YOU WON THE MINI JACKPOT");
        jackpots.minorAmtLbl = Label("Amount", jackpots.minorJackpot.transform);
        // With passSelf left false, the collect buttons call their handler method with no
        // argument.
        Button("MiniJackpotCollectButton", jackpots.minorJackpot.transform, jackpots, "OnMinJackpotCollect");
        jackpots.majorJackpot = Popup("MajorJackpotWin", jackpots.transform, "YOU WON THE MAJOR JACKPOT");
        jackpots.majorAmtLbl = Label("Amount", jackpots.majorJackpot.transform);
        Button("MajorJackpotCollectButton", jackpots.majorJackpot.transform, jackpots, "OnMajorJackpotCollect");
        jackpots.otherMiniJackpot = Popup("OtherMiniJackpot", jackpots.transform, "MINI JACKPOT WON BY");
        jackpots.otherMinNameLbl = Label("Name", jackpots.otherMiniJackpot.transform);
        jackpots.otherMinAmtLbl = Label("Amount", jackpots.otherMiniJackpot.transform);
        jackpots.otherMiniJackpotTex = Make("Picture", jackpots.otherMiniJackpot.transform, typeof(UITexture)).GetComponent<UITexture>();
        jackpots.otherMajorJackpot = Popup("OtherMajorJackpot", jackpots.transform, "MAJOR JACKPOT WON BY");
        jackpots.otherMajNameLbl = Label("Name", jackpots.otherMajorJackpot.transform);
        jackpots.otherMajAmtLbl = Label("Amount", jackpots.otherMajorJackpot.transform);
        jackpots.otherMajorJackpotTex = Make("Picture", jackpots.otherMajorJackpot.transform, typeof(UITexture)).GetComponent<UITexture>();
        // A null title gives a hidden TweenAlpha object with no Title label, used here as the
        // particle holder.
        jackpots.particles = Popup("Particles", jackpots.transform, null);

        var results = Make("TournamentResults", ui, typeof(TournamentResultHandler)).GetComponent<TournamentResultHandler>();
        results.winPopUp = Popup("TournamentWin", results.transform, "TOURNAMENT WON");
        results.winRankLabel = Label("Rank", results.winPopUp.transform);
        results.winMachineName = Label("Machine", results.winPopUp.transform);
        results.winPrizeLabel = Label("Prize", results.winPopUp.transform);
        // Both tournament buttons call the same OnClick, and passSelf hands each button object in
        // as the argument. That argument is the only difference between the two calls.
        Button("WinCollectButton", results.winPopUp.transform, results, "OnClick", true);
        results.loosePopUp = Popup("TournamentLost", results.transform, "TOURNAMENT OVER");
        results.looseRankLabel = Label("Rank", results.loosePopUp.transform);
        results.looseMachineName = Label("Machine", results.loosePopUp.transform);
        Button("LostOkButton", results.loosePopUp.transform, results, "OnClick", true);
        results.CollectPFX_2D = Popup("CollectParticles", results.transform, null);

        // Unlike the Popup helper, nothing here deactivates the login prompt, so it starts out
        // active.
        var fbLogin = Make("FBLoginRequiredPopUp", ui, typeof(FBLoginRequiredPopUp), typeof(TweenAlpha)).GetComponent<FBLoginRequiredPopUp>();
        Label("Title", fbLogin.transform).text = "Login with Facebook to send gifts to your friends";
        Button("FacebookLoginButton", fbLogin.transform, fbLogin, "Login");
        Button("FBLoginCloseButton", fbLogin.transform, fbLogin, "Deactive");

        // The gifts dialog also starts active; its Transparent and GiftContents children carry the
        // tweens the script drives.
        var gifts = Make("GiftsDialog", ui, typeof(Send_AskGiftDialogBox)).GetComponent<Send_AskGiftDialogBox>();
        Label("Title", gifts.transform).text = "SEND GIFTS";
        gifts.Transparent = Make("Transparent", gifts.transform, typeof(TweenAlpha));
        gifts.GiftContents = Make("GiftContents", gifts.transform, typeof(TweenScale));
        // The script keeps the label's GameObject, not the label itself, so the text is set
        // through GetComponent on the next line.
        gifts.LoadingText = Label("LoadingText", gifts.GiftContents.transform).gameObject;
        gifts.LoadingText.GetComponent<UILabel>().text = "Loading...";
        gifts.SendGiftGridView = Make("SendGiftGrid", gifts.GiftContents.transform, typeof(UIGrid)).GetComponent<UIGrid>();
        // The row prefabs come from Resources under Server/. A missing asset leaves the field
        // null, as Resources.Load does in Unity.
        gifts.SendGiftPrefab = Resources.Load<GameObject>("Server/SendGiftRow");
        gifts.AskGiftGridView = Make("ReceivedGiftGrid", gifts.GiftContents.transform, typeof(UIGrid)).GetComponent<UIGrid>();
        gifts.AskGiftPrefab = Resources.Load<GameObject>("Server/ReceivedGiftRow");
        Button("GiftsCloseButton", gifts.transform, gifts, "Deactive");
    }

    /// <summary>A popup under a parent, hidden until its script shows it, with a title.</summary>
    static GameObject Popup(string name, Transform parent, string title)
    {
        // The popup gets TweenAlpha so its script can fade it.
        GameObject popup = Make(name, parent, typeof(TweenAlpha));
        // The title label is added before the popup is hidden, so it is in place when the popup is
        // shown.
        if (title != null) Label("Title", popup.transform).text = title;
        // Hidden popups are not found by the tap command's lookup, which only sees active objects,
        // until the game activates them.
        popup.SetActive(false);
        return popup;
    }

    /// <summary>A server-wait spinner (LoadingIcon) for the requests of one id.</summary>
    static void Spinner(int id, Transform parent)
    {
        // Each spinner is a child named LoadingIcon under the object it shows and hides, and that
        // object is its parent. Ids in use here are 5 for the sign-in and 3 for the tournament's
        // signing-in screen.
        var icon = Make("LoadingIcon", parent, typeof(LoadingIcon)).GetComponent<LoadingIcon>();
        icon.id = id;
        // Every spinner made by this helper gets the same waitTime of 20.
        icon.waitTime = 20;
    }

    /// <summary>
    /// The tournament panel in a machine: the offline screen (its text, the Connect button, the signing-in spinner),
    /// the countdown to the start, and the running tournament (its countdown, the entry bar, the leaderboard with its
    /// top three and the ranks around the player's, and the prize list behind the crown button).
    /// </summary>
    static void TournamentPanel(Transform ui)
    {
        var panel = Make("TournamentPanel", ui, typeof(TournamentHandler)).GetComponent<TournamentHandler>();
        // The assignment both stores the new object in the panel's field and yields it, so its
        // transform becomes the parent of the offline screen's children.
        Transform offline = (panel.NoInternetScreen = Make("NoInternetScreen", panel.transform)).transform;
        panel.Connectivity = Label("Connectivity", offline);
        panel.ConnectButton = Button("ConnectButton", offline, panel, "HandleNoInternet");
        panel.SiginingIn = Make("SigningIn", offline);
        Label("Label", panel.SiginingIn.transform).text = "Signing in";
        // The offline screen's spinner listens for id 3 and sits under SigningIn.
        Spinner(3, panel.SiginingIn.transform);

        panel.TournamentStartScreen = Make("TournamentStartScreen", panel.transform);
        Label("Title", panel.TournamentStartScreen.transform).text = "TOURNAMENT STARTS IN";
        panel.StartTournamentTime = Label("StartTournamentTime", panel.TournamentStartScreen.transform);

        Transform running = (panel.IntoTournamentScreen = Make("IntoTournamentScreen", panel.transform)).transform;
        Label("Title", running).text = "TOURNAMENT ENDS IN";
        panel.IntoTournamentTime = Label("IntoTournamentTime", running);
        panel.EnterIntoTournament = Make("EnterIntoTournament", running);
        panel.PointsToEnter = Label("PointsToEnter", panel.EnterIntoTournament.transform);
        panel.EnterTournamentSlider = Make("EnterTournamentSlider", panel.EnterIntoTournament.transform, typeof(UISlider)).GetComponent<UISlider>();
        // The panel takes an array of progress sprites; here it holds exactly one.
        panel.ProgressBar = new[] { Make("ProgressBar", panel.EnterIntoTournament.transform, typeof(UISprite)).GetComponent<UISprite>() };
        panel.WinnerBaseButton = Button("CrownButton", running, panel, "ShowCrownList");

        Transform board = (panel.WinnerContents = Make("WinnerContents", running)).transform;
        // Both arrays have three slots, filled as Top1 to Top3 and Near1 to Near3 by the loop
        // below.
        panel.TopThreeRankers = new GameObject[3];
        panel.UserNeighbourRanker = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Top rows have eight children and neighbour rows six. The neighbour rows put Rank in
            // the fourth slot and have no Medal or Prize. Moving a child in either list shifts
            // every index after it.
            panel.TopThreeRankers[i] = Row("Top" + (i + 1), board, ("Base", typeof(UISprite)), ("Picture", typeof(UITexture)), ("Frame", typeof(UISprite)),
                ("Name", typeof(UILabel)), ("Medal", typeof(UISprite)), ("PointsIcon", typeof(UISprite)), ("Points", typeof(UILabel)), ("Prize", typeof(UILabel)));
            panel.UserNeighbourRanker[i] = Row("Near" + (i + 1), board, ("Base", typeof(UISprite)), ("Picture", typeof(UITexture)), ("Frame", typeof(UISprite)),
                ("Rank", typeof(UILabel)), ("PointsIcon", typeof(UISprite)), ("Points", typeof(UILabel)));
        }

        // The crown content holds the prize pool, player and winner counts, and the prize list
        // that the crown button shows.
        Transform crown = (panel.CrownContent = Make("CrownContent", running)).transform;
        panel.PrizePoolValue = Label("PrizePool", crown);
        panel.PlayersNo = Label("Players", crown);
        panel.WinnersNo = Label("Winners", crown);
        // The prize list carries TweenScale and UIPanel, and the PrizeGrid is filled from the
        // PrizeListItem prefab.
        panel.TweenList = Make("PrizeList", crown, typeof(TweenScale), typeof(UIPanel));
        panel.PrizeListGrid = Make("PrizeGrid", panel.TweenList.transform, typeof(UIGrid)).GetComponent<UIGrid>();
        panel.ListItem = Resources.Load<GameObject>("Server/PrizeListItem");
    }

    /// <summary>A leaderboard row: its children in the order the panel reads them by index.</summary>
    static GameObject Row(string name, Transform parent, params (string name, Type type)[] children)
    {
        GameObject row = Make(name, parent);
        // Children are created in argument order, so each child's sibling index matches its
        // position in the list. For example, Top1's Points is the seventh child, at index 6.
        foreach ((string child, Type type) in children) Make(child, row.transform, type);
        return row;
    }
}
