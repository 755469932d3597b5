/*
 * Default reel layout and stop animation. SetAttachedLineView builds the line's result list, sizes
 * the strip to 3.5 tile heights and creates windowHeight - 1 tiles. HandleSymbolStop finishes the
 * run to one of two targets, reports the line finished, bounces, then reports the stop.
 */
using UnityEngine;
using DG.Tweening;
public class SlotLineView : MonoBehaviour {


	public SlotLine attachedLine;

	public virtual void SetAttachedLineView(){
		
		int sensorWindowHeight = GUISlotMachine.Instance.sceneSymbolManager.windowHeight-1;
		
		attachedLine.LineRect = attachedLine.GetComponent<RectTransform> ();
		attachedLine.SetLineResultList ();
		// Tiles are half the line height, with width at a 124:134 ratio; e.g. a 300-unit line
		// gives 150-unit tiles, a 525-unit strip and rollingStartY (525-300)/2 = 112.5.
		float tileSizeY = (attachedLine.LineRect.rect.height / 2f);
		float tileSizeX = tileSizeY *( 124f / 134f);
		attachedLine.tileRollRect.sizeDelta = new Vector2 (tileSizeX, tileSizeY * 3.5f);
		attachedLine.rollingStartY = (attachedLine.tileRollRect.rect.height - attachedLine.LineRect.rect.height) / 2f;
		
		
		// A start-to-end run is thus 1.5 tile heights, equal to the tile spacing, so jumping back
		// one run while shifting tiles one slot leaves the picture unchanged.
		attachedLine.rollingEndingY = -attachedLine.rollingStartY;
		
		
		
		attachedLine.targetAnchoredY = new float[2];
		attachedLine.targetAnchoredY [0] = 0f;
		attachedLine.targetAnchoredY [1] = attachedLine.rollingEndingY;
		attachedLine.tileRollRect.anchoredPosition = new Vector2 (0, attachedLine.rollingStartY);
		
		attachedLine.tiles = new SlotTile[sensorWindowHeight];
		
		for (int i=0; i<sensorWindowHeight; ++i) {
			GameObject tile = GameObject.Instantiate (attachedLine.tilePrefab);
			RectTransform tileRT = tile.GetComponent<RectTransform> ();
			tile.transform.SetParent (attachedLine.tileRollRect.transform, false);
			tile.transform.localScale = attachedLine.sceneLineManager.tileLocalScale;
			// With three 150-unit tiles they sit at 225, 0 and -225.
			tileRT.anchoredPosition = new Vector2 (0f, ((sensorWindowHeight - 1) * (tileSizeY*0.75f)) - ((i * 1.5f) * tileSizeY));
			tileRT.sizeDelta = new Vector2 (tileSizeX, tileSizeY);
			
			SlotTile tileScript = tile.GetComponent<SlotTile> ();
			tileScript.attachLine = attachedLine;
			tileScript.sceneTileManager = SlotTileManager.TileManagerForScene (attachedLine.SlotScene);
			tileScript.SetImageForSymbolID (attachedLine.physicLineResult [i],false);
			attachedLine.tiles [i] = tileScript;
		}

	}

	public virtual void HandleSymbolStop(){
		float stopY = attachedLine.targetAnchoredY [0];
		Vector2 startPosition = new Vector2 (0f, attachedLine.rollingStartY);

		// The target rule matches calculateMoveSpeed: rollingEndingY if the second-to-last result
		// is not the ghost symbol, otherwise 0.
		if (attachedLine.LineResultList [attachedLine.LineResultList.Count - 2] != GUISlotMachine.Instance.sceneSymbolManager.ghostIdx) {
			stopY = attachedLine.targetAnchoredY [1];
		}

		attachedLine.tileRollRect.DOAnchorPosY (stopY, 
			(attachedLine.tileRollRect.anchoredPosition.y - stopY) / attachedLine.speed, false)
			.SetEase (Ease.Linear)
			.OnComplete (() => {
				GameEventHandler.Instance.SingleLineFinishSpin(attachedLine.indexAtSlot);
				attachedLine.tileRollRect.DOAnchorPosY (
					attachedLine.tileRollRect.anchoredPosition.y - 25f, 0.07f, false)
					.SetEase (Ease.OutSine)
					.OnComplete (() => {
						attachedLine.tileRollRect.DOAnchorPosY (
							attachedLine.tileRollRect.anchoredPosition.y + 25f, 0.1f, false)
							.SetEase (Ease.Linear)
							.OnComplete (() => {
								// After the bounce, an end position is turned into the start
								// position by that one-slot shift; in the ghost case the strip
								// stays at 0.
								if (attachedLine.LineResultList [attachedLine.LineResultList.Count - 2] != GUISlotMachine.Instance.sceneSymbolManager.ghostIdx) {
									for (int j = attachedLine.tiles.Length - 1; j > 0; --j) {
										attachedLine.tiles [j].CopyForm (attachedLine.tiles [j - 1],false);
									}
									attachedLine.tileRollRect.anchoredPosition = startPosition;
								}
								GameEventHandler.Instance.SingleLineStopSpring (attachedLine.indexAtSlot);
						});
					});
				});
	}
}
