/*
 * Shows short-lived level popups in answer to LevelInformationEvent. OnEvent chooses one of three
 * show methods, and each one instantiates a prefab from the gamemenus preset bundle under this
 * transform. The popup is filled from GameData and a 40-line PaylineBet, then destroyed by a
 * coroutine after two seconds. The level-up and next-level popups share a prefab and InjectInfo,
 * and differ only in the title set before injection.
 */
using UnityEngine;
using System.Collections;
using EvdeNor;
using UnityEngine.UI;
public class TipLevelInforamtion : SimpleHandler<LevelInformationEvent> {

	#region LevelMaxBet
	public void ShowLevelMaxBet(){
		GameObject go = GameContext.PresetBundles.Instantiate(PresetGameAssetBundle.gamemenus, this.transform, "Assets/_EvdeNor/Game/Prefab/GameMenus/Tip_Level_MaxBet.prefab");

		Transform levelInformation = go.transform;

		int newUpLevel = GameData.Instance.Level;
		PaylineBet payline = new PaylineBet();
		// The bet table is built for 40 lines, and the value read is the maximum bet on one line
		// at the current level.
		payline.Setup (40);
		long levelMaxBet = payline.GetLevelMaxOneLineBet(newUpLevel);

		Text MaxBet= levelInformation.Find("MaxBet/Value").GetComponent<Text>();
		MaxBet.text = levelMaxBet + " per line";

		StartCoroutine(DelayDestroy(go, 2));
	}

	/// <summary>
	/// The delay defaults to two seconds, which both the level-up and next-level popups use.
	/// </summary>
	IEnumerator DelayDestroy(GameObject g,float delay = 2){
		yield return new WaitForSeconds(delay);
		GameObject.Destroy(g);
	}
	#endregion

	public void ShowLevelUpInformation(){
		LevelInformation levelInformation = new LevelInformation(LoadLevelInformationPrefab().transform);
		InjectInfo(levelInformation);
		StartCoroutine(DelayDestroy(levelInformation.root.gameObject));
	}

	public void ShowNextLevelInformation(){
		LevelInformation levelInformation = new LevelInformation(LoadLevelInformationPrefab().transform);
		levelInformation.title.text = "Next Level";
		InjectInfo(levelInformation);
		StartCoroutine(DelayDestroy(levelInformation.root.gameObject));
	}

	/// <summary>
	/// Example: a reward of 12500 is shown with the current culture's group separator ("12,500
	/// coins"), VIP points get a leading plus sign, and the max bet is shown per line.
	/// </summary>
	private void InjectInfo(LevelInformation levelInfo){
		int newUpLevel = GameData.Instance.Level;
		long upReward = GameData.Instance.ComputeLevelUpReward(newUpLevel);
		long vipPoint = GameData.Instance.LevelUpVipPointReward;
		PaylineBet payline = new PaylineBet();
		payline.Setup (40);
		long levelMaxBet = payline.GetLevelMaxOneLineBet(newUpLevel);

		levelInfo.LevelBonus.text = upReward.ToString("N0") + " coins";
		levelInfo.VipPoints.text = "+" + vipPoint;
		levelInfo.MaxBet.text= levelMaxBet + " per line";
	}

	private GameObject LoadLevelInformationPrefab(){
		return GameContext.PresetBundles.Instantiate(PresetGameAssetBundle.gamemenus, this.transform, "Assets/_EvdeNor/Game/Prefab/GameMenus/Tip_Level_Information.prefab");
	}

	public override void OnEvent (LevelInformationEvent e)
	{
		// Event types other than these three are ignored.
		if(e.type == LevelInformationEvent.Type.NextLevel){
			ShowNextLevelInformation();
		}
		else if(e.type == LevelInformationEvent.Type.LevelUp){
			ShowLevelUpInformation();
		}
		else if(e.type == LevelInformationEvent.Type.MaxBet){
			ShowLevelMaxBet();
		}
	}
}

/// <summary>
/// Caches the Text components at fixed child paths of a popup; each path must exist, or Find
/// returns null and GetComponent throws.
/// </summary>
class LevelInformation
{
	public Transform root;
	public Text title;
	public Text LevelBonus;
	public Text VipPoints;
	public Text MaxBet;

	public LevelInformation(Transform root){
		this.root = root;
		title = root.Find("Title").GetComponent<Text>();
		LevelBonus = root.Find("LevelBonus/Value").GetComponent<Text>();
		VipPoints = root.Find("VipPoints/Value").GetComponent<Text>();
		MaxBet = root.Find("MaxBet/Value").GetComponent<Text>();
	}
}
