/*
 * Decides when to show the Rtpj dialog prefab and reports the player's choice through a callback.
 * DecideRtpj counts its calls since Setup and opens the dialog only on particular counts.
 * ShowRtDlg instantiates the prefab under the current menu and hands it the callback. The button
 * handlers record the choice in GameData and hide the view, which then calls the callback with
 * true.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AccessRtpj:MonoBehaviour
{
	public AccessRtpj ()
	{

	}

	/// <summary>
	/// decideCount counts DecideRtpj calls since the last Setup.
	/// </summary>
	static int decideCount = 0;
	static int showCount  = 0;
	public Action<bool> callback;

	public static void Setup ()
	{
		decideCount = 0;
		showCount = 0;
	}

	public static void DecideRtpj (Action<bool> afterHide)
	{
		GameData gd = GameData.Instance;
		// Once the dialog has been opened five times in total, every call declines without
		// counting.
		if (gd.WelcomeRtCount >= 5) {
			afterHide (false);
		} else {
			decideCount++;
			int openGameCount = gd.OpenGameCount;
			// On the first game launch the dialog is tried on the 2nd and 5th decision; on later
			// launches on the 1st and 4th. Every other call reports false at once.
			if (openGameCount == 1) {
				if (decideCount == 2 || decideCount == 5) {
					ShowRtDlg (afterHide);
				} else {
					afterHide (false);
				}
			} else {
				if (decideCount == 1 || decideCount == 4) {
					ShowRtDlg (afterHide);
				} else {
					afterHide (false);
				}
			} 
		}
	}

	public static void ShowRtDlg (Action<bool> afterHide)
	{
		GameData gd = GameData.Instance;
		// If the player has opted out or the choice is already done, report false without showing
		// anything.
		if (gd.NotWantRtpj || gd.Rtpjed) {
			afterHide (false);
		} else {
			gd.WelcomeRtCount++;
			Transform parent = SlotMenus.Current.transform;
			GameObject obj = GameContext.PresetBundles.Instantiate (EvdeNor.PresetGameAssetBundle.gamemenus, 
				                 parent, 
				                 "Assets/_EvdeNor/Game/Prefab/GameMenus/Rtpj.prefab"); 
			AccessRtpj arp = obj.GetComponent<AccessRtpj> ();
			arp.callback = afterHide;
		}
	}

	void Hide ()
	{
		ShowHideView shv = GetComponent<ShowHideView> ();
		// The callback receives true only when ShowHideView invokes onHide; NotRealy, Later and
		// Rtpj all end up here.
		shv.onHide = () => { 
			if (callback != null)
				callback (true);
		};
		shv.Hide ();
	}

	public void NotRealy ()
	{
		GameData.Instance.NotWantRtpj = true;
		Hide ();
	}

	public void Later ()
	{
		Hide ();
	}

	public void Rtpj ()
	{
		GameData.Instance.Rtpjed = true;
		Hide ();
		new UnityAndroidTookit.TookitManager ().Rtpj ();
	}
}
