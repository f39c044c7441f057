/*
 * Mirror message with one turn-button click flag for each of the two players.
 */
using UnityEngine;
using Mirror;
public struct O_InfoMessage : NetworkMessage
{
    public bool turnButtonP1Clicking;
    public bool turnButtonP2Clicking;
}
