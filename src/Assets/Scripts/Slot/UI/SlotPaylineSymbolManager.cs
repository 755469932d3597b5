/*
 * Serves as the base for per-scene payline presenters: the hooks are empty virtuals that
 * subclasses override to show a line and brighten or dim tiles. ManagerForScene returns the
 * TripleDoubleHeart subclass's instance for that scene name and this base instance for every other
 * scene. Instances are created lazily as components on the GameObject named "Canvas". OnDestroy
 * drops the cached reference, so the next access adds a fresh component.
 */
using UnityEngine;

public class SlotPaylineSymbolManager : MonoBehaviour {
	//this is a singleton object	
	private static SlotPaylineSymbolManager mIns = null;
	private static object _lock = new object ();

	public static SlotPaylineSymbolManager ManagerForScene(string sceneName)
	{
		// Exact, case-sensitive string match on the scene name.
		if (sceneName.Equals ("TripleDoubleHeart")) {
			return TripleDoubleHeartPaylineSymbolManager.Instance;
		}

		return SlotPaylineSymbolManager.Instance;
	}
	public static SlotPaylineSymbolManager Instance
	{
		get
		{
			if (mIns == null)
			{
				lock (_lock)
				{
					// Needs a GameObject named "Canvas" in the loaded scene; the manager is
					// attached there.
					GameObject mInsObj = GameObject.Find("Canvas");
					mIns = mInsObj.AddComponent<SlotPaylineSymbolManager>();
				}
			}				
			return mIns;
		}
	}

	void OnDestroy()
	{
		mIns = null;
	}
	//这三个方法具体实现在子类中 要不然同一个slot场景的个性化要求下子类会写的过于冗余
	//而且子类中要在特定的位置加上特定的脚本比较困难 很容易出现BUG	
	//当中奖line被处理到的时候 同时会调用这个方法 该方法用于处理当前中奖的line 如何显示以及中奖的图块如何显示(高亮/闪烁/...)
	public virtual void HandlePaylineDisplay(int lineIdx){
		
	}

	//当前图块(SlotTile)属于 中奖线的图片
	public virtual void HandleSymbolAtPayline(SlotTile symbolTile){

	}

	//当前图块（SlotTile）不属于中心样式图片 一般是需要当中中奖的slottile亮起来的时候 其他slottile要变暗
	public virtual void HandleSymbolNotAtPayline(SlotTile symbolTile){
		
	}

    //reset 线
	public virtual void ResetPayline(){
		
	}

	/// <summary>
	/// Receives the 3x3 tile grid built by SlotWinSymbolAnimation, whose cells may be null for
	/// positions that are not shown.
	/// </summary>
	public virtual void ResetTiles(SlotTile[][] resultTiles){
		
	}
}
