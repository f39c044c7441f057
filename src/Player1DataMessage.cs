/*
 * Mirror message with player 1's name, avatar bytes, two colors and a ready flag.
 */
using UnityEngine;
using Mirror;
public struct Player1DataMessage : NetworkMessage
{
    public string playerName;
    public byte[] playerAvatar;
    public string primaryColor;
    public string secondaryColor;
    public bool isReady;
}
