/*
 * Same as Player1DataMessage, but without the ready flag.
 */
using UnityEngine;
using Mirror;
public struct Player2DataMessage : NetworkMessage
{
    public string playerName;
    public byte[] playerAvatar;
    public string primaryColor;
    public string secondaryColor;
}
