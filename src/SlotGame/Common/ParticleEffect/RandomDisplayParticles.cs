/*
 * Emits particles from random points on the outline of the attached RectTransform. OnEnable caches
 * the rect's width and height scaled by 0.01, the total perimeter and the cumulative edge
 * boundaries, and sets the emission rate. Update turns that per-second rate into whole particles
 * per frame, carrying the fraction over to the next frame. Each particle is placed by RandPosition
 * and shifted by half the size so the outline is centred on the emitter. OnEnable must have run
 * before Update, since it fills every cached size.
 */
using UnityEngine;


[RequireComponent(typeof(ParticleSystem))]
public class RandomDisplayParticles : MonoBehaviour
{
    private ParticleSystem _particleSystem;
    private RectTransform rect;

    private float randomLength;

    /// <summary>
    /// Cumulative edge boundaries along the perimeter for the bottom, right and top edges; with
    /// wf=2 and hf=1 this is (2,3,5) and randomLength is 6.
    /// </summary>
    private Vector3 type;
    private float wf, hf;
    Vector3[] rectCorners = new Vector3[4];

    private Vector3 offset = new Vector3();

    /// <summary>
    /// Particles per second; the default of 100 is replaced in OnEnable.
    /// </summary>
    private int preSecond=100;
    /// <summary>
    /// Fraction of a particle carried from one frame to the next.
    /// </summary>
    private float emitRest;

    private void Awake()
    {
        _particleSystem = GetComponent<ParticleSystem>();
        rect = GetComponent<RectTransform>();
    }
    private void OnEnable()
    {
        // Half of maxParticles per second, e.g. maxParticles 1000 gives 500 per second.
        preSecond = (int)(_particleSystem.main.maxParticles * 0.5f);
        // Sizes are scaled by 0.01, so a 200x100 rect gives wf=2 and hf=1.
        wf = rect.rect.width * 0.01f;
        hf = rect.rect.height * 0.01f;

        offset.x = wf*0.5f;
        offset.y = hf*0.5f;

        randomLength = wf + wf + hf + hf;
        type = new Vector3(wf, wf + hf, wf + hf + wf);
        // Only RandPosition0 reads these corners; GetLocalCorners stores bottom-left at index 0
        // and top-right at index 2.
        rect.GetLocalCorners(rectCorners);
    }

    public Vector3 RandPosition()
    {
        // A uniform value over the whole perimeter picks each edge in proportion to its length;
        // with wf=2, hf=1, rand=2.5 falls in the second branch and gives (2, pr) on the right
        // edge.
        var rand = Random.Range(0, randomLength);
        if (rand < type[0])
        {
            var pr = Random.Range(0, wf);
            // Bottom edge; coordinates are in the scaled 0..wf by 0..hf space, with the origin at
            // the bottom-left corner.
            return new Vector3(pr, 0);
        }
        else if (rand < type[1])
        {
            var pr = Random.Range(0, hf);
            return new Vector3(wf, pr);
        }
        else if (rand < type[2])
        {
            var pr = Random.Range(0, wf);
            return new Vector3(pr, hf);
        }
        else
        {
            var pr = Random.Range(0, hf);
            return new Vector3(0, pr);
        }
    }
    //得到粒子的随机位置 ,使用localPos
    public Vector3 RandPosition0()
    {
        // Same edge choice as RandPosition, but the values come from the cached local corners, in
        // unscaled rect units.
        var rand = Random.Range(0, randomLength);
        if (rand < type[0])
        {
            var pr = Random.Range(rectCorners[0].x, rectCorners[2].x);
            return new Vector3(pr, 0);
        }
        else if (rand < type[1])
        {
            var pr = Random.Range(rectCorners[0].y, rectCorners[2].y);
            return new Vector3(rectCorners[2].x, pr);
        }
        else if (rand < type[2])
        {
            var pr = Random.Range(rectCorners[0].x, rectCorners[2].x);
            return new Vector3(pr, rectCorners[2].y);
        }
        else
        {
            var pr = Random.Range(rectCorners[0].y, rectCorners[2].y);
            return new Vector3(0, pr);
        }
    }
    /// <summary>
    /// 计算规则  x*width + y*hight + x*width + y*hight= randomLength
    ///          1x + 1y + 1x + 1y = randomLength;
    /// </summary>
    void Update()
    {
        // Fractional particles accumulate: at 500 per second and a deltaTime of 0.0165, toEmit is
        // 8.25 plus the remainder, so 8 are emitted now and 0.25 is kept.
        float toEmit = preSecond * Time.deltaTime + emitRest;
        int preE = (int)toEmit;
        emitRest = toEmit - preE;
        // One EmitParams is reused for every particle; only position is overridden, so the other
        // properties come from the system's own settings.
        var p = new ParticleSystem.EmitParams();
        for (; preE > 0; preE--)
        {
            // Subtracting half the size centres the outline, e.g. (0,0) becomes (-1,-0.5) for
            // wf=2, hf=1.
            p.position = RandPosition() - offset;
            _particleSystem.Emit(p, 1);
        }
    }
}
