/*
 * While the object is enabled, a coroutine waits startDelay and then repeats a cycle: it returns
 * this object's children to pool and spawns count new pooled items at random offsets inside a
 * size-wide rectangle, some of them turned about Y. After each spawn it waits the next timeLine
 * entry, and one pass through timeLine counts as one loop.
 */
using System.Collections;
using UnityEngine;

public class EmitFireLine : MonoBehaviour
{
    public int count;
    public int rotateCount;
    public Vector2 size = new Vector2(1, 1);
    public ObjectPoolSimple pool;
    public float[] timeLine = {3f};
    public float startDelay;
    public int loop = -1;

    private Coroutine emitCoroutine;

    void OnEnable()
    {
        emitCoroutine = StartCoroutine(ControlTimeLine());
    }

    void OnDisable()
    {
        if (emitCoroutine != null)
            StopCoroutine(emitCoroutine);
    }

    public IEnumerator ControlTimeLine()
    {
        yield return new WaitForSeconds(startDelay);
        var timeline = 0;
        var loopPoint = 0;
        // A loop of -1 repeats forever; a loop of 0 never emits.
        while (loopPoint < loop || loop == -1)
        {
            ReturnAll();
            Emit(count);
            yield return new WaitForSeconds(timeLine[timeline]);
            timeline++;
            if (timeline == timeLine.Length)
            {
                timeline = 0;
                loopPoint++;
            }
        }
    }

    public void ReturnAll()
    {
        var parent = transform;
        // Ends only if pool.Return takes the child off this transform.
        while (parent.childCount > 0)
        {
            pool.Return(parent.GetChild(0).gameObject);
        }
    }

    public void Emit(int count)
    {
        var parent = transform;

        for (var i = 0; i < count; i++)
        {
            var item = pool.New();
            var itemTf = item.transform;
            itemTf.SetParent(parent);
            var pos = itemTf.localPosition;
            var offsetx = Random.Range(-0.5f, 0.5f) * size.x;
            var offsety = Random.Range(-0.5f, 0.5f) * size.y;
            pos.x = offsetx;
            pos.y = offsety;
            itemTf.localPosition = pos;
            // Random.Range(0, count) gives 0 to count - 1, so each item turns with chance
            // rotateCount / count: 3 out of 10 gives 30 percent.
            if (Random.Range(0, count) < rotateCount)
                itemTf.localRotation = Quaternion.Euler(0, Random.Range(0, 180), 0);
        }
    }
}
