/*
 * Emits particles at points taken from the first path of a polygon collider and pulses the
 * particle system's scale. On the first enable, the path's non-zero vertices are thinned and
 * cached as emit positions. Each enable starts a scale loop and a coroutine that emits one
 * particle at every cached point once per interval, and disabling stops both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 发射粒子 目前是没有沿着路径发射
/// </summary>
public class EmitInColliderPath : MonoBehaviour
{
	public ParticleSystem ps;
	ParticleSystem.EmitParams[] emitParams;
	float interval;
	
    void OnEnable()
	{
        // Only path 0 is read, so any other collider paths are ignored.
        Vector2[] polygon = colider.GetPath(0);
		
        // The emit points are built once and reused on every later enable, so collider edits after
        // that are not picked up.
        if (emitPath == null)
        {
            emitPath = CreateEmitPath(polygon, remainning);
            
            emitParams = new ParticleSystem.EmitParams[emitPath.Length];
            pathLerp=new Vector4[emitPath.Length];
			for (int i = 0; i < emitPath.Length; i++)
            {
                Vector3 v = emitPath[i];
                // Stores each point's x and x*power, then y and y*power, as start and end values
                // for UpdatePos.
                pathLerp[i] = new Vector4(v.x, v.x * power, v.y, v.y * power);
                emitParams[i] = new ParticleSystem.EmitParams();
                emitParams[i].position = v;
            }
        }
        // Bursts come at 90% of the particle start lifetime, so a new ring appears just before the
        // previous one dies out.
        interval = ps.main.startLifetime.constant * 0.9f;

        float halfInterval =interval/2;
        // DOScale sets an absolute scale, so the system swings between power and 1/power (1.1 and
        // about 0.91 by default), each half taking half an interval.
        sq=  DOTween.Sequence()
          .SetEase(Ease.Linear)
           .Append(
               ps.transform.DOScale(power, halfInterval)
           )
           .Append(
               ps.transform.DOScale(1 / power, halfInterval)
           )
        .SetLoops(-1);

        animationCoroutine = StartCoroutine(_EmitParticles2(interval));
    }
	
    void OnDisable()
	{
        if (sq != null)
        {
            sq.Kill();
            sq = null;
        }
        if (null != animationCoroutine)
		{
			StopCoroutine(animationCoroutine);
			animationCoroutine = null;
		}
	}
    public PolygonCollider2D colider;

    public float power = 1.1f;
    public float remainning = 0.35f;
    Vector3[] emitPathBackup;
    Vector3[] emitPath;
    Vector4[] pathLerp; 

    List<Vector3> pathCache=new List<Vector3>();
    Vector3[] CreateEmitPath(Vector2[] polygonPath, float remaining)
    {
        
        // Reseeding from the current millisecond changes the global Unity random state that every
        // other caller shares.
        UnityEngine.Random.InitState(System.DateTime.Now.Millisecond);
        pathCache.Clear();
		for(int k = 0; k < polygonPath.Length; k++)
		{
			Vector2 p = polygonPath[k];
            //clear 0 
            if (p.x == 0 && p.y == 0)
            {
                continue;
            }
			Vector3 v = new Vector3(p.x,p.y, 0);
            //没有必要使用 乱序排序
            pathCache.Add(v);
		}

        // Thins the points in place so that roughly the remaining fraction of them is kept.
        DeleteSome(pathCache, remaining);


        return pathCache.ToArray();

    }


    //删掉
	List<T> DeleteSome<T>(List<T> list, float remaining)
	{
		remaining = Mathf.Min(1, remaining);
        List<T> del=new List<T>();
        // With remaining 0.35 the step is about 1.54, so indices 1, 3, 4, 6, 7, 9 are removed from
        // ten points and four remain. With remaining 1 the step is infinite and nothing is
        // removed, and with remaining 0 only the first point is kept.
        float multiple = 1 / (1 - remaining);
        float i = multiple;
        while (i < list.Count)
        {
            del.Add(list[((int)i)]);
            i += multiple;
        }
        for (int k = 0; k < del.Count; k++)
        {
            // Remove deletes the first equal element, so with duplicate points an earlier copy may
            // be removed instead of the indexed one.
            list.Remove(del[k]);
        }

        return list;
    }
	void EmitAll()
	{
		// No more points are emitted than the system's particle cap allows.
		int maxParticle = Mathf.Min(ps.main.maxParticles,emitPath.Length);
        ParticleSystem.EmitParams ep = new ParticleSystem.EmitParams();
		for(int i = 0; i < maxParticle; i++)
		{
            ep.position = emitPath[i];
            ps.Emit(ep, 1);
		}
	}
    IEnumerator _EmitParticles(float interval, int count)
    {
        WaitForSeconds wait = new WaitForSeconds(interval);
        while (true)
        {
            for (int i = 0; i < count; i++)
            {
                ParticleSystem.EmitParams ep = new ParticleSystem.EmitParams();
                // Each particle starts at a random cached point.
                ep.position = emitPath[UnityEngine.Random.Range(0, emitPath.Length)];
                ps.Emit(ep, 1);
            }
            yield return wait;
        }
    }

    IEnumerator _EmitParticles1(float interval)
    {
        WaitForSeconds wait = new WaitForSeconds(interval);
        while (true)
        {
            ParticleSystem.EmitParams ep = new ParticleSystem.EmitParams();
            ep.position = emitPath[UnityEngine.Random.Range(0, emitPath.Length)];
            ps.Emit(ep, 1);
            yield return wait;
        }
    }
    Vector3 UpdatePos(Vector3 src, float lerp ,Vector4 baseValue)
    {
        // A lerp of 0 gives the original point and a lerp of 1 gives it scaled by power.
        src.x = Mathf.Lerp(baseValue.x, baseValue.y, lerp);
        src.y = Mathf.Lerp(baseValue.z, baseValue.w, lerp);
        return src;
    }
    IEnumerator _EmitParticles2(float interval )
    {
        WaitForSeconds wait = new WaitForSeconds(interval);
        while (true)
        {
            for (int i = 0; i < emitPath.Length; i++)
            {
               // The prebuilt emit parameters are reused, so no allocation happens per burst.
               ps.Emit(emitParams[i], 1);
            }
            yield return wait;
        }
    }
    Coroutine animationCoroutine;
    	Sequence sq ;


}
