/*
 * Runs the dialog for sorting and filtering the follow list. OpenSortDialog copies the owner's
 * applied FollowSortVO into a private editing copy, the checkbox handlers change only that copy,
 * and CopyTempSortVOToSVO writes it back and reports whether anything changed. SortList returns a
 * sorted new list for any given FollowSortVO, using comparer pairs where the descending one
 * negates its ascending twin and ties fall back to user id. Opening and closing go through request
 * flags that Update turns into Animator triggers once the opposite loop state is reached, and it
 * then runs an optional completion callback. Init must run first because it stores the owner.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using SakashoAPI;

public class FollowSortDialogCtrl : BaseDialogCtrl
{

	[SerializeField]
	[Header("開閉アニメーター")]
	private Animator m_Animator;

	/// <summary>
	/// 並び替え/表示の種類
	/// </summary>
	public enum SortType
	{
		// プレイヤーレベル
		PlayerLv,
		// 愛刀巫剣レベル
		FavoriteCharaLv,
		// 最終ログイン
		LastLogin,
		// フォローの登録順
		FollowRegistationOrder,
		/// <summary>
		/// Max equals the number of real sort kinds and sizes the button and text arrays; Non sits
		/// after it, outside that index range.
		/// </summary>
		Max,
		Non,
	}

	private enum CheckBoxType
	{
		/// <summary>
		/// Indexes into m_CheckBoxSprites: On is 0, Off is 1.
		/// </summary>
		On,
		Off,
		Max,
	}

	[SerializeField]
	[Header("チェックボックスの画像/ 0:ON 1:OFF")]
	private Sprite[] m_CheckBoxSprites				= new Sprite[(int)CheckBoxType.Max];

	// 何でソートするかボタン
	[SerializeField]
	[Header("並び替えチェックボックスボタン/ 0:プレイヤーLv 1:愛刀巫剣Lv 2:最終ログイン 3:フォロー登録順")]
	private ButtonCtrl[] m_SortCheckBoxButtons		= new ButtonCtrl[(int)SortType.Max];
	// チェックボックスの文言
	[SerializeField]
	[Header("並び替えチェックボックスボタンテキスト/ 0:プレイヤーLv 1:愛刀巫剣Lv 2:最終ログイン 3:フォロー登録順")]
	private Text[] m_SortCheckBoxButtonTexts		= new Text[(int)SortType.Max];

	[SerializeField]
	[Header("並び替え方法選択タイトルテキスト")]
	private Text m_SortSelectorTitle;

	// 表示ON/OFF
	public enum SwitchViewType
	{
		// ブラックリスト登録者の表示
		BlockList,
		/// <summary>
		/// Max sizes the switch-view arrays, which have one entry for the block list.
		/// </summary>
		Max,
		Non,
	}
	[SerializeField]
	[Header("表示 ON/OFFチェックボックスボタン/ 0:ブラックリスト")]
	private ButtonCtrl[] m_SwitchViewCheckBoxButtons = new ButtonCtrl[(int)SwitchViewType.Max];

	// チェックボックスの文言
	[SerializeField]
	[Header("表示 ON/OFFチェックボックスボタンテキスト/ 0:ブラックリスト")]
	private Text[] m_SwitchViewCheckBoxButtonTexts = new Text[(int)SwitchViewType.Max];

	[SerializeField]
	[Header("並び替え方法選択タイトルテキスト")]
	private Text m_DisplaySelectorTitle;

	[SerializeField]
	[Header("戻るボタン")]
	private ButtonCtrl m_BackButton;
	public ButtonCtrl backButton { get { return m_BackButton; } }

	[SerializeField]
	[Header("リセットボタン")]
	private ButtonCtrl m_ResetButton;
	public ButtonCtrl resetButton { get { return m_ResetButton; } }

	[SerializeField]
	[Header("決定ボタン")]
	private ButtonCtrl m_EnterButton;
	public ButtonCtrl enterButton { get { return m_EnterButton; } }

	[SerializeField]
	[Header("フォロー登録順文字")]
	private GameObject m_FollowRegistationOrder;

	/// <summary>
	/// The owner whose m_FollowSortVO holds the applied settings; set by Init and read by
	/// OpenSortDialog and CopyTempSortVOToSVO.
	/// </summary>
	private SQ_FollowCtrl m_SQ_FollowCtrl;

	/// <summary>
	/// 開閉処理が終わった時に呼ぶコールバック.
	/// AndroidBackキーとかは通っていないので、呼びたかったら中で書いてください.
	/// </summary>
	private Action m_OnAnimComplete;

	/// <summary>
	/// Pending animation requests; OpenRq and CloseRq each set one and clear the other, and Update
	/// clears a flag once its trigger is sent.
	/// </summary>
	bool m_OpenRq;
	bool m_CloseRq;

	/// <summary>
	/// Set with each request so Update can run m_OnAnimComplete when the matching loop state is
	/// reached; cleared at once when there is no callback.
	/// </summary>
	bool m_OpenCompleteRq;
	bool m_CloseCompleteRq;

	// 現在作成中の並び替えパターン
	private FollowSortVO	m_EditingFollowSortVO;

	/// <summary>
	/// Must run before OpenSortDialog, which dereferences the stored owner; it also loads every
	/// label string by text key.
	/// </summary>
	public void Init( SQ_FollowCtrl sq_FollowCtrl )
	{
		m_SQ_FollowCtrl = sq_FollowCtrl;

		m_SortSelectorTitle.text = text_mast_Proxy.Get_string("FOLLOW_SORT_KIND");
		m_SortCheckBoxButtonTexts[(int)SortType.PlayerLv].text				= text_mast_Proxy.Get_string("PLAYER_LEVEL");
		m_SortCheckBoxButtonTexts[(int)SortType.FavoriteCharaLv].text		= text_mast_Proxy.Get_string("FOLLOW_FAVORITE_CHARA_LV");
		m_SortCheckBoxButtonTexts[(int)SortType.LastLogin].text				= text_mast_Proxy.Get_string("FOLLOW_LAST_LOGIN_TIME");
		m_SortCheckBoxButtonTexts[(int)SortType.FollowRegistationOrder].text		= text_mast_Proxy.Get_string("FOLLOW_REGISTASION_ORDER");

		m_DisplaySelectorTitle.text = text_mast_Proxy.Get_string("FOLLOW_DISPLAY_ON/OFF");
		m_SwitchViewCheckBoxButtonTexts[(int)SwitchViewType.BlockList].text = text_mast_Proxy.Get_string("FOLLOW_DISPLAY_BLACKLIST_RAGISTRATION");
	}

	protected override void Awake()
	{
		base.Awake();

		// Created here so SetDisplays and the checkbox handlers always have a copy to edit, even
		// before the first OpenSortDialog.
		m_EditingFollowSortVO = new FollowSortVO();
	}

	/// <summary>
	/// ダイアログを開く.
	/// </summary>
	public void OpenSortDialog()
	{
		// 本当の並び替えパターンを 編集中のパターンへコピー.
		m_EditingFollowSortVO.Copy( m_SQ_FollowCtrl.m_FollowSortVO );

		//フォロー順は「フォロー」タブと「フォロワー」タブのみ表示する.
		if( m_SQ_FollowCtrl.GetViewTabType() == FollowUICtrl.FollowViewType.NowChatting ||
			m_SQ_FollowCtrl.GetViewTabType() == FollowUICtrl.FollowViewType.Follower )
		{
			// The registration-order label and checkbox are shown only on the NowChatting and
			// Follower tabs and hidden on every other tab.
			m_FollowRegistationOrder.SetActive(true);
			m_SortCheckBoxButtons[(int)SortType.FollowRegistationOrder].gameObject.SetActive(true);
		}else
		{
			m_FollowRegistationOrder.SetActive(false);
			m_SortCheckBoxButtons[(int)SortType.FollowRegistationOrder].gameObject.SetActive(false);
		}

		// 現在作成中のパターンに合わせてボタンを更新.
		SetDisplays();

		// The checkboxes are refreshed before the open animation, so the dialog appears with the
		// current choices.
		OpenRq();
	}

	/// <summary>
	/// 表示Sort用VOをリセットする
	/// </summary>
	public void ResetEditingSortVO()
	{
		// A fresh default VO throws away the edits; the owner's applied settings stay unchanged
		// until CopyTempSortVOToSVO runs.
		m_EditingFollowSortVO = new FollowSortVO();

		//更新
		SetDisplays();
	}

	/// <summary>
	/// 内部変数に合わせてボタンのON/OFF表示を更新.
	/// </summary>
	public void SetDisplays()
	{
		// チェックボタンのソート順
		for( int i = 0; i < m_SortCheckBoxButtons.Length; i++ )
		{
			// チェックされている所は ON にする。
			if( i == m_EditingFollowSortVO.m_SortKind )
			{
				// The selected kind shows the On sprite and is made non-interactive so it cannot
				// be pressed again; every other kind is Off and can be pressed.
				m_SortCheckBoxButtons[i].SetImageSprite( m_CheckBoxSprites[(int)CheckBoxType.On] );
				m_SortCheckBoxButtons[i].SetInteractiveNoChangeColor( false );
			}else
			// チェックされていなかったら OFF にする。
			{
				m_SortCheckBoxButtons[i].SetImageSprite( m_CheckBoxSprites[(int)CheckBoxType.Off] );
				m_SortCheckBoxButtons[i].SetInteractiveNoChangeColor( true );
			}
		}

		for( int i = 0; i < m_SwitchViewCheckBoxButtons.Length; i++ )
		{
			// m_ViewFilter is read by button index, so it needs at least as many entries as there
			// are switch-view buttons.
			if( m_EditingFollowSortVO.m_ViewFilter[i] == true )
			{
				m_SwitchViewCheckBoxButtons[i].SetImageSprite( m_CheckBoxSprites[(int)CheckBoxType.On] );
			}else
			{
				m_SwitchViewCheckBoxButtons[i].SetImageSprite( m_CheckBoxSprites[(int)CheckBoxType.Off] );
			}
		}
	}

	/// <summary>
	/// SortCheckBoxのtypeのボタンを取得.
	/// </summary>
	/// <returns>The sort check box button.</returns>
	public ButtonCtrl GetSortCheckBoxButton( SortType type )
	{
		return m_SortCheckBoxButtons[(int)type];
	}

	/// <summary>
	/// ViewFilterのtypeのボタンを取得.
	/// </summary>
	/// <returns>The switch view check box button.</returns>
	public ButtonCtrl GetSwitchViewCheckBoxButton( SwitchViewType type )
	{
		return m_SwitchViewCheckBoxButtons[(int)type];
	}

	/// <summary>
	/// 何でソートするか (チェックボックス) で押されたTypeがOnになる
	/// </summary>
	/// <param name="type">Type.</param>
	public void SetSelectSortCheckBoxActive( SortType type )
	{
		// 表示Vo仮へ 押されたTypeを入れる
		m_EditingFollowSortVO.m_SortKind = (int)type;

		// すべてのチェックボックスをOFFにする
		for( int i = 0; i < m_SortCheckBoxButtons.Length; i++ )
		{
			// Same result as SetDisplays for the sort kinds, but only the sort checkboxes are
			// redrawn; the view filters are not touched.
			if( i != (int)type )
			{
				// チェックボックスOFF
				m_SortCheckBoxButtons[i].SetImageSprite( m_CheckBoxSprites[(int)CheckBoxType.Off] );
				m_SortCheckBoxButtons[i].SetInteractiveNoChangeColor(true);
			}
		}
		// チェックボックスON
		m_SortCheckBoxButtons[(int)type].SetImageSprite( m_CheckBoxSprites[(int)CheckBoxType.On] );
		m_SortCheckBoxButtons[(int)type].SetInteractiveNoChangeColor(false);
	}

	/// <summary>
	/// 何で絞るか (チェックボックス) で押されたTypeがOnになる
	/// </summary>
	/// <param name="type">Type.</param>
	public void SetSelectSwitchViewCheckBoxActive(SwitchViewType type)
	{
		// Switch View をオンオフにする。
		if( m_EditingFollowSortVO.m_ViewFilter[(int)type] == true )
		{
			// Each press flips the single filter flag and its sprite, independent of the sort
			// choice.
			m_EditingFollowSortVO.m_ViewFilter[ (int)type ] = false;

			m_SwitchViewCheckBoxButtons[(int)type].SetImageSprite( m_CheckBoxSprites[(int)CheckBoxType.Off] );
		}else
		{
			m_EditingFollowSortVO.m_ViewFilter[ (int)type ] = true;

			m_SwitchViewCheckBoxButtons[(int)type].SetImageSprite( m_CheckBoxSprites[(int)CheckBoxType.On] );
		}
	}

	/// <summary>
	/// リストをソートする
	/// </summary>
	public List<FollowDataVO> SortList( FollowSortVO followSortVO, List<FollowDataVO> targetList )
	{
		// Sorts a copy, so targetList keeps its order; a kind outside the four cases (such as Non)
		// returns the copy unsorted.
		List<FollowDataVO> spReturnList = new List<FollowDataVO>( targetList );

		switch( (SortType)followSortVO.m_SortKind )
		{
			case SortType.PlayerLv:
			{
				// Mode 0 selects the D_ comparer, which puts larger values first; any other mode
				// uses the A_ comparer, smaller first. Ranks 5, 12, 8 become 12, 8, 5 with mode 0.
				if( followSortVO.m_SortOrderMode==0 )//アップ
				{
					spReturnList.Sort( D_SORT_KIND_PLAYERLV );
				}else//ダウン
				{
					spReturnList.Sort( A_SORT_KIND_PLAYERLV );
				}
				break;
			}
			case SortType.FavoriteCharaLv:
			{
				if( followSortVO.m_SortOrderMode==0 )//アップ
				{
					spReturnList.Sort( D_SORT_KIND_FAVCHARALV );
				}else//ダウン
				{
					spReturnList.Sort( A_SORT_KIND_FAVCHARALV );
				}
				break;
			}
			case SortType.LastLogin:
			{
				if( followSortVO.m_SortOrderMode==0 )//アップ
				{
					spReturnList.Sort( D_SORT_KIND_LASTLOGIN );
				}else//ダウン
				{
					spReturnList.Sort( A_SORT_KIND_LASTLOGIN );
				}
				break;
			}
			case SortType.FollowRegistationOrder:
			{
				if( followSortVO.m_SortOrderMode==0 )//アップ
				{
					spReturnList.Sort( D_SORT_KIND_FOLLOWORDER );
				}else//ダウン
				{
					spReturnList.Sort( A_SORT_KIND_FOLLOWORDER );
				}
				break;
			}
		}

		return spReturnList;
	}


	/// <summary>
	/// 基本ソート
	/// </summary>
	/// <returns>The sort.</returns>
	/// <param name="first">First.</param>
	/// <param name="second">Second.</param>
	private int Base_Sort( long first, long second )
	{
		// Returns only -1, 0 or 1 by comparing, so no long difference has to fit into an int.
		if( first > second )
		{
			return 1;
		}else
		if( first < second )
		{
			return -1;
		}

		return 0;
	}

	// ユーザーページの並び順(プレイヤーレベル▲)
	private int A_SORT_KIND_PLAYERLV(FollowDataVO a, FollowDataVO b)
	{
		int diff = Base_Sort( a.rank, b.rank );

		//プレイヤーレベルが同じだったら元の順番通りになるように並び替える.
		if( diff == 0 )
		{
			// List.Sort is not stable, so equal ranks are ordered by ascending user id, giving the
			// same order every time.
			return A_SORT_KIND_ID(a, b);
		}

		return diff;
	}

	// プレイヤーレベル▼
	private int D_SORT_KIND_PLAYERLV(FollowDataVO a, FollowDataVO b)
	{
		// Negating the whole result also reverses the user id tie-break, so among equal ranks the
		// higher user id comes first.
		return A_SORT_KIND_PLAYERLV(a, b) * -1;
	}

	// ユーザーページの並び順(愛刀巫剣レベル▲)
	private int A_SORT_KIND_FAVCHARALV(FollowDataVO a, FollowDataVO b)
	{
		// Reads favorite_chara on both items, so each item in the list must carry one.
		int diff = Base_Sort( a.favorite_chara.level, b.favorite_chara.level );

		//愛刀巫剣情報が同じだったら元の順番通りになるように並び替える.
		if( diff == 0 )
		{
			return A_SORT_KIND_ID(a, b);
		}

		return diff;
	}

	// 愛刀巫剣レベル▼
	private int D_SORT_KIND_FAVCHARALV(FollowDataVO a, FollowDataVO b)
	{
		return A_SORT_KIND_FAVCHARALV(a, b) * -1;
	}

	// ユーザーページの並び順(最終ログイン▲)
	private int A_SORT_KIND_LASTLOGIN(FollowDataVO a, FollowDataVO b)
	{
		// Compares raw Unix times, so a larger value means a more recent login.
		int diff = Base_Sort( a.last_login_dt, b.last_login_dt );

		//時間情報が同じだったら元の順番通りになるように並び替える.
		if( diff == 0 )
		{
			return A_SORT_KIND_ID(a, b);
		}

		return diff;
	}

	// 最終ログイン▼
	private int D_SORT_KIND_LASTLOGIN(FollowDataVO a, FollowDataVO b)
	{
		return A_SORT_KIND_LASTLOGIN(a, b) * -1;
	}

	// ユーザーページの並び順(フォローの登録順▲)
	private int A_SORT_KIND_FOLLOWORDER(FollowDataVO a, FollowDataVO b)
	{
		// follow_dt is compared as a raw number, larger being later, like last_login_dt.
		int diff = Base_Sort( a.follow_dt, b.follow_dt );

		//時間情報が同じだったら元の順番通りになるように並び替える.
		if( diff == 0 )
		{
			return A_SORT_KIND_ID(a, b);
		}

		return diff;
	}

	// フォローの登録順▼
	private int D_SORT_KIND_FOLLOWORDER(FollowDataVO a, FollowDataVO b)
	{
		return A_SORT_KIND_FOLLOWORDER(a, b) * -1;
	}

	/// <summary>
	/// UserIDUp
	/// </summary>
	/// <returns>Comparison result of the user ids.</returns>
	/// <param name="a">The first data.</param>
	/// <param name="b">The second data.</param>
	private int A_SORT_KIND_ID( FollowDataVO a, FollowDataVO b )
	{
		// Returns 0 only for equal user ids, which this tie-break leaves in no fixed order.
		return Base_Sort( a.user_id, b.user_id );
	}

	/// <summary>
	/// 編集中のソートVOを正規のソートVOにコピー、無変更ならtrueを返す
	/// </summary>
	/// <returns><c>true</c> if nothing was changed; otherwise, <c>false</c>.</returns>
	public bool CopyTempSortVOToSVO()
	{
		// Starts as unchanged; any differing field clears it, but the copy below happens either
		// way.
		bool result = true;

		// 裏でどのパターンを選んだか編集
		if( m_EditingFollowSortVO.m_SortKind != m_SQ_FollowCtrl.m_FollowSortVO.m_SortKind )
		{
			result = false;
		}

		// 整列順序（A-Z）
		if( m_EditingFollowSortVO.m_SortOrderMode != m_SQ_FollowCtrl.m_FollowSortVO.m_SortOrderMode )
		{
			result = false;
		}

		// Loops over the editing copy's filter count, so the applied VO's filter list must be at
		// least that long.
		for( int i=0; i<m_EditingFollowSortVO.m_ViewFilter.Count; i++ )
		{
			if( m_EditingFollowSortVO.m_ViewFilter[i] != m_SQ_FollowCtrl.m_FollowSortVO.m_ViewFilter[i] )
			{
				result = false;
			}
		}

		// コピー：編集中のパターン　→　本当のパターン
		m_SQ_FollowCtrl.m_FollowSortVO.Copy( m_EditingFollowSortVO );

		return result;
	}

	/// <summary>
	/// アニメーションが終わいたら onComplete を実行
	/// </summary>
	/// <param name="onComplete">On complete.</param>
	public void OpenRq( Action onComplete=null )
	{
		// Plays the open sound at request time, before the animation actually starts.
		SA.m_SoundManagerCtrl.PlayCommonSE( CommonSE.TYPE.MENU_OPEN );

		//BackKeyリストにCloseをつむ.
		SA.m_AndroidBackKeyCtrl.PushBackKeyCallback( () =>
		{
			SA.m_SoundManagerCtrl.PlayCommonSE( CommonSE.TYPE.MENU_CANCEL );
			CloseRq();
		});

		m_OpenRq = true;
		m_CloseRq = false;
		// Open and close share m_OnAnimComplete, so the latest request's callback replaces any
		// earlier one.
		m_OnAnimComplete = onComplete;
		m_OpenCompleteRq = true;
	}

	public bool IsOpen()
	{
		// A transition counts as not open, which keeps close requests and open callbacks waiting.
		if( m_Animator.IsInTransition(0) == true )
		{
			return false;
		}
		if( m_Animator.GetCurrentAnimatorStateInfo(0).IsName("OpenLoop")==true )
		{
			return true;
		}
		return false;
	}
	public void Open()
	{
		m_Animator.SetTrigger("Open");
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public void CloseRq( Action onComplete=null )
	{
		//BackKeyリストをポップ.
		SA.m_AndroidBackKeyCtrl.PopBackKeyCallback();

		m_OpenRq = false;
		m_CloseRq = true;
		// Replaces whatever callback OpenRq stored, since both directions use the same field.
		m_OnAnimComplete = onComplete;
		m_CloseCompleteRq = true;
	}

	public bool IsClose()
	{
		if( m_Animator.IsInTransition(0) == true )
		{
			return false;
		}
		if( m_Animator.GetCurrentAnimatorStateInfo(0).IsName("CloseLoop")==true )
		{
			return true;
		}
		return false;
	}
	public void Close()
	{
		m_Animator.SetTrigger("Close");
	}

	private void Update()
	{
		//「開く」リクエストがあったとき、「閉じる」状態になってたらOpenAnimationさせる.
		if( m_OpenRq )
		{
			// Open waits for CloseLoop, so a request made while the dialog is still closing takes
			// effect once the close finishes.
			if( IsClose() == true )
			{
				Open();
				m_OpenRq = false;
			}
		}
		if( m_CloseRq )
		{
			if( IsOpen() == true )
			{
				Close();
				m_CloseRq = false;
			}
		}

		//開く動きが終わったらコールバックを呼ぶ
		if( m_OpenCompleteRq == true )
		{
			// The callback runs on the first frame IsOpen is true and is then cleared, so it fires
			// only once.
			if( m_OnAnimComplete != null )
			{
				//実行状態になったら呼ぶ.
				bool spActiveFlag = IsOpen();
				if( spActiveFlag == true )
				{
					m_OnAnimComplete();
					m_OnAnimComplete = null;
					m_OpenCompleteRq = false;
				}
			}else
			{
				//コールバック無いならスルー.
				m_OpenCompleteRq = false;
			}
		}
		//閉じる動きが終わったらコールバックを呼ぶ
		if( m_CloseCompleteRq == true )
		{
			// Same rule for closing: the callback runs once, on the first frame IsClose is true.
			if( m_OnAnimComplete != null )
			{
				//実行状態になったら呼ぶ.
				bool spActiveFlag = IsClose();
				if( spActiveFlag == true )
				{
					m_OnAnimComplete();
					m_OnAnimComplete = null;
					m_CloseCompleteRq = false;
				}
			}else
			{
				//コールバック無いならスルー.
				m_CloseCompleteRq = false;
			}
		}
	}
}
