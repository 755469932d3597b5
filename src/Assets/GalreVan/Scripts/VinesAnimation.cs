/*
 * Plays a frame-by-frame sprite animation on this object's Image whenever the object is enabled,
 * and plays it in reverse when the object is disabled, with a bind or unbind sound for each. Each
 * frame lasts duration divided by the number of sprites; for example, 0.375 s over 5 sprites gives
 * 0.075 s per frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class VinesAnimation : MonoBehaviour{
    public float duration = 0.375f;
    public Sprite[] sprites;

    Image img;

    void Awake(){
        img = this.gameObject.GetComponent<Image>();
    }

    void OnEnable(){
        Show();
    }
    void OnDisable(){
        Hide();
    }

    public void Show(){
        GameContext.slotAudios.Play_dog_respin_bind_reel();
        StartCoroutine(ShowVines());
    }
    /// <summary>
    /// When called from OnDisable the object is already inactive in the hierarchy, so a coroutine
    /// cannot start. The image is switched off at once instead of playing the reverse animation.
    /// </summary>
    public void Hide(){
        GameContext.slotAudios.Play_dog_respin_unbind_reel();
        if (!gameObject.activeInHierarchy){
            img.enabled = false;
            return;
        }
        StartCoroutine(HideVines());
    }

    IEnumerator ShowVines(){
        img.enabled = true;
        WaitForSeconds wf = new WaitForSeconds(this.duration/sprites.Length);
        for (int i = 0; i < sprites.Length; i++)
        {
            img.sprite = sprites[i];
            yield return wf;
        }
    }

    /// <summary>
    /// Steps through the sprites from last to first and hides the image only after the final frame.
    /// </summary>
    IEnumerator HideVines(){
        WaitForSeconds wf = new WaitForSeconds(this.duration / sprites.Length);
        for (int i = sprites.Length-1; i >=0; i--)
        {
            img.sprite = sprites[i];
            yield return wf;
        }
        img.enabled = false;
    }
}
