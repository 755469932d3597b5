/*
 * Builds resource paths under a fixed root and maps integer symbol codes to sprites. ResolveRes
 * prefixes asset_root. SlotsResource stores sprites by code, and FillData uses each sprite's array
 * index as its code.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EvdeNor
{
    public class ResReslover
    {
        public static string asset_root = "EvdeNor/";
        //游戏运行时的资源路径替换
        public static string ResolveRes(string path)
        {
            // For example, "Symbols/a" becomes "EvdeNor/Symbols/a".
            return asset_root + path;
        }
    }

    public class SlotsResource
    {
        Dictionary<int, Sprite> codeToSprite = new Dictionary<int, Sprite>();

        public void Put(int code, Sprite sprite)
        {
            // Dictionary.Add throws on a duplicate code, so calling FillData twice on one instance
            // throws.
            codeToSprite.Add(code, sprite);
        }
        public Sprite GetSymbolSprite(int code)
        {
            // An unknown code throws KeyNotFoundException.
            return codeToSprite[code];
        }

        public void FillData(Sprite[] array)
        {
            // A null array adds nothing.
            if (array == null)
                return;
            for (int i = 0; i < array.Length; i++)
            {
                Put(i, array[i]);
            }
        }
    }
}
