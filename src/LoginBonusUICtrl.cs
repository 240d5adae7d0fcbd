/*
 * Drives the login bonus board and the campaign panel. Init reads the current sheet, turns its
 * progress text into m_ProgressDay and fills one icon per day via SetInformation, marking earlier
 * days as taken. Refresh repoints m_NowSheetVo to the next sheet and refills the icons with no
 * taken marks. The campaign Init methods fill a separate icon controller and description instead,
 * and EnabledUIRoot chooses which root is visible. OpenRq and CloseRq play slide animations and
 * clear isAnimating after a fixed wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>ログインボーナスUI用クラス</summary>
public class LoginBonusUICtrl : MonoBehaviour {
	/// <summary>アイコン配置場所</summary>
	[SerializeField] private Transform m_IconParent;

	/// <summary>キャンペーンアイコン配置場所</summary>
	[SerializeField] private Transform m_CampaignParent;

	/// <summary>キャンペーン説明文</summary>
	[SerializeField] private Text m_CampaignDesc;

	/// <summary>キャンペーンタイトル</summary>
	[SerializeField] private Text m_CampaignTitle;

	/// <summary>ログインボーナス名タイトル</summary>
	[SerializeField] private Text m_Title;

	/// <summary>ログインボーナスに関するルート</summary>
	[SerializeField] private GameObject m_LoginBonusRoot;

	/// <summary>キャンペーンに関するルート</summary>
	[SerializeField] private GameObject m_CampaignBonusRoot;

	/// <summary>アニメーター</summary>
	[SerializeField] private Animator m_Animator;
	/// <summary>アイテムアイコンpfb</summary>
	[SerializeField] private List<LoginBonusIcon> m_ItemBoxIconCtrls;
	/// <summary>キャンペーンアイコンのコントローラ</summary>
	[SerializeField] private LoginBonusCampaignCtrl m_LoginBonusCampaignCtrl;

	//アニメーション
	private WaitForSeconds m_WaitTime = new WaitForSeconds( OutGameConst.loginBonusBGAnimationSpan );

	/// <summary> 今月のログインボーナスデータ </summary>
	private LoginBonusSheetVO m_NowSheetVo;

	/// <summary> ログインボーナスの進捗日 </summary>
	private int m_ProgressDay;

	/// <summary>
	/// True while a slide started by OpenRq or CloseRq is within its fixed wait.
	/// </summary>
	public bool isAnimating { get; private set; }

	/// <summary>
	/// True if any assigned day icon is still playing its mark animation; null entries are skipped.
	/// </summary>
	public bool isMarkisAnimating {
		get {
			for( int i = 0; i < m_ItemBoxIconCtrls.Count; i++ ) {
				if( m_ItemBoxIconCtrls[i] == null ) {
					continue;
				}
				if( m_ItemBoxIconCtrls[i].isAnimating ) {
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Exactly one of the two roots is active: the board for a login bonus, otherwise the campaign
	/// root.
	/// </summary>
	public void EnabledUIRoot( bool isLoginBonus ) {
		m_LoginBonusRoot.SetActive( isLoginBonus );
		m_CampaignBonusRoot.SetActive( ( !isLoginBonus ) );
	}

	//=========================================================================
	// private モデルが解放された時の処理
	//=========================================================================

	/// <summary>モデルが解放された時の処理</summary>
	private void OnDestroy() {
		m_Animator = null;

		// Destroys each icon's object and then empties the list; entries that are already null are
		// skipped.
		for( int i = 0; i < m_ItemBoxIconCtrls.Count; i++ ) {
			if( m_ItemBoxIconCtrls[i] == null ) {
				continue;
			}
			Destroy( m_ItemBoxIconCtrls[i].gameObject );
			m_ItemBoxIconCtrls[i] = null;
		}
		m_ItemBoxIconCtrls.Clear();
		m_ItemBoxIconCtrls = null;
	}

	public void Init() {
		m_NowSheetVo = SVO.user_data.loginBonusVo.loginBonusSheet;
		SetProgressDay();
		m_Title.text = MemberProxy.GetLoginBonusName( m_NowSheetVo.sheet_id );

		// Icon index i shows day i + 1, so index 0 is day 1 and index 6 is day 7.
		for( int i = 0; i < m_ItemBoxIconCtrls.Count; i++ ) {
			this.SetInformation( i, i + 1 );
		}
	}

	public void InitComebackCampaign() {
		// Each comeback reward gets an icon, and all of the icons start hidden via
		// EnabledIcons(false).
		List<RewardBase> _list = SVO.user_data.loginBonusVo.comebackBonusReward;
		m_Title.text = text_mast_Proxy.Get_string( "LOGIN_BONUS_TITLE_COMEBACK" );
		m_CampaignDesc.text = AnalysisText( text_mast_Proxy.Get_string( "LOGIN_BONUS_DESC_COMEBACK" ) );
		m_CampaignTitle.text = text_mast_Proxy.Get_string( "LOGIN_BONUS_CAMPAIGN_TITLE_COMEBACK" );

		for( int i = 0; i < _list.Count; i++ ) {
			m_LoginBonusCampaignCtrl.InitIcons( _list[i] );
		}

		m_LoginBonusCampaignCtrl.EnabledIcons( false );
	}

	public void InitCampaign() {
		// The sheet id is used as the campaign id for the name and description lookups.
		string _campaginId = SVO.user_data.loginBonusVo.loginBonusSheet.sheet_id;
		List<loginBonusRewardItemVO> _list = SVO.user_data.loginBonusVo.loginBonusAddReward;

		m_Title.text = MemberProxy.GetLoginBonusCampaignName( _campaginId );
		m_CampaignDesc.text = AnalysisText( MemberProxy.GetLoginBonusCampaignDesc( _campaginId ) );
		m_CampaignTitle.text = text_mast_Proxy.Get_string( "LOGIN_BONUS_CAMPAIGN_TITLE_DEFAULT" );

		for( int i = 0; i < _list.Count; i++ ) {
			m_LoginBonusCampaignCtrl.InitIcons( _list[i] );
		}

		m_LoginBonusCampaignCtrl.EnabledIcons( false );
	}


	/// <summary>キャンペーンの説明文を整形し、20字以上は改行を入れる</summary>
	/// <param name="text"> 置き換え前の説明文</param>
	/// <returns>改行が置き換わった説明会</returns>
	private string AnalysisText( string text ) {
		// Inserts a line break after the 20th character and then after every further 19
		// characters, so a 45-character text breaks after characters 20 and 39. Any line breaks
		// already in the text count as ordinary characters.
		char[] cs = text.ToCharArray();
		string s = string.Empty;
		int legth = 0;
		for( int i = 0; i < cs.Length; i++ ) {
			s += cs[i].ToString();

			//◇最大数を超えた場合
			if( legth == 19 ) {
				s += "\n";
				legth = 0;
			}
			legth++;
		}

		return s;
	}

	public void Refresh() {
		// Switches to the next sheet without touching m_ProgressDay, and passes isRefresh so that
		// no icon is marked as taken.
		m_NowSheetVo = SVO.user_data.loginBonusVo.nextLoginBonusSheet;
		m_Title.text = MemberProxy.GetLoginBonusName( m_NowSheetVo.sheet_id );

		for( int i = 0; i < m_ItemBoxIconCtrls.Count; i++ ) {
			this.SetInformation( i, i + 1, true );
		}
	}


	//=========================================================================
	/// <summary>アイテムのアイコンを生成する</summary>
	//=========================================================================
	public void SetInformation( int index, int day, bool isRefresh = false ) {
		// Shows only element 0 of the given day's reward list on icon index. The reward's icon
		// type decides how the icon is built: items, accessories and characters go through their
		// master and proxy lookups, while coins pass the reward type directly. The last number
		// passed to MakeItem varies by type, and for accessories it depends on whether the
		// accessory is equipped.
		item_mast_VO itemMaster = null;
		ItemVO itemVo = null;

		accessory_mast_VO accessoryMaster = null;
		AccessoryVO accessoryVo = null;

		chara_mast_VO charaMaster = null;
		CharaVO charaVo = null;
		loginBonusRewardItemVO reward = null;

		//選択したdayの中身チェック
		switch( day ) {
		case 1:
			reward = m_NowSheetVo.item_info_day1[0];
			break;
		case 2:
			reward = m_NowSheetVo.item_info_day2[0];
			break;
		case 3:
			reward = m_NowSheetVo.item_info_day3[0];
			break;
		case 4:
			reward = m_NowSheetVo.item_info_day4[0];
			break;
		case 5:
			reward = m_NowSheetVo.item_info_day5[0];
			break;
		case 6:
			reward = m_NowSheetVo.item_info_day6[0];
			break;
		case 7:
			reward = m_NowSheetVo.item_info_day7[0];
			break;
		}
		switch( OutGameUtility.GetIconType( reward.id ) ) {
		//アイテム情報取得
		case IconType.Item:
			itemMaster = item_mast_Proxy.GetItemMasterFromID( reward.id );
			itemVo = ItemBoxProxy.GetItemVo( itemMaster, reward.cnt );
			m_ItemBoxIconCtrls[index].MakeItem( itemVo.item_id, itemVo.cnt, 7 );
			break;

		//アクセサリ情報取得
		case IconType.Accessory:
			accessoryMaster = accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id( reward.id );
			accessoryVo = AccessoryProxy.GetAccessoryVO( accessoryMaster, reward.cnt );
			accessoryVo.GetClientMaster();
			//装備中のかどうか
			int mode = accessoryVo.IsEquip() ? 2 : 1;
			m_ItemBoxIconCtrls[index].MakeItem( accessoryVo.accessory_id, accessoryVo.count, mode );
			break;

		//キャラクター情報取得
		case IconType.Character:
			charaMaster = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id( reward.id );
			charaVo = CharaProxy.GetCharaVO( charaMaster, reward.cnt );
			charaVo.GetClientMaster();
			//無し
			const int charaMode = 0;
			m_ItemBoxIconCtrls[index].MakeItem( charaVo.chara_id, charaVo.count, charaMode );
			break;

		//コイン情報獲得
		case IconType.Etc:
			m_ItemBoxIconCtrls[index].MakeItem( reward.reward_type, reward.cnt, 8 );
			break;
		}

		// Taken marks: with m_ProgressDay 3, days 1 and 2 are marked and day 3 is not; on refresh
		// no day is marked.
		if( isRefresh ) {
			m_ItemBoxIconCtrls[index].EnabledTookItem( false, day );
		}
		else {
			m_ItemBoxIconCtrls[index].EnabledTookItem( ( day < m_ProgressDay ), day );
		}
	}

	//=========================================================================
	// public 
	//=========================================================================

	public void PlayIconAnimation() {
		// Animates the icon for the current progress day, e.g. progress day 3 uses index 2, so
		// Init must have set m_ProgressDay first.
		m_ItemBoxIconCtrls[m_ProgressDay - 1].PlayMarkAnimation();
	}

	//スライドイン
	public void OpenRq() {
		m_Animator.enabled = true;
		this.isAnimating = true;
		m_Animator.Play( "SlideIn" );
		// isAnimating is cleared by the coroutine after a fixed span, not when the clip itself
		// ends.
		StartCoroutine( CoWait() );
	}

	//スライドアウト
	public void CloseRq() {
		m_Animator.enabled = true;
		this.isAnimating = true;
		m_Animator.Play( "SlideOut" );
		StartCoroutine( CoWait() );
	}

	//=========================================================================
	// private アニメーションの再生が終わっているかの確認
	//=========================================================================
	//アニメーション再生完了チェック
	private IEnumerator CoWait() {
		// Waits OutGameConst.loginBonusBGAnimationSpan, then disables the Animator so it stops
		// updating until the next request.
		yield return m_WaitTime;
		this.isAnimating = false;
		m_Animator.enabled = false;
	}

	//進捗日取得
	private void SetProgressDay() {
		// Maps "day1" to "day7" onto 1 to 7; any other value leaves m_ProgressDay unchanged.
		switch( SVO.user_data.loginBonusVo.loginBonusSheet.progress ) {
		case "day1":
			m_ProgressDay = 1;
			break;

		case "day2":
			m_ProgressDay = 2;
			break;

		case "day3":
			m_ProgressDay = 3;
			break;

		case "day4":
			m_ProgressDay = 4;
			break;

		case "day5":
			m_ProgressDay = 5;
			break;

		case "day6":
			m_ProgressDay = 6;
			break;

		case "day7":
			m_ProgressDay = 7;
			break;
		}
	}
}
