/*
 * Draws one payline as a LineRenderer that is revealed by a particle emitter moving along the
 * path, plus a LineStyle that pulses the line's colour. Setup takes the LineRenderer and
 * ParticleSystem from the given transforms and gets the path from PaylineComputer. DrawLine()
 * shows the whole line at once. DrawLine(duration) tweens the particle transform along the path
 * and, on each update, extends the line up to the particle's x. LineStyle runs a looping colour
 * sequence on the same LineRenderer until Stop.
 */
using DG.Tweening;
using UnityEngine;

namespace slotgame.toolkit.line.particleline
{
    /// <summary>
    /// Builder1 and SetColor must run before Flash; otherwise the renderer and colours are unset.
    /// </summary>
    public class LineStyle
    {
        public MonoBehaviour monoCtx;

        public LineRenderer lineRenderer;
        public ParticleSystem particleSystem;
        Color color;

        Tween tweenColor;
        public float stayDuration = 0.2f;
        Color2 startColor;
        Color2 endColor;

        public void SetColor(Color color, Color fadeColor)
        {
            this.color = color;
            var mainModule = particleSystem.main;
            // Particles start in the fade colour while the line starts in the main colour.
            mainModule.startColor = fadeColor;

            // Both ends of the line use the same colour, so the whole line fades evenly.
            startColor = new Color2(color, color);
            endColor = new Color2(fadeColor, fadeColor);
        }
        public void Builder1(MonoBehaviour monoCtx, LineRenderer lineRenderer, ParticleSystem particleSystem, float stayDuration)
        {
            this.lineRenderer = lineRenderer;
            this.particleSystem = particleSystem;
            this.stayDuration = stayDuration;
            this.monoCtx = monoCtx;
        }
        
        /// <summary>
        /// Each half lasts stayDuration: colour to fade, then fade back to colour, repeated until
        /// Stop; with 0.4 one pulse takes 0.8 s.
        /// </summary>
        public void Flash()
        {
            lineRenderer.startColor = color;
            lineRenderer.endColor = color;
            tweenColor = DOTween.Sequence()
                .Append(lineRenderer.DOColor(startColor, endColor, stayDuration))
                .Append(lineRenderer.DOColor(endColor, startColor, stayDuration))
                .SetLoops(-1);
        }
        public void Stop()
        {
            if (tweenColor != null)
            {
                tweenColor.Kill();
                tweenColor = null;
            }
        }
    }

    public class DrawSingleLine
    {
        public MonoBehaviour monoCtx;

        public RectTransform tfCtx;
        Transform particleTf;

        public LineRenderer lineRenderer;
        public ParticleSystem particleSystem;
        
        public Vector3[] path;
        
        Vector3[] linePos;

        public LineStyle lineStyle;
        
        Tween tweenMove;

        /// <summary>
        /// Delays the particle stop after a reveal completes.
        /// </summary>
        FlowStepOps stepOps = new FlowStepOps();
        public DrawSingleLine()
        {
        }
        
        public void Clear()
        {
            Hide();
            tfCtx = null;
            particleTf = null;
            lineRenderer = null;
            particleSystem = null;
            tweenMove = null;
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="xcount">列数</param>
        /// <param name="ycount">行数</param>
        /// <param name="payline">线</param>
        public void Setup(MonoBehaviour monoCtx, RectTransform tfCtx, Transform particleTf, int xcount, int ycount, int[] payline)
        {
            this.monoCtx = monoCtx;
            stepOps.MonoCtx = monoCtx;

            this.tfCtx = tfCtx;
            this.particleTf = particleTf;

            lineRenderer = tfCtx.GetComponent<LineRenderer>();
            particleSystem = particleTf.GetComponent<ParticleSystem>();
            // The path is in tfCtx's local space; linePos is a working buffer of the same length
            // for the partial line.
            path = PaylineComputer.Instance.BuildPaylineExpandPath(tfCtx, xcount, ycount, payline);

            linePos = new Vector3[path.Length];
            // The line starts with no points until a DrawLine call.
            lineRenderer.positionCount = 0;
            lineRenderer.SetPositions(PaylineFX.empty_line);
        }

        public bool Drawing
        {
            // True only while the reveal tween runs; the instant DrawLine() does not count.
            get { return tweenMove != null && tweenMove.IsPlaying(); }
        }

        public void Hide()
        {
            stepOps.ExecNow();

            if (tweenMove != null && tweenMove.IsPlaying())
            {
                // Kill does not fire OnComplete, so no delayed particle stop is scheduled for a
                // reveal that is cut short.
                tweenMove.Kill();
            }
            if (lineRenderer != null)
            {
                lineRenderer.positionCount = 0;
                lineRenderer.SetPositions(PaylineFX.empty_line);
            }
        }

        public void DrawLine()
        {
            lineRenderer.positionCount = path.Length;
            lineRenderer.SetPositions(path);
        }
        
        public void DrawLine(float duration)
        {
            particleTf.localPosition = path[0];
            particleSystem.Play();
            lineRenderer.positionCount = path.Length;

            // The tween drives the transform that owns the particle system.
            particleTf = particleSystem.transform;

            // Moves through the whole path in local space over duration seconds at a constant
            // speed.
            tweenMove = particleTf.DOLocalPath(path, duration, PathType.Linear)
                    .SetEase(Ease.Linear)
                    .OnUpdate(OnParticlePosUpdate)
                    .OnComplete(OnParticlePosCompelete);
        }

        void OnParticlePosCompelete()
        {
            // The particles stop 0.2 s after the emitter reaches the end of the path.
            stepOps.NextStep(() => {
                particleSystem.Stop();
            }, 0.2f);
        }

        /// <summary>
        /// Vertices left of the particle keep their places and the rest collapse onto the particle,
        /// so the line grows left to right; with path x 0, 100, 200 and the particle at x=150, the
        /// line is p0, p1, particle.
        /// </summary>
        void OnParticlePosUpdate()
        {
            var pos = particleTf.localPosition;
            linePos[0] = path[0];
            for (int i = 1; i < path.Length; i++)
            {
                var p = path[i];
                if(p.x < pos.x)
                {
                    linePos[i] = p;
                }
                else
                {
                    linePos[i] = pos;
                }
            }
            lineRenderer.SetPositions(linePos);
        }
    }
}
