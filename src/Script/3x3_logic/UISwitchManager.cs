/*
 * Shows, hides, creates and destroys UI panels without tracking navigation order. Each call raises
 * OnPageAppear or OnPageDisAppear on the singleton found on "MonoSingletionRoot". Because events
 * are raised through Instance, handlers on that component are notified whichever component the
 * call came through. createUI and destroyUI animate scale and background alpha with DOTween
 * sequences that ignore the time scale. startGame records the requested scene type on the
 * singleton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 用于管理页面切换, 不考虑页面之间的跳转顺序
/// 只考虑单纯的页面切换 
/// </summary>
public class UISwitchManager : MonoBehaviour {
    
    private static UISwitchManager mInstance = null;
    public delegate void UISwitchDelegate();
    public event UISwitchDelegate OnPageAppear;
    public event UISwitchDelegate OnPageDisAppear;
    
    public static UISwitchManager Instance{
        get{            
            if (mInstance == null) {                
                GameObject _instance = GameObject.Find("MonoSingletionRoot");
                mInstance = _instance.GetComponent<UISwitchManager>(); 
            }            
            return mInstance;
        }
    }
    
    public int sceneType = 0;
    
    public void toggleUIPage(GameObject destinationUI) {
        if (destinationUI.activeSelf) {
            destinationUI.SetActive (false);
        } else {
            destinationUI.SetActive (true);    
        }
    }

    public void ShowUI(GameObject destinationUI) {
        // An already active panel is left as is and raises no event.
        if (destinationUI.activeSelf) {
            return;
        }

        destinationUI.SetActive (true);
        destinationUI.transform.SetAsLastSibling();

        if (Instance.OnPageAppear != null)
        {
            Instance.OnPageAppear();
        }
        return;
    }


    bool didHideUI = false;
    public void HideUI(GameObject destinationUI) {
        // A nested HideUI call made from an OnPageDisAppear handler returns without acting.
        if (didHideUI) {
            return;
        }

        didHideUI = true;

        // Listeners are told before the panel is deactivated.
        if (Instance.OnPageDisAppear != null)
        {
            Instance.OnPageDisAppear();
        }
        destinationUI.SetActive (false); 
        didHideUI = false;
    }

    public void createUI(GameObject destinationUI) {

        GameObject panelInstance = Instantiate(destinationUI);
        GameObject canvas = GameObject.Find("Canvas");
        
        Transform instaTrans = panelInstance.transform;
        instaTrans.SetParent(canvas.transform, false); 

        // The panel starts at zero scale with a transparent background. It grows to full size in
        // 0.2 s while the background fades to alpha 0.35 over 1.1 s, so the root needs an Image.
        panelInstance.transform.localScale = Vector3.zero;
        panelInstance.transform.localPosition = Vector3.zero;

        Image backgroundPanel = panelInstance.GetComponent<Image>();
        var color = backgroundPanel.color;
        color.a = 0;
        backgroundPanel.color = color;

        Sequence s1 = DOTween.Sequence();
        // Independent update keeps the tween running when the time scale is 0.
        s1.SetUpdate(true);
        s1.Append(panelInstance.transform.DOScale(Vector3.one, 0.2f));
        s1.Play();

        Sequence s2 = DOTween.Sequence();
        s2.SetUpdate(true);
        s2.Append(backgroundPanel.DOColor(new Color(color.r, color.g, color.b, 0.35f), 1.1f));
        s2.Play();

        if (Instance.OnPageAppear != null)
        {
            Instance.OnPageAppear();
        }
    }

    public void destroyUI(GameObject button) {
        
        Image backgroundPanel = button.GetComponent<Image>();

        Sequence s1 = DOTween.Sequence();
        s1.SetUpdate(true);
        s1.Append(backgroundPanel.DOColor(Color.clear, 0.2f));
        s1.Play();

        Sequence s2 = DOTween.Sequence();
        s2.SetUpdate(true);
        // The disappear event and the Destroy wait until the InBack scale-out has finished.
        s2.Append(button.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack).OnComplete(()=>{
        if (Instance.OnPageDisAppear != null)
        {
            Instance.OnPageDisAppear();
        }
        Object.Destroy(button);
        }));
        s2.Play();
    }

    public void startGame(int type) {
        GameObject canvas = GameObject.Find ("Canvas");
        Transform loadTransform = canvas.transform.Find("Loading");
        loadingHandler loadHandler = loadTransform.GetComponent<loadingHandler>();
        // Stored on the singleton rather than on this component.
        Instance.sceneType = type;
        string sceneName = "slots_new_style";
        switch (type) {
        case 10:
        case 11:
        case 12:
        case 13:
        case 14:
        case 15:
            sceneName = "Slot33_2";
            break;
        default:
            break;
        }
    }

    IEnumerator delayLoad(float delay, string sceneName) {
        // Realtime wait, so the delay is unaffected by the time scale.
        yield return new WaitForSecondsRealtime(delay);
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync (sceneName);
    }
}
