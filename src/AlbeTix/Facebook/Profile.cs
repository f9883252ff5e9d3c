/*
 * Represents a Facebook user and fills itself from Graph API profile replies. A ProfileQuery
 * supplies the request path for Read, whose callback hands the parsed dictionary to Deserialize.
 * Deserialize recursively builds friend profiles and appends them through AddFriend. The static
 * current property caches one instance for the logged-in user and replaces it when the SDK reports
 * a different user id. Friends live in a growable array whose filled length is friendCount, not
 * the array's length.
 */
using System;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;

namespace AlbeTix.Facebook
{
	public class Profile
	{
		public delegate void ReadProfileDelegate (Profile profile);

		/// <summary>
		/// Cached profile of the logged-in user, managed only by the current property.
		/// </summary>
		private static Profile m_current;

		private string m_id;
		private string m_accessToken;
		private DateTime m_accessTokenExpiration;
		private string m_firstName;
		private string m_middleName;
		private string m_lastName;
		private DateTime m_birthday;
		private string m_email;
		private Gender m_gender;
		private bool m_installed;
		private Device[] m_devices;
		private string m_about;
		private Picture m_picture;
		private int m_friendN;
		private Profile[] m_friends;
		private string m_link;
		private string m_locale;
		private float m_timezone;

		public Profile (string id)
		{
			m_id = id;
			m_friendN = 0;
		}

		public static Profile current {
			get {
				if (FB.IsLoggedIn) {
					if (m_current == null) {
						m_current = new Profile (FB.UserId);
						m_current.accessToken = FB.AccessToken;
						m_current.accessTokenExpiration = FB.AccessTokenExpiresAt;
					}
					// A different logged-in user replaces the cached profile; for the same user,
					// token and expiry stay as they were copied when the instance was created.
					if (!m_current.userId.Equals (FB.UserId)){
						m_current = new Profile (FB.UserId);
						m_current.accessToken = FB.AccessToken;
						m_current.accessTokenExpiration = FB.AccessTokenExpiresAt;
					}
				} else {
					// Logging out drops the cache, so current returns null.
					m_current = null;
				}
				return m_current;
			}
		}
		
		public string userId {
			get { return m_id; }
		}

		public string accessToken {
			get {
				return m_accessToken;
			}
			set {
				m_accessToken = value;
			}
		}

		public DateTime accessTokenExpiration {
			get {
				return m_accessTokenExpiration;
			}
			set {
				m_accessTokenExpiration = value;
			}
		}

		public string firstName {
			get { return m_firstName; }
			set { m_firstName = value; }
		}

		public string middleName {
			get { return m_middleName; }
			set { m_middleName = value; }
		}

		public string lastName {
			get { return m_lastName; }
			set { m_lastName = value; }
		}

		public string fullName {
			get { 
				var first = firstName != null ? firstName : string.Empty;
				// Middle and last names get a leading space only when non-empty, so first "Ann",
				// middle "" and last "Lee" give "Ann Lee".
				var middle = middleName != null ? (middleName.Length > 0 ? " " : string.Empty) + middleName : string.Empty;
				var last = lastName != null ? (lastName.Length > 0 ? " " : string.Empty) + lastName : string.Empty;
				return first + middle + last;
			}
			set { 
				// Splits on single spaces: "Ann Lee" sets first and last, "Ann Marie Lee" sets
				// first, middle and last; names not assigned keep their old values, so "Ann" alone
				// leaves lastName as it was.
				var parts = value.Split(' ');
				if (parts.Length == 1) {
					firstName = parts[0];
				} else if (parts.Length == 2) {
					firstName = parts[0];
					lastName = parts[1];
				} else if (parts.Length == 3) {
					firstName = parts[0];
					lastName = parts[2];
					middleName = parts[1];
				} else {
					// Four or more parts are not split; the whole string goes into firstName.
					firstName = value;
				}
			}
		}

		public DateTime birthday {
			get { return m_birthday; }
			set { m_birthday = value; }
		}

		public string email {
			get { return m_email; }
			set { m_email = value; }
		}

		public Gender gender {
			get { return m_gender; }
			set { m_gender = value; }
		}

		public bool installed {
			get { return m_installed; }
			set { m_installed = value; }
		}

		public Device[] devices {
			get { return m_devices; }
			set { m_devices = value; }
		}

		public string about {
			get { return m_about; }
			set { m_about = value; }
		}

		public Picture picture {
			get { return m_picture; }
			set { m_picture = value; }
		}

		public int friendCount {
			get { return m_friendN; }
			protected set { m_friendN = value; }
		}

		public Profile[] friends {
			get { return m_friends; }
			set { m_friends = value; }
		}

		public string link {
			get { return m_link; }
			set { m_link = value; }
		}

		public string locale {
			get { return m_locale; }
			set { m_locale = value; }
		}

		public float timezone {
			get { return m_timezone; }
			set { m_timezone = value; }
		}

		public void AddFriend (Profile friend)
		{
			if (friends == null) {
				friends = new Profile[16];
			}
			// Grows by 16 slots when the next index would be the last one: with 16 slots and
			// friendCount 15, the array becomes 32 before index 15 is filled, so entries from
			// friendCount onward are null.
			if (friendCount + 1 >= friends.Length) {
				var tmp = friends;
				friends = new Profile[tmp.Length + 16];
				for (var i = 0; i < tmp.Length; i++) {
					friends [i] = tmp [i];
				}
			}
			friends [friendCount++] = friend;
		}

		/// <summary>
		/// Read the specified user's profile.
		/// </summary>
		/// <param name="query">Profile query.</param>
		/// <param name="callback">Callback.</param>
		public void Read (ProfileQuery query, ReadProfileDelegate callback)
		{
			FB.API (query.ToString (), HttpMethod.GET, delegate(FBResult result){
				var values = (Dictionary<string,object>)Json.Deserialize (result.Text);
				// On error the profile is passed back unchanged; on success Deserialize updates
				// and returns this same instance, so the callback always receives this object.
				var profile = result.Error == null ? Deserialize (values) : this;
				if (callback != null) {
					callback (profile);
				}
			});
		}

		/// <summary>
		/// Each key is optional and only present keys overwrite fields; friend lists are appended,
		/// so deserializing twice adds the same friends again.
		/// </summary>
		public Profile Deserialize (Dictionary<string, object> values)
		{
			if (values.ContainsKey ("about")) {
				about = (string)values ["about"];
			}

			if (values.ContainsKey ("first_name")) {
				firstName = (string)values ["first_name"];
			}

			if (values.ContainsKey ("middle_name")) {
				middleName = (string)values ["middle_name"];
			}

			if (values.ContainsKey ("last_name")) {
				lastName = (string)values ["last_name"];
			}

			#region Installed
			if (values.ContainsKey ("installed")) {
				installed = (bool)values ["installed"];
			}
			#endregion // Installed

			#region Birthday
			if (values.ContainsKey ("birthday")) {
				birthday = DateTime.Parse ((string)values ["birthday"], System.Globalization.CultureInfo.InvariantCulture);
			}
			#endregion // Birthday

			#region Link
			if (values.ContainsKey ("link")) {
				link = (string)values ["link"];
			}
			#endregion // Link

			#region Email
			if (values.ContainsKey ("email")) {
				email = (string)values ["email"];
			}
			#endregion // Email

			#region Locale
			if (values.ContainsKey ("locale")) {
				locale = (string)values ["locale"];
			}
			#endregion // Locale

			#region Timezone
			if (values.ContainsKey ("timezone")) {
				// timezone may arrive as a whole or a fractional number; going through ToString
				// lets float.Parse take either.
				timezone = float.Parse (values ["timezone"].ToString ());
			}
			#endregion // Timezone

			#region Devices
			if (values.ContainsKey ("devices")) {
				var rawDevices = (List<object>)values ["devices"];
				devices = new Device[rawDevices.Count];
				var deviceI = 0;
				// Each device entry must be an object; devices is rebuilt at the entry count
				// rather than merged.
				foreach (Dictionary<string,object> deviceRaw in rawDevices) {
					devices [deviceI++] = new Device ().Deserialize (deviceRaw);
				}
			}
			#endregion // Devices

			#region Gender
			if (values.ContainsKey ("gender")) {
				switch ((string)values ["gender"]) {
				case "male":
					gender = Gender.Male;
					break;
				case "female":
					gender = Gender.Female;
					break;
				default:
					gender = Gender.Unknown;
					break;
				}
			}
			#endregion // Gender

			#region Picture
			if (values.ContainsKey ("picture")) {
				// The picture reply nests its fields under data; url is required while width and
				// height are optional, and the new Picture, with this user as from, replaces any
				// earlier one.
				var pictureData = (Dictionary<string, object>)((Dictionary<string, object>)values ["picture"]) ["data"];
				var pic = new Picture ();
				pic.from = this.userId;
				pic.source = (string)pictureData ["url"];
				if (pictureData.ContainsKey ("width")) {
					pic.width = int.Parse (pictureData ["width"].ToString ());
				}
				if (pictureData.ContainsKey ("height")) {
					pic.height = int.Parse (pictureData ["height"].ToString ());
				}
				picture = pic;
			}
			#endregion

			#region Friends
			if (values.ContainsKey ("friends")) {
				var friends = (List<object>)((Dictionary<string,object>)values ["friends"])["data"];

				// Each entry becomes a Profile, with an empty id when id is missing, filled by a
				// recursive Deserialize and appended through AddFriend.
				foreach (Dictionary<string, object> friendValues in friends) {
					var id = friendValues.ContainsKey ("id") ? (string)friendValues ["id"] : string.Empty;
					var friend = new Profile (id);
					friend.Deserialize (friendValues);

					AddFriend (friend);
				}
			}
			#endregion // Friends

			#region InvitableFriends
			if (values.ContainsKey ("invitable_friends")) {
				var friends = (List<object>)((Dictionary<string,object>)values ["invitable_friends"])["data"];
				
				// Invitable friends go into the same friends array as regular friends, after them.
				foreach (Dictionary<string, object> friendValues in friends) {
					var id = friendValues.ContainsKey ("id") ? (string)friendValues ["id"] : string.Empty;
					var friend = new Profile (id);
					friend.Deserialize (friendValues);
					
					AddFriend (friend);
				}
			}
			#endregion // InvitableFriends

			return this;
		}
	}
}
