/*
 * Mirror message describing one card action by id and name key, plus three flags.
 */
using UnityEngine;
using Mirror;

public struct O_CardMessage : NetworkMessage
{
    public string cardId;
    public string cardNameKey;
    public bool cardClicking;
    public bool isInstant;
    public bool isPlay;
}
