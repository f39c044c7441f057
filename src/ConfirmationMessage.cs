/*
 * Mirror message pairing a message identifier string with a seed confirmation flag.
 */
using UnityEngine;
using Mirror;
public struct ConfirmationMessage : NetworkMessage
{
    public string messageId;
    public bool seedConfirmed;
}
