using System.Collections;
using EvdeNor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The spin button of the slot HUD: a click spins (or stops the reels), holding it down for half a second toggles
/// auto spin; its texts follow the spin state and mode.
/// </summary>
[RequireComponent(typeof(Button))]
public class SpinButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public System.Action onClickListener;
    public System.Action onLongPressListener;

    public Text title;
    public Text subTitle;

    private bool didTriggerLongPress;
    private Coroutine pressing;
    private WaitForSeconds longPressTime = new WaitForSeconds(0.5f);

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        if (didTriggerLongPress)
        {
            // the click that ends a long press
            didTriggerLongPress = false;
            return;
        }
        if (onClickListener != null)
        {
            onClickListener();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        didTriggerLongPress = false;
        pressing = StartCoroutine(Pressing());
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (pressing != null)
        {
            StopCoroutine(pressing);
            pressing = null;
        }
    }

    IEnumerator Pressing()
    {
        yield return longPressTime;
        pressing = null;
        didTriggerLongPress = true;
        if (onLongPressListener != null)
        {
            onLongPressListener();
        }
    }

    public void UpdateState(SpinState state, SpinMode mode, bool nextFreeSpinTurn)
    {
        if (state == SpinState.Spinning)
        {
            title.text = "STOP";
        }
        else if (nextFreeSpinTurn)
        {
            title.text = "FREE SPIN";
        }
        else
        {
            title.text = "SPIN";
        }
        subTitle.text = mode == SpinMode.Auto ? "HOLD TO CANCEL" : "HOLD FOR AUTO";
    }
}
