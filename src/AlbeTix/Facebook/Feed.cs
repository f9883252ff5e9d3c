using UnityEngine;
using System.Collections.Generic;

using Facebook;
using Facebook.MiniJSON;

namespace AlbeTix.Facebook {
	/// <summary>
	/// One feed post. The fields become Graph API parameters, and postId holds the id after a
	/// successful publish.
	/// </summary>
	public class Feed{
		private string m_postId;
		private string m_message;
		private string m_link;
		private Picture m_picture;
		private string m_linkName;
		private string m_caption;
		private string m_description;
		private string m_place;
		private List<string> m_tags;
		private string m_attachment;
		private string m_media;
		
		public string postId {	get { return m_postId; } set { m_postId = value; } }
		public string message {	get { return m_message; } set { m_message = value; } }
		public string link {	get { return m_link; } set { m_link = value; } }
		public Picture picture { get { return m_picture; } set { m_picture = value; } }
		public string linkName { get { return m_linkName; } set { m_linkName = value; } }
		public string caption {	get { return m_caption; } set { m_caption = value; } }
		public string description {	get { return m_description; } set { m_description = value; } }
		public string place {	get { return m_place; } set { m_place = value; } }
		public List<string> tags { get { return m_tags; } set { m_tags = value; } }
		public string attachment { get { return m_attachment; } set { m_attachment = value; } }
		public string media {	get { return m_media; } set { m_media = value; } }

		public Feed(){
			tags = new List<string>();
		}

		/// <summary>
		/// Publishes the feed post. The feed is an authenticated post. The ability to post to a user's feed requires that the user login into your application with Facebook.Applications should use the "me/feed" Graph API endpoint to publish user feed posts. 
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void Publish(PostDelegate callback){
			// Cleared first, so a failed publish never leaves the previous post's id.
			postId = string.Empty;
			Dictionary<string, string> data = new Dictionary<string, string>();
			// Null or empty fields are left out of the request. Picture is sent by its source
			// without a length check.
			if(message != null && message.Length > 0)
				data["message"] = message;
			if(link != null && link.Length > 0)
				data["link"] = link;
			if(picture != null)
				data["picture"] = picture.source;
			if(linkName != null && linkName.Length > 0)
				data["name"] = linkName;
			if(caption != null && caption.Length > 0)
				data["caption"] = caption;
			if(description != null && description.Length > 0)
				data["description"] = description;
			if(place != null && place.Length > 0)
				data["place"] = place;
			// Tags are joined with commas, for example ["12","34"] becomes "12,34".
			if(tags.Count > 0){
				data["tags"] = string.Join(",", tags.ToArray());
			}
			if(attachment != null && attachment.Length > 0)
				data["attachment"] = attachment;
			// Media goes out under the parameter name "source".
			if(media != null && media.Length > 0)
				data["source"] = media;
			if(FB.IsLoggedIn){
				FB.API("me/feed/", global::Facebook.HttpMethod.POST, delegate(FBResult result) {
					if (result.Error == null) {
						// The callback's success is true only when the response carried a
						// non-empty "id".
						Dictionary<string, object> resultDictionary = (Dictionary<string, object>) Json.Deserialize(result.Text);
						if(resultDictionary.ContainsKey("id"))
							postId = (string) resultDictionary["id"];
						if(callback != null)
							callback(this, postId, (postId != null) && postId.Length > 0);
					} 
					else {
						Debug.LogError("Feed post error: " + result.Error);
						if(callback != null)
							callback(this, string.Empty, false);
					}
				}, data);
			} else {
				// When not logged in, the callback gets false at once and no request is made.
				if(callback != null)
					callback(this, string.Empty, false);
			}
		}		

		/// <summary>
		/// Publishs the feed post with facebook message dialog. Applications should display the share options that allow people to post a link to their timeline, or send it to a person or group on Facebook. Typically, this is to give people the option to share information about their achievement to publicize your app. The Dialogs encapsulate the most common ways people share on Facebook, and we recommend that you use these dialogs as part of your sharing strategy. 
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void PublishWithMessageDialog(PostDelegate callback){
			postId = string.Empty;
			if(FB.IsLoggedIn){
				// Null fields are passed as empty strings. The unnamed arguments are always empty
				// or null.
				FB.Feed(
					string.Empty,
					link != null ? (link.Length > 0 ? link : string.Empty) : string.Empty,
					linkName != null ? (linkName.Length > 0 ? linkName : string.Empty) : string.Empty,
					caption != null ? (caption.Length > 0 ? caption : string.Empty) : string.Empty,
					description  != null ? (description.Length > 0 ? description : string.Empty) : string.Empty,
					picture != null ? picture.source : string.Empty,
					media != null ? (media.Length > 0 ? media : string.Empty) : string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					null,
					delegate(FBResult result){
						if (result.Error == null) {
							Dictionary<string, object> resultDictionary = (Dictionary<string, object>) Json.Deserialize(result.Text);
							if(resultDictionary.ContainsKey("id"))
								postId = (string) resultDictionary["id"];
							if(callback != null)
								callback(this, postId, (postId != null) && postId.Length > 0);
						} 
						else {
							Debug.LogError("Feed post error: " + result.Error);
							if(callback != null)
								callback(this, string.Empty, false);
						}
					}
				);
			} else {
				if(callback != null)
					callback(this, string.Empty, false);
			}
		}

		/// <summary>
		/// Reads the timestamped activity of the authorized person, including status updates and links posted by the authorized user and friends of the authorized user. Both people and Pages can have a feed connection. 
		/// </summary>
		public void Read(){
			// The response is not read, so this only issues the request.
			FB.API("/me/feed", global::Facebook.HttpMethod.GET, delegate(FBResult result) {
			});
		}

		/// <summary>
		/// Deletes the feed post.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void Delete(DeleteDelegate callback){
			if(FB.IsLoggedIn){
				// Targets the post whose id is in postId, so it needs a successful Publish first.
				FB.API(string.Format("/{0}", postId), global::Facebook.HttpMethod.DELETE, delegate(FBResult result) {
					if (result.Error == null) {
						Dictionary<string, object> resultDictionary = (Dictionary<string, object>) Json.Deserialize(result.Text);
						bool success = false;
						// A response without "success" counts as a failed delete.
						if(resultDictionary.ContainsKey("success"))
							success = (bool) resultDictionary["success"];
						if(callback != null)
							callback(this, success);
					} 
					else {
						Debug.LogError("Feed deleting error: " + result.Error);
						if(callback != null)
							callback(this, false);
					}
				});
			} else {
				if(callback != null)
					callback(this, false);
			}
		}

		public delegate void PostDelegate(Feed feed, string postId, bool success);
		public delegate void DeleteDelegate(Feed feed, bool success);
	}
}
