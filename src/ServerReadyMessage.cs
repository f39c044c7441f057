/*
 * Same shape as ClientReadyMessage: one boolean confirm flag in a Mirror message.
 */
using UnityEngine;
using Mirror;

public struct ServerReadyMessage : NetworkMessage
{
    public bool confirm;
}
