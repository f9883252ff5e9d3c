using AlbeTix.CrossPromotion;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AlbeTix.CrossPromotion
{
    using IxviRo = global::IxviRo;

    public class IxviRoCrossPromotionProxy : MonoBehaviour, ICrossPromotionProxy
    {
        [SerializeField]
        private bool m_Debug = false;

        [SerializeField]
        private CrossPromotionManager m_CrossPromotionManager;

        private bool m_IsInitialized = false;

        [SerializeField]
        // These are the default values to never leave icons blank
        private string m_CrossPromotionString = "3#https://play.google.com/store/apps/details?id=com.samplegames.puzzle#http://203.0.113.20/gamesfiles/crosspromotion/unity/battleofwizard-l.png#https://play.google.com/store/apps/details?id=com.samplegames.soccer#http://i.imgur.com/Quk64SD.png#https://play.google.com/store/apps/details?id=com.samplegames.racer&hl=en#http://i.imgur.com/QqZxKWY.png#";

        [SerializeField]
        private string m_CrossPromotionInstertitialString = "";

        private List<CrossPromotionAd> m_AdsList = new List<CrossPromotionAd>();

        private IEnumerator Start()
        {
            while (IxviRo.GetInstance() == null)
            {
                yield return null;
            }

            IxviRo.GetInstance().onFetchCompleted += OnRemoteConfigFetchCompleted;

            InitCrossPromotion();
        }

        private void OnDestroy()
        {
            if (IxviRo.GetInstance() != null)
                IxviRo.GetInstance().onFetchCompleted -= OnRemoteConfigFetchCompleted;
        }
        
        private void OnRemoteConfigFetchCompleted()
        {
            m_IsInitialized = false;
            m_AdsList.Clear();
            InitCrossPromotion();
        }

        // This function will most likely be called after OnFetchCompleted. This ads in more icons and images
        private void InitCrossPromotion()
        {
            if (m_IsInitialized) return;
            m_IsInitialized = true;

            // this is for AutoPromo
            ////////////////// From Main Promotion Server ////////////////////////////////////
            string crossPromotionString = m_CrossPromotionString;

#if UNITY_ANDROID
            AndroidJavaClass jc = new AndroidJavaClass("com.bridadex.IxviRo");
            crossPromotionString = jc.CallStatic<string>("GetCrossPromotionAds");
#endif

            List<CrossPromotionAd> crossPromotionAdList = new List<CrossPromotionAd>();
			if (m_CrossPromotionManager.adType != AdType.Interstitial) {
				if (crossPromotionString != string.Empty) {
					if (m_Debug) {
						Debug.Log ("-- CrossPromotionInitializer -- Setting crosspromotion ads with line: " + crossPromotionString);
					}
					try {
						string[] values = crossPromotionString.Split ('#');
						int pos = 0;
						int numberOfAds = int.Parse (values [pos++]);
						for (int i = 0; i < numberOfAds; i++) {
							string destinationPackage = values [pos++];
							string imageUrl = values [pos++]; 

							crossPromotionAdList.Add (new CrossPromotionAd (destinationPackage, imageUrl, m_CrossPromotionManager.adType, 0));

							if (m_Debug) {
								Debug.Log ("-- CrossPromotionInitializer -- Ad correclty added to crossPromotion ads list");
							}
						}
					} catch (Exception e) {
						crossPromotionAdList.Clear ();
						if (m_Debug) {
							Debug.Log ("-- CrossPromotionInitializer -- Error parsing crosspromotion ads: " + e.ToString ());
						}
					}
				} 
				m_AdsList.AddRange (crossPromotionAdList);
			}


            /////////////// From Remote config interstitial Ads //////////// 
            crossPromotionAdList.Clear();
            string crossPromotionInstertitialString = m_CrossPromotionInstertitialString;
            crossPromotionInstertitialString = GetStringProperty("crosspromotion_insterstitial_list", string.Empty);
            if (crossPromotionInstertitialString != string.Empty)
            {
                if (m_Debug)
                {
                    Debug.Log("-- CrossPromotionInitializer -- Setting crosspromotion Insterstitial ads with line: " + crossPromotionInstertitialString);
                }

                try
                {
					InstertitialJson instertitialJson = JsonConvert.DeserializeObject<InstertitialJson>(crossPromotionInstertitialString);


					for (int i = 0; i < instertitialJson.insterstialList.Count; i++) {
						var instertitial = instertitialJson.insterstialList [i];

						crossPromotionAdList.Add (new CrossPromotionAd (instertitial.url, instertitial.imageUrl, AdType.Interstitial, 0));
					}

					if (m_Debug) {
						Debug.Log ("-- CrossPromotionInitializer -- Ad correclty added to crossPromotion Insterstitial ads list");
					}

                } catch (Exception e)
                {
                    crossPromotionAdList.Clear();
                    if (m_Debug)
                    {
						Debug.Log ("-- CrossPromotionInitializer -- Error parsing crosspromotion Insterstitial ads: " + e.ToString ());
                    }
                }
            }

            m_AdsList.AddRange(crossPromotionAdList);


            m_CrossPromotionManager.Initialize(m_AdsList, this);
        }

        public List<CrossPromotionAd> GetCrossPromotionAds()
        {

            return m_AdsList;
        }

        public int GetIntProperty(string property, int valueDefault)
        {
            return IxviRo.GetInstance().GetIntProperty(property, valueDefault);
        }

        public string GetStringProperty(string property, string valueDefault)
        {
            return IxviRo.GetInstance().GetStringProperty(property, valueDefault);
        }

        public string GetApplicationLanguage()
        {
            return IxviRo.GetInstance().GetApplicationLanguage();
        }

        public string GetCountry()
        {
            return IxviRo.GetInstance().GetCountry("default");
        }

        public bool IsShowAdsLastInterstitial()
        {
            return IxviRo.GetInstance().LastInterstitialWasShowedSuccesfully();
        }

        public void ShowBanner()
        {
            IxviRo.GetInstance().EnterGame();
        }

        public void HideBanner()
        {
            IxviRo.GetInstance().ExitGame();
        }

        [Serializable]
        private class InstertitialJson
        {
            [JsonProperty("insterstitials")]
            public List<InsterstitialAds> insterstialList;

            [Serializable]
            public class InsterstitialAds
            {
                [JsonProperty]
                public string url;
                [JsonProperty]
                public string imageUrl;
            }
        }
    }
}
