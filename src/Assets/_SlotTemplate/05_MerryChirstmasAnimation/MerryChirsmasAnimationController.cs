/*
 * Plays a two-stage Santa frame animation over the middle tile of a reel line, plays a random
 * greeting voice, and removes the animations when a spin begins. Init looks up three line panels
 * by scene path, adds one voice AudioSource to each, and loads two animation prefabs along with
 * their authored anchored positions. PlaySantaAnimationAt hides tile 1 of the line and plays
 * prefab 0. When prefab 0 completes, it plays prefab 1 without fading, and that completion shows
 * the tile again. The animations are kept in frameAnimations, so stopWildAnimation, which Start
 * hooks to onGameWillSpin, can destroy them and reset tile 1 on every line.
 */
using System;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
//包含着此脚本的prefab, 请设定成邮轮上非激活的, 因为需要用到start的方法, 和GUISlotMachine里的Start方式一样.

public class MerryChirsmasAnimationController : GUIAnimationController<MerryChirsmasAnimationController>
{
    /// <summary>
    /// Parallel to animationsPrefabs; InitAnimationsPrefabs overwrites any inspector values with
    /// each prefab's own anchored position.
    /// </summary>
    public Vector2[] animationPoss;
    public GameObject[] animationsPrefabs;
    /// <summary>
    /// Rebuilt by InitAnimationRect with exactly three entries, where index 0 is line1; the rectIdx
    /// passed to PlaySantaAnimationAt indexes this array.
    /// </summary>
    public RectTransform[] animationRect;
    public AudioSource[] SantaSayMerryChrismasVoices;
    /// <summary>
    /// One-shot callback: DoBonusGameFinishAction runs it and then clears it, so it fires again
    /// only after it is reassigned.
    /// </summary>
    public Action AnimationFinishAction;

    /// <summary>
    /// Animations started by PlaySantaAnimationAt; a first stage removes itself when it completes
    /// and adds the second stage in its place.
    /// </summary>
    private List<ImageSpriteFrameAnimation> frameAnimations = new List<ImageSpriteFrameAnimation>();

    void Start()
    {
        //事件指向必须放到start里, 如果放在Awake, 会闪一下, 因为游戏中的其他可能也subscribe过这个事件, 但他们的优先度会比较高.
        GameEventHandler.Instance.onGameWillSpin += new Action(stopWildAnimation);
    }

    void OnDestroy()
    {
        //记得要在这把instance 还有 animationRoot清空, 不然下次进游戏, GUISlotMachine里的Start, 他的判定会出问题.
        instance = null;
        animationRoot = null;
        GameEventHandler.Instance.onGameWillSpin -= stopWildAnimation;
    }

    /// <summary>
    /// Both steps fill arrays that PlaySantaGreeting and PlaySantaAnimationAt index, so Init has to
    /// run before either of those is called.
    /// </summary>
    public override void Init()
    {
        MerryChirsmasAnimationController.Instance.InitAnimationRect();
        MerryChirsmasAnimationController.Instance.InitAnimationsPrefabs();
    }

    private void stopWildAnimation()
    {
        // With nothing tracked the method returns early, and the tiles are left as they are.
        if (frameAnimations.Count != 0)
        {
            foreach (ImageSpriteFrameAnimation frameAnimation in frameAnimations)
            {
                // DestroyImmediate takes the objects out within this call, before the spin that
                // raised the event goes ahead.
                DestroyImmediate(frameAnimation.gameObject);
            }
            // Which lines played is not recorded, so tile 1 is reset on every line.
            for (int i = 0; i < GUISlotMachine.Instance.AllLines.Length; i++)
            {
                resetTile(GUISlotMachine.Instance.AllLines[i].tiles[1]);
                if (!GUISlotMachine.Instance.AllLines[i].tiles[1].gameObject.activeSelf)
                {
                    GUISlotMachine.Instance.AllLines[i].tiles[1].gameObject.SetActive(true);
                }
            }
            // The list is cleared only after the loop, because removing entries while enumerating
            // it would throw.
            frameAnimations.Clear();

        }
    }

    private void InitAnimationRect()
    {
        animationRect = new RectTransform[3];
        for (int idx = 0; idx < 3; idx++)
        {
            // The scene names are 1-based, so idx 0 finds line1. If the object is missing, Find
            // returns null and the next line throws.
            var targetObject = GameObject.Find("Canvas/slotMachineObject/LineContainerAnimationPanel/line" + (idx + 1));
            animationRect[idx] = targetObject.GetComponent<RectTransform>();
        }

        SantaSayMerryChrismasVoices = new AudioSource[3];
        for (int idx = 0; idx < 3; idx++)
        {
            AudioSource SantaGreetSound = animationRect[idx].gameObject.AddComponent<AudioSource>();
            SantaGreetSound.playOnAwake = false;
            SantaGreetSound.loop = false;
            SantaGreetSound.volume = 0.5f;
            // Clip names are also 1-based (merry_chrismas_1 to _3), matching the line order.
            SantaGreetSound.clip = ResourcesEx.Load<AudioClip>("AudioClip/MerryChrismas/merry_chrismas_" + (idx + 1));
            SantaSayMerryChrismasVoices[idx] = SantaGreetSound;
        }
    }

    private void InitAnimationsPrefabs()
    {
        var prefabsPaths = new string[] { "圣诞老人抖背包", "圣诞老人呼吸" };
        animationsPrefabs = new GameObject[prefabsPaths.Length];
        animationPoss = new Vector2[prefabsPaths.Length];
        for (int idx = 0; idx < prefabsPaths.Length; ++idx)
        {
            animationsPrefabs[idx] = ResourcesEx.Load<GameObject>("fire_cannon/Prefabs/Animations/" + prefabsPaths[idx]);
            RectTransform animationRT = animationsPrefabs[idx].GetComponent<RectTransform>();
            // The prefab's anchored position is saved here so that each spawned copy can be placed
            // at the layout authored in the prefab after it is reparented.
            var newAnchorPos = animationRT.anchoredPosition;
            animationPoss[idx] = newAnchorPos;
        }
    }

    /// <summary>
    /// Creates a copy of prefab animationIdx under line panel rectIdx. fadeOut, the action and the
    /// completion are all set before SetActive(true), and the component is returned so the caller
    /// can track it.
    /// </summary>
    private ImageSpriteFrameAnimation PlayAnimationAt(int animationIdx, int rectIdx, AnimationAction action, Vector2 anchorPosition, System.Action completion, bool fadeOut = true)
    {
        var animation = GameObject.Instantiate(animationsPrefabs[animationIdx]);
        RectTransform animationRT = animation.GetComponent<RectTransform>();
        ImageSpriteFrameAnimation spriteAnimation = animation.GetComponent<ImageSpriteFrameAnimation>();
        spriteAnimation.fadeOut = fadeOut;
        spriteAnimation.addAction(action);
        spriteAnimation.completion += completion;

        animation.transform.SetParent(animationRect[rectIdx].transform);
        animationRT.localScale = Vector3.one;
        // This sets z to -1; the next line then overwrites x and y with the given anchored
        // position.
        animationRT.localPosition = new Vector3(0, 0, -1);
        animationRT.anchoredPosition = anchorPosition;
        animation.SetActive(true);
        return spriteAnimation;
    }

    public void PlaySantaGreeting()
    {
        if (PlayerData.Instance.SoundOn)
        {
            // The integer overload of Random.Range excludes the upper bound, so this yields 0, 1
            // or 2, one index per voice.
            int randomIdx = UnityEngine.Random.Range(0, 3);
            SantaSayMerryChrismasVoices[randomIdx].Play();
        }
    }

    public void PlaySantaAnimationAt(int rectIdx)
    {
        HideTileSymbol(rectIdx, 1);
        // Declared before it is assigned so the completion lambda can capture the variable and
        // remove this exact instance from the list.
        ImageSpriteFrameAnimation first = null;
        first = PlayAnimationAt(0, rectIdx, null, animationPoss[0], () =>
        {
            frameAnimations.Remove(first);
            // The second stage passes fadeOut false, and its completion restores tile 1 that was
            // hidden at the start of the sequence.
            var a = PlayAnimationAt(1, rectIdx, null, animationPoss[1], () =>
            {
                ShowTileSymbol(rectIdx, 1);
            }, false);
            frameAnimations.Add(a);
        });
        frameAnimations.Add(first);
    }

    public void HideTileSymbol(int lineIdx, int idxOfTile)
    {
        // If the tile has extra images, the first one is passed to TransformGift before the tile
        // is restyled.
        SlotTile targetTile = GUISlotMachine.Instance.AllLines[lineIdx].tiles[idxOfTile];
        if (targetTile.otherImages.Count != 0)
        {
            presentCollectView.Instance.TransformGift(targetTile.otherImages[0].gameObject);
        }
        var unityCanvas = targetTile.additionImage.GetComponent<Canvas>();

        if (unityCanvas == null)
        {
            // The Canvas is added only once, and later calls reuse it. With overrideSorting set,
            // additionImage draws at its own sorting order instead of its parent canvas's order.
            unityCanvas = targetTile.additionImage.gameObject.AddComponent<Canvas>();
        }
        targetTile.additionImage.material = null;
        unityCanvas.overrideSorting = true;
        unityCanvas.sortingOrder = -7;
        targetTile.baseImage.enabled = false;
    }

    public void ShowTileSymbol(int lineIdx, int idxOfTile)
    {
        SlotTile targetTile = GUISlotMachine.Instance.AllLines[lineIdx].tiles[idxOfTile];
        // This depends on HideTileSymbol having added the Canvas earlier; without it GetComponent
        // returns null and the next line throws. The material cleared by HideTileSymbol is not
        // restored here.
        Canvas unityCanvas = targetTile.additionImage.GetComponent<Canvas>();
        unityCanvas.overrideSorting = false;
        targetTile.baseImage.enabled = true;
    }

    public void resetTile(SlotTile tile)
    {
        // This is the version of ShowTileSymbol that checks for null, so stopWildAnimation can
        // call it on tiles that were never hidden.
        Canvas unityCanvas = tile.additionImage.GetComponent<Canvas>();
        if (unityCanvas != null)
        {
            unityCanvas.overrideSorting = false;
        }
        tile.baseImage.enabled = true;
    }

    public void BonusGame()
    {
        string bonusGameviewPath = "fire_cannon/Prefabs/Chirstmas/BonusGame";
        GUIView.Display("Canvas", bonusGameviewPath, 0.3f, false, Ease.Unset, false, true);
    }

    public void DoBonusGameFinishAction()
    {
        if (AnimationFinishAction != null)
        {
            AnimationFinishAction();
            AnimationFinishAction = null;
        }
    }
}
