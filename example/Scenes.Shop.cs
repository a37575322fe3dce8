// The shop's objects in the scenes: the ads, the coin shop, the rewarded-video screen, rate-us and the gifts, kept
// across scenes; the lobby's machine carousel, which counts the launches before rate-us; in a machine, the
// collectibles, bet and boost dialogs.
using UnityEngine;

public static partial class Scenes
{
    static partial void AddShopObjects(string scene, Transform ui)
    {
        switch (scene)
        {
            case "Kept":
                Make("Ad_Manager", ui.root, typeof(Ad_Manager));
                foreach (string dialog in new[] { "Shop", "AddRewardScreen", "RateUsPopUp", "SpecialDialogBox" })
                    Object.Instantiate(Resources.Load("Dialogs/" + dialog), ui);
                break;
            case "Lobby":
                Carousel();
                break;
            case "GamePlay":
                foreach (string dialog in new[] { "CollectibleDialogBox", "BetDialogueBox", "BoostScreen" })
                    Object.Instantiate(Resources.Load("Dialogs/" + dialog), ui);
                break;
        }
    }

    /// <summary>The lobby's carousel of four machine pages, with its arrows.</summary>
    static void Carousel()
    {
        var carousel = Make("LobbyCarousel", null, typeof(TestOfCenterChild), typeof(UICenterOnChild), typeof(SpringPanel)).GetComponent<TestOfCenterChild>();
        carousel.go = carousel.GetComponent<UICenterOnChild>();
        carousel.SpringPanelRef = carousel.GetComponent<SpringPanel>();
        carousel.ListObjects = new GameObject[4];
        for (int page = 0; page < 4; page++) carousel.ListObjects[page] = Make("Page" + (page + 1), carousel.transform, typeof(UICenterOnClick));
        carousel.LeftShiftButton = Button("LobbyLeftButton", carousel.transform, carousel, "ClickOnLeftButton");
        carousel.RightShiftButton = Button("LobbyRightButton", carousel.transform, carousel, "ClickOnRightButton");
    }
}
