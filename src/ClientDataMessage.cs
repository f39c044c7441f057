/*
 * Mirror message carrying a player's profile: name, avatar bytes, rank, equipment, colors and card
 * keys.
 */
using UnityEngine;
using Mirror;
using System.Collections.Generic;

public struct ClientDataMessage : NetworkMessage
{
    public string playerName;
    public byte[] playerAvatar;
    public int playerRank;
    /// <summary>
    /// Keys and values travel as separate lists, and nothing here checks that their lengths match.
    /// </summary>
    public List<string> equippedItemsKeys;
    public List<int> equippedItemsValues;
    public string primaryColor;
    public string secondaryColor;
    public string player1Color;
    public string player2Color;
    public List<string> playerCardKeys;
}
