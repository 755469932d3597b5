/*
 * Cycles through the winning paylines of a spin, highlighting one line per second.
 * StartAnimationForResult builds a 3x3 grid of the tiles that are visible on screen and keeps each
 * payline that has at least one hit on a visible tile. It then repeats RepeatAnimation every
 * second. Each tick resets every grid tile, animates and brightens the current line's hit tiles,
 * asks the scene payline manager to show that line, and advances to the next line, wrapping
 * around. The lazily created instance subscribes StopAnimation to onGameWillSpin, so a new spin
 * cancels the cycle and resets lines and tiles.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlotWinSymbolAnimation : MonoBehaviour {
	private static SlotWinSymbolAnimation mIns = null;

	private SlotPaylineSymbolManager currentPaylineSymbolManager;

	private SlotTile[][] resultTiles;

	public int[][] paylines;
	public bool[][] symbolHitMatrixs;

	/// <summary>
	/// 当前中奖的项数index。中奖项数中的第几项
	/// </summary>
	public int currentPaylineIdx;
	
	/// <summary>
	/// result criteria 资源匹配的总项数
	/// </summary>
	public List<int> resultHitLineIdx = new List<int>();
	
	/// <summary>
	/// Checked by RepeatAnimation so that a tick already scheduled does nothing after
	/// StopAnimation.
	/// </summary>
	private bool CanRepeatAnimation = true;
	
	
	public static SlotWinSymbolAnimation Instance
	{
		get
		{
			if (mIns == null)
			{
				GameObject mInsObj = GameObject.Find("SlotWinSymbolAnimation"); 
				mIns = mInsObj.AddComponent<SlotWinSymbolAnimation>();
				// onStart runs before the manager is chosen, so paylines is cached from the slot
				// machine's symbol manager at creation and not refreshed later.
				mIns.onStart();

				//默认当前的scene类型的索引控制器的创建
				mIns.currentPaylineSymbolManager = SlotPaylineSymbolManager.ManagerForScene(SlotSceneInfo.getSceneName());
			}				
			return mIns;
		}
	}

	public void Init()
	{
	}
	void onStart()
	{
		//添加方法监听当SlotMachine spin前会先调用stop 进而停止连线和闪烁
		GameEventHandler.Instance.onGameWillSpin += this.StopAnimation;
		//paylines 在启动的时候会去重置 无需实时监听
		paylines = GUISlotMachine.Instance.sceneSymbolManager.paylines;
	}
	void OnDestroy()
	{
		GameEventHandler.Instance.onGameWillSpin -= this.StopAnimation;
	}


	/// <summary>
	/// Can run before any result, while resultTiles is still null; the reset hooks receive that
	/// null.
	/// </summary>
	public void StopAnimation()
	{		
		CanRepeatAnimation = false;
		CancelInvoke();
		currentPaylineSymbolManager.ResetPayline();
		currentPaylineSymbolManager.ResetTiles(resultTiles);
	}

	/// <summary>
	/// For each of the 3 reels, the grid holds either one tile at row 1 (tiles[1]) or two tiles at
	/// rows 0 and 2 (the reel's last two tiles). The second layout is chosen when the outcome's
	/// middle symbol equals ghostIdx. Rows not filled stay null and are skipped everywhere else.
	/// </summary>
	public void StartAnimationForResult(GUISlotResult result)
	{
		//初始化一个新的result对应的slot tile概率数组
		resultTiles = new SlotTile[3][];
		for(int i = 0 ; i < 3 ; i++)
		{
			SlotTile[] newArray = new SlotTile[3];
			if (result.raw_outcome_matrix[i][1] != GUISlotMachine.Instance.sceneSymbolManager.ghostIdx){
				newArray[0] = null;
				newArray[1] = GUISlotMachine.Instance.AllLines[i].tiles[1];
				newArray[2] = null;
			}else{
				newArray[0] = GUISlotMachine.Instance.AllLines[i].tiles[GUISlotMachine.Instance.AllLines[i].tiles.Length-2];
				newArray[1] = null;
				newArray[2] = GUISlotMachine.Instance.AllLines[i].tiles[GUISlotMachine.Instance.AllLines[i].tiles.Length-1];
			}			
			resultTiles[i] = newArray;
		}

		symbolHitMatrixs = result.symbolHitMatrix;

		//初始化出来当前Result命中可匹配连线图案的combine的线项
		SetResultHitLineIdx ();
		
		//设置连线的起始项数
		currentPaylineIdx = 0;
		CanRepeatAnimation = true;
		// The first tick runs at once, then every 1 second until CancelInvoke.
		InvokeRepeating("RepeatAnimation",0f,1f);
	}

	/// <summary>
	/// Hit-matrix row idx pairs with paylines[idx], whose entry j gives the grid row for reel j.
	/// For example, with paylines[idx] = {1,1,1} and hits {true,false,false}, only
	/// resultTiles[0][1] is checked; if reel 0 uses the two-tile layout that cell is null, and the
	/// line is not kept.
	/// </summary>
	void SetResultHitLineIdx()
	{
		//逻辑上用于set了之前需要清除上次的命中连线
		resultHitLineIdx.Clear ();
		//遍历 hit matrix project的图案判定矩阵
		for (int idx = 0; idx < symbolHitMatrixs.Length; idx++) {
			
			//项数索引对应的符合连线条件的项
			bool[] rowAtLineIdx = symbolHitMatrixs [idx];
			
			int[] targetLine = paylines[idx];
			
			bool hasFind = false;
			// Each true entry is looked up in the grid, so symbolHitMatrixs may not have more rows
			// than paylines has entries.
			for (int j = 0; j < rowAtLineIdx.Length; j++)
			{
				if (rowAtLineIdx[j])
				{
					//initial本次等式中列j 和对应连线所在行targetLine[j]对应图块
					SlotTile hitTile = resultTiles[j][targetLine[j]];
					//如果该区域nil 也就是被棋盘上下部分遮盖住了
					if (hitTile == null)
					{
						continue;
					}
					
					hasFind = true;
					
				}
			}
			//如果连线对应项构成出现了符合项则添加该项索引至中奖项集合
			if (hasFind)
			{
				resultHitLineIdx.Add(idx);
			}
		}
	}

	public void RepeatAnimation()
	{
		if(!CanRepeatAnimation)
		{
			return;
		}
		if (resultHitLineIdx.Count == 0)
		{
			return;
		}
		// Wraps the index here rather than after the increment, so with 2 kept lines the order is
		// 0, 1, 0, 1.
		if (currentPaylineIdx >= resultHitLineIdx.Count)
		{
			currentPaylineIdx = 0;
		}
		
		
		//遍历棋盘上所有中奖区域 将它们在默认状态 此步骤必须 业务中奖率低
		for(int i = 0;i<resultTiles.Length;i++)
		{
			// Every shown tile is reset and dimmed first, so only the current line's tiles end up
			// highlighted.
			for (int j = 0; j < resultTiles[i].Length; j++)
			{
				SlotTile currentSlotTile = resultTiles[i][j];
				if (currentSlotTile == null)
				{
					continue;
				}
				
				currentSlotTile.viewController.CancelAnimateTile();
				currentPaylineSymbolManager.HandleSymbolNotAtPayline(currentSlotTile);
			} 
		}

		// Only logs; the lookups below still run with this index.
		if (resultHitLineIdx [currentPaylineIdx] >= symbolHitMatrixs.Length) {
			Debug.LogError ("bug...");
		}
		bool[] rowAtLineIdx = symbolHitMatrixs [resultHitLineIdx [currentPaylineIdx]];
		int [] targetLine = paylines [resultHitLineIdx [currentPaylineIdx]];
		
		//标记来判断是否需要每次的结果结合中来更新 下次动画逻辑的处理
		bool needUpdatePaylineIdx = false;
		
		for (int i = 0; i < rowAtLineIdx.Length; i++) {
			if (rowAtLineIdx [i]) {
				SlotTile hitTile = resultTiles [i] [targetLine[i]];
                if (hitTile == null) {
                    continue;
                }
                
				needUpdatePaylineIdx = true;

				// The scene tile manager runs the symbol's own animation, then the payline manager
				// brightens the tile.
				hitTile.sceneTileManager.SymbolAnimation(hitTile);

                currentPaylineSymbolManager.HandleSymbolAtPayline(hitTile);
			}
		}
		// The line graphic is shown only when at least one hit tile on it is visible.
		if (needUpdatePaylineIdx) {
			currentPaylineSymbolManager.HandlePaylineDisplay(resultHitLineIdx [currentPaylineIdx]);
		}
		
		currentPaylineIdx++;
	}

}
