/*
 * Holds a privacy setting and turns it into a dictionary for a Graph API privacy parameter,
 * writing enum values as upper-case constants.
 */
using System.Collections.Generic;

namespace AlbeTix.Facebook
{
	public class Privacy
	{
		public enum Value
		{
			Everyone = 0,
			AllFriends = 1,
			FriendsOfFriends = 2,
			Self = 3,
			Custom = 4
		}

		private Value m_value;
		private string m_description;
		private Value m_friends;
		private List<string> m_allow;
		private List<string> m_deny;

		public Privacy ()
		{

		}

		public Value value {
			get {
				return m_value;
			}
			set {
				m_value = value;
			}
		}

		public string description {
			get {
				return m_description;
			}
			set {
				m_description = value;
			}
		}

		public Value friends {
			get {
				return m_friends;
			}
			set {
				m_friends = value;
			}
		}

		public List<string> allow {
			get {
				return m_allow;
			}
			set {
				m_allow = value;
			}
		}

		public List<string> deny {
			get {
				return m_deny;
			}
			set {
				m_deny = value;
			}
		}

		public Dictionary<string, object> Serialize ()
		{
			var values = new Dictionary<string, object> ();

			values ["description"] = description;
			values ["value"] = ValueToString (value);
			// description and value are always written; friends, allow and deny are added only for
			// Custom, and the lists go in as they are, even when null.
			if (value == Privacy.Value.Custom) {
				values ["friends"] = ValueToString (friends);
				values ["allow"] = allow;
				values ["deny"] = deny;
			} 

			return values;
		}

		public static string ValueToString (Privacy.Value value)
		{
			string privacy = string.Empty;
			switch (value) {
			case Privacy.Value.AllFriends:
				privacy = "ALL_FRIENDS";
				break;
			case Privacy.Value.Custom:
				privacy = "CUSTOM";
				break;
			case Privacy.Value.Everyone:
				privacy = "EVERYONE";
				break;
			case Privacy.Value.FriendsOfFriends:
				privacy = "FRIENDS_OF_FRIENDS";
				break;
			case Privacy.Value.Self:
				privacy = "SELF";
				break;
			}
			return privacy;
		}
	}
}
