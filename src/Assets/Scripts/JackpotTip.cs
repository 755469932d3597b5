/*
 * Shows a jackpot-win message in a child GameTip. Show resolves and caches the tip and its Text on
 * first use, fills a rich-text template, then triggers the tip.
 */
using UnityEngine;
using UnityEngine.UI;

public class JackpotTip : MonoBehaviour
{
#pragma warning disable
    private string userName;

    private string jackpotName;

    private long win;

    private string slotName;

    private readonly string format_str = "{0} won the <color=#ff59ffff>{1}</color>\n<size=42 ><color=#ffff00ff>{2}</color></size> in <color=#40efffff>{3}</color>";
	
	private GameTip tip;

    private Text content;

    public void Show(string userName, string jackpotName, long win, string slotName)
    {
		Setup();

        // Win is formatted with thousands separators by the current culture, e.g. 1234567 as
        // 1,234,567.
        content.text = string.Format(format_str, userName, jackpotName, win.ToString("N0"), slotName);

		tip.Tip();
	}

	public GameTip GetGameTip()
	{
		return GetComponentInChildren<GameTip>();
	}

	private void Setup()
	{
		if (tip == null)
		{
			tip = GetComponentInChildren<GameTip>();

			content = tip.gameObject.GetComponentInChildren<Text>();
		}
	}

	void Start()
	{
		Setup();
	}
}
