// Stand-in for the Facebook SDK for Unity (6.x API): no Facebook server here. One local player logs in, what the game posts
// (scores, feed posts, app requests, objects) stays in an in-memory Graph that GET reads back; the player has no friends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

public static class FB
{
    private static readonly Dictionary<string, Dictionary<string, object>> s_nodes = new Dictionary<string, Dictionary<string, object>>();
    private static readonly Dictionary<string, List<string>> s_edges = new Dictionary<string, List<string>>();
    private static int s_lastId;

    public static bool IsInitialized { get; private set; }
    public static bool IsLoggedIn { get; private set; }
    public static string UserId { get; private set; }
    public static string AccessToken { get; private set; }
    public static DateTime AccessTokenExpiresAt { get; private set; }
    public static string AppId { get { return Application.identifier; } }

    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
    {
        IsInitialized = true;
        onInitComplete();
    }

    public static void Login(string scope = "", FacebookDelegate callback = null)
    {
        UserId = Environment.UserName;
        AccessToken = Guid.NewGuid().ToString("N");
        AccessTokenExpiresAt = DateTime.UtcNow.AddDays(60);
        IsLoggedIn = true;
        s_nodes[UserId] = new Dictionary<string, object> { { "id", UserId }, { "name", UserId }, { "first_name", UserId }, { "installed", true } };
        Call(callback, new Dictionary<string, object> { { "is_logged_in", true }, { "user_id", UserId }, { "access_token", AccessToken } }, null);
    }

    public static void API(string query, HttpMethod method, FacebookDelegate callback = null, object formData = null)
    {
        List<string> path = query.Split('?')[0].Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p == "me" ? UserId : p).ToList();
        string key = string.Join("/", path);
        object result = null;
        if (IsLoggedIn && path.Count == 1 && s_nodes.ContainsKey(key)) result = method == HttpMethod.DELETE ? Delete(key) : s_nodes[key];
        else if (IsLoggedIn && path.Count > 1 && method == HttpMethod.GET) result = new Dictionary<string, object> { { "data", Edge(key).Select(id => (object)s_nodes[id]).ToList() } };
        else if (IsLoggedIn && path.Count > 1 && method == HttpMethod.POST) result = Post(path, formData as Dictionary<string, string> ?? new Dictionary<string, string>());
        else if (IsLoggedIn && path.Count > 1)
        {
            foreach (string id in Edge(key).ToArray()) Delete(id);
            result = Success();
        }
        Call(callback, result, (IsLoggedIn ? "Unsupported " + method + " request: " : "An active access token must be used: ") + query);
    }

    public static void AppRequest(string message, OGActionType actionType, string objectId, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
    {
        RequestDialog(message, actionType, objectId, null, data, callback);
    }

    public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
    {
        RequestDialog(message, null, null, to, data, callback);
    }

    public static void AppRequest(string message, OGActionType actionType, string objectId, string[] to, string data = "", string title = "", FacebookDelegate callback = null)
    {
        RequestDialog(message, actionType, objectId, to, data, callback);
    }

    public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
    {
        Dictionary<string, string> post = new Dictionary<string, string> { { "link", link }, { "name", linkName }, { "caption", linkCaption }, { "description", linkDescription }, { "picture", picture }, { "source", mediaSource } };
        API((toId == "" ? "me" : toId) + "/feed", HttpMethod.POST, callback, post);
    }

    public static void GetDeepLink(FacebookDelegate callback)
    {
        callback(new FBResult(string.Empty));
    }

    // The selector dialog lists friends to pick from: with none, the player can only cancel it.
    private static void RequestDialog(string message, OGActionType actionType, string objectId, string[] to, string data, FacebookDelegate callback)
    {
        object result = to == null || to.Length == 0 ? new Dictionary<string, object> { { "cancelled", true } } : SendRequest(message, actionType == null ? null : actionType.ToString(), objectId, to, data);
        Call(callback, result, null);
    }

    private static object Post(List<string> path, Dictionary<string, string> form)
    {
        string key = string.Join("/", path);
        if (path.Last() == "apprequests") return SendRequest(form["message"], form["action_type"], null, form["to"].Split(','), form["data"]);
        string id = path.Last() == "scores" ? path[0] + "_scores" : (++s_lastId).ToString();
        Dictionary<string, object> node = form.ToDictionary(f => f.Key, f => (object)f.Value);
        node["id"] = id;
        node["from"] = Me();
        node["created_time"] = Now();
        if (path.Last() == "scores")
        {
            node["user"] = node["from"];
            node["score"] = long.Parse(form["score"]);
            node["application"] = App();
            Link(AppId + "/scores", id);
        }
        s_nodes[id] = node;
        Link(key, id);
        return path.Last() == "scores" ? Success() : new Dictionary<string, object> { { "id", id } };
    }

    private static object SendRequest(string message, string actionType, string objectId, string[] to, string data)
    {
        string request = (++s_lastId).ToString();
        foreach (string recipient in to)
        {
            string id = request + "_" + recipient;
            s_nodes[id] = new Dictionary<string, object> { { "id", id }, { "application", App() }, { "to", new Dictionary<string, object> { { "id", recipient } } }, { "from", Me() },
                { "message", message }, { "data", data }, { "action_type", actionType }, { "object", objectId }, { "created_time", Now() } };
            Link(recipient + "/apprequests", id);
        }
        return new Dictionary<string, object> { { "request", request }, { "to", to.ToList<object>() } };
    }

    private static object Delete(string id)
    {
        s_nodes.Remove(id);
        foreach (List<string> edge in s_edges.Values) edge.Remove(id);
        return Success();
    }

    private static List<string> Edge(string key)
    {
        if (!s_edges.ContainsKey(key)) s_edges[key] = new List<string>();
        return s_edges[key];
    }

    private static void Link(string key, string id)
    {
        if (!Edge(key).Contains(id)) Edge(key).Add(id);
    }

    private static Dictionary<string, object> Me() { return new Dictionary<string, object> { { "id", UserId }, { "name", s_nodes[UserId]["name"] } }; }
    private static Dictionary<string, object> App() { return new Dictionary<string, object> { { "id", AppId }, { "name", AppId }, { "namespace", AppId } }; }
    private static Dictionary<string, object> Success() { return new Dictionary<string, object> { { "success", true } }; }
    private static string Now() { return DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'+0000'", CultureInfo.InvariantCulture); }

    private static void Call(FacebookDelegate callback, object result, string error)
    {
        if (callback != null) callback(result != null ? new FBResult(Json.Serialize(result)) : new FBResult(null, error));
    }
}
