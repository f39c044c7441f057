// Stand-in for Steamworks.NET (types): ids and handles, enums, callback structs, Callback<T> and CallResult<T>.
using System;

namespace Steamworks
{
    public struct CSteamID : IEquatable<CSteamID>
    {
        public static readonly CSteamID Nil = new CSteamID(0);
        public ulong m_SteamID;

        public CSteamID(ulong id)
        {
            m_SteamID = id;
        }

        /// <summary>
        /// Only a nonzero id counts as valid here; Steamworks.NET also checks the account type,
        /// universe and instance.
        /// </summary>
        public bool IsValid() => m_SteamID != 0;
        public bool Equals(CSteamID other) => m_SteamID == other.m_SteamID;
        public override bool Equals(object obj) => obj is CSteamID o && Equals(o);
        public override int GetHashCode() => m_SteamID.GetHashCode();
        public override string ToString() => m_SteamID.ToString();
        public static bool operator ==(CSteamID a, CSteamID b) => a.m_SteamID == b.m_SteamID;
        public static bool operator !=(CSteamID a, CSteamID b) => a.m_SteamID != b.m_SteamID;
    }

    public struct SteamAPICall_t
    {
        public ulong m_SteamAPICall;

        public SteamAPICall_t(ulong v)
        {
            m_SteamAPICall = v;
        }
    }

    public struct SteamLeaderboard_t
    {
        public ulong m_SteamLeaderboard;

        public SteamLeaderboard_t(ulong v)
        {
            m_SteamLeaderboard = v;
        }
    }

    public struct SteamLeaderboardEntries_t
    {
        public ulong m_SteamLeaderboardEntries;

        public SteamLeaderboardEntries_t(ulong v)
        {
            m_SteamLeaderboardEntries = v;
        }
    }

    public enum EResult { k_EResultOK = 1 }
    public enum ELobbyType { k_ELobbyTypePrivate = 0, k_ELobbyTypePublic = 2 }
    public enum EChatRoomEnterResponse { k_EChatRoomEnterResponseSuccess = 1, k_EChatRoomEnterResponseDoesntExist = 2, k_EChatRoomEnterResponseFull = 4 }
    [Flags] public enum EChatMemberStateChange { k_EChatMemberStateChangeEntered = 1, k_EChatMemberStateChangeLeft = 2 }
    [Flags] public enum EFriendFlags { k_EFriendFlagImmediate = 4 }
    public enum EPersonaState { k_EPersonaStateOffline = 0, k_EPersonaStateOnline = 1, k_EPersonaStateBusy = 2, k_EPersonaStateAway = 3, k_EPersonaStateSnooze = 4 }
    public enum ELeaderboardDataRequest { k_ELeaderboardDataRequestGlobal = 0 }
    public enum ELeaderboardUploadScoreMethod { k_ELeaderboardUploadScoreMethodKeepBest = 1, k_ELeaderboardUploadScoreMethodForceUpdate = 2 }

    public struct LobbyCreated_t
    {
        public EResult m_eResult;
        public ulong m_ulSteamIDLobby;
    }

    public struct LobbyEnter_t
    {
        public ulong m_ulSteamIDLobby;
        public uint m_EChatRoomEnterResponse;
    }

    public struct LobbyChatUpdate_t
    {
        public ulong m_ulSteamIDLobby;
        public ulong m_ulSteamIDUserChanged;
        public ulong m_ulSteamIDMakingChange;
        public uint m_rgfChatMemberStateChange;
    }

    public struct LobbyMatchList_t { public uint m_nLobbiesMatching; }

    public struct GameLobbyJoinRequested_t
    {
        public CSteamID m_steamIDLobby;
        public CSteamID m_steamIDFriend;
    }

    public struct LeaderboardFindResult_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    public struct LeaderboardScoreUploaded_t
    {
        public byte m_bSuccess;
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public int m_nScore;
        public byte m_bScoreChanged;
        public int m_nGlobalRankNew;
        public int m_nGlobalRankPrevious;
    }

    public struct LeaderboardScoresDownloaded_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
        public int m_cEntryCount;
    }

    public struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nGlobalRank;
        public int m_nScore;
    }

    // Receives every posted result of type T while registered (until Dispose).
    internal interface IFire { void Fire(object data); }

    public sealed class Callback<T> : IDisposable, IFire
    {
        public delegate void DispatchDelegate(T param);
        private DispatchDelegate func;
        public static Callback<T> Create(DispatchDelegate func) => new Callback<T>(func);

        public Callback(DispatchDelegate func)
        {
            this.func = func;
            Dispatcher.Listen(typeof(T), this, true);
        }

        public void Unregister() => Dispatcher.Listen(typeof(T), this, false);
        public void Dispose() => Unregister();
        void IFire.Fire(object data) => func?.Invoke((T)data);
    }

    // Receives the one result of the API call it was Set to.
    public sealed class CallResult<T> : IDisposable, IFire
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);
        private APIDispatchDelegate func;
        internal ulong handle;
        public static CallResult<T> Create(APIDispatchDelegate func = null) => new CallResult<T>(func);

        public CallResult(APIDispatchDelegate func = null)
        {
            this.func = func;
        }

        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null) this.func = func;
            Cancel();
            handle = hAPICall.m_SteamAPICall;
            Dispatcher.Await(handle, this);
        }

        public void Cancel()
        {
            Dispatcher.Await(handle, null);
            handle = 0;
        }

        public void Dispose() => Cancel();

        void IFire.Fire(object data)
        {
            handle = 0;
            // The failure flag is always false here; Steamworks.NET passes true when the call
            // failed in transport.
            func?.Invoke((T)data, false);
        }
    }
}
