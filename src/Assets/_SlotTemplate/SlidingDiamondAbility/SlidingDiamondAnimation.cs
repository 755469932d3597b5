/*
 * Nudges a reel line by one symbol with short tweens and a random nudge sound, and counts finished
 * lines so a one-shot callback can fire. RollingOneSymbolUp bounces the strip 30 units above
 * rollingStartY and back without changing any symbols. RollingOneSymbolDown overshoots 30 below
 * rollingEndingY and comes back, then moves every symbol down one tile and snaps the strip to its
 * start. Callers raise SpinProcess as their lines finish.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class SlidingDiamondAnimation : GUIAnimationController<SlidingDiamondAnimation>
{
    private int TargetSpinLineNumber = 3;
    public Action FinishAction;
    private int _spinProcess;
    /// <summary>
    /// When the count reaches TargetSpinLineNumber (3), it resets to 0 and runs FinishAction once.
    /// For example, setting it to 1, 2 and then 3 fires the action on the third set.
    /// </summary>
    public int SpinProcess
    {
        get { return _spinProcess; }
        set
        {
            _spinProcess = value;
            if (value == TargetSpinLineNumber)
            {
                _spinProcess = 0;
                if (FinishAction != null)
                {
                    FinishAction();
                    FinishAction = null;
                }
            }
        }
    }


    public AudioSource lineAudio;
    public AudioClip[] nudgingClips;

    public override void Init()
    {
        SlidingDiamondAnimation.Instance.InitLineAudio();
    }

    void OnDestroy()
    {
        // The shared instance and root are cleared so a later scene sets them up again.
        instance = null;
        animationRoot = null;
    }

    private void InitLineAudio()
    {
        lineAudio = gameObject.AddComponent<AudioSource>();
        lineAudio.playOnAwake = false;
        lineAudio.loop = false;
        lineAudio.volume = 0.3f;

        // Loads three clips, named nudging_01 to nudging_03.
        nudgingClips = new AudioClip[3];
        for (int i = 0; i < 3; i++)
        {
            nudgingClips[i] = ResourcesEx.Load<AudioClip>("audioclip/NEW/nudging_0"+ (i+1));
        }
    }

    public void PlayNudgingAtLine(int lineIdx)
    {
        if(PlayerData.Instance.SoundOn)
        {
            // Picks one of the three clips at random on the single shared source, so a new call
            // cuts off a clip that is still playing.
            lineAudio.clip = nudgingClips[UnityEngine.Random.Range(0, 3)];
            lineAudio.Play();
        }
    }

    public void RollingOneSymbolUp(int lineIdx, Action completion)
    {
        SlotLine line = GUISlotMachine.Instance.AllLines[lineIdx];
        PlayNudgingAtLine(lineIdx);
        // The tween goes up for 0.25 s with an ease-out, then back for 0.15 s, and completion runs
        // after about 0.4 s.
        line.tileRollRect.DOAnchorPosY(line.rollingStartY + 30, 0.25f)
            .SetEase(Ease.OutSine)
            .OnComplete(() =>
        {
            line.tileRollRect.DOAnchorPosY(line.rollingStartY, 0.15f)
                .SetEase(Ease.Linear)
                .OnComplete(() =>
            {
                completion();
            });
        });
    }
    public void RollingOneSymbolDown(int lineIdx, Action completion)
    {
        SlotLine line = GUISlotMachine.Instance.AllLines[lineIdx];
        PlayNudgingAtLine(lineIdx);
        line.tileRollRect.DOAnchorPosY(line.rollingEndingY - 30, 0.25f)
            .SetEase(Ease.OutSine).OnComplete(() =>
        {

            line.tileRollRect.DOAnchorPosY(line.rollingEndingY, 0.15f)
                .SetEase(Ease.Linear).OnComplete(() =>
            {
                // The loop runs from the last tile down to tile 1, so each source tile is read
                // before it is overwritten. Tile 0 keeps its own symbol.
                for (int i = line.tiles.Length - 1; i > 0; i--)
                {
                    line.tiles[i].SetImageForSymbolID(line.tiles[i - 1].currentSymbolID);
                }
                // The strip snaps back to rollingStartY after the images have been moved.
                line.tileRollRect.anchoredPosition = new Vector2(0, line.rollingStartY);
                completion();
            });
        });
    }
}
