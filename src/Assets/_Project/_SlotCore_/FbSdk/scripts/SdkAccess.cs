/*
 * Logs the player in through the Facebook SDK and fetches their profile. LoginAndQuery stores the
 * two callbacks and starts FB.Init, and the init callback asks for read permissions. A successful
 * login queries the Graph API for id, picture, name, gender and locale, and the raw JSON is parsed
 * into a UserFacebookInformatin passed to onComplete; any failure goes to onFaild instead.
 * UserFacebookInformatin can also save that raw JSON and rebuild itself from it on a later launch.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using Facebook.Unity;
using VeldaTix.Framework;


namespace AccessFacebookSdk
{
	public class UserFacebookInformatin
	{

		public string id;

		public string pictureUrl;

		public string name;

		public string gender;

		public string locale;

		/// <summary>
		/// Raw JSON as received, set only by FromJson(string), so that Save stores exactly that
		/// text.
		/// </summary>
		public string originJson;

		public void FromJson (string json)
		{
			originJson = json;
			FromJson (JSON.Parse (json));
		}

		public void FromJson (JSONNode jsonResult)
		{
			id = jsonResult ["id"].Value;
			// The picture URL is nested under picture.data.url in the query result.
			pictureUrl = (string)jsonResult ["picture"] ["data"] ["url"];
			name = (string)jsonResult ["name"];
			gender = (string)jsonResult ["gender"];
			locale = (string)jsonResult ["locale"];
		}

		public bool IsMale {
			get {
				return gender == "male";
			}
		}

		public bool IsFemale {
			get {
				return gender == "female";
			}
		}

		public bool IsEmpty {
			get {
				// A profile counts as empty when it has no id, for example after Restore found
				// nothing saved.
				return string.IsNullOrEmpty (id);
			}
		}

		public void Save ()
		{
			DLog.Log ("facebook save:" + originJson);
			// Saves the raw JSON, then copies the name into GameData and saves GameData too.
			PersistenceData.SetString (GameData.key_user_facebook_information, originJson);
			GameData.Instance.UserName = name;
			GameData.Instance.Save ();
		}

		public void Restore ()
		{
			string result = PersistenceData.GetString (GameData.key_user_facebook_information, string.Empty);
			DLog.Log ("facebook restore:" + result);
			// If nothing was saved, the fields are left unchanged.
			if (!string.IsNullOrEmpty (result))
				FromJson (result);
		}
	}

	public class SdkAccess
	{
		public SdkAccess ()
		{
		}

		public static UserFacebookInformatin fbInformation = new UserFacebookInformatin ();

		/// <summary>
		/// Callbacks from the latest LoginAndQuery call; a new call replaces them.
		/// </summary>
		Action<IResult> onFaild;

		Action<UserFacebookInformatin> onComplete;

		string queryProfile = "/me?fields=id,picture,name,gender,locale";

		#region Facebook

		public void LoginAndQuery (Action<UserFacebookInformatin> onComplete, Action<IResult> onFaild)
		{
			this.onComplete = onComplete;
			this.onFaild = onFaild;
			FB.Init (OnInitComplete, OnHideUnity);
		}

		void OnInitComplete ()
		{
			List<string> permissions = new List<string> ();

			permissions.Add ("public_profile");
			permissions.Add ("email");
			permissions.Add ("user_friends");

			FB.LogInWithReadPermissions (permissions, HandleLogin);
		}	

		void HandleLogin (ILoginResult result)
		{
			// A login counts only with a current access token; a cancelled or failed login goes to
			// onFaild with the login result.
			if (FB.IsLoggedIn && AccessToken.CurrentAccessToken != null) {
				FB.API (queryProfile, HttpMethod.GET, HandelQuery);
			} else if (onFaild != null) {
				onFaild (result);
			}

		}

		void HandelQuery (IGraphResult result)
		{
			// Failure covers both an error string and an empty body; either one goes to onFaild
			// with the graph result.
			if (string.IsNullOrEmpty (result.Error)) {
				string raw = result.RawResult;
				DLog.Log ("facebook raw:" + raw);
				if (string.IsNullOrEmpty (raw)) {
					if (onFaild != null)
						onFaild (result);
				} else {
					if (onComplete != null) {
						UserFacebookInformatin information = new UserFacebookInformatin ();
						information.FromJson (result.RawResult);
						onComplete (information);
					}
				}
			} else {
				DLog.Log ("facebook error:" + result.Error);
				if (onFaild != null)
					onFaild (result);
			}
		}

		void OnHideUnity (bool isGameShown)
		{

		}
		#endregion
	}

}
