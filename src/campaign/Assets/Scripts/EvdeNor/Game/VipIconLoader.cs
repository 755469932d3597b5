/*
 * Loads the VIP badge sprite from the shared preset bundle, picking the file by VIP level plus
 * one, so level value 0 loads badge 1.
 */
using UnityEngine;
using EvdeNor;

public class VipIconLoader
{
    public Sprite Load()
    {
        return Load(GameData.Instance.VipLevel);
    }

    public Sprite Load(VipFeature.VipLevel vipLevel)
    {
        string path = string.Format("Assets/_EvdeNor/Game/Texture/Vip/通用-VIP-徽标{0}-01.png", (int)vipLevel + 1);
        return GameContext.PresetBundles.LoadAsset<Sprite>(PresetGameAssetBundle.share_all, path);
    }
   
}
