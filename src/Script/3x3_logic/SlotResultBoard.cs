/*
 * Shows a spin-result board with a money text and a randomly chosen congratulation image. When
 * Collect is clicked it plays a sound and fires a one-shot callback.
 */
using System;
using UnityEngine;

using UnityEngine.UI;

public class SlotResultBoard : MonoBehaviour
{
    public Text MoneyText;
    public bool HaveMoneyText;
    public Image CongratulationImage;
    public bool animationOn = false;
    public Sprite[] Images;
    public Action DidClickCollect;
    public void SetRandomImage()
    {
        // Random.Range with int bounds excludes the maximum, so any index from 0 to Images.Length
        // - 1 can be picked.
        CongratulationImage.sprite = Images[UnityEngine.Random.Range(0, Images.Length)];      
        
    }
    public void click()
    {
        SoundManager.Instance.PlayAudioEffect("button/other_collect"); 
        // The callback is cleared after it runs, so repeated clicks fire it at most once until it
        // is set again.
        if (DidClickCollect != null) { DidClickCollect();DidClickCollect = null; }
    }
    
}
