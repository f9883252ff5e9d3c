/*
 * Shows cross-promotion ads as touchable bubbles. Once the manager is initialized, the view asks
 * for one ad at a time, spawns a bubble outside a chosen screen dock and slides it into that dock.
 * It asks for the next ad one unscaled second after the docked bubble is touched or closed. The
 * first touch of each frame goes by hand to OnPointerDown, OnDrag and OnPointerUp, which hit-test
 * with Physics2D and forward to the touched BubbleController. bubblesInstances holds spawned
 * bubbles still tracked, while activeBubbles holds those the player has touched. The dimmed
 * background fades in while activeBubbles is non-empty, and m_IsDocking blocks new spawns during a
 * dock slide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace AlbeTix.CrossPromotion
{
    public class BubbleCPView : ACPView
    {
        /// <summary>
        /// Screen anchor for the dock. GetDockPosition maps each value to a corner or edge midpoint
        /// of m_CameraBounds, and GetDockPositionInstantiate maps it to the outward direction a new
        /// bubble is spawned along.
        /// </summary>
        private enum DockPosition { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleRight, BottomLeft, BottomCenter, BottomRight }

        /// <summary>
        /// The serialized value is only a fallback: Start overwrites it with the remote
        /// "cross_promotion_auto_reset" property, and when the result is true the ad sequence for
        /// adType is restarted.
        /// </summary>
        [TooltipAttribute("Restart list to initialize")]
        [SerializeField]
        private bool m_AutoReset = true;

        [SerializeField]
        private Transform m_BubbleContent;

        /// <summary>
        /// Scale a bubble is spawned with; m_BubbleFinalScale is handed to each bubble as the
        /// target of its zoom when it leaves the dock.
        /// </summary>
        [SerializeField]
        private float m_BubbleInitialScale;
        [SerializeField]
        private float m_BubbleFinalScale;

        /// <summary>
        /// Fallback for the remote "cross_promo_mode" property. Start replaces it with that
        /// property's value, which is then stamped on every ad and passed to each bubble's Init.
        /// </summary>
        [SerializeField]
        private BubbleMode m_bubbleModeDefault;

        [SerializeField]
        private DockPosition m_DockPosition;
        /// <summary>
        /// Added to the dock anchor to give the resting point. Its absolute components, pushed
        /// outward along the anchor's direction and multiplied by 3.5, give the spawn point.
        /// </summary>
        [SerializeField]
        Vector3 m_DockOffset;

        [SerializeField]
        private GameObject m_Bubble;

        [SerializeField]
        private BackgroundController m_Background;

        [SerializeField]
        private float m_BackgroundAlpha = 0.6f;

        /// <summary>
        /// Minimum per-frame touch delta, in screen pixels as reported by Touch.deltaPosition,
        /// before movement counts as a drag and suppresses the tap.
        /// </summary>
        [SerializeField]
        private float m_MoveThreshold = 0.1f;

        [SerializeField]
        private GameObject m_QuantityPopup;
        [SerializeField]
        private bool m_ShowQuantityPopup;
        [SerializeField]
        private Text m_QuantityPopupText;

        /// <summary>
        /// Bubbles the player has pressed, with no duplicates. A non-empty list keeps the
        /// background faded in.
        /// </summary>
        public List<BubbleController> activeBubbles { get; set; }

        /// <summary>
        /// Every spawned bubble not yet removed by a close, background touch or click.
        /// </summary>
        public List<BubbleController> bubblesInstances { get; set; }

        /// <summary>
        /// True while DockBubble is sliding a bubble in; OnCreateAd drops any ad that arrives
        /// during that time.
        /// </summary>
        private bool m_IsDocking;

        private Bounds m_CameraBounds;

        /// <summary>
        /// Count of docked bubbles touched or closed, subtracted from the available ad count shown
        /// in the quantity popup.
        /// </summary>
        private int m_NumberBubbleUndocked = 0;
        private Vector2 m_LastMousePosition;

        private bool m_IsDrag;

        /// <summary>
        /// Bubble under the current press, set in OnPointerDown and cleared in OnPointerUp or by a
        /// background touch.
        /// </summary>
        private BubbleController m_LastBubble;

        void Start()
        {
            // The auto-reset flag must be resolved before CheckResetAdSequence, which depends on
            // it. When it is on, the availability check below is skipped, so the view is not
            // destroyed here.
            m_AutoReset = GetAutoReset();
            CheckResetAdSequence();

            //Support cross promotion disabled
            if (!m_AutoReset && !CrossPromotionManager.Instance.HasAdAvailable())
            {
                DestroySelf();
                return;
            }

            // Both lists are created only on the path where the view survives; before this point
            // they are null.
            activeBubbles = new List<BubbleController>();
            bubblesInstances = new List<BubbleController>();

            m_bubbleModeDefault = GetBubbleMode();

            // The bounds must exist before the first ad can arrive, because every dock and spawn
            // position is derived from m_CameraBounds.
            CreateCameraBounds();
            StartCoroutine(GetFirstAd());
            UnscaledPhysicsController.Instance.Init();

            // The popup stays hidden unless UpdateQuantityPopup finds a positive remaining count.
            m_QuantityPopup.SetActive(false);

            if(m_ShowQuantityPopup)
            {
                // The popup sits at the bubble resting point. Subscribing to onGetNextAd refreshes
                // its count each time the manager hands out an ad.
                AdjustDocks();

                CrossPromotionManager.Instance.onGetNextAd += OnGetNextAd;

                  UpdateQuantityPopup();
            }
        }

        public bool GetAutoReset()
        {
            // Reads a remote int where only 1 means true; the default passed in is the serialized
            // flag as 1 or 0. For example, a property value of 2 yields false.
            return CrossPromotionManager.Instance.proxy.GetIntProperty("cross_promotion_auto_reset", m_AutoReset ? 1 : 0) == 1 ? true : false;
        }

        private void OnDestroy()
        {
            // Unsubscribes under the same flag that guarded the subscription, and skips the call
            // when no manager instance is present.
            if (m_ShowQuantityPopup && CrossPromotionManager.Instance != null)
            {
                 CrossPromotionManager.Instance.onGetNextAd -= OnGetNextAd;
            }
        }

        private BubbleMode GetBubbleMode()
        {
            // Casts the remote int straight to BubbleMode. A number matching no member reaches
            // Init's default branch, which leaves the bubble unchanged.
            return (BubbleMode)CrossPromotionManager.Instance.proxy.GetIntProperty("cross_promo_mode", (int)m_bubbleModeDefault);
        }

        IEnumerator GetFirstAd()
        {
            // Polls once per frame until the manager reports it is initialized, then requests the
            // first ad.
            while (!CrossPromotionManager.Instance.isInitialized)
            {
                yield return null;
            }

            GetNextAd();
        }

        void GetNextAd()
        {
            // The ad arrives through OnCreateAd, which ignores a null result, so an empty ad list
            // simply spawns nothing.
            CrossPromotionManager.Instance.GetNextAd(adType, OnCreateAd);
        }

        void CheckResetAdSequence()
        {
            if (m_AutoReset)
            {
                CrossPromotionManager.Instance.RestartAdShowed(adType);
            }
        }

        void CreateCameraBounds()
        {
            Vector3 positionInNear = transform.position;
            positionInNear.z = transform.position.z;
            // The box is centred on the view's position, with width 2·orthographicSize·aspect and
            // height 2·orthographicSize; its z size is 0. For example, size 5 and aspect 16/9 give
            // about 17.78 by 10 units, which is the visible area when the view sits at the
            // camera's XY.
            m_CameraBounds = new Bounds(positionInNear, new Vector3(camera.orthographicSize * camera.aspect * 2f, camera.orthographicSize * 2f));

            // The same bounds are handed to UnscaledPhysicsController, so the physics side and the
            // dock math share one rectangle.
            UnscaledPhysicsController.Instance.cameraBounds = m_CameraBounds;
        }

        void OnCreateAd(CrossPromotionAd crossPromotionAd)
        {
            if (crossPromotionAd == null)
            {
                return;
            }

            // "this == false" uses Unity's destroyed-object check, so an ad arriving after the
            // view is gone spawns nothing. Ads arriving mid-slide are also dropped.
            if (m_IsDocking || this == false)
                return;

            // If the player still holds the previously docked bubble when the next ad arrives,
            // that bubble is undocked here. This turns its collisions back on and leaves the dock
            // to the new bubble.
            if (m_LastBubble != null && m_LastBubble.docked)
            {
                m_LastBubble.docked = false;
            }

            // The bubble is parented with worldPositionStays, then moved to the off-screen spawn
            // point, reset in rotation and given the initial scale.
            Transform bubbleTransform = Instantiate(m_Bubble, m_BubbleContent, true).transform;
            bubbleTransform.gameObject.SetActive(true);
            bubbleTransform.position = GetDockPositionInstantiate();
            bubbleTransform.rotation = Quaternion.identity;
            bubbleTransform.localScale = Vector3.one * m_BubbleInitialScale;
            BubbleController bubbleController = bubbleTransform.GetComponent<BubbleController>();
            crossPromotionAd.crossPromotionMode = (int)m_bubbleModeDefault;
            bubbleController.Init(crossPromotionAd, m_bubbleModeDefault);
            // Marking it docked through the setter disables its collisions and keeps its own
            // Update from moving it during the slide.
            bubbleController.docked = true;
            bubbleController.m_FinalScale = m_BubbleFinalScale;

            // Slides the bubble from the spawn point to the resting point over one unscaled
            // second.
            StartCoroutine(DockBubble(bubbleController, GetDockPositionFinal(), 1));

            // The bubble joins only bubblesInstances here; it enters activeBubbles when first
            // pressed.
            bubblesInstances.Add(bubbleController);
        }

        Vector3 GetDockPosition()
        {
            Vector3 dockPosition;

            // Each case pairs the bounds' min, center or max on X with min, center or max on Y,
            // keeping the view's own z. The default case matches TopRight.
            switch (m_DockPosition)
            {
                case DockPosition.TopLeft:
                    dockPosition = new Vector3(m_CameraBounds.min.x, m_CameraBounds.max.y, transform.position.z);
                    break;
                case DockPosition.TopCenter:
                    dockPosition = new Vector3(m_CameraBounds.center.x, m_CameraBounds.max.y, transform.position.z);
                    break;
                case DockPosition.TopRight:
                    dockPosition = new Vector3(m_CameraBounds.max.x, m_CameraBounds.max.y, transform.position.z);
                    break;
                case DockPosition.MiddleLeft:
                    dockPosition = new Vector3(m_CameraBounds.min.x, m_CameraBounds.center.y, transform.position.z);
                    break;
                case DockPosition.MiddleRight:
                    dockPosition = new Vector3(m_CameraBounds.max.x, m_CameraBounds.center.y, transform.position.z);
                    break;
                case DockPosition.BottomLeft:
                    dockPosition = new Vector3(m_CameraBounds.min.x, m_CameraBounds.min.y, transform.position.z);
                    break;
                case DockPosition.BottomCenter:
                    dockPosition = new Vector3(m_CameraBounds.center.x, m_CameraBounds.min.y, transform.position.z);
                    break;
                case DockPosition.BottomRight:
                    dockPosition = new Vector3(m_CameraBounds.max.x, m_CameraBounds.min.y, transform.position.z);
                    break;
                default:
                    dockPosition = new Vector3(m_CameraBounds.max.x, m_CameraBounds.max.y, transform.position.z);
                    break;
            }

            return dockPosition;
        }

        Vector3 GetDockPositionInstantiate()
        {
            Vector3 direction;

            // The direction points away from the screen at the chosen anchor. Diagonals are not
            // normalized, so both axes move by their full offset.
            switch (m_DockPosition)
            {
                case DockPosition.TopLeft:
                    direction = Vector3.up + Vector3.left;
                    break;
                case DockPosition.TopCenter:
                    direction = Vector3.up;
                    break;
                case DockPosition.TopRight:
                    direction = Vector3.up + Vector3.right;
                    break;
                case DockPosition.MiddleLeft:
                    direction = Vector3.left;
                    break;
                case DockPosition.MiddleRight:
                    direction = Vector3.right;
                    break;
                case DockPosition.BottomLeft:
                    direction = Vector3.down + Vector3.left;
                    break;
                case DockPosition.BottomCenter:
                    direction = Vector3.down;
                    break;
                case DockPosition.BottomRight:
                    direction = Vector3.down + Vector3.right;
                    break;
                default:
                    direction = Vector3.up + Vector3.right;
                    break;
            }

            // Example: TopRight with offset (-1,-1,0) gives a resting point at anchor+(-1,-1,0)
            // and a spawn point at that plus (1,1,0)·3.5, which is anchor+(2.5,2.5,0), outside the
            // bounds.
            return GetDockPositionFinal() + new Vector3(direction.x * Mathf.Abs(m_DockOffset.x), direction.y * Mathf.Abs(m_DockOffset.y), direction.z * Mathf.Abs(m_DockOffset.z)) * 3.5f;
        }

        Vector3 GetDockPositionFinal()
        {
            return GetDockPosition() + m_DockOffset;
        }

        /// <summary>
        /// Moves linearly from the current position to finalPosition over time unscaled seconds.
        /// Percent is clamped, so the last frame lands exactly on the end. The loop stops early if
        /// the bubble is destroyed, and m_IsDocking is cleared either way.
        /// </summary>
        IEnumerator DockBubble(BubbleController bubbleController, Vector3 finalPosition, float time)
        {
            float elapsedTime = 0f;
            float percent = 0f;

            m_IsDocking = true;

            Transform bubbleTransform = bubbleController.transform;

            Vector3 startPosition = bubbleTransform.position;
            Vector3 endPosition = finalPosition;

            while (percent < 1 && bubbleController)
            {
                elapsedTime += Time.unscaledDeltaTime;
                percent = Mathf.Clamp01(elapsedTime / time);
                bubbleTransform.position = Vector3.Lerp(startPosition, endPosition, percent);

                yield return null;
            }

            m_IsDocking = false;
        }

        void UpdateBackground()
        {
            // Fades only on a change of state, tested through isActive, so repeated calls do not
            // restart a fade.
            if (activeBubbles.Count > 0)
            {
                if (!m_Background.isActive)
                    m_Background.FadeIn(1, m_BackgroundAlpha);
            }
            else
            {
                if (m_Background.isActive)
                    m_Background.FadeOut(1);
            }
        }

        public void OnBackgroundTouch()
        {
            // Fades out every pressed bubble and drops it from both lists. Bubbles never pressed,
            // such as the one still in the dock, stay. activeBubbles is only cleared after the
            // loop, because removing inside the foreach would break the enumeration.
            foreach (BubbleController bubbleController in activeBubbles)
            {
                bubbleController.FadeDestroy(1);
                bubblesInstances.Remove(bubbleController);
            }

            activeBubbles.Clear();
            UpdateBackground();
        }

        public void OnBackgroundRelease()
        {
            // Fades the background out at the end of the current frame, whatever activeBubbles
            // holds.
            StartCoroutine(DisableBackgroundCollider());
        }

        IEnumerator DisableBackgroundCollider()
        {
            yield return new WaitForEndOfFrame();
            m_Background.FadeOut(1);
        }

        protected override void Update()
        {
            // Only the first touch is handled. A touch has one phase per frame, so at most one
            // handler runs per frame, and mouse input is not read here.
            if (Input.touches.Length > 0)
            {
                Touch t = Input.touches[0];

                if (t.phase == TouchPhase.Began)
                {
                    OnPointerDown(t.position);
                }

                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                {
                    OnPointerUp(t.position);
                }

                if (t.phase == TouchPhase.Stationary || t.phase == TouchPhase.Moved)
                {
                    OnDrag(t.position, t.deltaPosition);
                }
            }
        }

        public void OnPointerDown(Vector3 position)
        {
            // Converts the screen point to world space and takes a single 2D collider under it.
            // The collider is dispatched by component first, then by object name.
            Vector3 worldPosition = camera.ScreenToWorldPoint(position);

            Vector2 point2D = new Vector2(worldPosition.x, worldPosition.y);

            Collider2D collider = Physics2D.OverlapPoint(point2D);

            if(collider != null)
            {
                BubbleController bubbleController = collider.GetComponent<BubbleController>();

                if(bubbleController != null)
                {
                    m_LastBubble = bubbleController;
                    m_LastBubble.OnPointerDown();

                    // Pressing the docked bubble consumes its ad: the ad is marked shown, and the
                    // next one is requested one unscaled second later.
                    if (m_LastBubble.docked)
                    {
                        m_LastBubble.crossPromotionAd.isShowed = true;
                        StartCoroutine(WaitRealSeconds(1, () => GetNextAd()));

                        if(m_ShowQuantityPopup)
                        {
                            m_NumberBubbleUndocked++;
                            UpdateQuantityPopup();
                        }
                    }

                    if (!activeBubbles.Contains(m_LastBubble))
                    {
                        activeBubbles.Add(m_LastBubble);
                    }

                    UpdateBackground();
                }
                else if (collider.name == "CloseButton")
                {
                    // The close button is a child collider, so its bubble is found among its
                    // parents.
                    bubbleController = collider.GetComponentInParent<BubbleController>();

                    if (activeBubbles.Contains(bubbleController))
                    {
                        activeBubbles.Remove(bubbleController);
                    }

                    // Removes the bubble from both lists before the fade. The docked check below
                    // still sees the flag, because FadeDestroy does not change it.
                    bubblesInstances.Remove(bubbleController);
                    bubbleController.FadeDestroy(1f);

                    UpdateBackground();

                    // Closing the bubble while it is still docked also consumes its ad and
                    // schedules the next one.
                    if(bubbleController.docked)
                    {
                        bubbleController.crossPromotionAd.isShowed = true;
                        StartCoroutine(WaitRealSeconds(1, () => GetNextAd()));

                        if (m_ShowQuantityPopup)
                        {
                            m_NumberBubbleUndocked++;
                            UpdateQuantityPopup();
                        }
                    }
                }
                else if (collider.name == "InfoButton")
                {
                    CrossPromotionManager.Instance.ShowInfoPanel();
                }
                else if(collider.name == "background")
                {
                    OnBackgroundTouch();
                    // Cleared so the matching release does not treat any bubble as tapped.
                    m_LastBubble = null;
                }
            }

            // Every press starts as a tap until OnDrag sees enough movement.
            m_IsDrag = false;
        }

        public void OnPointerUp(Vector3 position)
        {
            if (m_LastBubble != null)
            {
                m_LastBubble.OnPointerUp();

                // A release counts as a tap only if no drag was registered since the press.
                if(!m_IsDrag)
                {
                    OnClick(m_LastBubble);
                }

                m_LastBubble = null;
            }

            m_IsDrag = false;
        }

        public void OnDrag(Vector3 position, Vector3 deltaPosition)
        {
            // Drags with no pressed bubble are ignored. Stationary touches report a zero delta, so
            // they pass only when m_MoveThreshold is 0 or below.
            if (m_LastBubble == null)
                return;

            if (deltaPosition.magnitude >= m_MoveThreshold)
            {
                if (m_IsDrag == false)
                {
                    // Once set, the drag flag stays on until the next press or release, so the
                    // release will not click.
                    m_IsDrag = true;
                }

                // A depth of 1 is passed to ScreenToWorldPoint; BubbleController.OnDrag replaces
                // the z with its own anyway.
                Vector3 mousePosition = new Vector3(position.x, position.y, 1f);
                Vector3 worldPosition = camera.ScreenToWorldPoint(mousePosition);

                m_LastBubble.OnDrag(worldPosition);
            }
        }

        void OnClick(BubbleController bubbleController)
        {
            // Only an undocked bubble reacts to a tap; a docked one does nothing here. It plays
            // its pop state, and one unscaled second later the click is reported to the manager
            // and the bubble is removed from both lists and destroyed. If no pressed bubbles
            // remain, the background fades out.
            if (!bubbleController.docked)
            {
                bubbleController.OnClick();
                StartCoroutine(WaitRealSeconds(1, () =>
                {
                    CrossPromotionManager.Instance.AdOnClick(bubbleController.crossPromotionAd);
                    activeBubbles.Remove(bubbleController);
                    bubblesInstances.Remove(bubbleController);
                    bubbleController.DestroySelf();

                    if (activeBubbles.Count <= 0)
                    {
                        OnBackgroundRelease();
                    }
                }));
            }
        }

        /// <summary>
        /// Counts unscaled time, so it still finishes when Time.timeScale is 0. The callback runs
        /// on the first frame where the elapsed time reaches the given seconds.
        /// </summary>
        IEnumerator WaitRealSeconds(float seconds, System.Action callback)
        {
            float elapsedTime = 0f;

            while (elapsedTime < seconds)
            {
                elapsedTime += Time.unscaledDeltaTime;

                yield return null;
            }

            if (callback != null)
                callback();
        }

        void UpdateQuantityPopup()
        {
            if (m_QuantityPopupText != null)
            {
                 // Shows available ads minus consumed ones; for example, 5 available and 2
                 // consumed show "3". The popup is visible only when this is above 0, and nothing
                 // is updated unless a text is assigned.
                 m_QuantityPopupText.text = (CrossPromotionManager.Instance.GetAdsListAvailable(adType).Count - m_NumberBubbleUndocked).ToString();

                if(m_QuantityPopup != null)
                {
                    m_QuantityPopup.SetActive(CrossPromotionManager.Instance.GetAdsListAvailable(adType).Count - m_NumberBubbleUndocked > 0);
                }
            }
        }

        void AdjustDocks()
        {
            // Places the popup on the bubble resting point.
            m_QuantityPopup.transform.position = GetDockPositionFinal();
        }

        void OnGetNextAd(CrossPromotionAd crossPromotionAd)
        {
            // The delivered ad is ignored; only the count is refreshed.
            UpdateQuantityPopup();
        }


        void OnDrawGizmosSelected()
        {
            // Draws only in the editor outside play mode. It rebuilds the bounds and marks the
            // resting point with the bubble prefab's collider radius, scaled by the view's lossy X
            // scale.
            if (Application.isPlaying)
                return;

            CreateCameraBounds();

            Gizmos.DrawWireSphere(GetDockPositionFinal(), m_Bubble.GetComponent<CircleCollider2D>().radius * transform.lossyScale.x);
        }
    }
}
