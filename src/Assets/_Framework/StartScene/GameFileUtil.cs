/*
 * Shared wrappers over System.IO for reading text and for checking whether files and directories
 * exist, plus conversion of backslashes to forward slashes.
 */
using System;
using System.IO;
using UnityEngine;

public class GameFileUtil
{
    public static readonly GameFileUtil Instance = new GameFileUtil();

    public String ReadText(String path)
    {
        return File.ReadAllText(path);
    }

    public String TranslatePath(String path)
    {
        return path.Replace("\\", "/");
    }

    public bool HasParent(String path)
    {
        string fix = TranslatePath(path);
        // Separators are converted first so that the last '/' marks where the parent begins; a
        // path with no separator gives LastIndexOf -1, and Substring then throws
        // ArgumentOutOfRangeException.
        return HasDir(fix.Substring(0, fix.LastIndexOf('/')));
    }

    public void CreateNotExitsDirForFile(string filePath)
    {
        new FileInfo(filePath).Directory.Create();
    }

    public bool HasDir(String parent, String name)
    {
        return HasDir(Path.Combine(parent, name));
    }

    public bool HasDir(String path)
    {
        return Directory.Exists(path);
    }

    public bool HasFile(String parent, String name)
    {
        return HasFile(Path.Combine(parent, name));
    }

    public bool HasFile(String path)
    {
        return File.Exists(path);
    }
}
