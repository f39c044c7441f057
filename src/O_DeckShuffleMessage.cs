/*
 * Mirror message carrying both players' decks as ordered lists of strings.
 */
using System.Collections.Generic;
using Mirror;
using UnityEngine;

public struct O_DeckShuffleMessage : NetworkMessage
{
    public List<string> player1Deck;
    public List<string> player2Deck;
}
