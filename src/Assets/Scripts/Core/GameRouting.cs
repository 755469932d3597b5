/*
 * Maps target scenes to scene loads and handles the Escape key. The lobby goes through the
 * LoadLobby scene, and every other target goes through LoadSlot with the target held in nextScene.
 * Opening a slot first stores the shared payline bet and the slot's information on GameContext.
 */
using AccessFacebookSdk;
using static AccessStasticsSdk;
using VeldaTix.Framework;
using GameAnalyticsSDK;
using EvdeNor;
using UnityAndroidTookit;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameRouting : MonoBehaviour
{
    public static readonly string LoadLobby = "LoadLobby";
    public static readonly string Lobby = "Lobby";
    public static readonly string LoadSlot = "LoadSlot";
    public static readonly string Slots = "Slots";

    /// <summary>
    /// Static, so it survives the scene change; it is set only for non-lobby targets.
    /// </summary>
    public static string nextScene;

    /// <summary>
    /// Load the loading instead of scene directly.
    /// </summary>
    /// <param name="scene">next scene</param>
    public static void LoadSceneWithLoading(string scene)
    {
        if (scene == Lobby)
        {
            SceneManager.LoadScene(LoadLobby);
        }
        else
        {
            nextScene = scene;
            SceneManager.LoadScene(LoadSlot);
        }
    }

    public static void GoSlotScene(SlotInformation info, PaylineBet paylineBet)
    {
        PaylineBet.SetSharedPaylineBet(paylineBet);
        MonoSingleton<GameContext>.Instance.slotToLoad = info;
        LoadSceneWithLoading(Slots);
    }

    void Update()
    {
        // Unity reports the Android back button as Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                HandleAndroidBack();
            }

            GameContext.slotAudios.Play_ui_click();

            var scene = SceneManager.GetActiveScene();
            var scName = scene.name;
            // The check asks whether the constant contains the active scene's name, so "Lobby"
            // matches and "LoadLobby" does not. In either branch the dialog appears only if
            // SlotMenus.Current is set.
            if (Lobby.Contains(scName))
            {
                if (null != SlotMenus.Current)
                {
                    SlotMenus.Current.ShowExitConfirmDialog();
                }
            }
            else if (Slots.Contains(scName))
            {
                if (null != SlotMenus.Current)
                {
                    SlotMenus.Current.ShowExitToLobbyDialog();
                }
            }
        }
    }

    private void HandleAndroidBack()
    {
    }

    public void BackHome()
    {
        // Android only: asks the current activity to move its task to the background, which leaves
        // the app running.
        AndroidJavaObject jo =
            new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call<bool>("moveTaskToBack", true);
    }
}
