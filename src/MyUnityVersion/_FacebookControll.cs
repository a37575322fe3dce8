using System;
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using System.Collections.Generic;
using Game.SlotGame.Server;

namespace MyUnityVersion
{
	public class _FacebookControll : MonoBehaviour {

		public Texture tex = null;

		bool ImageC = false; 

		/// <summary>
		/// Survives scene loads. This component never calls FB.Init, so ActivateApp only runs if
		/// the SDK was already initialised when Awake ran.
		/// </summary>
		void Awake()
		{

			DontDestroyOnLoad(gameObject);
			if (!FB.IsInitialized)
			{
				return;

			}
			FB.ActivateApp();
		}

		void InitCallback()
		{
			if (FB.IsInitialized)
			{
				// Signal an app activation App Event
				FB.ActivateApp();
			}
			else
			{
			}
		}

		private void OnHideUnity(bool isGameShown)
		{
			// A time scale of 0 freezes time-scaled updates while the game is hidden. Resuming
			// always sets it to 1, whatever it was before.
			if (!isGameShown)
			{
				// Pause the game - we will need to hide
				Time.timeScale = 0;
			}
			else
			{
				// Resume the game - we're getting focus again
				Time.timeScale = 1;
			}
		}

		public void AuthCallBack(IResult result) {
			if (result.Error != null) {
			}else {
			}
			if (FB.IsLoggedIn) {
				FB.API("me?fields=id,name,email,picture", HttpMethod.GET, APICallBack);
			}
		}



		void ContinueWithFriends(IResult result)
		{ 
			}

		/// <summary>
		/// Reads name, email, id and picture, and any key not found stays "". The picture values
		/// may be strings or nested dictionaries holding "url", and the last one seen wins. They
		/// become the player's, who then signs in with Facebook.
		/// </summary>
		void GetDataCallback(IResult result)
		{

			string Name = "", Email = "",ID="",Pic="";
			if (result.Error != null)
			{ 
			}
			else
			{ 
				// Keys are matched case-sensitively.
				IDictionary dict = result.ResultDictionary;
				foreach (string key in dict.Keys) {
					if(key == "name")
						Name = result.ResultDictionary[key].ToString();
					if (key == "email")
						Email = result.ResultDictionary[key].ToString();
					if (key == "id")
						ID = result.ResultDictionary[key].ToString ();
					if(key == "picture"){
						if (result.ResultDictionary[key] is IDictionary)
						{ 
							foreach (object pictureValue in (result.ResultDictionary[key] as IDictionary).Values)
							{ 
								if (pictureValue is string)
								{ 
									Pic = (string)pictureValue;
									
								} else
								{ 
									foreach (string pictureKey in (pictureValue as IDictionary).Keys)
									{ 
										if ("url".Equals(pictureKey) )
										{ 
											Pic = (pictureValue as IDictionary)[pictureKey].ToString();
										}
									}
								}
							}
						}
					}
				}
				PlayerLocalData.Name = Name;
				PlayerLocalData.Email = Email;
				PlayerLocalData.Fb_id = ID;
				PlayerLocalData.PicUrl = Pic;
				PlayerLocalData.LoginTypeProp = LoginType.FACEBOOK;
				API.Request(APIRoutes.RE_CONNECT);
			}
		}

		public void APICallBack(IResult result)
		{
			StartCoroutine( WaitAndCall(result ));

		}
		/// <summary>
		/// Waits three seconds before parsing. A result with an error leaves every field empty.
		/// </summary>
		IEnumerator WaitAndCall(IResult result){
			yield return new WaitForSeconds(3f);
			GetDataCallback(result);
		}


		protected void ProfilePhotoCallback(IGraphResult result)
		{
			if (FB.IsLoggedIn)
			{
			}
			else
			{
				
			}
		}
		void AppRequestCallback(IAppRequestResult result)
		{
		}



	}
}
