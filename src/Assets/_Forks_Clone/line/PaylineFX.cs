/*
 * Base component for payline effects. It declares the show and clear operations as virtual methods
 * that do nothing here, and holds the callbacks, the exclusion hook and the step runner that
 * subclasses share. Subclasses override the show methods and raise the callbacks through the
 * protected Notify helpers, which skip any callback that is not set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Profiling;

namespace slotgame.toolkit.line
{
    public class PaylineFX : EasyMonoBehaviour
    {
        /// <summary>
        /// A shared zero-length point array; ZeroRotation equals Quaternion.identity.
        /// </summary>
        public static readonly Vector3[] empty_line = new Vector3[0];
        public static readonly Quaternion ZeroRotation = Quaternion.Euler(Vector3.zero);

        public int xcount;
        public int ycount;


        public Action<WildPaylineFeature> onShowLine;
        public Action onHideLine;

        public Action onClear;
        public Action onShowingALineComplete;

        public PaylineFXExclude paylineFXExclude;

        /// <summary>
        /// Gets this component as its context in Start, so a subclass that overrides Start needs to
        /// call base.Start.
        /// </summary>
        protected FlowStepOps stepOps = new FlowStepOps();

        public virtual bool ShowingAPayline()
        {
            // The base never reports a payline as showing.
            return false;
        }

        public virtual void SetOnShowingALineComplete(Action onShowingALineComplete)
        {
            this.onShowingALineComplete = onShowingALineComplete;
        }

        // Start is called before the first frame update
        protected virtual void Start()
        {
            stepOps.MonoCtx = this;
        }

        protected void NotifyOnClear()
        {
            if (onClear != null)
            {
                onClear();
            }
        }

        protected void NotifyShowLine(WildPaylineFeature feature)
        {
            if (onShowLine != null)
            {
                onShowLine(feature);
            }
        }

        protected void NotifyShowALineComplete()
        {
            if (onShowingALineComplete != null)
            {
                onShowingALineComplete();
            }

            // Cleared after firing, so the callback runs at most once per registration and must be
            // set again for the next line.
            onShowingALineComplete = null;
        }

        protected void NotifyHideLine()
        {
            if (onHideLine != null)
            {
                onHideLine();
            }
        }

        protected bool ExcludeSymbol(int x, int y)
        {
            // With no exclusion component set, no cell is excluded.
            return paylineFXExclude != null && paylineFXExclude.Exclude(x, y);
        }

        public virtual void ShowAll(List<WildPaylineFeature> features)
        {
        }

        public virtual void ShowAll(List<WildPaylineFeature> features, float interval)
        {
        }

        public virtual void ShowOrdered(List<WildPaylineFeature> features, float interval)
        {
        }

        public virtual void Clear()
        {
        }

        public virtual void ShowPayline(WildPaylineFeature feature)
        {
        }
    }
}
