/*
 * Picks and lazily creates the bonus display component for a scene. One named scene gets the
 * subclass singleton, and every other scene gets this base class, whose bonus hooks do nothing.
 * Both singletons live as components on the GameObject named Canvas.
 */
using UnityEngine;

public class BonusFSMManager : MonoBehaviour
{
    private static BonusFSMManager mIns = null;
    private static readonly object locker = new object();

    public float enterBonusDelayInterval;

    public static BonusFSMManager bonusManagerForScene(string sceneName)
    {
        if (sceneName.Equals("TripleDoubleHeart"))
        {
            return TripleDoubleHeartBonusFSMManager.Instance;
        }
        else
        {
            return BonusFSMManager.Instance;
        }
    }

    public static BonusFSMManager Instance
    {
        get
        {
            if (mIns == null)
            {
                lock (locker)
                {
                    GameObject obj = GameObject.Find("Canvas");
                    // Created by AddComponent, this base instance keeps enterBonusDelayInterval at
                    // 0 unless something else sets it.
                    mIns = obj.AddComponent<BonusFSMManager>();
                }
            }
            return mIns;
        }
    }

    /// <summary>
    /// Clearing the static lets the next Instance access add a fresh component after this one is
    /// destroyed.
    /// </summary>
    void OnDestroy()
    {
        mIns = null;
    }

    public virtual void StartBonus()
    {
    }

    public virtual void ExitBonus()
    {
    }

    public virtual void LoadBonusEvent()
    {
    }
}
