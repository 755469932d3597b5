/*
 * Scales the RectTransform sizes of this object by relativeSize, or derives its height from its
 * width and aspect. Nothing runs until one of the public methods is called.
 */
using UnityEngine;

public class UISizeSetter : MonoBehaviour
{
	/// <summary>
	/// Relative size,not absolute size
	/// </summary>
	public float relativeSize = 1;
	/// <summary>
	/// if -1 , keep
	/// </summary>
	public float aspect = -1 ;

	public void UpdateSize(){
		// A factor of 1 would leave every size unchanged.
		if(relativeSize == 1){
			return;
		}
		RectTransform rootRectTf = GetComponent<RectTransform>();
		SetSizeRelative(rootRectTf ,relativeSize );
	}

	/// <summary>
	/// Scales the root and every descendant, inactive ones included, each exactly once; a factor of
	/// 0.5 turns 200x100 into 100x50.
	/// </summary>
	public void SetSizeRelative(RectTransform root , float relativeSize){
		root.SetSize( root.GetSize() * relativeSize);
		RectTransform[] rects = root.GetComponentsInChildren<RectTransform>(true);
		foreach(RectTransform rect in rects){
			if(rect != root){
				rect.SetSize( rect.GetSize() * relativeSize);
			}
		}
	}

	public void UpdateAspect(){
		// aspect is width over height: width 400 and aspect 2 give a height of 200.
		if(aspect == -1){
			return;
		}
		RectTransform rectTf = transform as RectTransform;
		Rect rect = rectTf.rect;
		float height = rect.width / aspect;
		rectTf.SetSize( new Vector2(rect.width , height) );
	}

	/// <summary>
	/// Unlike UpdateSize, this has no check for 1 and scales only this rect.
	/// </summary>
	public void UpdateSelfSize(){
		RectTransform rectTf = GetComponent<RectTransform>();
		rectTf.SetSize( rectTf.GetSize() * relativeSize );
	}
}
