/*
 * Scene appearance for the MerryChirsmas slot. It places the scene's decorative prefabs under the
 * canvas add-on containers and sets fixed positions and sizes for the line frames, line halos, big
 * halo and payline image. The base class provides empty versions of these hooks, and
 * ViewAppearenceForScene returns this component for the scene name.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MerryChrismasAppearence : SceneViewAppearenceFactory<MerryChrismasAppearence>
{
     public string lightPath = "fire_cannon/Prefabs/Chirstmas/chrismas";
     public string giftBoxPath = "fire_cannon/Prefabs/Chirstmas/giftBox";
    void OnDestroy()
    {
        // Clearing both statics lets the next Instance lookup find Canvas and the component again.
        instance = null;
        animationRoot = null;
    }
  public override void  SetupViewAppearence()
  {
        // light prifeb
        var lightPrefeb = ResourcesEx.Load<GameObject>(lightPath);
        GameObject chirstmasLightObject = GameObject.Instantiate(lightPrefeb);
        GameObject chirstmasTopAdditionObject = GameObject.Find("Canvas/slotFrame/addon-top");
        // SetParent with worldPositionStays false keeps the prefab's local layout; the anchored
        // position is then zeroed so the object sits at its anchors.
        chirstmasLightObject.transform.SetParent(chirstmasTopAdditionObject.transform, false);
        chirstmasLightObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        chirstmasLightObject.transform.localScale = Vector3.one;

        var giftBoxPrefab = ResourcesEx.Load<GameObject>(giftBoxPath);
        GameObject chirstmasGiftBoxObject = GameObject.Instantiate(giftBoxPrefab);
        GameObject chirstmasMiddleAdditionObject = GameObject.Find("Canvas/slotMachineObject/addon-middle");
        chirstmasGiftBoxObject.transform.SetParent(chirstmasMiddleAdditionObject.transform,false);
        chirstmasGiftBoxObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        chirstmasGiftBoxObject.transform.localScale = new Vector3(0.95f, 0.95f, 1.0f);
        // Moving addon-middle to the last sibling makes the canvas draw it after its siblings, so
        // the gift box appears on top.
        chirstmasMiddleAdditionObject.transform.SetAsLastSibling();

        // decoration
        SetupDecoration();
  }

  public override void SetupLineFrame(RectTransform[] lines)
  {
      Vector2[] lineFrame = { new Vector2(61.00f, -3.00f), new Vector2(0.00f, -3.00f), new Vector2(-61.00f, -3.00f) };
      Vector2[] lineSize = { new Vector2(292.57f, 429.74f), new Vector2(292.57f, 429.74f), new Vector2(292.57f, 429.74f) };
      for (int i = 0; i < lines.Length; i++)
      {
          lines[i].anchoredPosition = lineFrame[i % 3];
          lines[i].sizeDelta = lineSize[i % 3];
      }
  }

  public override void SetuplineHalosFrame(RectTransform[] lineHalos)
  {
      Vector2[] lineFrame = { new Vector2(-285.00f, 0.00f), new Vector2(0.00f, 0.00f), new Vector2(285.00f, 0.00f) };
      Vector2[] lineSize = { new Vector2(343.2f, 480.5f), new Vector2(343.2f, 480.5f), new Vector2(343.2f, 480.5f) };
      for (int i = 0; i < lineHalos.Length; i++)
      {
          // Indexed without wrapping, so at most three halos are expected; a fourth would be out
          // of range.
          lineHalos[i].anchoredPosition = lineFrame[i];
          lineHalos[i].sizeDelta = lineSize[i];
      }
  }

  public override void SetupbigHaloFrame(RectTransform bigHalo)
  {
      bigHalo.anchoredPosition = new Vector2(-5.00f, -5.00f);
      bigHalo.sizeDelta = new Vector2(905.00f, 467.40f);
  }

   public override void SetupPaylineImage(Image payline)
   {
        payline.enabled = true;
   }
}
