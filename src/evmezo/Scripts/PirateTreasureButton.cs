/*
 * One pickable spot on the treasure map. It starts at zero scale and so is invisible, with its
 * reward face (child 0) also at zero. PopWithAnima grows the spot into view. A click or ShowReward
 * grows the face, and the face's scale serves as the picked flag that PirateTreasure reads.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PirateTreasureButton : MonoBehaviour
{
    [HideInInspector]
    public PirateTreasure pirateTreasure;
    /// <summary>
    /// -1 means not set. PirateTreasure treats a spot as coins only when this is above 0, so
    /// multiplier spots keep -1 here.
    /// </summary>
    [HideInInspector]
    public long coinsReward = -1;
    [HideInInspector]
    public float oddsReward = -1f;

    void Start()
    {
        var button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);

        transform.localScale = new Vector3();
        transform.GetChild(0).localScale = new Vector3();
    }

    public void SetSprite(Sprite sprite)
    {
        transform.GetChild(0).GetComponentInChildren<Image>().sprite = sprite;
    }
    public void PopWithAnima()
    {
        transform.DOScale(new Vector3(1.0f, 1.0f, 0.8f), 1f).SetEase(Ease.OutBack);
    }

    public void SetupReward(long coinsReward)
    {
        this.coinsReward = coinsReward;
        transform.GetChild(0).GetComponentInChildren<Text>().text = coinsReward.ToString("N0");

    }
    public void SetupReward(float oddsReward)
    {
        this.oddsReward = oddsReward;
        transform.GetChild(0).GetComponentInChildren<Text>().text = "X" + oddsReward.ToString();

    }

    /// <summary>
    /// Reveals a spot that was not picked and stops it from being clicked afterwards.
    /// </summary>
    public void ShowReward()
    {
        transform.GetChild(0).DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.3f);
        var button = GetComponent<Button>();
        button.interactable = false;
        button.onClick.RemoveListener(OnClick);
    }

    /// <summary>
    /// True once child 0 has any nonzero x scale, which is also the case for spots revealed by
    /// ShowReward or still growing.
    /// </summary>
    public bool IsSelected
    {
        get
        {
            return transform.GetChild(0).localScale.x != 0;
        }
    }

    /// <summary>
    /// The listener is removed after reporting, so a second click on the same spot is not counted
    /// again.
    /// </summary>
    public void OnClick()
    {
        transform.GetChild(0).DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.3f);
        pirateTreasure.OnTreasureSelect(this);
        var button = GetComponent<Button>();
        button.onClick.RemoveListener(OnClick);
    }
}
