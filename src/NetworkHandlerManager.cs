/*
 * Adds and removes Mirror message handlers on both the server and the client for the game's
 * message types. RegisterHandlers installs one handler per message type and side.
 * UnregisterHandlers removes handlers again by message type. Both methods are static and keep no
 * state of their own, so everything they change lives in Mirror's per-side handler tables, and a
 * later RegisterHandlers call puts entries back after an unregister.
 */
using UnityEngine;
using Mirror;
using UnityEngine.SceneManagement;
using FMODUnity;

public static class NetworkHandlerManager
{
    // Registra todos los handlers del juego.
    public static void RegisterHandlers()
    {
        // ReplaceHandler overwrites any handler already stored for the message type on that side.
        // Calling RegisterHandlers more than once therefore leaves one entry per type. Every body
        // here is empty, so a matching message is received and consumed with no further effect.
        NetworkServer.ReplaceHandler<ClientDataMessage>((conn, msg) => { });
        // Client handlers take only the message. Server handlers also get the sending connection,
        // which is how the server can tell players apart.
        NetworkClient.ReplaceHandler<ClientDataMessage>((msg) => { });

        NetworkServer.ReplaceHandler<ConfirmationMessage>((conn, msg) => { });
        NetworkServer.ReplaceHandler<O_InfoMessage>((conn, msg) => { });

        // Card, card-list, resign and material-readiness messages are received on the server side
        // in this group.
        NetworkServer.ReplaceHandler<O_CardMessage>((conn, msg) => { });
        NetworkServer.ReplaceHandler<O_CardsMessage>((conn, msg) => { });
        NetworkServer.ReplaceHandler<ResignMessage>((conn, msg) => { });
        NetworkServer.ReplaceHandler<ReadyToReceiveMaterialMessage>((conn, msg) => { });
        NetworkServer.ReplaceHandler<ConfirmationMessage>((conn, msg) => { });

        // The client-side set covers game-flow messages, including seed sync and deck shuffle.
        // Some types, such as SyncSeedMessage and O_DeckShuffleMessage, get a handler only on the
        // client.
        NetworkClient.ReplaceHandler<O_InfoMessage>((msg) => { });
        NetworkClient.ReplaceHandler<O_CardMessage>((msg) => { });
        NetworkClient.ReplaceHandler<O_CardsMessage>((msg) => { });
        NetworkClient.ReplaceHandler<ResignMessage>((msg) => { });
        NetworkClient.ReplaceHandler<O_MainTableMaterialMessage>((msg) => { });
        NetworkClient.ReplaceHandler<SyncSeedMessage>((msg) => { });
        NetworkClient.ReplaceHandler<ConfirmationMessage>((msg) => { });
        NetworkClient.ReplaceHandler<O_DeckShuffleMessage>((msg) => { });
        NetworkClient.ReplaceHandler<ServerReadyMessage>((msg) => { });

        // The ready handshake and the dice roll are handled on both sides. Re-registering a type
        // that appeared earlier just replaces the previous entry.
        NetworkServer.ReplaceHandler<ClientReadyMessage>((conn, msg) => { });
        NetworkClient.ReplaceHandler<O_DiceRollMessage>((msg) => { });
        NetworkServer.ReplaceHandler<O_DiceRollMessage>((conn, msg) => { });
        NetworkServer.ReplaceHandler<ClientReadyMessage>((conn, msg) => { });
        NetworkClient.ReplaceHandler<ServerReadyMessage>((msg) => { });

        NetworkServer.ReplaceHandler<RematchRequestMessage>((conn, msg) => { });
        NetworkServer.ReplaceHandler<RematchResponseMessage>((conn, msg) => { });
        NetworkClient.ReplaceHandler<RematchRequestMessage>((msg) => { });
        NetworkClient.ReplaceHandler<RematchResponseMessage>((msg) => { });

        NetworkServer.ReplaceHandler<SceneRequestMessage>((conn, msg) => { });
        NetworkClient.ReplaceHandler<SceneResponseMessage>((msg) => { });
        NetworkServer.ReplaceHandler<SceneResponseMessage>((conn, msg) => { });
        NetworkClient.ReplaceHandler<SceneRequestMessage>((msg) => { });

        // These data messages are one-way: Player2DataMessage is handled only by the server, and
        // Player1DataMessage only by the client.
        NetworkServer.ReplaceHandler<Player2DataMessage>((conn, msg) => { });
        NetworkClient.ReplaceHandler<Player1DataMessage>((msg) => { });

        NetworkServer.ReplaceHandler<ReadyStateMessage>((conn, msg) => { });
        NetworkClient.ReplaceHandler<ReadyStateMessage>((msg) => { });

        NetworkServer.ReplaceHandler<FriendsClientDataMessage>((conn, msg) => { });
        NetworkClient.ReplaceHandler<FriendsClientDataMessage>((msg) => { });

        // HeartbeatMessage is handled on both sides, so either end can receive it.
        NetworkServer.ReplaceHandler<HeartbeatMessage>((conn, msg) => { });
        NetworkClient.ReplaceHandler<HeartbeatMessage>((msg) => { });

        Debug.Log("NetworkHandlerManager - Handlers registered");
    }

    // Elimina los handlers de red
    public static void UnregisterHandlers()
    {
        // Each call removes the handler stored for that type on one side only. The server and
        // client tables are separate, so each side needs its own call.
        NetworkClient.UnregisterHandler<RematchRequestMessage>();
        NetworkClient.UnregisterHandler<RematchResponseMessage>();
        NetworkServer.UnregisterHandler<RematchRequestMessage>();
        NetworkServer.UnregisterHandler<RematchResponseMessage>();

        NetworkServer.UnregisterHandler<ClientReadyMessage>();
        NetworkClient.UnregisterHandler<ServerReadyMessage>();
        NetworkServer.UnregisterHandler<O_DiceRollMessage>();
        NetworkClient.UnregisterHandler<O_DiceRollMessage>();


        NetworkServer.UnregisterHandler<O_DeckShuffleMessage>();

        NetworkServer.UnregisterHandler<O_InfoMessage>();
        NetworkServer.UnregisterHandler<O_CardMessage>();
        NetworkServer.UnregisterHandler<O_CardsMessage>();
        NetworkServer.UnregisterHandler<ResignMessage>();
        NetworkServer.UnregisterHandler<ReadyToReceiveMaterialMessage>();
        NetworkServer.UnregisterHandler<ConfirmationMessage>();

        NetworkClient.UnregisterHandler<O_InfoMessage>();
        NetworkClient.UnregisterHandler<O_CardMessage>();
        NetworkServer.UnregisterHandler<O_CardsMessage>();
        NetworkServer.UnregisterHandler<ResignMessage>();

        NetworkClient.UnregisterHandler<O_MainTableMaterialMessage>();
        NetworkClient.UnregisterHandler<SyncSeedMessage>();
        NetworkServer.UnregisterHandler<ConfirmationMessage>();

        // Until RegisterHandlers runs again, a removed type has no handler on that side.
        NetworkServer.UnregisterHandler<ClientDataMessage>();
        NetworkClient.UnregisterHandler<ClientDataMessage>();

        NetworkServer.UnregisterHandler<SceneRequestMessage>();
        NetworkClient.UnregisterHandler<SceneResponseMessage>();

        NetworkServer.UnregisterHandler<Player2DataMessage>();
        NetworkClient.UnregisterHandler<Player1DataMessage>();

        NetworkServer.UnregisterHandler<ReadyStateMessage>();
        NetworkClient.UnregisterHandler<ReadyStateMessage>();

        NetworkServer.UnregisterHandler<FriendsClientDataMessage>();
        NetworkClient.UnregisterHandler<FriendsClientDataMessage>();

        NetworkClient.UnregisterHandler<SceneResponseMessage>();
        NetworkServer.UnregisterHandler<HeartbeatMessage>();
        NetworkClient.UnregisterHandler<HeartbeatMessage>();

        // The log line marks the end of removal and helps match it against the registration log
        // when tracing scene or session changes.
        Debug.Log("NetworkHandlerManager - Handlers unregistered");
    }

}
