/*
 * Runs one delayed action at a time on a MonoBehaviour's coroutines and can cancel it or run it at
 * once. FlowStepOps holds a single FlowStep that stores the pending action and its coroutine
 * handle. MonoCtx must be set before NextStep, Cancel or ExecNow, since all three use it to start
 * or stop the coroutine. TurnReelDurationConfig builds per-column extra spin durations from
 * SlotAnimationConfig values.
 */
using System.Collections;
using UnityEngine;
using EvdeNor;

namespace slotgame.toolkit
{
    public class FlowStepOps
    {
        private MonoBehaviour monoCtx;
        private FlowStep flowStep = new FlowStep();


        public FlowStepOps()
        {
        }

        public MonoBehaviour MonoCtx
        {
            get { return monoCtx; }
            set { this.monoCtx = value; }
        }

        /// <summary>
        /// skip可以立即跳成下一个结果，也就没有当前过程了
        /// </summary>
        public void NextStep(System.Action action, float delay)
        {
            flowStep.action = action;
            // The handle is stored so Cancel can stop the wait and IsEmpty can tell that a step is
            // pending.
            flowStep.nextStep = monoCtx.StartCoroutine(_NextStep(action, delay));
        }

        public void Cancel()
        {
            flowStep.Cancel(monoCtx);
        }

        /// <summary>
        /// Stops the wait and then runs the stored action straight away, so the action runs once
        /// and not again when the delay ends.
        /// </summary>
        public void ExecNow()
        {
            Cancel();
            flowStep.Next();
        }

        public bool IsEmpty()
        {
            return flowStep.nextStep == null;
        }

        private IEnumerator _NextStep(System.Action action, float delay)
        {
            yield return new WaitForSeconds(delay);
            // The step is cleared before the action runs, so an action that calls NextStep again
            // keeps its new step.
            flowStep.Clear();
            action.Invoke();
        }
    }

    public class FlowStep
    {
        public Coroutine nextStep;
        public System.Action action;

        public void Cancel(MonoBehaviour mono)
        {
            if (null != nextStep)
                mono.StopCoroutine(nextStep);
        }

        public void Next()
        {
            // The action is copied before Clear so it can still run after the fields are reset.
            System.Action action = this.action;
            Clear();
            if (null != action)
                action();
        }

        public void Clear()
        {
            nextStep = null;
            action = null;
        }
    }

    public class TurnReelDurationConfig
    {
        public int additionalCount;
        public float[] additional;
        public float feature_additional;

        /// <summary>
        /// Creates one extra duration per column: normalOneCellDuration times that column's entry
        /// in normal_reel_turn_additional. The first xcount entries are read, and
        /// feature_additional uses feature_turn_additional_count the same way.
        /// </summary>
        public static TurnReelDurationConfig LikeMoneyPersion(int xcount)
        {
            TurnReelDurationConfig config = new TurnReelDurationConfig();
            config.additional = new float[xcount];
            config.feature_additional = SlotAnimationConfig.normalOneCellDuration * SlotAnimationConfig.feature_turn_additional_count;
            for (int i = 0; i < xcount; i++)
            {
                config.additional[i] = SlotAnimationConfig.normalOneCellDuration * SlotAnimationConfig.normal_reel_turn_additional[i];
            }
            return config;
        }
    }
}
