/*
 * Shows a per-machine loading screen between the show and hide events. ShowLoadingScreen unboxes
 * the event argument as an int machine number, activates the object and runs LoadSplash.
 * LoadSplash loads that machine's splash prefab, tells GameController the splash is up, then adds
 * a random tip and fills the title sprite, screen image and two feature labels. HideLoadingScreen
 * destroys what LoadSplash created, disables the widgets, frees unused assets and deactivates
 * MachineLoading.
 */
using UnityEngine;
using System.Collections;
using System;

public class LoadingScreen : MonoBehaviour
{
    private UILabel TipsOnSplash;
    /// <summary>
    /// Holds 14 entries; LoadSplash shows one at random each time.
    /// </summary>
    private string[] Tips = { "Las Vegas has an one slot machine for every eight residents.", "In 2001, an Ontario casino patron hit a $1 million jackpot!", "Slot machines weigh approximately 275 pounds", "Slots are typically played at around 600-800 spins per hour", "On average, online slots have an average payout of 98%", "First time login through Facebook gives free 500,000 coins.", "The percentage payout is not affected by the time of playing" ,"Invite friend feature only unlocked through Facebook login","Compete against friends, boost your game progress",
            "The collectible prize system pays out more when you bet more!", "Increase your VIP level by purchasing coins!","Remove the machine by long pressing it", "Every spin gives you a chance to win the jackpot!", "Completing collectibles challenge will give awesome rewards"
    };

    System.Random rnd = new System.Random();
    GameObject tips;
    GameObject TransparentBg;
    public Transform CameraPosition;

    /// <summary>
    /// Parallel to RightLabel: entry i of both arrays describes the same machine.
    /// </summary>
    private string[] LeftLabel = { "STACKED WILD", "Explore Lost Treasure in BONUS", "Multiplier with WILD","25 Paylines","5 FULLY STACKED ANIMALS","30 Paylines","Make Samurai Reach Geisha In Bonus","Dynamic Multiplier In FREE SPINS","Special Win Symbol in FREE SPINS","EXPANDING WILD","1024 ways to win","243 Ways To Win","STACKED WILD","Wild With Dynamic Multiplier","1024 ways to win","Double and Triple Split Symbols","Cascading Reels","25 Paylines"};
    private string[] RightLabel = { "Fing Cleopatra Treasures in Bonus", "3 Stacked SYMBOLS", "Enjoy Classic Slots","Random Wilds in FREE SPINS","4 LEVEL BONUS ADVENTURE","1 To 10 Multiplier In FREE SPINS","Full Reel Wilds In Free Spins","Special Split Symbols",
        "Middle Reel Only Wild and Bonus","More Wilds In FREE SPINS","Middle Reel Wild in Free Spins","Middle Reel Wild in Free Spins","FREE SPINS With Multiplier","4 STAGE BONUS ADVENTURE","Wild Mulltiplier 2/3 in FREE SPINS","Combinations of 15 possible","Sticky Wilds in FREE SPINS","Up to 15 FREE SPINS"};
    
    GameObject loadingScreen;

    MachineType machine;
    GameObject splash;
    public UISprite machine_sprite;
    public UISprite machine_image;

    /// <summary>
    /// Machines below 9 draw their screen image from this atlas; 9 and above use SlotMachinestwo.
    /// </summary>
    public UIAtlas SlotMachinesOne;
    public UIAtlas SlotMachinestwo;

    public UILabel LeftLabel_Text;
    public UILabel RightLabel_Text;
    void Awake()
    {
        // Subscribed before the object deactivates itself, so the handlers stay live while it is
        // hidden.
        EventManager.HideLoadingScreenEvent += HideLoadingScreen;
        EventManager.ShowLoadingScreenEvent += ShowLoadingScreen;
        gameObject.SetActive(false);
        // Widgets start disabled; LoadSplash enables them once their sprites and text are set.
        machine_sprite.enabled = false;
        machine_image.enabled = false;
        LeftLabel_Text.enabled = false;
        RightLabel_Text.enabled = false;
    }
    void Start()
    {
        // Start first runs only after the first show activates the object; LoadSplash reads
        // loadingScreen only after its first yield.
        loadingScreen = transform.parent.gameObject;
    }
    void ShowLoadingScreen(object args)
    {
        // A boxed int 3 gives machine 3; any other boxed type throws InvalidCastException on the
        // unboxing cast.
        machine = (MachineType)((int)args);
        // Activated first because Unity cannot start a coroutine on an inactive object.
        gameObject.SetActive(true);
        StartCoroutine(LoadSplash(machine));
    }
    void HideLoadingScreen()
    {
        // A hide can arrive before LoadSplash has created the splash or tips, so both are checked
        // for null.
        if (splash != null)
        {
            Destroy(splash);
        }
        if (tips != null)
        {
            Destroy(tips);
        }
        gameObject.SetActive(false);
        machine_sprite.enabled = false;
        machine_image.enabled = false;
        LeftLabel_Text.enabled = false;
        RightLabel_Text.enabled = false;
        // Runs after Destroy so the splash prefab's assets can be released.
        Resources.UnloadUnusedAssets();
        GC.Collect();
        MachineLoading.Activate(false);
    }

    public IEnumerator LoadSplash(MachineType machine)
    {
        // Machine 7 loads from "Machines/7/Screen".
        string machinePath = "Machines/" + (int)machine;
        ResourceRequest splashLoading = Resources.LoadAsync<GameObject>(machinePath + "/Screen");
        yield return splashLoading;

        splash = Instantiate(splashLoading.asset) as GameObject;
        // Parented under the first child of the first child of the parent object.
        splash.transform.parent = loadingScreen.transform.GetChild(0).GetChild(0);
        // Keeps the prefab's x scale and fixes y and z.
        splash.transform.localScale = new Vector3(splash.transform.localScale.x,8.154022f, 1.0f);
        splash.transform.localPosition = new Vector3(0,0, 0.5f);
        splash.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        // The splash is reported loaded before the tips label is fetched.
        GameController.OnSplashLoaded();

        ResourceRequest textLoading = Resources.LoadAsync<GameObject>("TipsOnSplashLabel");
        yield return textLoading;
        tips = Instantiate(textLoading.asset) as GameObject;
        tips.transform.parent = CameraPosition;
       tips.transform.localPosition = new Vector3(0, -695.4f, 0);
       tips.transform.localScale = new Vector3(1,1,1);
        // The upper bound is exclusive, so the index stays within 0 to 13.
        int randomValue = rnd.Next(0, Tips.Length);
        tips.GetComponent<UILabel>().text = Tips[randomValue];


        machine_sprite.enabled = true;
        // Machine 12 uses the sprite "12_Lobby_M_IMG_Title"; the screen image follows the same
        // pattern.
        machine_sprite.spriteName = ((int)machine) + "_Lobby_M_IMG_Title";
        machine_image.enabled = true;
        // Machine 8 takes the first atlas and machine 9 the second.
        if((int)machine < 9)
        {
            machine_image.atlas = SlotMachinesOne;
        }
        else
        {
            machine_image.atlas = SlotMachinestwo;
        }
        machine_image.spriteName = ((int)machine) + "_Lobby_M_IMG_Screen";
        RightLabel_Text.enabled = true;
        LeftLabel_Text.enabled = true;
        // Labels are 1-based by machine number: machine 1 reads entry 0. Valid values are 1 to 18;
        // outside that range the index throws.
        LeftLabel_Text.text = LeftLabel[(int)machine - 1];
        RightLabel_Text.text = RightLabel[(int)machine - 1];
        
    }

    void OnDestroy()
    {
        // Unsubscribing stops the static events from calling this destroyed instance.
        EventManager.HideLoadingScreenEvent -= HideLoadingScreen;
        EventManager.ShowLoadingScreenEvent -= ShowLoadingScreen;
    }
}
