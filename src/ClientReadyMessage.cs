/*
 * Mirror message whose only payload is one boolean confirm flag.
 */
using UnityEngine;
using Mirror;

public struct ClientReadyMessage : NetworkMessage
{
    public bool confirm;
}
