// Stand-in for the Unity engine: UI layout pieces (ScrollRect, LayoutElement, GridLayoutGroup, RectMask2D, CanvasScaler).
// Canvas units are taken as screen pixels (no scaling).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Moves its content inside the viewport by drags and inertia; normalized positions run 0..1 over the hidden length.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content, m_Viewport;
        [SerializeField] bool m_Horizontal = true, m_Vertical = true, m_Inertia = true;
        [SerializeField] MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] float m_DecelerationRate = 0.135f, m_ScrollSensitivity = 1f;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        Vector2 m_Velocity, m_PointerStart, m_ContentStart, m_PrevPosition;
        bool m_Dragging;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        protected RectTransform viewRect { get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; } }

        // Content and view corners in the view's space (content a direct child of the view, unrotated, unscaled).
        Rect ContentBounds() { var r = m_Content.rect; r.position += (Vector2)m_Content.localPosition; return r; }
        float Hidden(int axis) { return ContentBounds().size[axis] - viewRect.rect.size[axis]; }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
        }
        public float horizontalNormalizedPosition { get { return GetNormalizedPosition(0); } set { SetNormalizedPosition(value, 0); } }
        public float verticalNormalizedPosition { get { return GetNormalizedPosition(1); } set { SetNormalizedPosition(value, 1); } }

        float GetNormalizedPosition(int axis)
        {
            if (m_Content == null) return 0f;
            float hidden = Hidden(axis), viewMin = viewRect.rect.min[axis], contentMin = ContentBounds().min[axis];
            if (hidden <= 0f) return viewMin > contentMin ? 1f : 0f;
            return (viewMin - contentMin) / hidden;
        }

        protected virtual void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null) return;
            float contentMin = viewRect.rect.min[axis] - value * Hidden(axis);
            float offset = contentMin - ContentBounds().min[axis];
            if (Mathf.Abs(offset) > 0.01f) MoveContent(axis == 0 ? new Vector2(offset, 0f) : new Vector2(0f, offset));
            m_Velocity[axis] = 0f;
        }

        void MoveContent(Vector2 delta) { m_Content.anchoredPosition += delta; }

        // How far the content must move on an axis to stay covering the view (0 when it does).
        Vector2 CalculateOffset()
        {
            var o = Vector2.zero;
            if (m_MovementType == MovementType.Unrestricted || m_Content == null) return o;
            Rect c = ContentBounds(), v = viewRect.rect;
            for (int a = 0; a < 2; a++)
            {
                if (a == 0 ? !m_Horizontal : !m_Vertical) continue;
                if (c.size[a] <= v.size[a]) { o[a] = v.max[a] - c.max[a]; continue; }
                if (c.min[a] > v.min[a]) o[a] = v.min[a] - c.min[a];
                else if (c.max[a] < v.max[a]) o[a] = v.max[a] - c.max[a];
            }
            return o;
        }

        public virtual void StopMovement() { m_Velocity = Vector2.zero; }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) m_Velocity = Vector2.zero; }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            m_PointerStart = eventData.position;
            m_ContentStart = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
            var pointerDelta = eventData.position - m_PointerStart;
            var target = m_ContentStart + pointerDelta;
            if (!m_Horizontal) target.x = m_Content.anchoredPosition.x;
            if (!m_Vertical) target.y = m_Content.anchoredPosition.y;
            MoveContent(target - m_Content.anchoredPosition);
            // With Elastic, content dragged past an edge follows the pointer one-to-one here.
            // Unity damps such overshoot with a rubber-band factor.
            if (m_MovementType == MovementType.Clamped) MoveContent(CalculateOffset());
        }

        public virtual void OnEndDrag(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) m_Dragging = false; }

        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive() || m_Content == null) return;
            var d = data.scrollDelta;
            d.y *= -1;
            if (m_Vertical && !m_Horizontal) { if (Mathf.Abs(d.x) > Mathf.Abs(d.y)) d.y = d.x; d.x = 0; }
            if (m_Horizontal && !m_Vertical) { if (Mathf.Abs(d.y) > Mathf.Abs(d.x)) d.x = d.y; d.y = 0; }
            MoveContent(d * m_ScrollSensitivity);
            // This correction also applies in Elastic mode, so scrolled content never passes an
            // edge. Unity corrects a scroll only in Clamped mode and lets Elastic content come
            // back over later frames.
            MoveContent(CalculateOffset());
        }

        /// <summary>Tracks drag velocity; after a drag, glides by inertia and comes back inside the bounds.</summary>
        protected virtual void LateUpdate()
        {
            if (m_Content == null) return;
            float dt = Time.unscaledDeltaTime;
            if (m_Dragging)
            {
                if (m_Inertia && dt > 0f) m_Velocity = Vector2.Lerp(m_Velocity, (m_Content.anchoredPosition - m_PrevPosition) / dt, dt * 10f);
            }
            else if (dt > 0f)
            {
                if (m_Inertia && m_Velocity != Vector2.zero)
                {
                    m_Velocity *= Mathf.Pow(m_DecelerationRate, dt);
                    if (Mathf.Abs(m_Velocity.x) < 1f) m_Velocity.x = 0f;
                    if (Mathf.Abs(m_Velocity.y) < 1f) m_Velocity.y = 0f;
                    MoveContent(m_Velocity * dt);
                }
                else m_Velocity = Vector2.zero;
                var offset = CalculateOffset();
                for (int a = 0; a < 2; a++) if (offset[a] != 0f) m_Velocity[a] = 0f;
                // The whole correction is made in one frame for Elastic as well. Unity eases
                // Elastic content back with SmoothDamp over its elasticity time and snaps only
                // Clamped content.
                MoveContent(offset);
            }
            if (m_Content.anchoredPosition != m_PrevPosition) m_OnValueChanged.Invoke(normalizedPosition);
            m_PrevPosition = m_Content.anchoredPosition;
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour
    {
        [SerializeField] float m_MinHeight = -1f;
        public virtual float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour { }

    /// <summary>
    /// Children are not arranged here, while Unity's GridLayoutGroup places them in a grid of equal
    /// cells.
    /// </summary>
    public class GridLayoutGroup : LayoutGroup { }

    /// <summary>
    /// Nothing is clipped here, while Unity's RectMask2D clips child graphics to this rect.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class RectMask2D : UIBehaviour { }

    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        [SerializeField] protected Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
    }
}
