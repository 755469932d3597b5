/*
 * Manages interstitial ads from two networks, each through a pool of preloaded ads. InterAdWrapper
 * adapts one network ad to a shared load, show and close interface with up to three reload
 * retries. PlatformGameAd holds one wrapper per placement id, shows the first loaded one and
 * replaces used wrappers with fresh ones that start loading. GameAds owns one pool per network and
 * tries the Facebook pool before the AdMob pool. Callers run Initialize or OnlyInitializeFb first,
 * may call LoadInterIfNoAd to preload, and then call ShowInterIfAllow.
 */
using UnityEngine;
using AccessAdsSdk;
using AccessAdmobAdSdk;
using AccessFacebookAdSdk;
using System;

namespace AccessAdsSdk
{
	public abstract class InterAdWrapper
	{
		protected InterAdWrapper ()
		{
		}

		/// <summary>
		/// Number of failed-load retries since the last Load, capped at three.
		/// </summary>
		protected int tryLoadCount;
		/// <summary>
		/// True from Load until the ad loads or the retries run out; while set, it blocks another
		/// Load and blocks Show.
		/// </summary>
		protected bool loading;
		/// <summary>
		/// Set once Show has displayed the ad; the pool treats such a wrapper as used up and
		/// replaces it.
		/// </summary>
		protected bool showOver;

		public Action onDidClose;

		public abstract bool IsLoaded {
			get;
		}

		public bool ShowOver {
			get {
				return showOver;
			}
		}

		public abstract void Destroy ();

		public abstract void Show ();

		public abstract void Load ();

		/// <summary>
		/// Runs the close handler once and clears it, so a repeated close event does not call it
		/// again.
		/// </summary>
		protected void OnDidClose ()
		{
			if (onDidClose != null) {
				onDidClose ();
				onDidClose = null;
			}
		}
	}

	public abstract class PlatformGameAd
	{
		protected PlatformGameAd ()
		{
		}

		protected string[] ids;

		protected InterAdWrapper[] interAds;

		protected abstract void FillNewAds ();

		public void Destroy ()
		{
			foreach (InterAdWrapper item in interAds) {
				item.Destroy ();
			}
		}

		public void Load ()
		{
			foreach (InterAdWrapper item in interAds) {
				item.Load ();
			}
		}

		public bool Show (Action onDidClose)
		{
			// Takes the first loaded wrapper in placement order. Its close handler runs the
			// caller's callback and then refills used wrappers. Show returns true at once, before
			// the ad closes.
			foreach (InterAdWrapper item in interAds) {
				if (item.IsLoaded) {
					item.onDidClose = () => {
						if (onDidClose != null)
							onDidClose ();
					FillNewAds ();
					};
					item.Show ();
					return true;
				}
			}
			// Nothing is loaded: refill any used wrappers anyway and return false so the caller
			// can try another source.
			FillNewAds ();
			return false;
		}
	}
}

namespace AccessAdmobAdSdk
{
	class AdmobAdWrapper : InterAdWrapper
	{

		private GoogleMobileAds.Api.InterstitialAd interstitialAd;

		public AdmobAdWrapper () : base()
		{
		}

		public override bool IsLoaded {
			get {
				return interstitialAd.IsLoaded ();
			}
		}

		public void Setup (string adUnitId)
		{
			// Subscribes to the load, failure and close events; close is routed through OnDidClose
			// so the one-shot callback runs.
			interstitialAd = new GoogleMobileAds.Api.InterstitialAd (adUnitId);
			interstitialAd.OnAdLoaded += HandleOnAdLoaded;
			interstitialAd.OnAdFailedToLoad += HandleOnAdFailedToLoad;
			interstitialAd.OnAdClosed += (sender, args) => OnDidClose ();
		}

		public override void Load ()
		{
			// A load that is running or already finished is left alone; a new load resets the
			// retry count.
			if (IsLoaded || loading)
				return;
			tryLoadCount = 0;
			loading = true;
			DLog.Log ("Load admob AdRequest");
			interstitialAd.LoadAd (new GoogleMobileAds.Api.AdRequest.Builder ().Build ());

		}

		public override void Show ()
		{
			// If nothing is loaded or loading, this starts a load. The show then returns early
			// because loading is now true, so the ad can only appear on a later call.
			if (!loading && !IsLoaded)
				Load ();
			if (!IsLoaded || loading)
				return;
			interstitialAd.Show ();
			showOver = true;
		}

		public void HandleOnAdLoaded (object sender, EventArgs args)
		{
			DLog.Log ("HandleOnAdLoaded admob");
			loading = false;
		}

		public void HandleOnAdFailedToLoad (object sender,
		                                    GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
		{
			DLog.Log ("HandleOnAdFailedToLoad admob" + args.Message);
			// Retries the request up to three more times, four tries in all. After that, loading
			// is cleared so a later Load can start over.
			if (tryLoadCount < 3) {
				tryLoadCount++;
				interstitialAd.LoadAd (new GoogleMobileAds.Api.AdRequest.Builder ().Build ());
			} else {
				loading = false;
			}
		}

		public override void Destroy ()
		{
			interstitialAd.Destroy ();
		}
	}

}

namespace AccessFacebookAdSdk
{
	class FbInterAdWrapper : InterAdWrapper
	{
		private AudienceNetwork.InterstitialAd interstitialAd;
		/// <summary>
		/// The wrapper tracks readiness itself: set by the load callback and cleared on show.
		/// </summary>
		private bool isLoaded;
		GameObject register;

		public FbInterAdWrapper () : base()
		{
		}

		private AudienceNetwork.InterstitialAd Create (string id)
		{
			AudienceNetwork.InterstitialAd interstitialAd = new AudienceNetwork.InterstitialAd (id);
			interstitialAd.Register (register);
			return interstitialAd;
		}

		public void Setup (string id,GameObject register)
		{
			this.register = register;
			Setup (Create (id));
		}

		void Setup (AudienceNetwork.InterstitialAd interstitialAd)
		{
			this.interstitialAd = interstitialAd;
			// Set delegates to get notified on changes or when the user interacts with the ad.
			interstitialAd.InterstitialAdDidLoad = InterstitialAdDidLoad;
			interstitialAd.InterstitialAdDidFailWithError = InterstitialAdDidFailWithError;
			interstitialAd.InterstitialAdWillLogImpression = InterstitialAdWillLogImpression;
			interstitialAd.InterstitialAdDidClick = InterstitialAdDidClick;
			// Close goes straight to OnDidClose.
			interstitialAd.InterstitialAdDidClose = OnDidClose;
		}

		public override bool IsLoaded {
			get {
				return isLoaded;
			}
		}

		public override void Destroy ()
		{
			interstitialAd.Dispose ();
		}

		public override void Load ()
		{
			if (IsLoaded || loading)
				return;
			tryLoadCount = 0;
			loading = true;
			interstitialAd.LoadAd ();
		}

		public override void Show ()
		{
			if (!loading && !IsLoaded)
				Load ();
			if (!IsLoaded || loading)
				return;
			interstitialAd.Show ();
			// The shown ad is no longer loaded; with showOver set, the pool will replace this
			// wrapper.
			isLoaded = false;
			showOver = true;
		}

		private void InterstitialAdDidLoad ()
		{
			loading = false;
			isLoaded = true;
			DLog.Log ("HandleOnAdLoaded facebook");
		}

		private void InterstitialAdDidFailWithError (string error)
		{
			DLog.Log ("InterstitialAdDidFailWithError facebook:" + error);
			// Same retry rule as the AdMob wrapper: three retries, then loading is cleared.
			if (tryLoadCount < 3) {
				tryLoadCount++;
				interstitialAd.LoadAd ();
			} else {
				loading = false;
			}
		}

		private void InterstitialAdWillLogImpression ()
		{
		}

		private void InterstitialAdDidClick ()
		{
		}
	}
}

namespace AccessAdmobAdSdk
{
	public class AdmobGameAd : AccessAdsSdk.PlatformGameAd
	{
		public AdmobGameAd () : base()
		{
		}
		
		public void Setup (string[] ids)
		{
			this.ids = ids;
			// One wrapper per id, kept at the same index so FillNewAds can rebuild each one from
			// ids[i].
			interAds = new AdmobAdWrapper[ids.Length];
			for (int i = 0; i < interAds.Length; i++) {
				var inner = new AdmobAdWrapper ();
				inner.Setup (ids [i]);
				interAds [i] = inner;
			}
		}

		protected override void FillNewAds ()
		{
			// Each used wrapper is destroyed and replaced in place by a new one for the same id,
			// which starts loading immediately.
			for (int i = 0; i < interAds.Length; i++) {
				if (interAds[i].ShowOver) {
					interAds [i].Destroy ();
					AdmobAdWrapper tmp = new AdmobAdWrapper ();
					tmp.Setup (ids [i]);
					tmp.Load ();
					interAds [i] = tmp;
				}
			}
		}


	}
}

namespace AccessFacebookAdSdk
{
	public class FbGameAd : AccessAdsSdk.PlatformGameAd
	{
		public FbGameAd () : base()
		{
		}

		/// <summary>
		/// GameObject handed to every new ad wrapper, kept so FillNewAds can rebuild wrappers.
		/// </summary>
		GameObject register;

		public void Setup (GameObject register, string[] ids)
		{
			this.register = register;
			this.ids = ids;
			interAds = new FbInterAdWrapper[ids.Length];
			for (int i = 0; i < interAds.Length; i++) {
				var inner = new FbInterAdWrapper ();
				inner.Setup (ids [i], register);
				interAds [i] = inner;
			}
		}

		protected override void FillNewAds ()
		{
			for (int i = 0; i < interAds.Length; i++) {
				if (interAds[i].ShowOver) {
					interAds [i].Destroy ();
					FbInterAdWrapper tmp = new FbInterAdWrapper ();
					tmp.Setup (ids [i], register);
					tmp.Load ();
					interAds [i] = tmp;
				}
			}
		}

		private AudienceNetwork.InterstitialAd Create (string id)
		{
			AudienceNetwork.InterstitialAd interstitialAd = new AudienceNetwork.InterstitialAd (id);
			interstitialAd.Register (register);
			return interstitialAd;
		}


	}
}

namespace AccessAdsSdk
{
	public class GameAds
	{
		GameAds ()
		{
		}

		/// <summary>
		/// Placement ids, each backing one pooled interstitial.
		/// </summary>
		public static string[] facebookInterAdIds =  {
			"YOUR_FACEBOOK_PLACEMENT_ID_1",
			"YOUR_FACEBOOK_PLACEMENT_ID_2",
			"YOUR_FACEBOOK_PLACEMENT_ID_3"
		};
		public static string[] admobInterAdIds = {
			"YOUR_ADMOB_AD_UNIT_ID_1",
			"YOUR_ADMOB_AD_UNIT_ID_2",
			"YOUR_ADMOB_AD_UNIT_ID_3"
		};

		public static GameAds SharedAds {
			get {
				return gameAds;
			}
		}

		static GameAds gameAds = new GameAds ();

		PlatformGameAd fbGameAd;
		PlatformGameAd admobGameAd;

		/// <summary>
		/// Builds both pools, replacing any that already exist.
		/// </summary>
		void InitializeForAndroid (GameObject facebookRegister)
		{
			fbGameAd = new AccessFacebookAdSdk.FbGameAd ();
			((AccessFacebookAdSdk.FbGameAd)fbGameAd).Setup (facebookRegister, facebookInterAdIds);
			admobGameAd = new AdmobGameAd ();
			((AdmobGameAd)admobGameAd).Setup (admobInterAdIds);
		}

		/// <summary>
		/// Builds only the Facebook pool, and only if none exists, so repeated calls keep the
		/// existing one.
		/// </summary>
		public void OnlyInitializeFb (GameObject facebookRegister)
		{
			if (GameData.Instance.NoAds)
				return;
			if (fbGameAd == null) {
				fbGameAd = new AccessFacebookAdSdk.FbGameAd ();
				((AccessFacebookAdSdk.FbGameAd)fbGameAd).Setup (facebookRegister, facebookInterAdIds);
			}
		}

		public void Initialize (GameObject facebookRegister)
		{
			if (GameData.Instance.NoAds)
				return;
			// Skipped when ads are off, leaving both pools null, which every method below checks
			// for.
			InitializeForAndroid (facebookRegister);
		}

		public void LoadInterIfNoAd ()
		{
			if (fbGameAd != null)
				fbGameAd.Load ();
			if (admobGameAd != null)
				admobGameAd.Load ();
		}

		public void ShowInterIfAllow (Action onDidClose)
		{
			// When no ad is due, the callback still runs at once so callers continue the same way
			// in both cases.
			if (NeedPop) {
				PopInter (onDidClose);
			} else {
				DLog.Log ("ShowInterIfAllow no need");
				if (onDidClose != null)
					onDidClose ();
			}
		}

		public bool NeedPop {
			get {
				if (GameData.Instance.NoAds)
					return false;
				// Ads start after the player's third active day: ActiveDay 3 shows nothing, while
				// 4 allows ads.
				return GameData.Instance.ActiveDay > 3;
			}
		}

		public void PopInter (Action onDidClose)
		{
			DLog.Log ("PopInter");
			// Facebook first, then AdMob; if neither pool has a loaded ad, the callback runs at
			// once.
			if (fbGameAd != null) {
				if (fbGameAd.Show (onDidClose)) {
					DLog.Log ("PopInter fbGameAd");
					return;
				}
			}
			if (admobGameAd != null) {
				if (admobGameAd.Show (onDidClose)) {
					DLog.Log ("PopInter admobGameAd");
					return;
				}
			}
			DLog.Log ("PopInter empty");
			if (onDidClose != null)
				onDidClose ();
		}

		public void PopRewardVideo ()
		{

		}
	}


}
