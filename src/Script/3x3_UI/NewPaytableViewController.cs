/*
 * Builds a paged paytable view when it starts. It counts sprites under the current scene's
 * paytable resource folder, creates one numbered button per sprite in a row between the two
 * arrows, and shows the first page. changeToPage is the single place that sets the page index,
 * highlights the matching button text and swaps the main image. nextPage and previousPage step
 * through the pages within bounds, and HideSelf hides the parent view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewPaytableViewController : MonoBehaviour {
    public Image mainInfoImage;
    private int currentPageIndex;
    public Text[] allButtonText;
    public Color highlightColor;
    public Color normalColor;

    public Sprite[] allContentImage;

    public RectTransform leftArrow;
    public RectTransform rightArrow;

    public GameObject pageNumberPrefab;

    private void show3X3Paytable() {
        string basePath = string.Format ("游戏界面/paytable/{0}", SlotSceneInfo.getSceneName ());
        bool useCustomResource = false;
        List<Sprite> customImageList = new List<Sprite>();
        int paytableLength = 0;
        int currentLength = 1;
        // Probing stops at the first missing sprite, so a gap ends the count. Because "/0" is
        // prefixed as text, page 10 is looked up as ".../010".
        Sprite temp = ResourcesEx.Load<Sprite> (basePath + "/0" + currentLength);
        while (temp != null) {
            paytableLength++;
            currentLength++;
            temp = ResourcesEx.Load<Sprite> (basePath + "/0" + currentLength);
        }

        float smallArrowWidth = leftArrow.rect.width;

        // Buttons and arrows are centred on x = 0. With an arrow width of 40 and 3 pages, the left
        // arrow sits at -80, the buttons at -40, 0 and 40, and the right arrow at 80.
        float leftPos = - (0.5f + (float)paytableLength / 2) * smallArrowWidth;
        leftArrow.anchoredPosition = new Vector2(leftPos, 55f);
        rightArrow.anchoredPosition = new Vector2(smallArrowWidth * ((float)paytableLength / 2 + 0.5f), 55f );

        allContentImage = new Sprite[paytableLength];
        allButtonText = new Text[paytableLength];

        for (int i = 0; i < allContentImage.Length; i++) {
            GameObject instance = Instantiate(pageNumberPrefab);
            Text text = instance.GetComponent<Text>();
            text.text = (i + 1).ToString();

            allButtonText[i] = text;

            instance.transform.SetParent(transform);
            instance.transform.localScale = Vector3.one;
            instance.transform.localPosition = Vector3.zero;

            instance.GetComponent<RectTransform>().anchoredPosition = new Vector2(leftPos + (i + 1) * smallArrowWidth, 55f);

            // A per-iteration copy, so each button's listener opens its own page.
            int target = i;
            instance.GetComponent<Button>().onClick.AddListener(() => {
                changeToPage(target);
            });

            if (useCustomResource) {
                allContentImage[i] = customImageList[i];
            } else {
                allContentImage[i] = ResourcesEx.Load<Sprite> (basePath + "/0" + (i + 1));
            }
        }

        // At least one page sprite is needed, since this reads allContentImage[0].
        changeToPage (0);
    }

    void Start() {
        show3X3Paytable ();
    }

    public void nextPage() {
        // The button array has one entry per page, so its length bounds the index.
        if (currentPageIndex < allButtonText.Length - 1) {
            currentPageIndex++;
            changeToPage(currentPageIndex);
        }
    }

    public void previousPage() {
        if (currentPageIndex > 0) {
            currentPageIndex--;
            changeToPage(currentPageIndex);
        }
    }

    public void changeToPage(int target) {
        currentPageIndex = target;
        highlightTargetButton (target);
        mainInfoImage.sprite = allContentImage [target];
    }

    void highlightTargetButton(int target) {
        for (int i = 0; i < allButtonText.Length; i++) {
            allButtonText [i].color = (i == target) ? highlightColor : normalColor;
        }
    }

    RectTransform selfRect;

    public void HideSelf()
    {                
        if (selfRect == null)
        {
            // Cached on first use. The view that gets hidden is the parent, not this object.
            selfRect = transform.parent.gameObject.GetComponent<RectTransform>();
        }
        GUIView.HideExistedView (selfRect, 0.2f, true, true);    
    }
}
