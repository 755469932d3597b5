using UnityEngine;
using UnityEngine.UI;

public class MerryChirsmasTileManager : SlotTileManagerFactory<MerryChirsmasTileManager>{

	Sprite _gift;   //圣诞礼物
	Sprite _blurgift;  //礼物blur

	//回调方法
	void Awake(){
		// This goes through Instance, so the path is set on the component found or added on the
		// root object. That is this component only when it sits on that root.
		SlotTileManagerFactory<MerryChirsmasTileManager> .Instance. SymbolSpriteBasePath = "fire_cannon/圣诞主题/符号/";
	}

	void  OnDestroy(){
		//销毁
		SlotTileManagerFactory<MerryChirsmasTileManager>.instance = null;
		// The static cache is cleared so the next Instance access looks the root up again instead
		// of keeping a destroyed object.
		SlotTileManagerFactory<MerryChirsmasTileManager>.animationRoot = null;
	}

	//礼物sprite
	//加载图片
	/// <summary>
	/// Gets the gift sprite.
	/// 
	/// </summary>
	/// <value>The gift sprite.</value>
	public Sprite giftSprite{
		get{
			if (_gift == null) {
				// The sprite is chosen by position in LoadAll's result, so the sheet must hold at
				// least six sprites. It is cached after the first load.
				_gift = ResourcesEx.LoadAll<Sprite>("fire_cannon/圣诞主题/chrismax_plugin") [4];
			}
			return _gift;
		}
	}
	
	public Sprite blurGiftSprite{
		get{
			if (_blurgift == null) {
				_blurgift = ResourcesEx.LoadAll<Sprite>("fire_cannon/圣诞主题/chrismax_plugin") [5];
			}
			return _blurgift;
		}
	}

	//清除附加几个
	public void cleanTileOthersImage(SlotTile targetTile){
		// Destroy takes effect later in the frame, so the list is cleared here to drop the
		// references immediately.
		if (targetTile.otherImages.Count != 0) {
			foreach(Image item in targetTile.otherImages)
			{
			    
				GameObject.Destroy(item.gameObject);
			}
			
			targetTile.otherImages.Clear();
		}
	}


	//发放礼物
	/// <summary>
	/// Sends the gifts.
	/// 
	/// </summary>
	/// <returns><c>true</c>, if gifts was sended, <c>false</c> otherwise.</returns>
	public bool SendGifts(){
		//随机判断，
		int count = Random.Range(0,SymbolEntityManagerFactory<MerryChirsmasSymbolEntityManager>.Instance.SelectSymbolCarryGiftProbabilityReciprocal);

		// Chance is 1 in N, where N is SelectSymbolCarryGiftProbabilityReciprocal, because the int
		// max of Random.Range is exclusive. Example: N = 10 gives 10%. N of 1 always sends a gift.
		return count == 0;
	}

	/// <summary>
	/// Sends the gift to tile.
	/// 
	/// </summary>
	/// <param name="targetTile">Target tile.</param>
	/// <param name="blur">If set to <c>true</c> blur.</param>
	public void sendGiftToTile(SlotTile targetTile,bool blur){
		GameObject giftImage = new GameObject ("gift");
		giftImage.transform.SetParent (targetTile.transform,false);
		RectTransform giftTrans = giftImage.AddComponent<RectTransform> ();
		// A 50×50 image centred on the tile. SetParent with false keeps these values local to the
		// tile.
		giftTrans.sizeDelta = new Vector2 (50, 50);
		giftTrans.anchoredPosition = new Vector2 (0, 0);
		
		Image gift = giftImage.AddComponent<Image> ();
		if (blur) {
			gift.sprite = blurGiftSprite;
		} else {
			gift.sprite = giftSprite;
		}
		gift.preserveAspect = true;
		targetTile.otherImages.Add (gift);
	}

	/// <summary>
	/// Sets the image for tile.
	/// 
	/// </summary>
	/// <param name="symbolID">Symbol I.</param>
	/// <param name="blur">If set to <c>true</c> blur.</param>
	/// <param name="targetTile">Target tile.</param>
	public override void SetImageForTile (int symbolID, bool blur, SlotTile targetTile)
	{

		// The old gift is removed before rolling, so a reused tile never keeps its previous gift.
		cleanTileOthersImage(targetTile);
		if (SendGifts ()) {
			sendGiftToTile (targetTile, blur);
		}
		
		targetTile.setSpriteForBaseImage (BaseImageStringFor (symbolID), blur);
		
		if (addtionImageEnableFor (symbolID)) {
			
			targetTile.setSpriteForAdditionImage (addtionImageStringFor (symbolID), blur);
		}
	}
	
	/// <summary>
	/// Bases the image string for.
	/// 
	/// </summary>
	/// <returns>The image string for.</returns>
	/// <param name="symbolID">Symbol I.</param>
	public override string BaseImageStringFor(int symbolID){
		
		SymbolEntity symbol = SymbolEntityManagerFactory<MerryChirsmasSymbolEntityManager>.Instance.symbols [symbolID];
		
		// wild maps to "wild". normal with bar and seven maps to "seven_bar". bar alone maps to
		// "bar_" plus id. seven alone maps to "seven". Anything else gives an empty string.
		if (string.Equals (symbol.type, "wild")) {
			return "wild";
		} else {
			if (string.Equals(symbol.type,"normal")){
				
				//如果是包含bar
				if(symbol.category.Contains("bar")){
					//如果又包含7
					if(symbol.category.Contains("seven")){
						return "seven_bar";
					}else{
						//添加上bar的颜色
						return "bar_" + symbol.id;
					}
				}else if(symbol.category.Contains("seven")){
					return "seven";
				}
			}
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Addtions the image string for.
	/// 
	/// </summary>
	/// <returns>The image string for.</returns>
	/// <param name="symbolID">Symbol I.</param>
	public override string addtionImageStringFor(int symbolID){
		
		SymbolEntity symbol = SymbolEntityManagerFactory<MerryChirsmasSymbolEntityManager>.Instance.symbols[symbolID];
		
		if (string.Equals (symbol.type, "wild")) {
			
			// Example: wildMultiplier 2 gives "addition_2x".
			return "addition_" + symbol.wildMultiplier + "x";
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Addtions the image enable for.
	/// 
	/// </summary>
	/// <returns><c>true</c>, if image enable for was addtioned, <c>false</c> otherwise.</returns>
	/// <param name="symbolID">Symbol I.</param>
	public override bool addtionImageEnableFor(int symbolID){
		
		SymbolEntity symbol = SymbolEntityManagerFactory<MerryChirsmasSymbolEntityManager>.Instance.symbols[symbolID];
		
		if (string.Equals (symbol.type, "wild")) {
			
			return true;
		}
		return false;
	}

	/// <summary>
	/// Symbols the animation.
	/// 
	/// 碰撞动画开启
	/// </summary>
	/// <param name="targetTile">Target tile.</param>
	public override void SymbolAnimation (SlotTile targetTile)
	{
		targetTile.viewController.AnimateTile ();
	}
	
	/// <summary>
	/// Extras the operation to copy.
	/// 
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="toCopy">To copy.</param>
	/// <param name="blur">If set to <c>true</c> blur.</param>
	public override void  ExtraOperationToCopy(SlotTile target,SlotTile toCopy,bool blur) {
		
		// Only the presence of a gift is copied. When both tiles already have one, the target
		// keeps its own.
		if (toCopy.otherImages.Count == 0 && target.otherImages.Count != 0) {
			
			cleanTileOthersImage (target);
		}
		
		if (toCopy.otherImages.Count != 0 && target.otherImages.Count == 0) {
			
			sendGiftToTile (target, blur);
		}
	}
}
