using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// What a person does in the player: boot, click, wait.
static class Play
{
    public static void Click(string path)
    {
        GameObject.Find(path).GetComponent<Button>().onClick.Invoke();
    }

    public static string TextAt(string path)
    {
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    public static bool InScene(string name, float seconds)
    {
        return StandIn.RunUntil(() => SceneManager.GetActiveScene().name == name, seconds);
    }

    // Boots, waits for the Lobby scene and enters it as a guest.
    public static void EnterLobby()
    {
        Program.Boot();
        InScene("Lobby", 10);
        StandIn.RunFrame();
        Click("EnterLobbyCanvas/EnterLobby/Login/AsGuest");
        StandIn.RunSeconds(6);
    }
}
