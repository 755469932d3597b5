/*
 * Lists audio effects by name: lobby music, slots music and spin click.
 */
namespace EvdeNor
{
    public enum EvdeNorAFX
    {
        LobbyBGM,
        SlotsBGM,
        SpinClick
    }
}
