/*
 * Mirror message carrying one integer seed value.
 */
using UnityEngine;
using Mirror;
public struct SyncSeedMessage : NetworkMessage
{
    public int seed;
}
