/*
 * Mirror message reporting whether the player identified by an integer number is ready.
 */
using Mirror;
public struct ReadyStateMessage : NetworkMessage
{
    public int playerNumber;
    public bool isReady;
}
