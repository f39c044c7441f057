/*
 * Same fields as ClientDataMessage; as a separate type, Mirror routes it to its own handler.
 */
using System.Collections.Generic;
using UnityEngine;
using Mirror;
public struct FriendsClientDataMessage : NetworkMessage
{
    public string playerName;
    public byte[] playerAvatar;
    public int playerRank;
    /// <summary>
    /// Keys and values are separate lists, and their lengths aren't checked here.
    /// </summary>
    public List<string> equippedItemsKeys;
    public List<int> equippedItemsValues;
    public string primaryColor;
    public string secondaryColor;
    public string player1Color;
    public string player2Color;
    public List<string> playerCardKeys;
}
