/*
 * Drives one reel. It builds the spin's symbol sequence, picks a view that lays out the tiles,
 * scrolls the tile strip with DOTween one symbol at a time, and on landing plays a sound, passes
 * bonus anticipation along and shows the halo. SetLineView needs SlotScene set first, because the
 * view reads sceneLineManager and calls SetLineResultList. A spin then uses LineRolling (one
 * endless looping tween) or LineRollingOnComplete (chained single-step tweens); both size the
 * speed to spinDuration and end in viewController.HandleSymbolStop.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
public class SlotLine : MonoBehaviour {

	public SlotLineManager sceneLineManager;
	public SlotLineView viewController;

	//Line Spin Mechaniam
	public float spinDuration;
	public GameObject tilePrefab = null;
	public int defaultSpinSymbolCnt = 0;
	public int indexAtSlot = 0;
	public SlotTile[] tiles;

	public RectTransform LineRect;
	public RectTransform tileRollRect;
	public int currentMoveIndex = 0;
	public float[] targetAnchoredY;
	public float rollingEndingY;
	public float rollingStartY;

	//Line Spin Logic Data
	public  List<int> LineResultList = new List<int> ();
	public  List<int> physicLineResult = new List<int> ();
	public List<int> OutCome = new List<int>();
	private int loops = 0;
	[System.ObsoleteAttribute]
	float moveTime = 0.085f;
	public float speed = 350f;

	private Tween t;

	private string sceneName = string.Empty;

	AudioSource _audio;

	AudioClip normalStopClip = null;
	AudioClip scatterStopClip = null;
	public string SlotScene
	{
		get {
			return this.sceneName;
		}
		set {
			sceneName = value;
			// Setting the scene also fetches and initialises that scene's line manager.
			sceneLineManager = SlotLineManager.LineManagerForScene(value);
			sceneLineManager.Init();
		}
	}

	private AudioSource audio
	{
		get {
			if(_audio == null)
			{
				// The AudioSource and both clips are created on first use, named by the 1-based
				// reel index; e.g. index 0 loads reel_stop_01 and scatter_stop_01.
				_audio = this.gameObject.AddComponent<AudioSource>();
				_audio.playOnAwake = false;
				_audio.loop = false;
				_audio.volume = 0.3f;
				this.normalStopClip = ResourcesEx.Load<AudioClip>("audioclip/NEW/reel_stop_0"+(indexAtSlot+1).ToString());
				this.scatterStopClip =  ResourcesEx.Load<AudioClip>("audioclip/NEW/scatter_stop_0"+(indexAtSlot+1).ToString());
				_audio.clip =  this.normalStopClip;
				
			}
			return _audio;
		}
	}
	void Start () {
		GameEventHandler.Instance.onLineTurnOnAnticipation+=onLineExpectBonus;
	}
	void OnDestroy(){
		GameEventHandler.Instance.onLineTurnOnAnticipation -= onLineExpectBonus;
	}
	void SetViewController(){

		string currentSceneName = SlotSceneInfo.getSceneName();

		if (currentSceneName.Equals ("TripleDoubleHeart")) {
			this.viewController = this.gameObject.AddComponent<TripleDoubleHeartSlotLineView>();
		}else{
			this.viewController = this.gameObject.AddComponent<SlotLineView>();
		}
		viewController.attachedLine = this;
	}
	public void ThisLineFinishStop(){
		playStopSound ();
		StopExpectBonus ();
		checkNextLineShouldExpectBonus ();
		lineStopHalo ();
	}
	public void lineStopHalo(){
		if (sceneLineManager.ShouldLineHaloAnimate (indexAtSlot)) {
			sceneLineManager.ShowLineHaloAnimation (indexAtSlot);
		}
	}
	private void playStopSound(){
		if(MonoSingletion<PlayerData>.Instance.SoundOn)
		{
			// The scatter clip plays on the same condition that triggers the line halo.
			if (this.sceneLineManager.ShouldLineHaloAnimate(indexAtSlot))
			{	
				this.audio.clip = this.scatterStopClip;
			}else{
				this.audio.clip = this.normalStopClip;
			}
			this.audio.Play();	
		}
		
	}
	private void StopExpectBonus(){
		GameEventHandler.Instance.LineTurnOffAnticipation (indexAtSlot);
	}
	private void checkNextLineShouldExpectBonus(){
		if (GUISlotMachine.Instance.NextLineExpectBonus (indexAtSlot)) {
			GUISlotMachine.Instance.TurnOnExpectBonusOnLine(indexAtSlot+1);
		}
	}
	public void LineFinishSpinCheckPassHalo(){
		sceneLineManager.LineFinishSpinCheck (indexAtSlot);
	}
	private void onLineExpectBonus(int lineIdx){
		if (lineIdx == indexAtSlot) {
			// The anticipation line gets 1.5 times its speed. calculateMoveSpeed overwrites this,
			// and a looping tween already made in LineRolling keeps its duration.
			this.speed = this.speed*1.5f;
		}
	}
	public void SetLineView(){
		SetViewController ();
		viewController.SetAttachedLineView ();
	}

	public void SetLineResultList(){
		this.LineResultList.Clear ();
		this.physicLineResult.Clear ();
		OutCome.Clear ();
		List<int> tempList = new List<int> ();
		int[] wheel = this.sceneLineManager.selectdWheelAt (indexAtSlot);
		int spinCnt = this.defaultSpinSymbolCnt;

		if (GUISlotMachine.Instance.ThisLineExpectBonus (indexAtSlot)) {
			// An anticipated line rolls 96 more symbols and gets 6 more seconds; spinDuration
			// grows on the field itself with each such call.
			spinCnt += 96;
			spinDuration += 6;
		}

		int wheelLength = wheel.Length;
		int startPos = sceneLineManager.randomLocationForIndex (indexAtSlot);
		for (int i = 0; i < spinCnt; ++i) {
			// Reads spinCnt symbols from one before startPos, wrapping around; e.g. with 20
			// symbols and startPos 0 it reads indices 19, 0, 1 and so on.
			tempList.Add (wheel [(startPos - 1 + i + wheelLength) % wheelLength]);
		}

		// The sequence is stored reversed, so the symbols from startPos-1 to startPos+1 come last.
		// Ghosts stay in LineResultList but are skipped in physicLineResult.
		for (int i = tempList.Count - 1; i >= 0; --i) {
			LineResultList.Add (tempList [i]);
			if (tempList [i] != GUISlotMachine.Instance.sceneSymbolManager.ghostIdx) {
				physicLineResult.Add (tempList [i]);
			}
		}
		// OutCome gets the wheel symbols at startPos-1, startPos and startPos+1, so spinCnt must
		// be at least 3.
		for (int i = 0; i < 3; ++i) {
			OutCome.Add (LineResultList [LineResultList.Count - 1 - i]);
		}
	}

	/// <summary>
	/// Speed is total travel over spinDuration: the rest of the current run, one full run per
	/// further visible symbol, and a last run to the ghost-dependent stop target. E.g. start 100,
	/// end -100, y 100, 10 symbols, stop at -100: 200 + 1800 + 200 = 2200 over 2 s is 1100 per
	/// second.
	/// </summary>
	void calculateMoveSpeed(){
		float reachEnd = tileRollRect.anchoredPosition.y- rollingEndingY;
		float remainRangeOfVisualSymbol = (physicLineResult.Count-1)*(rollingStartY - rollingEndingY);
		float stop22Y = targetAnchoredY[0];
		if (LineResultList [LineResultList.Count - 2] != GUISlotMachine.Instance.sceneSymbolManager.ghostIdx) {
			stop22Y = targetAnchoredY [1];
		}

		float reachTarget = rollingStartY - stop22Y;
		float finalDistance = reachEnd + remainRangeOfVisualSymbol + reachTarget;

		speed = finalDistance/spinDuration;
	}

	public void LineRolling(){

		calculateMoveSpeed ();
		for (int i = tiles.Length - 1; i >= 0; --i) {
			tiles [i].CopyForm (tiles [i], true);
		}
		Vector2 startPosition = new Vector2 (0f, rollingStartY);
		
		tileRollRect.DOAnchorPosY (rollingEndingY, (tileRollRect.anchoredPosition.y - rollingEndingY) / speed, false).SetEase (Ease.Linear).OnComplete (() => {
			loops = 0;  
			for (int i = tiles.Length - 1; i > 0; --i) {
				// Each step shifts tiles down one slot and feeds the next symbol to the top tile.
				// The flag is true except for the last three symbols; with 10 symbols, indices 7
				// to 9 get false.
				tiles [i].CopyForm (tiles [i - 1], (physicLineResult.Count - 3 > (currentMoveIndex - 1)));
			}
			tiles [0].SetImageForSymbolID (physicLineResult [currentMoveIndex], (physicLineResult.Count - 3 > currentMoveIndex));
			// currentMoveIndex is never reset in this class; it continues from its current value.
			currentMoveIndex ++;
			tileRollRect.anchoredPosition = startPosition;
			// The default restart loop jumps the strip back to rollingStartY on every loop, and
			// OnUpdate detects a new loop by comparing CompletedLoops with the cached count.
			t = tileRollRect.DOAnchorPosY (rollingEndingY, (rollingStartY- rollingEndingY) / speed, false).SetEase (Ease.Linear).SetLoops (-1).OnUpdate (() => {
				if (loops != t.CompletedLoops ()) {
					loops = t.CompletedLoops ();
					if(currentMoveIndex < physicLineResult.Count-1){
						for (int i = tiles.Length - 1; i > 0; --i) {
							tiles [i].CopyForm (tiles [i - 1], (physicLineResult.Count - 3 > (currentMoveIndex - 1)));
						}
						tiles [0].SetImageForSymbolID (physicLineResult [currentMoveIndex], (physicLineResult.Count - 3 > currentMoveIndex));
						currentMoveIndex++;
					}else{
						// Once the last visible index is reached, its symbol is fed (the modulo
						// keeps the index in range), the loop is killed, and the view performs the
						// final stop from the current position.
						for (int i = tiles.Length - 1; i > 0; --i) {
							tiles [i].CopyForm (tiles [i - 1], (physicLineResult.Count - 3 > (currentMoveIndex - 1)));
						}
						tiles [0].SetImageForSymbolID (physicLineResult [currentMoveIndex%physicLineResult.Count], (physicLineResult.Count - 3 > currentMoveIndex));
						t.Kill (false);
						viewController.HandleSymbolStop ();
					}
				}
			});
		});
	}

	/// <summary>
	/// Same preparation as LineRolling, but after the end it steps through symbols with
	/// LineRollingMode2, which creates a new tween per symbol and so picks up the current speed.
	/// </summary>
	public void LineRollingOnComplete(){
		calculateMoveSpeed ();

		for (int i = tiles.Length - 1; i >= 0; --i) {
			tiles [i].CopyForm (tiles [i], true);
		}

		tileRollRect.DOAnchorPosY (rollingEndingY, (tileRollRect.anchoredPosition.y- rollingEndingY) / speed, false).SetEase (Ease.Linear).OnComplete (() => {
			LineRollingMode2();
		});
	}

	public void LineRollingMode2(){
		Vector2 startPosition = new Vector2 (0f, rollingStartY);
		for (int i = tiles.Length - 1; i > 0; --i) {
			tiles [i].CopyForm (tiles [i - 1], (physicLineResult.Count - 3 > (currentMoveIndex - 1)));
		}
		tiles [0].SetImageForSymbolID (physicLineResult [currentMoveIndex], (physicLineResult.Count - 3 > currentMoveIndex));
		currentMoveIndex ++;
		tileRollRect.anchoredPosition = startPosition;
		tileRollRect.DOAnchorPosY (rollingEndingY, (tileRollRect.anchoredPosition.y - rollingEndingY) / speed, false).SetEase (Ease.Linear).OnComplete (() => {
			// Recurses until the last visible index. The final step feeds that symbol, resets the
			// strip to rollingStartY and hands over to HandleSymbolStop.
			if(currentMoveIndex < physicLineResult.Count-1){
				LineRollingMode2();
			}else{
				for (int i = tiles.Length - 1; i > 0; --i) {
					tiles [i].CopyForm (tiles [i - 1], (physicLineResult.Count - 3 > currentMoveIndex - 1));
				}
				tiles [0].SetImageForSymbolID (physicLineResult [currentMoveIndex%physicLineResult.Count], (physicLineResult.Count - 3 > currentMoveIndex));
				
				currentMoveIndex++;
				tileRollRect.anchoredPosition = startPosition;
				
				viewController.HandleSymbolStop ();
			}
		});
	}
}
