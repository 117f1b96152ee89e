// Stand-in for the Facebook SDK (Facebook.Unity) as a plain sign-in service, and Facebook.MiniJSON over System.Text.Json.
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result);

    public enum HttpMethod
    {
        GET
    }

    public interface ILoginResult
    {
    }

    public interface IGraphResult
    {
        string RawResult { get; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; internal set; }
        public IEnumerable<string> Permissions { get; internal set; }
    }

    public static class FB
    {
        // Host hooks: the user id a login yields, and that user's friends (id, name).
        public static string UserId = "fb-user-1";
        public static List<KeyValuePair<string, string>> Friends = new List<KeyValuePair<string, string>>();

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }

        public static void Reset()
        {
            UserId = "fb-user-1";
            Friends = new List<KeyValuePair<string, string>>();
            IsInitialized = false;
            IsLoggedIn = false;
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>
        /// Init only marks the SDK initialized and posts onInitComplete for later; onHideUnity is
        /// never called, whereas the Facebook SDK sets up the platform first.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            Debug.Log("FB: Init");
            IsInitialized = true;
            if (onInitComplete != null)
            {
                Engine.Post(() => onInitComplete());
            }
        }

        public static void ActivateApp()
        {
            Debug.Log("FB: ActivateApp");
        }

        // The login completes on the next frame as FB.UserId with the asked permissions.
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // No login dialog is shown and the login can never fail or be cancelled, unlike the
            // Facebook SDK, whose result reports an error or cancellation; ILoginResult here has
            // no members at all.
            Debug.Log("FB: LogInWithReadPermissions");
            List<string> perms = new List<string>(permissions);
            Engine.Post(() =>
            {
                IsLoggedIn = true;
                AccessToken.CurrentAccessToken = new AccessToken { UserId = UserId, Permissions = perms };
                if (callback != null)
                {
                    callback(new Result());
                }
            });
        }

        public static void LogOut()
        {
            Debug.Log("FB: LogOut");
            IsLoggedIn = false;
            AccessToken.CurrentAccessToken = null;
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL)
        {
            // ShareLink, AppRequest and Mobile.AppInvite only log here; no dialog opens, as one
            // would in the Facebook SDK.
            Debug.Log("FB: ShareLink " + contentURL);
        }

        public static void AppRequest(string message, string data = "", string title = "")
        {
            Debug.Log("FB: AppRequest " + title);
        }

        // Answers "<id>/friends" with {"data":[{"name":..,"id":..},...]} from Friends, on the next frame.
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            Debug.Log("FB: API " + method + " " + query);
            var data = new List<Dictionary<string, string>>();
            // No Graph request is sent: any query not ending in "/friends" gets an empty data
            // array, and the method argument is only logged.
            if (query.EndsWith("/friends"))
            {
                foreach (KeyValuePair<string, string> f in Friends)
                {
                    data.Add(new Dictionary<string, string> { { "name", f.Value }, { "id", f.Key } });
                }
            }
            var body = new Dictionary<string, object> { { "data", data } };
            string raw = JsonSerializer.Serialize(body, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
            if (callback != null)
            {
                Engine.Post(() => callback(new Result { RawResult = raw }));
            }
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl)
            {
                Debug.Log("FB: AppInvite " + appLinkUrl);
            }
        }

        private class Result : ILoginResult, IGraphResult
        {
            public string RawResult { get; set; }
        }
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        // Objects become Dictionary<string, object>, arrays List<object>, numbers long or double.
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return Convert(doc.RootElement);
            }
        }

        private static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        dict[p.Name] = Convert(p.Value);
                    }
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        list.Add(Convert(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    if (e.TryGetInt64(out l))
                    {
                        return l;
                    }
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
