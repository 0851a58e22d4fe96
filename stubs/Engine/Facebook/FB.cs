// Stand-in for the Facebook Unity SDK's FB, AccessToken and result types (the SDK is not available here).
// One local stand-in user signs in when the code asks to log in; FB.API answers Graph queries for that user on a
// following frame, as the SDK's answers arrive on its own game object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public interface IResult { string Error { get; } string RawResult { get; } bool Cancelled { get; } }
    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IGraphResult : IResult { Texture2D Texture { get; } }
    public interface IShareResult : IResult { string PostId { get; } }

    class FBResult : ILoginResult, IGraphResult, IShareResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
        public AccessToken AccessToken { get; set; }
        public Texture2D Texture { get; set; }
        public string PostId { get; set; }
    }

    class FBAnswers : MonoBehaviour { }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }

        internal AccessToken(string userId, IEnumerable<string> permissions)
        {
            UserId = userId;
            // A random value that the Graph API would not accept as a token.
            TokenString = Guid.NewGuid().ToString("N");
            Permissions = permissions.Distinct().ToList();
        }
    }

    public static class FB
    {
        /// <summary>The stand-in user's id and name (environment FB_USER_ID / FB_USER_NAME, or set here).</summary>
        public static string StandInUserId = Environment.GetEnvironmentVariable("FB_USER_ID") ?? "1000";
        public static string StandInUserName = Environment.GetEnvironmentVariable("FB_USER_NAME") ?? "Local Player";
        /// <summary>Where a "picture?redirect=false" query says the picture is ({0} = user id); the host points it at the stand-in server.</summary>
        public static string StandInPictureUrl;
        static FBAnswers s_Answers;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        /// <summary>
        /// Only logs here; the SDK also sends an app-activation event to Facebook.
        /// </summary>
        public static void ActivateApp() { Debug.Log("FB: app activated"); }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) { LogIn(permissions, callback); }

        /// <summary>
        /// The callback runs before this returns and no dialog is shown; the SDK calls it only
        /// after its login dialog closes.
        /// </summary>
        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            var result = new FBResult();
            if (!IsInitialized)
                result.Error = "FB.Init() has not been called";
            else
            {
                var had = IsLoggedIn ? AccessToken.CurrentAccessToken.Permissions : new string[0];
                AccessToken.CurrentAccessToken = new AccessToken(StandInUserId, had.Concat(permissions ?? new string[0]));
                result.AccessToken = AccessToken.CurrentAccessToken;
                result.RawResult = JsonSerializer.Serialize(new { user_id = StandInUserId, access_token = result.AccessToken.TokenString });
                Debug.Log("FB: logged in as " + StandInUserId + " (" + StandInUserName + ")");
            }
            if (callback != null) callback(result);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Debug.Log("FB: logged out");
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            var result = new FBResult();
            string[] parts = query.Split('?');
            string path = parts[0].Trim('/');
            var args = new Dictionary<string, string>();
            if (parts.Length > 1)
                foreach (string kv in parts[1].Split('&'))
                {
                    int eq = kv.IndexOf('=');
                    if (eq > 0) args[kv.Substring(0, eq)] = Uri.UnescapeDataString(kv.Substring(eq + 1));
                }
            string[] seg = path.Split('/');
            string me = IsLoggedIn ? AccessToken.CurrentAccessToken.UserId : null;
            string id = seg[0] == "me" ? me : seg[0];

            // Other queries get neither data nor an error here, where the Graph API would answer
            // them or report an error.
            if (seg[0] == "me" && me == null)
                result.Error = "An active access token must be used to query information about the current user.";
            else if (seg.Length == 2 && seg[1] == "picture")
            {
                result.Texture = new Texture2D(50, 50);
                result.Texture.name = id + ".jpg";
                if (args.ContainsKey("redirect") && args["redirect"] == "false")
                    result.RawResult = JsonSerializer.Serialize(new { data = new { url = string.Format(StandInPictureUrl, id), is_silhouette = true } });
                else
                    result.RawResult = string.Empty;
            }
            else if (seg.Length == 1 && method == HttpMethod.GET && id == me)
            {
                string fields = args.ContainsKey("fields") ? args["fields"] : "id,name";
                var user = new Dictionary<string, object>();
                foreach (string f in fields.Split(','))
                {
                    if (f == "id") user["id"] = me;
                    else if (f == "name") user["name"] = StandInUserName;
                    else if (f.StartsWith("picture")) user["picture"] = new { data = new { url = string.Format(StandInPictureUrl, me), is_silhouette = true } };
                }
                result.RawResult = JsonSerializer.Serialize(user);
            }

            if (callback == null) return;
            if (!s_Answers)
            {
                GameObject go = new GameObject("FBAnswers");
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_Answers = go.AddComponent<FBAnswers>();
            }
            s_Answers.StartCoroutine(Answer(() => callback(result)));
        }

        static IEnumerator Answer(Action answer)
        {
            yield return null;
            answer();
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            var result = new FBResult();
            if (!IsLoggedIn)
                result.Error = "Not logged in";
            else
            {
                result.PostId = AccessToken.CurrentAccessToken.UserId + "_" + DateTime.UtcNow.Ticks;
                result.RawResult = JsonSerializer.Serialize(new { postId = result.PostId });
                Debug.Log("FB share: " + contentTitle + " | " + contentDescription + " | " + contentURL + " | " + photoURL);
            }
            if (callback != null) callback(result);
        }
    }
}
