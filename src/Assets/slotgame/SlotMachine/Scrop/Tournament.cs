using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The slot tournament panel. A tournament runs while its key is in PlayerPrefs; then what the player wins in the
/// slots adds to the player's score, which a static instance hands from one slot scene to the next.
/// </summary>
public class Tournament : MonoBehaviour
{
    public static string mainKey = "key_tournament";

    private static long staticPlayerGet;

    public Text playerGetText;
    private long playerGet;

    /// <summary>
    /// Call on scene start to carry the score over. SaveDataToStaticInstance must run before the
    /// scene is left.
    /// </summary>
    public void SyncDataFromStaticInstance()
    {
        playerGet = staticPlayerGet;
        playerGetText.text = playerGet.ToString("N0");
    }

    public void TryStartTournament()
    {
        // The panel shows only while the PlayerPrefs key exists.
        gameObject.SetActive(PlayerPrefs.HasKey(mainKey));
    }

    public void SaveDataToStaticInstance()
    {
        staticPlayerGet = playerGet;
    }

    public void UpdatePlayerGetFromPlayerData(long win)
    {
        playerGet += win;
        playerGetText.text = playerGet.ToString("N0");
    }
}
