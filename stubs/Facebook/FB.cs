// Stand-in for the Facebook SDK for Unity (6.x API): no Facebook server here. One local player logs in, what the game posts
// (scores, feed posts, app requests, objects) stays in an in-memory Graph that GET reads back. The player's friends, their
// scores and their app requests to the player are what the user gives through the host.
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

    /// <summary>
    /// Calls onInitComplete at once, before Init returns, and ignores onHideUnity and authResponse,
    /// so the game is never asked to hide as the SDK asks when its UI takes the screen.
    /// </summary>
    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
    {
        IsInitialized = true;
        onInitComplete();
    }

    /// <summary>
    /// No login dialog and no permission check: scope is ignored and login always succeeds as the
    /// device's user name with a random token good for 60 days, where the SDK lets the player
    /// cancel or decline.
    /// </summary>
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
        else if (IsLoggedIn && path.Count > 1 && method == HttpMethod.GET) result = new Dictionary<string, object> { { "data", Edge(key).Select(id => s_nodes[id]).OrderByDescending(n => n.ContainsKey("score") ? (long)n["score"] : 0).ToList<object>() } };
        else if (IsLoggedIn && path.Count > 1 && method == HttpMethod.POST) result = Post(path, formData as Dictionary<string, string> ?? new Dictionary<string, string>());
        else if (IsLoggedIn && path.Count > 1)
        {
            foreach (string id in Edge(key).ToArray()) Delete(id);
            result = Success();
        }
        Call(callback, result, (IsLoggedIn ? "Unsupported " + method + " request: " : "An active access token must be used: ") + query);
    }

    /// <summary>
    /// title is not passed on, in this overload and the other two.
    /// </summary>
    public static void AppRequest(string message, OGActionType actionType, string objectId, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
    {
        RequestDialog(message, actionType, objectId, null, filters, excludeIds, maxRecipients, data, callback);
    }

    public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
    {
        RequestDialog(message, null, null, to, filters, excludeIds, maxRecipients, data, callback);
    }

    public static void AppRequest(string message, OGActionType actionType, string objectId, string[] to, string data = "", string title = "", FacebookDelegate callback = null)
    {
        RequestDialog(message, actionType, objectId, to, null, null, null, data, callback);
    }

    /// <summary>
    /// Posts at once with no feed dialog to cancel; actionName, actionLink, reference and
    /// properties are ignored.
    /// </summary>
    public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
    {
        Dictionary<string, string> post = new Dictionary<string, string> { { "link", link }, { "name", linkName }, { "caption", linkCaption }, { "description", linkDescription }, { "picture", picture }, { "source", mediaSource } };
        API((toId == "" ? "me" : toId) + "/feed", HttpMethod.POST, callback, post);
    }

    /// <summary>
    /// Always answers at once with an empty result, as for an app opened without a deep link.
    /// </summary>
    public static void GetDeepLink(FacebookDelegate callback)
    {
        callback(new FBResult(string.Empty));
    }

    // A friend of the player: with a score, one who plays the game and has posted that score; without, one who does not.
    public static void AddFriend(string name, long? score)
    {
        s_nodes[name] = new Dictionary<string, object> { { "id", name }, { "name", name }, { "first_name", name }, { "installed", score != null } };
        if (score != null) Post(new List<string> { name, "scores" }, new Dictionary<string, string> { { "score", score.ToString() } });
    }
    // An app request that a friend sends the player (the device's account, who logs in).
    public static void RequestFrom(string friend, string data)
    {
        SendRequest(friend, "", null, null, new[] { Environment.UserName }, data);
    }
    // The selector dialog lists the friends that its filters allow (app_users: those who play, app_non_users: the others),
    // less those excluded; the player picks them all. With none to pick, the player can only cancel it.
    private static void RequestDialog(string message, OGActionType actionType, string objectId, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, FacebookDelegate callback)
    {
        if (to == null || to.Length == 0) to = s_nodes.Values.Where(n => n.ContainsKey("installed") && (string)n["id"] != UserId && (filters == null || filters.Contains((bool)n["installed"] ? "app_users" : "app_non_users"))
            && (excludeIds == null || !excludeIds.Contains((string)n["id"]))).Select(n => (string)n["id"]).Take(maxRecipients ?? int.MaxValue).ToArray();
        Debug.Log("FB request dialog: " + (to.Length == 0 ? "cancelled" : "sent to " + string.Join(", ", to)));
        object result = to.Length == 0 ? new Dictionary<string, object> { { "cancelled", true } } : SendRequest(UserId, message, actionType == null ? null : actionType.ToString(), objectId, to, data);
        Call(callback, result, null);
    }

    private static object Post(List<string> path, Dictionary<string, string> form)
    {
        string key = string.Join("/", path);
        if (path.Last() == "apprequests") return SendRequest(path[0], form["message"], form["action_type"], null, form["to"].Split(','), form["data"]);
        string id = path.Last() == "scores" ? path[0] + "_scores" : (++s_lastId).ToString();
        Dictionary<string, object> node = form.ToDictionary(f => f.Key, f => (object)f.Value);
        node["id"] = id;
        node["from"] = Who(path.Last() == "scores" ? path[0] : UserId);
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

    private static object SendRequest(string from, string message, string actionType, string objectId, string[] to, string data)
    {
        string request = (++s_lastId).ToString();
        foreach (string recipient in to)
        {
            string id = request + "_" + recipient;
            s_nodes[id] = new Dictionary<string, object> { { "id", id }, { "application", App() }, { "to", new Dictionary<string, object> { { "id", recipient } } }, { "from", Who(from) },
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

    private static Dictionary<string, object> Who(string id) { return new Dictionary<string, object> { { "id", id }, { "name", s_nodes.ContainsKey(id) ? s_nodes[id]["name"] : id } }; }
    private static Dictionary<string, object> App() { return new Dictionary<string, object> { { "id", AppId }, { "name", AppId }, { "namespace", AppId } }; }
    private static Dictionary<string, object> Success() { return new Dictionary<string, object> { { "success", true } }; }
    private static string Now() { return DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'+0000'", CultureInfo.InvariantCulture); }

    private static void Call(FacebookDelegate callback, object result, string error)
    {
        if (callback != null) callback(result != null ? new FBResult(Json.Serialize(result)) : new FBResult(null, error));
    }
}
