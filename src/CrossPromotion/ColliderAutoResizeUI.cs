/*
 * Fits a BoxCollider2D to a RectTransform once, at Start. The collider size always equals the rect
 * size. When the rect is stretched along a single screen edge, the collider is also shifted half
 * the rect toward that edge; otherwise it stays centred.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace CrossPromotion
{

    public class ColliderAutoResizeUI : UIBehaviour
    {
        [SerializeField]
        private RectTransform m_rectTransform;
        [SerializeField]
        private BoxCollider2D m_collider;

        #region Regular_Methods

        private void Start()
        {
            AutoResizeCollider();
        }

        private void AutoResizeCollider()
        {
            Vector2 offset = Vector2.zero;

            // Full-height rect pinned to the left or right edge. For example, a rect 100 wide
            // pinned left gets offset (-50,0), and pinned right gets (50,0).
            if ((m_rectTransform.anchorMin.y == 0 && m_rectTransform.anchorMax.y == 1)
                && ((m_rectTransform.anchorMin.x == 0 && m_rectTransform.anchorMax.x == 0)
            || (m_rectTransform.anchorMin.x == 1 && m_rectTransform.anchorMax.x == 1)))
            {

                offset = new Vector2((m_rectTransform.anchorMin.x == 0) ? -m_rectTransform.rect.width / 2f : m_rectTransform.rect.width / 2f, 0);
            }
            else if (((m_rectTransform.anchorMin.y == 0 && m_rectTransform.anchorMax.y == 0)
             || (m_rectTransform.anchorMin.y == 1 && m_rectTransform.anchorMax.y == 1))
             && (m_rectTransform.anchorMin.x == 0 && m_rectTransform.anchorMax.x == 1))
            {

                offset = new Vector2(0, (m_rectTransform.anchorMin.y == 0) ? -m_rectTransform.rect.height / 2f : m_rectTransform.rect.height / 2f);
            }

            m_collider.offset = offset;
            m_collider.size = new Vector2(m_rectTransform.rect.width, m_rectTransform.rect.height);
        }

        #endregion

    }

}
