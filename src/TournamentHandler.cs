/*
 * Runs the tournament panel for the current slot machine, switching among a no-connection screen,
 * a starts-in countdown and an in-tournament screen as server events arrive. Awake subscribes the
 * handlers to the static ServerEvents and OnDestroy removes them. A connection attempt starts in
 * Start or HandleNoInternet and goes through sign-in to JoinMachine. The join reply in
 * HandleMACHINE_JOINED stores the JoinData that later point updates, the start handler and the
 * entry bar read. One repeating Timer invocation counts down whichever label ShowTimer last handed
 * it, and leaderboard data fills the prize list, the top rankers and the neighbour rows.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Game.SlotGame.Server;


public class TournamentHandler : MonoBehaviour {



    public UISprite[] ProgressBar;
    public UISlider EnterTournamentSlider;
    /// <summary>
    /// Decides which of CrownContent and WinnerContents ShowCrownList shows next; while false, the
    /// next toggle shows the crown content and sets it true.
    /// </summary>
    private bool CrownFlag = false;
    private float updatedvalue = 0f;
    /// <summary>
    /// Set only in HandleMACHINE_JOINED; HandleTOURNAMENT_STARTED, HandlePOINTS_UPDATE and
    /// UpdateTournamentBar read it, so they rely on a join reply with data having arrived first.
    /// </summary>
    private JoinData JoinDataObj;

    public GameObject WinnerBaseButton;
    public GameObject WinnerContents;
    public GameObject EnterIntoTournament;
    public GameObject CrownContent;
    public GameObject TournamentStartScreen;
    public GameObject IntoTournamentScreen;
    public GameObject NoInternetScreen;
    public GameObject SiginingIn;
    public GameObject ConnectButton;

    public UILabel PrizePoolValue;
    public UILabel PlayersNo;
    public UILabel WinnersNo;
    public UILabel PointsToEnter;
    public UILabel StartTournamentTime;
    public UILabel IntoTournamentTime;
    public UILabel Connectivity;
    public GameObject[] TopThreeRankers;
    public GameObject[] UserNeighbourRanker;

    /// <summary>
    /// The label and the remaining time that Timer counts down; each ShowTimer call replaces both,
    /// so only one countdown is live at a time.
    /// </summary>
    UILabel UpdateTimerText;
    TimeSpan TimeValue;


    UIPanel PrizeListPanel;
    public GameObject ListItem;
    public GameObject TweenList;
    public UIGrid PrizeListGrid;
    /// <summary>
    /// Wall-clock time of the previous tick; Timer subtracts the real time elapsed since then
    /// rather than a fixed second, so late invocations don't make the countdown drift.
    /// </summary>
    private DateTime lastPausedTime;

    /// <summary>
    /// Static, but reassigned to an empty dictionary in every Awake, so each new panel instance
    /// starts with no stored images.
    /// </summary>
    public static Dictionary<string, Texture2D> downloadedImages;

    public Texture defaultTexture;

    void Awake()
    {
        downloadedImages = new Dictionary<string,Texture2D>();
        // Every subscription here has a matching removal in OnDestroy; an added event needs both,
        // or the static event goes on calling a destroyed component.
        ServerEvents.MACHINE_JOINED += HandleMACHINE_JOINED;
        ServerEvents.LB_UPDATE += HandleLB_UPDATE;
        ServerEvents.POINTS_UPDATE += HandlePOINTS_UPDATE;
        ServerEvents.TOURNAMENT_STARTED += HandleTOURNAMENT_STARTED;
        ServerEvents.TOURNAMENT_OVER += ServerEvents_TOURNAMENT_OVER;
        ServerEvents.CONNECTION_BREAK += ServerEvents_CONNECTION_BREAK;
        ServerEvents.CONNECTION_JOINED += ServerEvents_CONNECTION_JOINED;
        ServerEvents.STARTS_IN += HandleSTARTS_IN;
        ServerEvents.TIMED_OUT += ServerEvents_TIMED_OUT;

        // Cached for PrizeButtonFlipImg, which refreshes the nearest UIPanel above the prize grid
        // after a flip.
        PrizeListPanel = PrizeListGrid.GetComponentInParent<UIPanel>();

        // Reads the texture that the first top-ranker row's child 1 holds in the scene, in Awake,
        // before LeaderBoard hands that UITexture to a download.
        LeaderBoardItem.DefaultTexture = TopThreeRankers[0].transform.GetChild(1).GetComponent<UITexture>().mainTexture;
    }

    void HandleSTARTS_IN(int seconds)
    {
        TimeSpan SetToShow = TimeSpan.FromSeconds(seconds);

        NoInternetScreen.SetActive(false);
        // A zero-second value only hides the no-internet screen and leaves both tournament screens
        // as they were; 90 seconds shows the start screen counting from 00:01:30.
        if (SetToShow.TotalSeconds != 0)
        {
            TournamentStartScreen.SetActive(true);
            IntoTournamentScreen.SetActive(false);
            ShowTimer(StartTournamentTime,SetToShow);
        }
    }

    void ServerEvents_CONNECTION_JOINED()
    {
        HandleNoInternet(true);
    }

    void ServerEvents_TIMED_OUT(int id)
    {
        // Reacts only to timeout id 3, the same id that HandleNoInternet and Start pass to
        // TriggerRequestingServer.
        if(id == 3)
        {
            // Only when sign-in never finished does it disconnect and raise a connection break,
            // which reaches ServerEvents_CONNECTION_BREAK; either way the spinner gives way to the
            // Connect button.
            if(API.state != OnlineState.LOGGED_IN )
            {
                API.Disconnect(true);
                ServerEvents.TriggerConnectionBreak();
            }
            SiginingIn.SetActive(false);
            ConnectButton.SetActive(true);
        }
    }

    public void HandleNoInternet(bool show = false)
    {
        // With no internet nothing changes, so the screen already showing stays up.
        if(API.IsInternetAvailable(true))
        {
            GeneralPopUp.instance.SetActive(false);
            SiginingIn.SetActive(true);
            ConnectButton.SetActive(false);
            Logger.UnityLog("Request Count " + API.RequestsCount);
            // Pairs with the id 3 check in ServerEvents_TIMED_OUT, which restores the Connect
            // button if this request times out.
            ServerEvents.TriggerRequestingServer(3);
            SignInAndJoin(show);
        }
    }

    /// <summary>
    /// When already logged in the panel goes straight to JoinMachine; otherwise it signs in first,
    /// and show decides the last argument passed to the getConnector request.
    /// </summary>
    void SignInAndJoin(bool show = false)
    {
        if (API.state == OnlineState.LOGGED_IN)
            JoinMachine();
        else
        {
            if (!show)
                API.Request("gate.gateHandler.getConnector", (response) =>
                {
                    LoginResponse(response);
                });
            else
            {
                API.Request("gate.gateHandler.getConnector", (response) =>
               {
                   LoginResponse(response);
               }, false);
              
            }
        }
    }

    private void LoginResponse(SimpleJson.JsonObject response)
    {
            // A null response ends the attempt and gives the user the Connect button back.
            if(response == null)
            {
                SiginingIn.SetActive(false);
                ConnectButton.SetActive(true);
                return;
            }

            // Either an already-logged-in message or code 500 stops the attempt in the same way;
            // any other reply goes on to JoinMachine.
            if (response["message"].ToString() == "User is already logged in" || response["code"].ToString() == "500")
            {
                SiginingIn.SetActive(false);
                ConnectButton.SetActive(true);
                return;
            }
                
            else
                JoinMachine();
    }

    void ServerEvents_CONNECTION_BREAK()
    {
        // ActivateNoInternetScreen chooses the message first; hiding both tournament screens
        // afterwards leaves only the no-internet screen visible.
        ActivateNoInternetScreen();
        IntoTournamentScreen.SetActive(false);
        TournamentStartScreen.SetActive(false);
        ConnectButton.SetActive(true);
        Logger.UnityLog("I am here");
        SiginingIn.SetActive(false);
    }

    void Start()
    {
        TournamentStartScreen.SetActive(false);
        IntoTournamentScreen.SetActive(false);
        // Start joins directly only when the player is online and already logged in; otherwise it
        // shows the Connect button and leaves the connection to HandleNoInternet.
        if (API.IsInternetAvailable(false) && API.state == OnlineState.LOGGED_IN)
        {
            SiginingIn.SetActive(true);
            ConnectButton.SetActive(false);
            Logger.UnityLog("Request Count 1" + API.RequestsCount);
            ServerEvents.TriggerRequestingServer(3);
            JoinMachine();
        }
        else
        {
            ActivateNoInternetScreen();
            SiginingIn.SetActive(false);
            ConnectButton.SetActive(true);
            CrownFlag = false;
        }
    }

    void ActivateNoInternetScreen()
    {
        NoInternetScreen.SetActive(true);
        // Checked in priority order: no internet, then not logged in, then update required; when
        // none applies the label keeps its previous text.
        if (!API.IsInternetAvailable(false))
            Connectivity.text = "Internet\nis required to\nParticipate in\nTournament";
        else if (API.state != OnlineState.LOGGED_IN)
            Connectivity.text = "Connection\nto our server\nfailed";
        else if (AndroidUtility.updateRequired)
            Connectivity.text = "Update\nis required\nto\nParticipate in\nTournament";
    }

    void JoinMachine()
    {
        // This overwrites whatever ActivateNoInternetScreen just wrote with the "soon back"
        // message and hides the Connect button; the join reply (HandleMACHINE_JOINED) replaces
        // the screen when this machine has a tournament.
        ActivateNoInternetScreen();
        Connectivity.text = "We will soon\nbe back with\ntournaments";
        ConnectButton.SetActive(false);
        API.Request(APIRoutes.RE_JOIN_MACHINE, GameController.ControllerInstance.MachineType);
    }

    public void ShowCrownList()
    {
        // Each call swaps the two contents and flips CrownFlag, so successive calls alternate
        // between them.
        CrownContent.SetActive(!CrownFlag);
        WinnerContents.SetActive(CrownFlag);
        CrownFlag = !CrownFlag;
    }

    void ServerEvents_TOURNAMENT_OVER(TournamentResultData data)
    {
        // Acts only in scene index 2 and only for a result whose MachineID matches this machine;
        // the slider and every progress sprite drop to 0.
        if (Application.loadedLevel == 2)
            if (data.MachineID == (int)GameController.ControllerInstance.MachineType)
            {
                CoroutineStarter.Instance.StartCoroutine(SendTournamnetOver());
                TweenList.GetComponent<TweenScale>().PlayReverse();
                EnterTournamentSlider.value = 0;
                UpdateProgressbar();
            }
    }

    IEnumerator SendTournamnetOver()
    {
        // After a 1.5 s delay, only a "success" of "false" changes the UI; a true reply leaves the
        // screens until later events arrive.
        yield return new WaitForSeconds(1.5f);
        API.Request("connector.entryHandler.levelUpdated", (data) =>
        {
            if (data["success"].ToString().ToLower() == "false")
            {
                NoInternetScreen.SetActive(true);
                IntoTournamentScreen.SetActive(false);
                TournamentStartScreen.SetActive(false);
                SiginingIn.SetActive(false);
                
                // A "tournamentStart" of "true" offers the Connect button; anything else shows the
                // soon-back message with no button. ToLower lets "True" or "False" match as well.
                if (data["tournamentStart"].ToString().ToLower() == "true")
                    ConnectButton.SetActive(true);
                else
                {
                    Connectivity.text = "We will soon\nbe back with\ntournaments";
                    ConnectButton.SetActive(false);
                }
            }
            
        }, GameController.ControllerInstance.MachineType);
       
    }

    void HandleTOURNAMENT_STARTED()
    {
        TournamentStartScreen.SetActive(false);
        IntoTournamentScreen.SetActive(true);

        Logger.UnityLog("HandleTOURNAMENT_STARTED");

        CoroutineStarter.Instance.StartCoroutine(SetWinnerScreen(false));
        // Counts down JoinDataObj.EndsIn as it was received in the join reply.
        ShowTimer(IntoTournamentTime,JoinDataObj.EndsIn);
        UpdateTournamentBar();

        // Hides every ranker row so that only the rows the next leaderboard update fills become
        // visible again.
        for (int i = 0; i < TopThreeRankers.Length; i++)
        {
            TopThreeRankers[i].SetActive(false);
            UserNeighbourRanker[i].SetActive(false);
        }
    }

    void HandlePOINTS_UPDATE(int points)
    {
        // Points are applied only while the entry bar is active in the hierarchy; once
        // SetWinnerScreen(true) hides EnterIntoTournament, later updates are ignored.
        if(EnterIntoTournament.activeInHierarchy)
        {
            JoinDataObj.PlayerPoints = points;
            if (points >= JoinDataObj.PointsRequired)
            {
                // The 1-second delay lets the full bar set by UpdateTournamentBar below show for a
                // second before the winner screen replaces it.
                CoroutineStarter.Instance.StartCoroutine(SetWinnerScreen(true , 1));
            }

            UpdateTournamentBar();
        }
    }

    void HandleLB_UPDATE(LeaderBoardData lbData)
    {
        // Only leaderboards for this machine number are applied; in test mode a mismatch is
        // reported as a client bug, and otherwise it is dropped.
        if (lbData.MachineNumber == (int)GameController.ControllerInstance.MachineType)
            LeaderBoard(lbData);
        else
        {
            if(Constants.IsTestMode)
                HttpAPI.ReportClientBug("CustomLeaderBoard", "Expected : "+(int)GameController.ControllerInstance.MachineType + "Received : " + lbData.MachineNumber);
        }
    }

    void HandleMACHINE_JOINED(JoinData joinData, LeaderBoardData lbData)
    {
        Logger.UnityLog("HandleMACHINE_JOINED");
        // Clears the rows of any earlier join, so a shorter leaderboard leaves no stale entries.
        for (int i = 0; i < TopThreeRankers.Length; i++)
        {
            TopThreeRankers[i].SetActive(false);
            UserNeighbourRanker[i].SetActive(false);
        }

        // Both values null means there is no tournament: the no-internet screen that JoinMachine
        // opened stays up with the soon-back text and the Connect button.
        if (joinData == null && lbData ==null)
        {
            Connectivity.text = "We will soon\nbe back with\ntournaments";
            ConnectButton.SetActive(true);
            return;
        }
        JoinDataObj = joinData;

        // A non-zero StartsIn means the tournament is upcoming; zero falls back to EndsIn, and
        // both zero means nothing is running. StartsIn 0 with EndsIn 600 s opens the in-tournament
        // screen at 00:10:00.
        TimeSpan SetToShow = joinData.StartsIn;
        if (SetToShow.TotalSeconds == 0 )
        {
            SetToShow = joinData.EndsIn;
            if(SetToShow.TotalSeconds == 0 )
            {
                Connectivity.text = "We will soon\nbe back with\ntournaments";
                ConnectButton.SetActive(true);
                return;
            }
        }

        NoInternetScreen.SetActive(false);
        if (joinData.StartsIn.TotalSeconds != 0)
        {
            TournamentStartScreen.SetActive(true);
            IntoTournamentScreen.SetActive(false);
            ShowTimer(StartTournamentTime, JoinDataObj.StartsIn);
        }
        else
        {
            TournamentStartScreen.SetActive(false);
            ShowTimer(IntoTournamentTime,joinData.EndsIn);
            IntoTournamentScreen.SetActive(true);
            // Players who already meet PointsRequired see the winner contents at once with no
            // delay; the others get the entry bar.
            if (joinData.PlayerPoints >= joinData.PointsRequired)
                CoroutineStarter.Instance.StartCoroutine(SetWinnerScreen(true));
            else
            {
                CoroutineStarter.Instance.StartCoroutine(SetWinnerScreen(false));
                UpdateTournamentBar();
            }
        }

        LeaderBoard(lbData);
    }

    void LeaderBoard(LeaderBoardData lbData)
    {
        PrizePoolValue.text = lbData.PrizePool.ToString();
        PlayersNo.text = lbData.Players.ToString();
        WinnersNo.text = lbData.WinLimit.ToString();

        AddPrizesInList(lbData.Prizes);

        // Resets every neighbour base sprite to the default, so the "me" highlight follows the
        // player's current row and no earlier index keeps it.
        for (int i = 0; i < TopThreeRankers.Length; i++)
        {
            UserNeighbourRanker[i].transform.GetChild(0).GetComponent<UISprite>().spriteName = "HUD_BTN_User-Score-Base";
        }

        // Rows are activated only for as many entries as TopThree holds; any other row keeps the
        // active state it had.
        for (int i = 0; i < lbData.TopThree.Count; i++)
        {
            if (!TopThreeRankers[i].activeSelf)
                TopThreeRankers[i].SetActive(true);

            // Gives the entry this row's UITexture before DownloadImage, so the image is
            // downloaded for this row.
            lbData.TopThree[i].Texture = TopThreeRankers[i].transform.GetChild(1).GetComponent<UITexture>();
            lbData.TopThree[i].DownloadImage();
  
            TopThreeRankers[i].transform.GetChild(3).GetComponent<UILabel>().text = lbData.TopThree[i].PlayerName;
            TopThreeRankers[i].transform.GetChild(6).GetComponent<UILabel>().text = lbData.TopThree[i].Points.ToString();
            // The prize is looked up by rank: Rank 1 reads Prizes[0], so Prizes must hold at least
            // Rank entries.
            TopThreeRankers[i].transform.GetChild(7).GetComponent<UILabel>().text = lbData.Prizes[(lbData.TopThree[i].Rank - 1)].ToString();
        }

        for (int i = 0; i < lbData.Neighbors.Count; i++)
        {
            if (!UserNeighbourRanker[i].activeSelf)
                UserNeighbourRanker[i].SetActive(true);

            lbData.Neighbors[i].Texture = UserNeighbourRanker[i].transform.GetChild(1).GetComponent<UITexture>();
            lbData.Neighbors[i].DownloadImage();
            // The player's own row is found by comparing the neighbour Id with the login token.
            if(lbData.Neighbors[i].Id == ProfileManager.MyProfile.LoginToken)
                UserNeighbourRanker[i].transform.GetChild(0).GetComponent<UISprite>().spriteName = "HUD_BTN_User-Me";

            UserNeighbourRanker[i].transform.GetChild(3).GetComponent<UILabel>().text = "# " + lbData.Neighbors[i].Rank.ToString();
            UserNeighbourRanker[i].transform.GetChild(5).GetComponent<UILabel>().text = lbData.Neighbors[i].Points.ToString();
        }

      
    }

    void AddPrizesInList(List<long> list)
    {
        // Makes the grid's child count equal the prize count: 5 children and 3 prizes destroy the
        // first child twice, while 2 children and 4 prizes add two ListItem copies.
        int CountDifference = this.PrizeListGrid.transform.childCount - list.Count;
        if (CountDifference != 0)
        {
            for (int i = 0; i < Mathf.Abs(CountDifference); i++)
            {
                if (CountDifference > 0)
                    DestroyImmediate(this.PrizeListGrid.transform.GetChild(0).gameObject);
                else if (CountDifference < 0)
                {
                    NGUITools.AddChild(this.PrizeListGrid.gameObject, ListItem);
                    PrizeListGrid.repositionNow = true;
                }
            }
        }

        int index = 0;
        // Fills items in transform order: child 3 gets the amount and child 2 the 1-based
        // position, so the first item shows 1 with list[0].
        foreach (Transform prizeItem in PrizeListGrid.transform)
        {
            prizeItem.GetChild(3).GetComponent<UILabel>().text = list[index].ToString();
            index++;
            prizeItem.GetChild(2).GetComponent<UILabel>().text = index.ToString();
        }
    }

    void ShowTimer(UILabel timertext,TimeSpan time)
    {
        lastPausedTime = DateTime.Now;
        UpdateTimerText = timertext;
        TimeValue = time;
        // Cancelling first keeps a single repeating Timer; the first tick runs immediately and the
        // rest follow every second.
        CancelInvoke("Timer");
        InvokeRepeating("Timer", 0, 1);
    }

    void Timer()
    {
        // Subtracts the real elapsed time since the last tick and then moves the reference time
        // forward.
        TimeValue = TimeValue.Subtract(DateTime.Now.Subtract(lastPausedTime));
        lastPausedTime = DateTime.Now;
        if (TimeValue.TotalSeconds > 0)
        {
            // Rounds the sub-second part into the seconds and carries upward: 1:59:59.6 rounds to
            // 60 s, which carries to 60 minutes and then to 2 hours, shown as 02:00:00.
            int seconds = (Mathf.RoundToInt((TimeValue.Seconds) + 0.001f * (TimeValue.Milliseconds)));
            int minutes = ((TimeValue.Minutes));
            if (seconds == 60)
            {
                minutes++;
                seconds = 0;
            }
            int hours = ((TimeValue.Hours));
            if (minutes == 60)
            {
                hours++;
                minutes = 0;
            }
            UpdateTimerText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds);
        }
        else
        {
            // Any time at or below zero shows 00:00:00 and stops the repeating tick.
            UpdateTimerText.text = string.Format("{0:D2}:{1:D2}:{2:D2}",0,0,0);
            CancelInvoke("Timer");
        }
    }

   IEnumerator SetWinnerScreen(bool activate, float wait_time = 0)
   {
       // After wait_time seconds, and only in scene index 2, shows or hides the winner contents
       // and button and does the opposite to the entry bar; crown content is hidden only when
       // activating.
       yield return new WaitForSeconds(wait_time);

        if(Application.loadedLevel == 2)
        {
            WinnerContents.SetActive(activate);
            if (activate)
                CrownContent.SetActive(false);

            WinnerBaseButton.SetActive(activate);
            EnterIntoTournament.SetActive(!activate);
        }
   }

    void UpdateTournamentBar()
    {
        // With 30 of 120 points this shows "win 90 PTS to enter" and a slider at 0.25; the float
        // cast keeps the ratio from being integer division, which would give 0.
        if (JoinDataObj.PlayerPoints < JoinDataObj.PointsRequired)
        {
            int pointsdifference = JoinDataObj.PointsRequired - JoinDataObj.PlayerPoints;
            // The [f2fc1d] and [-] pair is NGUI colour markup around the number.
            PointsToEnter.text = "win " + ("[f2fc1d]"+ pointsdifference + "[-]" )+ " PTS\nto enter";
            EnterTournamentSlider.value = ((float)(JoinDataObj.PlayerPoints)) / JoinDataObj.PointsRequired;
        }
        else
        {
            PointsToEnter.text = "[f2fc1d]" + JoinDataObj.PointsRequired +"[-]"+  " PTS";
            EnterTournamentSlider.value = 1;
        }
        // Every progress sprite's fill copies the slider value.
        UpdateProgressbar();
    }

    void UpdateProgressbar()
    {
        for (int i = 0; i < ProgressBar.Length; i++)
        {
            ProgressBar[i].fillAmount = EnterTournamentSlider.value;
        }
    }

    public void PrizeButtonFlipImg(GameObject go, UISprite flipImg)
    {
        // Flips the sprite vertically only when go's scale is exactly (1, 0, 1), and horizontally
        // otherwise; the cached panel is then refreshed.
        if (go.transform.localScale == new Vector3(1, 0, 1))
            flipImg.flip = UIBasicSprite.Flip.Vertically;
        else
            flipImg.flip = UIBasicSprite.Flip.Horizontally;

        PrizeListPanel.Refresh();
    }

    void OnDestroy()
    {
        // Removes each of the nine subscriptions added in Awake.
        ServerEvents.MACHINE_JOINED -= HandleMACHINE_JOINED;
        ServerEvents.LB_UPDATE -= HandleLB_UPDATE;
        ServerEvents.POINTS_UPDATE -= HandlePOINTS_UPDATE;
        ServerEvents.TOURNAMENT_STARTED -= HandleTOURNAMENT_STARTED;
        ServerEvents.TOURNAMENT_OVER -= ServerEvents_TOURNAMENT_OVER;
        ServerEvents.CONNECTION_BREAK -= ServerEvents_CONNECTION_BREAK;
        ServerEvents.TIMED_OUT -= ServerEvents_TIMED_OUT;
        ServerEvents.CONNECTION_JOINED -= ServerEvents_CONNECTION_JOINED;
        ServerEvents.STARTS_IN -= HandleSTARTS_IN;
    }
}
