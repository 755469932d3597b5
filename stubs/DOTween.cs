// Stand-in replacement for DOTween (namespace DG.Tweening), written for this project: only the part of DOTween's API
// that the game's scripts call. Tweens really interpolate, on the stand-in engine's frame clock: every live tween is
// advanced once a frame from UnityEngine.PlayerLoop.afterUpdate, by Time.deltaTime (Time.unscaledDeltaTime after
// SetUpdate(true)). A tween starts playing when it is created and first advances in the next frame; it captures its
// start value when it starts (after its delay). Sequences play their children on their own timeline.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    // Numbered as in DOTween, so serialized values keep their meaning.
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }

    /// <summary>
    /// Only Restart and Yoyo exist in this stub; DOTween also has an Incremental loop type.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// Only Fast and FastBeyond360 exist in this stub; DOTween also has WorldAxisAdd and
    /// LocalAxisAdd.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }

    /// <summary>
    /// Only Linear exists in this stub, so every path is made of straight segments; DOTween also
    /// has curved path types such as CatmullRom.
    /// </summary>
    public enum PathType { Linear }

    public enum PathMode { Full3D }

    public struct Color2
    {
        public Color ca;
        public Color cb;

        public Color2(Color ca, Color cb)
        {
            this.ca = ca;
            this.cb = cb;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() { return new Sequence(); }
    }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal bool hasTarget;
        internal Sequence parent;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal AnimationCurve curve;
        internal float delay;
        internal float delayElapsed;
        internal bool unscaled;
        internal bool active = true;
        internal bool started;
        internal bool finished;
        internal float time;
        internal int loop;
        internal int completedLoops;
        internal float sequenceStart;
        internal readonly int createdFrame = Time.frameCount;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;
        internal TweenCallback onKill;

        internal Tween() { TweenManager.Add(this); }

        // The whole timeline, loops included (infinite with infinite loops); a zero duration ignores loops.
        internal float FullDuration
        {
            get { return duration <= 0 ? 0 : loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        // Kill(true) first sends the tween to its end (not possible with infinite loops), which runs OnComplete.
        internal void DoKill(bool complete)
        {
            if (!active) return;
            if (complete && !float.IsInfinity(FullDuration))
            {
                Goto(FullDuration, false);
                if (!active) return;
            }
            Deactivate();
            Call(onKill);
        }

        internal void DoComplete()
        {
            if (!active || float.IsInfinity(FullDuration)) return;
            Goto(FullDuration, false);
            if (active && parent == null) DoKill(false);
        }

        internal abstract void Startup();
        internal abstract void MoveTo(int l, float p, bool silent);

        internal virtual void Deactivate() { active = false; }

        internal bool TargetLost() { return hasTarget && target == null; }

        // Killed without any callback: the whole tree this tween belongs to.
        internal void Drop()
        {
            Tween root = this;
            while (root.parent != null) root = root.parent;
            root.Deactivate();
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // The eased fraction at position p of loop l; yoyo loops run backwards.
        internal float Fraction(int l, float p)
        {
            if (duration <= 0) return 1;
            float x = p / duration;
            if (loopType == LoopType.Yoyo && l % 2 == 1) x = 1 - x;
            if (curve == null) return Easing.Evaluate(ease, x);
            float last = curve.length > 0 ? curve.keys[curve.length - 1].time : 1;
            return curve.Evaluate(x * last);
        }

        // Brings the tween to time t of its timeline (delay excluded), applying values and running callbacks.
        internal void Goto(float t, bool silent)
        {
            float full = FullDuration;
            if (t > full - 1e-5f) t = full;
            if (t < 0) t = 0;
            if (started && t == time) return;
            if (!started)
            {
                started = true;
                Startup();
                if (!active) return;
            }
            int l;
            float p;
            if (t >= full)
            {
                l = Math.Max(loops, 1) - 1;
                p = duration;
            }
            else
            {
                l = (int)(t / duration);
                p = t - l * duration;
            }
            MoveTo(l, p, silent);
            if (!active) return;
            time = t;
            loop = l;
            bool wasFinished = finished;
            finished = t >= full;
            completedLoops = finished ? Math.Max(loops, 1) : l;
            if (silent) return;
            Call(onUpdate);
            if (finished && !wasFinished && active) Call(onComplete);
        }

        // One frame of a top-level tween.
        internal void Advance(float dt)
        {
            if (TargetLost())
            {
                Drop();
                return;
            }
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
            }
            Goto(time + dt, false);
            if (active && finished) DoKill(false);
        }
    }

    public class Tweener : Tween
    {
        readonly Func<bool, Action<float>> setup;
        Action<float> apply;
        internal bool from;

        // setup runs when the tween starts: it reads the start value and returns what applies an eased fraction.
        internal Tweener(UnityEngine.Object target, float duration, Func<bool, Action<float>> setup)
        {
            this.target = target;
            hasTarget = true;
            this.duration = duration;
            this.setup = setup;
        }

        internal override void Startup()
        {
            if (TargetLost()) Drop();
            else apply = setup(from);
        }

        internal override void MoveTo(int l, float p, bool silent)
        {
            if (TargetLost()) Drop();
            else apply(Fraction(l, p));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> children = new List<Tween>();
        float shown;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t)
        {
            if (t == null || t == this || t.parent != null || !t.active) return this;
            t.parent = this;
            if (t.loops < 0) t.loops = 1;
            t.sequenceStart = duration + t.delay;
            duration = t.sequenceStart + t.FullDuration;
            children.Add(t);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence PrependInterval(float interval)
        {
            foreach (Tween t in children) t.sequenceStart += interval;
            duration += interval;
            return this;
        }

        internal override void Startup() { }

        internal override void Deactivate()
        {
            active = false;
            foreach (Tween t in children) t.Deactivate();
        }

        float Position(int l, float p) { return Mathf.Clamp(duration * Fraction(l, p), 0, duration); }

        internal override void MoveTo(int l, float p, bool silent)
        {
            int step = Math.Sign(l - loop);
            if (Math.Abs(l - loop) > 2)
            {
                loop = l - step;
                Jump(Position(loop, step > 0 ? duration : 0) > duration / 2);
            }
            while (loop != l && active)
            {
                Sweep(Position(loop, step > 0 ? duration : 0), silent);
                loop += step;
                if (loopType == LoopType.Restart && active) Jump(step < 0);
            }
            if (active) Sweep(Position(l, p), silent);
        }

        // Moves the children from the position last shown to 'to', in order going forwards, in reverse going back.
        void Sweep(float to, bool silent)
        {
            float from = shown;
            shown = to;
            if (to >= from)
            {
                for (int i = 0, n = children.Count; i < n; i++)
                {
                    Tween c = children[i];
                    if (!c.active || c.sequenceStart > to || c.sequenceStart + c.FullDuration < from) continue;
                    c.Goto(to - c.sequenceStart, silent);
                    if (!active) return;
                }
            }
            else
            {
                for (int i = children.Count - 1; i >= 0; i--)
                {
                    Tween c = children[i];
                    if (!c.active || !c.started || c.sequenceStart > from || c.sequenceStart + c.FullDuration < to) continue;
                    c.Goto(to - c.sequenceStart, silent);
                    if (!active) return;
                }
            }
        }

        // A loop restarts: the children go back to their start silently (or, running backwards, to their end).
        void Jump(bool toEnd)
        {
            if (toEnd)
            {
                for (int i = 0; i < children.Count && active; i++)
                    if (children[i].active) children[i].Goto(children[i].FullDuration, true);
            }
            else
            {
                for (int i = children.Count - 1; i >= 0 && active; i--)
                    if (children[i].active && children[i].started) children[i].Goto(0, true);
            }
            shown = toEnd ? duration : 0;
        }
    }

    // As in DOTween, these answer safely on a null tween.
    public static class TweenExtensions
    {
        public static bool IsPlaying(this Tween t) { return t != null && t.active && !t.finished; }
        public static bool IsComplete(this Tween t) { return t != null && t.finished; }
        public static int CompletedLoops(this Tween t) { return t == null ? 0 : t.completedLoops; }
        public static void Kill(this Tween t, bool complete = false) { if (t != null) t.DoKill(complete); }
        public static void Complete(this Tween t) { if (t != null) t.DoComplete(); }
    }

    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        internal static void Add(Tween t)
        {
            if (!hooked)
            {
                hooked = true;
                PlayerLoop.afterUpdate += Update;
                PlayerLoop.ClearHooks += Clear;
            }
            tweens.Add(t);
        }

        static void Clear()
        {
            foreach (Tween t in tweens) t.Deactivate();
            tweens.Clear();
        }

        static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null || t.createdFrame == Time.frameCount) continue;
                try
                {
                    t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.Drop();
                }
            }
            tweens.RemoveAll(t => !t.active || t.parent != null);
        }

        internal static int KillTarget(UnityEngine.Object target, bool complete)
        {
            int killed = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null || !ReferenceEquals(t.target, target)) continue;
                t.DoKill(complete);
                killed++;
            }
            return killed;
        }
    }

    // The standard (Penner) easing curves, each family built from its "in" shape.
    internal static class Easing
    {
        internal static float Evaluate(Ease ease, float x)
        {
            if (x <= 0) return 0;
            if (x >= 1) return 1;
            if (ease == Ease.Linear) return x;
            int i = (int)ease - (int)Ease.InSine;
            if (i < 0 || ease > Ease.InOutBounce) i = (int)Ease.OutQuad - (int)Ease.InSine;
            int family = i / 3;
            switch (i % 3)
            {
                case 0: return In(family, x);
                case 1: return 1 - In(family, 1 - x);
                default: return x < 0.5f ? In(family, 2 * x) / 2 : 1 - In(family, 2 - 2 * x) / 2;
            }
        }

        static float In(int family, float x)
        {
            switch (family)
            {
                case 0: return 1 - Mathf.Cos(x * Mathf.PI / 2);
                case 1:
                case 2:
                case 3:
                case 4: return Mathf.Pow(x, family + 1);
                case 5: return x <= 0 ? 0 : Mathf.Pow(2, 10 * x - 10);
                case 6: return 1 - Mathf.Sqrt(Mathf.Max(0, 1 - x * x));
                case 7: return x <= 0 ? 0 : x >= 1 ? 1 : -Mathf.Pow(2, 10 * x - 10) * Mathf.Sin((10 * x - 10.75f) * 2 * Mathf.PI / 3);
                case 8: return 2.70158f * x * x * x - 1.70158f * x * x;
                default: return 1 - OutBounce(1 - x);
            }
        }

        static float OutBounce(float x)
        {
            const float n = 7.5625f, d = 2.75f;
            if (x < 1 / d) return n * x * x;
            if (x < 2 / d)
            {
                x -= 1.5f / d;
                return n * x * x + 0.75f;
            }
            if (x < 2.5f / d)
            {
                x -= 2.25f / d;
                return n * x * x + 0.9375f;
            }
            x -= 2.625f / d;
            return n * x * x + 0.984375f;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops < 0 ? -1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            t.curve = null;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween
        {
            t.curve = curve;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        // The tween runs from the given end value back to the value the target has when the tween starts.
        public static T From<T>(this T t) where T : Tweener
        {
            // In this stub, From only sets a flag, so the target keeps its current value until the
            // tween starts in a later frame, after any delay. DOTween's From instead sends the
            // target to the given value at once.
            t.from = true;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onKill = action;
            return t;
        }

        // Tweens play from creation; there is no pause, so this has nothing to resume.
        public static T Play<T>(this T t) where T : Tween { return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener Make(UnityEngine.Object target, float duration, Func<bool, Action<float>> setup)
        {
            return new Tweener(target, duration, setup);
        }

        // Interpolates from the value read at start to end (swapped by From); exact at both ends, unclamped between.
        static Func<bool, Action<float>> Lerp<T>(Func<T> get, Action<T> set, T end, Func<T, T, float, T> lerp)
        {
            return from =>
            {
                T a = get(), b = end;
                if (from)
                {
                    b = a;
                    a = end;
                }
                return k => set(lerp(a, b, k));
            };
        }

        static float L(float a, float b, float k) { return a * (1 - k) + b * k; }
        static Vector2 L(Vector2 a, Vector2 b, float k) { return a * (1 - k) + b * k; }
        static Vector3 L(Vector3 a, Vector3 b, float k) { return a * (1 - k) + b * k; }
        static Color L(Color a, Color b, float k) { return a * (1 - k) + b * k; }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
        }

        // Tweens one axis of a vector property, leaving the others to whatever else moves them.
        static Tweener Axis(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, int axis, float end, float duration, bool snapping)
        {
            return Make(target, duration, Lerp(() => get()[axis], x =>
            {
                Vector3 v = get();
                v[axis] = snapping ? Mathf.Round(x) : x;
                set(v);
            }, end, L));
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return Make(t, duration, Lerp(() => t.localScale, v => t.localScale = v, endValue, L));
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
        {
            return Axis(t, () => t.localScale, v => t.localScale = v, 1, endValue, duration, false);
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Axis(t, () => t.position, v => t.position = v, 0, endValue, duration, snapping);
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Axis(t, () => t.position, v => t.position = v, 1, endValue, duration, snapping);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(t, duration, Lerp(() => t.localPosition, v => t.localPosition = Snap(v, snapping), endValue, L));
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Axis(t, () => t.localPosition, v => t.localPosition = v, 0, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Axis(t, () => t.localPosition, v => t.localPosition = v, 1, endValue, duration, snapping);
        }

        // Through euler angles: Fast takes the shortest way on each axis, FastBeyond360 turns by the whole difference.
        static Func<bool, Action<float>> Rotation(Func<Vector3> get, Action<Quaternion> set, Vector3 end, RotateMode mode)
        {
            return from =>
            {
                Vector3 a = get(), b = end;
                if (from)
                {
                    b = a;
                    a = end;
                }
                if (mode == RotateMode.Fast)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        float d = Mathf.Repeat(b[i] - a[i], 360);
                        b[i] = a[i] + (d > 180 ? d - 360 : d);
                    }
                }
                return k => set(Quaternion.Euler(L(a, b, k)));
            };
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Make(t, duration, Rotation(() => t.eulerAngles, q => t.rotation = q, endValue, mode));
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Make(t, duration, Rotation(() => t.localEulerAngles, q => t.localRotation = q, endValue, mode));
        }

        // Moves in straight lines through the waypoints from the position at start, at constant speed along the path (an
        // ease overshooting past either end carries on along the first or last segment). pathMode and resolution are ignored.
        public static Tweener DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            Vector3[] waypoints = (Vector3[])path.Clone();
            return Make(t, duration, from =>
            {
                var points = new Vector3[waypoints.Length + 1];
                points[0] = t.localPosition;
                waypoints.CopyTo(points, 1);
                return PathWalker(points, v => t.localPosition = v);
            });
        }

        static Action<float> PathWalker(Vector3[] p, Action<Vector3> set)
        {
            int n = p.Length - 1;
            var length = new float[n + 1];
            for (int i = 1; i <= n; i++) length[i] = length[i - 1] + Vector3.Distance(p[i - 1], p[i]);
            return k =>
            {
                if (n == 0)
                {
                    set(p[0]);
                    return;
                }
                if (k == 1)
                {
                    set(p[n]);
                    return;
                }
                float d = k * length[n];
                int s = 1;
                while (s < n && d > length[s]) s++;
                float segment = length[s] - length[s - 1];
                float u = segment > 0 ? (d - length[s - 1]) / segment : 1;
                set(L(p[s - 1], p[s], u));
            };
        }

        // A punch: decaying oscillation towards the punch and back (past the start by 'elasticity'), ending at the start.
        static float Punch(float k, int vibrato, float elasticity)
        {
            if (k <= 0 || k >= 1) return 0;
            float s = Mathf.Sin(k * Mathf.PI * Math.Max(vibrato, 1));
            return (s < 0 ? s * Mathf.Clamp01(elasticity) : s) * (1 - k);
        }

        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return Make(t, duration, from =>
            {
                Vector3 a = t.localEulerAngles;
                return k => t.localRotation = Quaternion.Euler(a + punch * Punch(k, vibrato, elasticity));
            });
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false)
        {
            return Make(t, duration, Lerp(() => t.anchoredPosition, v => t.anchoredPosition = Snap(v, snapping), endValue, L));
        }

        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration, bool snapping = false)
        {
            return Axis(t, () => t.anchoredPosition, v => t.anchoredPosition = v, 0, endValue, duration, snapping);
        }

        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration, bool snapping = false)
        {
            return Axis(t, () => t.anchoredPosition, v => t.anchoredPosition = v, 1, endValue, duration, snapping);
        }

        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return Make(g, duration, Lerp(() => g.color.a, a =>
            {
                Color c = g.color;
                c.a = a;
                g.color = c;
            }, endValue, L));
        }

        public static Tweener DOColor(this Graphic g, Color endValue, float duration)
        {
            return Make(g, duration, Lerp(() => g.color, c => g.color = c, endValue, L));
        }

        public static Tweener DOFillAmount(this Image image, float endValue, float duration)
        {
            return Make(image, duration, Lerp(() => image.fillAmount, f => image.fillAmount = f, endValue, L));
        }

        public static Tweener DOFade(this AudioSource audio, float endValue, float duration)
        {
            return Make(audio, duration, Lerp(() => audio.volume, v => audio.volume = v, endValue, L));
        }

        // The line's start and end colours go from startValue.ca/cb to endValue.ca/cb.
        public static Tweener DOColor(this LineRenderer line, Color2 startValue, Color2 endValue, float duration)
        {
            return Make(line, duration, from =>
            {
                Color2 a = from ? endValue : startValue, b = from ? startValue : endValue;
                return k =>
                {
                    line.startColor = L(a.ca, b.ca, k);
                    line.endColor = L(a.cb, b.cb, k);
                };
            });
        }

        // Kills the top-level tweens whose target is this object; complete sends them to their end first.
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.KillTarget(target, complete);
        }
    }
}
