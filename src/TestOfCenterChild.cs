/*
 * Drives a four-entry centering list with left and right shift buttons. Start hides the left
 * button, and after 0.1 seconds it centers the entry for the current machine's group. When there
 * is no GameController, it instead counts down toward a rate-app prompt. Update sets button
 * visibility from the centered entry, and the two click handlers move the centering one entry at a
 * time.
 */
using UnityEngine;
using Game.SlotGame.Server;

public class TestOfCenterChild : MonoBehaviour {
	public UICenterOnChild go;
	public GameObject[] ListObjects;
	int tick;
	float incrementInTick;
	public UITexture txt;
	public GameObject LeftShiftButton;
	public GameObject RightShiftButton;
	public SpringPanel SpringPanelRef;


	void Start(){
		LeftShiftButton.SetActive(false);
		RightShiftButton.SetActive(true);

		// Invoke finds SelectedMachine by its name after 0.1 seconds, so renaming that method
		// breaks this call without a compile error.
		Invoke("SelectedMachine",0.1f);

	}

	void SelectedMachine(){
		if (GameController.ControllerInstance != null){
			// None through WildSafari select entry 0, Vampire through Gold select entry 1,
			// JungleMadness through Buffalo select entry 2, and KillerCats through Dummy2 select
			// entry 3; any other value does nothing. ListObjects needs at least four entries, each
			// carrying a UICenterOnClick.
			switch(GameController.ControllerInstance.MachineType){
			case MachineType.None:
			case MachineType.Cleopatra:
			case MachineType.Atlantis:
			case MachineType.Classic:
			case MachineType.Fairy:
			case MachineType.WildSafari:
				ListObjects[0].GetComponent<UICenterOnClick>().OnClick();
				
				break;
			case MachineType.Vampire:
			case MachineType.Geisha:
			case MachineType.Gladiator:
			case MachineType.Pirate:
			case MachineType.Gold:
				ListObjects[1].GetComponent<UICenterOnClick>().OnClick();
				
				break;
			case MachineType.JungleMadness:
			case MachineType.Mayan:
			case MachineType.Unicorn:
			case MachineType.IndianRichSpirit:
			case MachineType.Buffalo:
				ListObjects[2].GetComponent<UICenterOnClick>().OnClick();
				
				break;
			case MachineType.KillerCats:
			case MachineType.Gems:
			case MachineType.SnowPrincess:
			case MachineType.Dummy2:
				ListObjects[3].GetComponent<UICenterOnClick>().OnClick();
				
				break;
			default:
				
				break;
				
				
				
			}
			
		}else if (!PlayerLocalData.IsAppRated){
			// With no controller and the app not yet rated, the "RateApp" count drops by one on
			// each pass. A missing key starts at 4, so the first pass stores 3; at 0 the player is
			// asked to rate the app.
			int rateAppCount = PlayerPrefs.GetInt("RateApp",4) - 1 ;
			
			PlayerPrefs.SetInt("RateApp",rateAppCount);
			if (rateAppCount <= 0) RateUsPopUp.Show();

		}

	}

	void Update(){
		// Buttons are updated only while the spring panel is enabled. The first entry hides the
		// left button and the last entry hides the right one. When the centered object matches no
		// entry, both buttons keep their previous state.
		if(SpringPanelRef.enabled == true){
		if(go.centeredObject == ListObjects[0]){
			LeftShiftButton.SetActive(false);
			RightShiftButton.SetActive(true);
		} else if(go.centeredObject == ListObjects[1]){
			RightShiftButton.SetActive(true);
			LeftShiftButton.SetActive(true);
		} else if(go.centeredObject == ListObjects[2]){
			RightShiftButton.SetActive(true);
			LeftShiftButton.SetActive(true);
		}else if(go.centeredObject == ListObjects[3]){
			RightShiftButton.SetActive(false);
			LeftShiftButton.SetActive(true);
		}
		}
	}

	/// <summary>
	/// Moves one entry right. At the last entry, or when nothing matching is centered, nothing
	/// happens.
	/// </summary>
	public void ClickOnRightButton(){
		if(go.centeredObject == ListObjects[0]){
			ListObjects[1].GetComponent<UICenterOnClick>().OnClick();
		} else if(go.centeredObject == ListObjects[1]){
			ListObjects[2].GetComponent<UICenterOnClick>().OnClick();
		} else if(go.centeredObject == ListObjects[2]){
			ListObjects[3].GetComponent<UICenterOnClick>().OnClick();
		}
	}
	
	/// <summary>
	/// Moves one entry left. At the first entry, or when nothing matching is centered, nothing
	/// happens.
	/// </summary>
	public void ClickOnLeftButton(){
		if(go.centeredObject == ListObjects[1]){
			ListObjects[0].GetComponent<UICenterOnClick>().OnClick();
		} else if(go.centeredObject == ListObjects[2]){
			ListObjects[1].GetComponent<UICenterOnClick>().OnClick();
		} else if(go.centeredObject == ListObjects[3]){
			ListObjects[2].GetComponent<UICenterOnClick>().OnClick();
		}
		
		
	}


}
