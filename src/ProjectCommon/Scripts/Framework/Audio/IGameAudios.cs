/*
 * An empty interface for a game's audio set, typed by its IAFX sound type.
 */
namespace VeldaTix.Framework.Audio
{
    public interface IGameAudios<T> where T : IAFX
    {
    }
}
