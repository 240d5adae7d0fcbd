/*
 * Controls a quest-event footer with two views, an event top view and a reward-list view, each
 * showing the same event point total. Init must run first: it caches the Animator, fills both
 * prefix labels and the point format from the text master, titles the reward-list button, and then
 * shows the top view with 0 points. Opening and closing go through request flags that Update
 * carries out once the Animator rests in CloseLoop or OpenLoop. Boss and reward-list button
 * visibility and click callbacks are forwarded to their ButtonCtrl components.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class QuestEventFooterMenuCtrl : MonoBehaviour
{
    /// <summary>
    /// Values accepted by SetViewMode; any other value leaves both views unchanged.
    /// </summary>
    public const int MODE_EVENT_TOP = 0;
    public const int MODE_EVENT_REWARD_LIST = 1;

    [SerializeField] ButtonCtrl m_BossQuestButton;
    /// <summary>
    /// Only exposed through ChapterListBottomOffset; this class does not use it itself.
    /// </summary>
    [SerializeField] float m_ChapterListBottomOffset;
    [SerializeField] GameObject m_EventTopUI;
    [SerializeField] Text m_EventPointPrefixText_Top;
    [SerializeField] Text m_EventPointText_Top;
    [SerializeField] ButtonCtrl m_RewardListButton;
    [SerializeField] GameObject m_EventRewardListUI;
    [SerializeField] Text m_EventPointPrefixText_List;
    [SerializeField] Text m_EventPointText_List;

    /// <summary>
    /// Left null until Init runs, so Init must run before IsOpen, IsClose or any request that
    /// Update acts on.
    /// </summary>
    Animator m_Animator;
    bool m_OpenRq = false;
    bool m_CloseRq = false;

    /// <summary>
    /// Filled by SetTotalEventPoint with the point total as its only argument.
    /// </summary>
    string m_PointTextFormat;

    public float ChapterListBottomOffset { get { return m_ChapterListBottomOffset; } }

    // 初期化
    public void Init()
    {
        m_Animator = GetComponent<Animator>();

        // The same prefix goes to both views, so switching modes shows the same label.
        string prefixPointText = text_mast_Proxy.Get_string( "QUEST_EVENT_POINT_PREFIX_TEXT" );
        m_EventPointPrefixText_Top.text = prefixPointText;
        m_EventPointPrefixText_List.text = prefixPointText;
        m_PointTextFormat = text_mast_Proxy.Get_string( "QUEST_EVENT_POINT_TEXT" );

        m_RewardListButton.SetTitle( text_mast_Proxy.Get_string( "QUEST_EVENT_REWARD_LIST_BUTTON" ) );

        // デフォルト表示
        SetViewMode( MODE_EVENT_TOP );
        // Must follow the m_PointTextFormat assignment above, because the formatting reads that
        // field.
        SetTotalEventPoint( 0 );
    }

    /// <summary>
    /// イベントポイント表示
    /// </summary>
    /// <param name="eventPoint"></param>
    public void SetTotalEventPoint( int eventPoint )
    {
        // Both views are updated together, so the top and list views always show the same total.
        m_EventPointText_Top.text = string.Format( m_PointTextFormat, eventPoint );
        m_EventPointText_List.text = string.Format( m_PointTextFormat, eventPoint );
    }

    /// <summary>
    /// 表示モード変更
    /// </summary>
    /// <param name="mode"></param>
    public void SetViewMode( int mode )
    {
        // Exactly one of the two views is active after a valid mode.
        if ( mode == MODE_EVENT_TOP )
        {
            m_EventTopUI.SetActive( true );
            m_EventRewardListUI.SetActive( false );
        }
        else if ( mode == MODE_EVENT_REWARD_LIST )
        {
            m_EventTopUI.SetActive( false );
            m_EventRewardListUI.SetActive( true );
        }
    }

    /// <summary>
    /// ボスクエストボタン表示、非表示
    /// </summary>
    /// <param name="active"></param>
    public void SetActiveBossQuestButton( bool active )
    {
        m_BossQuestButton.gameObject.SetActive( active );
    }

    /// <summary>
    /// ボスクエストボタンコールバック
    /// </summary>
    /// <param name="callback"></param>
    public void SetBossQuestButtonCallback( System.Action callback )
    {
        m_BossQuestButton.SetOnPointerClickCallback( callback );
    }

    /// <summary>
    /// イベント報酬リストボタンコールバック
    /// </summary>
    /// <param name="callback"></param>
    public void SetRewardListButtonCallback( System.Action callback )
    {
        m_RewardListButton.SetOnPointerClickCallback( callback );
    }

    // 更新
    void Update()
    {
        if ( this.m_OpenRq == true )
        {
            // Open fires only from a settled CloseLoop state; the request waits through any
            // transition.
            if (this.IsClose() == true)
            {
                this.Open();
                this.m_OpenRq = false;
            }
        }

        if ( this.m_CloseRq == true )
        {
            if (this.IsOpen() == true)
            {
                this.Close();
                this.m_CloseRq = false;
            }
        }
    }

    //! 開く要求
    public void OpenRq()
    {
        // The latest request wins: opening cancels a pending close.
        this.m_OpenRq = true;
        this.m_CloseRq = false;
    }

    // 開いているか？
    public bool IsOpen()
    {
        if (m_Animator.IsInTransition(0) == true)
        {
            return false;
        }

        // OpenLoop is the resting state reached after the Open trigger and is the state a close
        // waits for.
        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("OpenLoop") == true)
        {
            return true;
        }

        return false;
    }

    // 開く
    public void Open()
    {
        m_Animator.SetTrigger("Open");
    }

    //! 閉じる要求
    public void CloseRq()
    {
        // Closing cancels a pending open, so Update acts only on the newest request.
        this.m_OpenRq = false;
        this.m_CloseRq = true;
    }

    // 閉じているか？
    public bool IsClose()
    {
        if (m_Animator.IsInTransition(0) == true)
        {
            return false;
        }

        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("CloseLoop") == true)
        {
            return true;
        }

        return false;
    }

    // 閉じる
    public void Close()
    {
        m_Animator.SetTrigger("Close");
    }

}
