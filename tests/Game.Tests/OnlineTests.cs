using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Mirror;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// Online play as one run sees it: the game is the host (or the client) and the test plays the other run, its
    /// Mirror side over TCP on the loopback address and its Steam side ("Bea", another local user) in the shared
    /// Steam folder.
    /// </summary>
    public class OnlineTests : IDisposable
    {
        static int Port => NetworkLoop.Port;   // the test process's own MIRROR_PORT (TestData)
        const ulong Bea = 76561190000000002UL;
        static readonly string[] Keys = { "102", "104", "108", "109", "112", "116", "118", "119", "120", "121", "127", "131", "143", "148", "608", "609", "607", "604", "135", "137" };
        /// <summary>
        /// There are 40 cards cycling through the 20 keys, so each key appears exactly twice. Index
        /// 20 is Keys[0] again. This matches the 2 copies owned per key in MenuWithDeck.
        /// </summary>
        static readonly List<string> Deck = Enumerable.Range(0, 40).Select(i => Keys[i % Keys.Length]).ToList();
        static readonly byte[] Avatar = new Texture2D(2, 2).EncodeToPNG();
        Peer peer;
        TcpListener listener;

        public void Dispose()
        {
            // The peer and the listener are closed before the shutdowns, so the next test starts
            // with no active server or client.
            peer?.Dispose();
            listener?.Stop();
            NetworkServer.Shutdown();
            NetworkClient.Shutdown();
        }

        static int Scene => SceneManager.GetActiveScene().buildIndex;

        // The other run's threads take real time: a frame waiting on them lasts at least a millisecond.
        static bool Wait() { System.Threading.Thread.Sleep(1); return false; }

        /// <summary>The menu, with a 40-card deck owned and chosen.</summary>
        static void MenuWithDeck()
        {
            var stats = StatsSaveLoadManager.LoadStats();
            stats.playerName = "Ana";
            stats.playerAvatar = Avatar;
            foreach (var key in Keys) stats.playerCards[key] = 2;
            stats.playerDecks = new Dictionary<string, List<string>> { ["Online"] = Deck };
            stats.playerDeckCards = new Dictionary<string, Dictionary<string, int>> { ["Online"] = Keys.ToDictionary(k => k, k => 2) };
            stats.lastSelectedDeckName = "Online";
            StatsSaveLoadManager.SaveStats(stats);
            TestHost.Boot();
            Assert.True(TestHost.RunUntil(() => Scene == 1, 15f));
            PlayerPrefs.DeleteKey("IsHost");
            TestHost.RunUntil(() => false, 1f);
            // The deck chosen at the menu must have been written out as player 1's deck.
            Assert.Equal(Deck, DeckSaveLoadManager.LoadDecks().player1CardKeys);   // the chosen deck, written by the menu
        }

        // Bea, the other local run's user: seen online now.
        static string SteamDir(string sub) => Directory.CreateDirectory(Path.Combine(Environment.GetEnvironmentVariable("STEAM_SHARED_DIR"), sub)).FullName;
        /// <summary>
        /// The user file holds the name, then the current Unix time in milliseconds.
        /// </summary>
        static void BeaOnline() => File.WriteAllText(Path.Combine(SteamDir("users"), Bea + ".txt"), "Bea\n" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());

        // ---- jobs ----

        [Fact]
        public void QuickMatchMeetsAnotherRunAndStartsTheMatch()
        {
            MenuWithDeck();
            TestHost.Command("click PlayNowButton");
            Assert.True(TestHost.RunUntil(() => NetworkServer.active, 10f));   // no lobby listed: one made, hosting
            // A new lobby records this run's own Steam ID as the host.
            Assert.Equal(SteamUser.GetSteamID().ToString(), SteamMatchmaking.GetLobbyData(L_MatchMaking.createdLobbyID, "host_steam_id"));

            peer = Peer.Connect();
            peer.Send(new ClientDataMessage { playerName = "Bea", playerAvatar = Avatar, playerRank = 3, primaryColor = "#111111", secondaryColor = "#222222",
                equippedItemsKeys = new List<string>(), equippedItemsValues = new List<int>(), playerCardKeys = Deck });
            // The host answers the client's data with its own.
            Assert.Equal("Ana", peer.Await<ClientDataMessage>().playerName);
            Assert.True(TestHost.RunUntil(() => Scene == 3, 10f));
            var decks = DeckSaveLoadManager.LoadDecks();
            Assert.False(decks.player2IsAI);
            Assert.Equal(("Ana", "Bea", 3), (decks.player1Name, decks.player2Name, decks.player2Rank));
        }

        [Fact]
        public void QuickMatchCancelLeavesTheLobbyAndNobodyJoiningBringsTheAi()
        {
            MenuWithDeck();
            TestHost.Command("click PlayNowButton");
            Assert.True(TestHost.RunUntil(() => NetworkServer.active, 10f));
            var lobby = L_MatchMaking.createdLobbyID;
            TestHost.Command("click L_LoadScene.cancelButton");
            Assert.Equal(CSteamID.Nil, SteamMatchmaking.GetLobbyOwner(lobby));   // left: no later search finds it
            Assert.False(NetworkServer.active);
            Assert.True(TestHost.RunUntil(() => Scene == 1, 5f));

            TestHost.Command("wait", 1f);
            TestHost.Command("click PlayNowButton");
            Assert.True(TestHost.RunUntil(() => NetworkServer.active, 10f));
            lobby = L_MatchMaking.createdLobbyID;
            var preview = GameObject.Find("PreviewCard1").GetComponent<l_CardDetail>();   // the deck shown while waiting
            Assert.True(TestHost.RunUntil(() => preview.cardName.text == Object.FindFirstObjectByType<CardDictionary>().GetCardByNameKey(Deck[0]).cardName, 1f));
            // The AI comes only after a long wait with nobody joining, and this timeout bounds
            // that wait.
            Assert.True(TestHost.RunUntil(() => Scene == 3, 80f));
            Assert.True(DeckSaveLoadManager.LoadDecks().player2IsAI);
            Assert.Equal(CSteamID.Nil, SteamMatchmaking.GetLobbyOwner(lobby));
        }

        [Fact]
        public void FriendsLobbyListsTheFriendsAndInvitesOne()
        {
            BeaOnline();
            MenuWithDeck();
            TestHost.Command("click PlayWithFriendsButton");
            Assert.True(TestHost.RunUntil(() => Scene == 4 && NetworkServer.active && GameObject.Find("Friend(Clone)") != null, 10f));
            var friend = Object.FindFirstObjectByType<F_FriendUI>();
            Assert.Equal("Bea", friend.friendName.text);
            TestHost.Command("click Friend(Clone)");
            TestHost.Command("click InviteButton");
            string invite = Directory.GetFiles(SteamDir("invites"), Bea + "-*").Single();
            Assert.StartsWith(L_MatchMaking.createdLobbyID + "\n" + SteamUser.GetSteamID() + "\n", File.ReadAllText(invite));
            File.Delete(invite);
        }

        [Fact]
        public void AcceptingAnInvitationFromTheMenuJoinsTheFriendsLobby()
        {
            BeaOnline();
            // Bea owns the lobby and is its only member, with room for 2. After joining, the count
            // at the end must be 2.
            ulong lobby = 109775240000000002UL;
            File.WriteAllText(Path.Combine(SteamDir("lobbies"), lobby + ".json"),
                $"{{\"Id\":{lobby},\"Owner\":{Bea},\"Type\":0,\"Max\":2,\"Members\":[{Bea}],\"Data\":{{\"host_steam_id\":\"{Bea}\"}}}}");
            // The listener must be up before the invitation is accepted, or the game's connection
            // has nowhere to go.
            listener = new TcpListener(IPAddress.Loopback, Port);   // Bea's run hosts the lobby's match
            listener.Start();
            MenuWithDeck();
            File.WriteAllText(Path.Combine(SteamDir("invites"), SteamUser.GetSteamID() + "-test.txt"), $"{lobby}\n{Bea}\n{DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()}");
            Assert.True(TestHost.RunUntil(() => GameObject.Find("AcceptInviteButton") != null || Wait(), 5f));   // the invitation shows

            TestHost.Command("wait", 0.1f);
            TestHost.Command("click AcceptInviteButton");
            // Polling Pending together with Wait keeps frames from spinning while the connection
            // arrives.
            Assert.True(TestHost.RunUntil(() => listener.Pending() || Wait(), 10f));
            peer = new Peer(listener.AcceptTcpClient());
            Assert.Equal("Ana", peer.Await<Player2DataMessage>().playerName);
            Assert.Equal(4, Scene);
            Assert.Equal(2, SteamMatchmaking.GetNumLobbyMembers(new CSteamID(lobby)));
        }

        [Fact]
        public void FriendsLobbyReadyAndCountdownStartTheMatch()
        {
            MenuWithDeck();
            TestHost.Command("click PlayWithFriendsButton");
            Assert.True(TestHost.RunUntil(() => Scene == 4 && NetworkServer.active, 10f));
            peer = Peer.Connect();
            peer.Send(new Player2DataMessage { playerName = "Bea", playerAvatar = Avatar, primaryColor = "#111111", secondaryColor = "#222222" });
            var host = peer.Await<Player1DataMessage>();
            Assert.Equal(("Ana", false), (host.playerName, host.isReady));

            peer.Send(new HeartbeatMessage());
            peer.Send(new ReadyStateMessage { playerNumber = 2, isReady = true });
            TestHost.Command("click ReadyButton");
            var lobby = Object.FindFirstObjectByType<F_LobbyManager>();
            Assert.Equal("Bea", Object.FindFirstObjectByType<F_PlayersNameManager>().namePlayer2.text);
            // Only player 1's ready state is taken here, the host's answer to the click.
            Assert.True(peer.Await<ReadyStateMessage>(1f, m => m.playerNumber == 1).isReady);
            Assert.True(TestHost.RunUntil(() => lobby.isReadyOk, 4f));   // the countdown ran out
            peer.Send(new FriendsClientDataMessage { playerName = "Bea", playerAvatar = Avatar, primaryColor = "#111111", secondaryColor = "#222222",
                equippedItemsKeys = new List<string>(), equippedItemsValues = new List<int>(), playerCardKeys = Deck });
            Assert.Equal("Ana", peer.Await<FriendsClientDataMessage>().playerName);
            Assert.True(TestHost.RunUntil(() => Scene == 3, 8f));
            var decks = DeckSaveLoadManager.LoadDecks();
            Assert.True(decks.friendVsFriend);
            Assert.Equal("Bea", decks.player2Name);
        }

        [Fact]
        public void LobbyDropIsHandledOnceAndGoesBackToTheMenu()
        {
            MenuWithDeck();
            TestHost.Command("click PlayWithFriendsButton");
            Assert.True(TestHost.RunUntil(() => Scene == 4 && NetworkServer.active, 10f));
            peer = Peer.Connect();
            peer.Send(new Player2DataMessage { playerName = "Bea" });
            peer.Await<Player1DataMessage>();
            peer.Dispose();   // the other run is gone: no more heartbeats
            int drops = 0;
            Application.LogCallback count = (text, stack, type) => drops += text.StartsWith("Disconnecting due to timeout") ? 1 : 0;
            Application.logMessageReceived += count;
            // The handler is removed even when the assertion throws, so it cannot count log lines
            // in later tests.
            try { Assert.True(TestHost.RunUntil(() => Scene == 1, 15f)); }
            finally { Application.logMessageReceived -= count; }
            // The timeout must be logged exactly once between the drop and the return to the menu.
            Assert.Equal(1, drops);
        }

        [Fact]
        public void FriendRematchStartsANewMatch()
        {
            var gm = StartOnlineMatch(friends: true);
            peer.Send(new ResignMessage { resingButtonClicking = true });
            Assert.True(TestHost.RunUntil(() => gm.currentState == GameManager.GameState.GameOver, 5f));
            TestHost.Command("click RematchButton");
            Assert.Equal("Ana", peer.Await<RematchRequestMessage>().requester);
            peer.Send(new RematchResponseMessage { accepted = true });
            // A rematch builds a new GameManager. Waiting on a different instance rules out the
            // old, game-over one.
            Assert.True(TestHost.RunUntil(() => Object.FindFirstObjectByType<GameManager>() is GameManager g && g != gm, 5f));
            peer.Forget();
            peer.Await<ServerReadyMessage>(5f, m => !m.confirm);   // the new match waits for the client, which answers from its old one
            peer.Send(new ClientReadyMessage { confirm = true });
            // A SceneRequestMessage is sent every second until a response with isReady set
            // arrives.
            Assert.Equal(3, peer.Await<SceneResponseMessage>(5f, m => m.isReady, () => peer.Send(new SceneRequestMessage { isReady = true })).currentScene);
        }

        [Fact]
        public void OnlineMatchIsKeptInStepAndItsWatchdogWaitsForTheHeartbeats()
        {
            var gm = StartOnlineMatch(friends: false);
            var over = Object.FindFirstObjectByType<GameOverManager>();
            var mm = Object.FindFirstObjectByType<MultiplayerManager>();
            var cards = Object.FindFirstObjectByType<CardsManager>();
            // The client's ReadyToReceiveMaterialMessage brought the table and the seed of the shared draws.
            Assert.True(peer.Has(out O_MainTableMaterialMessage table));
            Assert.Equal(gm.mainTable.material.name, table.materialName);
            Assert.True(peer.Has(out SyncSeedMessage seed));
            Assert.Equal(mm.seed, seed.seed);
            // The deck order the client deals from; only this peer's camera is on.
            Assert.True(peer.Has(out O_DeckShuffleMessage order));
            // The first 7 cards of the announced order are the client's opening hand.
            Assert.Equal(order.player2Deck.Take(7), cards.currentHandPlayer2.Select(c => c.GetComponent<CardManager>().cardNameKey));
            Assert.True(over.cameraPlayer1.activeSelf);
            Assert.False(over.cameraPlayer2.activeSelf);

            // The check starts at 61 s, the client's first heartbeat comes at 65 s: no drop in between.
            float start = Time.time - gm.matchTime;
            // Frames run to 64 s, before the first heartbeat at 65 s, while the check has been
            // running since 61 s.
            TestHost.RunUntil(() => Time.time - start > 64f, 70f);
            peer.Send(new HeartbeatMessage());
            TestHost.RunUntil(() => Time.time - start > 70f, 10f);
            Assert.Equal(3, Scene);
            Assert.NotEqual(GameManager.GameState.GameOver, gm.currentState);
        }

        // ---- the rules the jobs rest on ----

        [Fact]
        public void EachGameMessageIsWrittenAndReadBackUnchanged()
        {
            TestHost.Boot();
            var types = typeof(GameManager).Assembly.GetTypes().Where(t => t.IsValueType && typeof(NetworkMessage).IsAssignableFrom(t)).ToList();
            // Adding or removing a message type changes this count and fails the test until it is
            // updated.
            Assert.Equal(23, types.Count);
            foreach (var type in types)
            {
                // The struct is boxed here and the fields are set through reflection on that box.
                // A typed struct variable would have each SetValue change a copy.
                object message = Activator.CreateInstance(type);
                int n = 1;
                // Every field gets a value different from the others. For a message of a string,
                // an int and a bool, the values are "s1", 2 and true. Lists carry a 0 or null
                // element, and byte arrays two bytes. Any field type not listed gets a
                // List<string>, which SetValue rejects.
                foreach (var f in type.GetFields())
                    f.SetValue(message, f.FieldType == typeof(string) ? "s" + n++ : f.FieldType == typeof(int) ? n++ : f.FieldType == typeof(double) ? n++ + 0.5
                        : f.FieldType == typeof(bool) ? (object)true : f.FieldType == typeof(byte[]) ? new byte[] { 1, (byte)n++ }
                        : f.FieldType == typeof(List<int>) ? new List<int> { n++, 0 } : new List<string> { "s" + n++, null });
                // RoundTrip is generic and the type is only known at run time, hence the call
                // through reflection.
                var back = typeof(OnlineTests).GetMethod(nameof(RoundTrip), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                    .MakeGenericMethod(type).Invoke(null, new[] { message });
                foreach (var f in type.GetFields())
                    Assert.True(f.GetValue(message) is IEnumerable e ? e.Cast<object>().SequenceEqual(((IEnumerable)f.GetValue(back)).Cast<object>()) : Equals(f.GetValue(message), f.GetValue(back)),
                        type.Name + "." + f.Name);
            }
        }

        static T RoundTrip<T>(T message)
        {
            var writer = new NetworkWriter();
            writer.Write(message);
            var reader = new NetworkReader(writer.ToArray());
            T back = reader.Read<T>();
            // Nothing may be left unread: a reader that consumes less than the writer wrote would
            // shift every later field.
            Assert.Equal(0, reader.Remaining);
            return back;
        }

        [Fact]
        public void TheOpponentsActionsAreReplayed()
        {
            // Player 1 (this host) holds only Instant Orchestra (607), player 2 (the test's run) only a string instrument (022).
            var gm = StartOnlineMatch(friends: false, deck1: "607", deck2: "022");
            // The dice decide who starts. If it is player 2, the opponent passes first so that
            // this run has a turn to end.
            if (gm.currentState == GameManager.GameState.Player2GamePhase)
            {
                peer.Send(new O_InfoMessage { turnButtonP2Clicking = true });   // the opponent ends its turn
                Assert.True(TestHost.RunUntil(() => gm.currentState == GameManager.GameState.Player1GamePhase, 10f));
            }
            TestHost.Command("key Space");   // this run ends its turn: the opponent hears of it
            Assert.True(peer.Await<O_InfoMessage>().turnButtonP1Clicking);
            Assert.True(TestHost.RunUntil(() => gm.currentState == GameManager.GameState.Player2GamePhase, 10f));

            CardManager Card(string id) => GameObject.Find(id).GetComponent<CardManager>();
            void Click(Action<O_CardMessage> send, string id, bool instant = false, bool play = false)
            {
                send(new O_CardMessage { cardId = id, cardNameKey = Card(id).cardNameKey, cardClicking = true, isInstant = instant, isPlay = play });
                // The host gets a fifth of a second of frames to apply each click before the next
                // one.
                TestHost.RunUntil(() => Wait(), 0.2f);
            }
            Click(peer.Send, "two1");
            Assert.True(Card("two1").cardSelected);
            peer.Send(new O_CardsMessage { deselectCardClicking = true });
            Assert.True(TestHost.RunUntil(() => !Card("two1").cardSelected || Wait(), 1f));
            Click(peer.Send, "two1");
            Click(peer.Send, "two1", play: true);
            Assert.Equal(CardManager.CardState.InGame, Card("two1").currentState);
            Click(peer.Send, "two2");
            peer.Send(new O_CardsMessage { discardCardClicking = true });
            Assert.True(TestHost.RunUntil(() => Card("two2").currentState == CardManager.CardState.InDiscard || Wait(), 2f));
            peer.Send(new O_InfoMessage { turnButtonP2Clicking = true });
            Assert.True(TestHost.RunUntil(() => gm.currentState == GameManager.GameState.Player1GamePhase || Wait(), 10f));

            // What a client replays of player 1: the host's messages, here through this run's own client.
            Click(NetworkServer.localConnection.Send, "one1");
            Assert.True(Object.FindFirstObjectByType<CardsManager>().isSelectingTargetForInstantAction);
            Click(NetworkServer.localConnection.Send, "two1", instant: true);
            Assert.True(TestHost.RunUntil(() => Card("two1").currentState == CardManager.CardState.InDiscard || Wait(), 2f));
            Assert.NotEqual(CardManager.CardState.InHand, Card("one1").currentState);

            peer.Send(new ResignMessage { resingButtonClicking = true });
            Assert.True(TestHost.RunUntil(() => gm.currentState == GameManager.GameState.GameOver || Wait(), 5f));
            Assert.True(gm.concertPointsPlayer1 >= gm.MaxConcertPoints);
        }

        /// <summary>
        /// Scene 3 hosted by this run, as the lobby leaves it, with the test as the client: the client's scene-start
        /// messages, the ready handshake and the dice; runs to the first game phase.
        /// </summary>
        GameManager StartOnlineMatch(bool friends, string deck1 = null, string deck2 = null)
        {
            TestHost.Boot();
            TestHost.RunUntil(() => false, 0.1f);
            var decks = DeckSaveLoadManager.LoadDecks();
            // A single key repeated 40 times fills the whole deck with that card.
            decks.player1CardKeys = deck1 == null ? Deck : Enumerable.Repeat(deck1, 40).ToList();
            decks.player2CardKeys = deck2 == null ? Deck : Enumerable.Repeat(deck2, 40).ToList();
            decks.player2IsAI = decks.tutorial = decks.campaign = false;
            decks.friendVsFriend = friends;
            decks.player1Name = "Ana"; decks.player2Name = "Bea";
            decks.player1Color = "#B18928"; decks.player2Color = "#2874B1";
            decks.player1Avatar = decks.player2Avatar = Avatar;
            DeckSaveLoadManager.SaveDecks(decks);
            NetworkManager.singleton.StartHost();
            peer = Peer.Connect();
            SceneManager.LoadScene(3);
            Assert.True(TestHost.RunUntil(() => Scene == 3, 1f));
            TestHost.RunUntil(() => false, 0.1f);
            var gm = Object.FindFirstObjectByType<GameManager>();
            peer.Send(new ReadyToReceiveMaterialMessage());
            peer.Send(new ClientReadyMessage());
            peer.Send(new ClientReadyMessage { confirm = true });
            // A tie makes the host roll again. The loop repeats until the two rolls differ.
            while (true)
            {
                peer.Send(new O_DiceRollMessage { ready = true });
                // Only a roll offer is taken here, not a message with confirm set.
                var roll = peer.Await<O_DiceRollMessage>(20f, m => !m.confirm);
                peer.Send(new O_DiceRollMessage { player1Roll = roll.player1Roll, player2Roll = roll.player2Roll, confirm = true });
                if (roll.player1Roll != roll.player2Roll) break;
                // After a tie the next ready is sent only once the host has cleared its roll back
                // to 0.
                Assert.True(TestHost.RunUntil(() => gm.player1Roll == 0, 10f));   // a tie: rolled again
            }
            Assert.True(TestHost.RunUntil(() => gm.currentState == GameManager.GameState.Player1GamePhase || gm.currentState == GameManager.GameState.Player2GamePhase, 20f));
            return gm;
        }

        /// <summary>The other run's Mirror side: length-prefixed packets of the game's messages over TCP.</summary>
        sealed class Peer : IDisposable
        {
            readonly TcpClient tcp;
            readonly NetworkStream stream;
            readonly List<byte> inbox = new List<byte>();
            readonly List<byte[]> packets = new List<byte[]>();

            public Peer(TcpClient tcp) { this.tcp = tcp; stream = tcp.GetStream(); }
            public static Peer Connect() => new Peer(new TcpClient("127.0.0.1", Port));
            public void Dispose() => tcp.Dispose();

            public void Send<T>(T message) where T : struct, NetworkMessage
            {
                // The frame is a little-endian 4-byte payload length followed by the packet. A
                // 10-byte packet goes out as 14 bytes.
                byte[] packet = NetworkMessages.Pack(message), frame = new byte[4 + packet.Length];
                BinaryPrimitives.WriteInt32LittleEndian(frame, packet.Length);
                packet.CopyTo(frame, 4);
                stream.Write(frame);
            }

            /// <summary>
            /// Has is called first to pull everything already sent into the packet list, so the
            /// clear drops those packets too, not just the ones parsed earlier.
            /// </summary>
            public void Forget() { Has(out HeartbeatMessage _); packets.Clear(); }

            public bool Has<T>(out T message, Func<T, bool> match = null) where T : struct, NetworkMessage
            {
                var buffer = new byte[65536];
                while (stream.DataAvailable) inbox.AddRange(buffer.Take(stream.Read(buffer)));
                int length;
                // A frame is taken out only once its 4-byte length and the whole payload are
                // buffered; a partial frame stays in the inbox until a later call reads the rest.
                // For example, 14 buffered bytes starting with length 10 make one packet and leave
                // nothing.
                while (inbox.Count >= 4 && inbox.Count >= 4 + (length = BinaryPrimitives.ReadInt32LittleEndian(inbox.Take(4).ToArray())))
                {
                    packets.Add(inbox.GetRange(4, length).ToArray());
                    inbox.RemoveRange(0, 4 + length);
                }
                foreach (var packet in packets)
                {
                    var reader = new NetworkReader(packet);
                    // Each packet starts with the message id as a ushort. Packets of another type
                    // are skipped but kept, so a later Await for that type still finds them.
                    if (reader.ReadUShort() != NetworkMessages.GetId<T>()) continue;
                    message = reader.Read<T>();
                    // A message of the right type that fails the match also stays queued, in
                    // arrival order, for a later call.
                    if (match != null && !match(message)) continue;
                    // Removing from the list while iterating it is only sound because the method
                    // returns right after.
                    packets.Remove(packet);
                    return true;
                }
                message = default;
                return false;
            }

            /// <summary>Runs frames until such a message comes, asking (if given) every second as a client does.</summary>
            public T Await<T>(float seconds = 3f, Func<T, bool> match = null, Action ask = null) where T : struct, NetworkMessage
            {
                T message = default;
                bool got = false;
                float next = 0f;
                TestHost.RunUntil(() =>
                {
                    // The first ask comes on the first frame, since next starts at 0. After that
                    // there is one ask per second of unscaled time, and none once the answer
                    // arrived.
                    if (ask != null && !got && Time.unscaledTime >= next) { ask(); next = Time.unscaledTime + 1f; }
                    // Once a message is got, Has is never called again, so a second matching
                    // message stays queued. Wait keeps a frame from spinning while the other side
                    // is still sending.
                    return got || (got = Has(out message, match)) || Wait();
                }, seconds);
                Assert.True(got, "no " + typeof(T).Name);
                return message;
            }
        }
    }
}
