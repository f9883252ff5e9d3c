/*
 * Drives one ad bubble. Init fills it with the ad image, adjusts it for the bubble mode and resets
 * its policy layout, and while docked the bubble ignores collisions and its own motion update. A
 * press on a docked bubble pushes it toward its parent's origin and zooms it to m_FinalScale, then
 * after 0.3 unscaled seconds clears docked so UpdateFakePhysics takes over. The velocity property
 * is this script's own value: collision callbacks rewrite or add to it, and each frame it is
 * damped and clamped per axis before being written to the UnscaledPhysicsObject. Removal is either
 * a fade with FadeDestroy, skipped once popped, or an immediate DestroySelf.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace AlbeTix.CrossPromotion
{
    public class BubbleController : MonoBehaviour
    {
        /// <summary>
        /// Values written to the animator's "state" integer.
        /// </summary>
        private enum AnimatorState { Animation = 1, Idle = 0, FaceOut = 2 }

        /// <summary>
        /// Damping rate per second. For example, drag 2 with a 0.016 s frame removes 3.2% of
        /// velocity that frame.
        /// </summary>
        [SerializeField]
        private float m_Drag;
        [SerializeField]
        private Transform m_PolicyContent;
        /// <summary>
        /// Local position of the policy content while docked; Init applies it, and undocking
        /// switches to m_PolicyUndockedPosition.
        /// </summary>
        [SerializeField]
        private Vector3 m_PolicyDockedPosition;
        [SerializeField]
        private Vector3 m_PolicyUndockedPosition;

        public UnscaledPhysicsObject physicsObject
        {
            get
            {
                if (m_unscaledPhysicsObject == null)
                    m_unscaledPhysicsObject = GetComponent<UnscaledPhysicsObject>();

                return m_unscaledPhysicsObject;
            }
        }

        /// <summary>
        /// Target scale for ZoomBubble. Init resets it to 1, so a caller must set it after Init.
        /// </summary>
        public float m_FinalScale { get; set; }

        /// <summary>
        /// Set by OnClick. It prevents FadeDestroy from starting and stops the alpha fade of a fade
        /// already running.
        /// </summary>
        public bool m_Popped { get; set; }

        private UnscaledPhysicsObject m_unscaledPhysicsObject;

        private bool m_Paused = false;

        /// <summary>
        /// Per-axis clamp applied to velocity before it reaches the physics object.
        /// </summary>
        [SerializeField]
        private float m_VelocityMax;

        [SerializeField]
        private Image m_OutsideBubbleImage;

        [SerializeField]
        private Image m_PopBubbleImage;

        [SerializeField]
        private Image m_AdSpriteRenderer;

        [SerializeField]
        private Animator m_Animator;

        private Vector3 m_Acceleration;

        public Image adSpriteRenderer
        {
            get
            {
                return m_AdSpriteRenderer;
            }
        }

        public Sprite adSprite
        {
            set
            {
                if (m_AdSpriteRenderer)
                {
                    m_AdSpriteRenderer.sprite = value;
                }
            }
        }

        public Animator animator
        {
            get
            {
                return m_Animator;
            }
        }

        public CrossPromotionAd crossPromotionAd { get; set; }

        /// <summary>
        /// Script-side velocity, separate from physicsObject.velocity. It is copied to the physics
        /// object only by UpdateFakePhysics.
        /// </summary>
        public Vector3 velocity { get; set; }

        private RectTransform m_RectTransform;

        private BubbleCPView m_BubbleCPView;

        private bool m_Docked = false;

        private bool m_IsClicked;

        [SerializeField]
        private float m_RotationMagnitude = 0.5f;

        public RectTransform rectTransform
        {
            get
            {
                if (m_RectTransform == null)
                    m_RectTransform = GetComponent<RectTransform>();

                return m_RectTransform;
            }
        }

        BubbleCPView bubbleCPView
        {
            get
            {
                if (m_BubbleCPView == null)
                    m_BubbleCPView = GetComponentInParent<BubbleCPView>();

                return m_BubbleCPView;
            }
        }

        public bool docked
        {
            get
            {
                return m_Docked;
            }
            set
            {
                // Collisions are off exactly while docked. Undocking moves the policy content to
                // its undocked spot, but docking does not move it back; Init does that.
                m_Docked = value;

                physicsObject.SetCollisionDisabled(value);

                if (!value)
                {
                    m_PolicyContent.localPosition = m_PolicyUndockedPosition;
                }
            }
        }

        public void Init(CrossPromotionAd crossPromotionAd, BubbleMode bubbleMode)
        {
            // Resets the popped flag and zoom target, so the caller's m_FinalScale must be
            // assigned afterwards.
            m_Popped = false;
            m_FinalScale = 1;

            this.crossPromotionAd = crossPromotionAd;

            if (crossPromotionAd != null)
                this.adSprite = crossPromotionAd.image;

            switch (bubbleMode)
            {
                case BubbleMode.small:
                    break;
                case BubbleMode.big:
                    // scale outside bubble
                    SetOutsideBubbleSize(1.5f);
                    break;
                case BubbleMode.empty:
                    // deactivate outside bubble
                    SetOutsideBubbleActive(false);
                    break;
                default:
                    break;
            }

            m_PolicyContent.localPosition = m_PolicyDockedPosition;
            // Gives the policy content the inverse of the bubble's X scale at this moment. For
            // example, a bubble at 0.5 gives the policy a scale of 2, so it appears at unit size.
            m_PolicyContent.localScale = Vector3.one / transform.localScale.x;

            animator.SetInteger("state", (int)AnimatorState.Idle);
        }

        private void SetOutsideBubbleSize(float scale)
        {
            GetComponent<CircleCollider2D>().radius *= scale;
            m_PopBubbleImage.rectTransform.sizeDelta *= scale;
            m_OutsideBubbleImage.rectTransform.sizeDelta *= scale;
        }

        private void SetOutsideBubbleActive(bool active)
        {
            m_OutsideBubbleImage.enabled = active;
        }

        public void FadeDestroy(float fadeTime)
        {
            if (!m_Popped)
            {
                // A popped bubble is not faded here.
                StartCoroutine(FadeDestroyRoutine(fadeTime));
            }
        }

        IEnumerator FadeDestroyRoutine(float fadeTime)
        {
            float elapsed = 0;
            float perc = 0;

            Image[] sprites = GetComponentsInChildren<Image>();

            // Each pass moves every child image's alpha toward 0 by the current fraction of what
            // remains, using the images collected once at the start. On the pass where perc equals
            // 1 the object is destroyed, which also ends this coroutine.
            while (perc <= 1)
            {
                if (!m_Popped)
                {
                    foreach (Image sprite in sprites)
                    {
                        Color color = sprite.color;
                        color.a = Mathf.Lerp(color.a, 0, perc);
                        sprite.color = color;
                    }
                }

                if (perc == 1)
                {
                    Destroy(gameObject);
                }

                elapsed += Time.unscaledDeltaTime;
                perc = Mathf.Clamp01(elapsed / fadeTime);
                yield return null;
            }
        }

        void Update()
        {
            // Motion is updated only while the bubble is undocked and not paused.
            if (docked)
                return;

            if (m_Paused)
                return;

            UpdateFakePhysics();
        }

        void UpdateFakePhysics()
        {
            if (m_Paused)
                return;

            // Exponential-style damping, then clamping of X and Y to ±m_VelocityMax with Z forced
            // to 0. For example, with m_VelocityMax 3, (5,-1) becomes (3,-1) on the physics
            // object, while the unclamped value stays in velocity.
            velocity += (-velocity * m_Drag * Time.unscaledDeltaTime);

            Vector3 finalVelocity = velocity;
            finalVelocity.z = 0;
            finalVelocity.x = Mathf.Clamp(finalVelocity.x, -m_VelocityMax, m_VelocityMax);
            finalVelocity.y = Mathf.Clamp(finalVelocity.y, -m_VelocityMax, m_VelocityMax);
            physicsObject.velocity = finalVelocity;
        }

        public void ZoomBubble()
        {
            StartCoroutine(ZoomBubbleRoutine(0.8f));
        }

        IEnumerator ZoomBubbleRoutine(float zoomTime)
        {
            float elapsed = 0;
            float perc = 0;

            // Each frame lerps from the current scale by a growing fraction, so the zoom eases
            // toward m_FinalScale and lands on it when perc reaches 1. perc is computed before
            // elapsed grows, so the first frame changes nothing.
            while (perc < 1)
            {
                perc = Mathf.Clamp01(elapsed / zoomTime);

                float scale = transform.localScale.x;
                transform.localScale = Vector3.one * Mathf.Lerp(scale, m_FinalScale, perc);

                elapsed += Time.unscaledDeltaTime;

                yield return null;
            }
        }

        void OnUnscaledCollisionEnter(UnscaledCollision collision)
        {
            if (m_Docked)
                return;

            if (m_Paused)
                return;

            // Against another bubble, the new velocity points along the contact normal with half
            // the relative speed; for example, a relative speed of 4 gives 2. Against anything
            // else, 60% of the current physics velocity is reflected about the normal.
            if (collision.otherObject.name.Contains("Bubble"))
            {
                velocity = (collision.relativeVelocity.magnitude * 0.5f) * collision.normal;
            }
            else
            {
                velocity = Vector3.Reflect(physicsObject.velocity * 0.6f, collision.normal);
            }
        }

        void OnUnscaledCollisionStay(UnscaledCollision collision)
        {
            if (m_Docked)
                return;

            if (m_Paused)
                return;

            if (collision.otherObject.name.Contains("Bubble"))
            {
                // The push grows with contact time: 0.2 per second against bubbles and 2 against
                // other objects, scaled by lossyScale. While touching a bubble the animator runs
                // at speed 15, and OnUnscaledCollisionExit restores speed 1.
                velocity += (Vector3.Scale(collision.normal, transform.lossyScale) * collision.collisionTime * 0.2f);

                if (animator.speed != 15)
                {
                    animator.speed = 15;
                }
            }
            else
            {
                velocity += (Vector3.Scale(collision.normal, transform.lossyScale) * collision.collisionTime * 2f);
            }
        }

        void OnUnscaledCollisionExit()
        {
            if (m_Docked)
                return;

            if (m_Paused)
                return;

            if (animator.speed != 1)
            {
                animator.speed = 1;
            }
        }

        public void OnClick()
        {
            animator.SetInteger("state", (int)AnimatorState.FaceOut);

            // Also hides the policy content and marks the bubble popped, which stops any later
            // fade.
            m_Popped = true;
            m_PolicyContent.gameObject.SetActive(false);
        }

        public void OnPointerDown()
        {
            m_IsClicked = true;

            if (docked)
            {
                // Points from the bubble toward its parent's origin. For example, localPosition
                // (2,1,0) with lossyScale.x 1 gives (-7.2,-3.6,0) on the physics object. The
                // tripled script velocity goes unused while docked, because after 0.3 s it is
                // replaced by the physics velocity.
                Vector3 direction = -transform.localPosition * 3.6f * transform.lossyScale.x;
                direction.z = 0;
                physicsObject.velocity = direction;
                velocity = direction * 3;

                ZoomBubble();
                animator.SetInteger("state", (int)AnimatorState.Animation);

                StartCoroutine(WaitRealSeconds(0.3f, () =>
                {
                    docked = false;
                    velocity = physicsObject.velocity;
                }));
            }
        }

        public void OnPointerUp()
        {
            m_IsClicked = false;
        }

        public void OnDrag(Vector3 worldPoint)
        {
            Vector3 target = worldPoint;
            target.z = transform.position.z;
            // Velocity is twice the offset to the finger, so the bubble slows as it nears it.
            // While docked, the physics object is set directly, because UpdateFakePhysics does not
            // run.
            Vector3 differenceVector = (target - transform.position) * 2;
            differenceVector.z = 0;

            if (docked)
                physicsObject.velocity = differenceVector;
            else
                velocity = differenceVector;
        }

        public void DestroySelf()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// Counts unscaled time, so the undock delay still finishes when Time.timeScale is 0.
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

        public void InfoButtonOnClick()
        {
            CrossPromotionManager.Instance.ShowInfoPanel();
        }
    }

}
