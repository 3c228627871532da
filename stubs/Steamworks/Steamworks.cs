// Stand-in for Steamworks.NET: one local user and leaderboards in memory, call results delivered by SteamAPI.RunCallbacks; not the real library.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
	public enum ELeaderboardSortMethod { k_ELeaderboardSortMethodDescending }
	public enum ELeaderboardDisplayType { k_ELeaderboardDisplayTypeNumeric }
	public enum ELeaderboardDataRequest { k_ELeaderboardDataRequestFriends }
	public enum ELeaderboardUploadScoreMethod { k_ELeaderboardUploadScoreMethodKeepBest }

	public struct SteamAPICall_t { public ulong m_SteamAPICall; }
	public struct SteamLeaderboard_t { public ulong m_SteamLeaderboard; }
	public struct SteamLeaderboardEntries_t { public ulong m_SteamLeaderboardEntries; }

	public struct AccountID_t
	{
		public uint m_AccountID;
		public override string ToString() { return m_AccountID.ToString(); }
	}

	public struct CSteamID
	{
		public ulong m_SteamID;
		public CSteamID(uint accountId) { m_SteamID = 0x0110000100000000UL | accountId; } // an individual account
		public AccountID_t GetAccountID() { return new AccountID_t { m_AccountID = (uint)m_SteamID }; }
	}

	public struct LeaderboardEntry_t { public CSteamID m_steamIDUser; public int m_nScore; }
	public struct LeaderboardFindResult_t { public SteamLeaderboard_t m_hSteamLeaderboard; public bool m_bLeaderboardFound; }
	public struct LeaderboardScoresDownloaded_t { public SteamLeaderboard_t m_hSteamLeaderboard; public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries; public int m_cEntryCount; }
	public struct LeaderboardScoreUploaded_t
	{
		public bool m_bSuccess, m_bScoreChanged;
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public int m_nScore, m_nGlobalRankNew, m_nGlobalRankPrevious;
	}

	public class CallResult<T>
	{
		public delegate void APIDispatchDelegate(T result, bool bIOFailure);
		APIDispatchDelegate handler;

		public static CallResult<T> Create(APIDispatchDelegate handler) { return new CallResult<T> { handler = handler }; }

		public void Set(SteamAPICall_t call) { SteamAPI.handlers[call.m_SteamAPICall] = result => handler((T)result, false); }
	}

	public static class SteamAPI
	{
		// Settings: the one local user (32-bit account id and persona name).
		public static uint LocalUserId { get; set; }
		public static string LocalUserName { get; set; }

		internal static Dictionary<ulong, Action<object>> handlers = new Dictionary<ulong, Action<object>>();
		static List<KeyValuePair<ulong, object>> results = new List<KeyValuePair<ulong, object>>();
		static ulong nextCall;

		static SteamAPI() { Reset(); }

		// For tests: back to the settings from the environment, no leaderboards or pending calls.
		public static void Reset()
		{
			uint id;
			LocalUserId = uint.TryParse(Environment.GetEnvironmentVariable("STEAM_USER_ID"), out id) ? id : 10000001;
			LocalUserName = Environment.GetEnvironmentVariable("STEAM_USER_NAME") ?? "Local Player";
			handlers.Clear();
			results.Clear();
			SteamUserStats.boards.Clear();
			SteamUserStats.downloads.Clear();
			SteamFriends.names.Clear();
		}

		public static bool Init()
		{
			SteamManager.Create();
			return true;
		}

		// Hands each finished call to the CallResult set on it.
		public static void RunCallbacks()
		{
			foreach (var r in results.Where(r => handlers.ContainsKey(r.Key)).ToList()) {
				results.Remove(r);
				Action<object> handler = handlers[r.Key];
				handlers.Remove(r.Key);
				handler(r.Value);
			}
		}

		internal static SteamAPICall_t Finish(object result)
		{
			results.Add(new KeyValuePair<ulong, object>(++nextCall, result));
			return new SteamAPICall_t { m_SteamAPICall = nextCall };
		}
	}

	public static class SteamUser
	{
		public static CSteamID GetSteamID() { return new CSteamID(SteamAPI.LocalUserId); }
	}

	public static class SteamFriends
	{
		internal static Dictionary<ulong, string> names = new Dictionary<ulong, string>(); // names of users who uploaded

		public static string GetPersonaName() { return SteamAPI.LocalUserName; }

		public static string GetFriendPersonaName(CSteamID friend)
		{
			string name;
			return names.TryGetValue(friend.m_SteamID, out name) ? name : "[unknown]";
		}
	}

	public static class SteamUserStats
	{
		internal class Board { public string name; public Dictionary<ulong, int> scores = new Dictionary<ulong, int>(); }
		internal static List<Board> boards = new List<Board>();
		internal static List<LeaderboardEntry_t[]> downloads = new List<LeaderboardEntry_t[]>();

		public static SteamAPICall_t FindOrCreateLeaderboard(string name, ELeaderboardSortMethod sort, ELeaderboardDisplayType display)
		{
			if (!boards.Any(b => b.name == name))
				boards.Add(new Board { name = name });
			// The handle is the board's position in the list plus one, so the first board created
			// gets 1; Steam hands out opaque handles instead.
			ulong handle = (ulong)boards.FindIndex(b => b.name == name) + 1;
			return SteamAPI.Finish(new LeaderboardFindResult_t { m_hSteamLeaderboard = new SteamLeaderboard_t { m_SteamLeaderboard = handle }, m_bLeaderboardFound = true });
		}

		// Every user on the board counts as a friend; entries highest first, ranks start..end.
		public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t leaderboard, ELeaderboardDataRequest request, int start, int end)
		{
			// Steam ignores the range for a friends request and returns every friend, but here
			// start and end still cut the ranking: start 1, end 10 skips none and takes ten.
			LeaderboardEntry_t[] entries = Ranked(Get(leaderboard)).Skip(start - 1).Take(end - start + 1)
				.Select(s => new LeaderboardEntry_t { m_steamIDUser = new CSteamID { m_SteamID = s.Key }, m_nScore = s.Value }).ToArray();
			downloads.Add(entries);
			return SteamAPI.Finish(new LeaderboardScoresDownloaded_t {
				m_hSteamLeaderboard = leaderboard,
				m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t { m_SteamLeaderboardEntries = (ulong)downloads.Count },
				m_cEntryCount = entries.Length });
		}

		public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t entries, int index, out LeaderboardEntry_t entry, int[] details, int detailsMax)
		{
			// The details buffer and detailsMax are ignored, so no detail values are written here,
			// whereas Steam copies up to detailsMax of them into the buffer.
			entry = downloads[(int)entries.m_SteamLeaderboardEntries - 1][index];
			return true;
		}

		public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t leaderboard, ELeaderboardUploadScoreMethod method, int score, int[] details, int detailsCount)
		{
			// The method, details and detailsCount arguments are ignored, so no details are stored
			// with the score, unlike Steam.
			Board board = Get(leaderboard);
			ulong user = SteamUser.GetSteamID().m_SteamID;
			SteamFriends.names[user] = SteamAPI.LocalUserName;
			int old;
			bool had = board.scores.TryGetValue(user, out old);
			int previousRank = Rank(board, user);
			bool change = !had || score > old; // keeps the best
			if (change) board.scores[user] = score;
			return SteamAPI.Finish(new LeaderboardScoreUploaded_t {
				m_bSuccess = true, m_hSteamLeaderboard = leaderboard, m_nScore = score, m_bScoreChanged = change,
				m_nGlobalRankNew = Rank(board, user), m_nGlobalRankPrevious = previousRank });
		}

		static Board Get(SteamLeaderboard_t leaderboard) { return boards[(int)leaderboard.m_SteamLeaderboard - 1]; }

		static IEnumerable<KeyValuePair<ulong, int>> Ranked(Board b)
		{
			return b.scores.OrderByDescending(s => s.Value);
		}

		static int Rank(Board b, ulong user) { return Ranked(b).Select(s => s.Key).ToList().IndexOf(user) + 1; } // 0: not on the board
	}
}
