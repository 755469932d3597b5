/*
 * On Start, gives the child "Title" image a random sprite from titles and resizes it to the
 * sprite's native size; the integer Random.Range lets any entry be chosen.
 */
using UnityEngine;

public class WinTitleView : MonoBehaviour {

	public Sprite[] titles;

	// Use this for initialization
	void Start () {
		UnityEngine.UI.Image image = transform.Find("Title").GetComponent<UnityEngine.UI.Image>();
		image.sprite = titles[UnityEngine.Random.Range(0,titles.Length)];
		image.SetNativeSize();
	}
}
