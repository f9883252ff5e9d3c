  /*
   * Wraps Facebook app requests for one game. A Request instance holds one request's id, sender,
   * recipients, message, application, creation time and JSON data. Its methods fill those fields
   * from the Graph API or from the SDK's request dialogs, then report through the delegate passed
   * in. The send methods and Create first reset sent, requestId and recipients, then parse the
   * reply's "request" and "to" keys back into the instance. Accepted requests are found by
   * fetching the deep link, pulling request ids out of it with ReadURL, and reading each id with
   * ReadSingle. The deep link, the accepted list, the queued callbacks and the pending flag are
   * static, so every instance shares them.
   */
  using UnityEngine;
  using Facebook;
  using Facebook.MiniJSON;
  using System.Collections.Generic;

  namespace AlbeTix.Facebook
  {
    /// <summary>
    /// Facebook request class.
    /// </summary>
    public class Request
    {
      //----------------------------------------------------------------------------------------------------------------
      #region PUBLIC_TYPES

      #region DELEGATES

      // Invoked when request has been sent
      public delegate void SendDelegate(Request request, string requestId, string[] recipients);
        
      // Invoked when multiple request have been read
      public delegate void ReadMultipleDelegate(Request[] requests);

      // Invoked when request has been read
      public delegate void ReadSingleDelegate(Request request, bool success);

      // Invoked when requests have been accepted
      public delegate void ReadAcceptedDelegate(Request[] rqs);

      // Invoked when request has been deleted
      public delegate void DeleteDelegate(Request request, bool success);

      // Invoked deep link url has been retreived
      public delegate void DeepLinkDelegate(string link);

      #endregion // DELEGATES

      #endregion // PUBLIC_TYPES

      //----------------------------------------------------------------------------------------------------------------
      #region MEMBERS

      private string                                m_requestId;                    // A challenge id (eg. "553563217995290")
      private bool                                  m_sent;                         // Is this request sent
      private List<string>                          m_recipients;                   // List of recipients
      private string                                m_message;                      // A message
      private string                                m_senderId;                     // Sender id
      private Application                           m_application;                  // Challenge application
      private System.DateTime                       m_createdAt;                    // Challenge creation date
      private Dictionary<string, object>            m_data;                         // Any data (dictionary)

      /// <summary>
      /// Null means not fetched yet. RequestDeepLink stores an empty string after a failed fetch,
      /// so a failure is cached too and is not retried.
      /// </summary>
      static string                                 m_deepLink = null;              // App deep link
      /// <summary>
      /// Filled by ReadAllAcceptedURL, cleared at the start of each read, and handed out as a
      /// snapshot array once every read has answered.
      /// </summary>
      static List<Request>                          m_acceptedRequests = new List<Request>(); // Recent accepted _requests
      /// <summary>
      /// Callbacks that arrive while a read is pending are queued here, so all of them receive the
      /// same result.
      /// </summary>
      static List<ReadAcceptedDelegate>             m_acceptedCallbacks = new List<ReadAcceptedDelegate>(); // Recent accepted _requests read callbacks
      /// <summary>
      /// True from the start of a URL read until the last ReadSingle reply; while it is set,
      /// ReadAllAcceptedURL only queues callbacks.
      /// </summary>
      static bool                                   m_pendingRequests = false;      // Wait for pending requests

      #endregion // MEMBERS

      //----------------------------------------------------------------------------------------------------------------
      #region PROPERTIES

      public string requestId
      {
        get { return m_requestId; }
        set { m_requestId = value; }
      }
        
      public bool sent
      {
        get { return m_sent; }
        set { m_sent = value; }
      }

      public List<string> recipients
      {
        get { return m_recipients; }
        set { m_recipients = value; }
      }

      public string message
      {
        get { return m_message; }
        set { m_message = value; }
      }

      public string senderId
      {
        get { return m_senderId; }
        set { m_senderId = value; }
      }

      public Application application
      {
        get { return m_application; }
        set { m_application = value; }
      }

      public System.DateTime createdAt
      {
        get { return m_createdAt; }
        set { m_createdAt = value; }
      }

      public Dictionary<string, object> data
      {
        // Lazily creates an empty dictionary, so callers and CopyFrom never read null here even if
        // nothing was assigned.
        get
        {
          if(m_data == null)
          {
            m_data = new Dictionary<string, object>();
          }
          return m_data;
        }
        set { m_data = value; }
      }

      #endregion // PROPERTIES

      //----------------------------------------------------------------------------------------------------------------
      #region PROTECTED_METHODS

      // Called constructor
      public Request()
      {
        sent        = false;
        // Recipients starts as an empty list, so the send and read methods can Clear and Add
        // without null checks.
        recipients  = new List<string>();
      }

      // Called constructor
      public Request(string id) : this()
      {
        requestId = id;
      }

      #endregion // PROTECTED_METHODS

      //----------------------------------------------------------------------------------------------------------------
      #region PUBLIC_MEMBERS_FUNCTIONS

      // Request deep link url
      public virtual void RequestDeepLink(DeepLinkDelegate callback)
      {
        // The first call fetches from the SDK; later calls answer at once from the static cache,
        // even when the cached value is empty.
        if (m_deepLink == null)
        {
          FB.GetDeepLink(delegate(FBResult result)
          {
            if (result.Error == null)
            {
              m_deepLink = result.Text;
            }
            else
            {
              Debug.LogError("Deep link reading error: " + result.Error);
              m_deepLink = string.Empty;
            }

            if (callback != null) callback(m_deepLink);
          });
        }
        else if (callback != null) callback(m_deepLink);
      }

      // Send with selector dialog
      public virtual void SendWithSelectorDialog(string OGObjectId, string title, string message, DialogFilterProvider filters, Dictionary<string, object> data, SendDelegate callback)
      {
        // Resets state before the dialog opens, so a cancelled or failed send leaves sent false,
        // an empty id and no recipients.
        sent       = false;
        requestId  = string.Empty;
        recipients.Clear();

        // Empty filter or exclusion lists are passed as null, at most 20 recipients are allowed,
        // and data travels as a JSON string, or as an empty string when null. This overload also
        // attaches a Send action on the given Open Graph object.
        FB.AppRequest(message, OGActionType.Send, OGObjectId, filters != null ? (filters.filters.Count > 0 ? filters.filters : null) : null, filters != null ? (filters.exlusion.Count > 0 ? filters.exlusion.ToArray() : null) : null, 20, data != null ? Json.Serialize(data) : string.Empty, title,
          delegate(FBResult result)
          {
            if (result.Error == null)
            {
              // The dialog reply may carry cancelled, request and to keys; each one is read only
              // if present.
              Dictionary<string, object> dict    = Json.Deserialize(result.Text) as Dictionary<string, object>;
              bool                       cancelled = false;
              if (dict.ContainsKey("cancelled"))              cancelled   = (bool)dict["cancelled"];
              if (dict.ContainsKey("request"))                requestId   = (string)dict["request"];
              if (dict.ContainsKey("to"))
              {
                List<object> to                               = (List<object>)dict["to"];
                foreach (object id in to)                            this.recipients.Add((string)id);
              }
              // A send counts only if the user did not cancel and at least one recipient came
              // back. For example, a reply with to = [] leaves sent false even when it has a
              // request id.
              if (!cancelled && this.recipients.Count > 0) sent = true;
              // Recipients are passed as a new array, so the callback cannot change this
              // instance's list through it.
              if (callback != null)                                  callback(this, requestId, recipients.ToArray());
            }
            else
            {
              Debug.LogError ("Request sending error: " + result.Error);
              // On an SDK error the callback still runs, with an empty id and no recipients.
              if (callback != null)                                    callback(this, string.Empty, new string[]{ });
            }
          }
          );
      }

      // Send with selector dialog
      public virtual void SendWithSelectorDialog(string title, string message, DialogFilterProvider filters, Dictionary<string, object> data, SendDelegate callback)
      {
        sent       = false;
        requestId  = string.Empty;
        recipients.Clear();

        // Same flow as the overload above, but with no Open Graph action or object.
        FB.AppRequest(message, null, filters != null ? (filters.filters.Count > 0 ? filters.filters : null) : null, filters != null ? (filters.exlusion.Count > 0 ? filters.exlusion.ToArray() : null) : null, 20, data != null ? Json.Serialize(data) : string.Empty, title,
          delegate(FBResult result)
          {
            if (result.Error == null)
            {
              Dictionary<string, object> dict    = Json.Deserialize(result.Text) as Dictionary<string, object>;
              bool                       cancelled = false;
              if (dict.ContainsKey("cancelled"))            cancelled   = (bool)dict["cancelled"];
              if (dict.ContainsKey("request"))              requestId   = (string)dict["request"];
              if (dict.ContainsKey("to"))
              {
                List<object> to                             = (List<object>)dict["to"];
                foreach (object id in to)                          this.recipients.Add((string)id);
              }
              if (!cancelled && this.recipients.Count > 0)   sent = true;
              if (callback != null)                                callback(this, requestId, recipients.ToArray ());
            }
            else
            {
              Debug.LogError ("Request sending error: " + result.Error);
              if (callback != null)                                  callback(this, string.Empty, new string[]{ });
            }
          }
          );
      }

      // Send with preview dialog
      public virtual void SendWithPreviewDialog(string OGObjectId, string title, string message, string[] recipients, Dictionary<string, object> data, SendDelegate callback)
      {
        sent       = false;
        requestId  = string.Empty;
        this.recipients.Clear();

        // When not logged in, no dialog opens and the callback gets an empty id and no recipients
        // at once.
        if(FB.IsLoggedIn)
        {
          // The caller's recipients array is passed as the target list in place of filters. The
          // parameter shadows the property, which is why the instance list is written as
          // this.recipients.
          FB.AppRequest(message, OGActionType.Send, OGObjectId, recipients, data != null ? Json.Serialize(data) : string.Empty, title,
            delegate (FBResult result)
            {
              if (result.Error == null)
              {
                Dictionary<string, object> dict    = Json.Deserialize(result.Text) as Dictionary<string, object>;
                bool                       cancelled = false;
                if (dict.ContainsKey ("cancelled"))             cancelled   = (bool)dict["cancelled"];
                if (dict.ContainsKey ("request"))               requestId   = (string)dict["request"];
                if (dict.ContainsKey ("to"))
                {
                  List<object> to                               = (List<object>)dict ["to"];
                  foreach (object id in to)                           this.recipients.Add((string)id);
                }
                if (!cancelled && this.recipients.Count > 0) sent = true;
                if (callback != null)                                  callback(this, requestId, this.recipients.ToArray());
              }
              else
              {
                Debug.LogError ("Request sending error: " + result.Error);
                if (callback != null)                                  callback(this, string.Empty, new string[]{ });
              }
            }
          );
        }
        else if(callback != null) callback(this, string.Empty, new string []{});
      }

      // Send with preview dialog
      public virtual void SendWithPreviewDialog(string title, string message, string[] recipients, Dictionary<string, object> data, SendDelegate callback)
      {
        sent       = false;
        requestId  = string.Empty;
        this.recipients.Clear();

        if(FB.IsLoggedIn)
        {
          // Passes no filters or exclusions, a limit of 20 and no Open Graph action.
          FB.AppRequest(message, recipients, null, null, 20, data != null ? Json.Serialize(data) : string.Empty, title,
            delegate (FBResult result)
            {
              if (result.Error == null)
              {
                Dictionary<string, object> dict    = Json.Deserialize(result.Text) as Dictionary<string, object>;
                bool                       cancelled = false;
                if (dict.ContainsKey ("cancelled"))             cancelled   = (bool)dict["cancelled"];
                if (dict.ContainsKey ("request"))               requestId   = (string)dict["request"];
                if (dict.ContainsKey ("to"))
                {
                  List<object> to                               = (List<object>)dict ["to"];
                  foreach (object id in to) this.recipients.Add((string)id);
                }
                if (!cancelled && this.recipients.Count > 0) sent = true;
                if (callback != null)                                  callback(this, requestId, this.recipients.ToArray());
              }
              else
              {
                Debug.LogError ("Request sending error: " + result.Error);
                if (callback != null)                                  callback(this, string.Empty, new string[]{ });
              }
            }
          );
        }
        else if(callback != null) callback(this, string.Empty, new string []{});
      }

      // Create a request
      public virtual void Create(string senderId, string message, string recipient, string data, SendDelegate callback)
      {
        // Forwards to the protected overload with the Send action type as text.
        Create(senderId, message, recipient, data, OGActionType.Send.ToString(), callback);
      }

      // Create a challenge
      protected virtual void Create(string senderId, string message, string recipient, string data, string actionType, SendDelegate callback)
      {
        // Resets state as the dialog sends do; when not logged in the callback gets an empty id
        // and no recipients.
        sent       = false;
        requestId  = string.Empty;
        recipients.Clear();

        if (FB.IsLoggedIn)
        {
          // Graph API parameters go as strings; data is posted exactly as given, with no JSON
          // serialization here.
          Dictionary<string, string> query = new Dictionary<string, string>();
          query["to"]            = recipient;
          query["message"]       = message;
          query["data"]          = data;
          query["action_type"]   = actionType;

          // Posts to the sender's apprequests edge directly, without any dialog.
          FB.API(string.Format("/{0}/apprequests", senderId), HttpMethod.POST, delegate(FBResult result)
            {
              if(result.Error == null)
              {
                Dictionary<string, object> dict    = Json.Deserialize(result.Text) as Dictionary<string, object>;
                if (dict.ContainsKey("request"))   requestId    = (string)dict["request"];
                if (dict.ContainsKey("to"))
                {
                  List<object> to                               = (List<object>)dict["to"];
                  foreach (object id in to)                           this.recipients.Add((string)id);
                }
                // There is no dialog, so there is no cancelled flag: the send counts once the
                // reply names at least one recipient.
                if (this.recipients.Count > 0) sent = true;
                if (callback != null)                                  callback(this, requestId, this.recipients.ToArray());
              }
              else
              {
                Debug.LogError ("Request sending error: " + result.Error);
                if (callback != null)                                  callback(this, string.Empty, new string[]{ });
              }
            }, query);
        }
        else if (callback != null) callback(this, string.Empty, new string[]{ });
      }

      // Read a single request
      public virtual void ReadSingle(string requestId, ReadSingleDelegate callback)
      {
        // Clears the instance before the read. The parameter shadows the property, hence
        // this.requestId.
        sent       = false;
        this.requestId     = string.Empty;
        recipients.Clear();

        if (FB.IsLoggedIn)
        {
          FB.API(string.Format ("/{0}", requestId), HttpMethod.GET, delegate(FBResult result)
            {
              if(result.Error == null)
              {
                Dictionary<string, object> dict    = Json.Deserialize(result.Text) as Dictionary<string, object>;
                // Deserialize fills the cleared fields in place, so the callback receives this
                // same instance.
                Deserialize(dict);
                if (callback != null)                                  callback(this, true);
              }
              else
              {
                Debug.LogError("Request reading error: " + result.Error);
                if (callback != null)                                  callback(this, false);
              }
            }, null);
        }
        else if (callback != null) callback(this, false);
      }

      // Read multiple requests
      public virtual void ReadAll(string userId, string userAccessToken, ReadMultipleDelegate callback)
      {
        if (FB.IsLoggedIn)
        {
          // Reads the user's pending requests, with the passed access token appended to the path.
          FB.API(string.Format("/{0}/apprequests?access_token={1}", userId, userAccessToken), HttpMethod.GET, delegate(FBResult result)
            {
              if (result.Error == null)
              {
                List<Request> _requests                 = new List<Request>();
                Dictionary<string, object> dict    = Json.Deserialize(result.Text) as Dictionary<string, object>;
                // The reply's data key holds one JSON object per request, and each becomes a new
                // Request. Deserialize returns this, which allows the inline construction.
                List<object>  userRequests          = (List<object>)dict["data"];
                foreach (object _request in userRequests)
                {
                  _requests.Add(new Request().Deserialize((Dictionary<string, object>)_request));
                }

                if (callback != null) callback(_requests.ToArray());
              }
              else
              {
                Debug.LogError("Request reading error: " + result.Error);
                // Errors and a logged-out state both yield an empty array, never null.
                if (callback != null) callback(new Request [] {});
              }
            }
          , null );
        }
        else if(callback != null) callback(new Request [] {});
      }

      // Read all accepted requests
      public virtual void ReadAllAccepted(ReadAcceptedDelegate callback)
      {
        if (FB.IsLoggedIn)
        {
          // The deep link is fetched, or taken from the cache, before any request ids can be read
          // from it.
          RequestDeepLink(delegate(string link)
            {
              ReadAllAcceptedURL(link, callback);
            });
        }
        else if (callback != null) callback(new Request[]{ });
      }

      // Get URL deep link and connect a specific request if any
      public virtual void ReadAllAcceptedURL(string url, ReadAcceptedDelegate callback)
      {
        // Without a current profile there is no user id to match recipients against, so the
        // callback gets an empty array.
        if (Profile.current != null)
        {
          // Push callback
          m_acceptedCallbacks.Add(callback);

          // If there is no pending request
          if (!m_pendingRequests)
          {
            // If a read is already running, the callback just queued is served when that read
            // finishes.
            if (url != null)
            {
              // We'll have to wait end of request reading
              m_pendingRequests = true;
              m_acceptedRequests.Clear();

              // Counter
              int n = 0;

              // Read request's URL
              string[] _requestIds = ReadURL(url);
              // With no ids in the link, the queued callbacks are answered at once and the loop
              // below does nothing.
              if (_requestIds.Length == 0)
              {
                foreach (ReadAcceptedDelegate clb in m_acceptedCallbacks)     clb(new Request[]{});
                                                                              m_acceptedCallbacks.Clear();
                m_pendingRequests = false;
              }
              foreach (string _requestId in _requestIds)
              {
                // Each id is read into its own new Request, so concurrent reads do not overwrite
                // each other. The counter n is shared by every closure and counts replies in
                // whatever order they arrive.
                new Request().ReadSingle(_requestId, delegate(Request r, bool success)
                  {
                    ++n;

                    // A request is kept only if it was read and names the current user as a
                    // recipient. For example, ids 1 and 2 where only 2 is addressed to the user
                    // yield [2].
                    if (success && r.recipients.Contains(Profile.current.userId)) m_acceptedRequests.Add(r);
                    
                    // Once the count reaches the number of ids, failed reads included, every
                    // queued callback gets the same snapshot array, and the shared state is reset
                    // for the next read.
                    if (n >= _requestIds.Length)
                    {
                      Request[] temp = m_acceptedRequests.ToArray ();
                      foreach (ReadAcceptedDelegate clb in m_acceptedCallbacks)           clb(temp);
                                                                                          m_acceptedCallbacks.Clear();
                      m_pendingRequests = false;  
                    }
                  });
              }
            }
            else
            {
              // A null URL answers the queued callbacks with empty arrays without starting a read.
              foreach (ReadAcceptedDelegate clb in m_acceptedCallbacks)     clb(new Request[]{});
                                                                            m_acceptedCallbacks.Clear();    
            }
          }
        }
        else if (callback != null) callback(new Request[]{});
      }

      // Read a challenge or many from an url
      public virtual string[] ReadURL(string url)
      {
        List<string> ret = new List<string>();

        string[] parts = url.Split(new char[]{'?', '&'});
        foreach (string part in parts)
        {
          int pos = part.IndexOf("request_ids");
          if (pos != -1)
          {
            // Adding the length of request_ids= to pos skips the key and its equals sign. Any text
            // before the key in the same part is skipped too.
            string[] split = part.Substring(pos + "request_ids=".Length).Split(new string[]{",", "%2C"}, System.StringSplitOptions.RemoveEmptyEntries);
            foreach (string s in split)
            {
              ret.Add (s);
            }
          }
        }

        return ret.ToArray();
      }
        
      // Delete a challenge
      public virtual void Delete(string requestId, DeleteDelegate callback)
      {
        // A null or empty id, or a logged-out state, skips the call and reports false.
        if(FB.IsLoggedIn && requestId != null && requestId.Length > 0)
        {
          FB.API(string.Format("/{0}", requestId), HttpMethod.DELETE, delegate(FBResult result)
            {
              if(result.Error == null)
              {
                Dictionary<string, object> dict    = Json.Deserialize(result.Text) as Dictionary<string, object>;
                bool                       success = false;
                // The reply's success flag decides the result; a reply without it counts as
                // failure.
                if (dict.ContainsKey("success"))     success  = (bool)dict["success"];
                if (callback != null)                callback(this, success);
              }
              else
              {
                Debug.LogError("Request deleting error: " + result.Error);
                if (callback != null)                callback(this, false);
              }
            }, null);
        }
        else if (callback != null) callback(this, false);
      }

      // Deserialize a request from values
      public virtual Request Deserialize(Dictionary<string, object> values)
      {
        // Request id
        if (values.ContainsKey ("id"))          requestId     = (string)values["id"];

        // Application
        if (values.ContainsKey ("application"))
        {
          // Only keys present in values are applied, so missing ones keep their current values. An
          // application object, when present, must contain id, name and namespace.
          Dictionary<string, object> app       = (Dictionary<string, object>)values["application"];
          application                          = new Application((string)app["id"]);
          application.name                     = (string)app["name"];
          application.namespacex               = (string)app["namespace"];
        }

        // To
        if (values.ContainsKey("to"))
        {
          Dictionary<string, object> to        = (Dictionary<string, object>)values["to"];
          // A single request's to field is one recipient object. Its id is added only if not
          // already listed, so deserializing twice does not duplicate it.
          if (!recipients.Contains((string)to["id"]))                        recipients.Add((string)to["id"]);
        }

        // From
        if (values.ContainsKey("from"))
        {
          Dictionary<string, object> from      = (Dictionary<string, object>)values["from"];
          senderId                             = (string)from["id"];
        }

        // Sent date
        if (values.ContainsKey("message"))                   message       = (string)values["message"];
        // created_time is parsed with DateTime.Parse, which uses the current culture.
        if (values.ContainsKey("created_time"))              createdAt     = System.DateTime.Parse((string)values["created_time"]);
        // The request's data field arrives as a JSON string and is decoded here into the
        // dictionary.
        if (values.ContainsKey("data"))                      data          = (Dictionary<string, object>)Json.Deserialize((string)values["data"]);
        
        return this;
      }

      // Copy from a request
      public virtual Request CopyFrom(Request r)
      {
        // A null source leaves this instance unchanged; in either case this is returned for
        // chaining.
        if(r != null)
        {
          requestId             = r.requestId;
          senderId              = r.senderId;
          sent                  = r.sent;
          message               = r.message;
          application           = r.application;
          createdAt             = r.createdAt;

          // Recipients and data are copied entry by entry into this instance's own collections, so
          // later changes to the source's lists do not show here. Reading r.data creates an empty
          // dictionary on the source if it had none.
          recipients.Clear();
          recipients.AddRange(r.recipients);
          
          data.Clear();
          foreach(KeyValuePair<string, object> pair in r.data)
          {
            data.Add(pair.Key, pair.Value);
          }
        }
        return this;
      }

      #endregion // PUBLIC_MEMBERS_FUNCTIONS
    }
  }
