/*
 * Drives the glow overlays drawn over each reel line and the single large halo by fading Image
 * alpha with DOTween sequences. Start loads the sprite sets and optional materials from scene
 * values, then subscribes to the anticipation and spin events, and OnDestroy removes those
 * handlers. Win pulses and big-halo pulses go into SequenceList, and all of them are killed when a
 * spin starts. Anticipation pulses are kept per line in animationSequence, so each one starts only
 * once and can be stopped on its own. haloSpriteLists is indexed as [mode][line], so each mode's
 * sprite array must hold at least as many entries as there are halo images.
 */
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;


public class LineHaloMask : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so Instance is null before any LineHaloMask has awakened and otherwise points
    /// to the last one that did.
    /// </summary>
    private static LineHaloMask mIns = null;
    public Image bigImage;
    public Image[] lineHalo;
    public AudioSource[] lineAudio;

    /// <summary>
    /// Holds the sequences that StopAllSeqences kills together when a spin is about to start.
    /// </summary>
    public List<Sequence> SequenceList = new List<Sequence>();

    public List<Sprite[]> haloSpriteLists = new List<Sprite[]>();
    /// <summary>
    /// Anticipation pulses keyed by line index; a key being present means that line's pulse is
    /// running.
    /// </summary>
    public Dictionary<int, Sequence> animationSequence = new Dictionary<int, Sequence>();
    /// <summary>
    /// Lowest alpha of the big-halo pulse; setupHaloSprite replaces it with the scene value.
    /// </summary>
    public float bigHaloAnimateForm = 0.85f;

    public static LineHaloMask Instance {
        get { return mIns; }
    }

    void Awake()
    {
        mIns = this;
    }

    void setupHaloSprite()
    {
        // haloSpriteLists is filled in this order, so a list's position is the halo mode that
        // AnimateHalo and PlayExpectBonusAnimationForLine later use.
        var numbers = int.Parse(SlotSceneInfo.getSceneValueForKey("numbersOfHalo"));
        for (int i = 0; i < numbers; i++)
        {
            var path = SlotSceneInfo.getSceneValueForKey("haloPath" + i);
            Sprite[] mode = ResourcesEx.LoadAll<Sprite>(path + "halo_" + i);
            haloSpriteLists.Add(mode);
        }
        bigHaloAnimateForm = float.Parse(SlotSceneInfo.getSceneValueForKey("BigHaloAnimateFormAlpha"));
        if (bigImage != null)
        {
            // The big halo uses sprite 3 of mode 0 unless an independent sprite is configured;
            // with fewer than four sprites the reference is cleared, so the material step below is
            // skipped.
            if (haloSpriteLists[0].Length >= 4)
            {
                if (int.Parse(SlotSceneInfo.getSceneValueForKey("haveIndependentBigHalo")) == 1)
                {
                    bigImage.sprite = ResourcesEx.Load<Sprite>(SlotSceneInfo.getSceneValueForKey("IndependentBigHaloPath"));
                }
                else
                {
                    bigImage.sprite = haloSpriteLists[0][3];
                }
            }
            else
                bigImage = null;
            if (bigImage != null && int.Parse(SlotSceneInfo.getSceneValueForKey("needSetBigHaloMaterial")) == 1)
            {
                var along = SlotSceneInfo.getSceneValueForKey("BigHaloMaterial");
                bigImage.material = ResourcesEx.Load<Material>(along);
            }
        }
        if (int.Parse(SlotSceneInfo.getSceneValueForKey("needSetMaterial")) == 1)
        {
            var material = SlotSceneInfo.getSceneValueForKey("LineHaloMaterial");
            for (int i = 0; i < lineHalo.Length; i++)
            {
                // Each halo gets its own material, loaded from the configured prefix followed by
                // the halo's index.
                lineHalo[i].material = ResourcesEx.Load<Material>(material + i);
            }

        }
    }
    // Use this for initialization
    void Start() {
        setupHaloSprite();
        // Subscribing after setupHaloSprite means the sprites are already loaded when the first
        // anticipation event arrives.
        GameEventHandler.Instance.onLineTurnOnAnticipation += PlayExpectBonusAnimationForLine;
        GameEventHandler.Instance.onLineTurnOffAnticipation += StopExpectBonusAnimationForLine;
        GameEventHandler.Instance.onGameWillSpin += StopAllSeqences;
    }

    void OnDestroy() {
        GameEventHandler.Instance.onLineTurnOnAnticipation -= PlayExpectBonusAnimationForLine;
        GameEventHandler.Instance.onLineTurnOffAnticipation -= StopExpectBonusAnimationForLine;
        GameEventHandler.Instance.onGameWillSpin -= StopAllSeqences;
    }

    void StopAllSeqences() {
        foreach (var seq in SequenceList) {
            // Kill(false) does not jump the tween to its end, but it does fire each sequence's
            // OnKill, which starts the 0.2 s fade to zero.
            seq.Kill(false);
        }
        SequenceList.Clear();
    }

    public void AnimateBigImage() {
        var sequence = DOTween.Sequence();
        sequence.Append(bigImage.DOFade(1.0f, 0.2f));
        // Fades up to full, then yoyos between full and bigHaloAnimateForm every 0.2 s; 102400
        // loops last 102400 × 0.2 s unless StopAllSeqences kills the sequence first.
        sequence.Append(bigImage.DOFade(bigHaloAnimateForm, 0.2f).SetLoops(102400, LoopType.Yoyo)).OnKill(() =>
        {
            bigImage.DOFade(0.0f, 0.2f);
        });
        SequenceList.Add(sequence);
    }


    /// <summary>
    /// Animates the halo.
    /// </summary>
    /// <param name="lineIdx">Line index.</param>
    /// <param name="haloMode">Halo mode 0: win line, 1: withScatterCount </param>
    /// <param name="loops">Loops.</param>
    public void AnimateHalo(int lineIdx, int haloMode,int loops= 5) {

        // Sets the line's sprite for the chosen mode, fades to 0.76, then pulses between 0.76 and
        // 0.5 until it is killed or its 10240 loops run out; OnKill then fades the halo out.
        var sequence = DOTween.Sequence();
        lineHalo[lineIdx].sprite = haloSpriteLists[haloMode][lineIdx];
        sequence.Append(lineHalo[lineIdx].DOFade(0.76f, 0.2f));
        sequence.Append(lineHalo[lineIdx].DOFade(0.5f, 0.2f).SetLoops(10240, LoopType.Yoyo)).OnKill(() =>
        {
            lineHalo[lineIdx].DOFade(0.0f, 0.2f);

        });
        SequenceList.Add(sequence);
    }

    public void AnimateHaloForLoop(int lineIdx, int mode,int loops = 1) {

        // A pulse of fixed length: fade in, loops yoyo steps between 0.76 and 0.5, then fade out,
        // so loops = 1 takes 0.6 s in all. It is not added to SequenceList, so a spin start does
        // not stop it.
        var sequence = DOTween.Sequence();
        lineHalo[lineIdx].sprite = haloSpriteLists[mode][lineIdx];
        sequence.Append(lineHalo[lineIdx].DOFade(0.76f, 0.2f));
        sequence.Append(lineHalo[lineIdx].DOFade(0.5f, 0.2f).SetLoops(loops, LoopType.Yoyo));
        sequence.Append(lineHalo[lineIdx].DOFade(0.0f, 0.2f));
    }

    /// <summary>
    /// Plaies the expect bonus animation for line.
    /// </summary>
    /// <param name="lineIdx">Line index.</param>
    public void PlayExpectBonusAnimationForLine(int lineIdx) {
        // A repeated turn-on for a line that is already pulsing is ignored, so the sequence and
        // the audio start only once.
        if (animationSequence.ContainsKey(lineIdx)) {
            return;
        }
        // Uses the second sprite set when one exists, otherwise set 0.
        lineHalo[lineIdx].sprite = haloSpriteLists[haloSpriteLists.Count > 1 ? 1 : 0][lineIdx];
        var sequence = DOTween.Sequence();
        if(MonoSingletion<PlayerData>.Instance.SoundOn)
        {
            // Audio starts only when sound is on; DOFade on an AudioSource tweens its volume, here
            // to 0.5 over 0.5 s.
            lineAudio[lineIdx].DOFade(0.5f, 0.5f);
            lineAudio[lineIdx].Play();
        }
        sequence.Append(lineHalo[lineIdx].DOFade(0.76f, 0.2f));
        // This sequence has no OnKill, so StopExpectBonusAnimationForLine clears the alpha itself.
        sequence.Append(lineHalo[lineIdx].DOFade(0.5f, 0.2f).SetLoops(1024, LoopType.Yoyo));
        animationSequence.Add(lineIdx, sequence);
    }

    /// <summary>
    /// Stops the expect bonus animation for line.
    /// </summary>
    /// <param name="lineIdx">Line index.</param>
    public void StopExpectBonusAnimationForLine(int lineIdx) {
        if (animationSequence.ContainsKey(lineIdx)) {
            // Killing and removing the entry lets a later turn-on event start the pulse again.
            animationSequence[lineIdx].Kill(false);
            animationSequence.Remove(lineIdx);
            // The audio fade-out and Stop run only if sound is on at the moment of stopping.
            if(MonoSingletion<PlayerData>.Instance.SoundOn)
                lineAudio[lineIdx].DOFade(0, 0.5f).OnComplete(()=>{
                    lineAudio[lineIdx].Stop();
                });

            // Color is a struct, so the alpha is changed on a copy and assigned back, which hides
            // the halo at once instead of fading it.
            var clr = lineHalo[lineIdx].color;
            clr.a = 0;
            lineHalo[lineIdx].color = clr;
        }
    }
}
