/*
 * Pulses a button material's _Brightness while the game is in the "Normal" state. Start applies
 * the enabled look and listens for state entry. Only the spin button also listens for state exit,
 * which stops the pulse and sets brightness to 1.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(MaterialPropertyAnimation))]
public class BottomBtnShineController : MonoBehaviour
{
    private MaterialPropertyAnimation _mpa;
    public MaterialPropertyAnimation materialAnimation
    {
        // The component is fetched lazily, and RequireComponent makes sure it exists on this
        // object.
        get { if (_mpa == null) { _mpa = GetComponent<MaterialPropertyAnimation>(); } return _mpa; }
    }

    public Material BtnMaterial;
    public bool isMaterialForSpinBtn;

    void Start()
    {
        PrepareButtonUIForEnterState("Normal");
        GameEventHandler.Instance.onEnterState += PrepareButtonUIForEnterState;
        if (isMaterialForSpinBtn)
        {
            GameEventHandler.Instance.onExitState += PrepareButtonUIForExitState;
        }
    }
    void OnDestroy()
    {
        GameEventHandler.Instance.onEnterState -= PrepareButtonUIForEnterState;
        if (isMaterialForSpinBtn)
        {
            GameEventHandler.Instance.onExitState -= PrepareButtonUIForExitState;
        }
    }

    private void PrepareButtonUIForEnterState(string state)
    {
        if (string.Equals(state, "Normal"))
        {
            OnBtnEnable();
        }
    }

    private void PrepareButtonUIForExitState(string state)
    {
        if (string.Equals(state, "Normal"))
        {
            OnBtnDisable();
        }
    }

    private void OnBtnDisable()
    {
        // CancelInvoke stops any Invoke calls scheduled on the animation component before
        // brightness is pinned at 1.
        materialAnimation.CancelInvoke();
        BtnMaterial.SetFloat("_Brightness", 1);
    }

    private void OnBtnEnable()
    {
        materialAnimation.CancelInvoke();
        // The spin button and the other buttons pass different values to the same animation call.
        if(isMaterialForSpinBtn)
        {
            materialAnimation.AnimationFloatPropertyWithInterval(BtnMaterial, "_Brightness", 2.5f, 0.9f, 1, 10, 2, ()=> { });
        }
        else
        {
            materialAnimation.AnimationFloatPropertyWithInterval(BtnMaterial, "_Brightness", 1.5f, 0.7f, 1, 5, 4, ()=> { });
        }
    }
}
