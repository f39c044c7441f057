/*
 * Mirror message with two flags, one for deselect clicking and one for discard clicking.
 */
using UnityEngine;
using Mirror;
public struct O_CardsMessage : NetworkMessage
{
    public bool deselectCardClicking;
    public bool discardCardClicking;
}
