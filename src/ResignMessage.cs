/*
 * Mirror message whose only payload is a resign-button click flag.
 */
using UnityEngine;
using Mirror;

public struct ResignMessage : NetworkMessage
{
    public bool resingButtonClicking;
}
