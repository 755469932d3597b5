using System;
using System.IO;
using UnityEngine;

// Gives each test a fresh stand-in world with its own persistentDataPath.
static class World
{
    public static string Fresh()
    {
        string dir = Path.Combine(Path.GetTempPath(), "slots-tests", Guid.NewGuid().ToString("N"));
        StandIn.Reset(dir);
        return dir;
    }

    // The same saved data, as a new run of the app reads it.
    public static void Restart(string dir)
    {
        StandIn.Reset(dir);
    }
}
