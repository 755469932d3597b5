using UnityEngine;

/// <summary>
/// Sliding diamond tile manager.
/// 
/// 滑钻管理器
/// </summary>
public class SlidingDiamondTileManager:SlotTileManagerFactory<SlidingDiamondTileManager>
{
	/// <summary>
	/// Indexed by symbol id in the order LoadAll returns, so the sheet order must follow the ids.
	/// </summary>
	Sprite [] _privateSprites;  //正常图片

	Sprite [] _privateBlurSprites; //blur图片
	
	public string symbolSpritesPath = "fire_cannon/Diamond主题/1_0";
	
	/// <summary>
	/// Raises the destroy event.
	/// 
	/// 销毁
	/// </summary>
	void OnDestroy(){
		
		// The static cache is cleared so Instance looks the root up again after this object is
		// gone.
		SlotTileManagerFactory<SlidingDiamondTileManager>.instance = null;
		SlotTileManagerFactory<SlidingDiamondTileManager>.animationRoot = null;
	}

	/// <summary>
	/// Gets all symbol sprites.
	/// 
	/// AllSymbolSprites
	/// </summary>
	/// <value>All symbol sprites.</value>
	public Sprite[] allSymbolSprites{
		get{
			
			if(_privateSprites==null){
				
                _privateSprites = ResourcesEx.LoadAll<Sprite>(symbolSpritesPath);
			}
			return _privateSprites;
		}
	}
	
	
	public Sprite[] allSymbolBlurSprites{
		get{
			if(_privateBlurSprites==null){
				// The blur sheet sits at the base path plus "_blur" and must have the same order,
				// so one id selects the same symbol in both.
				_privateBlurSprites = ResourcesEx.LoadAll<Sprite>(symbolSpritesPath + "_blur");
			}
			return _privateBlurSprites;
		}
	}

	/// <summary>
	/// Sets the image for tile.
	/// 
	/// 给tile设置图片
	/// </summary>
	/// <param name="symbolID">Symbol I.</param>
	/// <param name="blur">If set to <c>true</c> blur.</param>
	/// <param name="targetTile">Target tile.</param>
	public override void  SetImageForTile(int symbolID,bool blur,SlotTile targetTile) {

		// symbolID is used directly as the sprite index.
		if (blur) {
			//找出tile
			targetTile.baseImage.sprite = allSymbolBlurSprites[symbolID];
		} else {
			targetTile.baseImage.sprite = allSymbolSprites[symbolID];
		}
	}

	/// <summary>
	/// Symbols the animation.
	/// 
	/// 碰撞动画开始
	/// </summary>
	/// <param name="targetTile">Target tile.</param>
	public override void  SymbolAnimation (SlotTile targetTile)
	{
		targetTile.viewController.AnimateTile ();
	}
}
