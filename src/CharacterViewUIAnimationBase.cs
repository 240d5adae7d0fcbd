/*
 * Tweens a UI element with iTween between one horizontal layout and two vertical layouts, left and
 * right, and subclasses can override each virtual step. Layout targets are serialized positions in
 * the parent Canvas's local space. The Move methods convert them to world space through the Canvas
 * RectTransform cached in Start, so those methods need Start to have run first. Each Animation
 * method starts a move and a rotation together. The Set methods and InitRectTransform apply values
 * at once, and when no RectTransform is assigned they log the object's name instead of acting.
 */
using UnityEngine;

public class CharacterViewUIAnimationBase : MonoBehaviour
{
    /// <summary>
    /// Z rotation of the left vertical layout; the right vertical layout uses its negation, -90.
    /// </summary>
    protected static readonly Vector3 ROTATE = new Vector3(0f, 0f, 90f);
    /// <summary>
    /// Duration factor for every tween: each one lasts Time.fixedDeltaTime * 60 seconds, e.g. 0.02
    /// * 60 = 1.2 s with a 0.02 s fixed timestep.
    /// </summary>
    protected static float ACTION_SPEED = 60f;
    /// <summary>
    /// Cached in Start from the nearest Canvas at or above this object; it stays null until then.
    /// </summary>
    protected RectTransform m_MainCanvasRect = null;
    [SerializeField]
    protected RectTransform m_RectTransform;
    [SerializeField]
    protected Vector3 m_HorizontalPosition = Vector3.zero;
    [SerializeField]
    protected Vector3 m_RightVerticalPosition = Vector3.zero;
    [SerializeField]
    protected Vector3 m_LeftVerticalPosition = Vector3.zero;
    [SerializeField]
    protected Vector3 m_VerticalScale = Vector3.one;
    protected BaseDebug m_BaseDebug = new BaseDebug();

    private void Start()
    {
        // Needs a Canvas on this object or a parent; otherwise GetComponentInParent returns null
        // and the chained call throws.
        m_MainCanvasRect = this.GetComponentInParent<Canvas>().GetComponent<RectTransform>();
    }

    public virtual void Init() { }

    /// <summary>
    /// 回転取得
    /// </summary>
    public Vector3 GetRotate()
    {
        // World Euler angles, which Unity reports in the 0–360 range, so a -90 rotation reads back
        // as 270.
        return m_RectTransform.eulerAngles;
    }

    public virtual void VerticalScale()
    {
        // Vertical layouts use the serialized scale; HorizontalScale tweens back to Vector3.one.
        iTween.ScaleTo(
            this.gameObject,
            m_VerticalScale,
            Time.fixedDeltaTime * ACTION_SPEED);
    }
    
    public virtual void HorizontalScale()
    {
        iTween.ScaleTo(
            this.gameObject,
            Vector3.one,
            Time.fixedDeltaTime * ACTION_SPEED);
    }

    public virtual void HorizontalRotate()
    {
        iTween.RotateTo(
            this.gameObject,
            Vector3.zero,
            Time.fixedDeltaTime * ACTION_SPEED);
    }

    public virtual void RightVerticalRotate()
    {
        Vector3 rotate = ROTATE * -1f;
        iTween.RotateTo(
            this.gameObject,
            rotate,
            Time.fixedDeltaTime * ACTION_SPEED);
    }

    public virtual void LeftVerticalRotate()
    {
        iTween.RotateTo(
            this.gameObject,
            ROTATE,
            Time.fixedDeltaTime * ACTION_SPEED);
    }

    public virtual void HorizontalMove()
    {
        // Converts the canvas-local target to world space because iTween.MoveTo given a plain
        // Vector3 moves in world space.
        iTween.MoveTo(
            this.gameObject,
            m_MainCanvasRect.TransformPoint(m_HorizontalPosition),
            Time.fixedDeltaTime * ACTION_SPEED);
    }

    public virtual void RightVerticalMove()
    {
        iTween.MoveTo(
            this.gameObject,
            m_MainCanvasRect.TransformPoint(m_RightVerticalPosition),
            Time.fixedDeltaTime * ACTION_SPEED);
    }

    public virtual void LeftVerticalMove()
    {
        iTween.MoveTo(
            this.gameObject,
            m_MainCanvasRect.TransformPoint(m_LeftVerticalPosition),
            Time.fixedDeltaTime * ACTION_SPEED);
    }

    /// <summary>
    /// Works like the layout moves but takes a caller-given canvas-local point; WorldMove skips the
    /// conversion.
    /// </summary>
    public virtual void Move(Vector3 pos)
    {
        iTween.MoveTo(
            this.gameObject,
            m_MainCanvasRect.TransformPoint(pos),
            Time.fixedDeltaTime * ACTION_SPEED);
    }
    
    public virtual void WorldMove(Vector3 pos)
    {
        iTween.MoveTo(
            this.gameObject,
            pos,
            Time.fixedDeltaTime * ACTION_SPEED);
    }

    public virtual void HorizontalAnimation()
    {
        // The move and rotate tweens start in the same call and share one duration, so they run
        // side by side.
        HorizontalMove();
        HorizontalRotate();
    }

    public virtual void RightVerticalAnimation()
    {
        RightVerticalMove();
        RightVerticalRotate();
    }

    public virtual void LeftVerticalAnimation()
    {
        LeftVerticalMove();
        LeftVerticalRotate();
    }


    /// <summary>
    /// 即座に回転させる
    /// </summary>
    /// <param name="rotate"></param>
    public virtual void SetRotarion(Vector3 rotate)
    {
        // A missing RectTransform is logged by object name and the call does nothing.
        if (m_RectTransform == null)
        {
            m_BaseDebug.LogFormat("{0}のRectTransformが設定されていません", this.gameObject.name);
            return;
        }

        m_RectTransform.localRotation = Quaternion.Euler(rotate);
    }

    /// <summary>
    /// 即座に移動させる
    /// </summary>
    /// <param name="localposition"></param>
    public virtual void SetPosition(Vector3 localposition)
    {
        if (m_RectTransform == null)
        {
            m_BaseDebug.LogFormat("{0}のRectTransformが設定されていません", this.gameObject.name);
            return;
        }

        m_RectTransform.localPosition = localposition;
    }


    /// <summary>
    /// 初期化
    /// </summary>
    public virtual void InitRectTransform()
    {
        if (m_RectTransform == null)
        {
            m_BaseDebug.LogFormat("{0}のRectTransformが設定されていません", this.gameObject.name);
            return;
        }

        // Snaps to the horizontal layout without tweening: horizontal position, zero rotation and
        // unit scale.
        m_RectTransform.localPosition = m_HorizontalPosition;
        m_RectTransform.localEulerAngles = Vector3.zero;
        m_RectTransform.localScale = Vector3.one;
    }

    /// <summary>
    /// RectTransformのみのやつ
    /// </summary>
    public virtual void SetAnchoredPosition(Vector3 anchoredPosition)
    {
        if (m_RectTransform == null)
        {
            m_BaseDebug.LogFormat("{0}のRectTransformが設定されていません", this.gameObject.name);
            return;
        }

        // anchoredPosition is a Vector2, so the Z of the argument is dropped.
        m_RectTransform.anchoredPosition = anchoredPosition;
    }
}
