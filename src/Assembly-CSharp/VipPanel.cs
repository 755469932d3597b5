/*
 * Refreshes the VIP display from GameData.Instance.VipPoint each time the panel is enabled. At
 * BlackDiamond only the max-level object is shown. Below that, it shows progress with the current
 * and next level icons, the points still needed to reach the next level's minimum, and a progress
 * fraction from VipFeature.
 */
using UnityEngine;
using UnityEngine.UI;

public class VipPanel : MonoBehaviour {

	public Sprite[] levelIcons;
	public Sprite[] levelTexts;

	public GameObject progress;
	public GameObject maxLevel;

	public LightProgressBar nextLevelPorogress;
	public Image currentLevel;
	public Image currentLevelText;
	public Image nextLevel;
	public Image nextLevelText;

	public Text nextLevelRemain;

	void OnEnable(){
		VipFeature vipFeature = new VipFeature();
		VipFeature.VipLevel currentLevelValue = vipFeature.ComputeVipLevel(GameData.Instance.VipPoint);
		// BlackDiamond is the one level that skips every lookup of currentLevelValue + 1.
		if(currentLevelValue == VipFeature.VipLevel.BlackDiamond){
			// SetActive is called only when the state actually changes.
			if(progress.activeSelf){
				progress.SetActive(false);
			}
			if(!maxLevel.activeSelf){
				maxLevel.SetActive(true);
			}
		}else{
			if(!progress.activeSelf){
				progress.SetActive(true);
			}
			if(maxLevel.activeSelf){
				maxLevel.SetActive(false);
			}
			SetUp(currentLevel,currentLevelText, currentLevelValue);
			SetUp(nextLevel,nextLevelText, currentLevelValue + 1);
			long nextLevelPoint = vipFeature.GetLevelMinPoint(currentLevelValue + 1);
			// Example: a next-level minimum of 5000 and 3200 points gives "Only 1800 PTS until
			// next VIP Level".
			nextLevelRemain.text = string.Format("Only {0} PTS until next VIP Level",(nextLevelPoint - GameData.Instance.VipPoint));

			float nextLevelPorogressf = vipFeature.ComputeLevelUpProgress(GameData.Instance.VipPoint);
			nextLevelPorogress.SetProgress(nextLevelPorogressf);
		}
	}

	/// <summary>
	/// The enum's integer value indexes both sprite arrays, so they must be ordered by level and
	/// hold an entry for each level shown.
	/// </summary>
	public void SetUp( Image levelIcon , Image levelText ,VipFeature.VipLevel level){
		int index = (int)level;
		levelIcon.sprite = levelIcons[index];
		levelText.sprite = levelTexts[index];
	}
}
