/*
 * Level-up reward dialog reached through a static GameObject reference. Start stores and hides the
 * object, so the static Activate works only after Start has run. Activate plays sounds, fills the
 * level labels and the bonus from EconomyManager.data.LevelUpBonus, and fades the dialog in, with
 * coin-rain particles a second later. Deactive, guarded against repeat presses, fades it out,
 * credits and saves the bonus, notifies the game controller, and after three seconds resets and
 * hides the dialog before running the optional callback.
 */
using UnityEngine;
using System.Collections;
using Game.SlotGame.Server;
public class LevelUpDialogbox : MonoBehaviour {

    public ParticleSystem BackCoinRain_Partical;
    public ParticleSystem FrontCoinRain_Partical;

    public UILabel CurrentLevelText;
    public UILabel NextLevelText;
    public UILabel CurrentLevelTextOnLevelUp;

    public UILabel RewardAmountLabel;

    public UIProgressBar ProgressBar;

    public GameObject StarThumbParticleObject;
    public GameObject ContinueButton;
    public GameObject CollectCoinPFX ;

    public GameObject RightStarLevelUpAnim;
    private bool FillProgressBarValueFlag;

    float progressBarValue = 0.01f;

    



    private System.Action callBack;

    int LevelCount;

    bool isClicked = false;

    static double level_bonus_amt;
    // Use this for initialization
    void Start()
    {
        LevelUpDialogbox_go = gameObject;
        LevelUpDialogbox_go.SetActive(false);
    }

    static GameObject LevelUpDialogbox_go;

    public static void Activate(int currentlevel, System.Action callBack = null)
    {
        Audiomanager.Audio.PlaySfx(SFX.LevelUp);
        Audiomanager.Audio.PlaySfx(SFX.FreeSpinBonusWin2);
        var levelupDialogoScript = LevelUpDialogbox_go.GetComponent<LevelUpDialogbox>();
        levelupDialogoScript.callBack = callBack;
        levelupDialogoScript.LevelCount = currentlevel;
        LevelUpDialogbox_go.SetActive(true);
        levelupDialogoScript.ShowCurrent_NextLevel(currentlevel);
        // LevelUpBonus is indexed by level - 1, so reaching level 2 pays its second entry; the
        // amount is kept in the static field for Deactive.
        levelupDialogoScript.RewardAmountLabel.text = EconomyManager.data.LevelUpBonus[currentlevel-1] + "";
        levelupDialogoScript.isClicked = false;
        level_bonus_amt = EconomyManager.data.LevelUpBonus[currentlevel - 1];


    }

    IEnumerator GoOnSleep()
    {
        yield return new WaitForSeconds(5);
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    void ShowCurrent_NextLevel(int currentlevel)
    {
        GetComponent<TweenAlpha>().PlayForward();
        // Coin rain starts 1 second after the fade-in begins.
        Invoke("AfterFillProgressBar", 1);

        // For a new level of 5 the labels read 4 and 5, and 5 is also shown as the level reached.
        CurrentLevelText.text = (currentlevel - 1) + "";
        NextLevelText.text = (currentlevel) + "";
        CurrentLevelTextOnLevelUp.text = (currentlevel) + "";
    }

    void AfterFillProgressBar()
    {
        FrontCoinRain_Partical.enableEmission = true;
        BackCoinRain_Partical.enableEmission = true;
    }



   

   public void Deactive()
    {
        if (!isClicked)
        {
            isClicked = true;
			GetComponent<TweenAlpha>().PlayReverse();
          

            // Adds the amount captured by Activate, then fires the coin event (1.7-second delay,
            // 50 steps) and saves.
            EconomyManager.totalCoins += level_bonus_amt;
			FrontCoinRain_Partical.enableEmission = false;
			BackCoinRain_Partical.enableEmission = false;
			EventManager.ChangeTotalCoins(EconomyManager.totalCoins, 1.7f, 50); 
			EconomyManager.SaveDataToFile(true);
			GameController.ControllerInstance.ReturnFromLevelUp();
			CollectCoinPFX.SetActive(true);
        	StartCoroutine(DelayDeactive());
		}
    }
	
	IEnumerator DelayDeactive()
	{
		// The 3-second wait lets the collect effect play before the dialog is reset for its next
		// use.
		yield return new WaitForSeconds(3f);
            ProgressBar.value = 0;
            progressBarValue = 0.01f;
			CollectCoinPFX.SetActive(false);
			gameObject.SetActive(false);
            isClicked = false;

            // The callback runs once, after the dialog is hidden, and is then cleared.
            if (callBack != null)
            {
                callBack();
                callBack = null;
            } 
	}
	
	void OnDestroy()
	{
		LevelUpDialogbox_go = null;
	}
}
