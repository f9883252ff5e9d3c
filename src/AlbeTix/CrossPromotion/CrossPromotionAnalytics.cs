/*
 * Reports cross-promotion ad clicks to an HTTP endpoint, but only for players whose experiment
 * number is positive. Start waits for the manager's proxy, replaces the endpoint with a remote
 * property value, and subscribes AdOnClicked to the manager's click event; OnDestroy unsubscribes.
 * On each click the experiment number is read through the proxy. The app, the ad, language,
 * country and a short type code are then formatted into a query string and sent as a GET request
 * in a coroutine.
 */
using System.Collections;
using UnityEngine;

namespace AlbeTix.CrossPromotion{
	
	public class CrossPromotionAnalytics : MonoBehaviour {

		[SerializeField]
		private CrossPromotionManager m_CrossPromotionManager;

		/// <summary>
		/// Placeholders in order: endpoint, origin package, destination package, icon file, mode
		/// number, language, experiment, country, type code.
		/// </summary>
		private string m_OnClickMessageUrlFormat = "{0}?originpkg={1}&destpkg={2}&icon={3}&crossmode={4}&lang={5}&exp={6}&country={7}&type={8}";
		[SerializeField]
		private string m_CrossPromotionIconEventURL = "http://203.0.113.10/WebCheckIcon/CrossPromoIconEvent.aspx";

		private CrossPromotionManager crossPromotionManager { get { return m_CrossPromotionManager; } }

		/// <summary>
		/// Waits for the proxy and adds the ad clicked event.
		/// </summary>
		private IEnumerator Start() {
			// Yields one frame at a time until the proxy exists, because GetEventUrl and the click
			// handler both read properties through it.
			while(crossPromotionManager.proxy == null){
				yield return null;
			}

			//Just in case need to change this before build
			m_CrossPromotionIconEventURL = GetEventUrl();
			if(crossPromotionManager != null){
				crossPromotionManager.onAdClicked += AdOnClicked;
			}else{
				Debug.LogWarningFormat("-- CrossPromotion -- Analytics - crossPromotionManager not set");
			}
		}

		public string GetEventUrl()
		{
			// The serialized URL is passed only as the default, so a "cross_promo_event_url"
			// remote value takes its place.
			return CrossPromotionManager.Instance.proxy.GetStringProperty("cross_promo_event_url", m_CrossPromotionIconEventURL);
		}


		private void OnDestroy(){
			crossPromotionManager.onAdClicked -= AdOnClicked;
		}

		private void AdOnClicked(CrossPromotionAd crossPromotionAd){

			int crossPromotionExp = -1;


			crossPromotionExp = GetCrossPromotionExp();

		
			// GetCrossPromotionExp defaults to 0, so players without the property send nothing.
			if (crossPromotionExp > 0) {//means that this player is in experiment values

				string onClickUrl = string.Format (m_OnClickMessageUrlFormat,
					                    m_CrossPromotionIconEventURL,
					                    Application.identifier,
					                    crossPromotionAd.destinationPackage,
					                    crossPromotionAd.imageFileName,
					                    crossPromotionAd.crossPromotionMode.ToString(),
					                    CrossPromotionManager.Instance.proxy.GetApplicationLanguage(),
					                    crossPromotionExp.ToString(),
					                    CrossPromotionManager.Instance.proxy.GetCountry(),
					                    GetType(crossPromotionAd.adType,crossPromotionAd.crossPromotionMode));// send click

				StartCoroutine (SendBubbleClickedRoutine (onClickUrl));
			}
		}

		public int GetCrossPromotionExp()
		{
			return CrossPromotionManager.Instance.proxy.GetIntProperty("cross_promo_exp", 0);
		}

		private IEnumerator SendBubbleClickedRoutine (string request)
		{
			// The WWW is yielded until the request completes and then disposed by the using block;
			// the response is not read.
			using (WWW www = new WWW (request)) {
				yield return www;
				
			}
		}
			
		//There are 3 options for the "type" column: banner, bubble and interstitial
		//And there are 3 options for the column "size"(originally "visual"): nothing for banner, small,big or empty for bubbles and small,medium,big or empty for interstitial
		private string GetType(AdType adType, int mode){

			string s = string.Empty;

			// Examples: Bubble with mode BubbleMode.big gives "bub", Interstitial with Medium
			// gives "im", and Banner ignores mode and gives "ba". A mode with no match leaves only
			// the prefix, and an unlisted ad type returns an empty string.
			switch (adType) {

			case AdType.Banner:
				s += "ba";
				break;
			case AdType.Bubble:
				s += "bu";
				switch ((BubbleMode)mode) {
				case BubbleMode.small:
					s += "s";
					break;
				case BubbleMode.big:
					s += "b";
					break;
				case BubbleMode.empty:
					s += "e";
					break;
				default:
					break;
				} 
				break;
			case AdType.Interstitial:
				s += "i";
				switch ((InterstitialMode)mode) {
				case InterstitialMode.Small:
					s += "s";
					break;
				case InterstitialMode.Medium:
					s += "m";
					break;
				case InterstitialMode.Big:
					s += "b";
					break;
				default:
					break;
				}
				break;
			default:
				break;
			}

			return s;
		}
	}

}
