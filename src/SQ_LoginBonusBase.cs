/*
 * Base for the login bonus scene's state machine. MODE lists mostly paired INIT and LOOP states
 * that a driving scene steps through. ModeChange stores the new mode, resets m_StateTime and
 * reports the mode name to the scene manager when one exists. The base also checks that every UI
 * controller exists and both backgrounds have loaded, and destroys the controllers together with
 * the shared login bonus data. It sets up the navigation character and emote, and routes API
 * errors through a dialog that returns to m_RecoverMode.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ログインボーナスシーン 基底クラス
/// </summary>
public class SQ_LoginBonusBase : MonoBehaviour {
	public enum MODE {
		NONE				= 0,
		START,
		DAILY_LOGIN_API_INIT,
		DAILY_LOGIN_API_LOOP,
		LAYER_CREATE_INIT,
		LAYER_CREATE_LOOP,
		UI_CREATE_INIT,
		UI_CREATE_LOOP,
		EMOTE_CREATE_INIT,
		EMOTE_CREATE_LOOP,
		COMEBACK_CAMPAIGN_OPEN_INIT,
		COMEBACK_CAMPAIGN_OPEN_LOOP,
		UI_OPEN_INIT,
		UI_OPEN_LOOP,
		CAMPAIGN_OPEN_INIT,
		CAMPAIGN_OPEN_LOOP,
		MARK_ANIME_INIT,
		MARK_ANIME_LOOP,
		MESSAGE_INIT,
		MESSAGE_LOOP,
		CLICK_INIT,
		CLICK_LOOP,
		UI_CLOSE_INIT,
		UI_CLOSE_LOOP,
		CLOSE_INIT,
		CLOSE_LOOP,
		CLOSE,
		RETURN_MY_PAGE,
		FADE_IN_INIT,
		FADE_IN_LOOP,
		FADE_OUT_INIT,
		FADE_OUT_LOOP,
		ERROR_FINISH,
	}

	public MODE mode { get { return m_Mode; } }

	[SerializeField] protected MODE m_Mode = MODE.NONE;
	protected float m_StateTime;
	/// <summary>
	/// Mode that HandleError returns to when its error dialog closes.
	/// </summary>
	protected MODE m_RecoverMode;
	protected EmoteCtrl m_EmoteCtrl;
	// Emote
	[SerializeField] protected EmoteRenderImageCtrl m_EmoteRenderImageCtrl;
	[SerializeField] protected LoginBonusUICtrl m_LoginBonusUICtrl;
	[SerializeField] protected UIBackgroundBase m_BackgroundCtrl;
	[SerializeField] protected UIBackgroundBase m_FrontBackgroundCtrl;
	[SerializeField] protected LoginBonusMessageCtrl m_LoginBonusMessageCtrl;
	[SerializeField] protected LoginBonusScreenButtonCtrl m_ScreenButtonCtrl;
	// 前景を配置する親
	[SerializeField] protected RectTransform m_FrontBGParentTransform;
	/// <summary>
	/// Starts locked, and CloseRq locks it again.
	/// </summary>
	protected bool m_ClickLock = true;
	protected BaseDebug m_BaseDebug = new BaseDebug();


	// シーンを起動する起点メソッド
	public void Run() {
		ModeChange( MODE.START );
	}

	// 消去チェック
	public bool IsClose() {
		// Both CLOSE and RETURN_MY_PAGE count as finished.
		return m_Mode == MODE.CLOSE || m_Mode == MODE.RETURN_MY_PAGE ;
	}

	// モード変更
	public void ModeChange( MODE mode ) {
		// Logs the outgoing mode and how long it ran before both are overwritten.
		m_BaseDebug.Log( "MODE:" + m_Mode + " TIME:" + m_StateTime );
		m_Mode		= mode;
		m_StateTime	= 0.0f;

		// When no scene manager exists, the mode is only kept locally.
		if( SA.m_SQManager != null ) {
			SA.m_SQManager.SetCurrentSQMode( mode.ToString() );
		}
	}

	public void CloseRq() {
		m_ClickLock = true;
		ModeChange( MODE.CLOSE_INIT );
	}

	void Awake() {
		m_BaseDebug.on = true;
	}

	protected void AllDestroyGameObjectAndCtrl() {
		if( m_LoginBonusUICtrl != null ) {
			Destroy( m_LoginBonusUICtrl.gameObject );
			m_LoginBonusUICtrl = null;
		}
		if( m_LoginBonusMessageCtrl != null ) {
			Destroy( m_LoginBonusMessageCtrl.gameObject );
			m_LoginBonusMessageCtrl = null;
		}
		if( m_ScreenButtonCtrl != null ) {
			Destroy( m_ScreenButtonCtrl.gameObject );
			m_ScreenButtonCtrl = null;
		}
		if( m_BackgroundCtrl != null ) {
			Destroy( m_BackgroundCtrl.gameObject );
			m_BackgroundCtrl = null;
		}
		if( m_FrontBackgroundCtrl != null ) {
			Destroy( m_FrontBackgroundCtrl.gameObject );
			m_FrontBackgroundCtrl = null;
		}

		// Replaces the shared login bonus data with a fresh object, so none of this scene's bonus
		// data remains in SVO after teardown.
		SVO.user_data.loginBonusVo = new LoginBonusVO();
	}

	protected void OnDestroy() {
		AllDestroyGameObjectAndCtrl();
	}

	//=========================================================================
	// protected 主人公のセット
	//=========================================================================
	protected void SetNavigationCharacter() {
		// Replaces the viewed character with the one from NAVI_CHARA_ID, using the character id as
		// its costume id and loading each of its master records.
		SVO.on_view_chara = new CharaVO();
		SVO.on_view_chara.chara_id = game_const_mast_Proxy.Get_string( "NAVI_CHARA_ID" );
		SVO.on_view_chara.costume_id = SVO.on_view_chara.chara_id;
		SVO.on_view_chara.m_chara_mast_VO = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id( SVO.on_view_chara.chara_id );
		SVO.on_view_chara.m_chara_image_position_mast_VO = chara_image_position_mast_Proxy.Get_chara_image_position_mast_VO_From_chara_id( SVO.on_view_chara.chara_id );
		SVO.on_view_chara.m_chara_touch_rect_mast_VOs = chara_touch_rect_mast_Proxy.Get_chara_touch_rect_mast_VOs_From_chara_id( SVO.on_view_chara.chara_id );
		SVO.on_view_chara.m_chara_zoom_rect_mast_VOs = chara_zoom_rect_mast_Proxy.Get_chara_zoom_rect_mast_VOs_From_chara_id( SVO.on_view_chara.chara_id );
		SVO.on_view_chara.m_chara_voice_mast_VOs = chara_voice_mast_Proxy.Get_chara_voice_mast_VOs_From_chara_id( SVO.on_view_chara.chara_id );
	}

	protected void CreateEmote() {
		// The render image is initialised and positioned first, then the emote is initialised
		// behind the UI and its PSB loaded.
		m_EmoteCtrl = m_EmoteRenderImageCtrl.m_EmoteCtrl;
		m_EmoteRenderImageCtrl.Init();

		// キャラ表示位置
		m_EmoteRenderImageCtrl.SetPosition( EmoteRenderImageCtrl.AT_ACCESSORY_LIST_POSITION );
		m_EmoteCtrl.Init( a_InFrontUI : false );

		// 主人公PSBロード[立ち絵]
		m_EmoteCtrl.LoadPSB();
	}

	/// <summary>
	/// True only when all five controllers are assigned and both backgrounds report isLoaded, which
	/// UIBackgroundBase sets in its load callback.
	/// </summary>
	protected bool IsCompleteCreateUI() {
		if( m_LoginBonusUICtrl == null ) {
			return false;
		}
		if( m_LoginBonusMessageCtrl == null ) {
			return false;
		}
		if( m_ScreenButtonCtrl == null ) {
			return false;
		}
		if( m_BackgroundCtrl == null ) {
			return false;
		}
		if( m_FrontBackgroundCtrl == null ) {
			return false;
		}
		if( !m_BackgroundCtrl.isLoaded ) {
			return false;
		}
		if( !m_FrontBackgroundCtrl.isLoaded ) {
			return false;
		}

		return true;
	}

	protected void HandleError( string responceCode ) {
		ModeChange( MODE.ERROR_FINISH );
		// Retry goes through ModeChange to m_RecoverMode, which logs and resets m_StateTime. Any
		// other choice sets m_Mode directly, skipping the reset and the manager report.
		SA.m_APIErrorDialogCtrl.OpenErrorDialog( responceCode, ( APIErrorDialogCtrl.ERROR_TYPE errorType ) => {
			if( errorType == APIErrorDialogCtrl.ERROR_TYPE.RETRY ) {
				this.ModeChange( m_RecoverMode );
				return;
			}
			m_Mode = m_RecoverMode;
		}, string.Empty, true );
	}
}
