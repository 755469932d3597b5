using UnityEngine;

/// <summary>
/// Slot tile manager.
/// 
/// 单例patten，全部参战图片管理器
/// </summary>
public class SlotTileManager :MonoBehaviour {

	/// <summary>
	/// Path prefix for symbol sprites, set per scene. The virtual members below do nothing, so a
	/// scene manager overrides only what it needs. TileManagerForScene returns null for any scene
	/// name other than the two it checks.
	/// </summary>
	public string SymbolSpriteBasePath;
	
	/// <summary>
	/// Tiles the manager for scene.
	/// 
	/// tile管理器
	/// </summary>
	/// <returns>The manager for scene.</returns>
	/// <param name="sceneName">Scene name.</param>
	public static SlotTileManager TileManagerForScene(string sceneName)
	{
		//滑钻
		if (sceneName.Equals("SlidingDiamond"))
			return SlotTileManagerFactory<SlidingDiamondTileManager>.Instance;
			//圣诞
		else if (sceneName.Equals("MerryChirsmas"))
			return SlotTileManagerFactory<MerryChirsmasTileManager>.Instance;
		else
			return null;
	}

	/// <summary>
	/// Sets the image for tile.
	/// 
	/// 设置图片
	/// </summary>
	/// <param name="symbolID">Symbol I.</param>
	/// <param name="blur">If set to <c>true</c> blur.</param>
	/// <param name="targetTile">Target tile.</param>
	public virtual void  SetImageForTile(int symbolID,bool blur,SlotTile targetTile) {
		
	}

	/// <summary>
	/// Bases the image string for.
	/// 
	/// 基础图片名称
	/// </summary>
	/// <returns>The image string for.</returns>
	/// <param name="symbolID">Symbol I.</param>
	public virtual string BaseImageStringFor(int symbolID){return string.Empty;}

	/// <summary>
	/// Addtions the image string for.
	/// 
	/// 添加图片名称
	/// </summary>
	/// <returns>The image string for.</returns>
	/// <param name="symbolID">Symbol I.</param>
	public virtual string addtionImageStringFor(int symbolID){return string.Empty;}

	/// <summary>
	/// Addtions the image enable for.
	/// 
	/// 添加图片可用
	/// </summary>
	/// <returns><c>true</c>, if image enable for was addtioned, <c>false</c> otherwise.</returns>
	/// <param name="symbolID">Symbol I.</param>
	public virtual bool addtionImageEnableFor(int symbolID){return false;}

	/// <summary>
	/// Symbols the animation.
	/// 
	/// 碰撞动画开启
	/// </summary>
	/// <param name="targetTile">Target tile.</param>
	public virtual void  SymbolAnimation (SlotTile targetTile){}

	/// <summary>
	/// Extras the operation to copy.
	/// 
	/// 复制的方法
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="toCopy">To copy.</param>
	/// <param name="blur">If set to <c>true</c> blur.</param>
	public virtual void  ExtraOperationToCopy(SlotTile target,SlotTile toCopy,bool blur){}
}
