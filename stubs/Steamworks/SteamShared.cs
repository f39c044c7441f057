// Stand-in for Steamworks.NET (plumbing): callback dispatch and the folder shared by local runs (users, lobbies, invites, stats, scores).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;

namespace Steamworks
{
    // Posted results wait in a queue; RunCallbacks hands each to its CallResult and to the Callback<T>s of its type.
    // A result nobody listens for yet is kept a few seconds (the latency of the real service), then dropped.
    internal static class Dispatcher
    {
        private sealed class Item
        {
            public object Data;
            public ulong Call;
            public long Until;
        }

        private static readonly Dictionary<Type, List<IFire>> listeners = new Dictionary<Type, List<IFire>>();
        private static readonly Dictionary<ulong, IFire> awaiting = new Dictionary<ulong, IFire>();
        private static readonly List<Item> queue = new List<Item>();
        private static ulong nextCall = 1;

        public static void Listen(Type t, IFire f, bool on)
        {
            if (!listeners.TryGetValue(t, out var l)) listeners[t] = l = new List<IFire>();
            l.Remove(f);
            if (on) l.Add(f);
        }

        public static bool Listening(Type t) => listeners.TryGetValue(t, out var l) && l.Count > 0;

        public static void Await(ulong call, IFire f)
        {
            if (call == 0) return;
            if (f == null)
            {
                awaiting.Remove(call);
            }
            else
            {
                awaiting[call] = f;
            }
        }

        public static SteamAPICall_t Post(object data, bool asCall = true)
        {
            ulong call = asCall ? nextCall++ : 0;
            queue.Add(new Item { Data = data, Call = call, Until = Environment.TickCount64 + 5000 });
            return new SteamAPICall_t(call);
        }

        public static void Run()
        {
            var items = queue.ToArray();
            queue.Clear();
            var keep = new List<Item>();
            foreach (var it in items)
            {
                var targets = new List<IFire>();
                if (it.Call != 0 && awaiting.Remove(it.Call, out var r)) targets.Add(r);
                if (listeners.TryGetValue(it.Data.GetType(), out var l)) targets.AddRange(l);
                if (targets.Count == 0)
                {
                    if (Environment.TickCount64 < it.Until) keep.Add(it);
                    continue;
                }
                foreach (var t in targets)
                {
                    try
                    {
                        t.Fire(it.Data);
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.LogError(e.ToString());
                    }
                }
            }
            queue.InsertRange(0, keep);
        }
    }

    internal sealed class Lobby
    {
        public ulong Id { get; set; }
        public ulong Owner { get; set; }
        public int Type { get; set; }
        public int Max { get; set; }
        public List<ulong> Members { get; set; } = new List<ulong>();
        public Dictionary<string, string> Data { get; set; } = new Dictionary<string, string>();
    }

    internal static class Shared
    {
        private static bool started, hooked;
        private static ulong me;
        private static string name, dir;
        private static Timer beat;
        private static long lastPoll;
        private static int tmpCount;
        public static readonly Dictionary<ulong, List<ulong>> Joined = new Dictionary<ulong, List<ulong>>();
        public static readonly Dictionary<string, string> Stats = new Dictionary<string, string>();

        public static ulong Me
        {
            get
            {
                Start();
                return me;
            }
        }

        public static string Name
        {
            get
            {
                Start();
                return name;
            }
        }

        public static string Dir
        {
            get
            {
                Start();
                return dir;
            }
        }

        public static void Start()
        {
            if (started) return;
            started = true;
            // Without STEAM_USER_ID, every run shares this one id, whereas real Steam reports the
            // signed-in account's id.
            if (!ulong.TryParse(Environment.GetEnvironmentVariable("STEAM_USER_ID"), out me) || me == 0) me = 76561190000000001UL;
            name = Environment.GetEnvironmentVariable("STEAM_USER_NAME");
            if (string.IsNullOrEmpty(name)) name = "Player";
            dir = Environment.GetEnvironmentVariable("STEAM_SHARED_DIR");
            if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "steam-standin");
            foreach (var d in new[] { "users", "lobbies", "invites", "stats", "leaderboards" }) Directory.CreateDirectory(Path.Combine(dir, d));
            Stats.Clear();
            foreach (var line in (Read(StatsPath) ?? "").Split('\n'))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) Stats[line.Substring(0, eq)] = line.Substring(eq + 1);
            }
            Beat(true);
            beat = new Timer(_ =>
            {
                try
                {
                    Beat(true);
                }
                catch (Exception)
                {
                }
            }, null, 2000, 2000);
            if (!hooked)
            {
                hooked = true;
                AppDomain.CurrentDomain.ProcessExit += (s, e) => Stop();
            }
        }

        public static void Stop()
        {
            if (!started) return;
            foreach (var id in Joined.Keys.ToList()) LeaveLobby(id);
            beat?.Dispose();
            Beat(false);
            started = false;
        }

        // ---- files: whole-file writes through a temp file + rename, reads and writes retried on IO errors ----
        private static T Retry<T>(Func<T> f)
        {
            for (int i = 0; ; i++)
            {
                try
                {
                    return f();
                }
                catch (Exception e) when ((e is IOException || e is UnauthorizedAccessException) && i < 50)
                {
                    Thread.Sleep(10);
                }
            }
        }

        public static string Read(string path) => Retry(() => File.Exists(path) ? File.ReadAllText(path) : null);
        public static void Write(string path, string text) => Retry(() =>
        {
            string tmp = path + ".tmp" + Environment.ProcessId + "-" + Interlocked.Increment(ref tmpCount);
            File.WriteAllText(tmp, text);
            File.Move(tmp, path, true);
            return 0;
        });

        public static void Delete(string path) => Retry(() =>
        {
            File.Delete(path);
            return 0;
        });

        public static string[] Files(string sub, string pattern)
        {
            try
            {
                return Directory.GetFiles(Path.Combine(Dir, sub), pattern).OrderBy(f => f, StringComparer.Ordinal).ToArray();
            }
            catch (IOException)
            {
                return new string[0];
            }
        }

        public static ulong IdOf(string file) => ulong.TryParse(Path.GetFileNameWithoutExtension(file), out var id) ? id : 0;

        // Read-modify-write of shared files happens under one lock file, held exclusively by one process at a time.
        public static T Locked<T>(Func<T> f)
        {
            for (int i = 0; ; i++)
            {
                FileStream fs;
                try
                {
                    fs = new FileStream(Path.Combine(Dir, "lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                }
                catch (IOException)
                {
                    if (i >= 300) return f();
                    Thread.Sleep(10);
                    continue;
                }
                using (fs)
                {
                    return f();
                }
            }
        }

        // ---- users: name and last-seen time; the friends list is every other local user ----
        private static string UserPath(ulong id) => Path.Combine(dir, "users", id + ".txt");
        private static void Beat(bool online) => Write(UserPath(me), name + "\n" + (online ? DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() : 0));
        public static string UserName(ulong id)
        {
            if (id == Me) return name;
            var t = Read(UserPath(id));
            return t == null ? "" : t.Split('\n')[0];
        }

        public static bool Seen(ulong id)
        {
            if (id == Me) return true;
            var p = (Read(UserPath(id)) ?? "").Split('\n');
            return p.Length > 1 && long.TryParse(p[1], out var ms) && DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - ms < 15000;
        }

        public static List<ulong> Friends() => Files("users", "*.txt").Select(IdOf).Where(id => id != 0 && id != Me).OrderBy(id => id).ToList();

        // ---- lobbies: one JSON file each; gone once its owner leaves, it empties, or its owner's run stops ----
        public static string LobbyPath(ulong id) => Path.Combine(Dir, "lobbies", id + ".json");
        public static Lobby GetLobby(ulong id)
        {
            if (id == 0) return null;
            var t = Read(LobbyPath(id));
            try
            {
                return t == null ? null : JsonSerializer.Deserialize<Lobby>(t);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static bool Live(Lobby l) => l != null && l.Members.Count > 0 && l.Members.Contains(l.Owner) && Seen(l.Owner);

        public static Lobby LiveLobby(ulong id)
        {
            var l = GetLobby(id);
            return Live(l) ? l : null;
        }

        public static void PutLobby(Lobby l) => Write(LobbyPath(l.Id), JsonSerializer.Serialize(l));
        public static T ChangeLobby<T>(ulong id, Func<Lobby, T> f, T none)
        {
            if (id == 0 || !File.Exists(LobbyPath(id))) return none;
            return Locked(() =>
            {
                var l = GetLobby(id);
                return l == null ? none : f(l);
            });
        }

        public static void LeaveLobby(ulong id)
        {
            Joined.Remove(id);
            ChangeLobby(id, l =>
            {
                if (!l.Members.Remove(Me) && l.Owner != Me) return 0;
                // An owner leaving deletes the lobby for everyone here, whereas Steam passes
                // ownership to a remaining member.
                if (l.Owner == Me || l.Members.Count == 0)
                {
                    Delete(LobbyPath(id));
                }
                else
                {
                    PutLobby(l);
                }
                return 0;
            }, 0);
        }

        public static void Invite(ulong lobby, ulong to) =>
            Write(Path.Combine(Dir, "invites", to + "-" + Guid.NewGuid().ToString("N") + ".txt"), lobby + "\n" + Me + "\n" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());

        // ---- polling (from RunCallbacks, at most every 100 ms): invites to us and member changes in our lobbies ----
        public static void Poll()
        {
            if (Environment.TickCount64 - lastPoll < 100) return;
            lastPoll = Environment.TickCount64;
            if (Dispatcher.Listening(typeof(GameLobbyJoinRequested_t)))
            {
                foreach (var f in Files("invites", Me + "-*.txt"))
                {
                    var p = (Read(f) ?? "").Split('\n');
                    Delete(f);
                    if (p.Length < 3 || !ulong.TryParse(p[0], out var lobby) || !ulong.TryParse(p[1], out var from)) continue;
                    if (long.TryParse(p[2], out var ms) && DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - ms > 120000) continue;
                    if (LiveLobby(lobby) != null)
                        Dispatcher.Post(new GameLobbyJoinRequested_t { m_steamIDLobby = new CSteamID(lobby), m_steamIDFriend = new CSteamID(from) }, false);
                }
            }
            foreach (var id in Joined.Keys.ToList())
            {
                var before = Joined[id];
                var l = LiveLobby(id);
                var now = l?.Members ?? new List<ulong>();
                foreach (var m in now.Except(before)) Chat(id, m, EChatMemberStateChange.k_EChatMemberStateChangeEntered);
                foreach (var m in before.Except(now).Where(m => m != Me)) Chat(id, m, EChatMemberStateChange.k_EChatMemberStateChangeLeft);
                if (now.Contains(Me))
                {
                    Joined[id] = now;
                }
                else
                {
                    Joined.Remove(id);
                }
            }
        }

        private static void Chat(ulong lobby, ulong user, EChatMemberStateChange change) =>
            Dispatcher.Post(new LobbyChatUpdate_t { m_ulSteamIDLobby = lobby, m_ulSteamIDUserChanged = user, m_ulSteamIDMakingChange = user, m_rgfChatMemberStateChange = (uint)change }, false);

        // ---- stats and achievements of the local user ----
        public static string StatsPath => Path.Combine(dir, "stats", me + ".txt");
        public static void StoreStats() => Write(StatsPath, string.Join("\n", Stats.Select(kv => kv.Key + "=" + kv.Value)));

        // ---- leaderboards: a folder per board, a file per user holding the score; ranks from the stored scores ----
        public static string BoardDir(string board) => Path.Combine(Dir, "leaderboards", string.Concat(board.Select(c => char.IsLetterOrDigit(c) ? c : '_')));
        public static List<(ulong id, int score)> Scores(string board)
        {
            var list = new List<(ulong id, int score)>();
            if (!Directory.Exists(BoardDir(board))) return list;
            foreach (var f in Directory.GetFiles(BoardDir(board), "*.txt"))
                if (IdOf(f) != 0 && int.TryParse((Read(f) ?? "").Trim(), out var s)) list.Add((IdOf(f), s));
            return list.OrderByDescending(e => e.score).ThenBy(e => e.id).ToList();
        }
    }
}
