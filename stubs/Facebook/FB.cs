// Stand-in for the Facebook SDK (FB, FBResult, Util): one local test user and an in-memory scores service; not the real SDK.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);

	public enum HttpMethod { GET, POST }

	public class FBResult
	{
		public string Text { get; private set; }
		public string Error { get; private set; }

		public FBResult(string text, string error = null) { Text = text; Error = error; }

		public override string ToString() { return Error != null ? "Error: " + Error : Text; }
	}

	public static class Util
	{
		// The "data" list of a scores response.
		public static List<object> DeserializeScores(string text)
		{
			var response = MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
			return response != null && response.ContainsKey("data") ? (List<object>)response["data"] : new List<object>();
		}
	}

	public static class FB
	{
		// Settings: the app and the one user Login signs in.
		public static string AppId { get; set; }
		public static string LocalUserId { get; set; }
		public static string LocalUserName { get; set; }

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get; private set; }
		public static string UserId { get { return IsLoggedIn ? LocalUserId : ""; } }

		static List<string> permissions = new List<string>();
		static Dictionary<string, KeyValuePair<string, int>> scores = new Dictionary<string, KeyValuePair<string, int>>(); // user id -> (name, score)
		static int nextId;
		static JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		static FB() { Reset(); }

		// Back to the settings from the environment, signed out, no scores.
		public static void Reset()
		{
			AppId = Environment.GetEnvironmentVariable("FB_APP_ID") ?? "100000000000000";
			LocalUserId = Environment.GetEnvironmentVariable("FB_USER_ID") ?? "100000000000001";
			LocalUserName = Environment.GetEnvironmentVariable("FB_USER_NAME") ?? "Local Tester";
			IsInitialized = IsLoggedIn = false;
			permissions.Clear();
			scores.Clear();
		}

		/// <summary>
		/// This stub marks itself initialised and calls back at once, where the real SDK finishes
		/// loading asynchronously.
		/// </summary>
		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
		{
			IsInitialized = true;
			onInitComplete();
		}

		/// <summary>
		/// Unlike the real SDK, which shows a login dialog that may be declined, this stub logs in
		/// at once as LocalUserId and grants every requested permission.
		/// </summary>
		public static void Login(string scope, FacebookDelegate callback)
		{
			if (!IsInitialized) { Answer(callback, null, "FB.Login called before FB.Init"); return; }
			IsLoggedIn = true;
			permissions = scope.Split(',').Select(p => p.Trim()).Where(p => p != "").ToList();
			Answer(callback, new { user_id = LocalUserId, granted_permissions = permissions });
		}

		public static void Logout() { IsLoggedIn = false; }

		// The Graph paths the game uses: /{user}/permissions, /{user}/scores (GET, POST "score"), /{app}/scores?...limit(N).
		public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
		{
			// The real SDK sends Graph requests over the network; this stub answers only the paths
			// below from its in-memory scores and fails the rest.
			string[] path = query.Split('?')[0].Trim('/').Split('/');
			string id = path[0] == "me" ? UserId : path[0];
			if (!IsLoggedIn || path.Length != 2) { Answer(callback, null, "Unsupported request: " + method + " " + query); return; }
			if (method == HttpMethod.GET && path[1] == "permissions" && id == UserId)
				Answer(callback, new { data = permissions.Select(p => new { permission = p, status = "granted" }) });
			else if (method == HttpMethod.GET && path[1] == "scores" && id == AppId) {
				Match limit = Regex.Match(query, @"limit\((\d+)\)");
				Answer(callback, new { data = scores.OrderByDescending(s => s.Value.Value).Take(limit.Success ? int.Parse(limit.Groups[1].Value) : int.MaxValue).Select(Entry) });
			}
			else if (method == HttpMethod.GET && path[1] == "scores")
				Answer(callback, new { data = scores.Where(s => s.Key == id).Select(Entry) });
			else if (method == HttpMethod.POST && path[1] == "scores" && id == UserId) {
				int score;
				if (formData == null || !formData.ContainsKey("score") || !int.TryParse(formData["score"], out score))
					Answer(callback, null, "(#100) score must be an integer");
				else {
					scores[id] = new KeyValuePair<string, int>(LocalUserName, score);
					Answer(callback, new { success = true });
				}
			}
			else Answer(callback, null, "Unsupported request: " + method + " " + query);
		}

		public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
			string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
		{
			if (!IsLoggedIn) { Answer(callback, null, "FB.Feed needs a logged in user"); return; }
			// The real SDK opens a share dialog; this stub only prints and returns a made-up post
			// id.
			EngineLoop.Print(string.Format("Facebook feed would share to '{0}': {1} | {2} | {3} | {4}", toId, linkName, linkCaption, linkDescription, link));
			Answer(callback, new { id = LocalUserId + "_" + ++nextId });
		}

		public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds,
			int? maxRecipients, string data, string title, FacebookDelegate callback)
		{
			if (!IsLoggedIn) { Answer(callback, null, "FB.AppRequest needs a logged in user"); return; }
			string recipients = to == null ? "(friends chosen in the dialog)" : string.Join(", ", to);
			EngineLoop.Print(string.Format("Facebook request would be sent to {0}: {1} - {2}", recipients, title, message));
			Answer(callback, new { request = (++nextId).ToString(), to = to ?? new string[0] });
		}

		public static class AppEvents
		{
			public static void LogEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
			{
				Debug.Log("Facebook app event: " + logEvent + (valueToSum != null ? " " + valueToSum : "") + " {" + string.Join(", ", parameters.Select(p => p.Key + ": " + p.Value)) + "}");
			}
		}

		static object Entry(KeyValuePair<string, KeyValuePair<string, int>> s)
		{
			return new { score = s.Value.Value, user = new { id = s.Key, name = s.Value.Key }, application = new { id = AppId, name = "Local Test App" } };
		}

		static void Answer(FacebookDelegate callback, object body, string error = null)
		{
			if (callback != null)
				callback(new FBResult(JsonSerializer.Serialize(error == null ? body : new { error = new { message = error } }, json), error));
		}
	}
}
