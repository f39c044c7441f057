/*
 * Mirror message carrying concert point counts for player 1 and player 2.
 */
using UnityEngine;
using Mirror;
public struct ConcertPointsMessage : NetworkMessage
{
    public int concertPointsPlayer1;
    public int concertPointsPlayer2;
}
