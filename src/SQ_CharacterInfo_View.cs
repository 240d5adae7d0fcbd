/*
 * Runs the character-view mode of the character info screen, where the portrait is shown full
 * screen and can be dragged, scaled, rotated to portrait and made to speak. OnUpdate is a state
 * machine driven by CharacterInfo_Common.mode: each *_INIT case does its setup once and moves to a
 * *_LOOP case, which waits for fades or message windows before handing off to the next mode.
 * Button and input callbacks change counters for voice, animation and face, and these are read
 * back by the Get* helpers to build what EmoteCtrl and EmoteVoiceSynchronicity play. A second
 * flow, the burnish-cancel modes, plays one fixed voice and closes on a tap. Many handlers return
 * early while CharacterInfo_Common.clickLock is set, and the rotate and system buttons set that
 * lock themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// シーケンス クラス.
/// 立ち絵確認.
/// </summary>
public class SQ_CharacterInfo_View : SQ_CharacterInfo_Base
{
	/// <summary>
	/// キャラ画面表示モード.
	/// </summary>
	public enum CharaViewWindowDirection : int
	{
		/// <summary>
		/// The values 0, 1 and 2 are cast straight to EmoteRenderImageCtrl.WindowDirection by
		/// integer value, so this order has to match that enum.
		/// </summary>
		Vertical_From_Orientation_Right = 0,// 縦から縦。回転方向はscreen.Orientation_Right
		Vertical_From_Orientation_Left,	// 縦から縦。回転方向はscreen.Orientation_Left
		Horizontal,						// 縦から横。
	}

	public enum FaceStatus : int
	{
		Reset = 0,
		Normal,
		Smile,
		Angry,
		Sad,
		Shy,
	}

	[SerializeField]
    private CharacterViewInputCtrl		 m_CharacterViewInputCtrl;		// キャラ確認画面：入力.
	[SerializeField]
	private GameObject					 m_TapScreenUIObject = null;	// タップ画面へのUI.

    [SerializeField]
    private RectTransform                    m_MessageRect;         // Message.RectTransform
    /// <summary>
    /// Found in UI_CREATE_INIT by the common bad-mood voice key; the burnish-cancel modes read its
    /// emote_id and pass it to m_BurnishCancelAction.
    /// </summary>
    private chara_voice_mast_VO m_BurnishCancelVoiceMast;           // 封印解除キャラボイス
	[SerializeField]
	private CharacterViewUICtrl			 m_CharacterViewUICtrl;		// キャラ確認画面：UIコントローラ.
	[SerializeField]
	private ButtonCtrl					 m_WindowRotateButtonCtrl;	// 画面回転.
	[SerializeField]
	private ButtonCtrl					 m_PlayVoiceButtonCtrl;		// ボイスのみ再生.
	/// <summary>
	/// False until the voice button is first pressed after a reset, so that first press always
	/// starts at index 0.
	/// </summary>
	private bool						 m_isPlayVoice;				//ボイスの再生ステータス
	/// <summary>
	/// Index into m_CharacterViewPlayVoiceList of the voice last picked; the button title shows it
	/// as one-based.
	/// </summary>
	private int							 m_PlayVoiceCount = 1;		// ボイスの再生回数.
	[SerializeField]
	private ButtonCtrl					 m_AnimationButtonCtrl;		// アニメーション再生.
	/// <summary>
	/// Cycles 0..ANIMATION_MAX; 0 means no chosen animation, and then the current voice's emote_id
	/// picks the animation instead.
	/// </summary>
	private int							 m_AnimationCount;			// アニメーション再生回数.
	/// <summary>
	/// With the wrap in OnAnimationButton the counter takes 23 values, 0 through 22.
	/// </summary>
	private const int					 ANIMATION_MAX = 22;        // アニメーションの最大数

	[SerializeField]
	private ButtonCtrl					 m_FaceButtonCtrl;			// 表情.
	/// <summary>
	/// emote_type of the face selected by m_FaceCount; it is passed with m_EmoteTypeCount to the
	/// face button's image and title.
	/// </summary>
	private int							 m_EmoteTypeNow;
	/// <summary>
	/// Counts how many faces in a row share m_EmoteTypeNow while the face button is cycled.
	/// </summary>
	private int							 m_EmoteTypeCount;
	/// <summary>
	/// Index into m_chara_emote_mast_VOs; 0 is the default face, for which the face name comes from
	/// the current voice's animation record.
	/// </summary>
	private int							 m_FaceCount;				//表情カウント

	[SerializeField]
	private ButtonCtrl					 m_PlayButtonCtrl;			// 再生.
	[SerializeField]
	private RectTransform				 m_PlayButtonRect;			//再生ボタンの矩形.
	/// <summary>
	/// Held so OnShowButton can stop the coroutine started by OnPlayButton.
	/// </summary>
	private IEnumerator					 m_CoPlay;					// コルーチン

	[SerializeField]
	private ButtonCtrl					 m_SystemButton;			// テーブルを隠す.

	[SerializeField]
	private ButtonCtrl					 m_HiddenButtonCtrl;		// UI表示切替.
	[SerializeField]
	private ButtonCtrl					 m_ShowButtonCtrl;			// UI表示切替.

	[SerializeField]
	private RectTransform				 m_CharacterViewHorizontalRectTransfrom; // 横画面のメッセージを表示する為の矩形情報.
	[SerializeField]
	private RectTransform				 m_CharacterViewVerticalRectTransform;   // 縦画面のメッセージを表示する為の矩形情報.
	[SerializeField]
	private RectTransform				 m_CharacterInfoBGArae;		// キャラ画面背景エリア.

	/// <summary>
	/// Filled by CreatePlayVoiceList, with only the voices the character's trust level reaches, and
	/// with ruby markup removed from their messages.
	/// </summary>
	private List<chara_voice_mast_VO>	 m_CharacterViewPlayVoiceList = new List<chara_voice_mast_VO>();

	private const float					 IPHONEX_VERTICAL_MESSAGE_POSITION_X = -250f; // IPHONEXの立ち絵画面メッセージ表示位置.

    // 外力の補正用 PC版の時に使用する
    private const float m_OuterforceCorrectionY = 1.5f;

	/// <summary>
	/// Loaded in CHARACTER_VIEW_OPEN_INIT; CharaViewReset and the face helpers index it, so it
	/// needs at least one entry by then.
	/// </summary>
	private List<chara_emote_mast_VO> m_chara_emote_mast_VOs = new List<chara_emote_mast_VO>();
	private Action<chara_voice_mast_VO, bool> m_BurnishCancelAction;        // 封印解除キャラボイス再生アクション
	public bool m_IsClickSystemButton = true;	// テーブルを隠すボタンが押されたか デフォルトは依頼画面ステータス = true
	public bool m_IsPressedPlayButton { get; set; }// 再生ボタンが押されたか.

	/// <summary>
	/// Logical orientation of the view rather than of the device: AutoRotation stands for the
	/// horizontal layout, and Portrait or PortraitUpsideDown for the two vertical ones.
	/// OnCharacterMove, ShowMessage, the rotate wait and the system button all read it.
	/// </summary>
	ScreenOrientation m_ScreenOrientation = ScreenOrientation.AutoRotation; // キャラ画面表示モード スクリーンの向き.
	/// <summary>
	/// Kept in step with m_ScreenOrientation by OnWindowRotateButton and CharacterViewUIInit.
	/// </summary>
	CharaViewWindowDirection m_CharaViewWindowDirection = CharaViewWindowDirection.Horizontal; // キャラ画面表示モード 立ち絵の向き.

	public CharaViewWindowDirection GetCharaViewWindowDirection()
	{
		return m_CharaViewWindowDirection;
	}

    /// <summary>
    /// A change here from outside alters how drags are mapped and where messages are placed, with
    /// no rotation of the UI.
    /// </summary>
    public ScreenOrientation ScreenOrientation
    {
        get
        {
            return m_ScreenOrientation;
        }
        set
        {
            m_ScreenOrientation = value;
        }
    }

	/// <summary>
	/// The action is called only in CHARA_BURNISH_CANCEL_MESSAGE_INIT, with the burnish-cancel
	/// voice record and false; a null action is skipped.
	/// </summary>
	public void SetBurnishCancelAction( Action<chara_voice_mast_VO, bool> action ) 
    {
        m_BurnishCancelAction = action;
    }

	// テーブルを隠すのチェッカー.
	public bool IsClickSystemButton
	{
		get
		{
			return m_IsClickSystemButton;
		}
	}

	/// <summary>
	/// キャラ確認画面の入力プロパティ.
	/// </summary>
	/// <value>The character view input ctrl.</value>
	public CharacterViewInputCtrl characterViewInputCtrl
	{
		get
		{
			return m_CharacterViewInputCtrl;
		}

		set
		{
			m_CharacterViewInputCtrl = value;
		}
	}

	/// <summary>
	/// An index out of range is logged and falls back to the first emote entry's face.
	/// </summary>
	public string GetCharaViewFaceName()
	{
		if( m_FaceCount > m_chara_emote_mast_VOs.Count - 1 ||
			m_FaceCount < 0 ){
			m_BaseDebug.LogFormat( "m_FaceCountの値がおかしいです。 m_FaceCount = {0}", m_FaceCount );
			return m_chara_emote_mast_VOs[ 0 ].face_name;
		}

		// For the default face, the face name comes from the animation record of the current
		// voice's emote_id, so the face matches whatever is spoken.
		if (m_FaceCount == 0)
		{
			return chara_anime_mast_Proxy.Get_chara_anim_mast_VO(SVO.on_view_chara.voice_key_id, (int)m_CharacterViewPlayVoiceList[m_PlayVoiceCount].emote_id).face_name;
		}
		
		return m_chara_emote_mast_VOs[ m_FaceCount ].face_name;
	}

	/// <summary>
	/// Unlike GetCharaViewFaceName, always returns the emote-master face, even for index 0; it is
	/// the face the character goes back to after playback.
	/// </summary>
	public string GetCharaViewReturnFaceName()
	{
		if( m_FaceCount > m_chara_emote_mast_VOs.Count - 1 ||
			m_FaceCount < 0 ){
			m_BaseDebug.LogFormat( "m_FaceCountの値がおかしいです。 m_FaceCount = {0}", m_FaceCount );
			return m_chara_emote_mast_VOs[ 0 ].face_name;
		}
		
		return m_chara_emote_mast_VOs[ m_FaceCount ].face_name;
	}

	/// <summary>
	/// Returns the sub_face_name of the selected face; returns null for the default face or an
	/// index out of range, so callers treat it as optional.
	/// </summary>
	private string GetCharaViewFaceAnimation()
	{
		if( m_FaceCount > m_chara_emote_mast_VOs.Count - 1 ||
			m_FaceCount < 0 ){
			m_BaseDebug.LogFormat( "m_FaceCountの値がおかしいです。 m_FaceCount = {0}", m_FaceCount );
			return null;
		}

		if (m_FaceCount == 0)
		{
			return null;
		}
		
		return m_chara_emote_mast_VOs[ m_FaceCount ].sub_face_name;
	}
	
	/// <summary>
	/// すべて終了します.
	/// </summary>
	public override		void	AllDestroyGameObjectAndCtrl()
	{
		// Each object is set to null once destroyed, so a second call does nothing.
		if( characterViewInputCtrl != null )
		{
			GameObject.Destroy( characterViewInputCtrl.gameObject );
			characterViewInputCtrl = null;
		}

		if( m_TapScreenUIObject != null)
		{
			GameObject.Destroy( m_TapScreenUIObject );
			m_TapScreenUIObject = null;
		}
	}

	/// <summary>
	/// ナルチェクしているかを返却する.
	/// </summary>
	/// <returns><c>true</c>, if character view input ctrl was nulled, <c>false</c> otherwise.</returns>
	public override		bool	IsNullCheckController()
	{
		// True while the input controller is still assigned, meaning it has not been cleared by
		// AllDestroyGameObjectAndCtrl.
		return m_CharacterViewInputCtrl != null;
	}

	/// <summary>
	/// アップデート.
	/// </summary>
	/// <param name="mode">Mode.</param>
	public override void OnUpdate(CharacterInfo_Common.MODE mode)
	{
		// Cases not listed here fall through with nothing done, so other modes are handled outside
		// this class.
		switch (mode)
		{
			// Runs once per UI creation: it wires the button callbacks and hides the view UI until
			// the character view is opened.
			case CharacterInfo_Common.MODE.UI_CREATE_INIT:
				m_CharacterViewInputCtrl.Init();
                // 封印解除キャラボイスを取得する
                m_BurnishCancelVoiceMast = SVO.on_view_chara.m_chara_voice_mast_VOs.Find( x => x.voice_id == OutGameConst.commonBadmoodVoiceKey);

				// ボイスを再生するボタン.
				m_PlayVoiceButtonCtrl.SetOnPointerClickCallback( this.OnPlayVoiceButton );
				// アニメーションを再生するボタン.
				m_AnimationButtonCtrl.SetOnPointerClickCallback(this.OnAnimationButton);
				// 表情を再生するボタン.
				m_FaceButtonCtrl.SetOnPointerClickCallback(this.OnFaceButton);
				// ボタン再生ボタン.
				m_PlayButtonCtrl.SetOnPointerClickCallback( this.OnPlayButton );
				// Systemボタン.
				m_HiddenButtonCtrl.SetOnPointerClickCallback( this.OnHiddenButton );
				//Showボタン.
				m_ShowButtonCtrl.SetOnPointerClickCallback( this.OnShowButton );
				// The Show button is only needed after the UI has been hidden by the Hidden or
				// Play button.
				m_ShowButtonCtrl.gameObject.SetActive( false );

				// キャラ画面のUIは非表示.
				m_CharacterViewUICtrl.gameObject.SetActive(false);

                // キャラビューシステムボタン.
                m_WindowRotateButtonCtrl.SetOnPointerClickCallback(this.OnWindowRotateButton);

				// システムボタン.
				m_SystemButton.SetOnPointerClickCallback( this.OnSystemButton );

				//クリックロックを解除する.
				m_IsClickSystemButton = true;
				// Clears the play state in case the UI is rebuilt while a playback was flagged.
				m_IsPressedPlayButton = false;
				break;

			case CharacterInfo_Common.MODE.CHARACTER_VIEW_OPEN_INIT:
				// Input callbacks are attached only while the view is open and detached again in
				// CHARACTER_VIEW_CLOSE_INIT.
				m_CharacterViewInputCtrl.SetClickCallback( this.OnCharacterInputClick );
				m_CharacterViewInputCtrl.SetDoubleClickCallback( m_EmoteRenderImageCtrl.TweenCenterPosition );
				m_CharacterViewInputCtrl.SetPointerUpCallback( this.OnPointerUp );
				m_CharacterViewInputCtrl.SetMoveCallback( this.OnCharacterMove );
				m_CharacterViewInputCtrl.SetScaleCallback( this.OnScaling );
				m_CharacterViewInputCtrl.Init();

				m_CharacterViewUICtrl.gameObject.SetActive(true);

				m_HeaderCtrl.SetActiveCommonObject( false );
				m_HeaderCtrl.SetActiveBgObject( false );

				m_EmoteRenderImageCtrl.TweenCenterPosition();

				SA.m_CommonCanvasCtrl.Fade2DOut();

				// The emote list has to be loaded before CharacterViewUIInit, because
				// CharaViewReset reads element 0 of it.
				m_chara_emote_mast_VOs = chara_emote_mast_Proxy.Get_chara_emote_mast_VOs_From_chara_id( SVO.on_view_chara.voice_key_id );
				if( m_chara_emote_mast_VOs.Count == 0 )
				{
					m_BaseDebug.LogErrorFormat("chara_emote_mastの取得に失敗しました chara_id = {0}", SVO.on_view_chara.voice_key_id);
				}
				// Built before the UI reset, because CharaViewReset writes the voice button title
				// using the list count.
				CreatePlayVoiceList();
				m_CharacterViewUICtrl.Init();
				CharacterViewUIInit();
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_VIEW_OPEN_LOOP;

				break;

			case CharacterInfo_Common.MODE.CHARACTER_VIEW_OPEN_LOOP:
				// Waits for the 2D fade started above to end before input is enabled.
				if( SA.m_CommonCanvasCtrl.IsFade() ) 
					break;

				m_CharacterViewInputCtrl.Open();

				m_CharacterInfo_Common.sceneMovemode = CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_CHARA_VIEW;
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.INPUT_WAIT_INIT;

				break;

			case CharacterInfo_Common.MODE.CHARACTER_VIEW_CLOSE_INIT:
				// Closes input and clears every callback, so drags or clicks during the fade no
				// longer reach the portrait.
				m_CharacterViewInputCtrl.Close();
				m_CharacterViewInputCtrl.SetClickCallback( null );
				m_CharacterViewInputCtrl.SetDoubleClickCallback(null);
				m_CharacterViewInputCtrl.SetPointerUpCallback(null);
				m_CharacterViewInputCtrl.SetMoveCallback(null);
				m_CharacterViewInputCtrl.SetScaleCallback(null);

				m_HiddenButtonCtrl.SetTitle(text_mast_Proxy.Get_string("ADV_UI_ERASE_OFF"));
				m_EmoteRenderImageCtrl.ResetTween();
				m_EmoteCtrl.PlayDefaultAnimation();
				SA.m_SoundManagerCtrl.StopAllVoice();
				m_CharacterViewMessageCtrl.CloseRq();
				SA.m_CommonCanvasCtrl.Fade2DIn();

				// Multi-touch is turned off on leaving; the pinch-scale callback is attached in
				// the open path.
				OutGameUtility.EnabledMultiTouch( false );

				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_VIEW_CLOSE_LOOP;

				break;

			case CharacterInfo_Common.MODE.CHARACTER_VIEW_CLOSE_LOOP:
				// Both the message window and the fade have to finish before the portrait is
				// reset; otherwise the reset would show during the transition.
				if( m_CharacterViewMessageCtrl.IsClose() == false ) 
					break;

				if( SA.m_CommonCanvasCtrl.IsFade() ) 
					break;
				
				// Restores the portrait and message rotation used by the info screen, then resets
				// the view state so the next open starts clean.
				m_HeaderCtrl.SetActiveCommonObject( true );
				m_HeaderCtrl.SetActiveBgObject( true );
				m_EmoteCtrl.SetOuterForce(Vector2.zero);
				m_EmoteCtrl.PlayDefaultAnimation();
				m_EmoteRenderImageCtrl.SetPosition(EmoteRenderImageCtrl.AT_LEFT_POSITION);
				m_EmoteRenderImageCtrl.SetScale(m_EmoteRenderImageCtrl.m_DefaultScale);
				m_EmoteRenderImageCtrl.ResetRotate();
				m_MessageRect.localRotation = Quaternion.Euler(Vector3.zero);
				
				m_CharacterViewUICtrl.gameObject.SetActive(false);

				CharacterViewUIInit();
				
				m_CharacterViewUICtrl.Init();
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_INFO_OPEN_INIT;

				break;

			case CharacterInfo_Common.MODE.CHARACTER_VIEW_ROTATE_LOOP:

				// Stays in this mode with clickLock held until the UI controller reports that the
				// rotation has ended, then releases both.
				if( m_CharacterViewUICtrl.IsRotate( m_ScreenOrientation ) == false )
				{
					m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.INPUT_WAIT_INIT;
					m_CharacterInfo_Common.clickLock = false;
				}
				break;

			// Burnish-cancel flow: clicks are routed to OnBurnishCancelClick, and the header is
			// hidden while the portrait is centred.
			case CharacterInfo_Common.MODE.CHARA_BURNISH_CANCEL_OPEN_INIT:
				m_CharacterViewInputCtrl.SetClickCallback( OnBurnishCancelClick );
				m_HeaderCtrl.gameObject.SetActive( false );
				m_EmoteRenderImageCtrl.ResetTween();
				m_EmoteRenderImageCtrl.SetPosition(EmoteRenderImageCtrl.AT_CENTER_POSITION);
				m_EmoteRenderImageCtrl.SetScale(m_EmoteRenderImageCtrl.m_DefaultScale);
				SA.m_CommonCanvasCtrl.Fade2DOut();
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARA_BURNISH_CANCEL_OPEN_LOOP;
				break;
			case CharacterInfo_Common.MODE.CHARA_BURNISH_CANCEL_OPEN_LOOP:
				// The message and voice start only after the fade-out has ended.
				if( SA.m_CommonCanvasCtrl.IsFade() )
					break;
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARA_BURNISH_CANCEL_MESSAGE_INIT;
				break;
			case CharacterInfo_Common.MODE.CHARA_BURNISH_CANCEL_MESSAGE_INIT:
				m_CharacterViewInputCtrl.Open();
				// Plays the animation from the burnish-cancel voice's emote_id; the voice itself
				// is left to the action passed to SetBurnishCancelAction.
				m_EmoteCtrl.PlayAnimationByCharAnimeMaster(SVO.on_view_chara.voice_key_id, (int)m_BurnishCancelVoiceMast.emote_id, true);
				if( m_BurnishCancelAction != null )
				{
					m_BurnishCancelAction( m_BurnishCancelVoiceMast, false);
				}
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARA_BURNISH_CANCEL_MESSAGE_LOOP;
				break;
			case CharacterInfo_Common.MODE.CHARA_BURNISH_CANCEL_MESSAGE_LOOP:
				// Moves on once the voice has ended and the tap prompt is not yet shown.
				if( m_TapScreenUIObject.activeSelf == false)
                {
					if( SA.m_SoundManagerCtrl.IsPlayingAnyVoice() == false )
                    {
						// The mode is switched before the delay starts, so this branch runs only
						// once, and a click during the delay already counts as input.
						m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARA_BURNISH_CANCEL_INPUT_WAIT;
						// After the delay OpenTapScreenUI checks the mode again, so a tap that has
						// already started closing stops the prompt from showing.
						StartCoroutine( OutGameUtility.CoWaitTime( OutGameConst.burnishCancelMessageCloseDelayTime, OpenTapScreenUI ) );
					}
				}	
				break;
			// Closes input, the message and the tap prompt, then fades back;
			// CHARA_BURNISH_CANCEL_CLOSE_LOOP waits for both to finish.
			case CharacterInfo_Common.MODE.CHARA_BURNISH_CANCEL_CLOSE_INIT:
				m_CharacterViewInputCtrl.Close();
				m_CharacterViewInputCtrl.SetClickCallback( null );
				m_CharacterViewMessageCtrl.CloseRq();
				m_TapScreenUIObject.gameObject.SetActive( false );
				SA.m_CommonCanvasCtrl.Fade2DIn();
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARA_BURNISH_CANCEL_CLOSE_LOOP;
				break;
			// Same wait as the normal close, then the header and the left-side portrait for the
			// info screen come back.
			case CharacterInfo_Common.MODE.CHARA_BURNISH_CANCEL_CLOSE_LOOP:
				if( m_CharacterViewMessageCtrl.IsClose() == false )
					break;
				if( SA.m_CommonCanvasCtrl.IsFade() )
					break;
				m_HeaderCtrl.gameObject.SetActive(true);
				m_EmoteCtrl.SetOuterForce(Vector2.zero);
				m_EmoteCtrl.PlayDefaultAnimation();
				m_EmoteRenderImageCtrl.SetPosition(EmoteRenderImageCtrl.AT_LEFT_POSITION);
				m_EmoteRenderImageCtrl.SetScale(m_EmoteRenderImageCtrl.m_DefaultScale);
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_INFO_OPEN_INIT;
				break;
		}
	}

	// クリックしたときのコールバック.
	public void OnCharacterInputClick( PointerEventData e )
	{
		m_EmoteRenderImageCtrl.OnPointerClick( e );
	}
	
	// クリックを開放したときのコールバック.
	public void OnPointerUp( PointerEventData e )
	{
   		// Clears the drag force on release, so the sway from OnCharacterMove does not stay on.
   		m_EmoteRenderImageCtrl.OnPointerUp(e);
        m_EmoteCtrl.SetOuterForce(Vector2.zero);
	}

    /// <summary>
    /// 横移動
    /// </summary>
    private void OnCharacterMove(Vector2 moveVec)
    {
        // メッセージウィンドウ表示中は動かさない
        if( m_CharacterViewMessageCtrl.IsOpen() ) 
            return;

        // それぞれの方向にあった値にして動かして判定と表情の方向に外力を与える
        Vector2 scale_pos = moveVec;
        // Maps the drag into the rotated view. Portrait turns (x, y) into (y, -x);
        // PortraitUpsideDown turns it into (-y, x). For example (3, 4) becomes (4, -3) or (-4, 3);
        // in the horizontal layout it is used unchanged.
        if (m_ScreenOrientation == ScreenOrientation.Portrait)
        {
            scale_pos.x = moveVec.y;
            scale_pos.y = moveVec.x * -1;
        }else if (m_ScreenOrientation == ScreenOrientation.PortraitUpsideDown)
        {
            scale_pos.x = moveVec.y * -1;
            scale_pos.y = moveVec.x;
        }

        m_EmoteRenderImageCtrl.Move(scale_pos);

        // 外力を与える
        moveVec = moveVec.normalized;
        // The force uses the unrotated drag: it is normalized, x is negated and y is scaled by
        // 1.5. A drag of (3, 4) becomes (0.6, 0.8) and then (-0.6, 1.2).
        moveVec.x *= -1;
        moveVec.y *= m_OuterforceCorrectionY; // PC版Unityの挙動の補正.
        
        m_EmoteCtrl.SetOuterForce( moveVec );
    }

    /// <summary>
    /// スケール
    /// </summary>
    private void OnScaling(float scale)
    {
        m_EmoteRenderImageCtrl.Scaling(scale);
    }

	/// <summary>
	/// タップして下さい画面のオープン
	/// </summary>
	private void OpenTapScreenUI()
    {
		// The mode is checked again because a click may have moved the flow to closing while the
		// delay was running.
		if( m_CharacterInfo_Common.mode == CharacterInfo_Common.MODE.CHARA_BURNISH_CANCEL_INPUT_WAIT )
        {
			m_CharacterViewMessageCtrl.CloseRq();
			m_TapScreenUIObject.SetActive( true );
    	}
    }

	public void OnBurnishCancelClick( PointerEventData e )
	{
		// Clicks are taken only while the message plays or the prompt is awaited; during fades
		// they are ignored.
		if( m_CharacterInfo_Common.mode == CharacterInfo_Common.MODE.CHARA_BURNISH_CANCEL_MESSAGE_LOOP ||
		   m_CharacterInfo_Common.mode == CharacterInfo_Common.MODE.CHARA_BURNISH_CANCEL_INPUT_WAIT )
        {
			m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARA_BURNISH_CANCEL_CLOSE_INIT;
		}
	}
	#region キャラ確認画面のUI 初期化、Utility

	/// <summary>
	/// キャラ確認画面のUIをリセットする.
	/// </summary>
	private void CharacterViewUIInit()
	{
		// Puts the view back to the horizontal layout and clears every counter; the UI
		// controller's Init is called separately by OnUpdate.
		CharaViewReset();
		m_SystemButton.SetInteractive( true );
		m_IsClickSystemButton = true;
		m_IsPressedPlayButton = false;

		m_CharaViewWindowDirection = CharaViewWindowDirection.Horizontal;
		m_ScreenOrientation = ScreenOrientation.AutoRotation;
      // Integer cast, so Horizontal (2) becomes WindowDirection value 2.
      m_EmoteRenderImageCtrl.windowDirection = (EmoteRenderImageCtrl.WindowDirection)m_CharaViewWindowDirection;
   }

	/// <summary>
	/// キャラ確認画面のリセット.
	/// </summary>
	private void CharaViewReset()
    {
		// Resets to index 0 with m_isPlayVoice false, so the title shows "1 of N" and the next
		// voice press plays index 0.
		m_PlayVoiceCount = 0;
		m_isPlayVoice = false;
		m_CharacterViewUICtrl.SetPlayVoiceButtonTitle(m_PlayVoiceCount + 1, m_CharacterViewPlayVoiceList.Count);
		m_AnimationCount = 0;
		m_CharacterViewUICtrl.ShowAnimationDefaultImage();
		m_FaceCount = 0;
		m_CharacterViewUICtrl.ShowFaceDefaultImage();
		// Needs at least one emote entry; the type of the default face seeds the type counter for
		// OnFaceButton.
		m_EmoteTypeNow = (int)m_chara_emote_mast_VOs[m_FaceCount].emote_type;
		m_EmoteTypeCount = 0;
	}

	/// <summary>
	/// キャラの再生ボイスリストを作成する.
	/// </summary>
	private void CreatePlayVoiceList()
	{
		// Cleared first so opening the view again does not add duplicates.
		m_CharacterViewPlayVoiceList.Clear();

		for( int i = 0; i < OutGameConst.characterViewVoiceList.Length; i++ )
		{
			// The configured voice ids are looked up in their own order, so the list keeps that
			// order; an id the character lacks is logged and skipped.
			chara_voice_mast_VO chara_voice_mast_VO = SVO.on_view_chara.m_chara_voice_mast_VOs.Find(x => x.voice_id == OutGameConst.characterViewVoiceList[i]);
			if( chara_voice_mast_VO == null )
			{
				m_BaseDebug.LogErrorFormat( "chara_id = {0}のvoice_id = {1}が存在しません", SVO.on_view_chara.voice_key_id, OutGameConst.characterViewVoiceList[i] );
                continue;
			}

			// Voices that need a higher trust level than the character has are left out quietly.
			if( SVO.on_view_chara.trust_level < (long)chara_voice_mast_VO.trust_level )
				continue;
            
            // ルビはデータ化されているので取り除く
            var regex = new Regex(@"<RUBY:(?<rubi>.*?)>(?<name>.*?)</RUBY>");
            // Each pass replaces only the first remaining ruby tag, using the base text of the
            // j-th match. "a<RUBY:r1>A</RUBY>b<RUBY:r2>B</RUBY>" becomes "aAb<RUBY:r2>B</RUBY>"
            // and then "aAbB". The new text is written back to the message field of the record
            // found in the character's voice list.
            var matchList = regex.Matches(chara_voice_mast_VO.message);
            for(int j = 0; j < matchList.Count; j++){
                var match = matchList[j];
                chara_voice_mast_VO.message = regex.Replace(chara_voice_mast_VO.message, match.Groups["name"].Value, 1);
            }

			m_CharacterViewPlayVoiceList.Add( chara_voice_mast_VO );
		}
	}
	#endregion

	#region キャラ確認画面の再生ボイスボタンのコールバック関数
	/// <summary>
	/// 再生ボイスボタンのコールバック.
	/// /*INIT*/
	/// </summary>
	private void OnPlayVoiceButton() 
	{
		// Every button handler returns here while a rotation or system-button transition holds the
		// lock.
		if( m_CharacterInfo_Common.clickLock ) 
			return;

		SA.m_SoundManagerCtrl.PlaySE( OutGameConst.burnishPressedSE, 1f, 1f );

		// A press during playback acts as stop: the talk animation and voice end and the counter
		// does not move.
		if (m_CharacterViewMessageCtrl.m_IsShield || m_EmoteVoiceSynchronicity.m_IsPlaying)
		{
			m_EmoteCtrl.StopTalkAnimation();
			SA.m_SoundManagerCtrl.StopAllVoice();
			return;
		}

		// ボタンの表記からリストの取得回数を減らしボイスを再生する.
		if (m_PlayVoiceCount + 1 >= m_CharacterViewPlayVoiceList.Count || m_isPlayVoice == false )
		{
			// Wraps to 0 after the last voice, or starts at 0 on the first press after a reset.
			// With 3 voices, presses play 0, 1, 2, 0.
			m_PlayVoiceCount = 0;
			m_isPlayVoice = true;
		}
		else
		{
			m_PlayVoiceCount++;
		}

		ShowMessage(m_CharacterViewPlayVoiceList[m_PlayVoiceCount].message);

		List<string> animationList = null;
		string faceAnimation = GetCharaViewFaceAnimation();
		// With no animation chosen, the voice's own emote animations play, led by any face
		// animation; otherwise only the face animation plays, or none.
		if ( m_AnimationCount == 0 )
		{
			animationList = GetConnectAnimation();
		}
		else if ( faceAnimation.IsNullOrNullStringOrEmpty() == false )
		{
			animationList = new List<string>();
			animationList.Add( faceAnimation );
		}
		// The selected face is used while speaking, and the return face afterwards.
		m_EmoteVoiceSynchronicity.Play(
			SVO.on_view_chara.voice_key_id,
			m_EmoteCtrl,
			m_CharacterViewPlayVoiceList[m_PlayVoiceCount].voice_id,
			GetCharaViewFaceName(), 
			animationList,
			GetCharaViewReturnFaceName(),
            faceAnimation,
            m_EmoteVoiceParameter,
			true
		);

		// 上部のUIコントローラ.
		m_CharacterViewUICtrl.SetPlayVoiceButtonTitle( m_PlayVoiceCount + 1, m_CharacterViewPlayVoiceList.Count );
	}
	#endregion

	#region キャラ確認画面の再生ボタンのコールバック関数
	/// <summary>
	/// キャラ確認画面のアニメーションを再生する.
	/// /*INIT*/
	/// </summary>
	private void OnAnimationButton() 
	{
		if( m_CharacterInfo_Common.clickLock ) 
			return;

		SA.m_SoundManagerCtrl.PlaySE( OutGameConst.burnishPressedSE, 1f, 1f );

		// Wraps from 22 to 0; otherwise it advances by one.
		if (ANIMATION_MAX <= m_AnimationCount)
		{
			m_AnimationCount = 0;
		}
		else
		{
			m_AnimationCount++;
		}
        
		// Index 0 plays nothing new and only restores the default button image.
		if (m_AnimationCount != 0)
		{
			m_EmoteCtrl.PlayAnimation(
				GetCharaViewFaceName(),
				GetConnectAnimation(), 
				GetCharaViewReturnFaceName(),
                                GetCharaViewFaceAnimation(),
			   	false
			);
			m_CharacterViewUICtrl.SetAnimationButtonTitle( m_AnimationCount, ANIMATION_MAX );
		}
		else
        {
			m_CharacterViewUICtrl.ShowAnimationDefaultImage();
		}
	}

	/// <summary>
	/// 再生ボタンのコールバック.
	/// /*INIT*/
	/// </summary>
	private void OnPlayButton() 
	{
		if( m_CharacterInfo_Common.clickLock )
			return;

		// As with the voice button, a press during playback only stops it.
		if (m_CharacterViewMessageCtrl.m_IsShield || m_EmoteVoiceSynchronicity.m_IsPlaying)
		{
			m_EmoteCtrl.StopTalkAnimation();
			SA.m_SoundManagerCtrl.StopAllVoice();
			return;
		}

		// The flag marks an active auto-play, so the Show button knows to stop it.
		m_IsPressedPlayButton = true;

		m_CharacterViewUICtrl.gameObject.SetActive(false);
		m_ShowButtonCtrl.gameObject.SetActive(true);

		// Replays the current voice index without advancing it, unlike OnPlayVoiceButton.
		m_EmoteVoiceSynchronicity.Play(
			SVO.on_view_chara.voice_key_id,
			m_EmoteCtrl,
			m_CharacterViewPlayVoiceList[m_PlayVoiceCount].voice_id,
			GetCharaViewFaceName(),
			GetConnectAnimation(),
			GetCharaViewReturnFaceName(),
            GetCharaViewFaceAnimation(),
            m_EmoteVoiceParameter,
			true
		);
				
		ShowMessage(m_CharacterViewPlayVoiceList[m_PlayVoiceCount].message);

        // The coroutine restores the UI once playback ends.
        m_CoPlay = CoPlay();
		StartCoroutine( m_CoPlay );
	}

	/// <summary>
	/// 再生ボタンのコルーチン.
	/// </summary>
	private IEnumerator CoPlay() 
	{
		// 再生中
		while ( m_EmoteVoiceSynchronicity.m_IsPlaying )
		{
			// Polls once per frame until the synchronised voice and animation end.
			yield return null;
		}

		// Clears the flag first so a later Show press does not try to stop this finished
		// coroutine.
		m_IsPressedPlayButton = false;
		m_CoPlay = null;

		m_CharacterViewUICtrl.gameObject.SetActive(true);
		m_ShowButtonCtrl.gameObject.SetActive(false);

		yield break;
	}
	#endregion

	#region キャラ確認画面のボタン押下後に取得する処理
	/// <summary>
	/// 口の変更とアニメーションを結合して返却する.
	/// </summary>
	/// <returns>The connect animation.</returns>
	private List<string> GetConnectAnimation()
    {
		// Face animation first, then the action animations. With no face animation the result of
		// GetAnimationList is returned as it is, which can be null.
		List<string> animations = new List<string>();

		string faceAnimation = GetCharaViewFaceAnimation();
		// Default face or no sub face, so there is nothing to prepend.
		if ( faceAnimation.IsNullOrNullStringOrEmpty() )
		{
			return GetAnimationList();
		}
        
		animations.Add( faceAnimation );
		List<string> animationList = GetAnimationList();
		if ( animationList != null )
		{
			animations.AddRange( animationList );
		}
		return animations;
	}

	private List<string> GetAnimationList()
	{
		List<string> list = new List<string>();

		// The animation counter doubles as the animation record id; when it is 0, the record for
		// the current voice's emote_id is used instead.
		chara_anime_mast_VO chara_anime_mast_VO = chara_anime_mast_Proxy.Get_chara_anim_mast_VO( SVO.on_view_chara.voice_key_id,  m_AnimationCount  );
		if( m_AnimationCount == 0 )
		{
			chara_anime_mast_VO = chara_anime_mast_Proxy.Get_chara_anim_mast_VO( SVO.on_view_chara.voice_key_id, (int)m_CharacterViewPlayVoiceList[m_PlayVoiceCount].emote_id ); 
		}
		// The five action slots are collected in order, and empty ones are skipped.
		if( chara_anime_mast_VO.action_name1.IsNullOrNullStringOrEmpty() == false )
		{
			list.Add( chara_anime_mast_VO.action_name1 );
		}
		if( chara_anime_mast_VO.action_name2.IsNullOrNullStringOrEmpty() == false )
		{
			list.Add( chara_anime_mast_VO.action_name2 );
		}
		if( chara_anime_mast_VO.action_name3.IsNullOrNullStringOrEmpty() == false )
		{
			list.Add( chara_anime_mast_VO.action_name3 );
		}
		if( chara_anime_mast_VO.action_name4.IsNullOrNullStringOrEmpty() == false )
		{
			list.Add( chara_anime_mast_VO.action_name4 );
		}
		if( chara_anime_mast_VO.action_name5.IsNullOrNullStringOrEmpty() == false )
		{
			list.Add( chara_anime_mast_VO.action_name5 );
		}

		// Returns null instead of an empty list when no slot is set, and logs it.
		if( list.Count <= 0 )
		{
			m_BaseDebug.Log( string.Format( "Not Animation : chara_id = {0} , animation_count = {1} ", SVO.on_view_chara.voice_key_id, m_AnimationCount ) );
			return null;
		}

		return list;
	}
	#endregion

	#region　キャラ確認画面の表情ボタンのコールバック関数
	/// <summary>
	/// 表情のボタンのコールバック関数
	/// </summary>
	private void OnFaceButton()
    {
		if( m_CharacterInfo_Common.clickLock ) 
			return;

		SA.m_SoundManagerCtrl.PlaySE( OutGameConst.burnishPressedSE, 1f, 1f );

		// After the last face it wraps to the default face and reseeds the type counter.
		if( m_FaceCount >= m_chara_emote_mast_VOs.Count - 1 )
        {
			m_FaceCount = 0;
			m_EmoteTypeNow = (int)m_chara_emote_mast_VOs[m_FaceCount].emote_type;
			m_EmoteTypeCount = 0;

		}
		else
		{
			m_FaceCount++;
			// Entry 1 starts a type run with count 0, while later new types start at 1. With emote
			// types [0, 1, 1, 2], presses give (type 1, 0), (1, 1), (2, 1), and then a wrap to 0.
			if (m_FaceCount == 1) {
				//最初はCharEmoteMastのEmoteTypeが0しかない為特殊処理
				//本来末尾により、表示カウント変更は見送り
				m_EmoteTypeNow = (int)m_chara_emote_mast_VOs[m_FaceCount].emote_type;
				m_EmoteTypeCount = 0;
			} else if (m_EmoteTypeNow == (int)m_chara_emote_mast_VOs[m_FaceCount].emote_type) {
				m_EmoteTypeCount++;
			} else {
				m_EmoteTypeNow = (int)m_chara_emote_mast_VOs[m_FaceCount].emote_type;
				m_EmoteTypeCount = 1;
			}
		}
		
		// The default face shows the default button image instead of a type and count.
		if ( m_FaceCount == 0 )
		{
			m_CharacterViewUICtrl.ShowFaceDefaultImage();
		}
		else
		{
			m_CharacterViewUICtrl.SetFaceButtonImageAndTitle( m_EmoteTypeNow, m_EmoteTypeCount );
		}

		List<string> animations = null;
		// The sub face, if set, is played as a one-item animation list.
		if( m_chara_emote_mast_VOs[ m_FaceCount ].sub_face_name.IsNullOrNullStringOrEmpty() == false)
		{
			animations = new List<string>();
			animations.Add(m_chara_emote_mast_VOs[m_FaceCount].sub_face_name);
		}
		m_BaseDebug.LogFormat("表情:{0}", GetCharaViewReturnFaceName());
		// While a voice plays, the speaking face from GetCharaViewFaceName is used so the change
		// shows at once; otherwise the return face is used.
		if ( m_CharacterViewMessageCtrl.m_IsShield || m_EmoteVoiceSynchronicity.m_IsPlaying )
		{
			m_EmoteCtrl.PlayAnimation(
												GetCharaViewFaceName(),
												animations,
												true,
												1
											);
		}
		else
		{
			m_EmoteCtrl.PlayAnimation(
												GetCharaViewReturnFaceName(),
												animations,
												true,
												1
											);
		}
		// Registers the face and sub animation that EmoteCtrl goes back to after later animations.
		m_EmoteCtrl.SetSpecifiedFaceNameAndAnimation( GetCharaViewReturnFaceName(), GetCharaViewFaceAnimation() );
	}
	#endregion　キャラ確認画面の表情ボタンのコールバック関数

	#region　キャラ確認画面のSystemボタン、Show/Hiddenボタンのコールバック
	/// <summary>
	/// キャラ確認画面のSystemボタンのコールバック.
	/// </summary>
	private void OnHiddenButton() 
	{
		if( m_CharacterInfo_Common.clickLock ) 
			return;

		SA.m_SoundManagerCtrl.PlayCommonSE(0);
		
		// Hides the view UI and shows only the Show button, which brings it back.
		m_CharacterViewUICtrl.gameObject.SetActive(false);
		m_ShowButtonCtrl.gameObject.SetActive(true);
	}

	/// <summary>
	/// キャラ確認画面のShowボタンのコールバック.
	/// </summary>
	private void OnShowButton() 
	{
		if( m_CharacterInfo_Common.clickLock ) 
			return;
		
		m_CharacterViewUICtrl.gameObject.SetActive(true);
		m_ShowButtonCtrl.gameObject.SetActive(false);

		// If the UI was hidden by the Play button, showing it again cancels the auto-play and
		// stops voice and talk animation.
		if( m_IsPressedPlayButton ){
			m_IsPressedPlayButton = false;
			StopCoroutine(m_CoPlay);
			m_CoPlay = null;

			m_EmoteCtrl.StopTalkAnimation();
			SA.m_SoundManagerCtrl.StopAllVoice();
		}
	}
	#endregion

	#region　キャラ確認画面の回転ボタンのコールバック
	/// <summary>
	/// キャラ確認画面の回転ボタンのコールバック.
	/// </summary>
	private void OnWindowRotateButton() 
    {
		if( m_CharacterInfo_Common.clickLock )
			return;
		SA.m_SoundManagerCtrl.PlayCommonSE( 0 );

		// Toggles between horizontal and vertical. Going vertical, the device's current landscape
		// side picks the rotation sign, the position, the double-click recentre target and the
		// logical orientation.
		if( m_CharaViewWindowDirection == CharaViewWindowDirection.Horizontal )
        {
			m_CharacterViewUICtrl.VerticalRotate();

			// ステータスが縦ならそれぞれに合った立ち絵の向きを決める
			if( Screen.orientation == ScreenOrientation.LandscapeRight )
			{
				// For LandscapeRight the rotation and vertical position are both negated and
				// m_ScreenOrientation becomes PortraitUpsideDown, which mirrors drag mapping and
				// message placement.
				m_EmoteRenderImageCtrl.TweenRotation( m_CharacterViewUICtrl.ROTATE * -1 );
                m_EmoteRenderImageCtrl.TweenPosition( EmoteRenderImageCtrl.AT_CHARA_VIEW_VERTICAL_POSITION * -1 );
				m_CharacterViewInputCtrl.SetDoubleClickCallback( m_EmoteRenderImageCtrl.TweenVerticalRightPosition );
				m_CharaViewWindowDirection = CharaViewWindowDirection.Vertical_From_Orientation_Right;
				m_ScreenOrientation = ScreenOrientation.PortraitUpsideDown;
			}
			else
			{
				m_EmoteRenderImageCtrl.TweenRotation( m_CharacterViewUICtrl.ROTATE );
                m_EmoteRenderImageCtrl.TweenPosition(EmoteRenderImageCtrl.AT_CHARA_VIEW_VERTICAL_POSITION);
				m_CharacterViewInputCtrl.SetDoubleClickCallback( m_EmoteRenderImageCtrl.TweenVerticalLeftPosition );
				m_CharaViewWindowDirection = CharaViewWindowDirection.Vertical_From_Orientation_Left;
				m_ScreenOrientation = ScreenOrientation.Portrait;
			}
		}
		else
        {
			// Back to horizontal: no rotation, centred, and AutoRotation as the logical
			// orientation.
			m_CharacterViewUICtrl.HorizontalRotate();
			m_EmoteRenderImageCtrl.TweenRotation( Vector3.zero );
            m_EmoteRenderImageCtrl.TweenPosition(EmoteRenderImageCtrl.AT_CENTER_POSITION);
			m_CharacterViewInputCtrl.SetDoubleClickCallback( m_EmoteRenderImageCtrl.TweenCenterPosition );
			m_CharaViewWindowDirection = CharaViewWindowDirection.Horizontal;
			m_ScreenOrientation = ScreenOrientation.AutoRotation;
        }
        // Kept in step with the direction field by integer cast.
        m_EmoteRenderImageCtrl.windowDirection = (EmoteRenderImageCtrl.WindowDirection)m_CharaViewWindowDirection;
        // Input is locked until CHARACTER_VIEW_ROTATE_LOOP sees the UI rotation end.
        m_CharacterInfo_Common.clickLock = true;
		m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_VIEW_ROTATE_LOOP;
	}
	#endregion

	#region キャラ確認画面のSystemボタンのコールバック
	/// <summary>
	/// Systemボタンのコールバック
	/// </summary>
	private void OnSystemButton() 
	{
		if( m_CharacterInfo_Common.clickLock ) 
			return;

		// Any speech still shown is stopped before the pose goes back to default.
		if (m_CharacterViewMessageCtrl.IsOpen())
		{
			m_EmoteCtrl.StopTalkAnimation();
			SA.m_SoundManagerCtrl.StopAllVoice();
		}
		m_EmoteCtrl.PlayDefaultAnimation();

		// The lock and the non-interactive button are released only by the completion callback
		// passed to the UI controller.
		m_CharacterInfo_Common.clickLock = true;

		SA.m_SoundManagerCtrl.PlayCommonSE(0);
		// Flips the state on each press. While it is true the four playback buttons are made
		// non-interactive below; when false they become usable.
		m_IsClickSystemButton = !m_IsClickSystemButton; // テーブルを隠すボタンを押したらキャラ表示状態のステータスを変化させる.

		m_SystemButton.SetInteractive( false );
		// The completion callback is the only place that releases the lock taken above.
		m_CharacterViewUICtrl.OnSystemButton( m_IsClickSystemButton, m_ScreenOrientation, () => 
        {
			m_SystemButton.SetInteractive( true );
			m_CharacterInfo_Common.clickLock = false;
		});

		// キャラ表示状態のステータスがfalseの場合は、キャラ立ち絵確認画面のUIを初期化しとく.
		if( !m_IsClickSystemButton )
		{
			// Counters are reset when the playback buttons become usable, so they start from the
			// defaults.
			CharaViewReset();
		}

		// The Except variant is used for all four buttons, which changes interactivity only.
		m_PlayButtonCtrl.SetInteractiveExceptColor( !m_IsClickSystemButton );
		m_AnimationButtonCtrl.SetInteractiveExceptColor( !m_IsClickSystemButton );
		m_PlayVoiceButtonCtrl.SetInteractiveExceptColor( !m_IsClickSystemButton );
		m_FaceButtonCtrl.SetInteractiveExceptColor( !m_IsClickSystemButton );
	}
	#endregion
	#region　キャラ確認画面のメッセージを表示するUtility
	/// <summary>
	/// メッセージを表示して上げる
	/// </summary>
	/// <param name="message">Message.</param>
	private void ShowMessage( string message ) 
    {
		// Sets the text first, then moves the shared message rect to suit the layout before
		// opening it.
		m_CharacterViewMessageCtrl.SetMessageText( message, false, false );
		
		// それぞれの画面状態に合ったメッセージ位置に入れ替える.
		if( m_ScreenOrientation == ScreenOrientation.AutoRotation )
        {
			// Horizontal uses the anchored position of the horizontal template rect.
			m_CharacterInfoLayerCtrl.m_MessageRectTransform.anchoredPosition = m_CharacterViewHorizontalRectTransfrom.anchoredPosition;
        } else
        {
			// Vertical layouts use the world position of the vertical template; upside-down
			// mirrors x, so a template at x = 120 is placed at x = -120.
			Vector3 position = m_CharacterViewVerticalRectTransform.position;
			if( m_ScreenOrientation == ScreenOrientation.PortraitUpsideDown )
			{
                position.x *= -1;
            }
			m_CharacterInfoLayerCtrl.m_MessageRectTransform.position = position;
		}
		// The window opens only after it has been moved, so it appears in the right place.
		m_CharacterViewMessageCtrl.FallOpenRq();
	}
	#endregion　キャラ確認画面のメッセージを表示するUtility
}
