/*
 * Shared handlers that the top-bar buttons call through the static Instance. Leaving a slot asks
 * the realisation strategy for exit actions, then shows either an interstitial or a small coin
 * pack before returning to the lobby. The other handlers open the store, level info, Facebook
 * login, sound setting, policy, share and contact screens.
 */
using System;
using AccessAdsSdk;
using AccessFacebookSdk;
using VeldaTix.Framework;
using Facebook.Unity;
using EvdeNor;
using UnityAndroidTookit;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIHandlers
{
    public static UIHandlers Instance = new UIHandlers();

    private void InterstitialFbAd()
    {
        // The lobby load is passed as the callback of the interstitial request.
        GameAds.SharedAds.ShowInterIfAllow(() => { GameRouting.LoadSceneWithLoading(GameRouting.Lobby); });
    }

    public void OnBackHome()
    {
        // Needs realisationStrategy to be set, which GameContext.FakeConfig does when it runs.
        StrategyAction[] strategyActions = MonoSingleton<GameContext>.Instance.realisationStrategy.GetExitActions();
        if (null == strategyActions || 0 == strategyActions.Length)
        {
            InterstitialFbAd();
        }
        else
        {
            foreach (StrategyAction action in strategyActions)
            {
                if (action.content == "facebook_interstitial")
                {
                    InterstitialFbAd();
                }
                else if (action.content == "small_pack_coins")
                {
                    Mall.Instance.ShowSmallPackCoins(() => { GameRouting.LoadSceneWithLoading(GameRouting.Lobby); });
                }
                else
                {
                    // Unknown action names fall back to the interstitial path.
                    InterstitialFbAd();
                }
                break; // each action goes on to the lobby: the first one decides how
            }
        }
    }

    public void OnBuyBtnClick()
    {
        // The store show is logged as a normal-store show caused by a buy click before the store
        // opens.
        AccessStasticsSdk.reportShowStore(
            AccessStasticsSdk.Store.Normal, 
            AccessStasticsSdk.ShowStoreReason.ClickBuy);
        Mall.Instance.BuyCoins();
    }

    public void OnLevelClick()
    {
        GameEvents.LevelInformation(LevelInformationEvent.Type.NextLevel);
    }

    public void Contact()
    {
        new TookitManager().Contact("support@mail.example");
    }

    public void OnFaceBook()
    {
        UserFacebookInformatin userFacebook = new UserFacebookInformatin();
        // Login is attempted only when no Facebook profile is stored, and a successful login saves
        // the returned profile.
        userFacebook.Restore();

        if (userFacebook.IsEmpty)
        {
            SdkAccess sdkAccess = new SdkAccess();
            sdkAccess.LoginAndQuery((UserFacebookInformatin user) =>
            {
                user.Save();
            },
                delegate (IResult errorResult)
                {
                    
                });
        }
    }

    public void OnSound(bool on)
    {
        // The setting is broadcast to listeners and also sent to analytics.
        GameEvents.SoundSetting(on);
        StasticsReporter.reportChangeSound(on);
    }

    public void ShowPolicy()
    {
        new TookitManager().ShowPolicy();
    }

    public void Share()
    {
        new TookitManager().Share();
    }

    public void OnVipMore()
    {
        SlotMenus.Current.ShowVipPanelDialog();
    }
}
