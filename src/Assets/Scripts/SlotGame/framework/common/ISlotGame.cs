/*
 * An empty marker interface for slot games; it declares no members.
 */
namespace slotgame.toolkit
{
    public interface ISlotGame
    {
    }
}
