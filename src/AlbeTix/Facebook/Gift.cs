/*
 * Models a gift as a Facebook request whose data carries the keys "stk", "obj" and "gft". Sending
 * records the stock and the Open Graph object, fills those keys and hands the dialog work to the
 * wrapped Request. Reading asks that Request for requests, keeps only those tagged "gft" and turns
 * each into a new Gift through CopyFrom and Deserialize. MarkAsReceived deletes the underlying
 * request by its id.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.MiniJSON;

namespace AlbeTix.Facebook {
	public class Gift {
		private Request m_request;
		private int m_stock;
		private OGObject m_OGObject;

		public Gift() {
			stock = 0;
			OGObject = null;
			request = null;
		}

		public OGObject OGObject { get { return m_OGObject; } set { m_OGObject = value; } }
		/// <summary>
		/// Created lazily, so this getter never returns null. Assigning null, as the constructor
		/// does, only means a fresh Request is built on the next access.
		/// </summary>
		public Request request { 
			get 
			{ 
				if(m_request == null)
					m_request = new Request();
				return m_request;
			} 
			set { m_request = value; } }
		public string senderId { get { return request != null ? request.senderId : string.Empty; } }
		public int stock { get { return m_stock; } set { m_stock = value; } }

		public virtual void SendWithSelectorDialog(string OGObjectId, int stock, string title, string message, Request.SendDelegate callback){
			this.stock = stock;
			this.OGObject = new OGObject(OGObjectId);
			request.SendWithSelectorDialog(OGObjectId, title, message, new DialogFilterProvider().ApplicationUsers(), this.FillSendingData(new Dictionary<string, object>()), callback);
		}

		public virtual void SendWithPreviewDialog(string OGObjectId, int stock, string title, string message, string[] recipients, Request.SendDelegate callback){
			this.stock = stock;
			this.OGObject = new OGObject(OGObjectId);
			request.SendWithPreviewDialog(OGObjectId, title, message, recipients, this.FillSendingData(new Dictionary<string, object>()), callback);
		}

		/// <summary>
		/// OGObject must be set first, which both Send methods do before calling this. Example:
		/// stock 5 and object id "42" give {stk: 5, obj: "42", gft: 1}.
		/// </summary>
		protected virtual Dictionary<string, object> FillSendingData(Dictionary<string, object> data){
			data["stk"] = stock;
			data["obj"] = OGObject.objectId;
			data["gft"] = 1;
			return data;
		}

		public virtual void ReadAll(ReadMultipleDelegate callback){
			if(Profile.current != null){
				request.ReadAll(Profile.current.userId, Profile.current.accessToken, delegate(Request[] rqs) {
					ReadFromRequests(rqs, callback);
				});
			} else {
				// With no current profile nothing is fetched, and the callback receives an empty
				// array.
				if(callback != null)
					callback(new Gift[0]);
			}
		}

		public virtual void ReadAllAccepted(ReadMultipleDelegate callback){
			request.ReadAllAccepted(delegate(Request[] rqs) {
				ReadFromRequests(rqs, callback);
			});
		}

		public virtual void ReadAllURL(string url, ReadMultipleDelegate callback){
			request.ReadAllAcceptedURL(url, delegate(Request[] rqs) {
				ReadFromRequests(rqs, callback);
			});
		}

		private void ReadFromRequests(Request[] rqs, ReadMultipleDelegate callback){
			List<Gift> gifts = new List<Gift>();
			foreach(Request rq in rqs){
				// Only requests tagged with "gft" by FillSendingData become gifts. Others, such as
				// invites tagged "inv", are skipped.
				if(rq.data != null && rq.data.ContainsKey("gft")){
					Gift gift = new Gift();
					gift.request.CopyFrom(rq);
					gift.Deserialize(gift.request.data);
					gifts.Add(gift);
				}
			}
			if(callback != null)
				callback(gifts.ToArray());
		}

		public void ReadSingle(string requestId, ReadSingleDelegate callback){
			request.ReadSingle(requestId, delegate(Request r, bool success) {
				if(success){
					// Deserializes from this gift's own request data, not from the r argument. The
					// callback runs whether or not the read succeeded.
					this.Deserialize(request.data);
				}
				if(callback != null)
					callback(this, success);
			});
		}

		public void MarkAsReceived(){
			request.Delete(request.requestId, null);
		}

		public Gift Deserialize(Dictionary<string, object> values){
			if(values != null){
				// Goes through ToString so that a JSON number and a numeric string both parse: 5
				// becomes "5" and then 5. Missing keys leave the current values untouched.
				if(values.ContainsKey("stk"))
					stock = int.Parse(values["stk"].ToString());
				if(values.ContainsKey("obj"))
					OGObject = new OGObject((string) values["obj"]);
			}
			return this;
		}

		public delegate void ReadMultipleDelegate(Gift[] gifts);
		public delegate void ReadSingleDelegate(Gift gift, bool success);
	}
}
