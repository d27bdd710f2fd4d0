/*
 * Unity event that carries a UfoState argument.
 */
using UnityEngine.Events;

public class EventUfoChangingStateComplete : UnityEvent<UfoState>
{
}
