/*
 * Declares Lobby in EvdeNor.SlotConfig, an empty class with no members.
 */
using UnityEngine;

namespace EvdeNor.SlotConfig
{
    public class Lobby
    {

    }
}
