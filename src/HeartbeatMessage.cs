/*
 * Mirror message carrying a single double-precision timestamp.
 */
using UnityEngine;
using Mirror;
public struct HeartbeatMessage : NetworkMessage
{
    public double timestamp;
}
