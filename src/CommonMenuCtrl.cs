/*
 * Drives the shared main menu. Awake registers the instance in SA, Init binds each menu button,
 * and OpenRq/CloseRq only set flags that Update turns into Open and Close once the Animator
 * settles in "CloseLoop" or "OpenLoop". A menu pick goes through CallbackMenuListButton, which
 * either hands the target scene to a one-shot caller callback or closes the menu and lets Update's
 * mode machine show the loading view and then load the scene. The same mode machine runs the GPGS
 * achievement task, from sign-in through unlocking completed achievements one at a time to showing
 * the achievements UI.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using JalbeBex;

/* ----------------------------------------------------------
 * 
 * メニュー
 * 　
 * ----------------------------------------------------------
 */
public class CommonMenuCtrl : BaseDialogCtrl
{
    /// <summary>
    /// Logging is switched on in Awake, and SendGpgsAchievement reports its scan through it.
    /// </summary>
    BaseDebug m_BaseDebug = new BaseDebug();

	/* ----------------------------------------------------------
	 *	エンジン定義関数
	 * ----------------------------------------------------------
	 */  
    
	// Use this for initialization
	protected override void Awake () 
	{
		base.Awake();            
        
        m_BaseDebug.on = true;
		m_Animator = GetComponent<Animator>();
		m_CloseButton.SetOnPointerClickCallback( CallbackCloseButton );
		// Other code reaches this menu through SA.m_CommonMenuCtrl, so this assignment has to come
		// before the SA.m_CommonMenuCtrl lines below.
		SA.m_CommonMenuCtrl = this;

		// The badge starts at zero and the sale icon starts hidden; Open refreshes both from SVO
		// on every open.
		m_CompletedRequestBadgeCtrl.Set(0);
		m_ShopSaleIcon.SetActive(false);
		SA.m_CommonMenuCtrl.m_AchievementBase.SetActive (true);
		SA.m_CommonMenuCtrl.m_AchievementButton.gameObject.SetActive (true);
		m_DebugToggle.gameObject.SetActive (false);

		DestroyTutorialIcon();

		var sub_menu_up =  GameObject.Find ("SubMenu_up");
		sub_menu_up.SetFontSizeRecursively (40);

		SA.m_CommonMenuCtrl.m_AchievementBase.SetActive (false);
    }

	/* ----------------------------------------------------------
	 *	初期化
	 * ----------------------------------------------------------
	 */    
	public void Init()
	{
        // Stays NONE until a menu pick stores a target scene; CHANGE_SQ_LOOP loads whatever this
        // holds.
        m_ChangeSQ                  = SQManager.SQ.NONE;        
        //	パーティ
        m_PartyButton.SetOnPointerClickCallback( () => CallbackMenuListButton(SQManager.SQ.PARTY) );
		//  キャラクター
		m_CharacterButton.SetOnPointerClickCallback( () => CallbackMenuListButton(SQManager.SQ.CHARACTER_LIST) );
        //	ストーリー
		m_QuestButton.SetOnPointerClickCallback( () =>
		{
			// Jump info read by the quest page: no chapter id, chapter type "N" and difficulty 1.
			// A new dictionary is built on each tap, replacing any earlier one.
			SVO.m_JumpInfoToScene = new Dictionary<string, object>();
			SVO.m_JumpInfoToScene.Add("chapter_id", string.Empty);
			SVO.m_JumpInfoToScene.Add("chapter_type", "N");
			SVO.m_JumpInfoToScene.Add("difficulty", 1);

			// SVO.chapter_info == nullの場合にリストを生成する
			QuestProxy.LoadQuestPageHierarchy();
			CallbackMenuListButton(SQManager.SQ.QUEST_PAGE);
		});
		//	リクエスト
		m_RequestButton.SetOnPointerClickCallback( () => CallbackMenuListButton(SQManager.SQ.REQUEST) );
        // 両替
		m_ExchangeButton.SetOnPointerClickCallback( () =>
        {
            // Exchange and shop both load the SHOP scene, and this flag (true here, false for the
            // shop button) is the only difference between them.
            SVO.m_TransformShopToExchange = true;
            CallbackMenuListButton(SQManager.SQ.SHOP);
        }, text_mast_Proxy.Get_string("COMMON_MENU_EXCHANGE"));
        // アクセサリガチャ
		m_GachaButton.SetOnPointerClickCallback( () => CallbackMenuListButton(SQManager.SQ.GACHA) );
        //  マイページ
		m_MypageButton.SetOnPointerClickCallback( () => CallbackMenuListButton(SQManager.SQ.MY_PAGE) );

        // アクセサリ一覧
		m_AccessoryButton.SetOnPointerClickCallback( () => CallbackMenuListButton(SQManager.SQ.ACCESSORY), text_mast_Proxy.Get_string("COMMON_MENU_ACCESSORY"));
        // 商店街
		m_ShopButton.SetOnPointerClickCallback( () =>
        {
            SVO.m_TransformShopToExchange = false;
            CallbackMenuListButton(SQManager.SQ.SHOP);
        }, text_mast_Proxy.Get_string("COMMON_MENU_SHOP"));
		//  運営からのお知らせ
		m_InGameNotificationButton.SetOnPointerClickCallback( () => CallbackMenuListButton(SQManager.SQ.NOTICE) );
		//  アーカイブ
		m_ArchiveButton.SetOnPointerClickCallback( () => CallbackMenuListButton(SQManager.SQ.ARCHIVE) );
		m_ArchiveButton.SetTitle (text_mast_Proxy.Get_string( "ARCHIVE_TITLE" ));

        //	アイテム
		SA.m_CommonMenuCtrl.m_ItemButton.SetOnPointerClickCallback( () => CallbackMenuListButton(SQManager.SQ.ITEM_BOX), text_mast_Proxy.Get_string("COMMON_MENU_ITEM"));
		//	プレゼントボックス
		m_PresentboxButton.SetOnPointerClickCallback( () => CallbackMenuListButton(SQManager.SQ.PRESENT_BOX), text_mast_Proxy.Get_string("COMMON_MENU_PRESENT_BOX"));
        //  ミッション
        SA.m_CommonMenuCtrl.m_MissionButton.SetOnPointerClickCallback( () => CallbackMenuListButton(SQManager.SQ.DAILY_MISSION), text_mast_Proxy.Get_string("COMMON_MENU_MISSION"));
		//  フレンド
		SA.m_CommonMenuCtrl.m_FollowButton.SetOnPointerClickCallback( () => CallbackMenuListButton(SQManager.SQ.FOLLOW), text_mast_Proxy.Get_string("COMMON_MENU_FOLLOW"));
		//  ユーザー情報
		SA.m_CommonMenuCtrl.m_UserInfoPageButton.SetOnPointerClickCallback( () =>
        {
            // Points the user info scene at the player's own data before loading it.
            SVO.m_UserInfoPageData      = SVO.user_data;
            SVO.m_UserInfoViewData      = new UserInfoViewData(SVO.user_data);
            SVO.m_TargetUserId = SVO.user_data.user_id;
            CallbackMenuListButton(SQManager.SQ.USER_INFO);
        }, text_mast_Proxy.Get_string("COMMON_MENU_USERINFO"));

        //  お知らせ
        SA.m_CommonMenuCtrl.m_NotificationButton.SetOnPointerClickCallback( () =>
        {
			// Notification and help open a web view over the current scene, so the menu only
			// closes and no scene change is started.
			_loadNewsWebView();
            CloseRq();
        }, text_mast_Proxy.Get_string("COMMON_MENU_NOTIFICATION"));
		// 設定
		m_SettingButton.SetOnPointerClickCallback( () =>
		{
			CallbackMenuListButton(SQManager.SQ.SETTING);
		}, text_mast_Proxy.Get_string( "COMMON_MENU_SETTING" ));

		m_GameInfoButton.SetOnPointerClickCallback( () =>
		{
			// With this key, LoadOrginalWebView signs out and returns to the title instead of
			// opening a page, which matches the STR_LOGOUT title set below.
			LoadOrginalWebView("kakushu_hyouki_android");
			CloseRq();
		}, text_mast_Proxy.Get_string("COMMON_MENU_GAME_INFO"));
		m_GameInfoButton.SetTitle(DorneRix.STR_LOGOUT);

		m_TakeOverButton.SetOnPointerClickCallback( () =>
		{
			// Takeover and inquiry call the SDK directly and leave the menu open.
			MelvofenSdk.Me.CsUserCenter(DorneRix.SERVER_ID, SVO.user_data.user_name, DorneRix.BUILD_CODE.ToString());
		}, DorneRix.STR_USER_CENTER);

		//  ヘルプ
		SA.m_CommonMenuCtrl.m_HelpButton.SetOnPointerClickCallback( () =>
		{
			LoadOrginalWebView("help");
			CloseRq();
		} , text_mast_Proxy.Get_string( "COMMON_MENU_HELP" ) );
		//  お問い合わせ
		SA.m_CommonMenuCtrl.m_InquiryButton.SetOnPointerClickCallback( () =>
		{
			MelvofenSdk.Me.CsBugReport(DorneRix.SERVER_ID, SVO.user_data.user_name, DorneRix.BUILD_CODE.ToString());
		} , text_mast_Proxy.Get_string( "COMMON_MENU_INQUIRY" ) );
		//  実績
		SA.m_CommonMenuCtrl.m_AchievementButton.SetOnPointerClickCallback ( OnGpgsAchievementShow );

		// When is_obt_progress is set, the takeover button is hidden, and OnGpgsAchievementShow
		// also refuses to start the achievement task.
		if (SVO.common_defines.is_obt_progress) {
			m_TakeOverButton.gameObject.SetActive (false);
		}

		// This is called again here and in Open because the tutorial may finish after Awake.
		DestroyTutorialIcon();
	}

	/// <summary>
	/// Removes the tap icon only once the my page tutorial is finished, then nulls the field so
	/// later calls and the tap icon setters skip it.
	/// </summary>
	private void DestroyTutorialIcon()
	{
		if (m_TapIcon != null && SVO.user_data.IsFinishedMyPageTutorial())
		{
			Destroy(m_TapIcon);
			m_TapIcon = null;
		}

	}

	/* ----------------------------------------------------------
	 *	戻るボタンが押されたときのコールバックを指定
	 * ----------------------------------------------------------
	 */  
	public void SetCallbackClose( System.Action callbackClose )
	{
		// OpenRq clears this, so set it after opening. Close invokes it once and then clears it.
		m_CallbackClose = callbackClose;
	}

	/* ----------------------------------------------------------
	 *	何かのボタンが押されたときのあコールバックを指定
	 * ----------------------------------------------------------
	 */  
	public void SetCallbackButton( System.Action<SQManager.SQ> callbackButton )
	{
		// OpenRq also clears this. While it is set, the next menu pick is passed to it instead of
		// changing scene, and it is cleared after that single use.
		m_CallbackButton = callbackButton;
	}
    
    /* ----------------------------------------------------------
	 *	画面を閉じる
	 * ----------------------------------------------------------
	 */         
    public void CloseRqByButton()
    {
        // Closes the menu and starts the CHANGE_SQ mode chain, so Update shows the loading view
        // and then loads m_ChangeSQ.
        CloseRq();        
        this.ModeChange(Mode.CHANGE_SQ_INIT);
    }
    
	/* ----------------------------------------------------------
	 *	閉じるボタンが押されたとき
	 * ----------------------------------------------------------
	 */  
	private void CallbackCloseButton()
	{
		// Plays common SE 6 and only requests the close; the mode is left unchanged, so no scene
		// change follows.
		SA.m_SoundManagerCtrl.PlayCommonSE( 6 );
		CloseRq();
	}

	/* ----------------------------------------------------------
	 *	メニュー項目が押されたとき
	 * ----------------------------------------------------------
	 */  
	private void CallbackMenuListButton( SQManager.SQ sq )
	{
		// Stored before either path runs, because CHANGE_SQ_LOOP reads it on a later frame.
		m_ChangeSQ = sq;
		
		//	クエストページ遷移前にリストを保存する
		if( SA.m_SQManager.IsSameScene(SQManager.SQ.QUEST_PAGE) )
		{
			// chapter_listをjson保存
			QuestProxy.SaveQuestPageHierarchy();
		}
		
		SA.m_SoundManagerCtrl.PlayCommonSE( 0 );

		// A caller callback takes over the pick: it receives the scene once and is cleared, and
		// the menu neither closes nor loads anything itself.
		if ( m_CallbackButton != null )
		{
			m_CallbackButton( sq );
			m_CallbackButton = null;
		}
		else
		{
            CloseRqByButton();
		}
		// Reset after every pick, whether or not a callback was set.
		SVO.QuestJumpState = 0;
	}

	/* ----------------------------------------------------------
	 *	エンジン定義関数
	 * ----------------------------------------------------------
	 */  
	void Update()
	{
		// A request waits until the Animator has settled in the opposite loop state. For example,
		// an OpenRq made while the close animation is still running is held and served on a later
		// frame once "CloseLoop" is reached.
		if ( m_OpenRq == true ){
			if ( IsClose() ){
				Open();
				m_OpenRq = false;
			}
		}
		if ( m_CloseRq == true ){
			if ( IsOpen() ){
				Close();
				m_CloseRq = false;
			}
		}

		// Each one-shot case runs for one frame and moves to the next mode; the LOOP and WAIT
		// cases stay until their condition holds or an async callback changes m_Mode.
		switch( m_Mode )
		{
		case Mode.NONE:
		{
		} break;

		case Mode.CHANGE_SQ_INIT:
		{
			// The scene load starts only after the loading view reports open, so the switch
			// happens behind it.
			SA.m_ChangeViewLoadingCtrl.OpenRq( null );
			ModeChange( Mode.CHANGE_SQ_LOOP );
		} break;

		case Mode.CHANGE_SQ_LOOP:
		{
			if ( SA.m_ChangeViewLoadingCtrl.IsOpen() == true ){
				SA.m_SQManager.LoadAsync( m_ChangeSQ, null );
                ModeChange( Mode.NONE );
			}

		} break;
		
		case Mode.GPGS_TASK_START:
		{
			ModeChange( Mode.GPGS_LOGIN_START );
		} break;

		case Mode.GPGS_LOGIN_START:
		{
			// If SignInGpgs returns false, the task ends through GPGS_TASK_CLOSE, which also
			// closes the menu.
			if (KGpgsUtil.SignInGpgs ()) {
				ModeChange (Mode.GPGS_LOGIN_LOOP);
			} else {
				ModeChange (Mode.GPGS_TASK_CLOSE);
			}
		} break;

		case Mode.GPGS_LOGIN_LOOP:
		{
			if ( !KGpgsUtil.IsBusy() ) {
				if( KGpgsUtil.IsAuthenticated () ) {
					ModeChange( Mode.GPGS_GET_ACHIEVEMENT_LIST_START );
				} else {
					ModeChange( Mode.GPGS_TASK_CLOSE );
				}
			}
		} break;
	
		case Mode.GPGS_GET_ACHIEVEMENT_LIST_START:
		{
			// The mode moves to the wait state before the call, so a callback that fires at once
			// sets FINISH and is not overwritten afterwards.
			ModeChange(Mode.GPGS_GET_ACHIEVEMENT_LIST_LOOP);
			SA.m_APILoadingCtrl.OpenRq();
			AchievementProxy.AchievementListCall (true, () => {
				SA.m_APILoadingCtrl.CloseRq ();
				m_IsGpgsAchievement = true;
				ModeChange (Mode.GPGS_GET_ACHIEVEMENT_LIST_FINISH);
			}, () => {
				SA.m_APILoadingCtrl.CloseRq ();
				m_IsGpgsAchievement = false;
				ModeChange (Mode.GPGS_GET_ACHIEVEMENT_LIST_FINISH);
			});
		} break;

		case Mode.GPGS_GET_ACHIEVEMENT_LIST_LOOP:
		{
			// 結果待ち
		} break;

		case Mode.GPGS_GET_ACHIEVEMENT_LIST_FINISH:
		{
			// If fetching the list failed, the task jumps to GPGS_TASK_FINISH, which removes the
			// touch mask but leaves the menu open.
			if (m_IsGpgsAchievement) {
				ModeChange (Mode.GPGS_GET_ACHIEVEMENT_SEND_START);
			} else {
				ModeChange (Mode.GPGS_TASK_FINISH);
			}
		} break;

		case Mode.GPGS_GET_ACHIEVEMENT_SEND_START:
		{
			m_CheckGpgsAchOfs = 0;
			ModeChange (Mode.GPGS_GET_ACHIEVEMENT_SEND_LOOP);
		} break;

		case Mode.GPGS_GET_ACHIEVEMENT_SEND_LOOP:
		{
			// SendGpgsAchievement unlocks at most one achievement per call and advances
			// m_CheckGpgsAchOfs. A false return means one was sent, so the machine waits until
			// KGpgsUtil is no longer busy and then scans again from the new offset.
			if (SendGpgsAchievement (m_CheckGpgsAchOfs)) {
				ModeChange (Mode.GPGS_SHOW_ACHIEVEMENTS);
			} else {
				ModeChange (Mode.GPGS_GET_ACHIEVEMENT_SEND_WAIT);
			}
		} break;

		case Mode.GPGS_GET_ACHIEVEMENT_SEND_WAIT:
		{
			if( !KGpgsUtil.IsBusy() ) {
				ModeChange (Mode.GPGS_GET_ACHIEVEMENT_SEND_LOOP);
			}
		} break;

		case Mode.GPGS_SHOW_ACHIEVEMENTS:
		{
			KGpgsUtil.ShowAchievementsUI();
			ModeChange (Mode.GPGS_TASK_CLOSE);
		} break;

		case Mode.GPGS_TASK_CLOSE:
		{
			// Sets FINISH first, so the next frame lifts the touch mask that OnGpgsAchievementShow
			// put up.
			ModeChange (Mode.GPGS_TASK_FINISH);
			CloseRq ();
		} break;

		case Mode.GPGS_TASK_FINISH:
		{
			SA.m_CommonCanvasCtrl.SetActiveTouchMask(false);
			ModeChange (Mode.NONE);
		} break;
		}
	}

	/* ----------------------------------------------------------
	 *	開くリクエスト
	 * ----------------------------------------------------------
	 */  
	public void OpenRq()
	{
		// Opening discards both caller callbacks, so SetCallbackClose and SetCallbackButton must
		// be called after this.
		m_OpenRq				    = true;
		m_CloseRq 					= false;
		m_CallbackClose 			= null;
		m_CallbackButton 			= null;
		// The back key closes the menu the same way the close button does. OpenRq pushes one entry
		// and each CloseRq pops one.
		SA.m_AndroidBackKeyCtrl.PushBackKeyCallback( CallbackCloseButton );
	}

	/* ----------------------------------------------------------
	 *	開いているかどうかを取得
	 * ----------------------------------------------------------
	 */ 	 
	public bool IsOpen()
	{
		// Any transition on layer 0 counts as not open, even one heading into "OpenLoop".
		if ( m_Animator.IsInTransition( 0 ) == true ){
			return false;
		}

		if ( m_Animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "OpenLoop" ) == true ){
			return true;
		}

		return false;
	}

	/* ----------------------------------------------------------
	 *	開く
	 * ----------------------------------------------------------
	 */  
	public void Open()
	{
		m_Animator.SetTrigger( "Open" );
		SA.m_SoundManagerCtrl.PlayCommonSE(10);

		// The badge shows the entry count of SVO.complete_request_no, read fresh on every open.
		m_CompletedRequestBadgeCtrl.Set(SVO.complete_request_no.Count);
		m_ShopSaleIcon.SetActive(SVO.m_IsShopSaleByBanner);

		DestroyTutorialIcon();
	}

	/* ----------------------------------------------------------
	 *	閉じるリクエスト
	 * ----------------------------------------------------------
	 */  
	public void CloseRq()
	{
		// Clearing m_OpenRq cancels an open request that Update has not yet served.
		m_OpenRq = false;
		m_CloseRq 				= true;		
		SA.m_AndroidBackKeyCtrl.PopBackKeyCallback();
	}

	/* ----------------------------------------------------------
	 *	閉じているかどうかを取得
	 * ----------------------------------------------------------
	 */ 	 
	public bool IsClose()
	{
		if ( m_Animator.IsInTransition( 0 ) == true ){
			return false;
		}

		if ( m_Animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "CloseLoop" ) == true ){
			return true;
		}

		return false;
	}

	/* ----------------------------------------------------------
	 *	閉じる
	 * ----------------------------------------------------------
	 */  
	public void Close()
	{
		// The caller's callback runs once, when the close animation is triggered rather than when
		// it finishes.
		if ( m_CallbackClose != null ){
			m_CallbackClose();
			m_CallbackClose = null;
		}

		m_Animator.SetTrigger( "Close" );
	}

	/* ----------------------------------------------------------
	 *	モードの切り替え
	 * ----------------------------------------------------------
	 */  
	void ModeChange( Mode mode )
	{
		m_Mode = mode;
	}

#region WebView

	/// <summary>
	/// Shows the API loading overlay while the news URL is fetched, and both success and error
	/// close it. The URL is read from "url_with_token" with an as-cast, so a missing or non-string
	/// value reaches SetUrl as null.
	/// </summary>
	private void _loadNewsWebView()
	{
		SA.m_APILoadingCtrl.OpenRq();
		SakashoAPIProxy.GetNewsURL_Call( (response_GetURL) => {
			SA.m_APILoadingCtrl.CloseRq();

            string url      = response_GetURL["url_with_token"] as string;

            SA.m_WebViewCtrl.SetUrl( url );
            SA.m_WebViewCtrl.OpenRq();
		}, (error_GetURL) => {
			SA.m_APILoadingCtrl.CloseRq();
			HandleError(error_GetURL.ErrorCode);
		});
	}

	public void LoadCommonWebView(string key)
	{
		SA.m_APILoadingCtrl.OpenRq();
		// Follows the same flow as _loadNewsWebView, but the URL is requested for the given
		// template key.
		SakashoAPIProxy.GetCommonTemplateURL_Call( key, (response_GetURL) =>
		{
			SA.m_APILoadingCtrl.CloseRq();

			string url = response_GetURL["url_with_token"] as string;

			SA.m_WebViewCtrl.SetUrl(url);
			SA.m_WebViewCtrl.OpenRq();

			SA.m_APILoadingCtrl.CloseRq();
		}, (error_GetURL) => 
		{
			SA.m_APILoadingCtrl.CloseRq();
			HandleError( error_GetURL.ErrorCode );
		});
	}

	public void LoadOrginalWebView(string key)
	{
		SA.m_APILoadingCtrl.OpenRq();
		AllaLin.LF("sakasho 功能按钮, key = {0}", key);

		string url = string.Empty;
		// This key opens no page. It resets status, signs out through the SDK and returns to the
		// title, leaving early before the web view calls.
		if (key == "kakushu_hyouki_android") {
			AllaLin.ResetStatus();
			MelvofenSdk.Me.CsSignOut();

			SA.m_APILoadingCtrl.CloseRq ();
			SA.m_SQManager.ReturnTitle ();
			return;
		}
		else if (key == "help") {   // HELP
			// Only "help" and "inquiry" select a URL from DorneRix; any other key keeps the
			// initial url.
			url = DorneRix.URL_HELP;
		}
		else if (key == "inquiry") {    // お問い合わせ
			url = DorneRix.URL_INQUIRY;
		}
		SA.m_WebViewCtrl.SetUrl(url);
		SA.m_WebViewCtrl.OpenRq();

		SA.m_APILoadingCtrl.CloseRq();
	}

#endregion

	private void HandleError( string responceCode ) {
		// Update has no case for ERROR_DIALOG_LOOP, so the mode machine idles there until
		// something calls ModeChange again. The dialog's callback does nothing.
		ModeChange( Mode.ERROR_DIALOG_LOOP );
		SA.m_APIErrorDialogCtrl.OpenErrorDialog (responceCode, (APIErrorDialogCtrl.ERROR_TYPE errorType) => {
		}, string.Empty, true);
	}


    public void SetActiveTapIcon( bool active )
    {
        // Both tap icon methods do nothing once DestroyTutorialIcon has removed the icon.
        if( m_TapIcon == null )
        {
            return;
        }
        m_TapIcon.SetActive( active );
    }

    public void SetPositionTapIcon( Vector3 position, Vector3 offset )
    {

        if( m_TapIcon == null )
        {
            return;
        }

        // The icon is placed at the world position with z forced to 0, and the offset is then
        // added in local space. For example, an offset of (0, 30, 0) lifts the icon 30 local units
        // above the given point.
        position.z = 0;

        m_TapIcon.transform.position = position;

        position = m_TapIcon.transform.localPosition;

        position += offset;

        m_TapIcon.transform.localPosition = position;

        return;
    }

	public void OnGpgsAchievementShow()
	{
		// While is_obt_progress is set, the mode is reset to NONE and no achievement task starts.
		if (SVO.common_defines.is_obt_progress) {
			ModeChange (Mode.NONE);
			return;
		}

		// The touch mask blocks input for the whole task and is removed only in GPGS_TASK_FINISH.
		SA.m_CommonCanvasCtrl.SetActiveTouchMask(true);
		ModeChange(Mode.GPGS_TASK_START);
	}

	/// <summary>
	/// Scans SVO.gpgs_achievement_list from startofs and skips any entry whose gpgs_type is outside
	/// 1..GPGSIds.achievements.Length. It unlocks the first entry with current_times &gt;= times,
	/// stores i + 1 and returns false, or returns true if the scan reaches the end. For example,
	/// types [2, 0, 5] with 4 ids, all complete: the first call unlocks ids[1] and stores 1, and
	/// the next call skips 0 and 5 and returns true.
	/// </summary>
	public bool SendGpgsAchievement(int startofs = 0)
	{
		m_BaseDebug.Log(string.Format("gpgs_achievement_list Count[{0}]", SVO.gpgs_achievement_list.list.Count));
		for (int i = startofs; i < SVO.gpgs_achievement_list.list.Count; i++) {
			AchievementVO data = SVO.gpgs_achievement_list.list [i];
			m_BaseDebug.Log(string.Format("[{0}] gpgs_type:{1} time:{2}/{3}", i, data.gpgs_type, data.current_times, data.times));
			// Gpgs実績タイプは 1～ GPGSIds.achievements.Lengthまで
			if (0 >= data.gpgs_type || GPGSIds.achievements.Length < data.gpgs_type) {
				m_BaseDebug.LogError(string.Format("gpgs_type[{0}] limit Error! max[{1}]", data.gpgs_type, GPGSIds.achievements.Length));
				continue;
			}

			// 実績条件を達成しているならGpgsに送る
			if (data.current_times >= data.times) {
				// type 1 は GpgsIds の [0]の類推に使用する
				string gpgsKey = GPGSIds.achievements[data.gpgs_type - 1];	// gpgs type 1～ --> id[0]～ に直す
				m_BaseDebug.Log(string.Format("UnlockAchievement gpgsKey[{0}]", gpgsKey));
				KGpgsUtil.UnlockAchievement (gpgsKey, null);
				// Written to the field rather than returned, so the SEND_LOOP case passes it on
				// its next call.
				m_CheckGpgsAchOfs = i + 1 ;	// 次のオフセット
				return false;
			}
		}
		return true;
	}

	//	モード
	enum Mode
	{
		/// <summary>
		/// Modes ending in LOOP or WAIT hold until a condition or callback moves them; the others
		/// run once and move on.
		/// </summary>
		NONE                                = 0,
		ERROR_DIALOG_LOOP,
		CHANGE_SQ_INIT,
		CHANGE_SQ_LOOP,
		GPGS_TASK_START,
		GPGS_LOGIN_START,
		GPGS_LOGIN_LOOP,
		GPGS_GET_ACHIEVEMENT_LIST_START,
		GPGS_GET_ACHIEVEMENT_LIST_LOOP,
		GPGS_GET_ACHIEVEMENT_LIST_FINISH,
		GPGS_GET_ACHIEVEMENT_SEND_START,
		GPGS_GET_ACHIEVEMENT_SEND_LOOP,
		GPGS_GET_ACHIEVEMENT_SEND_WAIT,
		GPGS_SHOW_ACHIEVEMENTS,
		GPGS_TASK_CLOSE,
		GPGS_TASK_FINISH,
	}

    /* ----------------------------------------------------------
	 *	変数  
	 * ----------------------------------------------------------
	 */  
    
    [SerializeField] private ButtonCtrl         m_CharacterButton;              //  キャラクター一覧
    [SerializeField] private ButtonCtrl         m_AccessoryButton;              //  アクセサリ
    [SerializeField] private ButtonCtrl         m_PartyButton;                  //  パーティ
    [SerializeField] private ButtonCtrl         m_QuestButton;                  //  クエスト
    [SerializeField] private ButtonCtrl         m_RequestButton;                //  リクエスト
    [SerializeField] private ButtonCtrl         m_GachaButton;                  //  ガチャ
    [SerializeField] private ButtonCtrl         m_MypageButton;                 //  マイページ
    [SerializeField] private NewCtrl            m_CompletedRequestBadgeCtrl;    //  バッジ
    [SerializeField] private ButtonCtrl         m_ItemButton;                   //  アイテム一覧
    [SerializeField] private ButtonCtrl         m_ShopButton;                   //  ショップ
    [SerializeField] private ButtonCtrl         m_PresentboxButton;             //  プレゼント
    [SerializeField] private ButtonCtrl         m_ExchangeButton;               //  両替ボタン
    [SerializeField] private ButtonCtrl         m_InGameNotificationButton;     //  お知らせ
    [SerializeField] private ButtonCtrl         m_MissionButton;                //  デイリーミッション
    [SerializeField] private ButtonCtrl         m_UserInfoPageButton;           //  ユーザー情報
    [SerializeField] private ButtonCtrl         m_FollowButton;                 //  フォローリスト
    [SerializeField] private ButtonCtrl         m_ArchiveButton;                //  アーカイブ
    [SerializeField] private ButtonCtrl         m_NotificationButton;           //  Notification
    [SerializeField] private ButtonCtrl         m_SettingButton;                //  設定
    [SerializeField] private ButtonCtrl         m_HelpButton;                   //  ヘルプ
    [SerializeField] private GameObject         m_ShopSaleIcon;                 // エピソードバナーから直接ジャンプしてきたときのバナー
	[SerializeField] private ButtonCtrl m_GameInfoButton;
	[SerializeField] private ButtonCtrl         m_TakeOverButton;
	[SerializeField] private ButtonCtrl         m_InquiryButton;
	[SerializeField] private ButtonCtrl         m_AchievementButton;            //  実績
	[SerializeField] private GameObject         m_AchievementBase;              //  内部にAchieveImageのGameObjectがある
    
	//  デバック
	[SerializeField] public Toggle m_DebugToggle;
	[SerializeField] public Text m_DebugToggleText;


	[SerializeField] private ButtonCtrl         m_CloseButton;      //  閉じるボタン
    /// <summary>
    /// DestroyTutorialIcon destroys and nulls this once the my page tutorial is finished.
    /// </summary>
    [SerializeField] GameObject                 m_TapIcon;          //  チュートリアルタップ
	/* ----------------------------------------------------------
	 *	メンバ変数  
	 * ----------------------------------------------------------
	 */
	private Animator            m_Animator;         //	アニメーター

	/// <summary>
	/// Set by OpenRq and CloseRq, each of which clears the other, and consumed by Update once the
	/// Animator is in the matching loop state.
	/// </summary>
	private bool                m_OpenRq;           //	開くリクエスト
	private bool                m_CloseRq;          //	閉じるリクエスト

	private Mode                m_Mode;             //	モード
	private SQManager.SQ        m_ChangeSQ;         //  変更シーン

	private System.Action       m_CallbackClose;    //	閉じるボタンが押されたときのコールバック
	private System.Action<SQManager.SQ>  
	                            m_CallbackButton;   //	ボタンが押されたときのコールバック


	/// <summary>
	/// Result of the achievement list request, read in GPGS_GET_ACHIEVEMENT_LIST_FINISH.
	/// </summary>
	private bool m_IsGpgsAchievement = false;
	/// <summary>
	/// Index where the next SendGpgsAchievement scan starts; GPGS_GET_ACHIEVEMENT_SEND_START resets
	/// it to 0.
	/// </summary>
	private int m_CheckGpgsAchOfs = 0;
}
