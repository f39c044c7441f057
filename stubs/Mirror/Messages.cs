// Replacement for Mirror (engine messages): the message structs the generated readers and writers name, and NetworkIdentity/NetworkBehaviour.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mirror
{
    public struct TimeSnapshotMessage : NetworkMessage { }
    public struct ReadyMessage : NetworkMessage { }
    public struct NotReadyMessage : NetworkMessage { }
    public struct AddPlayerMessage : NetworkMessage { }
    public struct ObjectSpawnStartedMessage : NetworkMessage { }
    public struct ObjectSpawnFinishedMessage : NetworkMessage { }

    public enum SceneOperation : byte { Normal }

    public struct SceneMessage : NetworkMessage
    {
        public string sceneName;
        public SceneOperation sceneOperation;
        public bool customHandling;
    }

    public struct CommandMessage : NetworkMessage
    {
        public uint netId;
        public byte componentIndex;
        public ushort functionHash;
        public ArraySegment<byte> payload;
    }

    public struct RpcMessage : NetworkMessage
    {
        public uint netId;
        public byte componentIndex;
        public ushort functionHash;
        public ArraySegment<byte> payload;
    }

    public struct SpawnMessage : NetworkMessage
    {
        public uint netId;
        public bool isLocalPlayer;
        public bool isOwner;
        public ulong sceneId;
        public uint assetId;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 scale;
        public ArraySegment<byte> payload;
    }

    public struct ChangeOwnerMessage : NetworkMessage
    {
        public uint netId;
        public bool isOwner;
        public bool isLocalPlayer;
    }

    public struct ObjectDestroyMessage : NetworkMessage { public uint netId; }
    public struct ObjectHideMessage : NetworkMessage { public uint netId; }

    public struct EntityStateMessage : NetworkMessage
    {
        public uint netId;
        public ArraySegment<byte> payload;
    }

    public struct NetworkPingMessage : NetworkMessage
    {
        public double localTime;
        public double predictedTimeAdjusted;
    }

    public struct NetworkPongMessage : NetworkMessage
    {
        public double localTime;
        public double predictionErrorUnadjusted;
        public double predictionErrorAdjusted;
    }

    // A networked object: an id in this process, by which readers find it again.
    public class NetworkIdentity : MonoBehaviour
    {
        public static readonly Dictionary<uint, NetworkIdentity> spawned = new Dictionary<uint, NetworkIdentity>();
        static uint lastId;
        public uint netId { get; private set; }
        public NetworkBehaviour[] NetworkBehaviours => GetComponents<NetworkBehaviour>();

        void Awake()
        {
            // Every identity takes an id at Awake from a counter in this process; Mirror gives
            // netIds only when the server spawns the object and sends them to clients.
            netId = ++lastId;
            spawned[netId] = this;
        }

        void OnDestroy() => spawned.Remove(netId);
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public NetworkIdentity netIdentity => GetComponent<NetworkIdentity>();

        public uint netId
        {
            get
            {
                var i = netIdentity;
                return i == null ? 0 : i.netId;
            }
        }

        public byte ComponentIndex
        {
            get
            {
                var i = netIdentity;
                return i == null ? (byte)0 : (byte)Array.IndexOf(i.NetworkBehaviours, this);
            }
        }
    }

    public readonly struct NetworkBehaviourSyncVar
    {
        public readonly uint netId;
        public readonly byte componentIndex;

        public NetworkBehaviourSyncVar(uint netId, byte componentIndex)
        {
            this.netId = netId;
            this.componentIndex = componentIndex;
        }
    }
}
