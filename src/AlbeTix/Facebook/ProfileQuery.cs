/*
 * Builds Graph API profile requests by chaining calls that each add one field name, or one nested
 * edge, to the QueryEdge base and return the same query. The constructor argument becomes the root
 * path segment.
 */
using System.Collections.Generic;

namespace AlbeTix.Facebook
{
	public class ProfileQuery : QueryEdge
	{
		public ProfileQuery ()
			: base ()
		{

		}

		public ProfileQuery (string userId)
			: base (userId)
		{
			
		}

		public ProfileQuery Friend (ProfileQuery query)
		{
			// The nested query is renamed and compiled into field text right here, so fields added
			// to it afterwards are not sent.
			query.name = "friends";
			base.Field (query);
			return this;
		}

		public ProfileQuery InvitableFriend (ProfileQuery query)
		{
			query.name = "invitable_friends";
			base.Field (query);
			return this;
		}

		public ProfileQuery FirstName ()
		{
			base.Field ("first_name");
			return this;
		}

		public ProfileQuery MiddleName ()
		{
			base.Field ("middle_name");
			return this;
		}

		public ProfileQuery LastName ()
		{
			base.Field ("last_name");
			return this;
		}

		public ProfileQuery UserId ()
		{
			base.Field ("id");
			return this;
		}

		public ProfileQuery Installed ()
		{
			base.Field ("installed");
			return this;
		}

		public ProfileQuery Picture (int width, int height)
		{
			// Adds a child edge whose size modifiers compile to a field such as
			// picture.width(50).height(50).
			base.Field (new QueryEdge ("picture").With (new Dictionary<string,string> {
				{ "width", width.ToString () },
				{ "height", height.ToString () }
			}));
			return this;
		}

		public ProfileQuery Birthday ()
		{
			base.Field ("birthday");
			return this;
		}

		public ProfileQuery Device ()
		{
			base.Field ("devices");
			return this;
		}

		public ProfileQuery Email ()
		{
			base.Field ("email");
			return this;
		}

		public ProfileQuery Gender ()
		{
			base.Field ("gender");
			return this;
		}

		public ProfileQuery About ()
		{
			base.Field ("about");
			return this;
		}

		public ProfileQuery Link ()
		{
			base.Field ("link");
			return this;
		}

		public ProfileQuery Locale ()
		{
			base.Field ("locale");
			return this;
		}

		public ProfileQuery Timezone ()
		{
			base.Field ("timezone");
			return this;
		}
	}
}
