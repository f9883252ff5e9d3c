/*
 * Banner view that rotates ads from CrossPromotionManager through an Image and a Button. Start
 * reads the refresh rate and the auto-reset flag from the manager's proxy and hides the image.
 * FirstAds then polls until an ad exists and calls ReplaceAd, which asks for the next ad of this
 * view's type, shows it and wires up the click. After the first ad, RefreshRate calls ReplaceAd on
 * a timer. A click reports the ad after one real second, restarts the timer and brings in a new
 * ad. When no ad is available, auto-reset restarts the ads already shown; otherwise the view
 * destroys itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace AlbeTix.CrossPromotion
{
	public class BannerCPView : ACPView
	{
		[SerializeField]
		private Image m_Image;
		[SerializeField]
		private Button m_button;
		
		/// <summary>
		/// Set once an ad is placed. ReplaceAd returns early, and the refresh loop waits, until
		/// this is true; DestroySelf clears it.
		/// </summary>
		private bool m_IsActive;
	
		private CrossPromotionAd m_CrossPromotionAd;
		[SerializeField]
		private int m_RefreshRate = -1;
		
		[SerializeField]
		private bool m_AutoReset = true;

		private Coroutine m_RefreshCoroutine;

		private void Start ()
		{
			m_RefreshRate = GetRefreshRate();
			m_AutoReset = GetAutoReset();
			
			if (m_RefreshRate != -1)
			{
				m_RefreshCoroutine = StartCoroutine (RefreshRate());
			}
		
			if (m_Image != null)
			{
				m_Image.gameObject.SetActive (false);
			}
	
			// Checked before FirstAds starts, so a view with auto-reset off and nothing to show
			// removes itself at once instead of polling.
			if (!CrossPromotionManager.Instance.HasAdAvailable ())
			{
				if(m_AutoReset)
					CrossPromotionManager.Instance.RestartAdShowed (adType);
				else
				{
					DestroySelf ();
					return;
				}
			}
			
			StartCoroutine (FirstAds());
		}
	
		public int GetRefreshRate(){
			return CrossPromotionManager.Instance.proxy.GetIntProperty("cross_promotion_refresh_rate_banner", m_RefreshRate);
		}
		public bool GetAutoReset(){
			// The property is an int: 1 means true and any other value means false. The serialized
			// flag is passed as the default, encoded as 1 or 0.
			return CrossPromotionManager.Instance.proxy.GetIntProperty("cross_promotion_auto_reset", m_AutoReset?1:0) == 1 ? true: false;
		}
		
		private IEnumerator RefreshRate ()
		{
			while(!m_IsActive)
				yield return null;
		
			while (true)
			{
				// WaitForSeconds uses scaled time, so rotation pauses while Time.timeScale is 0.
				// For example, a rate of 30 swaps the ad every 30 game seconds.
				yield return new WaitForSeconds (m_RefreshRate);
				ReplaceAd ();
			}
		}
	
		private IEnumerator FirstAds()
		{
			// Polls twice a second until the manager has an ad.
			while (!CrossPromotionManager.Instance.HasAdAvailable())
				yield return new WaitForSeconds (0.5f);
			m_IsActive = true;
			ReplaceAd ();
		}
	
		public void SetCustom (Image image, Button button)
		{
			bool imageOldActive = false;
			// Whether the old image was showing is carried over to the replacement. The new image
			// gets the current ad's sprite only if the old one was visible.
			if (m_Image != null && m_Image.gameObject.activeInHierarchy)
			{
				imageOldActive = true;
				m_Image.gameObject.SetActive (false);
			}
			
			m_Image = image;
			
			if (m_Image != null)
			{
				if (imageOldActive)
					m_Image.sprite = m_CrossPromotionAd.image;
				m_Image.gameObject.SetActive (imageOldActive);
			}
		
			bool buttonOldActive = false;
		
			if (m_button != null && m_button.gameObject.activeInHierarchy)
			{
				buttonOldActive = true;
				m_button.gameObject.SetActive (false);
				// The click listener moves with the button: it is removed from the old one here
				// and added to the new one below.
				m_button.onClick.RemoveListener (OnAdClicked);
			}
			m_button = button;
			
			if (m_button != null)
			{
				if (buttonOldActive)
					m_button.onClick.AddListener (OnAdClicked);
				m_button.gameObject.SetActive (buttonOldActive);
			}
		}

		public override void DestroySelf ()
		{
			if (m_Image != null && m_Image.gameObject.activeInHierarchy)
			{
				m_Image.gameObject.SetActive (false);
			}
			if (m_button != null)
			{
				if(m_button.gameObject.activeInHierarchy)
					m_button.gameObject.SetActive (false);
				m_button.onClick.RemoveListener (OnAdClicked);
			}
			m_IsActive = false;
			base.DestroySelf ();
		}
		
		private void ReplaceAd ()
		{
			if(!m_IsActive) return;
			if (!CrossPromotionManager.Instance.HasAdAvailable())
			{
				if(m_AutoReset)
					CrossPromotionManager.Instance.RestartAdShowed (adType);
				else
				{
					DestroySelf ();
					return;
				}
			}
			// The ad is delivered through a callback, so the view updates whenever the manager
			// supplies it.
			CrossPromotionManager.Instance.GetNextAd (adType, delegate (CrossPromotionAd crossPromotionAd)
				{
					m_CrossPromotionAd = crossPromotionAd;
		
					if (m_Image != null && !m_Image.gameObject.activeInHierarchy)
					{
						m_Image.gameObject.SetActive (true);
					}
					if (m_button != null)
					{
						if (!m_button.gameObject.activeInHierarchy)
						{
							m_button.gameObject.SetActive (true);
						}
							
						// Removing before adding keeps a single OnAdClicked registration, however
						// many times ReplaceAd runs.
						m_button.onClick.RemoveListener (OnAdClicked);
						m_button.onClick.AddListener (OnAdClicked);
					}
					if (m_Image != null)
						m_Image.sprite = crossPromotionAd.image;
					crossPromotionAd.isShowed = true;
					if (!m_IsActive)
						m_IsActive = true;
				});
		}
		
		public void OnAdClicked ()
		{
			StartCoroutine (WaitRealSeconds (1f, delegate
				{
					CrossPromotionManager.Instance.AdOnClick (m_CrossPromotionAd);
					// Restarting the coroutine sets the next automatic rotation a full interval
					// after this click, not on the old schedule.
					if (m_RefreshRate != -1)
					{
						if (m_RefreshCoroutine != null)
							StopCoroutine(m_RefreshCoroutine);
						m_RefreshCoroutine = StartCoroutine (RefreshRate ());
					}
					
					if(m_IsActive)
						ReplaceAd ();
				}));
		}
	
		private IEnumerator WaitRealSeconds (float seconds, Action callback)
		{
			float elapsedTime = 0;
			// Counts unscaled time, so the delay still runs out while the game is paused. For
			// example, 1 second at 30 fps ends after about 30 frames.
			while (elapsedTime < seconds)
			{
				elapsedTime += Time.unscaledDeltaTime;
				yield return null;
			}
			if(callback != null) callback();
		}
	}
}
