/*
 * Shows the event-point reward list for one event in a limited infinite scroll and slides it in
 * and out with an Animator. Init finds the chapter in SVO.event_chapters whose event_id matches
 * and binds its event_point_rewards. The first successful Init builds the scroll, and later ones
 * refresh it. Each visible row gets its QuestEventRewardCtrl initialized with the reward at its
 * index. Open and close requests are carried out by Update once the Animator rests in FrameOutLoop
 * or FrameInLoop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 報酬リスト
public class QuestEventRewardListCtrl : MonoBehaviour, IInfiniteScrollSetup
{
    [SerializeField] InfiniteScroll m_InfiniteScroll;
    [SerializeField] CustomScrollRect m_ScrollRect;

    /// <summary>
    /// Points at the chapter's own reward list, not a copy.
    /// </summary>
    List<ScenarioEventPointRewardVO> m_RewardList;

    bool m_IsInitialized;

    Animator m_Animator;
    bool m_OpenRq;
    bool m_CloseRq;

    public bool IsInitialized { get { return m_IsInitialized; } }

    // 初期化
    void Awake()
    {
        m_Animator = GetComponent<Animator>();
        m_IsInitialized = false;
    }

    // 初期化
    public void Init( string event_id )
    {
        // 選択中のイベントの情報を取得する
        int index = -1;
        // Takes the first chapter whose event_id matches.
        for ( int i = 0; i < SVO.event_chapters.Count; i++ )
        {
            if ( SVO.event_chapters[i].event_id != event_id ) { continue; }
            index = i;
            break;
        }

        // With no matching event, nothing changes, and the list and scroll keep their previous
        // contents.
        if ( index < 0 ) { return; }

        m_RewardList = SVO.event_chapters[index].event_point_rewards;

        if ( m_IsInitialized == false )
        {
            // The first bind creates the items; later calls reuse them with the new count.
            m_InfiniteScroll.InitForLimited( this, m_ScrollRect, m_RewardList.Count );
            m_IsInitialized = true;
        }
        else
        {
            // リスト再取得
            m_InfiniteScroll.UpdateList( this, m_ScrollRect.content, m_RewardList.Count, true );
        }
    }

    // インスタンス生成時
    public void OnPostSetupItems()
    {
        m_InfiniteScroll.onUpdateItem.AddListener( OnUpdateItem );
    }

    // アイテム更新
    public void OnUpdateItem( int itemIndex, GameObject obj )
    {
        // Recycled items past the end of the list are hidden.
        if ( itemIndex < 0 || itemIndex >= m_RewardList.Count )
        {
            obj.SetActive( false );
            return;
        }

        var rewardCtrl = obj.GetComponent<QuestEventRewardCtrl>();

        obj.SetActive( true );
        // Rows are recycled, so Init refreshes every field and color on the reused
        // QuestEventRewardCtrl.
        rewardCtrl.Init( m_RewardList[itemIndex] );
    }

    // 更新
    void Update()
    {
        if ( this.m_OpenRq == true )
        {
            // Open fires only from a settled FrameOutLoop state, so a request made mid-animation
            // waits.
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
    }

    // 開く要求
    public void OpenRq()
    {
        // The latest request wins: opening cancels a pending close.
        this.m_OpenRq = true;
        this.m_CloseRq = false;
    }
    // 開いているか？
    public bool IsOpen()
    {
        if ( m_Animator.IsInTransition( 0 ) == true ) { return false; }
        if ( m_Animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "FrameInLoop" ) == true ) { return true; }
        return false;
    }
    // 開く
    public void Open()
    {
        m_Animator.SetTrigger( "FrameIn" );
    }

    // 閉じる要求
    public void CloseRq()
    {
        this.m_OpenRq = false;
        this.m_CloseRq = true;
    }
    // 閉じているか？
    public bool IsClose()
    {
        if ( m_Animator.IsInTransition( 0 ) == true ) { return false; }
        if ( m_Animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "FrameOutLoop" ) == true ) { return true; }
        return false;
    }
    // 閉じる
    public void Close()
    {
        m_Animator.SetTrigger( "FrameOut" );
    }
}
