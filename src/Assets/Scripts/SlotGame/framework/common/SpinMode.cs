/*
 * Whether a spin was started by hand or by auto spin.
 */
namespace EvdeNor
{
    public enum SpinMode
    {
        Manual,
        Auto
    }
}
