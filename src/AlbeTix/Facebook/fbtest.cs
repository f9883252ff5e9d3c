/*
 * Runs a login check and, once a user is confirmed, publishes a feed message with a picture, link,
 * description and caption. It also defines plain data classes used alongside it: an application
 * record cached per FB.AppId, a device record filled from a key/value dictionary, and a chainable
 * builder holding filter tags and excluded sender ids. The MonoBehaviour's flow is Start handing
 * Login to FB.Init, Login checking FB.IsInitialized and FB.IsLoggedIn, and FacebookUserConfirmed
 * building and publishing the Feed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AlbeTix.Facebook;

public class fbtest : MonoBehaviour
{
    /// <summary>
    /// Hands Login and RequestedUnityHide to FB.Init as delegates; Login is not called directly
    /// from here.
    /// </summary>
    void Start()
    {
        FB.Init(Login, RequestedUnityHide, null);
    }

    void Update()
    {

    }

    private void RequestedUnityHide(bool isUnityShown)
    {
    }

    static Feed.PostDelegate cw;

    /// <summary>
    /// Does nothing unless FB.IsInitialized is true. A user already logged in goes straight to
    /// FacebookUserConfirmed; otherwise FB.Login gets the comma-separated permission list and a
    /// delegate that confirms only when the result has no Error and FB.IsLoggedIn is now true, so
    /// any other result ends with no further call.
    /// </summary>
    public void Login()
    {
        Debug.Log("FB.IsInitialized" + FB.IsInitialized);

        if (FB.IsInitialized)
        {
            Debug.Log("FB.IsLoggedIn" + FB.IsLoggedIn);

            if (!FB.IsLoggedIn)
            {
                FB.Login("email,publish_actions,user_friends", delegate(FBResult result)
                {
                    if (result.Error == null && FB.IsLoggedIn)
                    {
                        FacebookUserConfirmed();
                    }
                });
            }
            else
            {
                FacebookUserConfirmed();
            }

        }
    }

    /// <summary>
    /// Checks FB.IsLoggedIn again before posting, builds a Feed with a Picture source, link,
    /// description and caption, and calls Publish with a delegate that ignores the returned post id
    /// and success flag.
    /// </summary>
    void FacebookUserConfirmed()
    {
        Debug.Log("FacebookInitialized()");

        if (FB.IsLoggedIn == true)
        {
            Feed message = new Feed();
            message.picture = new Picture();
            message.picture.source = "http://game-assets.example/gamesfiles/busrush/facebook/ch1sk0.jpg";
            message.link = "https://www.partner.example/";
            message.description = "Bush Rush";
            message.caption = "Bush Rush";

            message.Publish(
                delegate(Feed f, string postId, bool success)
                {

                });
        }
    }

}

namespace AlbeTix.Facebook
{
    /// <summary>
    /// Four string fields describing one application, plus a static cached instance tied to
    /// FB.AppId.
    /// </summary>
    public class Application
    {
        private static Application m_current;

        private string m_applicationId;
        private string m_name;
        private string m_url;
        private string m_namespace;

        public Application(string id)
        {
            applicationId = id;
        }

        /// <summary>
        /// Returns null whenever FB.IsInitialized is false, clearing the cache at the same time.
        /// When initialized, it creates the instance on first use and replaces it whenever FB.AppId
        /// no longer equals its applicationId; a replacement has only applicationId set, so name,
        /// url and namespacex stored on the old instance are lost.
        /// </summary>
        public static Application current
        {
            get
            {
                if (FB.IsInitialized)
                {
                    if (m_current == null)
                    {
                        m_current = new Application(FB.AppId);
                    }

                    if (!FB.AppId.Equals(m_current.applicationId))
                    {
                        m_current = new Application(FB.AppId);
                    }
                }
                else
                {
                    m_current = null;
                }

                return m_current;
            }
        }

        public string applicationId
        {
            get { return m_applicationId; }
            set { m_applicationId = value; }
        }

        public string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string url
        {
            get { return m_url; }
            set { m_url = value; }
        }

        public string namespacex 
        {
            get { return m_namespace; }
            set { m_namespace = value; }
        }

        /// <summary>
        /// Copies all four fields from app onto this instance; a null app leaves this instance
        /// unchanged.
        /// </summary>
        public void CopyFrom(Application app)
        {
            if (app != null)
            {
                applicationId = app.applicationId;
                name = app.name;
                url = app.url;
                namespacex = app.namespacex;
            }
        }
    }
}

namespace AlbeTix.Facebook
{
    public class Device
    {
        private string m_hardware;
        private string m_os;

        public Device() { }

        public Device(string hardware, string os)
            : this()
        {
            this.hardware = hardware;
            this.os = os;
        }

        public string hardware
        {
            get { return m_hardware; }
            set { m_hardware = value; }
        }

        public string os
        {
            get { return m_os; }
            set { m_os = value; }
        }

        /// <summary>
        /// Sets hardware and os only for keys present in values, leaving the others at their
        /// previous values, and returns this so it can be chained after new Device(). Each present
        /// value is cast to string, so a non-string value throws InvalidCastException, while a null
        /// value is stored as null.
        /// </summary>
        public Device Deserialize(Dictionary<string, object> values)
        {
            if (values.ContainsKey("hardware"))
            {
                hardware = (string)values["hardware"];
            }

            if (values.ContainsKey("os"))
            {
                os = (string)values["os"];
            }

            return this;
        }
    }
}

namespace AlbeTix.Facebook
{

    /// <summary>
    /// Chainable builder: every method returns this. filters holds tag strings, each added at most
    /// once, and exlusion holds sender ids.
    /// </summary>
    public class DialogFilterProvider
    {
        public delegate void DfpDelegate(DialogFilterProvider dfp);

        private List<object> m_filters;
        private List<string> m_exlusion;

        public DialogFilterProvider()
        {
            filters = new List<object>();
            exlusion = new List<string>();
        }

        public List<object> filters
        {
            get { return m_filters; }
            set { m_filters = value; }
        }

        public List<string> exlusion
        {
            get { return m_exlusion; }
            set { m_exlusion = value; }
        }

        public DialogFilterProvider NonApplicationUsers()
        {
            if (!filters.Contains("app_non_users"))
            {
                filters.Add("app_non_users");
            }

            return this;
        }

        public DialogFilterProvider ApplicationUsers()
        {
            if (!filters.Contains("app_users"))
            {
                filters.Add("app_users");
            }

            return this;
        }

        /// <summary>
        /// Calls Request.ReadAll for FB.UserId with FB.AccessToken. Inside its delegate, adds the
        /// senderId of every request whose application id equals FB.AppId to exlusion, skipping ids
        /// already present, and then invokes callback if one was given. Because exlusion is only
        /// filled inside that delegate, callback is the point at which the list is complete, not
        /// the returned instance.
        /// </summary>
        public DialogFilterProvider NonRequestPendingUsers(DfpDelegate callback)
        {
            new Request().ReadAll(FB.UserId, FB.AccessToken, delegate(Request[] rqs)
            {
                foreach (Request r in rqs)
                {
                    if (r.application.applicationId.Equals(FB.AppId) && !exlusion.Contains(r.senderId))
                    {
                        exlusion.Add(r.senderId);
                    }
                }

                if (callback != null)
                {
                    callback(this);
                }
            });

            return this;
        }
    }
}
