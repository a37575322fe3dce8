/*
 * Plays the lobby and machine scenes through the base class's helpers and checks the shop, deals,
 * gifts, rewarded videos, tutorial, dialogs and loading screen. It checks them by their labels and
 * by EconomyManager, PlayerLocalData and PlayerPrefs state. StandInStore.StandInPays decides
 * whether a purchase succeeds; each test that turns it on turns it off again in a finally block,
 * so other tests still see purchases refused. Some tests reach a state by setting fields directly,
 * including reading and writing private fields through reflection.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Game.SlotGame.Server;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The shop and the screens around the machine, from the example's scenes: the coin shop on the unpaid billing
/// stand-in (paid only where a test says so), rewarded videos, deals, the tutorial, the gifts and dialogs, rate-us,
/// the loading screen and the lobby button.
/// </summary>
public class ShopTests : MachineTest
{
    static void Lobby()
    {
        // Registers the scenes, loads scene 0 (the lobby) and gives it a second to start.
        Scenes.Register();
        PlayerLoop.LoadScene(0);
        PlayerLoop.Run(1);
    }

    static TimeSpan Countdown(string name)
    {
        // Expects H:M:S text; any other format makes the parse or the indexing throw.
        int[] parts = Text(name).Split(':').Select(int.Parse).ToArray();
        return new TimeSpan(parts[0], parts[1], parts[2]);
    }

    [Fact]
    public void TheShopShowsPacksScaledByVipLevelAndLevelAndTheUnpaidStoreRefusesAPurchase()
    {
        Open();
        Tap("ShopButton");
        // The pack's 60,000,000 coins plus its 10% bonus give 66,000,000.
        Assert.Equal("60,000,000", Text("Item1/Coins"));
        Assert.Equal("66,000,000", Text("Item1/Given"));
        Assert.Equal("10%", Text("Item1/Bonus"));
        Tap("SelectItem3");
        Assert.Equal("25 Loyalty Points", Text("LoyaltyLabel"));

        Tap("ShopBuyButton");
        PlayerLoop.Run(1);
        Assert.NotNull(Find("PurchaseFailedLabel"));
        // The refused purchase leaves the starting 10,000,000 coins and no purchase points.
        Assert.Equal(10000000, EconomyManager.totalCoins);
        Assert.Equal(0, EconomyManager.saveData.TotalIAPmade);
        Tap("PurchaseFailedOkButton");
        Tap("ShopCloseButton");
        PlayerLoop.Run(1);
        Assert.Null(Find("PurchaseDialogBox"));

        // VIP level 3 (x2) at level 60 (x2): every pack is four times as large.
        EconomyManager.LoyaltyLevel = 3;
        EconomyManager.currentLevel = 60;
        Tap("ShopButton");
        // 60,000,000 times 4 is 240,000,000.
        Assert.Equal("240,000,000", Text("Item1/Coins"));
    }

    [Fact]
    public void APaidPurchaseCreditsCoinsLoyaltyPointsAndVipLevelOnceAndSavesThem()
    {
        StandInStore.StandInPays = true;
        try
        {
            Open();
            Tap("ShopButton");
            Tap("SelectItem1");
            Assert.Equal("5 Loyalty Points", Text("LoyaltyLabel"));
            Tap("ShopBuyButton");
            PlayerLoop.Run(2);
            Assert.Equal("5 LoyalityPoints", Text("SuccessLoyaltyLabel"));
            Assert.Equal("66000000 Coins", Text("SuccessCoinsLabel"));
            Tap("PurchaseSuccessOkButton");

            // Loading again from the saved data shows that the purchase was saved, not just held
            // in memory.
            EconomyManager.Initialize();
            // The starting 10,000,000 plus the pack's 66,000,000.
            Assert.Equal(76000000, EconomyManager.totalCoins);
            // TotalIAPmade rises by the pack's 5 loyalty points.
            Assert.Equal(5, EconomyManager.saveData.TotalIAPmade);
            Assert.Equal(4, EconomyManager.LoyaltyLevel);
        }
        finally
        {
            StandInStore.StandInPays = false;
        }
    }

    static void WatchVideo()
    {
        Tap("FreeCoinsButton");
        // Waits up to five seconds for the reward dialog.
        Assert.True(PlayerLoop.RunUntil(() => Find("RewardContinueButton") != null, 5));
        Tap("RewardContinueButton");
        PlayerLoop.Run(1);
    }

    static void Reopen()
    {
        // Leaves through the confirmation popup and opens Machine1 again, allowing eight seconds
        // for the load.
        Tap("LobbyButton");
        Tap("OkButton");
        PlayerLoop.Run(1);
        Tap("Machine1");
        PlayerLoop.Run(8);
    }

    [Fact]
    public void RewardedVideosPayFreeCoinsFourTimesADayAndTheNextDayFourMore()
    {
        Open();
        for (int video = 0; video < 4; video++) WatchVideo();
        // Four videos take 10,000,000 coins to 12,000,000, which is 500,000 each.
        Assert.Equal(12000000, EconomyManager.totalCoins);
        // After the fourth video the free coins button gives way to a buy button.
        Assert.Null(Find("FreeCoinsButton"));
        Assert.NotNull(Find("BuyButton"));

        // The day's window is over: four more videos, then none until the next window.
        PlayerPrefs.SetString("TargetAdTime", DateTime.Now.AddHours(-1).ToString());
        Reopen();
        for (int video = 0; video < 4; video++) WatchVideo();
        Reopen();
        Assert.Null(Find("FreeCoinsButton"));
        // Four more videos at 500,000 each; after them the button stays hidden.
        Assert.Equal(14000000, EconomyManager.totalCoins);
    }

    [Fact]
    public void ANewPlayerIsOfferedTheFirstTimeDealThenTheWeekendDealBothBoughtThroughTheShop()
    {
        // The first-time deal is set to end in 30 minutes.
        PlayerLocalData.FirstDealTime = DateTime.Now.AddMinutes(30);
        PlayerLocalData.IsFirstDealPurchased = false;
        StandInStore.StandInPays = true;
        try
        {
            Lobby();
            Assert.Equal(DealsCalculator.isWeekend(DateTime.Now), PlayerLocalData.IsWeekendDealActivated);
            Assert.Equal("was 20,000,000 coins", Text("FirstDealWasLabel"));
            TimeSpan left = Countdown("FirstDealTimerLabel");
            // Some time passes before the label is read, so anything from 29 to 30 minutes is
            // accepted.
            Assert.InRange(left.TotalMinutes, 29, 30);
            PlayerLoop.Run(3);
            // Three seconds of play must take exactly three seconds off the timer.
            Assert.Equal(left - TimeSpan.FromSeconds(3), Countdown("FirstDealTimerLabel"));

            // On a weekend the first-time deal hands on to the weekend deal.
            PlayerLocalData.IsWeekendDealActivated = true;
            Tap("FirstDealBuyButton");
            PlayerLoop.Run(1);
            Assert.Null(Find("FirstDealTitle"));
            // The first-time deal credits 20,000,000 on top of the 10,000,000.
            Assert.Equal(30000000, EconomyManager.totalCoins);
            Tap("PurchaseSuccessOkButton");
            Assert.Equal("390,000,000 coins", Text("WeekendDealNowLabel"));
            Tap("WeekendDealBuyButton");
            PlayerLoop.Run(1);
            Assert.Null(Find("WeekendDealTitle"));
            // The weekend deal adds its 390,000,000 to the 30,000,000.
            Assert.Equal(420000000, EconomyManager.totalCoins);
            // Purchase points from both deals together.
            Assert.Equal(27, EconomyManager.saveData.TotalIAPmade);
        }
        finally
        {
            StandInStore.StandInPays = false;
        }
    }

    [Fact]
    public void AfterTheFirstTimeDealTheDealOfTheDayOpensCountsDownAndBuysThroughTheShop()
    {
        PlayerLocalData.IsFirstDealPurchased = true;
        // Clears the private static flag through reflection so that this launch shows a deal.
        typeof(DealsCalculator).GetField("isDealShown", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Lobby();
        bool weekend = DealsCalculator.isWeekend(DateTime.Now);
        Assert.Equal(weekend ? "WEEKEND DEAL" : "DEAL OF THE DAY", Text("DealTitle"));
        Assert.Equal(weekend ? "was 300,000,000 coins" : "was 130,000,000 coins", Text("DealWasLabel"));
        TimeSpan left = Countdown("DealTimerLabel");
        PlayerLoop.Run(3);
        Assert.Equal(left - TimeSpan.FromSeconds(3), Countdown("DealTimerLabel"));

        Tap("DealBuyButton");
        PlayerLoop.Run(1);
        Assert.Null(Find("DealTitle"));
        // With the store refusing, the deal closes and the failure label appears, and no coins are
        // added.
        Assert.NotNull(Find("PurchaseFailedLabel"));
        Assert.Equal(10000000, EconomyManager.totalCoins);

        // One deal a launch: the lobby again shows none.
        Lobby();
        Assert.Null(Find("DealTitle"));
    }

    [Fact]
    public void TheTutorialWalksANewPlayerThroughASpinTheBetAndThePayTablePages()
    {
        Open();
        // Three taps reach page 3, which asks for a spin instead of offering a next button.
        for (int page = 0; page < 3; page++) Tap("TutorialNextButton");
        Assert.NotNull(Find("TutorialText3"));
        Assert.Null(Find("TutorialNextButton"));
        Tap("TutorialSpinButton");
        Assert.Null(Find("TutorialText3"));
        // Allows up to 30 seconds for the spin to end and page 4 to appear.
        Assert.True(PlayUntil(() => Find("TutorialText4") != null, 30));

        Tap("TutorialNextButton");
        // Whole numbers are written with invariant-culture thousands separators.
        Func<double, string> number = n => ((long)n).ToString("N0", CultureInfo.InvariantCulture);
        Assert.Equal(number(EconomyManager.totalXp) + "/" + number(EconomyManager.data.xpForNextLevel[0]), Text("TutorialXpLabel"));
        Assert.Equal("25", Text("TutorialPaylinesLabel"));
        Assert.Equal("12500", Text("TutorialTotalBetLabel"));
        Tap("BetPlusButton");
        // One plus step doubles the total bet, from 12500 to 25000.
        Assert.Equal("25000", Text("TutorialTotalBetLabel"));

        // Four more taps bring up the pay table's first page.
        for (int page = 5; page < 9; page++) Tap("TutorialNextButton");
        Assert.NotNull(Find("PayTable(Clone)/Page1"));
        Tap("TutorialNextButton");
        Assert.NotNull(Find("PayTable(Clone)/Page2"));
        Assert.Null(Find("PayTable(Clone)/Page1"));
        Tap("TutorialNextButton");
        Assert.NotNull(Find("PayTable(Clone)/Page3"));
        Assert.Equal("END", Text("TutorialNextLabel"));
        Tap("TutorialNextButton");
        PlayerLoop.Run(0.5f);
        Assert.Null(Find("Tutorial(Clone)"));
        Assert.Null(Find("PayTable(Clone)"));

        Ready();
        Spin();
        Ready();
        Reopen();
        // Once finished, the tutorial doesn't return when the machine is opened again.
        Assert.Null(Find("Tutorial(Clone)"));
    }

    [Fact]
    public void TheCollectiblesBetAndBoostDialogsOpenInTheMachineAndClose()
    {
        Open();
        EconomyManager.celebrationCount[2] = 3;
        Tap("CollectiblesButton");
        // The count is wrapped in the label's colour markup and read out of 10.
        Assert.Equal("[00e6ff]3[-]/10", Text("BigWinCount"));
        Tap("CollectiblesInfoButton");
        Assert.NotNull(Find("CollectiblesInfoLabel"));
        Tap("CollectiblesInfoCloseButton");
        Assert.Null(Find("CollectiblesInfoLabel"));
        Tap("CollectiblesCloseButton");
        PlayerLoop.Run(1);
        Assert.Null(Find("CollectiblesTitle"));

        Tap("BetPlusButton");
        // 6250 and 3125 are a quarter of the 25000 and 12500 total bets at these steps.
        Assert.Equal("6250", Text("DiamondLabel"));
        Assert.NotNull(Find("PlusIcon"));
        Tap("BetMinusButton");
        Assert.Equal("3125", Text("DiamondLabel"));
        Assert.NotNull(Find("MinusIcon"));
        Assert.Null(Find("PlusIcon"));
        Tap("BetDialogCloseButton");
        Assert.Null(Find("DiamondLabel"));

        Tap("BoostButton");
        Assert.NotNull(Find("BoostTitle"));
        Tap("BoostCloseButton");
        Assert.Null(Find("BoostTitle"));
    }

    [Fact]
    public void TheGiftsAreClaimedAndSavedAndRateUsAsksOnceAndRemembersTheAnswer()
    {
        PlayerLocalData.IsAppRated = false;
        // RateApp set to 1 makes the lobby show the rate-us dialog.
        PlayerPrefs.SetInt("RateApp", 1);
        Lobby();
        Assert.NotNull(Find("RateUsTitle"));
        Tap("NeverBtn");
        Assert.Null(Find("RateUsTitle"));
        // Never is saved as the string True under key 16.
        Assert.Equal("True", PlayerPrefs.GetString("16"));

        Assert.Equal("390000000", Text("SpecialGiftLabel"));
        Tap("SpecialGiftClaimButton");
        Tap("FacebookGiftClaimButton");
        Assert.Null(Find("SpecialGiftTitle"));
        Assert.Null(Find("FacebookGiftTitle"));
        Assert.Equal(1, PlayerPrefs.GetInt("CLAIMS"));
        EconomyManager.Initialize();
        // 10,000,000 plus the 390,000,000 special gift plus 500,000 from the second gift, read
        // back from the saved data.
        Assert.Equal(400500000, EconomyManager.totalCoins);

        PlayerLoop.Reset();
        // After a restart with RateApp set to 0, neither rate-us nor the claimed gift is shown
        // again.
        PlayerPrefs.SetInt("RateApp", 0);
        Lobby();
        Assert.Null(Find("RateUsTitle"));
        Assert.Null(Find("FacebookGiftTitle"));
    }

    [Fact]
    public void TheLoadingScreenShowsTheMachinesSplashATipAndItsFeatures()
    {
        // One machine on each atlas; 18 reads the labels' last entries.
        foreach (int machine in new[] { 1, 18 })
        {
            PlayerLoop.Reset();
            LobbyWith(machine);
            Tap("Machine" + machine);
            PlayerLoop.Run(0.5f);
            LoadingScreen loading = UnityEngine.Object.FindObjectOfType<LoadingScreen>();
            Assert.Equal(1, Find("LoadingScreen/Splash").transform.childCount);
            // Tips is private, so it is read through reflection to check that the tip shown comes
            // from it.
            var tips = (string[])typeof(LoadingScreen).GetField("Tips", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(loading);
            Assert.Contains(Find("Tips").GetComponentInChildren<UILabel>().text, tips);
            Assert.Equal(machine + "_Lobby_M_IMG_Title", loading.machine_sprite.spriteName);
            // Machines below 9 take their image from the first atlas, and the rest from the
            // second.
            Assert.Same(machine < 9 ? loading.SlotMachinesOne : loading.SlotMachinestwo, loading.machine_image.atlas);
            Assert.NotEqual("", loading.LeftLabel_Text.text);
            Assert.NotEqual("", loading.RightLabel_Text.text);
        }
    }

    [Fact]
    public void TheLobbyButtonAsksFirstPausingTheMachineAndNoPlaysOn()
    {
        Open();
        Tap("SpinButton");
        Tap("LobbyButton");
        // While the reels spin the lobby button does nothing.
        Assert.Null(Find("GeneralPopUp"));
        Ready();

        Tap("LobbyButton");
        Assert.Equal("Warning", Text("GeneralPopUp/Title"));
        Assert.Equal("Are you sure you want\n to quit to Lobby ?", Text("GeneralPopUp/Message"));
        // The popup pauses the game by setting timeScale to 0, and Cancel sets it back to 1.
        Assert.Equal(0f, Time.timeScale);
        Tap("CancelButton");
        Assert.Null(Find("GeneralPopUp"));
        Assert.Equal(1f, Time.timeScale);
        // After Cancel the player stays in the machine and can spin.
        Spin();
        Assert.Equal("GamePlay", Application.loadedLevelName);
    }
}
