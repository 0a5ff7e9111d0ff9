// Stands in for the Facebook Unity SDK 6: the global FB class signs in one stand-in user set by the static fields below.
using Facebook;
using UnityEngine;

public static class FB
{
    public static string StandInUserId = "100000001", StandInFirstName = "Alex", StandInName = "Alex Stand-in";
    public static string StandInPictureUrl = "http://127.0.0.1:47210/fb/picture.png";

    public static bool IsInitialized { get; private set; }
    public static bool IsLoggedIn { get; private set; }
    public static string UserId { get; private set; }
    public static string AccessToken { get; private set; }

    internal static void Reset() { IsInitialized = IsLoggedIn = false; UserId = AccessToken = ""; }

    public static void Init(InitDelegate onInitComplete) { IsInitialized = true; onInitComplete(); }

    public static void Login(string scope, FacebookDelegate callback)
    {
        IsLoggedIn = true;
        UserId = StandInUserId;
        AccessToken = "standin-token-" + StandInUserId;
        if (callback != null) callback(new FBResult("{\"is_logged_in\":true,\"user_id\":\"" + UserId + "\",\"access_token\":\"" + AccessToken + "\"}"));
    }

    public static void Logout() { IsLoggedIn = false; UserId = AccessToken = ""; }

    /// <summary>
    /// Only paths ending in /me or /picture get canned answers here; any other query returns an
    /// error result, unlike the SDK, which sends the request to the Graph API.
    /// </summary>
    public static void API(string query, HttpMethod method, FacebookDelegate callback)
    {
        string path = query.Split('?')[0];
        FBResult r = !IsLoggedIn ? new FBResult("", "not logged in")
            : path.EndsWith("/me") ? new FBResult(Obj("id", UserId, "first_name", StandInFirstName, "name", StandInName))
            : path.EndsWith("/picture") ? new FBResult("{\"data\":" + Obj("url", StandInPictureUrl) + "}")
            : new FBResult("", "unsupported query " + query);
        if (callback != null) callback(r);
    }

    public static void AppRequest(string message, string[] to = null, string data = "", string title = "", FacebookDelegate callback = null)
    {
        if (callback != null) callback(new FBResult("{\"request\":\"1\",\"to\":[]}"));
    }

    static string Obj(params string[] kv)
    {
        var d = new System.Collections.Generic.Dictionary<string, string>();
        for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
        return System.Text.Json.JsonSerializer.Serialize(d);
    }

    public abstract class CompiledFacebookLoader : MonoBehaviour
    {
        protected abstract IFacebook fb { get; }
    }
}

namespace Facebook
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate(FBResult result);

    public class FBResult
    {
        public FBResult(string text, string error = null) { Text = text; Error = error; }
        public string Text { get; private set; }
        public string Error { get; private set; }
    }

    public enum HttpMethod { GET, POST, DELETE }
    public interface IFacebook { }
    public class IOSFacebook : MonoBehaviour, IFacebook { }
    public enum IfNotExist { AddNew, ReturnNull }
    public static class FBComponentFactory
    {
        public static T GetComponent<T>(IfNotExist ifNotExist = IfNotExist.AddNew) where T : MonoBehaviour
        {
            return ifNotExist == IfNotExist.AddNew ? new GameObject("UnityFacebookSDKPlugin").AddComponent<T>() : null;
        }
    }
}

namespace Facebook.MiniJSON
{
    public static class Json { }
}
