/*
 * Shows a collectibles dialog that counts five kinds of win celebration, each out of 10. Start
 * caches the object in a static field and hides it, so Activate must not be called before Start
 * has run. Activate shows the dialog, and enabling it fires OnEnable to refresh the counts. It
 * then plays the scale and fade tweens forward. ReverseAnimation plays the same tweens backwards
 * and hides the object 0.7 seconds later.
 */
using UnityEngine;
using System.Collections;

public class CollectibleDialogBox : CrossHandler
{

	public GameObject InfoScreen;
	public GameObject CollectibleContents;
	public GameObject Transparent;
    public UILabel UltimateWinCount;
    public UILabel MegaWinCount;
    public UILabel BigWinCount;
    public UILabel FiveOKWinCount;
    public UILabel FourOKWinCount;
	
	private static GameObject CollectiblesDialogbox_go;
	// Use this for initialization
	void Start ()
    {
		CollectiblesDialogbox_go = gameObject;
		CollectiblesDialogbox_go.SetActive(false);
    }

	public static void Activate()
    {
		// The instance is looked up on the cached object, so this static entry point can reach the
		// serialized tween fields.
		CollectibleDialogBox instance = CollectiblesDialogbox_go.GetComponent<CollectibleDialogBox>();
        CollectiblesDialogbox_go.SetActive(true);
		instance.CollectibleContents.GetComponent<TweenScale>().PlayForward();
		instance.Transparent.GetComponent<TweenAlpha>().PlayForward();
	}

	IEnumerator GoOnSleep()
	{
		yield return new WaitForSeconds(5.0f);
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
	
	public override void ReverseAnimation()
	{
		CollectibleContents.GetComponent<TweenScale>().PlayReverse();
		Transparent.GetComponent<TweenAlpha>().PlayReverse();
		
		// The 0.7 second delay gives the reverse tweens time to finish before the object is
		// hidden.
		Invoke("DelayForDeactive", 0.7f);
	}
	
	public override void DelayForDeactive()
	{
		gameObject.SetActive(false);
	}
	
	public void InfoButton()
	{
		InfoScreen.SetActive(true);
	}

	public void DeactiveInfoScreen()
	{
	
		InfoScreen.SetActive(false);
        
       
	}

    void OnEnable()
    {
        // Reads celebrationCount indexes 0 to 4 in the order of the five labels. NGUI color markup
        // tints only the number, because [-] ends the color before "/10".
        UltimateWinCount.text = "[00e6ff]" + EconomyManager.celebrationCount[0].ToString() + "[-]/10";
        MegaWinCount.text = "[00e6ff]" + EconomyManager.celebrationCount[1].ToString() + "[-]/10";
        BigWinCount.text = "[00e6ff]" + EconomyManager.celebrationCount[2].ToString() + "[-]/10";
        FiveOKWinCount.text = "[00e6ff]" + EconomyManager.celebrationCount[3].ToString() + "[-]/10";
        FourOKWinCount.text = "[00e6ff]" + EconomyManager.celebrationCount[4].ToString() + "[-]/10";
       
    }
}
