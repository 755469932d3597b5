/*
 * Lays out and edits a slot machine's reel grid from the Unity editor, because ExecuteInEditMode
 * lets these public methods run outside play mode. UpdateMachineUI first derives the cell size
 * from the reels rect and the visible counts. It then sizes and places each reel child, then each
 * cell inside each reel, and finally refreshes the optional background and vines. The other
 * methods build finder and grid pairs over reelsTf to reach cells by column and row, to clear cell
 * content, add missing SlotGameSymbol components, swap cell positions or pass turn timings to
 * MachineReels.
 */
using slotgame.toolkit;
using EvdeNor;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class Editor_SlotMachine : MonoBehaviour {

	public Transform reelsTf;
	public GameObject reelsBg;
	public RectTransform vinesTf;

	/// <summary>
	/// viewXCount is the reel (column) count and viewYCount the visible rows. cellYCount is the
	/// number of cells in each reel, which can exceed the visible rows because a reel is cellYCount
	/// cells tall.
	/// </summary>
	public int viewXCount;
	public int viewYCount;
	public int cellYCount;

	public Sprite[] symbolSprites;
	/// <summary>
	/// Only SetupCellSize fills this field, so UpdateReels and UpdateCells rely on UpdateMachineUI
	/// calling SetupCellSize first.
	/// </summary>
	Vector2 cellSize;
	public void CopySymbolSprites(){
	}
		
	public void Temp_SetupContent(){
		GetComponent<SlotGame>().Dev_RandomCell();
	}

	/// <summary>
	/// Reaches cell j of reel i as reelsTf.GetChild(i).GetChild(j) and covers all cellYCount cells,
	/// including those outside the view.
	/// </summary>
	public void Temp_ClearCellContent(){
		int xcount = viewXCount;
		int ycount = cellYCount;
		ComponentFinder2D<SlotGameSymbol>  finder = new ComponentFinder2D<SlotGameSymbol>();
		finder.Setup(reelsTf, xcount , ycount);
		ViewComponentGrid<SlotGameSymbol> viewGrid = new ViewComponentGrid<SlotGameSymbol>();
		viewGrid.Setup(finder);
		for(int i = 0;i<finder.xcount;i++){
			for(int j = 0;j<finder.ycount;j++){
				SlotGameSymbol slotSymbol = viewGrid[i , j];
				// Removes only the first child of each cell per call; DestroyImmediate is the form
				// Unity allows in edit mode.
				if(slotSymbol.transform.childCount > 0){
					GameObject.DestroyImmediate(slotSymbol.transform.GetChild(0).gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Mirrors the vertical order of cell positions in each of the first viewXCount reels.
	/// </summary>
	public void ReverseReelCellPosition(){
		ReverseReelCellLocalposition reverse = new ReverseReelCellLocalposition();
		for(int i = 0 ;i< viewXCount;i++){
			reverse.Reverse(reelsTf.GetChild(i));
		}
	}

	/// <summary>
	/// Builds one TurnDurationConfig from SlotAnimationConfig, and MachineReels.Setup hands that
	/// same instance to every reel.
	/// </summary>
	public void NormalTurn(){
		float oneCellDuration = SlotAnimationConfig.normalOneCellDuration;

		float[] times = new float[5];
		int[] settings = SlotAnimationConfig.normal_reel_turn_additional;
		for(int i =0 ;i<times.Length ;i++){
			times[i] = settings[i] * oneCellDuration;
		}
		MachineReels machineReels = reelsTf.gameObject.GetComponent<MachineReels>();
		TurnDurationConfig config = new TurnDurationConfig(oneCellDuration , SlotAnimationConfig.overTurnDuration, SlotAnimationConfig.overBackDuration);
		machineReels.Setup( config);
	}

	public void FastEnd(){
	}

	public void FastEnd0_3(){
		float oneCellDuration = SlotAnimationConfig.normalOneCellDuration;
		int additional = SlotAnimationConfig.feature_turn_additional_count ;
		float[] times = new float[5];
		for(int i =0 ;i<times.Length ;i++){
			times[i] = additional * oneCellDuration;
		}
	}

	public void NormalTurn1(){
		float oneCellDuration = SlotAnimationConfig.normalOneCellDuration;

		float[] times = new float[5];
		int[] settings = SlotAnimationConfig.normal_reel_turn_additional;
		for(int i =0 ;i<times.Length ;i++){
			times[i] = settings[i] * oneCellDuration;
		}
		MachineReels machineReels = reelsTf.gameObject.GetComponent<MachineReels>();
		TurnDurationConfig config = new TurnDurationConfig(oneCellDuration , SlotAnimationConfig.overTurnDuration, SlotAnimationConfig.overBackDuration);
		machineReels.Setup(config);

	}

	public void FastEnd1(){
		float oneCellDuration = SlotAnimationConfig.normalOneCellDuration;
		float[] times = new float[5];
		int[] settings = SlotAnimationConfig.normal_reel_turn_additional;
		for(int i =0 ;i<times.Length ;i++){
			times[i] = settings[i] * oneCellDuration;
		}
	}


	public void RandomCellSprite(){
		int xcount = viewXCount;
		int ycount = cellYCount;
		ComponentFinder2D<SlotGameSymbol>  finder = new ComponentFinder2D<SlotGameSymbol>();
		finder.Setup(reelsTf, xcount , ycount);
		ViewComponentGrid<SlotGameSymbol> viewGrid = new ViewComponentGrid<SlotGameSymbol>();
		viewGrid.Setup(finder);
		for(int i = 0;i<finder.xcount;i++){
			for(int j = 0;j<finder.ycount;j++){
			}
		}
	}


	/// <summary>
	/// Walks a fixed 5 by 4 block of cells, whatever the count fields hold, and adds SlotGameSymbol
	/// only where a cell lacks one.
	/// </summary>
	public void ResetSlotSymbol(){
		ComponentFinder2D<RectTransform> finder = new ComponentFinder2D<RectTransform>();
		finder.Setup(reelsTf, 5 , 4);
		Grid<RectTransform,Transform> rectGrid = new Grid<RectTransform,Transform>();
		rectGrid.Setup(finder);
		for(int i = 0;i<finder.xcount;i++){
			for(int j = 0;j<finder.ycount;j++){
				RectTransform rect = rectGrid[i,j];
				if(rect.GetComponent<SlotGameSymbol>() == null){
					rect.gameObject.AddComponent<SlotGameSymbol>();
				}
			}
		}
	}

	public void UpdateMachineUI(){
		SetupCellSize();
		UpdateReels(reelsTf);
	}

	/// <summary>
	/// Example: a 500x300 reels rect with viewXCount 5, viewYCount 3 and cellYCount 4 gives 100x100
	/// cells, 100x400 reels and a start of (-200, 50). Reels land at x -200, -100, 0, 100 and 200,
	/// lifted by half a cell for each hidden cell.
	/// </summary>
	void UpdateReels(Transform reelsTf){
		int viewXCount = this.viewXCount;
		Vector2 reelSize = new Vector2(cellSize.x , cellSize.y * cellYCount);
		Vector3 localPosition = new Vector3(-reelSize.x *(viewXCount-1) / 2 , cellSize.y * (cellYCount - viewYCount) / 2);

		Grid<RectTransform,Transform> gridReel = new Grid<RectTransform,Transform>();
		ComponentFinder1D<RectTransform> reelRectFinder = new ComponentFinder1D<RectTransform>();
		// A 1D finder with ycount 1 gives ArrayIndex(i,0) = i, so the reels are the direct
		// children of reelsTf in order.
		reelRectFinder.Setup(reelsTf , viewXCount , 1);
		gridReel.Setup(reelRectFinder);

		int y = 0;
		for(int i = 0;i< viewXCount;i++){
			RectTransform reelRect = gridReel[i,y];
			reelRect.SetSize( reelSize );
			reelRect.localPosition = new Vector3( (reelSize.x) *i , 0 ) + localPosition;
			UpdateCells(reelRect);
		}

		// reelsBg must carry a GridCellLayout when it is assigned.
		if(reelsBg != null){
			GridCellLayout gridCellLayout = reelsBg.GetComponent<GridCellLayout>();
			gridCellLayout.Editor_UpdateUI();
			gridCellLayout.Editor_UpdateCellSize();
		}
		if(vinesTf != null){
			// The vines are one cell wide and only cover the visible rows. They are centred at y 0
			// and share the first reel's x.
			Vector2 vinesSize = new Vector2(cellSize.x , cellSize.y * viewYCount);
			vinesTf.SetSize( vinesSize );
			vinesTf.localPosition = new Vector3(-reelSize.x * (viewXCount-1) / 2 , 0 );
		}
	}

	/// <summary>
	/// Stacks cells upward and centred in the reel. With cellYCount 4 and 100-unit cells the offset
	/// is -150, so the cells sit at -150, -50, 50 and 150. x stays 0 because xcount is 1.
	/// </summary>
	void UpdateCells(Transform reelTf){
		int xcount = 1;
		int ycount = cellYCount;
		Vector2 cellSize = this.cellSize;

		Vector3 localPosition = new Vector3(-cellSize.x * (xcount-1) / 2,  -(cellSize.y  * (ycount -1) / 2));

		Grid<RectTransform,Transform> gridReel = new Grid<RectTransform,Transform>();
		ComponentFinder1D<RectTransform> reelRectFinder = new ComponentFinder1D<RectTransform>();
		// With xcount 1, ArrayIndex(0,j) = j, so cell j is the reel's j-th child.
		reelRectFinder.Setup(reelTf , 1 , ycount);
		gridReel.Setup(reelRectFinder);

		int i = 0;
		for(int j =0;j<ycount;j++){
			RectTransform reelRect = gridReel[i,j];
			reelRect.SetSize( cellSize );
			reelRect.localPosition = new Vector3( cellSize.x * i , cellSize.y * j ) + localPosition;
		}
	}

	void SetupCellSize(){
		RectTransform reelsRectTf = reelsTf as RectTransform;
		// reelsTf must be a RectTransform. The width is split across the reels and the height
		// across the visible rows only.
		cellSize = new Vector2(reelsRectTf.rect.width / viewXCount , reelsRectTf.rect.height / viewYCount);
	}
}
