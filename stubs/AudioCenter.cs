// Stand-in for the AudioCenter native sound plugin (global class AudioCenter).
// Plays nothing. loadSound gives each path a new id (1, 2, 3...) and keeps it until unloadSound;
// playSound appends the sound's path to AudioCenter.playedSounds ("#<id>" for an id that is not
// loaded), which a test can read.
// Only the members the game calls are here.
using System.Collections.Generic;

public static class AudioCenter
{
    // Sounds loaded and not unloaded: id -> path.
    static Dictionary<int, string> loadedSounds = new Dictionary<int, string>();

    // Every sound played, in order, as its path.
    public static List<string> playedSounds = new List<string>();

    private static int lastId;

    public static int loadSound(string path)
    {
        lastId++;
        loadedSounds[lastId] = path;
        return lastId;
    }

    public static void playSound(int id)
    {
        string path;
        if (loadedSounds.TryGetValue(id, out path))
        {
            playedSounds.Add(path);
        }
        else
        {
            playedSounds.Add("#" + id);
        }
    }

    public static void unloadSound(int id)
    {
        loadedSounds.Remove(id);
    }
}
