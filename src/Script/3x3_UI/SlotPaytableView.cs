/*
 * Pages through a scene's paytable images with left and right buttons and closes the view back to
 * the game. Start reads the scene's texture settings into PaytableTextureInfo, skins the buttons,
 * loads one sprite per page and shows page 0. The currentIdx setter is the single place where the
 * displayed sprite changes, and left and right keep the index within the loaded pages.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SlotPaytableView : MonoBehaviour
{
    public static PaytableTextureInfo textureInfo;
    public Image mainPaytable;
    public Sprite[] paytableSprites;
    int _curIdx=0;
    public Button[] allbuttons;

    /// <summary>
    /// The setter does no bounds check; left and right keep it within range.
    /// </summary>
    public int currentIdx
    {
        get { return _curIdx; }
        set
        {
            _curIdx = value;
            mainPaytable.sprite = paytableSprites[value];
        }
    }
    
	// Use this for initialization
	void Start () {
        textureInfo = PaytableTextureInfo.paytableInfoForScene();
        LayoutButtons();
        InitPaytableSprites();
        currentIdx = 0;
	}

    void LayoutButtons()
    {
        // Button i uses sprite i as its normal sprite and sprite i+3 as its pressed sprite. Three
        // buttons therefore use sprites 0-2 and 3-5, so the texture needs at least
        // allbuttons.Length + 3 slices.
        var buttons = ResourcesEx.LoadAll<Sprite>(textureInfo.buttonTexture);
        for (int i = 0; i < allbuttons.Length; i++)
        {
            allbuttons[i].transition = Selectable.Transition.SpriteSwap;
            allbuttons[i].image.sprite = buttons[i];
            var state = allbuttons[i].spriteState;
            state.pressedSprite = buttons[i+3];
            allbuttons[i].spriteState = state;
        }
    }

    void InitPaytableSprites()
    {
        paytableSprites = new Sprite[textureInfo.numbersOfMainPaytable];
        for (int i = 0; i < textureInfo.numbersOfMainPaytable; i++)
        {
            
            // Page i is read from folder "0" + (i+1): page 0 loads ".../01" and page 9 loads
            // ".../010". Only the first sprite in each is used.
            paytableSprites[i] = ResourcesEx.LoadAll<Sprite>(textureInfo.PaytableTexturePath + "/0" + (i + 1).ToString())[0];
        }
    }

    public void left()
    {
        // The scroll sound plays even when already at the first or last page.
        SoundManager.Instance.PlayAudioEffect("paytable_scroll");
        if (currentIdx > 0)
        {
            currentIdx--;
        }
        
    }
    public void right()
    {
        SoundManager.Instance.PlayAudioEffect("paytable_scroll");
        if (currentIdx < paytableSprites.Length - 1)
        {
            currentIdx++;    
        }
    }

    public void backToGame()
    {
        SoundManager.Instance.PlayAudioEffect("paytable_close");
        // Hides the paytable's RectTransform over 0.2 seconds.
        GUIView.HideExistedView(gameObject.GetComponent<RectTransform>(), 0.2f, true, true);
    }
}

public class PaytableTextureInfo
{
    public string PaytableTexturePath;
    public int numbersOfMainPaytable;
    public string buttonTexture;

    public static PaytableTextureInfo paytableInfoForScene()
    {
        var result = new PaytableTextureInfo();
        result.PaytableTexturePath = SlotSceneInfo.getSceneValueForKey("PaytableTexturePath");
        // Int32.Parse throws if the scene value is missing or not a number.
        result.numbersOfMainPaytable = Int32.Parse(SlotSceneInfo.getSceneValueForKey("numbersOfMainPaytable"));
        result.buttonTexture = SlotSceneInfo.getSceneValueForKey("buttonTexture");
        return result;
    }
}
