/*
 * Caches a finder's items in a flat array addressed by (x,y). Setup stores the finder, reallocates
 * only on a size change, and Refind fills every slot through Find. Reads then go through Pick
 * without searching again, so hierarchy changes need another Refind. SymbolGrid layers a second
 * grid over a ViewComponentGrid of SlotGameSymbol, reading each cell's symbol.
 */
using System.Linq;
using System.Text;
using UnityEngine;

public abstract class GridItemPicker<FinderT>
{
	public abstract FinderT this[int x,int y]{ get;}
}

public class Grid<FinderT,Root> : GridItemPicker<FinderT> 
{
	public FinderT[] array;

	public GridItemFinder<FinderT,Root> finder;

	public override FinderT this[int x, int y]{
		get{
			return Pick(x,y);
		}
	}

	public static T[] Malloc<T>(int xcount , int ycount){
		return new T[xcount * ycount];
	}

	public void SetArray(FinderT[] array){
		this.array = array;
	}

	public void SetFinder(GridItemFinder<FinderT,Root> finder){
		this.finder = finder;
	}

	/// <summary>
	/// The index uses the finder's ycount, so a finder and an allocated array must be set before
	/// Pick or Set.
	/// </summary>
	public FinderT Pick(int x,int y){
		return array[finder.ArrayIndex(x,y)];
	}

	public void Set(int x , int y , FinderT t){
		array[finder.ArrayIndex(x,y)] = t;
	}

	public void Clear(){
		array = null;
	}

	public void Setup(GridItemFinder<FinderT,Root> finder){
		this.finder = finder;
		// An array of matching length is kept and only refilled.
		if(array == null || array.Length != finder.xcount * finder.ycount){
			this.array = Malloc<FinderT>(finder.xcount , finder.ycount);
		}
		Refind();
	}

	public void Refind(){
		for(int i = 0;i<finder.xcount;i++){
			for(int j = 0;j<finder.ycount;j++){
				array[finder.ArrayIndex(i , j)] = finder.Find(i,j);
			}
		}
	}
}

public class ViewComponentGrid<ComponentT>: Grid<ComponentT,Transform>
{
}

public class SymbolGrid : Grid<EvdeNor.SlotConfig.Symbol,ViewComponentGrid<SlotGameSymbol>>
{
	/// <summary>
	/// The counts index the view grid, so they must not exceed its size.
	/// </summary>
	public virtual void Setup(ViewComponentGrid<SlotGameSymbol> gameSymbolGrid , int xcount , int ycount){
		SymbolFinder symbolFinder = new SymbolFinder();
		symbolFinder.Setup(gameSymbolGrid, xcount , ycount);
		Setup(symbolFinder);
	}

	public string ToGridString(){
		StringBuilder sb = new StringBuilder();
		// Rows run from the highest y down, matching cells stacked upward. Each id is followed by
		// a comma and each row ends with a newline.
		for(int j = finder.ycount-1 ; j>=0 ; j--){
			for(int i =0 ;i<finder.xcount;i++){
				sb.Append(Pick(i,j).id.ToString() + ",");
			}
			sb.Append("\n");
		}
		return sb.ToString();
	}
}

public class SymbolFinder : GridItemFinder<EvdeNor.SlotConfig.Symbol,ViewComponentGrid<SlotGameSymbol>>
{
	public override EvdeNor.SlotConfig.Symbol Find(int x, int y){
		// The symbol is read when Refind runs, so the grid holds a snapshot.
		return root.Pick(x,y).symbol;
	}
}
