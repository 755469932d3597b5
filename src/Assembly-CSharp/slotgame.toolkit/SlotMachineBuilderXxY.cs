/*
 * Declares a MonoBehaviour with no members of its own.
 */
using UnityEngine;

namespace slotgame.toolkit
{
	public class SlotMachineBuilderXxY : MonoBehaviour {
	}
}
