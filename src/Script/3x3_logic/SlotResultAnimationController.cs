/*
 * Plays the win presentation after a spin. Callers set AnimateLevel, money, oddLevel (which picks
 * the win music) and any events, then call StartAnimation. The coroutine shows a result board
 * prefab for levels above 0 and plays bgm when sound is on. From level 3 up it also fires the
 * enter event, counts money up on the board and lets a collect click end early. After the level's
 * duration QuickStopAnimation runs; didStartStop limits its body to one run per start. That body
 * fades the music, fires and clears the finish and exit events, and destroys the board.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using SimpleJSON;
using DG.Tweening;

public class SlotResultAnimationController : MonoBehaviour
{    
    private bool _jo = false; 
    public bool jackpotOn
    {
        get
        {
            return _jo;
        }
        set
        {
            _jo = value;
        }
    }

    public SlotResultBoard ResultBoard;

    private int _level = 0;
    public event System.Action AnimationDidFinishEvent;
    public event System.Action AnimationLevel3EnterEvent;
    public event System.Action AnimationLevel3ExitEvent;

    public int AnimateLevel{
        get {
            return _level;
        }
        set {
            _level = value;
        }
    }
    public int money = 0;
    


    public AudioSource bgm;
    private List<string>[] slotRewearWord;
    private List<string>[] bgmList;

    private static SlotResultAnimationController mIns= null; 
    public static SlotResultAnimationController Instance{
        get{
            if(mIns == null)
            {
                // Found lazily by the scene object named "winAnimationController" and cached.
                GameObject ins = GameObject.Find("winAnimationController");
                mIns = ins.GetComponent<SlotResultAnimationController>();
            }
            return mIns;
        }
    }

    /// <summary>
    /// Ascending thresholds paired by index with names. Both arrays hold 26 entries and must stay
    /// the same length.
    /// </summary>
    private float[] oddLvs = new float[] { 
        0.2f, 
        0.3f, 
        0.4f, 
        0.5f, 
        0.6f, 
        0.7f, 
        0.8f, 
        0.9f,
        1.0f,
        1.1f,
        2f,
        3f,
        4f,
        5f,
        6f,
        7f,
        8f,
        9f,
        10f,
        12f,
        14f,
        16f,
        18f,
        20f,
        25f,
        30f
    };

    private string[] names = new string[] {
        "w001",
        "w002",
        "w003",
        "w004",
        "w005",
        "w006",
        "w007",
        "w008",
        "w009",
        "w010",
        "w101",
        "w102",
        "w103",
        "w104",
        "w105",
        "w209",
        "w210",
        "w214",
        "w216",
        "wb17",
        "wb20",
        "wb33",
        "wb54",
        "wb58",
        "wm60",
        "wm62"
    };

    public float oddLevel {
        set {
            string soundName = "ws66";
            // The first threshold above the value wins. For example, 0.45 first falls below 0.5 at
            // index 3 and selects "w004". Values of 30 or more keep "ws66".
            for(int i = 0; i < oddLvs.Length; ++i)
            {
                if(value < oddLvs[i])
                {
                    soundName = names[i];
                    break;
                }
            }
            bgm.clip = clipForName (soundName);
        }
    }

    private Dictionary<string, AudioClip> winBGM = new Dictionary<string, AudioClip>();

    private int[] bgmIndex = new int[] { 0, 1, 1, 2, 2 };
    /// <summary>
    /// Duration per level in seconds. AnimateLevel must stay within 0..4 because it indexes this
    /// array.
    /// </summary>
    private float[] animationTime = new float[] { .5f, 2f, 2f, 30f, 45f };


    void Start () 
    {
    }

    void OnDestroy() {
        // Dropping subscribers here means the destroyed controller keeps no handlers alive.
        AnimationDidFinishEvent = null;
        AnimationLevel3ExitEvent = null;
        AnimationLevel3EnterEvent = null;
    }
    
    private void InitArrayWithName(ref List<string>[] list, string name){
        // Reads the named top-level array from the JSON resource and turns each inner string array
        // into one list.
        TextAsset textAsset = ResourcesEx.Load<TextAsset>("json/赢钱动画文字");
        JSONNode node = JSON.Parse (textAsset.text);
        JSONArray array = node [name].AsArray;
        list = new List<string>[array.Count];
        
        for (int i=0; i<array.Count; ++i) {
            List<string> temp = new List<string>();
            JSONArray tempArray = array [i].AsArray;
            for (int j=0; j< tempArray.Count; ++j) {
                temp.Add((string)tempArray[j]);
            }
            list[i] = temp;
        }
    }

    AudioClip clipForName(string fileName){
        
        if (winBGM.ContainsKey (fileName))
        {
            return winBGM [fileName];
        }
        AudioClip clip = ResourcesEx.Load<AudioClip>("audioclip/EvdeNor/WinMusic/" + fileName);
        // The result is cached even when the load returns null, so a missing clip is not requested
        // again.
        winBGM.Add(fileName, clip);  
        return clip;
        
    }
    
    public void StartAnimation() {
        StartCoroutine(CoroutineStartAnimation());
    }

    private bool didStartStop = false;

    private IEnumerator CoroutineStartAnimation() {
        // Reset so the stop logic can run again for this new animation.
        didStartStop = false;
        if (AnimateLevel > 0) {
            FetchGameobjectForLevel(AnimateLevel);
            ResultBoard.SetRandomImage();
            ResultBoard.gameObject.SetActive(true);
            // Last sibling draws the board above the rest of the canvas.
            ResultBoard.transform.SetAsLastSibling();
        }
        if (MonoSingletion<PlayerData>.Instance.SoundOn ) {
            bgm.DOFade(1f, 0.2f);
            bgm.Play ();
        }

        if (AnimateLevel >= 3) {
            if (AnimationLevel3EnterEvent != null) {
                AnimationLevel3EnterEvent ();
                // Events fire once and are cleared, so callers must subscribe again for each
                // animation.
                AnimationLevel3EnterEvent = null;
            }
            // A collect click ends the animation early, and the timed stop that follows is skipped
            // by the guard.
            ResultBoard.DidClickCollect += QuickStopAnimation;
            JumpMoneyController.Instance.JumperMoneyForText (0, money, ResultBoard.MoneyText, 60, (float)0.02);
        }

        // Level 0 waits 0.5 s, with no board shown.
        yield return new WaitForSeconds (animationTime [AnimateLevel]);
        QuickStopAnimation ();
    }

    public void QuickStopAnimation() {
        if (didStartStop == false) {
            // Cancels the pending wait so a manual stop is not followed by a second timed one.
            StopAllCoroutines ();
            didStartStop = true;


            if (MonoSingletion<PlayerData>.Instance.SoundOn ) {
                bgm.DOFade (0, 1f);
            }

            if (AnimationDidFinishEvent != null) {
                AnimationDidFinishEvent ();
                AnimationDidFinishEvent = null;
            }

            // The exit event only fires for levels that fired the enter event.
            if (AnimateLevel >= 3 && AnimationLevel3ExitEvent != null) {
                AnimationLevel3ExitEvent ();
                AnimationLevel3ExitEvent = null;
            }
            if (ResultBoard != null) {
                if (ResultBoard.gameObject != null) {
                    Destroy(ResultBoard.gameObject);
                }
                ResultBoard = null;
            }
            
        }
    }
    
    public void FetchGameobjectForLevel(int level){

        // Any earlier board is destroyed first, so only one exists at a time.
        if (ResultBoard) {
            Destroy(ResultBoard.gameObject);
            ResultBoard = null;
        }

        GameObject canvas = GameObject.Find ("Canvas");
        GameObject prefab = ResourcesEx.Load(string.Format("prefab/game/L{0}Animation", level));
        GameObject instance = GameObject.Instantiate (prefab);
        ResultBoard = instance.GetComponent<SlotResultBoard> ();

        Transform instaTrans = instance.transform;
        // Without a Canvas the instance stays at the scene root. SetParent with false keeps local
        // values, and the scale is then reset to the prefab's own.
        if(canvas != null) {
            instaTrans.SetParent (canvas.transform, false); 
            instaTrans.localScale = prefab.transform.localScale;
        }  
    }
}
