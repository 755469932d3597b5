/*
 * Steps an Image through its sprites in Update, at most one sprite per call; OnEnable resets cur
 * and elapsed, and OnDisable puts sprite 0 back.
 */
using UnityEngine;
using UnityEngine.UI;

// enabled时按FPS循环播放sprites, disabled时回到第一帧
public class ImageSpriteAnimation : MonoBehaviour {

    public Sprite[] sprites;
    public float FPS = 10.0f;

    private Image image;
    private int cur;
    private float elapsed;

    void OnEnable () {
        if (image == null) {
            image = GetComponent<Image> ();
        }
        cur = 0;
        elapsed = 0;
    }

    void Update () {
        elapsed += Time.deltaTime;
        if (elapsed >= 1 / FPS) {
            // Subtracting keeps the leftover time: at FPS 10, an elapsed of 0.13 leaves 0.03 for
            // the next frame.
            elapsed -= 1 / FPS;
            cur = (cur + 1) % sprites.Length;
            image.sprite = sprites [cur];
        }
    }

    void OnDisable () {
        cur = 0;
        image.sprite = sprites [cur];
    }
}
