// The stand-in player: the host's part of the game. It registers which views make up each scene, loads the first
// scene (LoadLobby, or the scene named on the command line, as the editor plays the scene it has open) and runs
// frames; typed commands on standard input let a person use the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const string LoadLobby = "Assets/_EvdeNor/Scenes/LoadLobby/";
    const string Slot33 = "Assets/_EvdeNor/Scenes/Slot33_2/";
    const string LoadSlot = "Assets/_EvdeNor/Scenes/LoadSlot/";
    const string Slots = "Assets/_EvdeNor/Scenes/Slots/";

    // The views that make up each scene, instantiated at its roots in this order.
    static readonly Dictionary<string, string[]> scenes = new Dictionary<string, string[]>
    {
        { "LoadLobby", new[] { LoadLobby + "_GameScrop.prefab", LoadLobby + "MonoSingletionRoot.prefab", LoadLobby + "TapCanvas.prefab" } },
        { "Lobby", new[] { "Assets/_EvdeNor/Scenes/Lobby/Lobby.prefab" } },
        { "LoadSlot", new[] { LoadSlot + "Canvas.prefab" } },
        { "Slots", new[] { Slots + "_GameContexts.prefab", Slots + "SlotGameUICanvas.prefab", Slots + "GameCanvas.prefab", Slots + "SlotGameMenus.prefab",
                           Slots + "FloatingOverlayCanvas.prefab", Slots + "BoomCoinsUI.prefab", Slots + "TournamentCanvas.prefab" } },
        { "Slot33_2", new[] { Slot33 + "Canvas.prefab", Slot33 + "SlotGameMenus.prefab", Slot33 + "SlotMachine.prefab" } },
        { "TestOpenSlots3x3", new[] { LoadLobby + "_GameScrop.prefab", LoadLobby + "MonoSingletionRoot.prefab", "Assets/_EvdeNor/Scenes/TestOpenSlots3x3/TestOpenSlots3x3.prefab" } },
    };

    // Registers the scenes and loads the first one.
    public static void Boot(string firstScene = "LoadLobby")
    {
        foreach (var scene in scenes) StandIn.RegisterScene(scene.Key, scene.Value);
        // Started from the 3x3 launcher, as in the project it comes from, its machine scene goes back to the launcher.
        if (firstScene == "TestOpenSlots3x3")
            StandIn.RegisterScene("Slot33_2", Slot33 + "Canvas.prefab", Slot33 + "SlotGameMenus.prefab", Slot33 + "TestOpenSlots3x3.prefab");
        SceneManager.activeSceneChanged += (from, to) => Console.WriteLine("scene: " + to.name);
        SceneManager.LoadScene(firstScene);
        StandIn.RunFrame();
    }

    public static void Main(string[] args)
    {
        StandIn.Reset(null);
        Boot(args.Length > 0 ? args[0] : "LoadLobby");

        string line;
        while (!StandIn.hasQuit && (line = Console.ReadLine()) != null)
        {
            string[] parts = line.Trim().Split(new[] { ' ' }, 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "":
                    break;
                case "click":
                    Click(arg);
                    StandIn.RunFrame();
                    break;
                case "hold":
                    Hold(arg);
                    StandIn.RunFrame();
                    break;
                case "key":
                    KeyCode key;
                    if (Enum.TryParse(arg, true, out key))
                    {
                        StandIn.PressKey(key);
                        StandIn.RunFrame();
                    }
                    else Console.WriteLine("unknown key: " + arg);
                    break;
                case "wait":
                    float seconds;
                    if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Wait(seconds);
                    else Console.WriteLine("wait SECONDS");
                    break;
                case "show":
                    Show(arg);
                    break;
                case "quit":
                    StandIn.Quit();
                    break;
                default:
                    Console.WriteLine("commands: click PATH, hold PATH, key KEY, wait SECONDS, show PATH, quit");
                    break;
            }
        }
        StandIn.Quit();
    }

    // Runs the frames of that many seconds at the pace of the wall clock, which some of the game's counters follow.
    static void Wait(float seconds)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        int frames = (int)Math.Round(seconds / StandIn.frameDeltaTime);
        for (int i = 1; i <= frames && !StandIn.hasQuit; i++)
        {
            StandIn.RunFrame();
            int ahead = (int)(i * StandIn.frameDeltaTime * 1000 - clock.ElapsedMilliseconds);
            if (ahead > 0) System.Threading.Thread.Sleep(ahead);
        }
    }

    static void Click(string path)
    {
        GameObject go = GameObject.Find(path);
        Button button = go == null ? null : go.GetComponent<Button>();
        if (button == null || !button.isActiveAndEnabled || !button.interactable)
        {
            Console.WriteLine("no button to click at " + path);
            return;
        }
        try
        {
            button.onClick.Invoke();
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("Exception: " + e);
        }
    }

    // A long press: pointer down on the object's handlers, the frames of one second, then pointer up and the click
    // that ends it, as the event system sends them.
    static void Hold(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null)
        {
            Console.WriteLine("nothing to hold at " + path);
            return;
        }
        var pointer = new PointerEventData();
        foreach (IPointerDownHandler handler in go.GetComponents<IPointerDownHandler>()) handler.OnPointerDown(pointer);
        Wait(1);
        foreach (IPointerUpHandler handler in go.GetComponents<IPointerUpHandler>()) handler.OnPointerUp(pointer);
        Click(path);
    }

    static void Show(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null)
        {
            Console.WriteLine("nothing active at " + path);
            return;
        }
        foreach (Text text in go.GetComponentsInChildren<Text>())
        {
            string name = text.name;
            for (Transform t = text.transform.parent; t != null && t != go.transform.parent; t = t.parent) name = t.name + "/" + name;
            Console.WriteLine(name + ": " + text.text);
        }
    }
}
