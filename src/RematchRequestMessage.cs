/*
 * Two Mirror messages: a request naming its requester, and a response saying whether it was
 * accepted.
 */
using Mirror;

public struct RematchRequestMessage : NetworkMessage
{
    public string requester;
}
public struct RematchResponseMessage : NetworkMessage
{
    public bool accepted;
}
