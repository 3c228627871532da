/*
 * Drives an immediate-mode test screen for the Facebook SDK. OnGUI redraws the controls on every
 * pass: the Init and Login controls are always shown, and the share, invite, app-event and
 * leaderboard sections appear only while logged in. Button presses call SDK methods directly.
 * Results come back through callbacks that mostly just log errors or response text. The
 * leaderboard callback also stores a sorted list in the scores field, which DrawScores renders on
 * later passes. Editable inputs live in the feedData struct and in saveScoreValue, and text fields
 * rewrite them in place through ref parameters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using Facebook.MiniJSON;

/*
* A simple usage of the SDK that showcases various features of the SDK on a testing screen of buttons.
* 
* - Init: initialize the SDK for use on the mobile/browser
* - Login/Logout: traditional login function
* - Feed: a share dialog that pulls from a feedData struct with all the nullable fields. This runner app allows user to modify the feedData for each share dialog use
* - Invite: send a request to friends in the app
* - Log AppEvent: logs an app event and opens the app's insights page
* - Leaderboards: show the first 20 friends with their scores, and a way to post your user scores
*/
public class FacebookTestRunner : MonoBehaviour
{
    /// <summary>
    /// Maps a test user ID to a display label. DrawInvite draws one button per entry and sends that
    /// entry's key as the only recipient. Dictionary.Add throws an ArgumentException if the same
    /// key is added twice.
    /// </summary>
    private Dictionary<string, string> testUsers = new Dictionary<string, string>();

    /// <summary>
    /// InviteData and FeedData are structs held as fields. Ref arguments and direct member
    /// assignments therefore change the stored value itself, while passing them to Feed or Invite
    /// hands over a copy.
    /// </summary>
    private InviteData inviteData = new InviteData();
    private FeedData feedData = new FeedData();

    /// <summary>
    /// Stays null until the first DrawScores pass. On that pass LabelAndInputField turns it into an
    /// empty string, so SaveScore never receives null from the button.
    /// </summary>
    private string saveScoreValue;
    /// <summary>
    /// Stays null until a leaderboard load succeeds, and DrawScores skips the list while it is
    /// null. A failed load returns early and keeps the previous list.
    /// </summary>
    private List<object> scores;
    private int PADDING = 10;

    /// <summary>
    /// Declares the fields in the same order that Feed passes them positionally to FB.Feed. Only
    /// five of them are editable on screen; the rest keep their defaults unless Start sets them.
    /// </summary>
    struct FeedData 
    {
        public string toId;
        public string link;
        public string linkName;
        public string linkCaption;
        public string linkDescription;
        public string picture;
        public string mediaSource;
        public string actionName;
        public string actionLink;
        public string reference;
        public Dictionary<string, string[]> properties;
        public FacebookDelegate callback;
    }

    /// <summary>
    /// DrawInvite sets only title, message, callback and to. The other fields keep their default
    /// null values when the struct reaches FB.AppRequest.
    /// </summary>
    struct InviteData 
    {
        public FacebookDelegate callback;
        public string title;
        public string[] to;
        public string data;
        public int? maxRecipients;
        public string message;
        public List<object> filters;
    }

    /// <summary>
    /// Replaces the whole feedData struct with prefilled values, so picture, properties and
    /// callback stay null. The preset recipient is the second test user.
    /// </summary>
    private void Start() 
    {
        this.testUsers.Add("100000000000001", "tester@studio.example");
        this.testUsers.Add("100000000000002", "dev@studio.example");

        this.feedData = new FeedData {
            toId = "100000000000002",
            linkName = "This is a name ...",
            linkCaption = "This is a caption ...",
            linkDescription = "This is a description ...",
            link = "http://www.studio.example"
        };        
    }

    private void Update() {
        
    }

    private void OnInitComplete()
    {
        Debug.Log(string.Format("FB.Init completed: Is user logged in? {0}", FB.IsLoggedIn));
    }

    private void OnHideUnity(bool pHidden)
    {
    }

    private void Logout() 
    {
        FB.Logout();
    }

    private void Login()
    {
        FB.Login("user_friends,publish_actions,friends_games_activity,user_games_activity", OnLoginCallback);
    }

    /// <summary>
    /// An error ends the callback after logging. With no error, a user who is still not logged in
    /// is treated as a cancelled login. On success the callback issues a second Graph API GET for
    /// the user's permissions and logs the raw response text.
    /// </summary>
    private void OnLoginCallback(FBResult result)
    {
        if (result.Error != null) {
            Debug.Log(string.Format("{0} OnLoginCallback: {1}", this, result.Error));
            return;
        }

        if (!FB.IsLoggedIn) {
            Debug.Log(string.Format("{0} OnLoginCallback: {1}", this, "Cancel"));
        }
        else {
            Debug.Log(string.Format("{0} OnLoginCallback: {1}", this, "Success"));
            Debug.Log(string.Format("UserId: {0}", FB.UserId));

            // log current users' permissions ...
            FB.API(string.Format("/{0}/permissions", FB.UserId), HttpMethod.GET, delegate (FBResult r) {
                Debug.Log(string.Format("user permissions: {0}", r.Text));
            });
        }
    }

    private void OnLogin()
    {
        Debug.Log(string.Format("{0} OnLogin", this));
    }

    /// <summary>
    /// Unpacks every field of the copy and passes them positionally to FB.Feed.
    /// </summary>
    private void Feed(FeedData pData)
    {
        FB.Feed(pData.toId, pData.link, pData.linkName, pData.linkCaption, pData.linkDescription,
            pData.picture, pData.mediaSource, pData.actionName, pData.actionLink, pData.reference, 
            pData.properties, pData.callback);
    }

    /// <summary>
    /// Passes null as the fourth argument. All other values come from the struct copy.
    /// </summary>
    private void Invite(InviteData pData) 
    {
        FB.AppRequest(pData.message, pData.to, pData.filters, null, 
            pData.maxRecipients, pData.data, pData.title,
            pData.callback);
    }

    private void OnInviteCallback(FBResult result) 
    {
        if (result.Error != null) {
            Debug.Log(string.Format("result: {0}", result.Error));
            return;
        }

        Debug.Log(string.Format("result: {0}", result.Text));
    }

    /// <summary>
    /// Unity can call OnGUI several times per frame. Each section is rebuilt on every call, and
    /// button presses are acted on in the pass where they are detected.
    /// </summary>
    private void OnGUI() 
    {
        GUILayout.BeginVertical();

        DrawHeader();
        DrawLogin();
        if (FB.IsLoggedIn) {
            DrawFeed();
            DrawInvite();
            DrawEvents();
            DrawScores();
        }
        DrawFooter();

        GUILayout.EndVertical();
    }

    /// <summary>
    /// Draws a padded label and text field on one row and writes the edited text back through the
    /// ref parameter. A field of a struct held in a field can be passed this way, so the edit
    /// persists into the next pass.
    /// </summary>
    private void LabelAndInputField(string pTitle, ref string pText) 
    {
        // Turns null into an empty string, so the text field always receives a string. After the
        // first draw the caller's variable holds at least an empty string.
        pText = pText == null ? string.Empty : pText;
        GUILayout.BeginHorizontal();
        GUILayout.Space(10f);
        GUILayout.Label(pTitle, GUILayout.MaxWidth(150f));
        pText = GUILayout.TextField(pText);
        GUILayout.Space(10f);
        GUILayout.EndHorizontal();
    }

    private void DrawFeed() 
    {
        GUILayout.BeginHorizontal();
        // Each section disables its controls with GUI.enabled and resets it to true at the end.
        // Without the reset, every later control on screen would stay disabled.
        GUI.enabled = FB.IsInitialized && FB.IsLoggedIn;
        GUILayout.BeginVertical();

        LabelAndInputField("To Id (optional): ", ref feedData.toId);
        LabelAndInputField("Link (optional): ", ref feedData.link);
        LabelAndInputField("Link Name (optional): ", ref feedData.linkName);
        LabelAndInputField("Link Desc (optional): ", ref feedData.linkDescription);
        LabelAndInputField("Link Caption (optional): ", ref feedData.linkCaption);
             
        if (GUILayout.Button("Feed")) {
            Feed(feedData);
        }

        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
        GUI.enabled = true;
    }

    private void DrawInvite() 
    {
        GUILayout.BeginHorizontal();
        GUI.enabled = FB.IsInitialized && FB.IsLoggedIn;
        GUILayout.BeginVertical();

        if (GUILayout.Button("Invite")) {
            inviteData.title = string.Format("So {0} right?", "title");
            inviteData.message = string.Format("So {0} right?", "message");
            inviteData.callback = OnInviteCallback;
            // Setting to to null gives no fixed recipient. This also clears any single recipient
            // left over from a per-user button, because the same struct field is reused.
            inviteData.to = null;
            Invite(inviteData);
        }

        foreach (KeyValuePair<string, string> entry in testUsers) 
        {
            if (GUILayout.Button(string.Format("Invite: {0} ({1})", entry.Value, entry.Key))) 
            {
                inviteData.title = string.Format("So {0} right?", "title");
                inviteData.message = string.Format("So {0} right?", "message");
                inviteData.callback = OnInviteCallback;
                // Overwrites to with a one-element array holding just this entry's ID.
                inviteData.to = new[] { entry.Key };
                Invite(inviteData);
            }
        }

        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
        GUI.enabled = true;
    }
    
    private void DrawFooter() 
    {
    }

    private void DrawHeader() 
    {
        GUILayout.Box(string.Format("AppID: {0} | UserID: {1} | IsLoggedIn: {2}", FB.AppId, FB.UserId, FB.IsLoggedIn), 
            GUILayout.MinWidth(Screen.width));
    }

    private void DrawLogin() 
    {
        GUILayout.BeginHorizontal();
        // Init can be pressed only before the SDK is initialized. The next assignment then enables
        // Login or Logout only once initialization has happened.
        GUI.enabled = FB.IsInitialized == false;

        if (GUILayout.Button("Init")) {
            FB.Init(OnInitComplete, OnHideUnity);
        }

        GUI.enabled = FB.IsInitialized;

        if (FB.IsLoggedIn) {
            if (GUILayout.Button("Logout")) {
                Logout();
            }
        }
        else {
            if (GUILayout.Button("Login")) {
                Login();
            }
        }

        GUILayout.EndHorizontal();
        GUI.enabled = true;
    }

    private void DrawEvents() 
    {
        GUILayout.BeginHorizontal();
        GUI.enabled = FB.IsInitialized && FB.IsLoggedIn;
        if (GUILayout.Button("Log AppEvent")) {
            // Logs an achievement-unlocked event with a null second argument and a single
            // description parameter. The app's insights page for app events then opens through
            // Application.OpenURL.
            FB.AppEvents.LogEvent(
                "fb_mobile_achievement_unlocked", 
                null, 
                new Dictionary<string, object>() { { 
                    "fb_description", 
                    "Clicked 'Log AppEvent' button" } 
                });

            Application.OpenURL(string.Format("https://www.facebook.com/insights/{0}?section=AppEvents", FB.AppId));
        }

        GUILayout.EndHorizontal();
        GUI.enabled = true;
    }

    private void DrawScores() 
    {
        GUILayout.BeginHorizontal();
        GUILayout.BeginVertical();

        if (GUILayout.Button("Load Leaderboard")) {
            this.QueryScores();
        }

        GUILayout.BeginHorizontal();
        LabelAndInputField("new score", ref saveScoreValue);

        if (GUILayout.Button("Save score")) {
            SaveScore(saveScoreValue);
        }

        GUILayout.EndHorizontal();

        // Each entry must be a dictionary whose user value is itself a dictionary holding a string
        // name. Any other shape makes the casts throw while drawing.
        if (scores != null) {
            for (int i = 0; i < scores.Count; i++) {
                var entry = (Dictionary<string, object>)scores[i];
                var user = (Dictionary<string, object>)entry["user"];
                // Keeps the first space-separated word of the name and appends a newline. For
                // example, a two-word name reduces to its first word, so the label for i = 0 reads
                // "1. " + that word + line break + " - 120p".
                var name = ((string)user["name"]).Split(' ')[0] + "\n";
                // Concatenating with an empty string turns the boxed score of any type into text,
                // and a null score becomes an empty string.
                var score = entry["score"] + string.Empty;
                GUILayout.Label(string.Format("{0}. {1} - {2}p", 
                    i + 1, name, score));	
            }
        }

        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
    }

    // Save Score to Facebook
    private void SaveScore(string pScore) 
    {
        var scoreData = new Dictionary<string, string>();
        scoreData["score"] = pScore;
        // POSTs the score as a string-valued form field to the logged-in user's scores path. The
        // text is sent as typed, including an empty string.
        FB.API(string.Format("/{0}/scores", FB.UserId), HttpMethod.POST, OnSaveScoresResult, scoreData);
    }

    private void OnSaveScoresResult(FBResult result) 
    {
        Debug.Log(string.Format("OnSaveScoreResult: {0}", result));
        if (result.Error != null) {
            Debug.Log(string.Format("OnSaveScoreResult Error: {0}", result.Error));
            return;
        }
    }

    // Query Leaderboards
    private void QueryScores() 
    {
        // GETs the app's scores, requesting the score and user fields with the limit of 20 written
        // in the path. The response is handled by OnLoadScoresResult.
        FB.API(
            string.Format("/{0}/scores?fields=score,user.limit(20)", FB.AppId),
            HttpMethod.GET,
            OnLoadScoresResult
        );
    }

    private void OnLoadScoresResult(FBResult result) 
    {
        if (result.Error != null) {
            Debug.Log(string.Format("OnScoresCallback: {0}", result.Error));
            return;
        }

        // Json.Deserialize returns an object. If the top level is not a JSON object, the as cast
        // yields null and the next indexing throws a NullReferenceException.
        var data = Json.Deserialize(result.Text) as Dictionary<string, object>;
        var scores = data["data"] as List<object>;
        
        // sample access to scores user node -- use case for fetching different info about user playing app
        for (int i = 0; i < scores.Count; i++) {
            var entry = (Dictionary<string, object>)scores[i];
            var user = (Dictionary<string, object>)entry["user"];
            
            Debug.Log(string.Format("score: {0}", entry["score"]));
            Debug.Log(string.Format("id: {0}", user["id"]));
            Debug.Log(string.Format("name: {0}", user["name"]));
        }
        
        // A new list is built on each successful load, so earlier entries are not carried over.
        // Every entry returned by Util.DeserializeScores is added.
        this.scores = new List<object>();
        var scoreList = Util.DeserializeScores(result.Text);

        foreach (object scoreObject in scoreList) {
            var entry = (Dictionary<string, object>)scoreObject;
            var user = (Dictionary<string, object>)entry["user"];
            
            string userId = (string)user["id"];
            
            if (string.Equals(userId, FB.UserId)) {
            }
            
            this.scores.Add(entry);
        }
        
        // Sorts in descending order by negating the ascending comparison. For scores 50 and 80,
        // 50.CompareTo(80) is -1, and negating it gives 1, so 80 sorts first.
        this.scores.Sort(delegate(object firstObj, object secondObj) {
            return -getScoreFromEntry(firstObj).CompareTo(getScoreFromEntry(secondObj));
        });
    }
    
    /// <summary>
    /// Convert.ToInt32 accepts a boxed number or a numeric string. It throws a FormatException for
    /// non-numeric text and an OverflowException for values outside the int range, and either
    /// exception aborts the sort.
    /// </summary>
    private int getScoreFromEntry(object obj) 
    {
        Dictionary<string, object> entry = (Dictionary<string,object>) obj;
        return Convert.ToInt32(entry["score"]);
    }
}
