/*
 * A screen type with no members beyond what IScreen gives it.
 */
using UnityEngine;

public class SlotMachineScreen : IScreen
{
}
