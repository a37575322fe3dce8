using UnityEngine;

/// <summary>
/// Only holds the three bottom toolbar references set in the Inspector and does nothing with them
/// itself.
/// </summary>
public class DeviceDetectedScript : MonoBehaviour {
	//To Use Icons of Ipad assign "Bottom_IpadHUD" gameobject with all icons
	public GameObject IpadBottomHUD; 	
	//To Use Icons of Iphone assign "Bottom_IphonHUD" gameobject with all icons
	public GameObject IphonBottomHUD;	
	//To Use Icons of Iphone5 assign "Bottom_Iphone5HUD" gameobject with all icons
	public GameObject Iphon5BottomHUD;	
	
	// Use this for initialization
	void Awake ()
	{	
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
