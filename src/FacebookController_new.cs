/*
 * A component that holds a FacebookMyData callback field and a static user name.
 */
using UnityEngine;
using Facebook.Unity;

public class FacebookController_new : MonoBehaviour {
	
	public FacebookMyData _requestCompleted;
	public static string UnityUserName;
	
}
