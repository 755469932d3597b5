/*
 * Maps grid coordinates to items under a root. The base class stores the root and counts. The
 * derived finders read components from a flat child list with a column-major index, from a
 * column-then-row child hierarchy, or from that hierarchy with rows flipped.
 */
using UnityEngine;

public abstract class GridItemFinder<FinderT, RootT>
{
	public RootT root;
	public int xcount;
	public int ycount;

	/// <summary>
	/// Column-major: with ycount 4, (2,1) gives 2*4+1 = 9.
	/// </summary>
	public int ArrayIndex(int x,int y){
		return x * ycount + y;
	}

	public void Setup  (RootT root , int xcount, int ycount) {
		this.root = root;
		this.xcount = xcount;
		this.ycount = ycount;
	}

	public abstract FinderT Find(int x,int y);
}

public class ComponentFinder1D<T> : GridItemFinder<T,Transform>
{

	public override T Find(int x, int y){
		return root.GetChild(ArrayIndex(x,y)).gameObject.GetComponent<T>();
	}
}

public class ComponentFinder2D<T> : GridItemFinder<T,Transform>
{
	public override T Find(int x, int y){
		return  root.GetChild(x) .GetChild(y).gameObject.GetComponent<T>();
	}
}

public class ReverseComponentFinder2D<T> : ComponentFinder2D<T>
{
	public override T Find(int x, int y){
		// Flips rows: with ycount 4, y 0 reads child 3 and y 3 reads child 0.
		return base.Find(x , ycount - 1 -y);
	}
}
