/*
 * Shows a dialog listing every item-master entry of type "que" with the user's owned count, and it
 * lets the player pick one. Init builds that list and sums the counts. From the sum it chooses
 * either the message text with a Close button or the shop messages with Yes/No buttons, and then
 * it sizes the infinite scroll. The scroll calls OnPostSetupItems and then OnUpdateItem for each
 * row. Each row's click stores the row and item id before the content callback runs, so the caller
 * can read them through GetSelectedItemVo or GetSelectedItemId. OpenRq and CloseRq fire animator
 * triggers and push or pop the back-key callback, and IsOpen and IsClose poll the animator state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ActPointRecoverDialogCtrl : BaseDialogCtrl, IInfiniteScrollSetup
{
	#region InspectorFields
	
	[SerializeField]
	private InfiniteScroll m_InfiniteScroll					= null;				// 인피니티 스크롤
	
	[SerializeField]
	private ScrollRect m_ScrollRect							= null; 
	
	[SerializeField]
	private Animator m_Animator								= null;				// ダイアログアニメーター

	[SerializeField]
	private ButtonCtrl m_ButtonClose						= null;				// メインボタン：閉じる

	[SerializeField]
	private ButtonCtrl m_ButtonYes							= null;				// メインボタン：はい

	[SerializeField]
	private ButtonCtrl m_ButtonNo							= null;				// メインボタン：いいえ

	[SerializeField]
	private Text m_TextButtonClose							= null;				// テキスト：閉じるボタンラベル

	[SerializeField]
	private Text m_TextButtonYes							= null;				// テキスト：はいボタンラベル

	[SerializeField]
	private Text m_TextButtonNo							= null;				// テキスト：いいえボタンラベル

	[SerializeField] 
	private Text m_TextTitle								= null; 			// テキスト：タイトル

	[SerializeField]
	private Text m_TextMessage								= null;				// テキスト：メッセージ

	[SerializeField]
	private Text m_TextShopErrorMessage						= null;				// テキスト：メッセージ(ショップ・クエスト)

	[SerializeField]
	private Text m_TextShopMessage							= null;				// テキスト：メッセージ(ショップ)


	#endregion

	#region 即時初期化フィールド


	/// <summary>
	/// Called with no arguments after a row click has stored the selection.
	/// </summary>
	private Action									m_CallbackContent		= null;// コンテンツコールバック
	private Action									m_CallbackClose			= null;// 閉じる
	private Action									m_CallbackYes			= null;// はい
	/// <summary>
	/// Rebuilt on every Init; list indices are the scroll item indices used in OnUpdateItem.
	/// </summary>
	private List<ItemVO>							m_UserItems				= null;// アイテム情報
	private ActPointRecoverContentCtrl				m_SelectedContentCtrl	= null;// 選択したコンテンツ
	/// <summary>
	/// Stays null until a row is clicked.
	/// </summary>
	private string									m_SelectedItemId		= null;// 選択したアイテムID

	#endregion

	#region フィールド

	/// <summary>
	/// Only the open and close sounds check this flag; the button sounds always play.
	/// </summary>
	private bool									m_IsPlaySe				= false;// SE再生フラグ
	
	#endregion

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init( Action callbackContent, Action callbackYes, Action callbackClose ) 
	{
		// スクロールの移動を停止
		m_ScrollRect.StopMovement();

		m_CallbackContent		= callbackContent;
		m_CallbackYes			= callbackYes;
		m_CallbackClose			= callbackClose;

		// ボタン（テキスト）
		m_TextButtonClose.text	= text_mast_Proxy.Get_string( "TEXT_CLOSE" );
		m_TextButtonYes.text	= text_mast_Proxy.Get_string( "TEXT_YES" );
		m_TextButtonNo.text		= text_mast_Proxy.Get_string( "TEXT_NO" );

		// ユーザーアイテム情報取得
		m_UserItems = new List<ItemVO>();
		
		// Each master entry becomes an ItemVO, and its count and param are merged from the user
		// item list.
		List<item_mast_VO>	items	= item_mast_Proxy.GetItemsByItemType( "que" );
		
		for( int i = 0; i < items.Count; i++ )
		{
			ItemVO	itemVo = new ItemVO( items[i] );
			
			// The merge matches user entries with item_type "quest_key" and the same id. If
			// several match, the last one wins. With no match, the item keeps the count that the
			// ItemVO constructor gave it.
			for ( int j = 0; j < SVO.item_list.items.Count; j++)
			{
				if ( SVO.item_list.items[j].item_type.CompareTo("quest_key") == 0 && items[i].item_id == SVO.item_list.items[j].item_id) 
				{
					itemVo.SetCount(SVO.item_list.items[j].cnt);
					itemVo.SetParam(SVO.item_list.items[j].param);
				}
			}
			
			m_UserItems.Add( itemVo );
		}

		// ダイアログタイトル
		m_TextTitle.text = text_mast_Proxy.Get_string( "ACT_RECOVER_DIALOG_TITLE" );

		// 所持数
		int ownQuestKey = 0;

		for ( int i = 0; i < m_UserItems.Count; i++ )
		{
			// Owned counts are summed. For counts 0, 2 and 0 the total is 2, which shows the
			// message and Close button; an all-zero list shows the shop messages with Yes/No.
			ownQuestKey += m_UserItems[i].cnt;
		}

		// 所持数によってテキスト表示切替
		bool	isEnough	= ( ownQuestKey != 0 );

		m_TextMessage.gameObject.SetActive( isEnough );
		m_TextShopErrorMessage.gameObject.SetActive( !isEnough );
		m_TextShopMessage.gameObject.SetActive( !isEnough );

		if( isEnough )
		{
			m_TextMessage.text			= text_mast_Proxy.Get_string( "ACT_RECOVER_DIALOG_MESSAGE" );			// メッセージ
		}
		else
		{
			m_TextShopErrorMessage.text	= text_mast_Proxy.Get_string( "ACT_RECOVER_DIALOG_NOT_ENOUGH_ERROR_MESSAGE" );	// メッセージ(ショップ・クエスト)
			m_TextShopMessage.text		= text_mast_Proxy.Get_string( "ACT_RECOVER_DIALOG_NOT_ENOUGH_MESSAGE" );			// メッセージ(ショップ)
		}

		// The scroll is sized to the item count; indices outside the list are hidden in
		// OnUpdateItem.
		m_InfiniteScroll.InitForLimited( this, m_ScrollRect, m_UserItems.Count );

		// ボタン切替
		m_ButtonClose.gameObject.SetActive( isEnough );
		// Yes and No appear only when nothing is owned, and No shares the close handler.
		m_ButtonYes.gameObject.SetActive( !isEnough );
		m_ButtonNo.gameObject.SetActive( !isEnough );

		// ボタンコールバック
		m_ButtonClose.SetOnPointerClickCallback( OnClickCloseButton, null );
		m_ButtonYes.SetOnPointerClickCallback( OnClickYesButton, null );
		m_ButtonNo.SetOnPointerClickCallback( OnClickCloseButton, null );


		// Init resets the flag to true, so SetPlaySe(false) has effect only when called after
		// Init.
		m_IsPlaySe	= true;
	}

	/// <summary>
	/// 選択アイテム情報取得
	/// </summary>
	public ItemVO GetSelectedItemVo()
	{
		// Linear search by the stored id. If no row has been clicked, the id is null, CompareTo
		// gives nonzero for every item, and the method returns null.
		for( int i = 0; i < m_UserItems.Count; i++ )
		{
			if( m_UserItems[i].item_id.CompareTo( m_SelectedItemId ) == 0 )
			{
				return m_UserItems[i];
			}
		}
		
		return null;
	}

	/// <summary>
	/// 選択アイテムID取得
	/// </summary>
	public string GetSelectedItemId()
	{
		return m_SelectedItemId;
	}

	/// <summary>
	/// SE再生フラグ設定
	/// </summary>
	public void SetPlaySe( bool isPlaySe )
	{
		m_IsPlaySe	= isPlaySe;
	}

	/// <summary>
	/// アクティブ設定
	/// </summary>
	public void SetActive( bool active )
	{
		gameObject.SetActive( active );
	}

	private void Update()
	{
		// 開ききっていない時はスクロールをリセットする

		if ( !IsOpen())
		{
			// Until the open animation reaches its loop state, each frame stops scroll inertia and
			// pins the content's y position to 0.
			m_ScrollRect.StopMovement();
			var content		= m_ScrollRect.content;
			var localPos	= content.anchoredPosition;
			localPos.y		= 0;
			content.anchoredPosition = localPos;
		}
	}

	/// <summary>
	/// IInfiniteScrollSetup
	/// </summary>
	public void OnPostSetupItems()
	{
		// The row update handler is attached only after the scroll has finished its own setup.
		m_InfiniteScroll.onUpdateItem.AddListener( OnUpdateItem );
	}

	// コンテンツ更新
	public void OnUpdateItem( int itemIndex, GameObject obj )
	{
		// Recycled row objects whose index falls outside the list are hidden.
		if( itemIndex < 0 || itemIndex >= m_UserItems.Count )
		{// インデックス範囲外はスキップ
			obj.SetActive( false );
			return;
		}
		
		obj.SetActive( true );
		
		ActPointRecoverContentCtrl content = obj.GetComponent<ActPointRecoverContentCtrl>();

		// Reruns the row's Init with the item at this index. The click lambda stores the row and
		// id before the content callback, so the callback can read the selection.
		content.Init( m_UserItems[itemIndex], ( _content, _itemId ) =>
		{
			m_SelectedContentCtrl = _content;
			m_SelectedItemId		= _itemId;
			m_CallbackContent();
		} );
	}

	/// <summary>
	/// 選択コンテンツのストック数を使用後の数で更新
	/// </summary>
	public void UpdateSelectedContent()
	{
		for ( int i = 0; i < m_UserItems.Count; i ++ )
		{
			// Copies cntAfter into the first item whose id matches the result, then refreshes the
			// display of the last clicked row.
			if ( m_UserItems[i].item_id.CompareTo(SVO.user_data.questkeyResult.itemId) == 0 )
			{
				m_UserItems[i].cnt = SVO.user_data.questkeyResult.cntAfter;

				m_SelectedContentCtrl.UpdateStock();

				break;
			}
		}
	}

	/// <summary>
	/// ダイアログを開く
	/// </summary>
	public void OpenRq()
	{
		// 表示設定
		m_Animator.SetTrigger( "Open" );

		// SE再生
		if( m_IsPlaySe )
		{
			// Every OpenRq pushes a back-key callback that CloseRq pops, so the two calls must
			// stay paired.
			SA.m_SoundManagerCtrl.PlayCommonSE( 5 ); // ダイアログを開く
		}
		
		// Androidバックキー登録
		SA.m_AndroidBackKeyCtrl.PushBackKeyCallback( OnClickCloseButton );
	}

	/// <summary>
	/// 開ききっているかどうか
	/// </summary>
	public bool IsOpen()
	{
		// Returns true only when layer 0 is not in a transition and is playing OpenLoop; the whole
		// open animation therefore reads as not open.
		if( m_Animator.IsInTransition(0) )
		{
			return false;
		}

		// 待機モーションを再生中
		if( m_Animator.GetCurrentAnimatorStateInfo(0).IsName("OpenLoop") )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// ダイアログを閉じる
	/// </summary>
	public void CloseRq()
	{
		m_Animator.SetTrigger( "Close" );

		// SE再生
		if( m_IsPlaySe )
		{
			SA.m_SoundManagerCtrl.PlayCommonSE( 6 ); // ダイアログを閉じる
		}

		SA.m_AndroidBackKeyCtrl.PopBackKeyCallback();
	}

	/// <summary>
	/// 閉じきっているかどうか
	/// </summary>
	public bool IsClose()
	{
		// Mirrors IsOpen, but checks the CloseLoop state.
		if( m_Animator.IsInTransition(0) )
		{
			return false;
		}
		
		// 待機モーションを再生中
		if( m_Animator.GetCurrentAnimatorStateInfo(0).IsName("CloseLoop") )
		{
			return true;
		}
		
		return false;
	}

//================================================
// コールバック
//================================================

	/// <summary>
	/// 閉じるボタン押下時コールバック
	/// </summary>
	private void OnClickCloseButton()
	{
		// With no callback set, the button does nothing and plays no sound; otherwise the sound
		// plays after the callback.
		if( m_CallbackClose == null )
		{
			return;
		}

		m_CallbackClose();
		SA.m_SoundManagerCtrl.PlayCommonSE( 1 );
	}

	/// <summary>
	/// 決定ボタン押下時コールバック
	/// </summary>
	private void OnClickYesButton()
	{
		if( m_CallbackYes == null )
		{
			return;
		}

		m_CallbackYes();
		SA.m_SoundManagerCtrl.PlayCommonSE( 0 );
	}

}
