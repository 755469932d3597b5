/*
 * Drives the lobby's opening screen. Setup restores the saved Facebook user data, then either
 * shows the login panel with looping light, coin and star animations, or hides the panel and
 * starts the entry animation. Both login buttons end in StartEntryAnma, which stops the welcome
 * loop, plays voice and curtain sounds and enables enterAnima, whose completion starts the lobby
 * scene. The static askedLogin flag outlives this instance, so once either button is used in this
 * run, the panel is skipped even when no user data was saved.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Facebook.Unity;
using slotgame.toolkit;
using UnityEngine.UI;

public class LoginFbScrop : EasyMonoBehaviour {

    private EvdeNor.LobbyScrop selectSlotScene;

    public EvdeNor.SimpleImageSpriteAnimation enterAnima;

    public GameObject loginObject;
    public Transform leftLight;
    public Transform rightLight;

    public GameObject fallCoinsPart;
    public GameObject fallCoinsFX;

    public Image[] crossStarts = new Image[7];
    private Sequence[] starSeq;
    private Sequence leftLightSeq, rightLightSeq;
    // 光芒闪烁持续时间
    public float showDuration = 1f;
    public float hideDuration = 1f;

    FlowStepOps stepOps = new FlowStepOps();

    /// <summary>
    /// Set only when the login panel is shown, so StartEntryAnma stops the welcome loop only if it
    /// was started.
    /// </summary>
    bool isPlayLoopFbLogin;

    /// <summary>
    /// Static, so it persists across reloads of this screen; each login button sets it before
    /// hiding the panel.
    /// </summary>
    static bool askedLogin = false;

    // ctor
    public LoginFbScrop() {
    }

    public void Setup() {
        // now=登录, next=进入大厅选关
        AccessFacebookSdk.UserFacebookInformatin userInformation = new AccessFacebookSdk.UserFacebookInformatin();
        userInformation.Restore();

        // Looked up before branching because the entry animation's completion callback needs it on
        // every path.
        selectSlotScene = GameObject.Find("_SceneScrop").GetComponent<EvdeNor.LobbyScrop>();

        // No saved user and not asked yet shows the panel; every other case hides it and starts
        // the entry animation after 0.15 s.
        if (userInformation.IsEmpty) {
            if (askedLogin) {
                loginObject.SetActive(false);
                DelayInvoke(0.15f, StartEntryAnma);
            }
            else {
                isPlayLoopFbLogin = true;
                GameContext.slotAudios.Play_loop_welcome_fb_login(true);
                DelayInvoke(0.2f, StartAnimation);
                Button withFb = transform.Find("Login/WithFacebook").GetComponent<Button>();
                withFb.onClick.AddListener(LoginWithFacebook);
                Button asGuest = transform.Find("Login/AsGuest").GetComponent<Button>();
                asGuest.onClick.AddListener(LoginAsGuest);
            }
        }
        else {
            loginObject.SetActive(false);
            DelayInvoke(0.15f, StartEntryAnma);
        }
    }

    // 启动动画
    void StartAnimation() {
        float duration = 2.5f;
        // Each light swings between two angles at 2.5 s per leg and loops forever (-1) until
        // OnDisable kills it: the left light goes to 32 degrees and back to 0, the right to -20
        // then to 10.
        leftLightSeq = DOTween.Sequence().Append(leftLight.DORotate(new Vector3(0f, 0f, 32f), duration).SetEase(Ease.InSine)).Append(leftLight.DORotate(new Vector3(0f, 0f, 0f), duration).SetEase(Ease.InSine)).SetLoops(-1);
        rightLightSeq = DOTween.Sequence().Append(rightLight.DORotate(new Vector3(0f, 0f, -20f), duration).SetEase(Ease.InSine)).Append(rightLight.DORotate(new Vector3(0f, 0f, 10f), duration).SetEase(Ease.InSine)).SetLoops(-1);

        PileCoins pile = fallCoinsPart.GetComponent<PileCoins>();
        pile.Play();

        stepOps.MonoCtx = this;
        // The stars start 2.6 s after the coins; starSeq stays null until then, which OnDisable
        // checks for.
        stepOps.NextStep(() => {
            fallCoinsFX.SetActive(true);

            starSeq = new Sequence[crossStarts.Length];
            for (int i = 0; i < crossStarts.Length; i++) {
                starSeq[i] = FlashStar (crossStarts [i], showDuration, hideDuration);
            }
        }, 2.6f);
    }

    // 十字光闪烁
    Sequence FlashStar(Image img, float showDuration, float hideDuration)
    {
        Color c = img.color;
        c.a = 0;
        img.color = c;

        // Pauses drawn once per star in 0.6 to 1 s keep the stars out of step; with 1 s fades each
        // loop takes about 3.2 to 4 s.
        float hideIntv = UnityEngine.Random.Range(0.6f, 1f);
        float showIntv = UnityEngine.Random.Range(0.6f, 1f);
        return DOTween.Sequence().AppendInterval(showIntv).Append(img.DOFade(1f, showDuration)).AppendInterval(hideIntv).Append(img.DOFade(0, hideDuration)).SetLoops(-1);
    }

    void OnDisable() {
        leftLightSeq.Kill();
        rightLightSeq.Kill();
        if (null != starSeq) {
            foreach (var s in starSeq) {
                s.Kill();
            }
        }
    }

    // 进入动画
    void StartEntryAnma() {
        if (isPlayLoopFbLogin) {
            GameContext.slotAudios.Play_loop_welcome_fb_login(false);
        }

        // 播放音乐, 飞快地滑动选关器
        GameContext.slotAudios.Set_Evdenor_vox(1f);
        GameContext.slotAudios.Play_Evdenor_vox();

        // Curtain sound at 0.5 s and the animation 0.2 s later; onComplete is assigned before
        // enabling, so the lobby start is in place when the animation ends.
        DelayInvoke(0.5f, () => {
            GameContext.slotAudios.Play_curtain_drawn();

            enterAnima.onComplete = () => {
                selectSlotScene.StartWork();
            };
            DelayInvoke(0.2f, () => {
                enterAnima.enabled = true;
            });
        });
    }

    public void LoginWithFacebook() {
        askedLogin = true;
        AccessFacebookSdk.SdkAccess access = new AccessFacebookSdk.SdkAccess();
        // On success the data is saved, so the next Setup skips the panel, and the login flag in
        // GameContext is raised; on failure only the error is logged and the panel stays up.
        access.LoginAndQuery((AccessFacebookSdk.UserFacebookInformatin userFacebook) => {
            userFacebook.Save();
            GameContext.Instance.playerDoLoginFacebookAction.Value = true;

            loginObject.SetActive(false);
            StartEntryAnma();
        }, (IResult result) => {
            DLog.Log(result.Error);
        });
    }

    public void LoginAsGuest() {
        askedLogin = true;
        loginObject.SetActive(false);
        StartEntryAnma();
    }

}
