/*
 * Drives one reel's spin as position tweens on its transform. While spinning it loops linearly
 * toward a target Y without end; once stopped, it snaps to an out position and tweens back to the
 * origin. Callbacks report each completed loop, the end of the loop phase and the end of the
 * return, each with the reel's index. A reel can start again only after its return tween has
 * finished.
 */
using System;
using DG.Tweening;
using EvdeNor.SlotConfig;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace slotgame.toolkit
{
    /// <summary>
    /// Local Y values: originPosition is the rest position, turnTargetPosition is where each spin
    /// loop ends, and outPosition is where the reel is placed before it slides back to the origin.
    /// </summary>
    class TurnPositionConfig
    {
        public float originPosition;
        public float turnTargetPosition;
        public float outPosition;

        public TurnPositionConfig(float originPosition, float turnTargetPosition, float outPosition)
        {
            this.originPosition = originPosition;
            this.turnTargetPosition = turnTargetPosition;
            this.outPosition = outPosition;
        }
    }

    /// <summary>
    /// Durations for one spin loop, for the out phase and for the slide back to the origin.
    /// </summary>
    public class TurnDurationConfig
    {
        public float loopTurn1Duration;
        public float outDuration;
        public float backDuration;

        public TurnDurationConfig(float loopTurn1Duration, float outDuration, float backDuration)
        {
            this.loopTurn1Duration = loopTurn1Duration;
            this.outDuration = outDuration;
            this.backDuration = backDuration;
        }
    }

    class SlotMachineReel
    {
        public Action<int> OnTurn1Complete;

        public Action<int> OnLoopTurnComplete;

        public Action<int> OnOutbackComplete;

        public int index;
        public Transform tf;

        public TurnPositionConfig positionConfig;
        public TurnDurationConfig durationConfig;

        private Tweener loopTurn;
        private Sequence outback;

        public bool IsLoopTurning()
        {
            return loopTurn != null && loopTurn.IsPlaying();
        }

        public bool IsOutBackTurning()
        {
            return outback != null && outback.IsPlaying();
        }

        public void StartTurn()
        {
            // Ignored while the reel is spinning or returning, so repeated calls cannot stack
            // tweens.
            if (loopTurn != null || outback != null)
            {
                return;
            }

            trackCompletedLoops = 0;
            // int.MaxValue loops keep the spin going until EndTurn. OnUpdate fires every frame,
            // and its handler turns that into one callback per finished loop.
            loopTurn = tf.DOLocalMoveY(positionConfig.turnTargetPosition, durationConfig.loopTurn1Duration)
                .SetEase(Ease.Linear)
                .SetLoops(int.MaxValue)
                .OnUpdate(_OnTurn1Complete)
                .OnComplete(_OnLoopTurnComplete);
        }

        public void EndTurn()
        {
            if (loopTurn != null)
            {
                // Kill(true) completes the tween before killing it, which fires OnComplete and so
                // starts the return sequence; killing without completing would leave the reel
                // mid-loop with no return.
                loopTurn.Kill(true); //must cancel;
                loopTurn = null;
            }
        }

        private int trackCompletedLoops;

        private void _OnTurn1Complete()
        {
            // CompletedLoops rises by one each time the tween wraps; comparing it with the last
            // seen value raises OnTurn1Complete once per loop, as when it goes from 2 to 3.
            var loops = loopTurn.CompletedLoops();
            if (trackCompletedLoops != loops)
            {
                OnTurn1Complete(index);
                trackCompletedLoops = loops;
            }
        }

        private void _OnLoopTurnComplete()
        {
            OnLoopTurnComplete(index);
            var p = tf.localPosition;
            // Snapping to outPosition before the return tween means the slide back always starts
            // from the same Y.
            tf.localPosition = new Vector3(p.x, positionConfig.outPosition, p.z);
            outback = DOTween.Sequence()
                .Append(tf.DOLocalMoveY(positionConfig.originPosition, durationConfig.backDuration))
                .SetEase(Ease.Linear)
                .OnComplete(_OnOutbackComplete);
        }

        private void _OnOutbackComplete()
        {
            // Clearing outback here is what lets StartTurn run again.
            outback = null;
            OnOutbackComplete.Invoke(index);
        }
    }
}
