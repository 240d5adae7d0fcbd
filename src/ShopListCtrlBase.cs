/*
 * Base for shop list screens that play a framed open and close animation on an Animator while a
 * set of slide controls animate alongside. OpenRq and CloseRq fire the "FrameIn" or "FrameOut"
 * trigger, let the subclass fill m_SlideContentCtrls through SetSlideContents, set up each slide
 * with its index, and start them all. The caller then polls IsOpen or IsClose each frame until the
 * base layer settles in the matching loop state, which also sets isAnimationCompleted.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopListCtrlBase : MonoBehaviour, IInfiniteScrollSetup
{
    [SerializeField]
    protected InfiniteScroll m_InfiniteScroll = null;
    [SerializeField]
    protected CustomScrollRect m_ScrollRect = null;

    [SerializeField]
    protected Animator m_Animator = null;

    /// <summary>
    /// Left null here, and the slide methods iterate it without a null check, so a subclass's
    /// SetSlideContents has to assign it before OpenRq or CloseRq.
    /// </summary>
    protected List<SlideContentCtrl> m_SlideContentCtrls = null;

    public bool isAnimationCompleted { get; set; }

    public virtual void UpdateList() { }
    public virtual void OnPostSetupItems() { }
    public virtual void OnUpdateItem(int itemIndex, GameObject obj) { }

    /// <summary>
    /// 前のUI切るときに使う(今は無し)
    /// </summary>
    public bool IsCompleteSlide()
    {
        // True only when every slide reports finished; an empty list gives true.
        for (int i = 0; i < m_SlideContentCtrls.Count; i++)
        {
            if (!m_SlideContentCtrls[i].IsFInish())
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// UIが開くときに一回呼ぶ
    /// </summary>
    public void OpenRq()
    {
        isAnimationCompleted = false;
        m_Animator.SetTrigger("FrameIn");
        SlideInSetUp();
        StartSlide();
    }

    /// <summary>
    /// 呼んだら開き切ったかがわかる(Update内で)
    /// </summary>
    public bool IsOpen()
    {
        // While layer 0 is mid-transition, the answer is false even if the target state has
        // already been entered.
        if (m_Animator.IsInTransition(0))
        {
            return false;
        }
        else if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("FrameInLoop"))
        {
            isAnimationCompleted = true;
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// UIが閉まるときに一回呼ぶ
    /// </summary>
    public void CloseRq()
    {
        isAnimationCompleted = false; ;
        // Stops any scroll inertia before the frame-out animation starts.
        m_ScrollRect.StopMovement();
        m_Animator.SetTrigger("FrameOut");
        SlideOutSetUp();
        StartSlide();
    }

    /// <summary>
    /// 呼んだら閉まり切ったかがわかる(Update内で)
    /// </summary>
    public bool IsClose()
    {
        if (m_Animator.IsInTransition(0))
        {
            return false;
        }
        else if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("FrameOutLoop"))
        {
            isAnimationCompleted = true;
            return true;
        }
        else
        {
            return false;
        }
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    void OnDestroy()
    {
        if (m_SlideContentCtrls != null)
        {
            m_SlideContentCtrls.Clear();
            m_SlideContentCtrls = null;
        }
    }

    protected virtual void SetSlideContents() { }
    
    public void StartSlide()
    {
        for (int i = 0; i < m_SlideContentCtrls.Count; i++)
        {
            m_SlideContentCtrls[i].OnStartSlide();
        }
    }
    
    public void SetTime(float iTime)
    {
        for (int i = 0; i < m_SlideContentCtrls.Count; i++)
        {
            m_SlideContentCtrls[i].SetTime(iTime);
        }
    }
   
    private void SlideInSetUp()
    {
        // The slide list is rebuilt on every open and close, before each slide receives its
        // position index.
        SetSlideContents();

        for (int i = 0; i < m_SlideContentCtrls.Count; i++)
        {
            m_SlideContentCtrls[i].SlideInSetUp(i);
        }
    }
    
    private void SlideOutSetUp()
    {
        SetSlideContents();

        for (int i = 0; i < m_SlideContentCtrls.Count; i++)
        {
            m_SlideContentCtrls[i].SlideOutSetUp(i);
        }
    }
}
