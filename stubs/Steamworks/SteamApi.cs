// Stand-in for Steamworks.NET (API): SteamAPI, SteamUser, SteamFriends, SteamUtils, SteamMatchmaking, SteamUserStats over the shared folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Steamworks
{
    public static class SteamAPI
    {
        public static bool Init()
        {
            Shared.Start();
            return true;
        }

        public static void RunCallbacks()
        {
            Shared.Start();
            Shared.Poll();
            Dispatcher.Run();
        }
    }

    public static class SteamUser
    {
        public static CSteamID GetSteamID() => new CSteamID(Shared.Me);
    }

    public static class SteamFriends
    {
        private const int AvatarHandle = 1;
        private static List<ulong> friends;
        public static string GetPersonaName() => Shared.Name;

        public static int GetFriendCount(EFriendFlags iFriendFlags)
        {
            friends = Shared.Friends();
            return friends.Count;
        }

        public static CSteamID GetFriendByIndex(int iFriend, EFriendFlags iFriendFlags)
        {
            friends ??= Shared.Friends();
            return iFriend >= 0 && iFriend < friends.Count ? new CSteamID(friends[iFriend]) : CSteamID.Nil;
        }

        public static string GetFriendPersonaName(CSteamID steamIDFriend) => Shared.UserName(steamIDFriend.m_SteamID);
        public static EPersonaState GetFriendPersonaState(CSteamID steamIDFriend) =>
            Shared.Seen(steamIDFriend.m_SteamID) ? EPersonaState.k_EPersonaStateOnline : EPersonaState.k_EPersonaStateOffline;
        public static int GetLargeFriendAvatar(CSteamID steamIDFriend) => steamIDFriend.IsValid() ? AvatarHandle : 0;
    }

    public static class SteamUtils
    {
        private const uint Side = 64;
        public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight)
        {
            pnWidth = pnHeight = iImage > 0 ? Side : 0;
            return iImage > 0;
        }

        public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize)
        {
            int size = (int)(Side * Side * 4);
            if (iImage <= 0 || pubDest == null || nDestBufferSize < size || pubDest.Length < size) return false;
            Array.Clear(pubDest, 0, size);
            return true;
        }
    }

    public static class SteamMatchmaking
    {
        private static List<ulong> found = new List<ulong>();

        public static SteamAPICall_t CreateLobby(ELobbyType eLobbyType, int cMaxMembers)
        {
            ulong me = Shared.Me, id;
            do
            {
                id = 109775240000000000UL + (ulong)Random.Shared.NextInt64(1, 1_000_000_000_000);
            }
            while (File.Exists(Shared.LobbyPath(id)));
            Shared.PutLobby(new Lobby { Id = id, Owner = me, Type = (int)eLobbyType, Max = cMaxMembers, Members = { me } });
            Shared.Joined[id] = new List<ulong> { me };
            var call = Dispatcher.Post(new LobbyCreated_t { m_eResult = EResult.k_EResultOK, m_ulSteamIDLobby = id });
            Dispatcher.Post(Enter(id, EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess), false);
            return call;
        }

        public static SteamAPICall_t JoinLobby(CSteamID steamIDLobby)
        {
            ulong id = steamIDLobby.m_SteamID, me = Shared.Me;
            var resp = Shared.ChangeLobby(id, l =>
            {
                if (!Shared.Live(l)) return EChatRoomEnterResponse.k_EChatRoomEnterResponseDoesntExist;
                if (!l.Members.Contains(me))
                {
                    if (l.Members.Count >= l.Max) return EChatRoomEnterResponse.k_EChatRoomEnterResponseFull;
                    l.Members.Add(me);
                    Shared.PutLobby(l);
                }
                Shared.Joined[id] = new List<ulong>(l.Members);
                return EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess;
            }, EChatRoomEnterResponse.k_EChatRoomEnterResponseDoesntExist);
            return Dispatcher.Post(Enter(id, resp));
        }

        private static LobbyEnter_t Enter(ulong id, EChatRoomEnterResponse r) => new LobbyEnter_t { m_ulSteamIDLobby = id, m_EChatRoomEnterResponse = (uint)r };

        public static void LeaveLobby(CSteamID steamIDLobby) => Shared.LeaveLobby(steamIDLobby.m_SteamID);

        public static bool SetLobbyData(CSteamID steamIDLobby, string pchKey, string pchValue)
        {
            ulong me = Shared.Me;
            return Shared.ChangeLobby(steamIDLobby.m_SteamID, l =>
            {
                if (l.Owner != me || pchKey == null) return false;
                l.Data[pchKey] = pchValue ?? "";
                Shared.PutLobby(l);
                return true;
            }, false);
        }

        public static string GetLobbyData(CSteamID steamIDLobby, string pchKey)
        {
            var l = Shared.LiveLobby(steamIDLobby.m_SteamID);
            return l != null && pchKey != null && l.Data.TryGetValue(pchKey, out var v) ? v : "";
        }

        public static int GetNumLobbyMembers(CSteamID steamIDLobby) => Shared.LiveLobby(steamIDLobby.m_SteamID)?.Members.Count ?? 0;

        public static CSteamID GetLobbyMemberByIndex(CSteamID steamIDLobby, int iMember)
        {
            var m = Shared.LiveLobby(steamIDLobby.m_SteamID)?.Members;
            return m != null && iMember >= 0 && iMember < m.Count ? new CSteamID(m[iMember]) : CSteamID.Nil;
        }

        public static CSteamID GetLobbyOwner(CSteamID steamIDLobby)
        {
            var l = Shared.LiveLobby(steamIDLobby.m_SteamID);
            return l != null ? new CSteamID(l.Owner) : CSteamID.Nil;
        }

        public static bool InviteUserToLobby(CSteamID steamIDLobby, CSteamID steamIDInvitee)
        {
            if (Shared.LiveLobby(steamIDLobby.m_SteamID) == null || !steamIDInvitee.IsValid()) return false;
            Shared.Invite(steamIDLobby.m_SteamID, steamIDInvitee.m_SteamID);
            return true;
        }

        // Public lobbies of other users with a free slot; lobbies of runs that stopped are cleared away.
        public static SteamAPICall_t RequestLobbyList()
        {
            ulong me = Shared.Me;
            found = new List<ulong>();
            foreach (var f in Shared.Files("lobbies", "*.json"))
            {
                var l = Shared.GetLobby(Shared.IdOf(f));
                if (l == null) continue;
                if (!Shared.Live(l))
                {
                    Shared.ChangeLobby(l.Id, x =>
                    {
                        if (!Shared.Live(x)) Shared.Delete(f);
                        return 0;
                    }, 0);
                    continue;
                }
                if (l.Type == (int)ELobbyType.k_ELobbyTypePublic && l.Members.Count < l.Max && !l.Members.Contains(me)) found.Add(l.Id);
            }
            return Dispatcher.Post(new LobbyMatchList_t { m_nLobbiesMatching = (uint)found.Count });
        }

        public static CSteamID GetLobbyByIndex(int iLobby) => iLobby >= 0 && iLobby < found.Count ? new CSteamID(found[iLobby]) : CSteamID.Nil;
    }

    public static class SteamUserStats
    {
        private static readonly List<string> boards = new List<string>();
        private static readonly Dictionary<ulong, List<LeaderboardEntry_t>> downloads = new Dictionary<ulong, List<LeaderboardEntry_t>>();
        private static ulong nextDownload = 1;

        public static bool SetStat(string pchName, int nData)
        {
            Shared.Start();
            Shared.Stats["stat:" + pchName] = nData.ToString(CultureInfo.InvariantCulture);
            return true;
        }

        public static bool GetStat(string pchName, out int pData)
        {
            Shared.Start();
            pData = 0;
            return Shared.Stats.TryGetValue("stat:" + pchName, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out pData);
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            Shared.Start();
            pbAchieved = Shared.Stats.ContainsKey("ach:" + pchName);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            Shared.Start();
            Shared.Stats["ach:" + pchName] = "1";
            return true;
        }

        public static bool StoreStats()
        {
            Shared.Start();
            Shared.StoreStats();
            return true;
        }

        private static string Board(SteamLeaderboard_t h)
        {
            int i = (int)h.m_SteamLeaderboard - 1;
            return i >= 0 && i < boards.Count ? boards[i] : null;
        }

        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            int i = boards.IndexOf(pchLeaderboardName);
            if (i < 0)
            {
                boards.Add(pchLeaderboardName);
                i = boards.Count - 1;
            }
            Directory.CreateDirectory(Shared.BoardDir(pchLeaderboardName));
            return Dispatcher.Post(new LeaderboardFindResult_t { m_hSteamLeaderboard = new SteamLeaderboard_t((ulong)i + 1), m_bLeaderboardFound = 1 });
        }

        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            var board = Board(hSteamLeaderboard);
            var r = new LeaderboardScoreUploaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore };
            if (board != null)
            {
                ulong me = Shared.Me;
                int Rank() => Shared.Scores(board).FindIndex(e => e.id == me) + 1;
                r.m_nGlobalRankPrevious = Rank();
                string path = Path.Combine(Shared.BoardDir(board), me + ".txt");
                bool had = int.TryParse((Shared.Read(path) ?? "").Trim(), out var old);
                bool keep = had && eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest && old >= nScore;
                if (!keep) Shared.Write(path, nScore.ToString(CultureInfo.InvariantCulture));
                r.m_bSuccess = 1;
                r.m_bScoreChanged = (byte)(!keep && (!had || old != nScore) ? 1 : 0);
                r.m_nGlobalRankNew = Rank();
            }
            return Dispatcher.Post(r);
        }

        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            var board = Board(hSteamLeaderboard);
            var entries = new List<LeaderboardEntry_t>();
            if (board != null)
            {
                var all = Shared.Scores(board);
                for (int rank = Math.Max(1, nRangeStart); rank <= Math.Min(nRangeEnd, all.Count); rank++)
                    entries.Add(new LeaderboardEntry_t { m_steamIDUser = new CSteamID(all[rank - 1].id), m_nGlobalRank = rank, m_nScore = all[rank - 1].score });
            }
            ulong h = nextDownload++;
            downloads[h] = entries;
            return Dispatcher.Post(new LeaderboardScoresDownloaded_t
            {
                m_hSteamLeaderboard = hSteamLeaderboard, m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t(h), m_cEntryCount = entries.Count
            });
        }

        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            pLeaderboardEntry = default;
            if (!downloads.TryGetValue(hSteamLeaderboardEntries.m_SteamLeaderboardEntries, out var list) || index < 0 || index >= list.Count) return false;
            pLeaderboardEntry = list[index];
            return true;
        }
    }
}
