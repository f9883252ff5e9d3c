/*
 * Represents an Open Graph action story and reads or publishes it through the Graph API. Publish
 * posts the given properties to the user's namespace:action edge, ReadAll lists stories on that
 * same edge and ReadSingle fetches one by id. Each parses the response with MiniJSON and fills
 * stories through Deserialize. When logged out or on an API error, the callback gets false from
 * Publish and null from both reads, so callers must check for null instead of an empty array.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using Facebook.MiniJSON;
using Facebook;

namespace AlbeTix.Facebook {
	public class OGStory {
		private string m_storyId;
		private string m_actionType;
		private string m_url;
		private string m_title;
		private OGObject m_OGObject;
		private Application m_application;
		private Profile m_from;
		private DateTime m_startedAt;
		private DateTime m_endedAt;
		private DateTime m_publishedAt;

		public OGStory () {
		}

		public string storyId { get { return m_storyId; } set { m_storyId = value; } }
		public string actionType { get { return m_actionType; } set { m_actionType = value; } }
		public string url { get { return m_url; } set { m_url = value; } }
		public string title { get { return m_title; } set { m_title = value; } }
		public OGObject OGObject { get { return m_OGObject; } set { m_OGObject = value; } }
		public Application application { get { return m_application; } set { m_application = value; } }
		public Profile from { get { return m_from; } set { m_from = value; } }
		public DateTime startedAt { get { return m_startedAt; } set { m_startedAt = value; } }
		public DateTime endedAt { get { return m_endedAt; } set { m_endedAt = value; } }
		public DateTime publishedAt { get { return m_publishedAt; } set { m_publishedAt = value; } }

		public void Publish(string userId, string applicationNamespace, string actionType, Dictionary<string, string> properties, PublishDelegate callback){
			if(FB.IsLoggedIn){
				// Example: "me", "game" and "beat" give "/me/game:beat", the same path ReadAll
				// reads back.
				FB.API(string.Format("/{0}/{1}:{2}", userId, applicationNamespace, actionType), global::Facebook.HttpMethod.POST, delegate(FBResult result) {
					if (result.Error == null) {
						Dictionary<string, object> resultDictionary = (Dictionary<string, object>) Json.Deserialize(result.Text);
						// A missing "id" leaves storyId as it was. The callback still reports
						// success, because the request itself had no error.
						if(resultDictionary.ContainsKey("id")){
							storyId = resultDictionary["id"].ToString();
						}
						if(callback != null)
							callback(this, true);
					} 
					else {
						Debug.LogError("Story publishing error: " + result.Error);
						if(callback != null)
							callback(this, false);
					}
				}, properties);
			} else {
				if(callback != null)
					callback(this, false);
			}
		}

		public void ReadAll(string userId, string applicationNamespace, string actionType, ReadMultipleDelegate callback){
			if(FB.IsLoggedIn){
				FB.API(string.Format("/{0}/{1}:{2}", userId, applicationNamespace, actionType), global::Facebook.HttpMethod.GET, delegate(FBResult result) {
					if (result.Error == null) {
						Dictionary<string, object> resultDictionary = (Dictionary<string, object>) Json.Deserialize(result.Text);
						List<object> data = (List<object>)resultDictionary ["data"];
						int i = 0;
						// Sized to the list up front; each entry is cast to a dictionary as it is
						// enumerated.
						OGStory[] stories = new OGStory[data.Count];
						foreach (Dictionary<string, object> entry in data) {
							// i advances once per entry, filling the array in list order.
							stories[i++] = new OGStory().Deserialize(entry);
						}
						if(callback != null)
							callback(stories);
					} 
					else {
						Debug.LogError("Action reading error: " + result.Error);
						if(callback != null)
							callback(null);
					}
				});
			} else {
				if(callback != null)
					callback(null);
			}
		}

		public void ReadSingle(string actionId, ReadSingleDelegate callback){
			if(FB.IsLoggedIn){
				FB.API(string.Format("/{0}", actionId), global::Facebook.HttpMethod.GET, delegate(FBResult result) {
					if (result.Error == null) {
						Dictionary<string, object> resultDictionary = (Dictionary<string, object>) Json.Deserialize(result.Text);
						if(callback != null)
							callback(Deserialize(resultDictionary));
					} 
					else {
						Debug.LogError("Action reading error: " + result.Error);
						if(callback != null)
							callback(null);
					}
				});
			}
			else {
				if(callback != null)
					callback(null);
			}
		}
		
		/// <summary>
		/// Copies only keys that are present, converting values with ToString so numeric ids read
		/// the same as string ones. Nested "application" and "from" entries need id and name keys,
		/// and application also needs namespace. Dates go through DateTime.Parse.
		/// </summary>
		public OGStory Deserialize(Dictionary<string, object> values){
			if(values.ContainsKey("application")){
				Dictionary<string, object> app = (Dictionary<string, object>) values["application"];
				application = new Application(app["id"].ToString());
				application.namespacex = app["namespace"].ToString();
				application.name = app["name"].ToString();
			}
			if(values.ContainsKey("comments")){
				
			}
			if(values.ContainsKey("from")){
				Dictionary<string, object> xfrom = (Dictionary<string, object>) values["from"];
				from = new Profile(xfrom["id"].ToString());
				from.fullName = xfrom["name"].ToString();
			}
			if(values.ContainsKey("likes")){
				
			}
			if(values.ContainsKey("id"))
				storyId = values["id"].ToString();
			if(values.ContainsKey("start_time"))
				startedAt = DateTime.Parse(values["start_time"].ToString());
			if(values.ContainsKey("end_time"))
				endedAt = DateTime.Parse(values["end_time"].ToString());
			if(values.ContainsKey("publish_time"))
				publishedAt = DateTime.Parse(values["publish_time"].ToString());
			if(values.ContainsKey("type"))
				actionType = values["type"].ToString();
			if(values.ContainsKey("data")){
				Dictionary<string, object> objects = (Dictionary<string, object>) values["data"];
				// Every entry of "data" replaces OGObject, so only the last one enumerated is
				// kept. Each entry needs id, title, type and url.
				foreach(KeyValuePair<string, object> kvp in objects){
					Dictionary<string, object> obj = (Dictionary<string, object>) kvp.Value;
					OGObject = new OGObject(obj["id"].ToString());
					OGObject.title = obj["title"].ToString();
					OGObject.type = obj["type"].ToString();
					OGObject.url = obj["url"].ToString();

				}
			}
			return this;
		}

		public delegate void PublishDelegate(OGStory story, bool success);
		public delegate void ReadMultipleDelegate(OGStory[] stories);
		public delegate void ReadSingleDelegate(OGStory story);
	}
}
