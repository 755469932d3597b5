/*
 * An empty interface for asset bundle managers; it declares no members.
 */
namespace EvdeNor
{
    public interface IAssetBundleManager
    {
    }
}
