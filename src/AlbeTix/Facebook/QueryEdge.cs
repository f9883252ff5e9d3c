/*
 * Describes one node of a Graph API field-expansion request and renders it as a string. A root
 * node becomes a path plus query string, such as /me?fields=first_name,friends.fields(id), while a
 * node added with Field(QueryEdge) takes the nested form name.limit(n).fields(...).key(value). A
 * nested node is compiled to text when it is added, and that text sits in the parent's field list
 * beside plain field names. The collection accessors create their list or dictionary on first
 * read, so they return an empty one rather than null.
 */
using System;
using System.Collections.Generic;

namespace AlbeTix.Facebook
{
	public class QueryEdge
	{
		private string m_name;
		private int m_limit;
		private List<string> m_fields;
		private Dictionary<string,string> m_modifiers;
		private List<QueryEdge> m_childs;
		private QueryEdge m_parent;

		#region ctor
		public QueryEdge ()
		{
			limit = 0;
			name = string.Empty;
			parent = null;
			childs = null;
		}

		public QueryEdge (string name)
		{
			this.name = name;
		}
		#endregion

		#region accessors
		public virtual string name {
			get { return m_name; }
			set { m_name = value; }
		}

		protected virtual int limit {
			get { return m_limit; }
			set { m_limit = value; }
		}

		public virtual List<string> fields {
			get {
				if (m_fields == null) {
					m_fields = new List<string> ();
				}
				return m_fields;
			}
			set { m_fields = value; }
		}

		public virtual Dictionary<string, string> modifiers {
			get {
				if (m_modifiers == null) {
					m_modifiers = new Dictionary<string, string> ();
				}
				return m_modifiers;
			}
			set { m_modifiers = value; }
		}

		public List<QueryEdge> childs {
			get {
				if (m_childs == null) {
					m_childs = new List<QueryEdge> ();
				}
				return m_childs;
			}
			private set { m_childs = value; }
		}

		public virtual QueryEdge parent {
			get { return m_parent; }
			set { m_parent = value; }
		}

		/// <summary>
		/// A node counts as root until Field(QueryEdge) gives it a parent.
		/// </summary>
		public virtual bool isRoot {
			get { return parent == null; }
		}
		                 
		#endregion

		#region setters
		public virtual QueryEdge Limit (int limit)
		{
			this.limit = limit;
			return this;
		}

		public virtual QueryEdge Field (string[] fields)
		{
			foreach (string field in fields) {
				Field (field);
			}
			return this;
		}

		public virtual QueryEdge Field (string field)
		{
			// Each plain name is percent-escaped on its own; the commas that join names are added
			// later, unescaped.
			fields.Add (Uri.EscapeDataString (field));
			return this;
		}

		public virtual QueryEdge Field (QueryEdge edge)
		{
			// The parent is set before Compile so the child form is chosen; the compiled text is a
			// snapshot, and later changes to the edge are not reflected.
			edge.parent = this;
			childs.Add (edge);
			fields.Add (edge.Compile ());
			return this;
		}

		public virtual QueryEdge With (Dictionary<string,string> data)
		{
			foreach (var keyValue in data) {
				modifiers [keyValue.Key] = keyValue.Value;
			}
			return this;
		}
		#endregion

		#region Compilers
		protected virtual string CompileFieldsAsChild ()
		{
			if (fields.Count <= 0) {
				return string.Empty;
			}
			
			return string.Format (".fields({0})", string.Join (",", fields.ToArray ()));
		}

		protected virtual string CompileFieldsAsRoot ()
		{
			if (fields.Count <= 0) {
				return string.Empty;
			} 

			return string.Format ("fields={0}", string.Join (",", fields.ToArray ()));
		}

		/// <summary>
		/// Child modifiers render as key(value) pairs joined with dots and are not escaped, unlike
		/// the root form.
		/// </summary>
		protected virtual string CompileModifiersAsChild ()
		{
			if (modifiers.Count <= 0) {
				return string.Empty;
			}

			var i = 0;
			var buf = new string[modifiers.Count];
			foreach (var keyValue in modifiers) {
				buf [i++] = string.Format ("{0}({1})", keyValue.Key, keyValue.Value);
			}
			
			return string.Format (".{0}", string.Join (".", buf));
		}

		protected virtual string CompileModifiersAsRoot ()
		{
			if (modifiers.Count <= 0) {
				return string.Empty;
			}

			var i = 0;
			var buf = new string[modifiers.Count];
			foreach (var keyValue in modifiers) {
				buf [i++] = string.Format ("{0}={1}", Uri.EscapeDataString (keyValue.Key), Uri.EscapeDataString (keyValue.Value));
			}

			return string.Join ("&", buf);
		}

		protected virtual string CompileLimitAsChild ()
		{
			// A limit of zero or less is left out of both forms.
			return limit > 0 ? string.Format (".limit({0})", limit.ToString ()) : string.Empty;
		}

		protected virtual string CompileLimitAsRoot ()
		{
			return limit > 0 ? string.Format ("limit={0}", limit.ToString ()) : string.Empty;
		}

		public virtual string Compile ()
		{
			if (isRoot) {
				return CompileAsRoot ();
			}
			return CompileAsChild ();
		}

		protected virtual string CompileAsChild ()
		{
			return string.Format ("{0}{1}{2}{3}", 
			                      this.name,
			                      CompileLimitAsChild (),
			                      CompileFieldsAsChild (),
			                      CompileModifiersAsChild ());
		}

		protected virtual string CompileAsRoot ()
		{
			var query = string.Format ("/{0}", name);
			var limit = CompileLimitAsRoot ();
			var fields = CompileFieldsAsRoot ();
			var modifiers = CompileModifiersAsRoot ();
			var data = new List<string> ();
			if (limit.Length > 0) {
				data.Add (limit);
			}
			if (fields.Length > 0) {
				data.Add (fields);
			}
			if (modifiers.Length > 0) {
				data.Add (modifiers);
			}

			// Only non-empty parts are joined with &, and ? is added only when at least one
			// exists, so a bare name gives just /name.
			var att = string.Join ("&", data.ToArray ());
			if (att.Length > 0) {
				query += string.Format ("?{0}", att);
			}

			return query;
		}
		#endregion

		public override string ToString ()
		{
			return Compile ();
		}
	}
}
