using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace AlbeTix.CrossPromotion
{

    [Serializable]
    public class CrossPromotionAd
    {
        public delegate void OnImageDownloaded(CrossPromotionAd crossPromotionAd);
        private Sprite m_Image;
        private string m_Url = string.Empty;
        private string m_ImageUrl = string.Empty;
        private bool m_IsAvailable = false;
        private int m_CrossPromotionMode = 0;
        private AdType m_AdType;
        private string m_ImageFileName;
        private string m_DestinationPackage;
        private bool m_IsShowed = false;

        public CrossPromotionAd()
        {
        }

        public CrossPromotionAd(string url, string imageUrl, AdType adType, int crossPromotionMode = 0)
        {
            this.m_Url = url;
            this.m_ImageUrl = imageUrl;
            this.m_CrossPromotionMode = crossPromotionMode;
            this.m_AdType = adType;

            this.m_DestinationPackage = Regex.Match(this.url, @"(?<=\?id=)(\S+)").Value;
            this.m_ImageFileName = Regex.Match(imageUrl, @"(?<=\/)([A-Za-z0-9\-._~:?#\[\]@!$%&'()*+,;=]*).(jpg|jpeg|gif|png)").Value;
        }

        public Sprite image
        {
            get
            {
                return m_Image;
            }
        }

        public string url
        {
            get
            {
                return m_Url;
            }
        }

        public string imageUrl
        {
            get
            {
                return m_ImageUrl;
            }
        }

        public bool isAvailable
        {
            get
            {
                return m_IsAvailable;
            }
        }

        public int crossPromotionMode
        {
            get
            {
                return m_CrossPromotionMode;
            }
            set
            {
                m_CrossPromotionMode = value;
            }
        }

        public AdType adType
        {
            get
            {
                return m_AdType;
            }
        }

        public string imageFileName
        {
            get
            {
                return m_ImageFileName;
            }
        }

        public string destinationPackage
        {
            get
            {
                return m_DestinationPackage;
            }
        }

        public bool isShowed
        {
            get
            {
                return m_IsShowed;
            }
            set
            {
                m_IsShowed = value;
            }
        }

        public IEnumerator DownloadImage(OnImageDownloaded callback)
        {
            WWW www = new WWW(m_ImageUrl);
            yield return www;
            if (www.error == null)
            {
                try
                {
                    Texture2D texture = www.texture;
                    m_Image = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.one * 0.5F);
                    m_IsAvailable = true;
                }
                catch (Exception e)
                {
                    #region Loguea
#if UNITY_EDITOR
                    Debug.Log(e);
#endif
                    #endregion
                }
            }
            www.Dispose();
            if (callback != null)
            {
                callback(this);
            }
        }
    }

    public class CrossPromotionManager : MonoBehaviour
    {
        public delegate void OnGetNextAd(CrossPromotionAd crossPromotionAd);

        private static CrossPromotionManager _Instance;

        public delegate void OnAdClicked(CrossPromotionAd crossPromotionAd);

        public OnAdClicked onAdClicked;

        [SerializeField]
        private bool m_DontDestroyOnLoad = false;

        [SerializeField]
        private List<ACPView> m_aCPViews;

        [SerializeField]
        private GameObject m_InfoPanel;

        private List<CrossPromotionAd> m_AdsList = new List<CrossPromotionAd>();
        private List<CrossPromotionAd> m_AdsDownloading = new List<CrossPromotionAd>();
        private bool m_IsInitialized = false;
        private OnGetNextAd m_OnGetNextAdCallback;
        private AdType m_AdTypeNextAd;

        public OnGetNextAd onGetNextAd;

        private int m_NumberInterstitialToShow = 1;

        private ICrossPromotionProxy m_Proxy;

        [SerializeField]
        private AdType m_AdTypeDefault;

        private ACPView m_CurrentAcpView;

        private GameObject m_InfoPanelInstance;
        private int m_interstitialShown = 0;
        private int m_LastAdTryDownload = 0;

        public static CrossPromotionManager Instance
        {
            get
            {
                return _Instance;
            }
        }

        public bool isInitialized
        {
            get
            {
                return m_IsInitialized;
            }
        }

        public int adsDownloaded
        {
            get
            {
                return m_AdsList.Where(x => x.isAvailable).Count();
            }
        }

        public ICrossPromotionProxy proxy
        {
            get
            {
                return m_Proxy;
            }
        }

        public AdType adType
        {
            get
            {
                return m_AdTypeDefault;
            }
        }

        private void Awake()
        {
            if (_Instance == null)
            {
                _Instance = this;
                if (m_DontDestroyOnLoad)
                {
                    DontDestroyOnLoad(this.gameObject);
                }
            }
            else
                Destroy(this.gameObject);
        }

        void OnDestroy()
        {
            if (_Instance == this)
                _Instance = null;
        }

        public void Initialize(List<CrossPromotionAd> adsList, ICrossPromotionProxy proxy)
        {
            m_Proxy = proxy;
            m_AdsList.AddRange(adsList.Where(x => !m_AdsList.Any(y => y.url == x.url && y.imageUrl == x.imageUrl && y.adType == x.adType)).ToList());
            TryDownloadAdNotAvailable();
            m_IsInitialized = true;

            m_NumberInterstitialToShow = proxy.GetIntProperty("crosspromotion_number_insterstitial_to_show", m_NumberInterstitialToShow);
        }

        private void TryDownloadAdNotAvailable()
        {
            if (m_LastAdTryDownload < m_AdsList.Count)
            {
                for (int i = m_LastAdTryDownload; i < m_AdsList.Count; i++)
                {
                    CrossPromotionAd crossPromotionAd = m_AdsList[i];
                    if (crossPromotionAd != null && !crossPromotionAd.isAvailable)
                    {
                        m_AdsDownloading.Add(crossPromotionAd);
                        StartCoroutine(crossPromotionAd.DownloadImage(DownloadNextAd));
                        m_LastAdTryDownload = i + 1;
                    }
                }
            }
        }

        private void DownloadNextAd(CrossPromotionAd crossPromotionAd)
        {
            m_AdsDownloading.Remove(crossPromotionAd);
            TryDownloadAdNotAvailable();
            if (m_OnGetNextAdCallback != null && m_AdTypeNextAd == crossPromotionAd.adType)
            {
                m_OnGetNextAdCallback(crossPromotionAd);
                m_OnGetNextAdCallback = null;
            }
            if (onGetNextAd != null)
            {
                onGetNextAd(crossPromotionAd);
            }
        }

        public void GetNextAd(AdType adType, OnGetNextAd onGetNextAd)
        {
            CrossPromotionAd crossPromotionAdToShow = GetAdAvailableToShow(adType, adType == AdType.Interstitial);
            if (crossPromotionAdToShow != null)
            {
                onGetNextAd(crossPromotionAdToShow);
                if (crossPromotionAdToShow.adType == AdType.Interstitial)
                {
                    m_interstitialShown++;
                }
            }
            else if (HasAdNotDownloaded(adType))
            {
                m_OnGetNextAdCallback = onGetNextAd;
                m_AdTypeNextAd = adType;
            }
            else if (onGetNextAd != null)
            {
                onGetNextAd(null);
            }
        }

        public void RestartAdShowed(AdType adType)
        {
            List<CrossPromotionAd> adsList  = this.GetAdsList(adType);
            for (int i = adsList.Count - 1; i >= 0; i--)
            {
                adsList[i].isShowed = false;
            }
        }

        private CrossPromotionAd GetAdAvailableToShow(AdType adType, bool random)
        {
            if (random)
            {
                List<CrossPromotionAd> adList = GetAdsListAvailable(adType);
                return adList.ElementAtOrDefault(UnityEngine.Random.Range(0, adList.Count));
            }
            else
            {
                return GetAdsList(adType).Where(x => !x.isShowed && x.isAvailable).FirstOrDefault();
            }
        }

        public bool HasAdNotDownloaded(AdType adType)
        {
            return m_AdsDownloading.Where(x => x.adType == adType).Count() > 0;
        }

        public bool HasAnyAdAvailable(AdType adType)
        {
            return GetAdsList(adType).Where(x => x.isAvailable).Count() > 0;
        }

        public bool HasAdAvailable(AdType adType)
        {
            return GetAdsList(adType).Where(x => !x.isShowed && x.isAvailable).Count() > 0;
        }

        public bool HasAdAvailable()
        {
            return HasAdAvailable(this.m_AdTypeDefault);
        }

        public List<CrossPromotionAd> GetAdsList(AdType adType)
        {
            return m_AdsList.Where(x => x.adType == adType).ToList();
        }

        public List<CrossPromotionAd> GetAdsListAvailable(AdType adType)
        {
            return GetAdsList(adType).Where(x => x.isAvailable).ToList();
        }

        public AdType GetAdTypeToShow()
        {
            AdType adType = m_AdTypeDefault;
            if (m_interstitialShown < m_NumberInterstitialToShow && HasAdAvailable(AdType.Interstitial) && !this.proxy.IsShowAdsLastInterstitial())
            {
                adType = AdType.Interstitial;
            }
            return adType;
        }

        public ACPView InstantiateAd()
        {
            ACPView acpView = null;
            if (m_CurrentAcpView == null)
            {
                acpView = InstantiateAd(GetAdTypeToShow());
                if(acpView != null && acpView.adType == AdType.Interstitial)
                {
                    proxy.HideBanner();
                    System.Action closeAd = null;
                    closeAd = () => {
                        acpView.adClosed -= closeAd;
                        m_CurrentAcpView = null;
                        proxy.ShowBanner();
                        this.InstantiateAd();
                    };
                    acpView.adClosed += closeAd;
                }
            }

            return acpView;
        }

        public ACPView InstantiateAd(AdType adType)
        {
            ACPView acpView = null;
            ACPView acpViewPrefab = m_aCPViews.Find(x => x.adType == adType);
            if (acpViewPrefab != null)
            {
                acpView = Instantiate(acpViewPrefab);
                m_CurrentAcpView = acpView;
            }

            return acpView;
        }

        public void DestroyAd()
        {
            if (m_CurrentAcpView != null)
            {
                try
                {
                    m_CurrentAcpView.DestroySelf();
                }
                finally
                {
                    m_CurrentAcpView = null;
                }
            }
        }

        public void AdOnClick(CrossPromotionAd crossPromotionAd)
        {
            Application.OpenURL(crossPromotionAd.url);
            if (onAdClicked != null)
                onAdClicked(crossPromotionAd);
        }

        public bool ExistAdsShown()
        {
            if(m_CurrentAcpView != null)
            {
                if (m_CurrentAcpView.adType == AdType.Banner)
                    return false;
                if (m_InfoPanelInstance != null)
                    return true;
                if (m_CurrentAcpView.adType == AdType.Bubble && ((BubbleCPView)m_CurrentAcpView).activeBubbles.Count == 0)
                    return false;

                return true;
            }
            return false;
        }

        public void CloseAdShown()
        {
            if (m_CurrentAcpView != null)
            {
                if (m_CurrentAcpView.adType == AdType.Banner)
                    return;

                if (m_InfoPanelInstance != null)
                    Destroy(m_InfoPanelInstance);
                else if (m_CurrentAcpView.adType == AdType.Interstitial)
                {
                    InterstitialCPView interstitialCPView = (InterstitialCPView)m_CurrentAcpView;
                    interstitialCPView.OnCloseClicked();
                }
                else if (m_CurrentAcpView.adType == AdType.Bubble)
                {
                    BubbleCPView bubbleCPView = (BubbleCPView)m_CurrentAcpView;
                    bubbleCPView.OnBackgroundTouch();
                }
            }
        }

        public void ShowInfoPanel()
        {
            if (m_InfoPanelInstance == null)
            {
                m_InfoPanelInstance = Instantiate(m_InfoPanel);
            }
        }
    }
}
