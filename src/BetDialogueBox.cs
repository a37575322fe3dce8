using UnityEngine;

/// <summary>
/// A single popup reached through static methods. Start stores the instance, so the static calls
/// need Start to have run, and OnDestroy clears it.
/// </summary>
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

	/// <summary>
	/// Each call flips isActive. The popup is only shown on the false-to-true call, and the next
	/// call marks it inactive without hiding it.
	/// </summary>
	public static void Activate()
	{	BetDialogueBox temp = BetDialogueBox_go.GetComponent<BetDialogueBox>();

		if(temp.isActive == false)
		{
			BetDialogueBox_go.SetActive(true);
			
			temp.plusIcon.SetActive(true);
			temp.minusIcon.SetActive(false);


			temp.dimondLabel.text = Mathf.Ceil((float)(BetHandler.totalBet/4)).ToString();
			temp.isActive = true;
		}
		else{
			temp.dimondLabel.text = Mathf.Ceil((float)(BetHandler.totalBet/4)).ToString();
			temp.plusIcon.SetActive(true);
			temp.minusIcon.SetActive(false);

			temp.isActive = false;
		}
	}

	/// <summary>
	/// Same toggle as Activate, but shows the minus icon instead of the plus.
	/// </summary>
	public static void DecreaseBetDimond()
	{	BetDialogueBox temp = BetDialogueBox_go.GetComponent<BetDialogueBox>();
		
		if(temp.isActive == false)
		{
			BetDialogueBox_go.SetActive(true);
			
			temp.plusIcon.SetActive(false);
			temp.minusIcon.SetActive(true);	
			
			
			temp.dimondLabel.text = Mathf.Ceil((float)(BetHandler.totalBet/4)).ToString();
			temp.isActive = true;
		}
		else{
			temp.dimondLabel.text = Mathf.Ceil((float)(BetHandler.totalBet/4)).ToString();
			temp.plusIcon.SetActive(false);
			temp.minusIcon.SetActive(true);
			
			temp.isActive = false;
		}
	}



	public static void DeactivateBetDialogueBox()
	{	BetDialogueBox temp = BetDialogueBox_go.GetComponent<BetDialogueBox>();
		BetDialogueBox_go.SetActive(false);
		temp.isActive = false;
	}

	public void Deactivate()
	{	BetDialogueBox temp = BetDialogueBox_go.GetComponent<BetDialogueBox>();
		DeactivateBetDialogueBox();
	}

	void OnDestroy(){
		BetDialogueBox_go = null;
	}

}
