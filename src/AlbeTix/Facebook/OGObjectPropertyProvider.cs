/*
 * Builds the Open Graph property map for a new object as string pairs keyed like "og:title" or
 * "fb:app_id". The constructors fill defaults for title, type, app id, profile id, URL,
 * description and image. After that, the typed setters or the generic Set overwrite single
 * entries, and Get reads them back.
 */
using UnityEngine;
using System.Collections.Generic;

using Facebook;

namespace AlbeTix.Facebook {
	public class OGObjectPropertyProvider {
		private Dictionary<string, string> m_properties;

		public Dictionary<string, string> properties { get { return m_properties; } set { m_properties = value; } }

		/// <summary>
		/// Takes the user and app ids from the FB SDK's current state.
		/// </summary>
		public OGObjectPropertyProvider(string applicationNamespace, string type, string title) 
					: this(applicationNamespace, type, title, FB.UserId, FB.AppId){

		}

		public OGObjectPropertyProvider(string applicationNamespace, string type, string title, string userId, string applicationId){
			properties = new Dictionary<string, string>();
			SetTitle(title);
			SetObjectType(applicationNamespace, type);
			SetApplicationId(applicationId);
			SetUserId(userId);
			// The default URL is a fixed sample prefix followed by userId.
			SetURL("http://samples.ogp.me/" + userId);
			SetDescription(string.Empty);
			SetImage("https://fbstatic-a.akamaihd.net/images/devsite/attachment_blank.png");
		}

		public void SetObjectType(string appNamespace, string type){
			// Example: namespace "game" and type "sword" store "game:sword".
			Set("og:type", appNamespace + ":" + type);
		}

		public string GetObjectType(){
			return Get("og:type");
		}

		public void SetTitle(string title){
			Set("og:title", title);
		}

		public void SetURL(string url){
			Set("og:url", url);
		}

		public void SetImage(string url){
			Set("og:image", url);
		}

		public void SetDescription(string description){
			Set("og:description", description);
		}

		public void SetApplicationId(string applicationId){
			Set("fb:app_id", applicationId);
		}

		public void SetUserId(string userId){
			Set("fb:profile_id", userId);
		}

		public string GetUserId(){
			return Get("fb:profile_id");
		}

		/// <summary>
		/// Joins the two parts with a colon, so "game" and "level" address the key "game:level".
		/// </summary>
		public void Set(string space, string property, string value){
			Set(string.Format("{0}:{1}", space, property), value);
		}

		public void Set(string property, string value){
			// Adds a new key or replaces the existing value, so a later call always wins.
			if(!properties.ContainsKey(property))
				properties.Add(property, value);
			else
				properties[property] = value;
		}

		public string Get(string space, string property){
			return Get(string.Format("{0}:{1}", space, property));
		}

		public string Get(string property){
			if(properties.ContainsKey(property))
				return properties[property];
			// A missing key gives an empty string rather than throwing.
			return string.Empty;
		}
	}
}
