/*
 * Converts each network message type to and from bytes by writing its fields to a Mirror
 * NetworkWriter in a fixed order and reading them back from a NetworkReader in that same order.
 * InitReadWriters then stores these methods, along with the library's serializers for primitives,
 * Unity value types and object references, in the static Writer<T>.write and Reader<T>.read slots,
 * one per type. Generic serialization paths, including the list helpers below, call through those
 * slots. The methods share no state; their only coupling is the byte stream, so each reader must
 * consume exactly what its writer produced, or every later field in the same buffer is misread.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Mirror
{
    // a static class that will be filled with [RuntimeInitializeOnLoad] and
    // register all readers/writers for NetworkReader/Writer.<T> dynamically.
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    public static class GeneratedNetworkCode
    {
        /// <summary>
        /// TimeSnapshotMessage has an empty writer and a reader that returns default. Its body
        /// therefore adds zero bytes to the stream, and the receiver learns nothing from it beyond
        /// the message type itself.
        /// </summary>
        public static TimeSnapshotMessage _Read_mirror_TimeSnapshotMessage(NetworkReader reader) { return default; }
        public static void _Write_mirror_TimeSnapshotMessage(NetworkWriter writer, TimeSnapshotMessage value) { }

        /// <summary>
        /// ReadyMessage uses the same empty pattern: nothing is written, and reading yields a
        /// default struct with no bytes consumed.
        /// </summary>
        public static ReadyMessage _Read_mirror_ReadyMessage(NetworkReader reader) { return default; }
        public static void _Write_mirror_ReadyMessage(NetworkWriter writer, ReadyMessage value) { }

        /// <summary>
        /// NotReadyMessage is also bodiless. It consumes no reader bytes, so it can never shift the
        /// position of data that follows it in a buffer.
        /// </summary>
        public static NotReadyMessage _Read_mirror_NotReadyMessage(NetworkReader reader) { return default; }
        public static void _Write_mirror_NotReadyMessage(NetworkWriter writer, NotReadyMessage value) { }

        /// <summary>
        /// AddPlayerMessage writes and reads nothing. Any field later added to the type would be
        /// dropped silently unless both methods are extended in the same order.
        /// </summary>
        public static AddPlayerMessage _Read_mirror_AddPlayerMessage(NetworkReader reader) { return default; }
        public static void _Write_mirror_AddPlayerMessage(NetworkWriter writer, AddPlayerMessage value) { }

        /// <summary>
        /// Reads the scene name, then the operation byte, then the custom-handling flag. This is
        /// the exact order _Write_mirror_SceneMessage emits them in; moving any line here without
        /// the matching line there makes every later field misread.
        /// </summary>
        public static SceneMessage _Read_mirror_SceneMessage(NetworkReader reader)
        {
            return new SceneMessage
            {
                sceneName = reader.ReadString(),
                sceneOperation = Read_mirror_SceneOperation(reader),
                customHandling = reader.ReadBool()
            };
        }
        /// <summary>
        /// Reads one byte and casts it straight to SceneOperation with no range check. A byte that
        /// matches no defined member yields an undefined enum value instead of throwing, so
        /// receiving code sees whatever number arrived.
        /// </summary>
        public static SceneOperation Read_mirror_SceneOperation(NetworkReader reader) { return (SceneOperation)reader.ReadByte(); }

        /// <summary>
        /// The write order must mirror _Read_mirror_SceneMessage exactly. The enum goes through its
        /// own helper so the encoding stays a single byte in both directions.
        /// </summary>
        public static void _Write_mirror_SceneMessage(NetworkWriter writer, SceneMessage value)
        {
            writer.WriteString(value.sceneName);
            _Write_mirror_SceneOperation(writer, value.sceneOperation);
            writer.WriteBool(value.customHandling);
        }
        /// <summary>
        /// Stores the enum as one byte, and the explicit cast keeps only the low 8 bits. An
        /// underlying value of 256 would therefore be written as 0 and read back as a different
        /// operation.
        /// </summary>
        public static void _Write_mirror_SceneOperation(NetworkWriter writer, SceneOperation value) { writer.WriteByte((byte)value); }

        /// <summary>
        /// The fixed header is a 4-byte netId, a 1-byte component index and a 2-byte function hash,
        /// so 7 bytes come before the size-prefixed payload. The payload must be read last, because
        /// its length comes from its own prefix rather than from the message.
        /// </summary>
        public static CommandMessage _Read_mirror_CommandMessage(NetworkReader reader)
        {
            return new CommandMessage
            {
                netId = reader.ReadUInt(),
                componentIndex = reader.ReadByte(),
                functionHash = reader.ReadUShort(),
                payload = reader.ReadArraySegmentAndSize()
            };
        }
        /// <summary>
        /// Writes the same 7-byte header in the same order the reader expects, then the payload
        /// with its size, so the receiver knows where the arguments end.
        /// </summary>
        public static void _Write_mirror_CommandMessage(NetworkWriter writer, CommandMessage value)
        {
            writer.WriteUInt(value.netId);
            writer.WriteByte(value.componentIndex);
            writer.WriteUShort(value.functionHash);
            writer.WriteArraySegmentAndSize(value.payload);
        }

        /// <summary>
        /// RpcMessage has the same wire layout as CommandMessage: netId, component index, function
        /// hash, then payload. The bytes alone cannot tell the two apart; only the message type
        /// used to dispatch them does.
        /// </summary>
        public static RpcMessage _Read_mirror_RpcMessage(NetworkReader reader)
        {
            return new RpcMessage
            {
                netId = reader.ReadUInt(),
                componentIndex = reader.ReadByte(),
                functionHash = reader.ReadUShort(),
                payload = reader.ReadArraySegmentAndSize()
            };
        }
        /// <summary>
        /// Mirrors _Read_mirror_RpcMessage field for field. If either one changes, the other must
        /// change too, or the receiver will interpret payload bytes as the hash or the index.
        /// </summary>
        public static void _Write_mirror_RpcMessage(NetworkWriter writer, RpcMessage value)
        {
            writer.WriteUInt(value.netId);
            writer.WriteByte(value.componentIndex);
            writer.WriteUShort(value.functionHash);
            writer.WriteArraySegmentAndSize(value.payload);
        }

        /// <summary>
        /// The order is netId, isLocalPlayer, isOwner, sceneId as a ulong, assetId as a uint, then
        /// full position, rotation and scale, and finally the size-prefixed payload. The two flags
        /// here come in the opposite order from ChangeOwnerMessage.
        /// </summary>
        public static SpawnMessage _Read_mirror_SpawnMessage(NetworkReader reader)
        {
            return new SpawnMessage
            {
                netId = reader.ReadUInt(),
                isLocalPlayer = reader.ReadBool(),
                isOwner = reader.ReadBool(),
                sceneId = reader.ReadULong(),
                assetId = reader.ReadUInt(),
                position = reader.ReadVector3(),
                rotation = reader.ReadQuaternion(),
                scale = reader.ReadVector3(),
                payload = reader.ReadArraySegmentAndSize()
            };
        }
        /// <summary>
        /// Transform values are written uncompressed, component by component, in the order
        /// position, rotation, scale. The payload goes last so its length prefix ends the message.
        /// </summary>
        public static void _Write_mirror_SpawnMessage(NetworkWriter writer, SpawnMessage value)
        {
            writer.WriteUInt(value.netId);
            writer.WriteBool(value.isLocalPlayer);
            writer.WriteBool(value.isOwner);
            writer.WriteULong(value.sceneId);
            writer.WriteUInt(value.assetId);
            writer.WriteVector3(value.position);
            writer.WriteQuaternion(value.rotation);
            writer.WriteVector3(value.scale);
            writer.WriteArraySegmentAndSize(value.payload);
        }

        /// <summary>
        /// The flag order here is isOwner first, then isLocalPlayer, which is the reverse of
        /// SpawnMessage. Copying field order from one message to the other would silently swap the
        /// two flags without any read error.
        /// </summary>
        public static ChangeOwnerMessage _Read_mirror_ChangeOwnerMessage(NetworkReader reader)
        {
            return new ChangeOwnerMessage
            {
                netId = reader.ReadUInt(),
                isOwner = reader.ReadBool(),
                isLocalPlayer = reader.ReadBool()
            };
        }
        /// <summary>
        /// The write order must stay netId, isOwner, isLocalPlayer to match the reader above. Both
        /// fields are bools, so a swap would never fail; it would only invert meaning.
        /// </summary>
        public static void _Write_mirror_ChangeOwnerMessage(NetworkWriter writer, ChangeOwnerMessage value)
        {
            writer.WriteUInt(value.netId);
            writer.WriteBool(value.isOwner);
            writer.WriteBool(value.isLocalPlayer);
        }

        /// <summary>
        /// Both spawn-bracketing messages are bodiless: nothing is written, and each reader returns
        /// default without consuming bytes.
        /// </summary>
        public static ObjectSpawnStartedMessage _Read_mirror_ObjectSpawnStartedMessage(NetworkReader reader) { return default; }
        public static void _Write_mirror_ObjectSpawnStartedMessage(NetworkWriter writer, ObjectSpawnStartedMessage value) { }

        public static ObjectSpawnFinishedMessage _Read_mirror_ObjectSpawnFinishedMessage(NetworkReader reader) { return default; }
        public static void _Write_mirror_ObjectSpawnFinishedMessage(NetworkWriter writer, ObjectSpawnFinishedMessage value) { }

        /// <summary>
        /// Carries only the 4-byte netId. Its bytes are identical to ObjectHideMessage's, so only
        /// the message type separates destroy from hide.
        /// </summary>
        public static ObjectDestroyMessage _Read_mirror_ObjectDestroyMessage(NetworkReader reader)
        {
            return new ObjectDestroyMessage
            {
                netId = reader.ReadUInt()
            };
        }
        /// <summary>
        /// Writes the single uint that _Read_mirror_ObjectDestroyMessage consumes.
        /// </summary>
        public static void _Write_mirror_ObjectDestroyMessage(NetworkWriter writer, ObjectDestroyMessage value)
        {
            writer.WriteUInt(value.netId);
        }

        /// <summary>
        /// Same single-netId layout as ObjectDestroyMessage, with exactly 4 bytes of body.
        /// </summary>
        public static ObjectHideMessage _Read_mirror_ObjectHideMessage(NetworkReader reader)
        {
            return new ObjectHideMessage
            {
                netId = reader.ReadUInt()
            };
        }
        public static void _Write_mirror_ObjectHideMessage(NetworkWriter writer, ObjectHideMessage value)
        {
            writer.WriteUInt(value.netId);
        }

        /// <summary>
        /// Reads netId and then the size-prefixed payload. The payload's length prefix, not the
        /// message, sets how many bytes belong to it.
        /// </summary>
        public static EntityStateMessage _Read_mirror_EntityStateMessage(NetworkReader reader)
        {
            return new EntityStateMessage
            {
                netId = reader.ReadUInt(),
                payload = reader.ReadArraySegmentAndSize()
            };
        }
        /// <summary>
        /// Writes netId first so the reader can take the fixed 4 bytes before the variable-length
        /// payload.
        /// </summary>
        public static void _Write_mirror_EntityStateMessage(NetworkWriter writer, EntityStateMessage value)
        {
            writer.WriteUInt(value.netId);
            writer.WriteArraySegmentAndSize(value.payload);
        }

        /// <summary>
        /// Two 8-byte doubles make a 16-byte body: localTime first, then predictedTimeAdjusted.
        /// </summary>
        public static NetworkPingMessage _Read_mirror_NetworkPingMessage(NetworkReader reader)
        {
            return new NetworkPingMessage
            {
                localTime = reader.ReadDouble(),
                predictedTimeAdjusted = reader.ReadDouble()
            };
        }
        /// <summary>
        /// The write order matches the reader: localTime, then predictedTimeAdjusted.
        /// </summary>
        public static void _Write_mirror_NetworkPingMessage(NetworkWriter writer, NetworkPingMessage value)
        {
            writer.WriteDouble(value.localTime);
            writer.WriteDouble(value.predictedTimeAdjusted);
        }

        /// <summary>
        /// Three doubles make 24 bytes. localTime leads, as in NetworkPingMessage, followed by the
        /// unadjusted and then the adjusted prediction error.
        /// </summary>
        public static NetworkPongMessage _Read_mirror_NetworkPongMessage(NetworkReader reader)
        {
            return new NetworkPongMessage
            {
                localTime = reader.ReadDouble(),
                predictionErrorUnadjusted = reader.ReadDouble(),
                predictionErrorAdjusted = reader.ReadDouble()
            };
        }
        /// <summary>
        /// The order must match _Read_mirror_NetworkPongMessage exactly. All three fields are
        /// doubles, so a reorder would swap values without any read failure.
        /// </summary>
        public static void _Write_mirror_NetworkPongMessage(NetworkWriter writer, NetworkPongMessage value)
        {
            writer.WriteDouble(value.localTime);
            writer.WriteDouble(value.predictionErrorUnadjusted);
            writer.WriteDouble(value.predictionErrorAdjusted);
        }

#region Assembly-CSharp.dll
		/// <summary>
		/// The body is a single double timestamp, 8 bytes in all.
		/// </summary>
		public static global::HeartbeatMessage _Read_HeartbeatMessage(Mirror.NetworkReader reader)
		{
			return new global::HeartbeatMessage
			{
				timestamp = reader.ReadDouble()
			};
		}
		
		/// <summary>
		/// Writes the one double the reader above expects.
		/// </summary>
		public static void _Write_HeartbeatMessage(Mirror.NetworkWriter writer, global::HeartbeatMessage value)
		{
			writer.WriteDouble(value.timestamp);
		}
		
		/// <summary>
		/// Two ints, player 1 first, make an 8-byte body. Swapping the two lines in either method
		/// would exchange the players' points silently.
		/// </summary>
		public static global::ConcertPointsMessage _Read_ConcertPointsMessage(Mirror.NetworkReader reader)
		{
			return new global::ConcertPointsMessage
			{
				concertPointsPlayer1 = reader.ReadInt(),
				concertPointsPlayer2 = reader.ReadInt()
			};
		}
		
		/// <summary>
		/// Writes concertPointsPlayer1 before concertPointsPlayer2, matching the reader.
		/// </summary>
		public static void _Write_ConcertPointsMessage(Mirror.NetworkWriter writer, global::ConcertPointsMessage value)
		{
			writer.WriteInt(value.concertPointsPlayer1);
			writer.WriteInt(value.concertPointsPlayer2);
		}
		
		/// <summary>
		/// Reads the name string, the avatar as a size-prefixed byte array, then the primary and
		/// secondary color strings. Unlike Player1DataMessage, it has no trailing ready flag.
		/// </summary>
		public static global::Player2DataMessage _Read_Player2DataMessage(Mirror.NetworkReader reader)
		{
			return new global::Player2DataMessage
			{
				playerName = reader.ReadString(),
				playerAvatar = reader.ReadBytesAndSize(),
				primaryColor = reader.ReadString(),
				secondaryColor = reader.ReadString()
			};
		}
		
		/// <summary>
		/// The write order must match _Read_Player2DataMessage. The avatar's size prefix tells the
		/// reader where the color strings begin.
		/// </summary>
		public static void _Write_Player2DataMessage(Mirror.NetworkWriter writer, global::Player2DataMessage value)
		{
			writer.WriteString(value.playerName);
			writer.WriteBytesAndSize(value.playerAvatar);
			writer.WriteString(value.primaryColor);
			writer.WriteString(value.secondaryColor);
		}
		
		/// <summary>
		/// This layout is Player2DataMessage plus a trailing isReady bool. Decoding one type's
		/// bytes with the other's reader would leave that byte unread or read one past the body.
		/// </summary>
		public static global::Player1DataMessage _Read_Player1DataMessage(Mirror.NetworkReader reader)
		{
			return new global::Player1DataMessage
			{
				playerName = reader.ReadString(),
				playerAvatar = reader.ReadBytesAndSize(),
				primaryColor = reader.ReadString(),
				secondaryColor = reader.ReadString(),
				isReady = reader.ReadBool()
			};
		}
		
		/// <summary>
		/// Writes the four shared fields in the Player2 order, then appends isReady last.
		/// </summary>
		public static void _Write_Player1DataMessage(Mirror.NetworkWriter writer, global::Player1DataMessage value)
		{
			writer.WriteString(value.playerName);
			writer.WriteBytesAndSize(value.playerAvatar);
			writer.WriteString(value.primaryColor);
			writer.WriteString(value.secondaryColor);
			writer.WriteBool(value.isReady);
		}
		
		/// <summary>
		/// Reads an int player number, then a bool ready flag.
		/// </summary>
		public static global::ReadyStateMessage _Read_ReadyStateMessage(Mirror.NetworkReader reader)
		{
			return new global::ReadyStateMessage
			{
				playerNumber = reader.ReadInt(),
				isReady = reader.ReadBool()
			};
		}
		
		/// <summary>
		/// Writes the player number before the flag, matching _Read_ReadyStateMessage.
		/// </summary>
		public static void _Write_ReadyStateMessage(Mirror.NetworkWriter writer, global::ReadyStateMessage value)
		{
			writer.WriteInt(value.playerNumber);
			writer.WriteBool(value.isReady);
		}

        /// <summary>
        /// Reads ten fields in a fixed sequence, including three lists decoded through the list
        /// helpers. The equipped keys and values are two independent lists, each with its own
        /// count, so pairing them by index is left to the code that builds and consumes this
        /// message.
        /// </summary>
        public static global::FriendsClientDataMessage _Read_FriendsClientDataMessage(Mirror.NetworkReader reader)
		{
			return new global::FriendsClientDataMessage
			{
				playerName = reader.ReadString(),
				playerAvatar = reader.ReadBytesAndSize(),
				playerRank = reader.ReadInt(),
				equippedItemsKeys = _Read_System_Collections_Generic_List_1_System_String(reader),
				equippedItemsValues = _Read_System_Collections_Generic_List_1_System_Int32(reader),
				primaryColor = reader.ReadString(),
				secondaryColor = reader.ReadString(),
				player1Color = reader.ReadString(),
				player2Color = reader.ReadString(),
				playerCardKeys = _Read_System_Collections_Generic_List_1_System_String(reader)
			};
		}
		
		/// <summary>
		/// Delegates to reader.ReadList&lt;string&gt;, which decodes each element through the
		/// Reader&lt;string&gt;.read slot that InitReadWriters fills.
		/// </summary>
		public static List<string> _Read_System_Collections_Generic_List_1_System_String(Mirror.NetworkReader reader)
		{
			return reader.ReadList<string>();
		}
		
		/// <summary>
		/// Delegates to reader.ReadList&lt;int&gt;, which relies on the Reader&lt;int&gt;.read
		/// registration made in InitReadWriters.
		/// </summary>
		public static List<int> _Read_System_Collections_Generic_List_1_System_Int32(Mirror.NetworkReader reader)
		{
			return reader.ReadList<int>();
		}
		
		/// <summary>
		/// Must emit exactly the sequence _Read_FriendsClientDataMessage consumes: name, avatar,
		/// rank, key list, value list, four color strings, then the card key list.
		/// </summary>
		public static void _Write_FriendsClientDataMessage(Mirror.NetworkWriter writer, global::FriendsClientDataMessage value)
		{
			writer.WriteString(value.playerName);
			writer.WriteBytesAndSize(value.playerAvatar);
			writer.WriteInt(value.playerRank);
			_Write_System_Collections_Generic_List_1_System_String(writer, value.equippedItemsKeys);
			_Write_System_Collections_Generic_List_1_System_Int32(writer, value.equippedItemsValues);
			writer.WriteString(value.primaryColor);
			writer.WriteString(value.secondaryColor);
			writer.WriteString(value.player1Color);
			writer.WriteString(value.player2Color);
			_Write_System_Collections_Generic_List_1_System_String(writer, value.playerCardKeys);
		}
		
		/// <summary>
		/// Passes the list to writer.WriteList&lt;string&gt;. Each element is written through
		/// Writer&lt;string&gt;.write, so that slot must be assigned before this runs.
		/// </summary>
		public static void _Write_System_Collections_Generic_List_1_System_String(Mirror.NetworkWriter writer, List<string> value)
		{
			writer.WriteList<string>(value);
		}
		
		/// <summary>
		/// Passes the list to writer.WriteList&lt;int&gt;, whose elements go through
		/// Writer&lt;int&gt;.write.
		/// </summary>
		public static void _Write_System_Collections_Generic_List_1_System_Int32(Mirror.NetworkWriter writer, List<int> value)
		{
			writer.WriteList<int>(value);
		}
		
		/// <summary>
		/// The body is a single requester string.
		/// </summary>
		public static global::RematchRequestMessage _Read_RematchRequestMessage(Mirror.NetworkReader reader)
		{
			return new global::RematchRequestMessage
			{
				requester = reader.ReadString()
			};
		}
		
		/// <summary>
		/// Writes the requester string that the reader above consumes.
		/// </summary>
		public static void _Write_RematchRequestMessage(Mirror.NetworkWriter writer, global::RematchRequestMessage value)
		{
			writer.WriteString(value.requester);
		}
		
		/// <summary>
		/// The body is a single accepted flag.
		/// </summary>
		public static global::RematchResponseMessage _Read_RematchResponseMessage(Mirror.NetworkReader reader)
		{
			return new global::RematchResponseMessage
			{
				accepted = reader.ReadBool()
			};
		}
		
		/// <summary>
		/// Writes the one bool that _Read_RematchResponseMessage reads.
		/// </summary>
		public static void _Write_RematchResponseMessage(Mirror.NetworkWriter writer, global::RematchResponseMessage value)
		{
			writer.WriteBool(value.accepted);
		}
		
		/// <summary>
		/// Reads two string lists, player1Deck first. Each list carries its own count, so the two
		/// decks may differ in length.
		/// </summary>
		public static global::O_DeckShuffleMessage _Read_O_DeckShuffleMessage(Mirror.NetworkReader reader)
		{
			return new global::O_DeckShuffleMessage
			{
				player1Deck = _Read_System_Collections_Generic_List_1_System_String(reader),
				player2Deck = _Read_System_Collections_Generic_List_1_System_String(reader)
			};
		}
		
		/// <summary>
		/// Writes player1Deck before player2Deck. Reversing the order on only one side would hand
		/// each player the other's deck.
		/// </summary>
		public static void _Write_O_DeckShuffleMessage(Mirror.NetworkWriter writer, global::O_DeckShuffleMessage value)
		{
			_Write_System_Collections_Generic_List_1_System_String(writer, value.player1Deck);
			_Write_System_Collections_Generic_List_1_System_String(writer, value.player2Deck);
		}
		
		/// <summary>
		/// Reads two int rolls, player 1 first, then the confirm and ready flags, in that order.
		/// </summary>
		public static global::O_DiceRollMessage _Read_O_DiceRollMessage(Mirror.NetworkReader reader)
		{
			return new global::O_DiceRollMessage
			{
				player1Roll = reader.ReadInt(),
				player2Roll = reader.ReadInt(),
				confirm = reader.ReadBool(),
				ready = reader.ReadBool()
			};
		}
		
		/// <summary>
		/// Writes the order reader-side code expects: both rolls, then confirm, then ready.
		/// </summary>
		public static void _Write_O_DiceRollMessage(Mirror.NetworkWriter writer, global::O_DiceRollMessage value)
		{
			writer.WriteInt(value.player1Roll);
			writer.WriteInt(value.player2Roll);
			writer.WriteBool(value.confirm);
			writer.WriteBool(value.ready);
		}
		
		/// <summary>
		/// Reads two bools, the P1 button state and then the P2 button state.
		/// </summary>
		public static global::O_InfoMessage _Read_O_InfoMessage(Mirror.NetworkReader reader)
		{
			return new global::O_InfoMessage
			{
				turnButtonP1Clicking = reader.ReadBool(),
				turnButtonP2Clicking = reader.ReadBool()
			};
		}
		
		/// <summary>
		/// Writes the P1 flag before the P2 flag, matching the reader.
		/// </summary>
		public static void _Write_O_InfoMessage(Mirror.NetworkWriter writer, global::O_InfoMessage value)
		{
			writer.WriteBool(value.turnButtonP1Clicking);
			writer.WriteBool(value.turnButtonP2Clicking);
		}
		
		/// <summary>
		/// The body is a single int seed, 4 bytes.
		/// </summary>
		public static global::SyncSeedMessage _Read_SyncSeedMessage(Mirror.NetworkReader reader)
		{
			return new global::SyncSeedMessage
			{
				seed = reader.ReadInt()
			};
		}
		
		/// <summary>
		/// Writes the one int that _Read_SyncSeedMessage consumes.
		/// </summary>
		public static void _Write_SyncSeedMessage(Mirror.NetworkWriter writer, global::SyncSeedMessage value)
		{
			writer.WriteInt(value.seed);
		}
		
		/// <summary>
		/// Reads cardId and cardNameKey as strings, then cardClicking, isInstant and isPlay as
		/// bools. The three flags have the same type, so a reorder would swap their meanings
		/// without any error.
		/// </summary>
		public static global::O_CardMessage _Read_O_CardMessage(Mirror.NetworkReader reader)
		{
			return new global::O_CardMessage
			{
				cardId = reader.ReadString(),
				cardNameKey = reader.ReadString(),
				cardClicking = reader.ReadBool(),
				isInstant = reader.ReadBool(),
				isPlay = reader.ReadBool()
			};
		}
		
		/// <summary>
		/// Write order must be cardId, cardNameKey, cardClicking, isInstant, isPlay to match the
		/// reader.
		/// </summary>
		public static void _Write_O_CardMessage(Mirror.NetworkWriter writer, global::O_CardMessage value)
		{
			writer.WriteString(value.cardId);
			writer.WriteString(value.cardNameKey);
			writer.WriteBool(value.cardClicking);
			writer.WriteBool(value.isInstant);
			writer.WriteBool(value.isPlay);
		}
		
		/// <summary>
		/// Reads the deselect flag, then the discard flag.
		/// </summary>
		public static global::O_CardsMessage _Read_O_CardsMessage(Mirror.NetworkReader reader)
		{
			return new global::O_CardsMessage
			{
				deselectCardClicking = reader.ReadBool(),
				discardCardClicking = reader.ReadBool()
			};
		}
		
		/// <summary>
		/// Writes deselectCardClicking before discardCardClicking, matching the reader.
		/// </summary>
		public static void _Write_O_CardsMessage(Mirror.NetworkWriter writer, global::O_CardsMessage value)
		{
			writer.WriteBool(value.deselectCardClicking);
			writer.WriteBool(value.discardCardClicking);
		}
		
		/// <summary>
		/// The body is the single resingButtonClicking flag.
		/// </summary>
		public static global::ResignMessage _Read_ResignMessage(Mirror.NetworkReader reader)
		{
			return new global::ResignMessage
			{
				resingButtonClicking = reader.ReadBool()
			};
		}
		
		/// <summary>
		/// Writes the one bool that _Read_ResignMessage reads.
		/// </summary>
		public static void _Write_ResignMessage(Mirror.NetworkWriter writer, global::ResignMessage value)
		{
			writer.WriteBool(value.resingButtonClicking);
		}
		
		/// <summary>
		/// The body is one materialName string.
		/// </summary>
		public static global::O_MainTableMaterialMessage _Read_O_MainTableMaterialMessage(Mirror.NetworkReader reader)
		{
			return new global::O_MainTableMaterialMessage
			{
				materialName = reader.ReadString()
			};
		}
		
		/// <summary>
		/// Writes materialName, the only field the reader consumes.
		/// </summary>
		public static void _Write_O_MainTableMaterialMessage(Mirror.NetworkWriter writer, global::O_MainTableMaterialMessage value)
		{
			writer.WriteString(value.materialName);
		}

        /// <summary>
        /// Bodiless: reading returns default and consumes nothing, just as the writer below emits
        /// nothing.
        /// </summary>
        public static global::ReadyToReceiveMaterialMessage _Read_ReadyToReceiveMaterialMessage(Mirror.NetworkReader reader)
		{
			return default;
		}
		
		public static void _Write_ReadyToReceiveMaterialMessage(Mirror.NetworkWriter writer, global::ReadyToReceiveMaterialMessage value)
		{
		}
		
		/// <summary>
		/// Reads messageId as a string, then the seedConfirmed flag.
		/// </summary>
		public static global::ConfirmationMessage _Read_ConfirmationMessage(Mirror.NetworkReader reader)
		{
			return new global::ConfirmationMessage
			{
				messageId = reader.ReadString(),
				seedConfirmed = reader.ReadBool()
			};
		}
		
		/// <summary>
		/// Writes messageId before seedConfirmed, matching the reader.
		/// </summary>
		public static void _Write_ConfirmationMessage(Mirror.NetworkWriter writer, global::ConfirmationMessage value)
		{
			writer.WriteString(value.messageId);
			writer.WriteBool(value.seedConfirmed);
		}
		
		/// <summary>
		/// The wire layout is identical, field for field, to FriendsClientDataMessage. Only the
		/// registered message type decides which of the two a given buffer is decoded as.
		/// </summary>
		public static global::ClientDataMessage _Read_ClientDataMessage(Mirror.NetworkReader reader)
		{
			return new global::ClientDataMessage
			{
				playerName = reader.ReadString(),
				playerAvatar = reader.ReadBytesAndSize(),
				playerRank = reader.ReadInt(),
				equippedItemsKeys = _Read_System_Collections_Generic_List_1_System_String(reader),
				equippedItemsValues = _Read_System_Collections_Generic_List_1_System_Int32(reader),
				primaryColor = reader.ReadString(),
				secondaryColor = reader.ReadString(),
				player1Color = reader.ReadString(),
				player2Color = reader.ReadString(),
				playerCardKeys = _Read_System_Collections_Generic_List_1_System_String(reader)
			};
		}
		
		/// <summary>
		/// Uses the same ten-field order as _Write_FriendsClientDataMessage. A change to either
		/// layout does not carry over to the other automatically.
		/// </summary>
		public static void _Write_ClientDataMessage(Mirror.NetworkWriter writer, global::ClientDataMessage value)
		{
			writer.WriteString(value.playerName);
			writer.WriteBytesAndSize(value.playerAvatar);
			writer.WriteInt(value.playerRank);
			_Write_System_Collections_Generic_List_1_System_String(writer, value.equippedItemsKeys);
			_Write_System_Collections_Generic_List_1_System_Int32(writer, value.equippedItemsValues);
			writer.WriteString(value.primaryColor);
			writer.WriteString(value.secondaryColor);
			writer.WriteString(value.player1Color);
			writer.WriteString(value.player2Color);
			_Write_System_Collections_Generic_List_1_System_String(writer, value.playerCardKeys);
		}
		
		/// <summary>
		/// The body is one confirm bool, the same bytes as ServerReadyMessage.
		/// </summary>
		public static global::ClientReadyMessage _Read_ClientReadyMessage(Mirror.NetworkReader reader)
		{
			return new global::ClientReadyMessage
			{
				confirm = reader.ReadBool()
			};
		}
		
		public static void _Write_ClientReadyMessage(Mirror.NetworkWriter writer, global::ClientReadyMessage value)
		{
			writer.WriteBool(value.confirm);
		}
		
		/// <summary>
		/// Its layout matches ClientReadyMessage: a single confirm flag.
		/// </summary>
		public static global::ServerReadyMessage _Read_ServerReadyMessage(Mirror.NetworkReader reader)
		{
			return new global::ServerReadyMessage
			{
				confirm = reader.ReadBool()
			};
		}
		
		public static void _Write_ServerReadyMessage(Mirror.NetworkWriter writer, global::ServerReadyMessage value)
		{
			writer.WriteBool(value.confirm);
		}
		
		/// <summary>
		/// Reads the requested scene as an int, then the ready flag.
		/// </summary>
		public static global::SceneRequestMessage _Read_SceneRequestMessage(Mirror.NetworkReader reader)
		{
			return new global::SceneRequestMessage
			{
				requestedScene = reader.ReadInt(),
				isReady = reader.ReadBool()
			};
		}
		
		public static void _Write_SceneRequestMessage(Mirror.NetworkWriter writer, global::SceneRequestMessage value)
		{
			writer.WriteInt(value.requestedScene);
			writer.WriteBool(value.isReady);
		}
		
		/// <summary>
		/// Same int-then-bool layout as SceneRequestMessage, with currentScene in the int position.
		/// </summary>
		public static global::SceneResponseMessage _Read_SceneResponseMessage(Mirror.NetworkReader reader)
		{
			return new global::SceneResponseMessage
			{
				currentScene = reader.ReadInt(),
				isReady = reader.ReadBool()
			};
		}
		
		public static void _Write_SceneResponseMessage(Mirror.NetworkWriter writer, global::SceneResponseMessage value)
		{
			writer.WriteInt(value.currentScene);
			writer.WriteBool(value.isReady);
		}
#endregion

        /// <summary>
        /// Runs once, before the first scene loads, so every slot is filled before any object in
        /// that scene can serialize. Each line overwrites whatever delegate that type's static slot
        /// held, so the last assignment for a type wins. The order of lines inside this method does
        /// not matter, because no delegate runs until serialization starts.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void InitReadWriters()
        {
            // Each primitive gets two entries: the plain reader/writer and a separate Nullable
            // variant for T?. The nullable encoding is a different method, so T and T? are not
            // interchangeable on the wire.
            Writer<byte>.write = (writer, value) => writer.WriteByte(value);
            Writer<byte?>.write = (writer, value) => writer.WriteByteNullable(value);
            Writer<sbyte>.write = (writer, value) => writer.WriteSByte(value);
            Writer<sbyte?>.write = (writer, value) => writer.WriteSByteNullable(value);
            Writer<char>.write = (writer, value) => writer.WriteChar(value);
            Writer<char?>.write = (writer, value) => writer.WriteCharNullable(value);
            Writer<bool>.write = (writer, value) => writer.WriteBool(value);
            Writer<bool?>.write = (writer, value) => writer.WriteBoolNullable(value);
            Writer<short>.write = (writer, value) => writer.WriteShort(value);
            Writer<short?>.write = (writer, value) => writer.WriteShortNullable(value);
            Writer<ushort>.write = (writer, value) => writer.WriteUShort(value);
            Writer<ushort?>.write = (writer, value) => writer.WriteUShortNullable(value);
            Writer<int>.write = (writer, value) => writer.WriteInt(value);
            Writer<int?>.write = (writer, value) => writer.WriteIntNullable(value);
            Writer<uint>.write = (writer, value) => writer.WriteUInt(value);
            Writer<uint?>.write = (writer, value) => writer.WriteUIntNullable(value);
            Writer<long>.write = (writer, value) => writer.WriteLong(value);
            Writer<long?>.write = (writer, value) => writer.WriteLongNullable(value);
            Writer<ulong>.write = (writer, value) => writer.WriteULong(value);
            Writer<ulong?>.write = (writer, value) => writer.WriteULongNullable(value);
            Writer<float>.write = (writer, value) => writer.WriteFloat(value);
            Writer<float?>.write = (writer, value) => writer.WriteFloatNullable(value);
            Writer<double>.write = (writer, value) => writer.WriteDouble(value);
            Writer<double?>.write = (writer, value) => writer.WriteDoubleNullable(value);
            Writer<decimal>.write = (writer, value) => writer.WriteDecimal(value);
            Writer<decimal?>.write = (writer, value) => writer.WriteDecimalNullable(value);
            Writer<string>.write = (writer, value) => writer.WriteString(value);
            // byte[] and ArraySegment<byte> use the size-prefixed forms, the same calls the avatar
            // and payload fields use above, so generic and direct serialization produce identical
            // bytes.
            Writer<byte[]>.write = (writer, value) => writer.WriteBytesAndSize(value);
            Writer<ArraySegment<byte>>.write = (writer, value) => writer.WriteArraySegmentAndSize(value);
            Writer<Vector2>.write = (writer, value) => writer.WriteVector2(value);
            Writer<Vector2?>.write = (writer, value) => writer.WriteVector2Nullable(value);
            Writer<Vector3>.write = (writer, value) => writer.WriteVector3(value);
            Writer<Vector3?>.write = (writer, value) => writer.WriteVector3Nullable(value);
            Writer<Vector4>.write = (writer, value) => writer.WriteVector4(value);
            Writer<Vector4?>.write = (writer, value) => writer.WriteVector4Nullable(value);
            Writer<Vector2Int>.write = (writer, value) => writer.WriteVector2Int(value);
            Writer<Vector2Int?>.write = (writer, value) => writer.WriteVector2IntNullable(value);
            Writer<Vector3Int>.write = (writer, value) => writer.WriteVector3Int(value);
            Writer<Vector3Int?>.write = (writer, value) => writer.WriteVector3IntNullable(value);
            Writer<Color>.write = (writer, value) => writer.WriteColor(value);
            Writer<Color?>.write = (writer, value) => writer.WriteColorNullable(value);
            Writer<Color32>.write = (writer, value) => writer.WriteColor32(value);
            Writer<Color32?>.write = (writer, value) => writer.WriteColor32Nullable(value);
            Writer<Quaternion>.write = (writer, value) => writer.WriteQuaternion(value);
            Writer<Quaternion?>.write = (writer, value) => writer.WriteQuaternionNullable(value);
            Writer<Rect>.write = (writer, value) => writer.WriteRect(value);
            Writer<Rect?>.write = (writer, value) => writer.WriteRectNullable(value);
            Writer<Plane>.write = (writer, value) => writer.WritePlane(value);
            Writer<Plane?>.write = (writer, value) => writer.WritePlaneNullable(value);
            Writer<Ray>.write = (writer, value) => writer.WriteRay(value);
            Writer<Ray?>.write = (writer, value) => writer.WriteRayNullable(value);
            Writer<LayerMask>.write = (writer, value) => writer.WriteLayerMask(value);
            Writer<LayerMask?>.write = (writer, value) => writer.WriteLayerMaskNullable(value);
            Writer<Matrix4x4>.write = (writer, value) => writer.WriteMatrix4x4(value);
            Writer<Matrix4x4?>.write = (writer, value) => writer.WriteMatrix4x4Nullable(value);
            Writer<Guid>.write = (writer, value) => writer.WriteGuid(value);
            Writer<Guid?>.write = (writer, value) => writer.WriteGuidNullable(value);
            // Identity, component, Transform and GameObject references go through the library's
            // reference writers rather than being copied field by field.
            Writer<NetworkIdentity>.write = (writer, value) => writer.WriteNetworkIdentity(value);
            Writer<NetworkBehaviour>.write = (writer, value) => writer.WriteNetworkBehaviour(value);
            Writer<Transform>.write = (writer, value) => writer.WriteTransform(value);
            Writer<GameObject>.write = (writer, value) => writer.WriteGameObject(value);
            Writer<Uri>.write = (writer, value) => writer.WriteUri(value);
            Writer<Texture2D>.write = (writer, value) => writer.WriteTexture2D(value);
            Writer<Sprite>.write = (writer, value) => writer.WriteSprite(value);
            Writer<DateTime>.write = (writer, value) => writer.WriteDateTime(value);
            Writer<DateTime?>.write = (writer, value) => writer.WriteDateTimeNullable(value);
            // Message writers are assigned as method groups. Each signature (NetworkWriter, T)
            // matches the slot's delegate type for that T.
            Writer<TimeSnapshotMessage>.write = _Write_mirror_TimeSnapshotMessage;
            Writer<ReadyMessage>.write = _Write_mirror_ReadyMessage;
            Writer<NotReadyMessage>.write = _Write_mirror_NotReadyMessage;
            Writer<AddPlayerMessage>.write = _Write_mirror_AddPlayerMessage;
            Writer<SceneMessage>.write = _Write_mirror_SceneMessage;
            // SceneOperation gets its own slot, so generic code writes it with the same
            // single-byte encoding SceneMessage uses.
            Writer<SceneOperation>.write = _Write_mirror_SceneOperation;
            Writer<CommandMessage>.write = _Write_mirror_CommandMessage;
            Writer<RpcMessage>.write = _Write_mirror_RpcMessage;
            Writer<SpawnMessage>.write = _Write_mirror_SpawnMessage;
            Writer<ChangeOwnerMessage>.write = _Write_mirror_ChangeOwnerMessage;
            Writer<ObjectSpawnStartedMessage>.write = _Write_mirror_ObjectSpawnStartedMessage;
            Writer<ObjectSpawnFinishedMessage>.write = _Write_mirror_ObjectSpawnFinishedMessage;
            Writer<ObjectDestroyMessage>.write = _Write_mirror_ObjectDestroyMessage;
            Writer<ObjectHideMessage>.write = _Write_mirror_ObjectHideMessage;
            Writer<EntityStateMessage>.write = _Write_mirror_EntityStateMessage;
            Writer<NetworkPingMessage>.write = _Write_mirror_NetworkPingMessage;
            Writer<NetworkPongMessage>.write = _Write_mirror_NetworkPongMessage;
            // From here the game's own messages are registered, so sending one through the generic
            // path uses the methods defined above.
            Writer<global::HeartbeatMessage>.write = _Write_HeartbeatMessage;
            Writer<global::ConcertPointsMessage>.write = _Write_ConcertPointsMessage;
            Writer<global::Player2DataMessage>.write = _Write_Player2DataMessage;
            Writer<global::Player1DataMessage>.write = _Write_Player1DataMessage;
            Writer<global::ReadyStateMessage>.write = _Write_ReadyStateMessage;
            Writer<global::FriendsClientDataMessage>.write = _Write_FriendsClientDataMessage;
            // These list slots let generic code serialize List<string> and List<int> with the same
            // helpers the message methods call directly.
            Writer<List<string>>.write = _Write_System_Collections_Generic_List_1_System_String;
            Writer<List<int>>.write = _Write_System_Collections_Generic_List_1_System_Int32;
            Writer<global::RematchRequestMessage>.write = _Write_RematchRequestMessage;
            Writer<global::RematchResponseMessage>.write = _Write_RematchResponseMessage;
            Writer<global::O_DeckShuffleMessage>.write = _Write_O_DeckShuffleMessage;
            Writer<global::O_DiceRollMessage>.write = _Write_O_DiceRollMessage;
            Writer<global::O_InfoMessage>.write = _Write_O_InfoMessage;
            Writer<global::SyncSeedMessage>.write = _Write_SyncSeedMessage;
            Writer<global::O_CardMessage>.write = _Write_O_CardMessage;
            Writer<global::O_CardsMessage>.write = _Write_O_CardsMessage;
            Writer<global::ResignMessage>.write = _Write_ResignMessage;
            Writer<global::O_MainTableMaterialMessage>.write = _Write_O_MainTableMaterialMessage;
            Writer<global::ReadyToReceiveMaterialMessage>.write = _Write_ReadyToReceiveMaterialMessage;
            Writer<global::ConfirmationMessage>.write = _Write_ConfirmationMessage;
            Writer<global::ClientDataMessage>.write = _Write_ClientDataMessage;
            Writer<global::ClientReadyMessage>.write = _Write_ClientReadyMessage;
            Writer<global::ServerReadyMessage>.write = _Write_ServerReadyMessage;
            Writer<global::SceneRequestMessage>.write = _Write_SceneRequestMessage;
            Writer<global::SceneResponseMessage>.write = _Write_SceneResponseMessage;

            // The reader registrations mirror the writer list above. Each Reader<T>.read must
            // decode exactly what the matching Writer<T>.write produced.
            Reader<byte>.read = (reader) => reader.ReadByte();
            Reader<byte?>.read = (reader) => reader.ReadByteNullable();
            Reader<sbyte>.read = (reader) => reader.ReadSByte();
            Reader<sbyte?>.read = (reader) => reader.ReadSByteNullable();
            Reader<char>.read = (reader) => reader.ReadChar();
            Reader<char?>.read = (reader) => reader.ReadCharNullable();
            Reader<bool>.read = (reader) => reader.ReadBool();
            Reader<bool?>.read = (reader) => reader.ReadBoolNullable();
            Reader<short>.read = (reader) => reader.ReadShort();
            Reader<short?>.read = (reader) => reader.ReadShortNullable();
            Reader<ushort>.read = (reader) => reader.ReadUShort();
            Reader<ushort?>.read = (reader) => reader.ReadUShortNullable();
            Reader<int>.read = (reader) => reader.ReadInt();
            Reader<int?>.read = (reader) => reader.ReadIntNullable();
            Reader<uint>.read = (reader) => reader.ReadUInt();
            Reader<uint?>.read = (reader) => reader.ReadUIntNullable();
            Reader<long>.read = (reader) => reader.ReadLong();
            Reader<long?>.read = (reader) => reader.ReadLongNullable();
            Reader<ulong>.read = (reader) => reader.ReadULong();
            Reader<ulong?>.read = (reader) => reader.ReadULongNullable();
            Reader<float>.read = (reader) => reader.ReadFloat();
            Reader<float?>.read = (reader) => reader.ReadFloatNullable();
            Reader<double>.read = (reader) => reader.ReadDouble();
            Reader<double?>.read = (reader) => reader.ReadDoubleNullable();
            Reader<decimal>.read = (reader) => reader.ReadDecimal();
            Reader<decimal?>.read = (reader) => reader.ReadDecimalNullable();
            Reader<string>.read = (reader) => reader.ReadString();
            // byte[] and ArraySegment<byte> are read with the size-prefixed methods, matching
            // their writers.
            Reader<byte[]>.read = (reader) => reader.ReadBytesAndSize();
            Reader<ArraySegment<byte>>.read = (reader) => reader.ReadArraySegmentAndSize();
            Reader<Vector2>.read = (reader) => reader.ReadVector2();
            Reader<Vector2?>.read = (reader) => reader.ReadVector2Nullable();
            Reader<Vector3>.read = (reader) => reader.ReadVector3();
            Reader<Vector3?>.read = (reader) => reader.ReadVector3Nullable();
            Reader<Vector4>.read = (reader) => reader.ReadVector4();
            Reader<Vector4?>.read = (reader) => reader.ReadVector4Nullable();
            Reader<Vector2Int>.read = (reader) => reader.ReadVector2Int();
            Reader<Vector2Int?>.read = (reader) => reader.ReadVector2IntNullable();
            Reader<Vector3Int>.read = (reader) => reader.ReadVector3Int();
            Reader<Vector3Int?>.read = (reader) => reader.ReadVector3IntNullable();
            Reader<Color>.read = (reader) => reader.ReadColor();
            Reader<Color?>.read = (reader) => reader.ReadColorNullable();
            Reader<Color32>.read = (reader) => reader.ReadColor32();
            Reader<Color32?>.read = (reader) => reader.ReadColor32Nullable();
            Reader<Quaternion>.read = (reader) => reader.ReadQuaternion();
            Reader<Quaternion?>.read = (reader) => reader.ReadQuaternionNullable();
            Reader<Rect>.read = (reader) => reader.ReadRect();
            Reader<Rect?>.read = (reader) => reader.ReadRectNullable();
            Reader<Plane>.read = (reader) => reader.ReadPlane();
            Reader<Plane?>.read = (reader) => reader.ReadPlaneNullable();
            Reader<Ray>.read = (reader) => reader.ReadRay();
            Reader<Ray?>.read = (reader) => reader.ReadRayNullable();
            Reader<LayerMask>.read = (reader) => reader.ReadLayerMask();
            Reader<LayerMask?>.read = (reader) => reader.ReadLayerMaskNullable();
            Reader<Matrix4x4>.read = (reader) => reader.ReadMatrix4x4();
            Reader<Matrix4x4?>.read = (reader) => reader.ReadMatrix4x4Nullable();
            Reader<Guid>.read = (reader) => reader.ReadGuid();
            Reader<Guid?>.read = (reader) => reader.ReadGuidNullable();
            // Object references are resolved by the library's reference readers.
            Reader<NetworkIdentity>.read = (reader) => reader.ReadNetworkIdentity();
            Reader<NetworkBehaviour>.read = (reader) => reader.ReadNetworkBehaviour();
            Reader<NetworkBehaviourSyncVar>.read = (reader) => reader.ReadNetworkBehaviourSyncVar();
            Reader<Transform>.read = (reader) => reader.ReadTransform();
            Reader<GameObject>.read = (reader) => reader.ReadGameObject();
            Reader<Uri>.read = (reader) => reader.ReadUri();
            Reader<Texture2D>.read = (reader) => reader.ReadTexture2D();
            Reader<Sprite>.read = (reader) => reader.ReadSprite();
            Reader<DateTime>.read = (reader) => reader.ReadDateTime();
            Reader<DateTime?>.read = (reader) => reader.ReadDateTimeNullable();
            // Message readers are assigned as method groups with signature (NetworkReader)
            // returning T.
            Reader<TimeSnapshotMessage>.read = _Read_mirror_TimeSnapshotMessage;
            Reader<ReadyMessage>.read = _Read_mirror_ReadyMessage;
            Reader<NotReadyMessage>.read = _Read_mirror_NotReadyMessage;
            Reader<AddPlayerMessage>.read = _Read_mirror_AddPlayerMessage;
            Reader<SceneMessage>.read = _Read_mirror_SceneMessage;
            // The enum reader is registered under its name as it stands, without the leading
            // underscore the other readers use.
            Reader<SceneOperation>.read = Read_mirror_SceneOperation;
            Reader<CommandMessage>.read = _Read_mirror_CommandMessage;
            Reader<RpcMessage>.read = _Read_mirror_RpcMessage;
            Reader<SpawnMessage>.read = _Read_mirror_SpawnMessage;
            Reader<ChangeOwnerMessage>.read = _Read_mirror_ChangeOwnerMessage;
            Reader<ObjectSpawnStartedMessage>.read = _Read_mirror_ObjectSpawnStartedMessage;
            Reader<ObjectSpawnFinishedMessage>.read = _Read_mirror_ObjectSpawnFinishedMessage;
            Reader<ObjectDestroyMessage>.read = _Read_mirror_ObjectDestroyMessage;
            Reader<ObjectHideMessage>.read = _Read_mirror_ObjectHideMessage;
            Reader<EntityStateMessage>.read = _Read_mirror_EntityStateMessage;
            Reader<NetworkPingMessage>.read = _Read_mirror_NetworkPingMessage;
            Reader<NetworkPongMessage>.read = _Read_mirror_NetworkPongMessage;
            // Registers the game's message readers, pairing each with the writer assigned for the
            // same type above.
            Reader<global::HeartbeatMessage>.read = _Read_HeartbeatMessage;
            Reader<global::ConcertPointsMessage>.read = _Read_ConcertPointsMessage;
            Reader<global::Player2DataMessage>.read = _Read_Player2DataMessage;
            Reader<global::Player1DataMessage>.read = _Read_Player1DataMessage;
            Reader<global::ReadyStateMessage>.read = _Read_ReadyStateMessage;
            Reader<global::FriendsClientDataMessage>.read = _Read_FriendsClientDataMessage;
            // The list reader slots back generic List<string> and List<int> reads and use the same
            // helpers the message readers call.
            Reader<List<string>>.read = _Read_System_Collections_Generic_List_1_System_String;
            Reader<List<int>>.read = _Read_System_Collections_Generic_List_1_System_Int32;
            Reader<global::RematchRequestMessage>.read = _Read_RematchRequestMessage;
            Reader<global::RematchResponseMessage>.read = _Read_RematchResponseMessage;
            Reader<global::O_DeckShuffleMessage>.read = _Read_O_DeckShuffleMessage;
            Reader<global::O_DiceRollMessage>.read = _Read_O_DiceRollMessage;
            Reader<global::O_InfoMessage>.read = _Read_O_InfoMessage;
            Reader<global::SyncSeedMessage>.read = _Read_SyncSeedMessage;
            Reader<global::O_CardMessage>.read = _Read_O_CardMessage;
            Reader<global::O_CardsMessage>.read = _Read_O_CardsMessage;
            Reader<global::ResignMessage>.read = _Read_ResignMessage;
            Reader<global::O_MainTableMaterialMessage>.read = _Read_O_MainTableMaterialMessage;
            Reader<global::ReadyToReceiveMaterialMessage>.read = _Read_ReadyToReceiveMaterialMessage;
            Reader<global::ConfirmationMessage>.read = _Read_ConfirmationMessage;
            Reader<global::ClientDataMessage>.read = _Read_ClientDataMessage;
            Reader<global::ClientReadyMessage>.read = _Read_ClientReadyMessage;
            Reader<global::ServerReadyMessage>.read = _Read_ServerReadyMessage;
            Reader<global::SceneRequestMessage>.read = _Read_SceneRequestMessage;
            Reader<global::SceneResponseMessage>.read = _Read_SceneResponseMessage;
        }
    }
}
