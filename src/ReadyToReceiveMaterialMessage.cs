using UnityEngine;
using Mirror;

/// <summary>
/// Sent by the client when its table is ready; the server answers with O_MainTableMaterialMessage.
/// </summary>
public struct ReadyToReceiveMaterialMessage : NetworkMessage
{
}
