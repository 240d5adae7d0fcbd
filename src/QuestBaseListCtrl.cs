/*
 * Drives a sliding quest list panel through an Animator, with normal and right-side open and
 * close. Callers post requests, and Update carries each one out only when the Animator rests in
 * the matching loop state; it then fires the trigger and tells every slide content that the slide
 * has started. Each request first rebuilds m_SlideContents through the overridable
 * SetSlideContents and prepares every content with its index. IsCompleteSlide and SetTime fan out
 * over the same list. With no contents, the slide steps do nothing and IsCompleteSlide returns
 * true.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// クエスト
public class QuestBaseListCtrl : MonoBehaviour
{
    [SerializeField] protected InfiniteScroll m_InfiniteScroll;
    [SerializeField] protected CustomScrollRect m_ScrollRect;
    [SerializeField] protected GameObject m_NotExistListText;
    [SerializeField] protected GameObject m_LeftObject;
    [SerializeField] protected Sprite m_NonSprite;

    /// <summary>
    /// Taken from the same GameObject in Awake, so Awake must run before any Is*, Open or Close
    /// call; layer 0 state names are checked by IsOpen, IsClose and IsRightClose.
    /// </summary>
    protected Animator m_Animator;
    /// <summary>
    /// Pending requests. Each flag stays set across frames until Update sees the right resting
    /// state, so a request made mid-animation is deferred rather than dropped.
    /// </summary>
    protected bool m_OpenRq;
    protected bool m_CloseRq;
    protected bool m_RightOpenRq;
    protected bool m_RightCloseRq;
    
    /// <summary>
    /// Filled by subclasses in SetSlideContents; the base class only iterates it.
    /// </summary>
    protected List<SlideContentCtrl> m_SlideContents;

    // スライドさせるコンテンツは初期化時に生成されるものもいるので再生成判定用フラグ
    protected bool m_IsCreateList;

    // 初期化
    protected virtual void Awake()
    {
        m_Animator = GetComponent<Animator>();
        m_SlideContents = new List<SlideContentCtrl>();
    }

    // 更新
    protected virtual void Update()
    {
        // Normal open waits for FrameOutLoop, so an open requested while the panel is still
        // closing fires only after the close animation ends.
        if ( this.m_OpenRq == true )
        {
            if ( this.IsClose() == true )
            {
                this.Open();
                this.m_OpenRq = false;
            }
        }

        if ( this.m_CloseRq == true )
        {
            if ( this.IsOpen() == true )
            {
                this.Close();
                this.m_CloseRq = false;
            }
        }

        if ( this.m_RightOpenRq == true )
        {
            if ( this.IsRightClose() == true )
            {
                this.RightOpen();
                this.m_RightOpenRq = false;
            }
        }

        // A right close is carried out once IsOpen reports FrameInLoop, the same condition a
        // normal close uses.
        if ( this.m_RightCloseRq == true )
        {
            if ( this.IsOpen() == true )
            {
                this.RightClose();
                this.m_RightCloseRq = false;
            }
        }
    }

    // 開く要求
    public virtual void OpenRq()
    {
        this.m_OpenRq = true;
        this.m_CloseRq = false;

        // Contents are placed in their start positions at request time, before Update fires the
        // trigger and calls OnStartSlide.
        SlideInSetUp();
    }
    // 右から開く要求
    public virtual void RightOpenRq()
    {
        this.m_RightOpenRq = true;
        this.m_RightCloseRq = false;

        SlideInSetUp();
    }

    // 開いているか？
    public bool IsOpen()
    {
        // While a transition is blending, the current state can already read as the loop state;
        // treating any transition as not open stops a trigger from firing mid-blend.
        if ( m_Animator.IsInTransition( 0 ) == true ) { return false; }
        if ( m_Animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "FrameInLoop" ) == true ) { return true; }
        return false;
    }
    // 開く
    public void Open()
    {
        m_Animator.SetTrigger("FrameIn");
        OnStartSlide();
    }
    // 右から開く
    public void RightOpen()
    {
        m_Animator.SetTrigger( "RightIn" );
        OnStartSlide();
    }

    //  閉じる要求
    public virtual void CloseRq()
    {
        // 慣性を止める
        m_ScrollRect.StopMovement();

        // Clearing the opposite flag makes the latest request win if open and close are requested
        // in the same frame.
        this.m_OpenRq = false;
        this.m_CloseRq = true;

        SlideOutSetUp();
    }
    // 右から閉じる要求
    public virtual void RightCloseRq()
    {
        // 慣性を止める
        m_ScrollRect.StopMovement();

        this.m_RightOpenRq = false;
        this.m_RightCloseRq = true;

        SlideOutSetUp();
    }

    // 閉じているか？
    public bool IsClose()
    {
        if ( m_Animator.IsInTransition( 0 ) == true ) { return false; }
        if ( m_Animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "FrameOutLoop" ) == true ) { return true; }
        return false;
    }
    /// <summary>
    /// Resting state reached after a right-side close; RightOpen waits on this state instead of
    /// FrameOutLoop.
    /// </summary>
    public bool IsRightClose()
    {
        if ( m_Animator.IsInTransition( 0 ) == true ) { return false; }
        if ( m_Animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "RightFrameOutLoop" ) == true ) { return true; }
        return false;
    }
    // 閉じる
    public void Close()
    {
        m_Animator.SetTrigger( "FrameOut" );
        OnStartSlide();
    }
    // 右に閉じる
    public void RightClose()
    {
        m_Animator.SetTrigger( "RightOut" );
        OnStartSlide();
    }

    // スライド完了チェック
    public bool IsCompleteSlide()
    {
        // Stops at the first unfinished content; an empty list counts as complete.
        for ( int i = 0; i < m_SlideContents.Count; i++ )
        {
            if ( m_SlideContents[i].IsFInish() == false )
            {
                return false;
            }
        }

        return true;
    }


    // スライドさせるコンテンツを設定
    protected virtual void SetSlideContents()
    {

    }

    // スライドイン前設定
    public void SlideInSetUp()
    {

        // Rebuilt on every setup, so contents created after initialization are picked up before
        // indexing.
        SetSlideContents();

        for ( int i = 0; i < m_SlideContents.Count; i++ )
        {
            // Each content receives its position in the list, which is the same index used for
            // slide-out setup.
            m_SlideContents[i].SlideInSetUp( i );
        }
    }
    // スライドアウト前設定
    private void SlideOutSetUp()
    {
        SetSlideContents();

        for ( int i = 0; i < m_SlideContents.Count; i++ )
        {
            m_SlideContents[i].SlideOutSetUp( i );
        }
    }

    // スライド開始通知
    public void OnStartSlide()
    {
        for ( int i = 0; i < m_SlideContents.Count; i++ )
        {
            m_SlideContents[i].OnStartSlide();
        }
    }

    // 時間をセット
    public void SetTime( float iTime )
    {
        // The same time value goes to every content.
        for ( int i = 0; i < m_SlideContents.Count; i++ )
        {
            m_SlideContents[i].SetTime( iTime );
        }
    }
}
