/*
 * Treats an invite as a Request tagged with "inv": 1 in its data. Sending fills that tag and opens
 * the selector dialog restricted by a DialogFilterProvider filter. Reading keeps only the returned
 * requests that carry the tag and copies each into a new Invite. Unlike Gift, an Invite is itself
 * the request rather than wrapping one.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AlbeTix.Facebook {
	public class Invite:Request {
		public Invite() : base() {
		}

		public void SendWithSelectorDialog(string title, string message, Request.SendDelegate callback){
			base.SendWithSelectorDialog(title, message, new DialogFilterProvider().NonApplicationUsers(), this.FillSendingData(new Dictionary<string, object>()), callback);
		}

		public void SendWithSelectorDialogExcludePendingUsers(string title, string message, Request.SendDelegate callback){
			// The filter is built asynchronously, so the dialog opens only once the provider hands
			// itself back to this delegate.
			new DialogFilterProvider().NonRequestPendingUsers(delegate(DialogFilterProvider d) {
				base.SendWithSelectorDialog(title, message, d, this.FillSendingData(new Dictionary<string, object>()), callback);
			});
		}

		public virtual void ReadAll(ReadMultipleDelegate callback){
			if(Profile.current != null){
				base.ReadAll(Profile.current.userId, Profile.current.accessToken, delegate(Request[] rqs) {
					ReadFromRequests(rqs, callback);
				});
			} else {
				// No current profile means no fetch, and the callback gets an empty array.
				if(callback != null)
					callback(new Invite[0]);
			}
		}

		public virtual void ReadAllAccepted(ReadMultipleDelegate callback){
			base.ReadAllAccepted(delegate(Request[] rqs) {
				ReadFromRequests(rqs, callback);
			});
		}

		public virtual void ReadAllURL(string url, ReadMultipleDelegate callback){
			base.ReadAllAcceptedURL(url, delegate(Request[] rqs) {
				ReadFromRequests(rqs, callback);
			});
		}

		private void ReadFromRequests(Request[] rqs, ReadMultipleDelegate callback){
			List<Invite> invites = new List<Invite>();
			foreach(Request rq in rqs){
				if(rq.data != null && rq.data.ContainsKey("inv")){
					Invite invite = new Invite();
					invite.CopyFrom(rq);
					invites.Add(invite);
				}
			}
			if(callback != null)
				callback(invites.ToArray());
		}

		public virtual Dictionary<string, object> FillSendingData(Dictionary<string, object> data){
			data["inv"] = 1;
			return data;
		}

		public void MarkAsReceived(){
			// Removes this invite's own request by its requestId, with no result reported.
			Delete(requestId, null);
		}

		public delegate void ReadMultipleDelegate(Invite[] invites);
	}
}
