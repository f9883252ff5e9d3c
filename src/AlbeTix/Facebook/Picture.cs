/*
 * Models a single Facebook photo and moves it to and from the Graph API through the Facebook Unity
 * SDK's FB.API calls. ReadSingle, Delete and Publish each send one request and report through a
 * delegate that receives this same instance plus a success flag. ReadSingle fills fields through
 * Deserialize, and Publish stores the returned id and post id. The two download methods fetch
 * image bytes from a URL with Unity's WWW and store the result in texture. API results arrive
 * later through FB.API's callback, while the logged-out and missing-texture failures invoke the
 * callback before the method returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

namespace AlbeTix.Facebook
{
	public class Picture
	{
		public delegate void DeleteDelegate (Picture picture, bool success);
		public delegate void PictureDownloadDelegate (Picture picture);
		public delegate void PublishDelegate (Picture picture, bool success);
		public delegate void ReadSingleDelegate (Picture picture, bool success);

		private string m_pictureId;
		private int m_width;
		private int m_height;
		private string m_source;
		private string m_picture;
		private string m_pageStoryId;
		private string m_name;
		private string m_link;
		private string m_icon;
		private string m_from;
		/// <summary>
		/// Holds the last image fetched by DownloadInstant or DownloadAsyncCoroutine; both set it
		/// to null when the request reports an error.
		/// </summary>
		private Texture2D m_texture;
		private DateTime m_updatedAt;
		private DateTime m_createdAt;
		private DateTime m_backdatedAt;
		private string m_album;
		private string m_postId;
		private string m_message;

		public Picture ()
		{

		}

		public Picture (string url)
		{
			source = url;
		}

		#region Properties

		/// <summary>
		/// An unique ID associated with this picture.
		/// </summary>
		public string pictureId {
			get { return m_pictureId; }
			set { m_pictureId = value; }
		}

		public int width {
			get { return m_width; }
			set { m_width = value; }
		}

		public int height {
			get { return m_height; }
			set { m_height = value; }
		}

		public string source {
			get { return m_source; }
			set { m_source = value; }
		}

		public string picture {
			get { return m_picture; }
			set { m_picture = value; }
		}

		public string pageStoryId {
			get { return m_pageStoryId; }
			set { m_pageStoryId = value; }
		}

		public string name {
			get { return m_name; }
			set { m_name = value; }
		}

		public string link {
			get { return m_link; }
			set { m_link = value; }
		}

		public string icon {
			get { return m_icon; }
			set { m_icon = value; }
		}

		public string from {
			get { return m_from; }
			set { m_from = value; }
		}

		public Texture2D texture {
			get { return m_texture; }
			set { m_texture = value; }
		}

		public DateTime updatedAt {
			get { return m_updatedAt; }
			set { m_updatedAt = value; }
		}

		public DateTime createdAt {
			get { return m_createdAt; }
			set { m_createdAt = value; }
		}

		public DateTime backdatedAt {
			get { return m_backdatedAt; }
			set { m_backdatedAt = value; }
		}

		public string album {
			get { return m_album; }
			set { m_album = value; }
		}

		public string postId {
			get { return m_postId; }
			set { m_postId = value; }
		}

		public string message {
			get { return m_message; }
			set { m_message = value; }
		}

		#endregion // Properties
		#region Sync

		/// <summary>
		/// Read informations from a picture.
		/// </summary>
		/// <param name="pictureId">Picture identifier.</param>
		/// <param name="callback">Callback when read informations from the picture.</param>
		public void ReadSingle (string pictureId, ReadSingleDelegate callback)
		{
			// The pictureId argument only builds the request path; the field of the same name is
			// set from the response's id inside Deserialize.
			FB.API (string.Format ("/{0}", pictureId), HttpMethod.GET, delegate(FBResult result) {
				if (result.Error == null) {
					var response = (Dictionary<string,object>)Json.Deserialize (result.Text);
					Deserialize (response);
					if (callback != null) {
						// Success means the response carried a non-empty id; a reply without one
						// still reaches the callback, with false.
						callback (this, this.pictureId != null && this.pictureId.Length > 0);
					}
				} else {
					Debug.LogError ("Picture reading error: " + result.Error);
					if (callback != null) {
						callback (this, false);
					}
				}
			});
		}

		/// <summary>
		/// Copies each recognised key from a parsed Graph API object into this instance, leaves
		/// fields whose keys are absent unchanged, and returns this so calls can be chained.
		/// </summary>
		public Picture Deserialize (Dictionary<string, object> values)
		{
			if (values.ContainsKey ("id")) {
				pictureId = (string)values ["id"];
			}

			if (values.ContainsKey ("album")) {
				// album and from arrive as nested objects; only their id strings are kept.
				album = (string)((Dictionary<string,object>)values ["album"]) ["id"];
			}

			if (values.ContainsKey ("backdated_time")) {
				backdatedAt = DateTime.Parse ((string)values ["backdated_time"]);
			}

			if (values.ContainsKey ("created_time")) {
				createdAt = DateTime.Parse ((string)values ["created_time"]);
			}

			if (values.ContainsKey ("from")) {
				var from = (Dictionary<string,object>)values ["from"];
				this.from = (string)from ["id"];
			}

			if (values.ContainsKey ("height")) {
				// The JSON parser boxes whole numbers as long, and unboxing a boxed long straight
				// to int would throw, hence the double cast.
				height = (int)(long)values ["height"];
			}

			if (values.ContainsKey ("width")) {
				width = (int)(long)values ["width"];
			}

			if (values.ContainsKey ("icon")) {
				icon = (string)values ["icon"];
			}

			if (values.ContainsKey ("link")) {
				link = (string)values ["link"];
			}

			if (values.ContainsKey ("name")) {
				name = (string)values ["name"];
			}

			if (values.ContainsKey ("page_story_id")) {
				pageStoryId = (string)values ["page_story_id"];
			}

			if (values.ContainsKey ("picture")) {
				picture = (string)values ["picture"];
			}

			if (values.ContainsKey ("source")) {
				source = (string)values ["source"];
			}

			return this;
		}

		#endregion // Sync
		#region Async

		public void Delete (string pictureId, DeleteDelegate callback)
		{
			if (FB.IsLoggedIn) {
				FB.API (string.Format ("/{0}", pictureId), HttpMethod.DELETE, delegate(FBResult result) {
					if (result.Error == null) {
						var response = (Dictionary<string, object>)Json.Deserialize (result.Text);
						bool success = false;
						if (response.ContainsKey ("success")) {
							// Success comes from the response's success flag and stays false when
							// that key is absent.
							success = (bool)response ["success"];
						}
						if (callback != null) {
							callback (this, success);
						}
					} else {
						Debug.LogError ("Picture deleting error: " + result.Error);
						if (callback != null) {
							callback (this, false);
						}
					}
				});
			} else {
				// With no user logged in, no request is sent and the callback fires at once with
				// false.
				if (callback != null) {
					callback (this, false);
				}
			}
		}

		/// <summary>
		/// Publishs the specified picture to Facebook.
		/// </summary>
		/// <param name="userId">User identifier.</param>
		/// <param name="texture">Texture.</param>
		/// <param name="message">Message.</param>
		/// <param name="callback">Callback.</param>
		public void Publish (string userId, Texture2D texture, string message, PublishDelegate callback)
		{
			if (FB.IsLoggedIn) {
				if (texture != null) {
					var form = new WWWForm ();
					// The texture is encoded as JPEG and sent as the multipart image field; a null
					// or empty message is left out of the form.
					form.AddBinaryData ("image", texture.EncodeToJPG ());
					if (message != null && message.Length > 0) {
						form.AddField ("message", message);
					}

					// Posts to the user's photos edge; the form passed as the last argument
					// carries the upload.
					FB.API (string.Format ("/{0}/photos", userId), HttpMethod.POST, delegate(FBResult result) {
						if (result.Error == null) {
							var response = (Dictionary<string, object>)Json.Deserialize (result.Text);
							if (response.ContainsKey ("id")) {
								pictureId = (string)response ["id"];
							}
							if (response.ContainsKey ("post_id")) {
								postId = (string)response ["post_id"];
							}
							if (callback != null) {
								// The response's id becomes pictureId and post_id becomes postId;
								// success requires a non-empty pictureId.
								callback (this, pictureId != null && pictureId.Length > 0);
							}
						} else {
							Debug.LogError ("Picture publishing error: " + result.Error);
							if (callback != null) {
								callback (this, false);
							}
						}
					}, form);
				} else {
					// A null texture fails at once without contacting the API.
					if (callback != null) {
						callback (this, false);
					}
				}
			} else {
				if (callback != null) {
					callback (this, false);
				}
			}
		}

		public Texture2D DownloadInstant (string url)
		{
			WWW www = new WWW (url);
			// Spins on isDone until the request finishes, so this call does not return until the
			// whole download is over.
			while (!www.isDone) {
			}

			Texture2D texture = null;
			if (www.error == null) {
				texture = www.texture;
			}

			this.texture = texture;

			return this.texture;
		}

		public IEnumerator DownloadAsyncCoroutine (string url, PictureDownloadDelegate callback)
		{
			WWW www = new WWW (url);
			// Meant to run as a Unity coroutine: yielding the WWW suspends it until the download
			// completes.
			yield return www;

			Texture2D texture = null;
			if (www.error == null) {
				texture = www.texture;
			}

			this.texture = texture;

			// The callback fires whether or not the download succeeded; callers check texture for
			// null to tell.
			if (callback != null) {
				callback (this);
			}
		}
		#endregion // Async
	}
}
