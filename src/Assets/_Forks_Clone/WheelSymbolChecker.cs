/*
 * Records, for each reel, the sequence of symbol ids passed to Update through one shared static
 * instance, and writes each reel's list to its own text file. SetupShared must run before Update
 * or Save, since it allocates the per-reel lists; calling it again discards the earlier history.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class WheelSymbolChecker
{
    //收集轮子：reel0,reel1,reel2,...

    private List<int>[] reelsSymbolHistory;

    public static WheelSymbolChecker checker = new WheelSymbolChecker();
    public WheelSymbolChecker()
    {
    }
    
    public static WheelSymbolChecker SetupShared(int xcount)
    {
        checker.reelsSymbolHistory = new List<int>[xcount];
        for (int i = 0; i < xcount; i++)
        {
            checker.reelsSymbolHistory[i] = new List<int>();
        }

        return checker;
    }

    public void Update(int x, int id)
    {
        reelsSymbolHistory[x].Add(id);
    }

    public void Save()
    {
        for (int i = 0; i < reelsSymbolHistory.Length; i++)
        {
            // One file per reel, wheel0.txt, wheel1.txt and so on, under _Dev/Editor in the
            // project's data path.
            var fileInfo = new FileInfo(Path.Combine(Application.dataPath,
                $"_Dev/Editor/wheel{i}.txt"));
            Save(reelsSymbolHistory[i], fileInfo);
        }
    }

    public void Save(List<int> wheel, FileInfo file)
    {
        var format = new StringBuilder();
        for (int i = 0; i < wheel.Count; i++)
        {
            // Every id is followed by a comma, so ids 3 and 7 are written as "3,7,".
            format.AppendFormat("{0},", wheel[i]);
        }

        byte[] content = Encoding.UTF8.GetBytes(format.ToString());
        // FileInfo.Create overwrites an existing file, so each Save replaces the earlier output.
        FileStream fs = file.Create();
        fs.Write(content, 0, content.Length);
        fs.Close();
        fs.Dispose();
    }
}
