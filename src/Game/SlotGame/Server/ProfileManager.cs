/*
 * Keeps a static list of ProfileData objects and records which one is current. AddProfile reads
 * the id from the JSON. It updates the profile with that id in place, or creates and adds a new
 * one, and in either case makes it MyProfile.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Game.SlotGame.Server
{
	public class ProfileManager
	{
		
		/// <summary>
		/// Public and static, so callers can change the list directly; GetProfiles returns this
		/// same list.
		/// </summary>
		public static List<ProfileData> profiles = new List<ProfileData>();
		public static void AddProfile(string json)
		{
			SimpleJson.JsonObject jsonObject = SimpleJson.SimpleJson.DeserializeObject<SimpleJson.JsonObject>(json);
			
			ProfileData profile = GetProfile (APIDataParser.ParseString(jsonObject["id"]));
			if (profile == null)
			{
                ProfileData profileObj = new ProfileData(json);
				profiles.Add(profileObj);
				
				// The profile just signed in is MyProfile, also when a guest signs in with Facebook.
				MyProfile = profileObj;
			}
			else
			{
				profile.UpdateServerProfile(json);
				MyProfile = profile;
			}
		}
		
		public static bool IsProfileExist (ProfileData item)
		{
			// ProfileData does not override Equals, so this checks for the same object, not an
			// equal id.
			return profiles.Contains (item);
		}

        public static List<ProfileData> GetProfiles()
        {
            return profiles;
        }
		
		public static ProfileData GetProfile(string id)
		{
			// Returns the first profile whose Id equals id as an ordinal string match, or null
			// when there is none.
			if(profiles.Exists((ProfileData x) => { return x.Id == id;}))
			{
				return profiles.Find((ProfileData profile) => { return profile.Id == id;});
			}
			return null;
		}
		
		private static ProfileData myProfile;
        public static ProfileData MyProfile
		{
			set {myProfile = value; }
			get {return myProfile;}
		}
	}
}
