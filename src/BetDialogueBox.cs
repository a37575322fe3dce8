/*
 * A single bet dialogue shows a diamond count computed from BetHandler.totalBet, with either a
 * plus or a minus icon. Start stores its game object in a static field and hides it, so the static
 * methods work only after Start has run and until OnDestroy clears the field. Each static call
 * fetches the component from that object, and the instance's isActive flag flips on every show
 * call. DeactivateBetDialogueBox hides the box and clears the flag.
 */
using UnityEngine;

public class BetDialogueBox : MonoBehaviour {

	static GameObject BetDialogueBox_go;

	public UILabel dimondLabel;

	bool isActive;

	public GameObject plusIcon;
	public GameObject minusIcon;

	// Use this for initialization
	void Start () {
		BetDialogueBox_go = gameObject;
		BetDialogueBox_go.SetActive(false);
	}

	public static void Activate()
	{	BetDialogueBox instance = BetDialogueBox_go.GetComponent<BetDialogueBox>();

		// Calls alternate on the flag. When it is clear, the box is shown, the plus icon is chosen
		// and the flag is set. When it is set, the box stays visible, the label and icons are
		// refreshed anyway and the flag is cleared, so the next call takes the first branch again.
		if(instance.isActive == false)
		{
			BetDialogueBox_go.SetActive(true);
			
			instance.plusIcon.SetActive(true);
			instance.minusIcon.SetActive(false);


			instance.dimondLabel.text = Mathf.Ceil(BetHandler.totalBet/4).ToString();
			instance.isActive = true;
		}
		else{
			instance.dimondLabel.text = Mathf.Ceil(BetHandler.totalBet/4).ToString();
			instance.plusIcon.SetActive(true);
			instance.minusIcon.SetActive(false);

			instance.isActive = false;
		}
	}

	public static void DecreaseBetDimond()
	{	BetDialogueBox instance = BetDialogueBox_go.GetComponent<BetDialogueBox>();
		
		// This method alternates on the flag the same way as Activate, but it shows the minus icon
		// instead of the plus icon.
		if(instance.isActive == false)
		{
			BetDialogueBox_go.SetActive(true);
			
			instance.plusIcon.SetActive(false);
			instance.minusIcon.SetActive(true);	
			
			
			instance.dimondLabel.text = Mathf.Ceil(BetHandler.totalBet/4).ToString();
			instance.isActive = true;
		}
		else{
			instance.dimondLabel.text = Mathf.Ceil(BetHandler.totalBet/4).ToString();
			instance.plusIcon.SetActive(false);
			instance.minusIcon.SetActive(true);
			
			instance.isActive = false;
		}
	}



	public static void DeactivateBetDialogueBox()
	{	BetDialogueBox instance = BetDialogueBox_go.GetComponent<BetDialogueBox>();
		BetDialogueBox_go.SetActive(false);
		instance.isActive = false;
	}

	public void Deactivate()
	{
		DeactivateBetDialogueBox();
	}

	void OnDestroy(){
		BetDialogueBox_go = null;
	}

}
