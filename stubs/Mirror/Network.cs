// Replacement for Mirror (networking): connections, NetworkServer, NetworkClient, NetworkManager; in-process host link and TCP on the loopback address; the frame loop.
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Mirror
{
    public static class NetworkMessages
    {
        static class Id<T> { public static readonly ushort value = StableHash(typeof(T).FullName); }
        public static ushort GetId<T>() => Id<T>.value;

        public static ushort StableHash(string s)
        {
            uint h = 2166136261;
            foreach (char c in s)
            {
                h ^= c;
                h *= 16777619;
            }
            return (ushort)(h ^ (h >> 16));
        }

        // A packet: [ushort msgId][the message's bytes].
        public static byte[] Pack<T>(T message)
        {
            var w = new NetworkWriter();
            w.WriteUShort(GetId<T>());
            w.Write(message);
            return w.ToArray();
        }

        internal static void Dispatch(Dictionary<ushort, Action<NetworkConnection, NetworkReader>> handlers, NetworkConnection conn, byte[] packet, string side)
        {
            try
            {
                var reader = new NetworkReader(packet);
                ushort id = reader.ReadUShort();
                if (handlers.TryGetValue(id, out var handler))
                {
                    handler(conn, reader);
                }
                else
                {
                    Debug.LogWarning($"{side}: unknown message id {id} ignored");
                }
            }
            catch (Exception e)
            {
                Debug.LogError($"{side}: exception while handling a message: {e}");
            }
        }
    }

    public static class NetworkTime
    {
        static readonly DateTime start = Process.GetCurrentProcess().StartTime;
        /// <summary>
        /// Seconds since this process started, with no sync; Mirror's client NetworkTime.time
        /// follows the server's clock.
        /// </summary>
        public static double time => (DateTime.Now - start).TotalSeconds;
    }

    public abstract class NetworkConnection
    {
        public readonly int connectionId;
        public string address;
        public bool isReady;
        Action<byte[]> send;
        Action close;

        protected NetworkConnection(int connectionId, string address, Action<byte[]> send, Action close)
        {
            this.connectionId = connectionId;
            this.address = address;
            this.send = send;
            this.close = close;
        }

        public void Send<T>(T message) where T : struct, NetworkMessage => SendPacket(NetworkMessages.Pack(message));
        internal void SendPacket(byte[] packet) => send?.Invoke(packet);
        public virtual void Disconnect()
        {
            var c = close;
            send = null;
            close = null;
            isReady = false;
            c?.Invoke();
        }

        public override string ToString() => $"connection({connectionId})";
    }

    public class NetworkConnectionToClient : NetworkConnection
    {
        public NetworkConnectionToClient(int connectionId, string address, Action<byte[]> send, Action close) : base(connectionId, address, send, close) { }
    }

    public class NetworkConnectionToServer : NetworkConnection
    {
        public NetworkConnectionToServer(string address, Action<byte[]> send, Action close) : base(0, address, send, close) { }
    }

    // Transport events, pushed by socket threads and in-process sends, handled in NetworkLoop.Update.
    enum NetEvent { Connected, Data, Disconnected }
    readonly record struct QueuedEvent(bool toServer, NetEvent kind, int generation, int connectionId, byte[] data, TcpLink link);

    public static class NetworkLoop
    {
        static readonly ConcurrentQueue<QueuedEvent> queue = new ConcurrentQueue<QueuedEvent>();
        internal static void Post(QueuedEvent e) => queue.Enqueue(e);

        public static int Port => int.TryParse(Environment.GetEnvironmentVariable("MIRROR_PORT"), out int p) ? p : 7777;

        // Call once per frame: delivers the events queued before this call (messages queued by handlers wait for the next frame).
        public static void Update()
        {
            for (int n = queue.Count; n > 0 && queue.TryDequeue(out var e); n--)
            {
                if (e.toServer)
                {
                    NetworkServer.Handle(e);
                }
                else
                {
                    NetworkClient.Handle(e);
                }
            }
        }
    }

    // One TCP connection: length-prefixed packets ([int32 length][packet]).
    sealed class TcpLink
    {
        const int MaxPacket = 16 * 1024 * 1024;
        readonly TcpClient tcp;
        readonly NetworkStream stream;
        public readonly string address;

        public TcpLink(TcpClient tcp)
        {
            this.tcp = tcp;
            tcp.NoDelay = true;
            stream = tcp.GetStream();
            address = (tcp.Client.RemoteEndPoint as IPEndPoint)?.Address.ToString() ?? "localhost";
        }

        public void Send(byte[] packet)
        {
            var frame = new byte[4 + packet.Length];
            BinaryPrimitives.WriteInt32LittleEndian(frame, packet.Length);
            packet.CopyTo(frame, 4);
            try
            {
                lock (this)
                {
                    stream.Write(frame, 0, frame.Length);
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning($"Mirror: send failed, closing the connection: {e.Message}");
                Close();
            }
        }

        public void Close()
        {
            try
            {
                tcp.Close();
            }
            catch (Exception)
            {
            }
        }

        // Runs on a background thread until the socket closes, then posts the disconnect.
        public void RunReader(bool toServer, int generation, int connectionId)
        {
            var head = new byte[4];
            try
            {
                while (true)
                {
                    stream.ReadExactly(head, 0, 4);
                    int length = BinaryPrimitives.ReadInt32LittleEndian(head);
                    if (length < 2 || length > MaxPacket) break;
                    var packet = new byte[length];
                    stream.ReadExactly(packet, 0, length);
                    NetworkLoop.Post(new QueuedEvent(toServer, NetEvent.Data, generation, connectionId, packet, null));
                }
            }
            catch (Exception) { }
            Close();
            NetworkLoop.Post(new QueuedEvent(toServer, NetEvent.Disconnected, generation, connectionId, null, null));
        }
    }

    public static class NetworkServer
    {
        static readonly Dictionary<ushort, Action<NetworkConnection, NetworkReader>> handlers = new Dictionary<ushort, Action<NetworkConnection, NetworkReader>>();
        public static readonly Dictionary<int, NetworkConnectionToClient> connections = new Dictionary<int, NetworkConnectionToClient>();
        public static NetworkConnectionToClient localConnection { get; private set; }
        public static bool active { get; private set; }
        public static event Action<NetworkConnectionToClient> OnConnectedEvent;
        public static event Action<NetworkConnectionToClient> OnDisconnectedEvent;
        internal static int generation;
        static TcpListener listener;
        static int lastConnectionId;

        /// <summary>
        /// maxConns is ignored, so no connection is turned away; Mirror refuses connections past
        /// maxConns.
        /// </summary>
        public static void Listen(int maxConns = 100)
        {
            if (active) return;
            active = true;
            int gen = ++generation;
            lastConnectionId = 0;
            try
            {
                var l = new TcpListener(IPAddress.Loopback, NetworkLoop.Port);
                l.Start();
                listener = l;
                new Thread(() => AcceptLoop(l, gen)) { IsBackground = true, Name = "Mirror accept" }.Start();
                Debug.Log($"Mirror: server listening on 127.0.0.1:{NetworkLoop.Port}");
            }
            catch (Exception e)
            {
                Debug.LogError($"Mirror: cannot listen on port {NetworkLoop.Port}: {e.Message}");
            }
        }

        static void AcceptLoop(TcpListener l, int gen)
        {
            try
            {
                while (true)
                {
                    var link = new TcpLink(l.AcceptTcpClient());
                    int id = Interlocked.Increment(ref lastConnectionId);
                    NetworkLoop.Post(new QueuedEvent(true, NetEvent.Connected, gen, id, null, link));
                    new Thread(() => link.RunReader(true, gen, id)) { IsBackground = true, Name = "Mirror server read" }.Start();
                }
            }
            catch (Exception) { } // listener stopped
        }

        // Host mode: the host's own client, connection id 0, over the in-process queue.
        internal static void AddLocalConnection()
        {
            localConnection = new NetworkConnectionToClient(0, "localhost",
                packet => NetworkLoop.Post(new QueuedEvent(false, NetEvent.Data, NetworkClient.generation, 0, packet, null)),
                () => NetworkLoop.Post(new QueuedEvent(false, NetEvent.Disconnected, NetworkClient.generation, 0, null, null)));
            connections[0] = localConnection;
            OnConnectedEvent?.Invoke(localConnection);
        }

        internal static void Handle(QueuedEvent e)
        {
            if (e.generation != generation || !active)
            {
                e.link?.Close();
                return;
            }
            switch (e.kind)
            {
                case NetEvent.Connected:
                    var conn = new NetworkConnectionToClient(e.connectionId, e.link.address, e.link.Send, e.link.Close);
                    connections[e.connectionId] = conn;
                    OnConnectedEvent?.Invoke(conn);
                    break;
                case NetEvent.Data:
                    if (connections.TryGetValue(e.connectionId, out var from)) NetworkMessages.Dispatch(handlers, from, e.data, "NetworkServer");
                    break;
                case NetEvent.Disconnected:
                    if (connections.Remove(e.connectionId, out var gone))
                    {
                        if (gone == localConnection) localConnection = null;
                        gone.isReady = false;
                        OnDisconnectedEvent?.Invoke(gone);
                    }
                    break;
            }
        }

        /// <summary>
        /// requireAuthentication is ignored, so every connection's messages reach the handler;
        /// Mirror drops them from unauthenticated connections.
        /// </summary>
        public static void RegisterHandler<T>(Action<NetworkConnectionToClient, T> handler, bool requireAuthentication = true) where T : struct, NetworkMessage
            => handlers[NetworkMessages.GetId<T>()] = (conn, reader) => handler((NetworkConnectionToClient)conn, reader.Read<T>());
        public static void ReplaceHandler<T>(Action<NetworkConnectionToClient, T> handler, bool replace = true) where T : struct, NetworkMessage
            => RegisterHandler(handler);
        public static bool UnregisterHandler<T>() where T : struct, NetworkMessage => handlers.Remove(NetworkMessages.GetId<T>());

        public static void SendToAll<T>(T message) where T : struct, NetworkMessage
        {
            if (!active)
            {
                Debug.LogWarning("NetworkServer.SendToAll: server is not active");
                return;
            }
            byte[] packet = NetworkMessages.Pack(message);
            foreach (var conn in connections.Values.ToList()) conn.SendPacket(packet);
        }

        // Stops listening and drops every connection; handlers stay registered.
        internal static void Stop()
        {
            if (!active) return;
            active = false;
            generation++;
            listener?.Stop();
            listener = null;
            foreach (var conn in connections.Values.ToList()) conn.Disconnect();
            connections.Clear();
            localConnection = null;
        }

        public static void Shutdown()
        {
            Stop();
            handlers.Clear();
        }
    }

    public static class NetworkClient
    {
        enum State { Disconnected, Connecting, Connected }
        static readonly Dictionary<ushort, Action<NetworkConnection, NetworkReader>> handlers = new Dictionary<ushort, Action<NetworkConnection, NetworkReader>>();
        static State state;
        internal static int generation;
        public static NetworkConnectionToServer connection { get; private set; }
        public static bool active => state != State.Disconnected;
        public static bool isConnected => state == State.Connected;
        public static event Action OnConnectedEvent;
        public static event Action OnDisconnectedEvent;

        // Whatever address the game gives (a Steam id, an IP), the client goes to the loopback address.
        public static void Connect(string address)
        {
            if (active)
            {
                Debug.LogWarning("NetworkClient.Connect: already active");
                return;
            }
            state = State.Connecting;
            int gen = ++generation, port = NetworkLoop.Port;
            new Thread(() =>
            {
                var tcp = new TcpClient();
                try
                {
                    tcp.Connect(IPAddress.Loopback, port);
                }
                catch (Exception)
                {
                    tcp.Dispose();
                    NetworkLoop.Post(new QueuedEvent(false, NetEvent.Disconnected, gen, 0, null, null));
                    return;
                }
                var link = new TcpLink(tcp);
                NetworkLoop.Post(new QueuedEvent(false, NetEvent.Connected, gen, 0, null, link));
                link.RunReader(false, gen, 0);
            }) { IsBackground = true, Name = "Mirror client" }.Start();
        }

        internal static void ConnectHost()
        {
            state = State.Connected;
            generation++;
            connection = new NetworkConnectionToServer("localhost",
                packet => NetworkLoop.Post(new QueuedEvent(true, NetEvent.Data, NetworkServer.generation, 0, packet, null)),
                () => NetworkLoop.Post(new QueuedEvent(true, NetEvent.Disconnected, NetworkServer.generation, 0, null, null)));
            OnConnectedEvent?.Invoke();
        }

        internal static void Handle(QueuedEvent e)
        {
            if (e.generation != generation || state == State.Disconnected)
            {
                e.link?.Close();
                return;
            }
            switch (e.kind)
            {
                case NetEvent.Connected:
                    state = State.Connected;
                    connection = new NetworkConnectionToServer(e.link.address, e.link.Send, e.link.Close);
                    OnConnectedEvent?.Invoke();
                    break;
                case NetEvent.Data:
                    if (connection != null) NetworkMessages.Dispatch(handlers, connection, e.data, "NetworkClient");
                    break;
                case NetEvent.Disconnected:
                    if (state == State.Connecting) Debug.LogWarning($"Mirror: could not connect to 127.0.0.1:{NetworkLoop.Port}");
                    Disconnect();
                    break;
            }
        }

        /// <summary>
        /// requireAuthentication is ignored here as on the server.
        /// </summary>
        public static void RegisterHandler<T>(Action<T> handler, bool requireAuthentication = true) where T : struct, NetworkMessage
            => handlers[NetworkMessages.GetId<T>()] = (conn, reader) => handler(reader.Read<T>());
        public static void ReplaceHandler<T>(Action<T> handler, bool replace = true) where T : struct, NetworkMessage
            => RegisterHandler(handler);
        public static bool UnregisterHandler<T>() where T : struct, NetworkMessage => handlers.Remove(NetworkMessages.GetId<T>());

        /// <summary>
        /// channelId is ignored; every message goes over the one reliable, ordered TCP stream,
        /// unlike Mirror's unreliable channel.
        /// </summary>
        public static void Send<T>(T message, int channelId = 0) where T : struct, NetworkMessage
        {
            if (connection == null)
            {
                Debug.LogError("NetworkClient.Send: not connected to a server");
                return;
            }
            connection.Send(message);
        }

        public static void Disconnect()
        {
            if (state == State.Disconnected) return;
            state = State.Disconnected;
            generation++;
            var c = connection;
            connection = null;
            c?.Disconnect();
            OnDisconnectedEvent?.Invoke();
        }

        public static void Shutdown()
        {
            Disconnect();
            handlers.Clear();
        }
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton { get; private set; }
        public string networkAddress = "localhost";

        void Awake()
        {
            if (singleton != null && singleton != this)
            {
                Destroy(gameObject);
                return;
            }
            singleton = this;
            DontDestroyOnLoad(gameObject);
        }

        void OnDestroy()
        {
            if (singleton == this) singleton = null;
        }

        public void StartClient() => NetworkClient.Connect(networkAddress);
        public void StartHost()
        {
            if (NetworkServer.active || NetworkClient.active)
            {
                Debug.LogWarning("NetworkManager.StartHost: already active");
                return;
            }
            NetworkServer.Listen();
            NetworkServer.AddLocalConnection();
            NetworkClient.ConnectHost();
        }

        public void StopServer() => NetworkServer.Stop();
        public void StopClient() => NetworkClient.Disconnect();

        public void StopHost()
        {
            StopClient();
            StopServer();
        }
    }
}
