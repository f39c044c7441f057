/*
 * Mirror message naming a main-table material by a string.
 */
using UnityEngine;
using Mirror;
public struct O_MainTableMaterialMessage : NetworkMessage
{
    public string materialName;
}
