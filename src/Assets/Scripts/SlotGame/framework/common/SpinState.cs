/*
 * Two spin states: idle or spinning; SpinButton shows STOP while Spinning.
 */
namespace EvdeNor
{
    public enum SpinState
    {
        Idle,
        Spinning
    }
}
