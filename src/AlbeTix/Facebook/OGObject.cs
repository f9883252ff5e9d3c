/*
 * Holds an Open Graph object and uses the Graph API to create, read, list and delete such objects.
 * Each call first checks FB.IsLoggedIn and, when logged out, reports failure at once through its
 * callback. Otherwise the asynchronous response text is parsed with MiniJSON into dictionaries.
 * Deserialize copies known keys from such a dictionary into an instance, and is used both to
 * refresh this object and to build each entry of a listing. Failure is reported as false, null or
 * an empty array, depending on the method.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Facebook.MiniJSON;

namespace AlbeTix.Facebook {
	public class OGObject {
		private string m_objectId;
		private string m_type;
		private string m_url;
		private Picture m_picture;
		private string m_title;
		private DateTime m_createdAt;
		private DateTime m_updatedAt;
		private Application m_application;
		private string m_postActionId;

		public OGObject() {
		}

		public OGObject(string id){
			objectId = id;
		}

		public string objectId {
			get { return m_objectId; }
			set { m_objectId = value; }
		}

		public string type {
			get { return m_type; }
			set { m_type = value; }
		}

		public string url {
			get { return m_url; }
			set { m_url = value; }
		}

		public Picture picture {
			get { return m_picture; }
			set { m_picture = value; }
		}

		public string title {
			get { return m_title; }
			set { m_title = value; }
		}

		public DateTime createdAt {
			get { return m_createdAt; }
			set { m_createdAt = value; }
		}

		public DateTime updatedAt {
			get { return m_updatedAt; }
			set { m_updatedAt = value; }
		}

		public Application application {
			get { return m_application; }
			set { m_application = value; }
		}

		public string postActionId {
			get { return m_postActionId; }
			set { m_postActionId = value; }
		}

		/// <summary>
		/// Deletes the object named by the objectId argument, not by the objectId property. Success
		/// comes from the response's boolean "success" key and is false when that key is absent.
		/// </summary>
		public void Delete(string objectId, DeleteDelegate callback){
			if (FB.IsLoggedIn) {
				FB.API("/" + objectId, global::Facebook.HttpMethod.DELETE, delegate(FBResult result) {
					if (result.Error == null) {
						Dictionary<string, object> resultDictionary = (Dictionary<string, object>) Json.Deserialize(result.Text);
						bool success = false;
						if(resultDictionary.ContainsKey("success"))
							success = (bool) resultDictionary["success"];
						if(callback != null)
							callback(this, success);
					} 
					else {
						Debug.LogError("Open Graph Object deleting error: " + result.Error);
						if(callback != null)
							callback(this, false);
				}
				});
			} else {
				if(callback != null)
					callback(this, false);
			}
		}

		public void Publish(string userId, string applicationNamespace, string objectType, Dictionary<string, object> properties, PublishDelegate callback){
			if(FB.IsLoggedIn){
				Dictionary<string, string> d = new Dictionary<string, string>();
				// The whole property map is sent as one JSON string in the "object" form field.
				d.Add("object", Json.Serialize(properties));
				// Example: userId "me", namespace "game" and type "sword" give the path
				// "me/objects/game:sword".
				FB.API(string.Format("{0}/objects/{1}:{2}", userId, applicationNamespace, objectType), global::Facebook.HttpMethod.POST, delegate(FBResult result) {
					if (result.Error == null) {
						Dictionary<string, object> resultDictionary = (Dictionary<string, object>) Json.Deserialize(result.Text);
						// Assumes the response carries "id". The new id replaces objectId, and a
						// non-empty id counts as success.
						objectId = (string) resultDictionary["id"];
						if(callback != null)
							callback(this, objectId.Length > 0);
					} 
					else {
						Debug.LogError("Open Graph Object creation error: " + result.Error);
						if(callback != null)
							callback(this, false);
					}
				}, d);
			} else {
				if(callback != null)
					callback(this, false);
			}
		}

		public void ReadSingle(string objectId, ReadSingleDelegate callback){
			if(FB.IsLoggedIn){
				FB.API("/" + objectId, global::Facebook.HttpMethod.GET, delegate(FBResult result) {
					if (result.Error == null) {
						Dictionary<string, object> resultDictionary = (Dictionary<string, object>) Json.Deserialize(result.Text);
						// Fills this same instance, so fields absent from the response keep their
						// earlier values. That instance is what the callback receives.
						Deserialize(resultDictionary);
						if(callback != null)
							callback(this);
					} 
					else {
						Debug.LogError("Open Graph Object reading error: " + result.Error);
						if(callback != null)
							callback(null);
					}
				});
			} else {
				if(callback != null)
					callback(null);
			}
		}

		public void ReadAll(string userId, string applicationNamespace, string objectType, ReadMultipleDelegate callback){
			if(FB.IsLoggedIn){
				FB.API(string.Format("/{0}/objects/{1}:{2}", userId, applicationNamespace, objectType), global::Facebook.HttpMethod.GET, delegate(FBResult result) {
					if (result.Error == null) {
						List<OGObject> ogObjects = new List<OGObject>();
						Dictionary<string, object> resultDictionary = (Dictionary<string, object>) Json.Deserialize(result.Text);
						// Each element of the "data" list is one object dictionary, which is read
						// into its own new OGObject.
						List<object> data = (List<object>) resultDictionary["data"];
						foreach(object o in data){
							Dictionary<string, object> d = (Dictionary<string, object>) o;
							ogObjects.Add(new OGObject().Deserialize(d));
						}
						if(callback != null)
							callback(ogObjects.ToArray());
					} 
					else {
						Debug.LogError("Open Graph Object reading error: " + result.Error);
						// Errors yield an empty array, not null, so callers can iterate the result
						// either way.
						if(callback != null)
							callback(new OGObject[0]);
					}
				});
			} else {
				if(callback != null)
					callback(new OGObject[0]);
			}
		}

		/// <summary>
		/// Only keys that are present are copied. "id" is handled before "image", so the picture's
		/// from field gets the id from the same response when it has one. The picture uses the url
		/// of the first entry in the "image" list, and the timestamps go through DateTime.Parse. An
		/// "application" entry must hold id, name and url.
		/// </summary>
		private OGObject Deserialize(Dictionary<string, object> values){
			if(values.ContainsKey("id"))
				objectId = (string) values["id"];					
			if(values.ContainsKey("url"))
				url = (string) values["url"];
			if(values.ContainsKey("type"))
				type = (string) values["type"];
			if(values.ContainsKey("title"))
				title = (string) values["title"];
			if(values.ContainsKey("image")){
				Dictionary<string, object> images = (Dictionary<string, object>) ((List<object>) values["image"])[0];
				picture = new Picture();
				picture.from = objectId;
				picture.source = (string) images["url"];
			}
			if(values.ContainsKey("updated_time"))
				updatedAt = DateTime.Parse((string) values["updated_time"]);
			if(values.ContainsKey("created_time"))
				createdAt = DateTime.Parse((string) values["created_time"]);
			if(values.ContainsKey("application")){
				Dictionary<string, object> applicationDict = (Dictionary<string, object>) values["application"];
				application = new Application((string) applicationDict["id"]);
				application.name = (string) applicationDict["name"];
				application.url = (string) applicationDict["url"];
			}
			if(values.ContainsKey("post_action_id"))
				postActionId = (string) values["post_action_id"];
			return this;
		}

		public delegate void PublishDelegate(OGObject result, bool success);
		public delegate void DeleteDelegate(OGObject result, bool success);
		public delegate void ReadSingleDelegate(OGObject result);
		public delegate void ReadMultipleDelegate(OGObject[] result);
	}
}
