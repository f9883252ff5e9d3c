using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace AlbeTix.CrossPromotion
{
    public class InterstitialCPView : ACPView
    {

        public enum Orientation
        {
            Vertical,
            Horizontal
        }

        [SerializeField]
        private InterstitialMode m_SizeTypeDefault;

        [SerializeField]
        private List<ModeSetting> m_InterstitialSetting;

        private CrossPromotionAd m_CrossPromotionAd;

        private Image m_Icon;
        private Button m_InstallButton;
        private Button m_CloseButton;
        private Button m_InfoButton;

        
        [SerializeField]private bool m_AutoReset = true;

        [Header("Only Editor")]
        [SerializeField]
        private Orientation m_ScreenOrientation = Orientation.Horizontal;

        [SerializeField]
        private Orientation m_InterstitialOrientation = Orientation.Horizontal;



        private void Start()
        {

			m_AutoReset = GetAutoReset ();

            if(CrossPromotionManager.Instance.HasAdAvailable(adType) == false)
            {
                if (m_AutoReset)
                {
                    CrossPromotionManager.Instance.RestartAdShowed( adType);
                }
                else
                {
                    DestroySelf();
                    return;
                }
            }
            CrossPromotionManager.Instance.GetNextAd(adType, OnCreateAd);
        }

		public bool GetAutoReset()
		{
			return CrossPromotionManager.Instance.proxy.GetIntProperty("cross_promotion_auto_reset",m_AutoReset ? 1 : 0) == 1 ? true : false;
		}

        private void OnCreateAd(CrossPromotionAd crossPromotionAd)
        {
            if (crossPromotionAd == null)
            {
                DestroySelf();
                return;
            }

            //get size
            m_SizeTypeDefault = GetSizeType();
            crossPromotionAd.crossPromotionMode = (int)m_SizeTypeDefault;


            Orientation screenOrientation = m_ScreenOrientation;

#if !UNITY_IPHONE && !UNITY_ANDROID
                screenOrientation = GetScreenOrientation();
#endif

            Transform uiGo = null;

            for (int i = 0; i < m_InterstitialSetting.Count; i++)
            {
                ModeSetting setting = m_InterstitialSetting[i];
                if(setting.sizeType == m_SizeTypeDefault 
                    && setting.orientation == screenOrientation)
                {
                    uiGo = setting.uiGo;
                    setting.uiGo.gameObject.SetActive(true);
                }
                else
                {
                    setting.uiGo.gameObject.SetActive(false);
                }
            }

            Setting(crossPromotionAd,uiGo);
        }

        public void Setting(CrossPromotionAd crossPromotionAd, Transform uiGo)
        {
            m_CrossPromotionAd = crossPromotionAd;
            m_CrossPromotionAd.isShowed = true;


            Orientation imageOrientation = m_InterstitialOrientation;

#if !UNITY_IPHONE && !UNITY_ANDROID
                imageOrientation = GetImageOrientation(crossPromotionAd.image);

#endif

            List<Transform> list = new List<Transform>();
            list.Add(uiGo.Find(Orientation.Vertical.ToString()));
            list.Add(uiGo.Find(Orientation.Horizontal.ToString()));

            for (int i = 0; i < list.Count; i++)
            {
                Transform transf = list[i];

                string imageOrientationString = imageOrientation.ToString();

                transf.gameObject.SetActive(transf.name.Equals(imageOrientationString, StringComparison.OrdinalIgnoreCase));
                if (transf.gameObject.activeSelf)
                {
                    m_Icon = transf.Find("Icon").GetComponent<Image>();
                    m_InstallButton = transf.Find("InstallButton").GetComponent<Button>();
                    m_CloseButton = transf.Find("CloseButton").GetComponent<Button>();
                    m_InfoButton = transf.Find("InfoButton").GetComponent<Button>();

                    m_Icon.sprite = crossPromotionAd.image;

                    m_CloseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(OnCloseClicked));
                    m_InfoButton.onClick.AddListener(new UnityEngine.Events.UnityAction(OnInfoClicked));
                    m_InstallButton.onClick.AddListener(new UnityEngine.Events.UnityAction(OnAdClicked));
                }
            }
        }

        private Orientation  GetImageOrientation(Sprite sprite)
        {
            int width = sprite.texture.width;
            int height = sprite.texture.height;
            return width < height ? Orientation.Vertical : Orientation.Horizontal;
        }

        public  Orientation GetScreenOrientation()
        {
            Orientation screenOrientation;
            if (Screen.orientation == ScreenOrientation.Landscape ||
                Screen.orientation == ScreenOrientation.LandscapeLeft ||
                Screen.orientation == ScreenOrientation.LandscapeRight)
            {
                screenOrientation = Orientation.Horizontal;
            }
            else
            screenOrientation = Orientation.Vertical;

            return screenOrientation;
        }

        private InterstitialMode GetSizeType()
        {
            return (InterstitialMode)CrossPromotionManager.Instance.proxy.GetIntProperty("cross_promo_interstial_mode", ((int)m_SizeTypeDefault));
        }

        public void OnAdClicked()
        {
            CrossPromotionManager.Instance.AdOnClick(m_CrossPromotionAd);
            DestroySelf();
        }

        public void OnCloseClicked()
        {
            DestroySelf();
        }

        public void OnInfoClicked()
        {
            CrossPromotionManager.Instance.ShowInfoPanel();
        }

        [Serializable]
        public class ModeSetting
        {
            [SerializeField]
            public Orientation orientation;
            [SerializeField]
            public Transform uiGo;
            [SerializeField]
            public InterstitialMode sizeType;
        }
    }
}
