/*
 * Maps bare file names onto a root folder, which by default is Unity's persistent data path, and
 * checks, reads or writes those files through GameFileUtil and File.
 */
using System;
using System.IO;
using UnityEngine;

public class PersisitentFile
{
    public static readonly PersisitentFile Shared = new PersisitentFile(Application.persistentDataPath);

    private string rootPath;

    public PersisitentFile(string rootPath)
    {
        this.rootPath = rootPath;
    }

    public String ResolvePath(String name)
    {
        return Path.Combine(rootPath, name);
    }

    public bool Has(string name)
    {
        return GameFileUtil.Instance.HasFile(ResolvePath(name));
    }

    public void SaveText(string text, string name)
    {
        // WriteAllText creates or overwrites the file; the folder under the root must already
        // exist.
        File.WriteAllText(ResolvePath(name), text);
    }

    public string ReadText(string name)
    {
        return GameFileUtil.Instance.ReadText(ResolvePath(name));
    }
}
