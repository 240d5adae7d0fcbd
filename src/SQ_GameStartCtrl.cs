using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using JalbeBex;
using LitJson;

public class SQ_GameStartCtrl : MonoBehaviour
{
    /// <summary>
    /// Steps of the title flow, held in m_Mode and dispatched by Update. Most steps come as an INIT
    /// that starts work and switches to its LOOP, and a LOOP that waits; a LOOP with an empty case
    /// waits for a callback to call ModeChange. NONE and ERROR_DIALOG_LOOP have no case in Update,
    /// so the machine idles in them until a dialog or API callback moves it on. The declaration
    /// order is not the order in which the flow visits the steps.
    /// </summary>
    public enum MODE
    {
        NONE,

        START,

        SAKASHO_INITIALIZED,

        LOAD_INTERNAL_SOUND_INIT,
        LOAD_INTERNAL_SOUND_LOOP,

        FIRST_GET_STATIC_DATA_API_INIT,
        FIRST_GET_STATIC_DATA_API_LOOP,
        GET_SAKASHO_ASSET_BASE_URL_INIT,
        GET_SAKASHO_ASSET_BASE_URL_LOOP,

        GPGS_SYSTEM_INIT,
        GPGS_SYSTEM_FINISH,
        GPGS_LOGIN_START,
        GPGS_LOGIN_LOOP,
        GPGS_LOGIN_BTN_ON,
        GPGS_LOGIN_BTN_OFF,

        LOAD_INIT,
        LOAD_LOOP,

        GAME_START_OPEN_INIT,
        GAME_START_OPEN_LOOP,
        GAME_START_BUTTON_OPEN_INIT,
        GAME_START_BUTTON_OPEN_LOOP,

        GET_LINE_LINK_STATUS_INIT,
        GET_LINE_LINK_STATUS_LOOP,

        GET_SNS_MISSION_STATUS_INIT,
        GET_SNS_MISSION_STATUS_LOOP,
        TWITTER_LINK_STATUS_CHECK_INIT,
        TWITTER_LINK_STATUS_CHECK_LOOP,
        SNS_LINK_MISSION_API_INIT,
        SNS_LINK_MISSION_API_LOOP,

        BAN_USER_CHECK_INIT,
        BAN_USER_CHECK_LOOP,

        BEFORE_CALL_APIS_INIT,
        BEFORE_CALL_APIS_LOOP,

        GET_STATIC_DATA_API_INIT,
        GET_STATIC_DATA_API_LOOP,

        SAKASHO_GET_PLAYER_STATUS_INIT,
        SAKASHO_GET_PLAYER_STATUS_LOOP,
        SAKASHO_CREATE_PLAYER_INIT,
        SAKASHO_CREATE_PLAYER_LOOP,
        SAKASHO_GET_LINKAGE_TOKEN_INIT,
        SAKASHO_GET_LINKAGE_TOKEN_LOOP,

        CREATE_UUID_INIT,
        CREATE_UUID_LOOP,
        CREATE_SESSION_INIT,
        CREATE_SESSION_LOOP,
        UPDATE_SAKASHO_TOKEN_INIT,
        UPDATE_SAKASHO_TOKEN_LOOP,

        GET_INQUIRY_COUNT_API_INIT,
        GET_INQUIRY_COUNT_API_LOOP,

        ACCEPT_PUSH_NOTIFICATION_IOS_SET,
        ACCEPT_PUSH_NOTIFICATION_INIT,
        ACCEPT_PUSH_NOTIFICATION_LOOP,

        INFORMATION_WEB_VIEW_OPEN_INIT,
        INFORMATION_WEB_VIEW_OPEN_LOOP,

        NEWS_INIT,
        NEWS_LOOP,

        GET_USER_DATA_API_INIT,
        GET_USER_DATA_API_LOOP,
        LOAD_USERDATA_TO_SAKASHO_INIT,
        LOAD_USERDATA_TO_SAKASHO_LOOP,

        CLICK_INIT,
        CLICK_LOOP,

        CHECK_SIGNATURE_INIT,

        GET_PAYMENTS_INIT,
        GET_PAYMENTS_NEXT,
        GET_PAYMENTS_NEX2,
        GET_PAYMENTS_LOOP,
        GET_PAYMENTS_SKIP,

        QUITDIALOG_INIT,
        QUITDIALOG_WAIT,
        QUITDIALOG_EXIT,

        CHECK_RECOVER_IAP_INIT,
        CHECK_RECOVER_IAP_NEXT,
        CHECK_RECOVER_IAP_LOOP,
        SHOW_RECOVER_IAP_INIT,
        SHOW_RECOVER_IAP_LOOP,

        RUN_RECOVER_IAP_INIT,
        RUN_RECOVER_IAP_NEXT,
        RUN_RECOVER_IAP_LOOP,

        IAP_SYNC_INIT,
        IAP_SYNC_LOOP,

        FINISHED_RECOVER_INIT,
        FINISHED_RECOVER_LOOP,

        GAME_START_CLOSE_INIT,
        GAME_START_CLOSE_LOOP,

        DELETE_ALL_RESOURCES_DIALOG_INIT,
        DELETE_ALL_RESOURCES_DIALOG_LOOP,
        DELETE_ALL_RESOURCES_CONFIRM_DIALOG_INIT,
        DELETE_ALL_RESOURCES_CONFIRM_DIALOG_LOOP,
        DELETE_ALL_RESOURCES_INIT,
        DELETE_ALL_RESOURCES_LOOP,

        MAINTENANCE_INIT,
        MAINTENANCE_LOOP,

        TERMS_OF_SERVICE_WEBVIEW_INIT,
        TERMS_OF_SERVICE_WEBVIEW_LOOP,

        ERROR_DIALOG_LOOP,

        FINISH,

        ERROR_FINISH,

        //uuid 迁移操作
        INPUT_MELVOFEN_UID_INIT,
        INPUT_MELVOFEN_UID_LOOP,

        MELVOFEN_LOGIN_INIT,
        MELVOFEN_LOGIN_LOOP
    }

    /// <summary>
    /// BGM cue that LOAD_LOOP passes to PlayBGMForce once the start screen's character and voices
    /// are ready.
    /// </summary>
    private const string BGM_NAME = "bgm000001";
    /// <summary>
    /// Used only as the load name in LOAD_INIT's LoadAsync call for the loaded character's voice
    /// files.
    /// </summary>
    private const string VOICE_KEY_NAME = "title_logo_voice";

    /// <summary>
    /// Current step of the state machine. This class writes it only through ModeChange, so the
    /// scene manager is told about each change; it is serialized so the step can be watched in the
    /// Inspector.
    /// </summary>
    [SerializeField]
    public MODE m_Mode;
    /// <summary>
    /// Start-screen background and character view; its Init, LoadCharaImage and OpenRq calls,
    /// polled through IsLoadedChara and IsOpen, drive the load and open steps.
    /// </summary>
    [SerializeField]
    private GameStartCtrl m_GameStartCtrl;
    /// <summary>
    /// Start-screen button panel. LOAD_INIT wires all its callbacks, GAME_START_BUTTON_OPEN_INIT
    /// opens it after login, and INPUT_MELVOFEN_UID_INIT also parents the account id input under
    /// it.
    /// </summary>
    [SerializeField]
    private GameStartButtonCtrl m_GameStartButtonCtrl;

    /// <summary>
    /// Step that a Retry in HandleError's error dialog returns to. Most API INIT cases store their
    /// own mode here before sending the request, so a retry reissues that request; a few callers
    /// set a later step instead, e.g. OnInformation sets CLICK_INIT before the bug-report step.
    /// </summary>
    private MODE m_RecoverMode;

    /// <summary>
    /// Voice keys picked at random in LOAD_INIT: the logo voice plays when the background finishes
    /// Init, the start voice plays on the screen tap. A successful character image load replaces
    /// both with fixed keys.
    /// </summary>
    private string m_LogoVoiceKey = string.Empty;
    private string m_GameStartVoiceKey = string.Empty;

    /// <summary>
    /// Set by ErrorFinish after an errors.createsession.invaliduuid failure; from then on
    /// CHECK_RECOVER_IAP_INIT shows the takeover dialog and returns to CLICK_INIT instead of
    /// closing the title.
    /// </summary>
    private bool m_Isinvaliduuid;
    /// <summary>
    /// True when the first static-data fetch failed; GET_STATIC_DATA_API_INIT fetches again only in
    /// that case and otherwise goes straight to the player status step.
    /// </summary>
    private bool m_IsFailedGetStaticData;

    /// <summary>
    /// Push switch read from PlayerPrefs in Awake, 1 when the key is absent; only the value 1
    /// triggers the push-notification API calls, and the push step writes 1 or 0 back to the same
    /// key.
    /// </summary>
    private int m_PushSetting;
    /// <summary>
    /// Last non-maintenance error code passed to HandleError; ErrorFinish reads it later to choose
    /// between the invaliduuid path, the changed-device path and a plain return to the title.
    /// </summary>
    private string m_ResponceCode = string.Empty;

    /// <summary>
    /// Set by HandleError on errors.maintenance. It disables the start button through
    /// IsPossiblePlayGame, sends GAME_START_BUTTON_OPEN_LOOP to the maintenance dialog, and makes
    /// the next screen tap clear it and retry login from GET_STATIC_DATA_API_INIT.
    /// </summary>
    private bool m_IsMaintenance;
    /// <summary>
    /// True whenever the user data carries an account ban record; GAME_START_BUTTON_OPEN_LOOP then
    /// shows the ban warning before waiting for a tap.
    /// </summary>
    private bool m_IsBan;
    /// <summary>
    /// Set by the screen tap that retries after maintenance; once the start button reopens,
    /// GAME_START_BUTTON_OPEN_LOOP goes straight to CHECK_SIGNATURE_INIT, so the user does not have
    /// to tap a second time.
    /// </summary>
    private bool m_IsRetryLogin;
    /// <summary>
    /// Control id of the achievement list searched in GET_SNS_MISSION_STATUS_LOOP, followed by the
    /// ids of the two link missions looked up inside that list.
    /// </summary>
    public readonly string BEGINNER_ACHIEVEMENT_CONTROL_ID = "ea99000";
    public readonly string TWITTER_LINK_MISSION_ID = "ac60201";
    public readonly string LINE_LINK_MISSION_ID = "ac60202";
    /// <summary>
    /// Values for m_LinkSNSType, which SNS_LINK_MISSION_API_INIT passes to MemberProxy.SNSLinkCall
    /// to pick the mission to complete; -1 means no type has been chosen yet.
    /// </summary>
    private const int TWITTER_LINK = 1;
    private const int LINE_LINK = 2;
    private int m_LinkSNSType = -1;
    /// <summary>
    /// Mission completion flags where 1 means done; when both are 1, the LINE status and asset URL
    /// callbacks skip the mission check and open the start button. They start at -1, are set by
    /// LoadSNSLinkStatus in START and persisted by SaveSNSLinkStatus.
    /// </summary>
    private int m_IsLinkTwitter = -1;
    private int m_IsLinkLine = -1;
    /// <summary>
    /// Set while scanning the mission list when a link mission is listed but not yet complete, that
    /// is, its achievement_dt is not positive.
    /// </summary>
    private bool m_CheckTwitterLink;
    private bool m_CheckLineLink;
    /// <summary>
    /// Optional warning text shown with the cache-clear dialog; AddDialogObject attaches it to the
    /// common dialog, and FINISH reparents it back under this object before leaving the scene.
    /// </summary>
    [SerializeField]
    private Text m_CacheClearWarning;
    /// <summary>
    /// Result of GetLineLinkageStatus; CheckLineLinkStatusModeChange runs the LINE mission API only
    /// when this is true and the LINE mission was found incomplete.
    /// </summary>
    private bool m_IsLineLinkage;

    [Space(5)]
    [Header("IPhoneX対応用")]
    [SerializeField]
    private RectTransform m_FullbackTransform;
    [SerializeField]
    private RectTransform m_BackTransform;
    [SerializeField]
    private RectTransform m_FlushTransform;

    //セーフエリア内側配置
    [Space(5)]
    [Header("セーフエリア対応用")]
    [SerializeField]
    private RectTransform m_NoRideOnSafeAreaParent;



    //IAP
    private Dictionary<string, object> response_GetInAppPurchasingStatus;
    /// <summary>
    /// Copies of the recover and payments responses, taken in the API callbacks and parsed on a
    /// later frame by RUN_RECOVER_IAP_NEXT and GET_PAYMENTS_NEX2.
    /// </summary>
    private Dictionary<string, object> response_InAppRecover;
    private Dictionary<string, object> response_InAppGetPayments;
    /// <summary>
    /// Proxy returned by PurchaseProxy.Sync in IAP_SYNC_INIT and polled by IAP_SYNC_LOOP until its
    /// status code leaves -1.
    /// </summary>
    private BaseProxy m_BaseProxy;

    /// <summary>
    /// is_created value from the player status response (0, 1 or any other value); reset to -1 each
    /// time the start screen opens.
    /// </summary>
    private int m_PlayerStatus = -1;

    /// <summary>
    /// Set once the current SDK sign-in has started its uuid call, so MELVOFEN_LOGIN_LOOP polls
    /// only that call.
    /// </summary>
    private bool m_IsMelvofenUuidCalled;


    /// <summary>
    /// Debug logger used for the step logs; Awake switches it on.
    /// </summary>
    private BaseDebug m_BaseDebug = new BaseDebug();

    /// <summary>
    /// Runs before Start: initializes the pool dictionary and reads the saved push switch, so both
    /// are ready before the first Update step.
    /// </summary>
    private void Awake()
    {
        SA.poolDictionaryCtrl.Init();
        
        m_BaseDebug.on = true;
        m_PushSetting = PlayerPrefs.GetInt("SETTING_PUSH_NOTIFICATION_SWITCH", 1);
    }

    /// <summary>
    /// Clears the retry flag and enters START; from here on Update advances the flow one step per
    /// frame.
    /// </summary>
    private void Start()
    {

        m_IsRetryLogin = false;

        ModeChange(MODE.START);

        SA.m_HadoopLogManager.Add("GAME_START_START");
    }

    /// <summary>
    /// アプリケーション終了
    /// </summary>
    private void OnApplicationQuit()
    {
        m_BaseDebug.Log("アプリケーション強制終了");
    }

    /// <summary>
    /// The single place that changes the step: it stores the mode and, when the scene manager
    /// exists, reports the mode name to it. Callbacks call this between frames and the new case
    /// only runs on the next Update, so when two changes happen before that frame the later one
    /// wins.
    /// </summary>
    public void ModeChange(MODE mode)
    {
        m_Mode = mode;

        if (SA.m_SQManager != null)
        {
            SA.m_SQManager.SetCurrentSQMode(mode.ToString());
        }
    }

    /// <summary>
    /// ゲームサーバー取得失敗時の致命的エラーダイアログ
    /// </summary>
    private void OpenErrorDialog()
    {
        // Shows a close-only error dialog, and only when no server type is defined; closing it
        // changes no mode, and the caller moves on to sound loading either way.
        if (SVO.server_define_type == ServerDefineType.None)
        {
            SA.m_CommonDialogCtrl.OpenRq(
                CommonDialogType.Error,
                internal_text_mast_Proxy.Get_string("ERROR_APPLICATION_TITLE"),
                internal_text_mast_Proxy.Get_string("NOT_DEFINED_SERVER_TYPE"),
                false,
                string.Empty,
                () =>
                {
                },
                true,
                internal_text_mast_Proxy.Get_string("TEXT_CLOSE"),
                () =>
                {
                    SA.m_CommonDialogCtrl.CloseRq();
                },
                false,
                string.Empty,
                () =>
                {
                },
                false,
                true,
                AnimatorUpdateMode.Normal,
                null
            );
        }
    }

    /// <summary>
    /// Shows the cache-clear warning text and attaches it to the common dialog; it does nothing
    /// when the text field is not assigned.
    /// </summary>
    public void SetCacheClearWarningMessage()
    {
        if (m_CacheClearWarning == null) return;
        m_CacheClearWarning.gameObject.SetActive(true);
        m_CacheClearWarning.text = internal_text_mast_Proxy.Get_string("CACHE_CLEAR_DIALOG_MESSAGE2");
        SA.m_CommonDialogCtrl.AddDialogObject(m_CacheClearWarning.transform);
    }

    /// <summary>
    /// Runs one step per frame. INIT cases start work and switch to their LOOP; LOOP cases return
    /// early while waiting, so the same case runs again on the next frame. Proxy status codes are
    /// read as -1 still pending, 1 failed, and any other value succeeded.
    /// </summary>
    private void Update()
    {
        switch (m_Mode)
        {
            //開始
            case MODE.START:
                // SVO.SetDefault runs first because the frame rate below is read from SVO.m_FPS;
                // leftover voices are unloaded, the header UI is hidden, and the SNS link flags
                // are loaded before any later step reads them.
                m_BaseDebug.Log("開始");
                
                //セーブファイル等読み込み処理
                SVO.SetDefault();
                Application.targetFrameRate = SVO.m_FPS;

                //音系
                SA.m_SoundManagerCtrl.UnloadByCategory(Adx2Const.CATEGORY.VOICE);

                SA.m_HeaderCtrl.SetActiveUiObject(false);
                SA.m_HeaderCtrl.SetActiveBgObject(false);
                SA.m_HeaderCtrl.SetActiveCommonObject(false);

                LoadSNSLinkStatus();
                ModeChange(MODE.SAKASHO_INITIALIZED);
                break;
            // Without UseSakasyo this step is skipped and the asset base URL comes from
            // DorneRix.GetCDNUrl. Otherwise the case polls ChangeSakashoInitialized every frame
            // and moves on once it returns true, after OpenErrorDialog has reported an undefined
            // server type.
            case MODE.SAKASHO_INITIALIZED:
                if (!TorvoLia.Me().UseSakasyo()) {
                    AllaLin.LF("跳过 MODE.SAKASHO_INITIALIZED");
                    ModeChange(MODE.LOAD_INTERNAL_SOUND_INIT);
                    SVO.m_SakashoAssetBaseUrl = DorneRix.GetCDNUrl();
                } else if (OutGameUtility.ChangeSakashoInitialized()) {
                    OpenErrorDialog();
                    ModeChange(MODE.LOAD_INTERNAL_SOUND_INIT);
                }
                break;
            case MODE.LOAD_INTERNAL_SOUND_INIT:
                SA.m_SoundManagerCtrl.LoadCommonSoundAsync();
                ModeChange(MODE.LOAD_INTERNAL_SOUND_LOOP);
                break;
            // Waits for the common sounds, which LOAD_INTERNAL_SOUND_INIT started loading, before
            // any API call or voice playback.
            case MODE.LOAD_INTERNAL_SOUND_LOOP:
                if (SA.m_SoundManagerCtrl.m_IsLoading)
                {
                    return;
                }
                ModeChange(MODE.FIRST_GET_STATIC_DATA_API_INIT);
                break;

            // First static-data fetch. A failure does not stop the flow here: it is only recorded
            // in m_IsFailedGetStaticData, and the fetch is repeated with error handling in
            // GET_STATIC_DATA_API_INIT after the start screen opens.
            case MODE.FIRST_GET_STATIC_DATA_API_INIT:
                m_IsFailedGetStaticData = false;
                m_BaseDebug.Log("静的データ取得");
                m_RecoverMode = m_Mode;
                CommonProxy.GetStaticData();
                ModeChange(MODE.FIRST_GET_STATIC_DATA_API_LOOP);

                break;
            // Runs the title security check once the fetch has finished, whether it succeeded or
            // failed, then starts loading the start screen.
            case MODE.FIRST_GET_STATIC_DATA_API_LOOP:
                if (CommonProxy.m_GetStaticData.GetStatusCode() == -1) return;
                if (CommonProxy.m_GetStaticData.GetStatusCode() == 1)
                {
                    m_IsFailedGetStaticData = true;
                }

                OutGameUtility.SecureCheck(OutGameUtility.SecureCheckScene.TITLE);
                ModeChange(MODE.LOAD_INIT);
                break;

            //GPGS 初期化
            case MODE.GPGS_SYSTEM_INIT:
                // Activates GPGS and either signs in at once or, when auto login is skipped, only
                // enables the sign-in button; both paths end in GPGS_SYSTEM_FINISH and then
                // LOAD_INIT.
                KGpgsUtil.ActivateGpgs();
                if (!KGpgsUtil.IsAutologinSkip())
                {
                    ModeChange(MODE.GPGS_LOGIN_START);
                }
                else
                {
                    ModeChange(MODE.GPGS_LOGIN_BTN_ON);
                }
                break;
            case MODE.GPGS_SYSTEM_FINISH:
                ModeChange(MODE.LOAD_INIT);
                break;

            //GPGS ログイン
            case MODE.GPGS_LOGIN_START:
                // Hides the button panel and disables the sign-in button during sign-in. If
                // SignInGpgs returns false the mode stays the same, and sign-in is attempted again
                // on the next frame.
                m_GameStartButtonCtrl.gameObject.SetActive(false);
                m_GameStartButtonCtrl.SetEnableGpgsButton(false);
                if (KGpgsUtil.SignInGpgs())
                {
                    ModeChange(MODE.GPGS_LOGIN_LOOP);
                }
                break;
            case MODE.GPGS_LOGIN_LOOP:
                // Waits until KGpgsUtil is no longer busy, then offers the sign-in button only
                // when authentication failed and removes it when it succeeded.
                if (!KGpgsUtil.IsBusy())
                {
                    if (KGpgsUtil.IsAuthenticated())
                    {
                        ModeChange(MODE.GPGS_LOGIN_BTN_OFF);
                    }
                    else
                    {
                        ModeChange(MODE.GPGS_LOGIN_BTN_ON);
                    }
                }
                break;
            case MODE.GPGS_LOGIN_BTN_ON:
                // The sign-in button restarts sign-in only while the flow waits in CLICK_LOOP;
                // taps during any other step are ignored.
                m_GameStartButtonCtrl.SetEnableGpgsButton(true);
                m_GameStartButtonCtrl.SetCallbackGpgsButton(() =>
                {
                    if (m_Mode != MODE.CLICK_LOOP)
                    {
                        return;
                    }

                    ModeChange(MODE.GPGS_LOGIN_START);
                });
                ModeChange(MODE.GPGS_SYSTEM_FINISH);
                break;
            case MODE.GPGS_LOGIN_BTN_OFF:
                m_GameStartButtonCtrl.SetEnableGpgsButton(false);
                m_GameStartButtonCtrl.SetCallbackGpgsButton(null);
                ModeChange(MODE.GPGS_SYSTEM_FINISH);
                break;

            //ロード
            case MODE.LOAD_INIT:
                {
                    m_BaseDebug.Log("ロード開始");

                    //ボイス決定
                    int voiceIndex = Random.Range(0, OutGameConst.voice_titles.Length);
                    m_LogoVoiceKey = OutGameConst.voice_titles[voiceIndex];
                    m_GameStartVoiceKey = OutGameConst.voice_gameStarts[voiceIndex];

                    //背景初期化
                    m_GameStartCtrl.Init(
                        () =>
                        {
                            // Plays the chosen logo voice when the background Init calls back.
                            SA.m_SoundManagerCtrl.PlayVoice(
                                m_LogoVoiceKey,
                                1f,
                                1f
                            );
                        }
                    );

                    //キャラ絵読み込み
                    m_GameStartCtrl.LoadCharaImage(
                        ( bool isSuccess ) =>
                        {
                            // When a character image loaded, fixed voice keys replace the random
                            // pair and that character's voice files are loaded asynchronously;
                            // LOAD_LOOP waits for that load to finish.
                            if ( isSuccess )
                            {
                                //キャラボイス上書き
                                m_LogoVoiceKey = "v0002";
                                m_GameStartVoiceKey = "v0001";

                                SA.m_SoundManagerCtrl.LoadAsync(
                                    Adx2Const.CATEGORY.VOICE,
                                    VOICE_KEY_NAME,
                                    string.Format( Adx2Const.OUTGAME_VOICE_ACB_FORMAT, m_GameStartCtrl.GetLoadedCharaId() ),
                                    string.Format( Adx2Const.OUTGAME_VOICE_AWB_FORMAT, m_GameStartCtrl.GetLoadedCharaId() )
                                );
                            }
                        }
                    );

                    //タッチパネル
                    m_GameStartButtonCtrl.Init();
                    // The inquiry badge starts at 0 until GET_INQUIRY_COUNT_API_INIT fetches the
                    // real count.
                    m_GameStartButtonCtrl.SetInquiryCount( 0 );
                    m_GameStartButtonCtrl.SetEnableStartButton( true );
                    // Each button callback below returns unless the flow waits in CLICK_LOOP; the
                    // only exceptions are the first two branches of the screen button.
                    m_GameStartButtonCtrl.SetCallbackDeleteResourcesButton(
                        () =>
                        {
                            if ( m_Mode != MODE.CLICK_LOOP )
                            {
                                return;
                            }

                            ModeChange( MODE.DELETE_ALL_RESOURCES_DIALOG_INIT );
                        }
                    );
                    m_GameStartButtonCtrl.SetCallbackTakeOverButton(
                        () =>
                        {
                            if ( m_Mode != MODE.CLICK_LOOP )
                            {
                                return;
                            }
                            // The take-over button calls SignOut, which clears saved data and
                            // restarts login from the player status step.
                            AllaLin.LF("数据迁移按钮临时作为登出按钮");
                            SignOut();
                        }
                    );
                    m_GameStartButtonCtrl.SetCallbackInquiryButton(
                        () =>
                        {
                            if ( m_Mode != MODE.CLICK_LOOP )
                            {
                                return;
                            }

                            OnInformation();
                        }
                    );
                    m_GameStartButtonCtrl.SetCallbackNewsButton(
                        () =>
                        {
                            if ( m_Mode != MODE.CLICK_LOOP )
                            {
                                return;
                            }

                            ModeChange( MODE.NEWS_INIT );
                        }
                    );
                    m_GameStartButtonCtrl.SetCallbackScreenButton(
                        () =>
                        {
                            // An empty player token means login has not completed, so a tap starts
                            // the SDK sign-in whatever the current step is.
                            if (string.IsNullOrEmpty(SVO.sakasho_player_token)) {
                                ModeChange(MODE.MELVOFEN_LOGIN_INIT);
                                return;
                            }
                            // After maintenance a tap clears the flag and reruns login from the
                            // static data step; m_IsRetryLogin then makes the reopened start
                            // button continue without another tap.
                            if (m_IsMaintenance)
                            {
                                m_IsRetryLogin = true;
                                m_IsMaintenance = false;
                                SA.m_SoundManagerCtrl.PlayCommonSE(SoundConstants.CommonSE.START);
                                ModeChange(MODE.GET_STATIC_DATA_API_INIT);
                                return;
                            }

                            if (m_Mode != MODE.CLICK_LOOP)
                            {
                                return;
                            }
                            // Normal start: plays the start sound and the start voice, then runs
                            // the signature check that leads to closing the title.
                            SA.m_SoundManagerCtrl.PlayCommonSE(SoundConstants.CommonSE.START);
                            SA.m_SoundManagerCtrl.PlayVoice(m_GameStartVoiceKey, 1f, 1f);
                            ModeChange(MODE.CHECK_SIGNATURE_INIT);
                        }
                    );
                    // The panel stays hidden until GAME_START_BUTTON_OPEN_INIT or
                    // INPUT_MELVOFEN_UID_INIT shows it again.
                    m_GameStartButtonCtrl.gameObject.SetActive(false);

                    ModeChange(MODE.LOAD_LOOP);
                    break;
                }

            //ロードループ
            case MODE.LOAD_LOOP:
                {
                    // Waits for the character image; when a character id was loaded it also waits
                    // for that character's voice load, so the BGM starts only after both are
                    // ready.
                    if (!m_GameStartCtrl.IsLoadedChara())
                    {
                        return;
                    }
                    if (!m_GameStartCtrl.GetLoadedCharaId().IsNullOrNullStringOrEmpty() && SA.m_SoundManagerCtrl.m_IsLoading)
                    {
                        return;
                    }
                    // Puts the button panel right after the start screen among their siblings so
                    // it draws above it: with the screen at index 2, the panel moves to index 3.
                    m_GameStartButtonCtrl.transform.SetSiblingIndex(m_GameStartCtrl.transform.GetSiblingIndex() + 1);

                    //BGMを再生
                    SA.m_SoundManagerCtrl.PlayBGMForce(BGM_NAME, 1f);

                    ModeChange(MODE.GAME_START_OPEN_INIT);
                    break;
                }

            //ゲームスタート表示
            case MODE.GAME_START_OPEN_INIT:
                // Closes the change-view loading overlay and opens the start screen;
                // m_PlayerStatus is reset so an earlier is_created value does not carry over.
                m_BaseDebug.Log("スタート画面オープン");
                m_PlayerStatus = -1;

                //ロード画面クローズ
                SA.m_ChangeViewLoadingCtrl.CloseRq();

                //ゲームスタート表示
                m_GameStartCtrl.OpenRq();

                ModeChange(MODE.GAME_START_OPEN_LOOP);
                break;

            //ゲームスタート表示ループ
            case MODE.GAME_START_OPEN_LOOP:
                // Waits until the screen is open and no voice is playing, so the logo voice
                // finishes before the login APIs start.
                if (!m_GameStartCtrl.IsOpen())
                {
                    return;
                }

                if (SA.m_SoundManagerCtrl.IsPlayingAnyVoice())
                {
                    return;
                }

                ModeChange(MODE.BEFORE_CALL_APIS_INIT);
                
                break;

            //API呼び出し前処理
            case MODE.BEFORE_CALL_APIS_INIT:
                // Only forwards to the static data step.
                ModeChange(MODE.GET_STATIC_DATA_API_INIT);
                break;

            //API呼び出し前処理ループ
            case MODE.BEFORE_CALL_APIS_LOOP:
                break;

            //静的データ取得
            case MODE.GET_STATIC_DATA_API_INIT:
                // Opens the API loading overlay that later steps close on error or once the data
                // is loaded. Static data is fetched again only when the first fetch failed.
                SA.m_APILoadingCtrl.OpenRq();
                if (!m_IsFailedGetStaticData)
                {
                    //プレイヤー情報取得
                    ModeChange(MODE.SAKASHO_GET_PLAYER_STATUS_INIT);
                }
                else
                {
                    m_BaseDebug.Log("静的データ取得");
                    m_RecoverMode = m_Mode;
                    CommonProxy.GetStaticData();
                    ModeChange(MODE.GET_STATIC_DATA_API_LOOP);
                }
                break;
            case MODE.GET_STATIC_DATA_API_LOOP:
                // A failure now is shown through HandleError; Retry comes back to
                // GET_STATIC_DATA_API_INIT because m_RecoverMode was set to that step before the
                // fetch.
                if (CommonProxy.m_GetStaticData.GetStatusCode() == -1) return;
                if (CommonProxy.m_GetStaticData.GetStatusCode() == 1)
                {
                    SA.m_APILoadingCtrl.CloseRq();
                    HandleError( CommonProxy.m_GetStaticData.GetErrorCode() );
                }
                else
                {
                    //プレイヤー情報取得
                    ModeChange(MODE.SAKASHO_GET_PLAYER_STATUS_INIT);
                }
                break;
            //プレイヤー情報取得
            case MODE.SAKASHO_GET_PLAYER_STATUS_INIT:
                // Without UseSakasyo the Sakasho player, token, uuid and session steps are
                // replaced by the SDK sign-in.
                if (!TorvoLia.Me().UseSakasyo()) {
                    ModeChange(MODE.MELVOFEN_LOGIN_INIT);
                    break;
                }
                
                m_RecoverMode = m_Mode;

                AllaLin.LF("防止不同服务器间 session 无效的问题，不再加载本地 uuid 和 salt");

                m_BaseDebug.Log("プレイヤーデータ取得");
                m_BaseDebug.Log("prefs uuid : " + SVO.uuid);
                m_BaseDebug.Log("prefs salt : " + (string.IsNullOrEmpty(SVO.salt) ? "empty" : "set"));

                SA.m_APILoadingCtrl.OpenRq();

                // The response callback acts only while the mode is still the LOOP set at the end
                // of this case; a response that arrives after the mode has moved on is dropped.
                SakashoAPIProxy.GetPlayerStatus_Call(
                    response_GetPLayerStatus =>
                    {
                        if (m_Mode != MODE.SAKASHO_GET_PLAYER_STATUS_LOOP)
                        {
                            return;
                        }

                        // The previous user id is captured before player_id overwrites it, because
                        // the takeover dialog below shows the old id.
                        var user_id_before = SVO.user_id;

                        m_PlayerStatus = DictionaryUtil.GetInt(response_GetPLayerStatus, "is_created");
                        SVO.user_id = DictionaryUtil.GetInt(response_GetPLayerStatus, "player_id");

                        m_BaseDebug.Log("created status( 0 = not yet, 1 = done, 2 = model changed ) : " + m_PlayerStatus);
                        m_BaseDebug.Log("created player id : " + SVO.user_id);

                        // is_created chooses the path: 0 creates a player, 1 fetches the linkage
                        // token, and any other value (for example 2) shows the takeover dialog,
                        // whose close button deletes saved prefs and returns to the title.
                        if (m_PlayerStatus == 0)
                        {
                            m_BaseDebug.Log("プレイヤー未作成");
                            //新規Sakashoユーザー作成
                            ModeChange(MODE.SAKASHO_CREATE_PLAYER_INIT);
                        }
                        else if (m_PlayerStatus == 1)
                        {
                            m_BaseDebug.Log("ユーザートークン発行");
                            //新規ユーザートークン発行
                            ModeChange(MODE.SAKASHO_GET_LINKAGE_TOKEN_INIT);
                        }
                        else//機種変更中の処理
                        {
                            m_BaseDebug.Log("機種変更登録中");

                            //今はゲームを続行できないためダイアログにてゲームにお問い合わせさせる
                            SA.m_CommonDialogCtrl.OpenRq(
                                CommonDialogType.Ok,
                                internal_text_mast_Proxy.Get_string("PLAYER_STAUS_TAKEOVER_TITLE"),
                                string.Format(
                                    internal_text_mast_Proxy.Get_string("PLAYER_STAUS_TAKEOVER_NOTE"),
                                    user_id_before
                                ),
                                false, string.Empty, null,
                                true,
                                internal_text_mast_Proxy.Get_string("TEXT_CLOSE"),
                                () =>
                                {
                                    SA.m_CommonDialogCtrl.CloseRq();
                                    OutGameUtility.DeletePlayerPrefs();

                                    ModeChange(MODE.ERROR_FINISH);
                                },
                                false,
                                string.Empty,
                                null
                            );
                        }
                    },
                    error_GetPLayerStatus =>
                    {
                        m_BaseDebug.LogError("Player status get failed.");
                        // Errors close the overlay and go to HandleError, whose Retry reissues
                        // this request because m_RecoverMode holds this step.
                        SA.m_APILoadingCtrl.CloseRq();
                        HandleError(error_GetPLayerStatus.ErrorCode);
                    }
                );

                ModeChange(MODE.SAKASHO_GET_PLAYER_STATUS_LOOP);
                break;
            //ユーザ作成ループ
            case MODE.SAKASHO_GET_PLAYER_STATUS_LOOP:
                break;
            //新規ユーザ作成
            case MODE.SAKASHO_CREATE_PLAYER_INIT:
                m_BaseDebug.Log("Sakasho新規ユーザー作成");
                m_RecoverMode = m_Mode;

                SA.m_APILoadingCtrl.OpenRq();

                SakashoAPIProxy.CreatePlayer_Call(
                    response_CreatePlayer =>
                    {
                        if (m_Mode != MODE.SAKASHO_CREATE_PLAYER_LOOP)
                        {
                            return;
                        }

                        m_BaseDebug.Log("created player id :" + response_CreatePlayer["player_id"]);
                        SVO.user_id = DictionaryUtil.GetInt(response_CreatePlayer, "player_id");

                        ModeChange(MODE.SAKASHO_GET_LINKAGE_TOKEN_INIT);
                    },
                    error_CreatePlayer =>
                    {
                        // A 409 response is treated like a success and continues to the linkage
                        // token step; any other error closes the overlay and goes to HandleError.
                        if (error_CreatePlayer.ResponseCode == 409)
                        {
                            ModeChange(MODE.SAKASHO_GET_LINKAGE_TOKEN_INIT);
                        }
                        else
                        {
                            SA.m_APILoadingCtrl.CloseRq();
                            HandleError(error_CreatePlayer.ErrorCode);
                        }
                    },
                    isAllowRetry: true
                );

                ModeChange(MODE.SAKASHO_CREATE_PLAYER_LOOP);
                break;
            //新規ユーザ作成ループ
            case MODE.SAKASHO_CREATE_PLAYER_LOOP:
                break;
            //新規ユーザートークン発行
            case MODE.SAKASHO_GET_LINKAGE_TOKEN_INIT:
                m_BaseDebug.Log("サーバー通信用トークン取得");
                m_RecoverMode = m_Mode;

                SakashoAPIProxy.GetLinkagePlayerToken_Call(
                    response_GetLinkageToken =>
                    {
                        if (m_Mode != MODE.SAKASHO_GET_LINKAGE_TOKEN_LOOP)
                        {
                            return;
                        }
                        // Stores the token in SVO and, through SetSakashoPlayerToken, in
                        // PlayerPrefs under a key chosen by server type. A missing uuid leads to
                        // CREATE_UUID; an existing uuid only needs a new session.
                        SVO.sakasho_player_token = DictionaryUtil.GetString(response_GetLinkageToken, "sakasho_player_game_linkage_token");
                        m_BaseDebug.Log("sakasho_user_token received");

                        SetSakashoPlayerToken();

                        if (string.IsNullOrEmpty(SVO.uuid))
                        {
                            ModeChange(MODE.CREATE_UUID_INIT);
                        }
                        else
                        {
                            ModeChange(MODE.CREATE_SESSION_INIT);
                        }
                    },
                    error_GetLinkageToken =>
                    {
                        SA.m_APILoadingCtrl.CloseRq();
                        HandleError(error_GetLinkageToken.ErrorCode);
                    }
                );

                ModeChange(MODE.SAKASHO_GET_LINKAGE_TOKEN_LOOP);
                break;
            //プレイヤートークン取得ループ
            case MODE.SAKASHO_GET_LINKAGE_TOKEN_LOOP:
                break;

            case MODE.INPUT_MELVOFEN_UID_INIT:
                // Shows the account-id input on the button panel, creating it from the AccIDInput
                // resource the first time and showing the existing one after that.
                AllaLin.LF("INPUT_MELVOFEN_UID_INIT: 显示uid输入框");
                SA.m_APILoadingCtrl.CloseRq();

                //フォームを表示
                m_GameStartButtonCtrl.gameObject.SetActive(true);
                m_GameStartButtonCtrl.OpenRq( false );
                // The lookup is by name, so the new instance is renamed below; Unity names an
                // instantiated clone with a "(Clone)" suffix, and without the rename each entry
                // into this step would create another copy.
                Transform tfAccIDView = m_GameStartButtonCtrl.transform.Find("AccIDInput");
                if ( tfAccIDView == null )
                {
                    Object tfObj = Resources.Load("AccIDInput");
                    GameObject goView = (GameObject)Instantiate(tfObj, Vector3.zero, Quaternion.identity, m_GameStartButtonCtrl.transform);
                    goView.name = "AccIDInput";

                    Transform tfTouchStart = m_GameStartButtonCtrl.transform.Find("TouchToStart");
                    Vector3 oldPos = tfTouchStart.localPosition;
                    // Placed 100 units above TouchToStart: with TouchToStart at y = -200, the
                    // input ends up at y = -100.
                    goView.transform.localPosition = new Vector3(oldPos.x, oldPos.y + 100,oldPos.z);

                    UnityEngine.UI.InputField inputField = goView.GetComponent<UnityEngine.UI.InputField>();
                    // Prefills the stored user id only when it is nonzero; 0 is the default
                    // returned for a missing key.
                    if (PlayerPrefs.GetInt(DorneRix.PREFS_USER_ID, 0) != 0)
                    {
                        inputField.text = PlayerPrefs.GetInt(DorneRix.PREFS_USER_ID).ToString();
                    }
                }
                else 
                {
                    tfAccIDView.gameObject.SetActive(true);
                }

                ModeChange(MODE.INPUT_MELVOFEN_UID_LOOP);
                break;

            case MODE.INPUT_MELVOFEN_UID_LOOP:
                AllaLin.LF1("INPUT_MELVOFEN_UID_LOOP", "等待用户点击");
                
                //处理错误
                var error_code = AuthProxy.m_CreateUUID.GetErrorCode();

                if (AuthProxy.m_CreateUUID.GetStatusCode() == -1) return;
                //错误
                if ( AuthProxy.m_CreateUUID.GetStatusCode() == 1 )
                {
                    if (error_code == "errors.sakashoplayertoken.expired" )
                    {
                        ModeChange( MODE.SAKASHO_GET_LINKAGE_TOKEN_INIT );
                    }
                    else
                    {
                        SA.m_APILoadingCtrl.CloseRq();
                        HandleError( error_code );
                    }
                }
                else //成功
                {
                    ModeChange(MODE.GET_USER_DATA_API_INIT);
                }

                break;
            
            case MODE.MELVOFEN_LOGIN_INIT:
                AllaLin.LF("开始TXWY登陆流程");
                // The handler is assigned and the flag cleared before CsSignIn starts, so
                // MELVOFEN_LOGIN_LOOP keeps waiting until this sign-in's own uuid call has begun.
                MelvofenSdk.Me.OnSignIn = HandleSignIn;
                m_IsMelvofenUuidCalled = false;
                MelvofenSdk.Me.CsSignIn();
                ModeChange( MODE.MELVOFEN_LOGIN_LOOP );
                break;
            
            case MODE.MELVOFEN_LOGIN_LOOP:
                AllaLin.LF1("MELVOFEN_LOGIN_LOOP", "TXWY登陆流程进行中");
                if (!m_IsMelvofenUuidCalled) return;
                
                //处理错误
                error_code = AuthProxy.m_CreateUUID.GetErrorCode();

                // Same outcomes as INPUT_MELVOFEN_UID_LOOP: an expired token goes back to the
                // linkage token step, other failures go to HandleError, and success goes on to
                // user data.
                if (AuthProxy.m_CreateUUID.GetStatusCode() == -1) return;
                //错误
                if ( AuthProxy.m_CreateUUID.GetStatusCode() == 1 )
                {
                    if (error_code == "errors.sakashoplayertoken.expired" )
                    {
                        ModeChange( MODE.SAKASHO_GET_LINKAGE_TOKEN_INIT );
                    }
                    else
                    {
                        SA.m_APILoadingCtrl.CloseRq();
                        HandleError( error_code );
                    }
                }
                else //成功
                {
                    ModeChange(MODE.GET_USER_DATA_API_INIT);
                }

                break;

            //新規UUID
            case MODE.CREATE_UUID_INIT:
                m_BaseDebug.Log("新規UUID作成");
                m_RecoverMode = m_Mode;

                AuthProxy.CreateUUID_Call();
                ModeChange(MODE.CREATE_UUID_LOOP);
                break;
            //新規UUIDループ
            case MODE.CREATE_UUID_LOOP:
                {
                    // The error code is read before the status check but used only on failure; an
                    // expired player token fetches a new one, after which the token callback
                    // repeats the uuid or session step.
                    var error_code_create = AuthProxy.m_CreateUUID.GetErrorCode();

                    if (AuthProxy.m_CreateUUID.GetStatusCode() == -1)
                        return;

                    if (AuthProxy.m_CreateUUID.GetStatusCode() == 1)
                    {
                        if (error_code_create == "errors.sakashoplayertoken.expired")
                        {
                            ModeChange(MODE.SAKASHO_GET_LINKAGE_TOKEN_INIT);
                        }
                        else
                        {
                            SA.m_APILoadingCtrl.CloseRq();
                            HandleError(error_code_create);
                        }
                    }
                    else
                    {
                        ModeChange(MODE.GET_USER_DATA_API_INIT);
                    }
                }
                break;

            //セッション作成
            case MODE.CREATE_SESSION_INIT:
                m_BaseDebug.Log("セッション発行");
                m_RecoverMode = m_Mode;
                AuthProxy.CreateSession_Call();
                ModeChange(MODE.CREATE_SESSION_LOOP);
                break;
            //セッション作成ループ
            case MODE.CREATE_SESSION_LOOP:
                // Failure closes the overlay and goes to HandleError; the createsession error
                // codes checked there and in ErrorFinish get their own dialog and exit paths.
                if (AuthProxy.m_CreateSession.GetStatusCode() == -1) return;
                if (AuthProxy.m_CreateSession.GetStatusCode() == 1)
                {
                    m_BaseDebug.Log("CREATE_SESSION_LOOP ERROR");
                    SA.m_APILoadingCtrl.CloseRq();

                    HandleError(AuthProxy.m_CreateSession.GetErrorCode());
                }
                else
                {
                    ModeChange(MODE.UPDATE_SAKASHO_TOKEN_INIT);
                }
                break;

            //Sakasho存在確認
            case MODE.UPDATE_SAKASHO_TOKEN_INIT:
                m_BaseDebug.Log("Sakashoユーザートークン登録");
                m_RecoverMode = m_Mode;
                AuthProxy.UpdateSakashoToken_Call();
                ModeChange(MODE.UPDATE_SAKASHO_TOKEN_LOOP);
                break;
            //Sakasho存在確認ループ
            case MODE.UPDATE_SAKASHO_TOKEN_LOOP:
                // After the token update this path joins the uuid path at GET_USER_DATA_API_INIT.
                if (AuthProxy.m_UpdateSakashoToken.GetStatusCode() == -1) return;
                if (AuthProxy.m_UpdateSakashoToken.GetStatusCode() == 1)
                {
                    SA.m_APILoadingCtrl.CloseRq();
                    HandleError(AuthProxy.m_UpdateSakashoToken.GetErrorCode());
                }
                else
                {
                    ModeChange(MODE.GET_USER_DATA_API_INIT);
                }
                break;


            //ユーザ基本情報取得
            case MODE.GET_USER_DATA_API_INIT:
                m_BaseDebug.Log("ユーザ基本情報取得");
                m_RecoverMode = m_Mode;
                MemberProxy.GetUserData();
                ModeChange(MODE.GET_USER_DATA_API_LOOP);
                break;

            case MODE.GET_USER_DATA_API_LOOP:
                if (MemberProxy.m_GetUserData.GetStatusCode() == -1) return;

                // Closes the API loading overlay once the request has ended, whether it succeeded
                // or failed.
                SA.m_APILoadingCtrl.CloseRq();

                if (MemberProxy.m_GetUserData.GetStatusCode() == 1)
                {
                    SA.m_APILoadingCtrl.CloseRq();
                    HandleError(MemberProxy.m_GetUserData.GetErrorCode());
                }
                else
                {
                    
                    //記録しておく
                    PlayerPrefsEx.SetString(OutGameConst.keySaveUserId, SVO.user_data.user_uqid);
                    // Saves user_uqid under keySaveUserId before the start screen refreshes the
                    // user id and version it shows.
                    PlayerPrefsEx.Save();

                    m_GameStartCtrl.UpdateUserIdAndVersion();
                    // Without UseSakasyo, the Sakasho player data, inquiry count and push steps
                    // are skipped and the flow goes straight to the ban check.
                    if (!TorvoLia.Me().UseSakasyo()) {
                        AllaLin.LF("跳过 MODE.GET_INQUIRY_COUNT_API_INIT");
                        AllaLin.LF("跳过 MODE.ACCEPT_PUSH_NOTIFICATION_INIT");
                        ModeChange(MODE.BAN_USER_CHECK_INIT);
                    } else {
                        ModeChange(MODE.LOAD_USERDATA_TO_SAKASHO_INIT);
                    }
                }
                break;
            case MODE.LOAD_USERDATA_TO_SAKASHO_INIT:
                SA.m_APILoadingCtrl.OpenRq();
                SakashoAPIProxy.LoadPlayerData(
                    response =>
                    {
                        // Reads response.player.base; if either level is missing, player_base
                        // stays null and the name and profile from the game server are kept. Each
                        // value replaces user_data only when it is non-empty, so an empty Sakasho
                        // name keeps the existing one.
                        Dictionary<string, object> player_data = DictionaryUtil.GetDictionary(response, "player");
                        Dictionary<string, object> player_base = null;

                        if (player_data != null)
                        {
                            player_base = DictionaryUtil.GetDictionary(player_data, "base");
                        }

                        if (player_base != null)
                        {
                            string nickname = DictionaryUtil.GetString(player_base, "player_name");
                            if (!nickname.IsNullOrNullStringOrEmpty())
                            {
                                SVO.user_data.user_name = nickname;
                            }

                            string profile = DictionaryUtil.GetString(player_base, "player_profile");
                            if (!profile.IsNullOrNullStringOrEmpty())
                            {
                                SVO.user_data.user_profile = profile;
                            }
                        }

                        ModeChange(MODE.GET_INQUIRY_COUNT_API_INIT);
                    },
                    error =>
                    {
                        SA.m_APILoadingCtrl.CloseRq();
                        HandleError(error.ErrorCode);
                    }
                );
                ModeChange(MODE.LOAD_USERDATA_TO_SAKASHO_LOOP);

                break;

            case MODE.LOAD_USERDATA_TO_SAKASHO_LOOP:
                break;

            //問い合わせ未返信数を取得
            case MODE.GET_INQUIRY_COUNT_API_INIT:
                SA.m_APILoadingCtrl.OpenRq();
                // GetInquiryResponsesNumber closes the overlay and sets the badge before this
                // callback moves to the push step; on error it calls HandleError instead, and this
                // callback never runs.
                GetInquiryResponsesNumber(() =>
                {
                    ModeChange(MODE.ACCEPT_PUSH_NOTIFICATION_INIT);
                });
                ModeChange(MODE.GET_INQUIRY_COUNT_API_LOOP);
                break;
            case MODE.GET_INQUIRY_COUNT_API_LOOP:
                break;
            //Push通知設定
            case MODE.ACCEPT_PUSH_NOTIFICATION_IOS_SET:
                // Registers for iOS push only when the switch is on, then continues to the regular
                // push step.
                if (m_PushSetting == 1)
                {
                    SakashoAPIProxy.IOSPushNotification_Set();
                }

                ModeChange(MODE.ACCEPT_PUSH_NOTIFICATION_INIT);
                break;

            //Push通知設定
            case MODE.ACCEPT_PUSH_NOTIFICATION_INIT:
                m_BaseDebug.Log("プッシュ通知設定");

                // With the switch off the API is skipped. Success stores 1 in the push switch and
                // any error stores 0. DEVICE_TOKEN_NOT_READY is not fatal and continues to the ban
                // check; other errors go to HandleError, and because neither this step nor the two
                // before it set m_RecoverMode, Retry returns to GET_USER_DATA_API_INIT.
                if (m_PushSetting == 1)
                {
                    SakashoAPIProxy.GetAcceptPushNotifications_Call(
                      response_Success =>
                      {
                          if (m_Mode != MODE.ACCEPT_PUSH_NOTIFICATION_LOOP)
                          {
                              return;
                          }

                          PlayerPrefs.SetInt("SETTING_PUSH_NOTIFICATION_SWITCH", 1);

                          SA.m_APILoadingCtrl.CloseRq();
                          ModeChange(MODE.BAN_USER_CHECK_INIT);
                      },
                      response_Error =>
                      {
                          PlayerPrefs.SetInt("SETTING_PUSH_NOTIFICATION_SWITCH", 0);

                          if (response_Error.ErrorCode == "DEVICE_TOKEN_NOT_READY")
                          {
                              m_BaseDebug.LogWarning("端末は通知許可していません");

                              ModeChange(MODE.BAN_USER_CHECK_INIT);
                          }
                          else
                          {
                              HandleError(response_Error.ErrorCode);
                          }

                          SA.m_APILoadingCtrl.CloseRq();
                      }
                    );
                    ModeChange(MODE.ACCEPT_PUSH_NOTIFICATION_LOOP);
                }
                else
                {
                    SA.m_APILoadingCtrl.CloseRq();
                    ModeChange(MODE.BAN_USER_CHECK_INIT);
                }

                break;

            //Push通知設定ループ
            case MODE.ACCEPT_PUSH_NOTIFICATION_LOOP:
                break;

            case MODE.BAN_USER_CHECK_INIT:
                // Any ban record sets m_IsBan, but the start button is disabled only when
                // IsCannotPlay reports that the ban blocks play; a ban that still allows play
                // keeps the button enabled and only shows the warning.
                m_IsBan = false;
                if (SVO.user_data.accountBanVo != null)
                {
                    m_IsBan = true;
                    m_GameStartButtonCtrl.SetEnableStartButton(!IsCannotPlayGameWithAccountBan());
                }
                ModeChange(MODE.BAN_USER_CHECK_LOOP);

                break;
            // Continues to the LINE link status step on the next frame.
            case MODE.BAN_USER_CHECK_LOOP:

                //クリック待ち
                ModeChange(MODE.GET_LINE_LINK_STATUS_INIT);
                break;

            case MODE.GET_SAKASHO_ASSET_BASE_URL_INIT:
                // Stores the asset base URL, then skips the SNS mission check when both link
                // missions are already marked done.
                SakashoAPIProxy.GetSakashoAssetURL(
                    response =>
                    {
                        SVO.m_SakashoAssetBaseUrl = DictionaryUtil.GetString(response, "base_url");

                        m_BaseDebug.Log("Base_URL:" + SVO.m_SakashoAssetBaseUrl);

                        if (m_IsLinkTwitter == TWITTER_LINK && m_IsLinkLine == 1)
                        {
                            ModeChange(MODE.GAME_START_BUTTON_OPEN_INIT);
                        }
                        else
                        {
                            ModeChange(MODE.GET_SNS_MISSION_STATUS_INIT);
                        }
                    },
                    error =>
                    {
                        SA.m_APILoadingCtrl.CloseRq();
                        HandleError(error.ErrorCode);
                    }
                );

                ModeChange(MODE.GET_SAKASHO_ASSET_BASE_URL_LOOP);
                break;

            case MODE.GET_SAKASHO_ASSET_BASE_URL_LOOP:
                break;

            case MODE.GET_LINE_LINK_STATUS_INIT:
                // Records this step for Retry and asks whether the account has a LINE linkage.
                m_RecoverMode = m_Mode;
                SA.m_APILoadingCtrl.OpenRq();
                SA.m_APILoadingCtrl.OpenRq();

                SakashoAPIProxy.GetLineLinkageStatus(
                    response =>
                    {
                        SA.m_APILoadingCtrl.CloseRq();
                        m_IsLineLinkage = DictionaryUtil.GetBool(response, "line_linkage");
                        // For a linked account, line_linkage_version 1 together with
                        // IsNeedDailyLoginAPI turns the LINE warning dialog flag on, and any other
                        // combination turns it off; the link type is preset to LINE for a later
                        // mission call.
                        if (m_IsLineLinkage)
                        {
                            int version = 0;
                            version = DictionaryUtil.GetInt(response, "line_linkage_version");
                            if (version == 1 && OutGameUtility.IsNeedDailyLoginAPI())
                            {
                                SVO.m_DrawLineLinkWarningDialog = true;
                            }
                            else
                            {
                                SVO.m_DrawLineLinkWarningDialog = false;
                            }
                            m_LinkSNSType = LINE_LINK;
                        }
                        // When both missions are already done (both flags equal 1), the
                        // achievement fetch is skipped and the start button opens.
                        if(m_IsLinkTwitter == TWITTER_LINK && m_IsLinkLine == 1)
                        {
                            ModeChange(MODE.GAME_START_BUTTON_OPEN_INIT);
                        }
                        else
                        {
                            ModeChange(MODE.GET_SNS_MISSION_STATUS_INIT);
                        }
                    },
                    error =>
                    {
                        SA.m_APILoadingCtrl.CloseRq();
                        HandleError(error.ErrorCode);
                    }
                );

                ModeChange(MODE.GET_LINE_LINK_STATUS_LOOP);
                break;

            case MODE.GET_LINE_LINK_STATUS_LOOP:
                break;

            case MODE.GET_SNS_MISSION_STATUS_INIT:
                m_RecoverMode = m_Mode;

                SA.m_APILoadingCtrl.OpenRq();

                AchievementProxy.EventAchievementListCall();
                ModeChange(MODE.GET_SNS_MISSION_STATUS_LOOP);
                break;

            case MODE.GET_SNS_MISSION_STATUS_LOOP:
                // Waits on the achievement list's callback task flag rather than on a status code
                // of -1.
                if (!AchievementProxy.EventAchievementListProxy.m_callback_task_finish)
                    return;

                if (AchievementProxy.EventAchievementListProxy.GetStatusCode() == 1)
                {
                    SA.m_APILoadingCtrl.CloseRq();
                    HandleError(AchievementProxy.EventAchievementListProxy.GetErrorCode());
                }
                else
                {
                    AchievementListVO alv = null;

                    // Searches for the beginner achievement list; the first match wins.
                    for (int i = 0; i < SVO.event_achievement_list.Count; i++)
                    {
                        if (SVO.event_achievement_list[i].event_achievement_control_id == BEGINNER_ACHIEVEMENT_CONTROL_ID)
                        {
                            alv = SVO.event_achievement_list[i];
                            break;
                        }
                    }

                    // Without that list there is no mission to complete, so both missions are
                    // marked done and saved, and the start button opens.
                    if (alv == null)
                    {
                        m_IsLinkTwitter = TWITTER_LINK;
                        m_IsLinkLine = 1;
                        SaveSNSLinkStatus();
                        ModeChange(MODE.GAME_START_BUTTON_OPEN_INIT);
                    }
                    else
                    {
                        // A positive achievement_dt marks a mission as complete; a mission that is
                        // listed but incomplete sets its check flag instead.
                        for (int i = 0; i < alv.list.Count; ++i)
                        {
                            if (alv.list[i].achievement_id == TWITTER_LINK_MISSION_ID)
                            {
                                if (alv.list[i].achievement_dt > 0)
                                {
                                    m_IsLinkTwitter = TWITTER_LINK;
                                }
                                else
                                {
                                    m_CheckTwitterLink = true;
                                }
                            }

                            if (alv.list[i].achievement_id == LINE_LINK_MISSION_ID)
                            {
                                if (alv.list[i].achievement_dt > 0)
                                {
                                    m_IsLinkLine = 1;
                                }
                                else
                                {
                                    m_CheckLineLink = true;
                                }
                            }
                        }
                        AllaLin.LF("跳过 TWITTER_LINK_STATUS_CHECK_INIT");
                        AllaLin.LF("跳过 LINE_LINK_STATUS_CHECK_INIT");

                        m_CheckTwitterLink = false;
                        m_CheckLineLink = false;

                        if (m_CheckTwitterLink)
                        {
                            ModeChange(MODE.TWITTER_LINK_STATUS_CHECK_INIT);
                        }
                        else
                        {
                            CheckLineLinkStatusModeChange(true);
                        }
                        SA.m_APILoadingCtrl.CloseRq();
                    }
                }
                break;
            case MODE.TWITTER_LINK_STATUS_CHECK_INIT:
                m_RecoverMode = m_Mode;

                SA.m_APILoadingCtrl.OpenRq();

                // Asks whether Twitter is linked: if it is, the Twitter mission API runs;
                // otherwise the LINE check decides the next step.
                SakashoAPIProxy.GetTwitterLinkageStatus(
                    response =>
                    {
                        SA.m_APILoadingCtrl.CloseRq();
                        bool isConnectedTwitter = DictionaryUtil.GetBool(response, "twitter_linkage");
                        if (isConnectedTwitter)
                        {
                            m_LinkSNSType = TWITTER_LINK;
                            ModeChange(MODE.SNS_LINK_MISSION_API_INIT);
                        }
                        else
                        {
                            CheckLineLinkStatusModeChange();
                            
                        }
                    },
                    error =>
                    {
                        SA.m_APILoadingCtrl.CloseRq();
                        HandleError(error.ErrorCode);
                    }
                );

                ModeChange(MODE.TWITTER_LINK_STATUS_CHECK_LOOP);
                break;
            case MODE.TWITTER_LINK_STATUS_CHECK_LOOP:
                break;

            case MODE.SNS_LINK_MISSION_API_INIT:
                SA.m_APILoadingCtrl.OpenRq();

                // m_LinkSNSType chooses which link mission the server completes.
                MemberProxy.SNSLinkCall(m_LinkSNSType);
                ModeChange(MODE.SNS_LINK_MISSION_API_LOOP);
                break;

            case MODE.SNS_LINK_MISSION_API_LOOP:
                if (!MemberProxy.m_SNSLinkProxy.m_callback_task_finish)
                    return;

                SA.m_APILoadingCtrl.CloseRq();

                // A failure normally retries this API, but errors.snslink.invalid sets Retry to
                // open the start button instead, so that error does not hold the flow on the
                // mission call.
                if (MemberProxy.m_SNSLinkProxy.GetStatusCode() == 1)
                {
                    m_RecoverMode = MODE.SNS_LINK_MISSION_API_INIT;
                    if (MemberProxy.m_SNSLinkProxy.GetErrorCode() == "errors.snslink.invalid")
                    {
                        m_RecoverMode = MODE.GAME_START_BUTTON_OPEN_INIT;
                    }
                    HandleError(MemberProxy.m_SNSLinkProxy.GetErrorCode());
                }
                else
                {
                    // After the Twitter mission the LINE mission may still be pending, so
                    // CheckLineLinkStatusModeChange decides what comes next; after the LINE
                    // mission both are done and the start button opens.
                    if (m_LinkSNSType == TWITTER_LINK)
                    {
                        m_IsLinkTwitter = TWITTER_LINK;
                        SaveSNSLinkStatus();
                        CheckLineLinkStatusModeChange();
                    }
                    else
                    {
                        m_IsLinkLine = 1;
                        SaveSNSLinkStatus();
                        ModeChange(MODE.GAME_START_BUTTON_OPEN_INIT);
                    }
                }
                break;

            case MODE.GAME_START_BUTTON_OPEN_INIT:
                m_GameStartButtonCtrl.gameObject.SetActive(true);
                // The panel opens with the start button usable only when IsPossiblePlayGame allows
                // it, meaning no maintenance and no ban that blocks play.
                m_GameStartButtonCtrl.OpenRq( IsPossiblePlayGame() );
                ModeChange(MODE.GAME_START_BUTTON_OPEN_LOOP);
                break;
            case MODE.GAME_START_BUTTON_OPEN_LOOP:
                if (!m_GameStartButtonCtrl.IsOpen())
                {
                    return;
                }
                // Once the panel is open, the order sets the priority: the maintenance dialog,
                // then the ban warning, then the automatic retry after maintenance, and otherwise
                // waiting for a tap.
                if (m_IsMaintenance)
                {
                    ModeChange(MODE.MAINTENANCE_INIT);
                }
                else if (m_IsBan)
                {
                    ShowBanLevelWarning(SVO.user_data.accountBanVo.title, SVO.user_data.accountBanVo.message );
                    ModeChange(MODE.CLICK_INIT);
                }
                else if (m_IsRetryLogin)
                {
                    ModeChange(MODE.CHECK_SIGNATURE_INIT);
                }
                else
                {
                    ModeChange(MODE.CLICK_INIT);
                }
                break;
            case MODE.INFORMATION_WEB_VIEW_OPEN_INIT:
                
                // Opens the SDK bug report and returns to m_RecoverMode at once without waiting
                // for it; each caller in this class sets that mode first, to CLICK_INIT,
                // GAME_START_BUTTON_OPEN_LOOP or ERROR_FINISH.
                MelvofenSdk.Me.CsBugReport( DorneRix.SERVER_ID, DorneRix.NICKNAME_NOT_LOGIN, DorneRix.BUILD_CODE.ToString() );
                ModeChange( m_RecoverMode ); 
                break;

            //お知らせ表示ループ
            case MODE.INFORMATION_WEB_VIEW_OPEN_LOOP:
                break;

            case MODE.NEWS_INIT:
                {
                    SA.m_APILoadingCtrl.OpenRq();
                    // Fetches a news URL with its token and opens it in the web view; errors go to
                    // HandleError, whose Retry uses whatever step m_RecoverMode last held.
                    SakashoAPIProxy.GetNewsURL_Call(
                        response_GetURL =>
                        {
                            SA.m_APILoadingCtrl.CloseRq();
                            string url = response_GetURL["url_with_token"] as string;
                            SA.m_WebViewCtrl.SetUrl(url);
                            SA.m_WebViewCtrl.OpenRq();
                        },
                        error_GetURL =>
                        {
                            SA.m_APILoadingCtrl.CloseRq();
                            HandleError(error_GetURL.ErrorCode);
                        }
                    );
                    ModeChange(MODE.NEWS_LOOP);
                    break;
                }
            case MODE.NEWS_LOOP:
                {
                    // Returns to CLICK_INIT as soon as the web view reports open, not when it
                    // closes.
                    if (!SA.m_WebViewCtrl.IsOpen())
                    {
                        return;
                    }

                    ModeChange(MODE.CLICK_INIT);
                    break;
                }

            //クリック待ち
            case MODE.CLICK_INIT:
                m_BaseDebug.Log("クリック待ち");
                ModeChange(MODE.CLICK_LOOP);
                break;

            //クリック待ちループ
            case MODE.CLICK_LOOP:
                // While waiting for a tap, a set quit flag opens the quit dialog.
                if (SVO.m_IsQuitApplicationAtTittle)
                {
                    ModeChange(MODE.QUITDIALOG_INIT);
                }
                break;
            case MODE.CHECK_SIGNATURE_INIT:

                // A failed security check opens the quit dialog instead of closing the title.
                if (OutGameUtility.SecureApplicationQuitCheck(OutGameUtility.SecureCheckScene.TITLE))
                {
                    ModeChange(MODE.QUITDIALOG_INIT);
                    return;
                }

                //本体の復帰
                ModeChange(MODE.CHECK_RECOVER_IAP_INIT);
                break;

            case MODE.GET_PAYMENTS_INIT:
                // An empty stored try content id skips the payment fetch, and the flow goes on to
                // close the title.
                string tryContentId = PlayerPrefsEx.GetString("IAP_TRY_CONTENT_ID_KEY", string.Empty);
                m_BaseDebug.Log(string.Format("tryContentId:{0}", tryContentId));

                if (tryContentId.IsNullOrNullStringOrEmpty())
                {
                    ModeChange(MODE.GET_PAYMENTS_SKIP);
                }
                else
                {
                    ModeChange(MODE.GET_PAYMENTS_NEXT);
                }
                break;
            case MODE.GET_PAYMENTS_NEXT:
                SA.m_APILoadingCtrl.OpenRq();
                // Copies the response for GET_PAYMENTS_NEX2; any error shows the recovery failure
                // dialog, whose close button still closes the title.
                SakashoAPIProxy.InAppGetPayments(
                    string.Empty,
                    response =>
                    {
                        SA.m_APILoadingCtrl.CloseRq();
                        response_InAppGetPayments = new Dictionary<string, object>(response);

                        ModeChange(MODE.GET_PAYMENTS_NEX2);
                    },
                    error =>
                    {
                        SA.m_APILoadingCtrl.CloseRq();
                        ShowDialogFailedRecovery();
                    }
                );
                ModeChange(MODE.GET_PAYMENTS_LOOP);
                break;
            case MODE.GET_PAYMENTS_NEX2:
                string contentId = PlayerPrefsEx.GetString("IAP_TRY_CONTENT_ID_KEY", string.Empty);
                m_BaseDebug.Log(string.Format("contentId:{0}", contentId));

                bool tryRecover = false;
                // Recovery runs only when the product id of the last payment equals the stored try
                // id: with try id A and last payment A, A is stored as the buy id and the recovery
                // dialog follows; with last payment B, a warning is logged and recovery is
                // skipped.
                string lastproductId = SakashoAPIProxy.GetProductIdByPaymentLast(response_InAppGetPayments);
                if (!string.IsNullOrEmpty(lastproductId))
                {
                    m_BaseDebug.Log(string.Format("lastproductId:{0}", lastproductId));
                    if (contentId == lastproductId)
                    {
                        PlayerPrefsEx.SetString("IAP_BUY_CONTENT_ID_KEY", lastproductId);
                        PlayerPrefsEx.Save();

                        tryRecover = true;
                    }
                    else
                    {
                        m_BaseDebug.LogWarning(string.Format("tryContentId[{0}] != {1}", contentId, lastproductId));
                    }
                }

                m_BaseDebug.Log(string.Format("tryRecover:{0}", tryRecover));
                if (tryRecover)
                {
                    ModeChange(MODE.SHOW_RECOVER_IAP_INIT);
                }
                else
                {
                    ModeChange(MODE.GET_PAYMENTS_SKIP);
                }
                break;
            case MODE.GET_PAYMENTS_LOOP:
                break;
            case MODE.GET_PAYMENTS_SKIP:
                ModeChange(MODE.GAME_START_CLOSE_INIT);
                break;

            //アプリケーション終了
            case MODE.QUITDIALOG_INIT:
                // The callback receives the dialog result but quits the application whatever that
                // result is; QUITDIALOG_WAIT idles until then.
                SA.m_APIErrorDialogCtrl.OpenErrorDialogSL(
                    ( APIErrorDialogCtrl.ERROR_TYPE errorType ) =>
                    {
                        ModeChange( MODE.QUITDIALOG_EXIT );
                        Application.Quit();
                    },
                    string.Empty, true
                );
                ModeChange(MODE.QUITDIALOG_WAIT);
                break;
            case MODE.QUITDIALOG_WAIT:
                break;
            case MODE.QUITDIALOG_EXIT:
                break;

            //本体の復帰
            case MODE.CHECK_RECOVER_IAP_INIT:
                // After an invaliduuid error, ErrorFinish re-entered the flow at the ban check;
                // here the takeover dialog takes the place of closing the title, and its close
                // button returns to CLICK_INIT.
                if( m_Isinvaliduuid )
                {
                    //IAP復帰を試すとuuidの不整合によるエラーが発生するため
                    //通常のsakasho ID切り替えに失敗したエラーダイアログを表示する
                    SA.m_CommonDialogCtrl.OpenRq(
                        CommonDialogType.Ok,
                        internal_text_mast_Proxy.Get_string( "PLAYER_STAUS_TAKEOVER_TITLE" ),
                        string.Format( internal_text_mast_Proxy.Get_string( "PLAYER_STAUS_TAKEOVER_NOTE" ), SVO.user_id ),
                        false, string.Empty, () =>
                        {
                        },
                        true,
                        internal_text_mast_Proxy.Get_string( "TEXT_CLOSE" ),
                        () =>
                        {
                            SA.m_CommonDialogCtrl.CloseRq();
                            ModeChange( MODE.CLICK_INIT );//クリック待ちに戻る
                        },
                        false,
                        string.Empty,
                        () =>
                        {
                        },
                        false,
                        true,
                        AnimatorUpdateMode.Normal,
                        null
                    );
                    ModeChange( MODE.ERROR_DIALOG_LOOP );//ダイアログにし
                }
                else
                {
                    AllaLin.LF("跳过 MODE.CHECK_RECOVER_IAP_INIT");
                    ModeChange( MODE.GAME_START_CLOSE_INIT );
                }
                break;
            case MODE.CHECK_RECOVER_IAP_NEXT:
                // A pending store transaction supplies the product id for the sync; without one,
                // an IAP_SYNC_FLAG_KEY of 1 still asks for recovery. If neither applies,
                // GET_PAYMENTS_INIT checks the stored try id instead.
                bool isExistRecover = SakashoAPIProxy.IsExistTransaction(response_GetInAppPurchasingStatus);

                if (!isExistRecover)
                {
                    int syncFlag = PlayerPrefsEx.GetInt("IAP_SYNC_FLAG_KEY", -1);
                    isExistRecover = (syncFlag == 1) ? true : false;
                }
                else
                {
                    string productId = SakashoAPIProxy.GetProductIdByResponse(response_GetInAppPurchasingStatus);
                    if (!string.IsNullOrEmpty(productId))
                    {
                        m_BaseDebug.Log(string.Format("productId:{0}", productId));
                        PlayerPrefsEx.SetString("IAP_BUY_CONTENT_ID_KEY", productId);
                        PlayerPrefsEx.Save();
                    }
                }

                m_BaseDebug.Log(string.Format("isExistRecover[{0}]", isExistRecover));
                if (isExistRecover)
                {
                    ModeChange(MODE.SHOW_RECOVER_IAP_INIT);
                }
                else
                {
                    ModeChange(MODE.GET_PAYMENTS_INIT);
                }
                break;
            case MODE.CHECK_RECOVER_IAP_LOOP:
                break;

            //本体の復帰 : 確認表示
            case MODE.SHOW_RECOVER_IAP_INIT:
                // The dialog's close button moves the flow to RUN_RECOVER_IAP_INIT; until then the
                // LOOP waits.
                ShowDialogWithRecover(MODE.RUN_RECOVER_IAP_INIT);
                ModeChange(MODE.SHOW_RECOVER_IAP_LOOP);
                break;
            case MODE.SHOW_RECOVER_IAP_LOOP:
                break;

            //本体の復帰 : 購買処理API
            case MODE.RUN_RECOVER_IAP_INIT:
                SA.m_APILoadingCtrl.OpenRq();
                // On success the overlay stays open until RUN_RECOVER_IAP_NEXT closes it; on error
                // it is closed here and the failure dialog follows.
                SakashoAPIProxy.InAppRecover(
                    response =>
                    {
                        response_InAppRecover = new Dictionary<string, object>(response);

                        ModeChange(MODE.RUN_RECOVER_IAP_NEXT);
                    },
                    error =>
                    {
                        SA.m_APILoadingCtrl.CloseRq();
                        ShowDialogFailedRecovery();
                    }
                );
                ModeChange(MODE.RUN_RECOVER_IAP_LOOP);
                break;
            case MODE.RUN_RECOVER_IAP_NEXT:
                // A product id found in the recover response replaces IAP_BUY_CONTENT_ID_KEY
                // before the sync reads it.
                string productID = SakashoAPIProxy.GetProductIdByResponseRecover(response_InAppRecover);
                if (!string.IsNullOrEmpty(productID))
                {
                    m_BaseDebug.Log(string.Format("productID:{0}", productID));
                    PlayerPrefsEx.SetString("IAP_BUY_CONTENT_ID_KEY", productID);
                    PlayerPrefsEx.Save();
                }

                SA.m_APILoadingCtrl.CloseRq();

                ModeChange(MODE.IAP_SYNC_INIT);
                break;
            case MODE.RUN_RECOVER_IAP_LOOP:
                break;

            //本体の復帰 : 購買同期処理API
            case MODE.IAP_SYNC_INIT:
                SA.m_APILoadingCtrl.OpenRq ();

                // Syncs the stored buy id when there is one, and otherwise syncs without a product
                // id.
                string buyContentId = PlayerPrefsEx.GetString("IAP_BUY_CONTENT_ID_KEY", string.Empty);
                if (!buyContentId.IsNullOrNullStringOrEmpty())
                {
                    m_BaseProxy = PurchaseProxy.Sync(buyContentId, null, null);
                }
                else
                {
                    m_BaseProxy = PurchaseProxy.Sync(null, null);
                }

                ModeChange(MODE.IAP_SYNC_LOOP);
                break;
            case MODE.IAP_SYNC_LOOP:
                if (m_BaseProxy.GetStatusCode() == -1)
                    return;

                SA.m_APILoadingCtrl.CloseRq();

                // Success clears the sync flag and both stored ids, so the recovery checks find
                // nothing on the next run; failure leaves them in place and shows the failure
                // dialog.
                if ( m_BaseProxy.GetStatusCode() == 1 )
                {
                    ShowDialogFailedRecovery();
                }
                else
                {
                    //復旧用フラグを0にしておく
                    PlayerPrefsEx.SetInt("IAP_SYNC_FLAG_KEY", 0);
                    PlayerPrefsEx.DeleteKey("IAP_BUY_CONTENT_ID_KEY");
                    PlayerPrefsEx.DeleteKey("IAP_TRY_CONTENT_ID_KEY");
                    PlayerPrefsEx.Save();

                    ModeChange(MODE.FINISHED_RECOVER_INIT);
                }
                break;

            //購買同期処理の完了
            case MODE.FINISHED_RECOVER_INIT:
                // The success dialog stays up while the flow returns to CLICK_INIT; its close
                // button only closes it.
                ShowDialogSuccessRecovery();

                //コイン表示コイン更新
                SA.m_HeaderCtrl.UpdateGoldCoin();

                ModeChange(MODE.CLICK_INIT);
                break;

            //購買同期処理の完了ループ
            case MODE.FINISHED_RECOVER_LOOP:
                break;

            //ゲームスタート画面を閉じる
            case MODE.GAME_START_CLOSE_INIT:
                m_BaseDebug.Log("スタート画面クローズ");

                // Opens the change-view loading overlay, and GAME_START_CLOSE_LOOP waits until it
                // is fully open before leaving the scene.
                SA.m_ChangeViewLoadingCtrl.OpenRq();

                ModeChange(MODE.GAME_START_CLOSE_LOOP);
                break;
            case MODE.GAME_START_CLOSE_LOOP:
                if (!SA.m_ChangeViewLoadingCtrl.IsOpen())
                {
                    return;
                }

                ModeChange(MODE.FINISH);
                break;

            // 警告ダイアログを開く
            case MODE.DELETE_ALL_RESOURCES_DIALOG_INIT:
                // First cache-clear dialog, with the warning text attached when it exists. No
                // returns to CLICK_INIT; Yes moves to the second confirmation.
                if (m_CacheClearWarning != null)
                {
                    m_CacheClearWarning.text = internal_text_mast_Proxy.Get_string("CACHE_CLEAR_DIALOG_MESSAGE2");
                    SA.m_CommonDialogCtrl.AddDialogObject(m_CacheClearWarning.transform);
                    m_CacheClearWarning.gameObject.SetActive(true);
                }
                SA.m_CommonDialogCtrl.OpenRq(
                    CommonDialogType.Right,
                    internal_text_mast_Proxy.Get_string("CACHE_CLEAR_DIALOG_TITLE"),
                    internal_text_mast_Proxy.Get_string("CACHE_CLEAR_DIALOG_MESSAGE"),
                    true,
                    internal_text_mast_Proxy.Get_string("TEXT_NO"),//左ボタン：いいえ
                    () =>
                    {
                        SA.m_CommonDialogCtrl.CloseRq();
                        ModeChange(MODE.CLICK_INIT);
                        SA.m_SoundManagerCtrl.PlayCommonSE(SoundConstants.CommonSE.CANCEL);
                        m_CacheClearWarning.gameObject.SetActive(false);
                    },
                    false,
                    string.Empty,
                    null,
                    true,
                    internal_text_mast_Proxy.Get_string("TEXT_YES"),//右ボタン：はい
                    () =>
                    {
                        SA.m_CommonDialogCtrl.CloseRq();
                        ModeChange(MODE.DELETE_ALL_RESOURCES_CONFIRM_DIALOG_INIT);
                        SA.m_SoundManagerCtrl.PlayCommonSE(SoundConstants.CommonSE.OK);
                    },
                    true,
                    true,
                    AnimatorUpdateMode.Normal,
                    null
                );
                // Rich text, the left button image and the message alignment are applied after
                // OpenRq, to the dialog it has just opened.
                SA.m_CommonDialogCtrl.EnableMessageRichText(true);
                SA.m_CommonDialogCtrl.SetLeftButtonImage(1); //ボタン画像差し替え　左ボタン
                SA.m_CommonDialogCtrl.SetMessageAlignment(TextAnchor.UpperCenter);
                ModeChange(MODE.DELETE_ALL_RESOURCES_DIALOG_LOOP);
                break;
            case MODE.DELETE_ALL_RESOURCES_DIALOG_LOOP:
                //ダイアログ操作
                break;
            // 警告2つ目のダイアログ
            case MODE.DELETE_ALL_RESOURCES_CONFIRM_DIALOG_INIT:
                if (m_CacheClearWarning != null)
                {
                    m_CacheClearWarning.gameObject.SetActive(false);
                }
                // The second dialog waits until the first one has fully closed; break keeps this
                // mode, so the check repeats on every frame until then.
                if (!SA.m_CommonDialogCtrl.IsClose())
                {
                    break;
                }

                SA.m_CommonDialogCtrl.OpenRq(
                    CommonDialogType.Ok,
                    null,
                    internal_text_mast_Proxy.Get_string("CACHE_CLEAR_CONFIRM_DIALOG_MESSAGE"),
                    true,
                    internal_text_mast_Proxy.Get_string("TEXT_NO"),//左ボタン：いいえ
                    () =>
                    {
                        SA.m_CommonDialogCtrl.CloseRq();
                        ModeChange(MODE.CLICK_INIT);
                        SA.m_SoundManagerCtrl.PlayCommonSE(SoundConstants.CommonSE.CANCEL);
                    },
                    false,
                    string.Empty,
                    null,
                    true,
                    internal_text_mast_Proxy.Get_string("TEXT_YES"),//右ボタン：はい
                    () =>
                    {
                        SA.m_CommonDialogCtrl.CloseRq();
                        ModeChange(MODE.DELETE_ALL_RESOURCES_INIT);
                        SA.m_SoundManagerCtrl.PlayCommonSE(SoundConstants.CommonSE.OK);
                    },
                    true,
                    true,
                    AnimatorUpdateMode.Normal,
                    null
                );
                SA.m_CommonDialogCtrl.EnableOutLine(true, OutGameConst.Warning_Text_Outline_color, 3f);
                SA.m_CommonDialogCtrl.EnableMessageRichText(true);

                ModeChange(MODE.DELETE_ALL_RESOURCES_CONFIRM_DIALOG_LOOP);
                break;
            case MODE.DELETE_ALL_RESOURCES_CONFIRM_DIALOG_LOOP:
                // Reapplies the left button image on every frame while the confirmation is open.
                SA.m_CommonDialogCtrl.SetLeftButtonImage(1); //ボタン画像差し替え　左ボタン
                break;
            //リソース削除
            case MODE.DELETE_ALL_RESOURCES_INIT:
                // Deletes only after the confirmation dialog has closed, using the same
                // break-and-repeat wait. It clears every asset bundle and both local bundle lists,
                // then shows a result dialog whose OK returns to CLICK_INIT.
                if (!SA.m_CommonDialogCtrl.IsClose())
                {
                    break;
                }
                SA.m_AssetBundleManager.mfAssetBundleDeleteAll();
                SA.m_AssetBundleManager.mfClearAssetBundleListJsonToLocal(AssetBundleConst.enUpdateType.NOW);
                SA.m_AssetBundleManager.mfClearAssetBundleZipListJsonToLocal();
                SA.m_CommonDialogCtrl.OpenRq(
                    CommonDialogType.Ok,
                    internal_text_mast_Proxy.Get_string("CACHE_CLEAR_DIALOG_TITLE"),
                    internal_text_mast_Proxy.Get_string("CACHE_CLEAR_RESULT_DIALOG_MESSAGE"),
                    false,
                    string.Empty,
                    null,
                    true,
                    internal_text_mast_Proxy.Get_string("TEXT_OK"),
                    () =>
                    {
                        SA.m_CommonDialogCtrl.CloseRq();
                        ModeChange(MODE.CLICK_INIT);
                        SA.m_SoundManagerCtrl.PlayCommonSE(SoundConstants.CommonSE.SHOP_AMOUNT);
                    },
                    false,
                    string.Empty,
                    null,
                    false,
                    true,
                    AnimatorUpdateMode.Normal,
                    null
                );
                ModeChange(MODE.DELETE_ALL_RESOURCES_LOOP);
                break;
            case MODE.DELETE_ALL_RESOURCES_LOOP:
                break;

            case MODE.MAINTENANCE_INIT:
                // The maintenance dialog's news button goes to NEWS_INIT, and its close button
                // returns to CLICK_INIT, where a tap retries login through the screen button's
                // maintenance branch.
                ShowMaintenance(MODE.NEWS_INIT);
                ModeChange(MODE.MAINTENANCE_LOOP);
                break;
            case MODE.MAINTENANCE_LOOP:
                break;

            //「利用規約」画面
            case MODE.TERMS_OF_SERVICE_WEBVIEW_INIT:
                SA.m_APILoadingCtrl.OpenRq();
                // Opens the terms-of-service page; closing the web view returns to m_RecoverMode,
                // which the ban dialog sets to GAME_START_BUTTON_OPEN_LOOP, so with m_IsBan still
                // set the ban warning appears again. On error this step makes itself the Retry
                // target.
                SakashoAPIProxy.GetCommonTemplateURL_Call(
                    "riyou_kiyaku",
                    response_GetURL =>
                    {
                        SA.m_APILoadingCtrl.CloseRq();
                        string url = response_GetURL["url_with_token"] as string;
                        SA.m_WebViewCtrl.SetUrl(url);
                        SA.m_WebViewCtrl.OpenReqWithCloseCallback(() =>
                        {
                            ModeChange(m_RecoverMode);
                        });
                    },
                    error_GetURL =>
                    {
                        m_RecoverMode = MODE.TERMS_OF_SERVICE_WEBVIEW_INIT;
                        SA.m_APILoadingCtrl.CloseRq();
                        HandleError(error_GetURL.ErrorCode);
                    }
                );
                ModeChange(MODE.TERMS_OF_SERVICE_WEBVIEW_LOOP);
                break;
            case MODE.TERMS_OF_SERVICE_WEBVIEW_LOOP:
                break;

            //ゲームスタート終了
            case MODE.FINISH:
                // Moves the warning text back under this object before the scene changes, because
                // AddDialogObject may have attached it to the common dialog.
                if (m_CacheClearWarning != null)
                {
                    m_CacheClearWarning.transform.SetParent(this.transform);
                }
                
                // Starts loading DATA_LOAD and parks in NONE, which has no case, so Update does
                // nothing further.
                SA.m_SQManager.LoadAsync(SQManager.SQ.DATA_LOAD);
                ModeChange(MODE.NONE);
                break;

            //ゲームスタート終了
            case MODE.ERROR_FINISH:
                // Returns to the title through the scene manager and parks in NONE.
                SA.m_SQManager.ReturnTitle();
                ModeChange(MODE.NONE);
                break;
        }
    }

    /// <summary>
    /// Inquiry button: sets CLICK_INIT as the step the bug-report step returns to.
    /// </summary>
    private void OnInformation()
    {
        m_RecoverMode = MODE.CLICK_INIT;
        ModeChange(MODE.INFORMATION_WEB_VIEW_OPEN_INIT);
    }

    /// <summary>
    /// Saves the token under a PlayerPrefs key chosen by server type, so each server keeps its own
    /// token; any type without a listed case shares the Stage key.
    /// </summary>
    private void SetSakashoPlayerToken()
    {
        switch (SVO.server_define_type)
        {
            case ServerDefineType.Stage:
                PlayerPrefs.SetString("sakasho_user_token", SVO.sakasho_player_token);
                break;
            case ServerDefineType.Staging2:
                PlayerPrefs.SetString("sakasho_user_tokenStaging2", SVO.sakasho_player_token);
                break;
            case ServerDefineType.Stage2:
                PlayerPrefs.SetString("sakasho_user_token2", SVO.sakasho_player_token);
                break;
            case ServerDefineType.Stage3:
                PlayerPrefs.SetString("sakasho_user_token3", SVO.sakasho_player_token);
                break;
            case ServerDefineType.Dev3:
                PlayerPrefs.SetString("sakasho_user_tokenDev3", SVO.sakasho_player_token);
                break;
            case ServerDefineType.Dev4:
                PlayerPrefs.SetString("sakasho_user_tokenDev4", SVO.sakasho_player_token);
                break;
            case ServerDefineType.Stage4:
                PlayerPrefs.SetString("sakasho_user_token4", SVO.sakasho_player_token);
                break;
            case ServerDefineType.Stage5:
                PlayerPrefs.SetString("sakasho_user_token5", SVO.sakasho_player_token);
                break;
            case ServerDefineType.Stage6:
                PlayerPrefs.SetString("sakasho_user_token6", SVO.sakasho_player_token);
                break;
            case ServerDefineType.Stage7:
                PlayerPrefs.SetString("sakasho_user_token7", SVO.sakasho_player_token);
                break;
            case ServerDefineType.Stage8:
                PlayerPrefs.SetString("sakasho_user_token8", SVO.sakasho_player_token);
                break;
            case ServerDefineType.Stage9:
                PlayerPrefs.SetString("sakasho_user_token9", SVO.sakasho_player_token);
                break;
            case ServerDefineType.Stage10:
                PlayerPrefs.SetString("sakasho_user_token10", SVO.sakasho_player_token);
                break;
            case ServerDefineType.Asia:
                PlayerPrefs.SetString("sakasho_user_tokenAsia", SVO.sakasho_player_token);
                break;
            default:
                PlayerPrefs.SetString("sakasho_user_token", SVO.sakasho_player_token);
                break;
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Fetches the count of unanswered inquiries, shows it on the badge and then runs
    /// successCallback; on error it closes the overlay and calls HandleError without running the
    /// callback.
    /// </summary>
    private void GetInquiryResponsesNumber(System.Action successCallback)
    {
        SA.m_APILoadingCtrl.OpenRq();
        SakashoAPIProxy.GetInquiryResponsesNumber
        (
            response =>
            {
                SA.m_APILoadingCtrl.CloseRq();
                int numberInquiry = DictionaryUtil.GetInt(response, "num_replies");
                m_GameStartButtonCtrl.SetInquiryCount(numberInquiry);
                successCallback();
            },
            error =>
            {
                SA.m_APILoadingCtrl.CloseRq();
                HandleError(error.ErrorCode);
            }
        );
    }

    //API共通 エラー出力画面
    private void HandleError(string responceCode)
    {
        // errors.maintenance is not shown as an error: it sets m_IsMaintenance and reopens the
        // start button, which then shows the maintenance dialog.
        if (responceCode == "errors.maintenance")
        {
            m_IsMaintenance = true;
            ModeChange(MODE.GAME_START_BUTTON_OPEN_INIT);
            return;
        }

        // Any other code is stored for ErrorFinish, and the flow idles in ERROR_DIALOG_LOOP, which
        // has no case, until the dialog answers.
        m_ResponceCode = responceCode;

        ModeChange(MODE.ERROR_DIALOG_LOOP);

        // already_changed_device gets its own dialog. Every other code uses the API error dialog,
        // where Retry returns to m_RecoverMode and any other answer ends through ErrorFinish.
        if (responceCode == "errors.createsession.already_changed_device")
        {
            ShowErrorChangedDevice(responceCode);
            return;
        }

        SA.m_APIErrorDialogCtrl.OpenErrorDialog
        (
            responceCode,
            errorType =>
            {
                if (errorType == APIErrorDialogCtrl.ERROR_TYPE.Retry)
                {
                    // リトライ
                    ModeChange(m_RecoverMode);
                }
                else
                {
                    // 終了
                    ErrorFinish();
                }
            }
        );
    }

    private void ShowErrorChangedDevice(string responseCode)
    {
        // Builds the message from the error text entry for this code, its text_ja and
        // discrimination_code, through the ERROR_MESSAGE_FORMAT template.
        app_error_text_mast_VO vo = internal_app_error_text_Proxy.GetById(responseCode);
        string fmtMessage = string.Format(
            internal_text_mast_Proxy.Get_string("ERROR_MESSAGE_FORMAT"),
            vo.text_ja.ToCorrectLine(),
            vo.discrimination_code
        );

        SA.m_CommonDialogCtrl.OpenRq(
            CommonDialogType.Ok,
            string.Empty, // title
            fmtMessage,
            true,
            internal_text_mast_Proxy.Get_string("TEXT_OK"),
            () =>
            {
                // OK ends through ErrorFinish, which for this code deletes saved prefs and returns
                // to the title.
                ErrorFinish();
                SA.m_SoundManagerCtrl.PlayCommonSE(SoundConstants.CommonSE.OK);
                SA.m_CommonDialogCtrl.CloseRq();
            },
            false,
            string.Empty,
            null,
            true,
            internal_text_mast_Proxy.Get_string("TEXT_INQUIRY"),
            () =>
            {
                // ErrorFinish sets ERROR_FINISH, but the ModeChange below replaces it before the
                // next frame; the bug-report step then returns to ERROR_FINISH through
                // m_RecoverMode.
                ErrorFinish();
                m_RecoverMode = MODE.ERROR_FINISH;
                ModeChange(MODE.INFORMATION_WEB_VIEW_OPEN_INIT);
            },
            false,
            true,
            AnimatorUpdateMode.Normal,
            null
        );
        SA.m_CommonDialogCtrl.EnableMessageRichText(true);
        SA.m_CommonDialogCtrl.SetLeftButtonImage(1); //ボタン画像差し替え　左ボタン
    }

    /// <summary>
    /// Store-update dialog whose single button opens common_defines.store_url and plays a sound; it
    /// changes no mode.
    /// </summary>
    private void ShowConfirmAppDownload()
    {
        SA.m_CommonDialogCtrl.OpenRq(
            CommonDialogType.Ok,
            internal_text_mast_Proxy.Get_string("UPDATE_APP_DIALOG_TITLE"),
            internal_text_mast_Proxy.Get_string("UPDATE_APP_DIALOG_MESSAGE"),
            false,
            string.Empty,
            null,
            true,
            internal_text_mast_Proxy.Get_string("GO_TO_STORE_BUTTON_TEXT"),
            () =>
            {
                Application.OpenURL(SVO.common_defines.store_url);
                SA.m_SoundManagerCtrl.PlayCommonSE(SoundConstants.CommonSE.OK);
            },
            false,
            string.Empty,
            null,
            false,
            true,
            AnimatorUpdateMode.Normal,
            null
        );
    }

    /// <summary>
    /// Ban warning with three buttons: close only closes the dialog, while terms and inquiry both
    /// come back to GAME_START_BUTTON_OPEN_LOOP through m_RecoverMode.
    /// </summary>
    private void ShowBanLevelWarning(string title, string message)
    {

        SA.m_CommonDialogCtrl.OpenRq(
            CommonDialogType.Any,
            title,
            message,
            true,
            internal_text_mast_Proxy.Get_string("TEXT_CLOSE"),
            () =>
            {
                SA.m_CommonDialogCtrl.CloseRq();
                SA.m_SoundManagerCtrl.PlayCommonSE(SoundConstants.CommonSE.CANCEL);
            },
            true,
            internal_text_mast_Proxy.Get_string("TEXT_TERMS_OF_SERVICE"),
            () =>
            {
                m_RecoverMode = MODE.GAME_START_BUTTON_OPEN_LOOP;
                ModeChange(MODE.TERMS_OF_SERVICE_WEBVIEW_INIT);
            },
            true,
            internal_text_mast_Proxy.Get_string("TEXT_INQUIRY"),
            () =>
            {
                m_RecoverMode = MODE.GAME_START_BUTTON_OPEN_LOOP;
                ModeChange(MODE.INFORMATION_WEB_VIEW_OPEN_INIT);
            },
            false,
            true,
            AnimatorUpdateMode.Normal,
            null
        );
        SA.m_CommonDialogCtrl.SetLeftButtonImage(1); //ボタン画像差し替え　左ボタン
    }
    
    /// <summary>
    /// Uses dialog type 2 with the server's maintenance message when SVO holds one, and type 1 with
    /// the built-in errors.maintenance text otherwise; the news button moves to recoverMode.
    /// </summary>
    private void ShowMaintenance(MODE recoverMode)
    {
        int type = 2;
        string message = SVO.m_MaintenanceMessage;
        if (message.IsNullOrNullStringOrEmpty())
        {
            type = 1;
            message = internal_app_error_text_Proxy.Get_string("errors.maintenance");
        }

        //メンテナンス中
        SA.m_CommonDialogCtrl.OpenRq(
            type,
            internal_text_mast_Proxy.Get_string("TEXT_MAINTENANCE"),//メンテナンス中です
            message,
            true,
            internal_text_mast_Proxy.Get_string("TEXT_CLOSE"),
            () =>
            {
                SA.m_CommonDialogCtrl.CloseRq();
                SA.m_SoundManagerCtrl.PlayCommonSE(SoundConstants.CommonSE.CANCEL);
                ModeChange(MODE.CLICK_INIT);
            },
            false,
            string.Empty,
            null,
            true,
            internal_text_mast_Proxy.Get_string("TEXT_NEWS"),
            () =>
            {
                SA.m_CommonDialogCtrl.CloseRq();
                ModeChange(recoverMode);
            },
            false,
            true,
            AnimatorUpdateMode.Normal,
            null
        );
        SA.m_CommonDialogCtrl.SetLeftButtonImage(1); //ボタン画像差し替え　左ボタン
    }

    /// <summary>
    /// Closes any open dialog, then exits according to the stored code: invaliduuid sets
    /// m_Isinvaliduuid and resumes at the ban check so the title stays usable,
    /// already_changed_device deletes saved prefs first, and every other code returns to the title.
    /// </summary>
    private void ErrorFinish()
    {
        if (SA.m_CommonDialogCtrl.IsOpen())
        {
            SA.m_CommonDialogCtrl.CloseRq();
        }
        if (m_ResponceCode == "errors.createsession.invaliduuid")
        {
            m_Isinvaliduuid = true;
            //IAP復帰を試すとuuidの不整合によるエラーが発生するため
            //通常のsakasho ID切り替えに失敗したエラーダイアログを表示する
            ModeChange(MODE.BAN_USER_CHECK_INIT);
            return;
        }
        else if (m_ResponceCode == "errors.createsession.already_changed_device")
        {
            OutGameUtility.DeletePlayerPrefs();
            ModeChange(MODE.ERROR_FINISH);
            return;
        }
        ModeChange(MODE.ERROR_FINISH);
    }

    /// <summary>
    /// Play is possible only without maintenance and without a ban that blocks play.
    /// </summary>
    private bool IsPossiblePlayGame()
    {
        if (m_IsMaintenance)
        {
            return false;
        }

        if (IsCannotPlayGameWithAccountBan())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// No ban record means play is allowed; otherwise the record decides through IsCannotPlay.
    /// </summary>
    private bool IsCannotPlayGameWithAccountBan()
    {
        if (SVO.user_data.accountBanVo == null)
        {
            return false;
        }

        //アカウント制裁 制裁情報
        return SVO.user_data.accountBanVo.IsCannotPlay();
    }

    //同一ログインIDに対して端末の変更を行う
    private void LoadTakeover(System.Action callbackSuccess)
    {
        //ロード画面オープン
        SA.m_APILoadingCtrl.OpenRq();
        // Blocks touches and shows the loading overlay while the TAKEOVER scene loads additively;
        // this method does not undo either. After the load, login starts and callbackSuccess is
        // handed on for a successful takeover.
        SA.m_CommonCanvasCtrl.SetActiveTouchMask(true);
        SA.m_SQManager.LoadAsyncAdditive(
            SQManager.SQ.TAKEOVER,
            () =>
            {
                SQ_Takeover.Instance.StartLogin();
                //移行先のuuidをサーバにセットできた場合
                SQ_Takeover.Instance.SetCallbackLoginSuccess(callbackSuccess);
            }
        );
    }

    /// <summary>
    /// Recovery notice whose close button moves the flow to nextMode; the caller's LOOP waits until
    /// then.
    /// </summary>
    private void ShowDialogWithRecover(MODE nextMode)
    {
        string comment = internal_text_mast_Proxy.Get_string("SHOP_IAP_EXIST_RECOVER_MESSAGE");
        SA.m_CommonDialogCtrl.OpenRq(
            CommonDialogType.Ok,
            internal_text_mast_Proxy.Get_string("TEXT_CONFIRM"),
            comment,
            false,
            string.Empty,
            null,
            true,
            internal_text_mast_Proxy.Get_string("TEXT_CLOSE"),
            () =>
            {
                SA.m_CommonDialogCtrl.CloseRq();

                ModeChange(nextMode);
                SA.m_SoundManagerCtrl.PlayCommonSE(SoundConstants.CommonSE.SHOP_AMOUNT);
            },
            false,
            string.Empty,
            null,
            false,
            true,
            AnimatorUpdateMode.Normal,
            null
        );
    }

    /// <summary>
    /// Success notice; closing it changes no mode because the flow has already returned to
    /// CLICK_INIT.
    /// </summary>
    private void ShowDialogSuccessRecovery()
    {
        SA.m_CommonDialogCtrl.OpenRq(
            CommonDialogType.Ok,
            string.Empty,
            internal_text_mast_Proxy.Get_string("PURCHASE_RECOVERY_SUCCESS_MESSAGE"),
            false,
            string.Empty,
            null,
            true,
            internal_text_mast_Proxy.Get_string("TEXT_CLOSE"),
            () =>
            {
                SA.m_CommonDialogCtrl.CloseRq();
                SA.m_SoundManagerCtrl.PlayCommonSE(SoundConstants.CommonSE.SHOP_AMOUNT);
            },
            false,
            string.Empty,
            null,
            false,
            true,
            AnimatorUpdateMode.Normal,
            null
        );
    }

    /// <summary>
    /// Parks the flow in ERROR_DIALOG_LOOP first so no step runs while the dialog is up; closing it
    /// still continues to GAME_START_CLOSE_INIT, so a failed recovery does not stop the game from
    /// being entered.
    /// </summary>
    private void ShowDialogFailedRecovery()
    {
        ModeChange(MODE.ERROR_DIALOG_LOOP);

        SA.m_CommonDialogCtrl.OpenRq(
            CommonDialogType.Ok,
            string.Empty,
            internal_text_mast_Proxy.Get_string("PURCHASE_RECOVERY_FAILED_MESSAGE"),
            false,
            string.Empty,
            null,
            true,
            internal_text_mast_Proxy.Get_string("TEXT_CLOSE"),
            () =>
            {
                SA.m_CommonDialogCtrl.CloseRq();
                SA.m_SoundManagerCtrl.PlayCommonSE(SoundConstants.CommonSE.SHOP_AMOUNT);
                ModeChange(MODE.GAME_START_CLOSE_INIT);
            },
            false,
            string.Empty,
            null,
            false,
            true,
            AnimatorUpdateMode.Normal,
            null
        );
    }

    /// <summary>
    /// Reads the stored mission completion flags, 0 when a key is absent, into the fields
    /// SaveSNSLinkStatus writes back.
    /// </summary>
    private void LoadSNSLinkStatus()
    {
        m_IsLinkTwitter = PlayerPrefs.GetInt(OutGameConst.key_CompleteTwitterLinkMission, 0);
        m_IsLinkLine = PlayerPrefs.GetInt(OutGameConst.key_CompleteLineLinkMission, 0);
        

        m_IsLinkLine = 1;
        m_IsLinkTwitter = TWITTER_LINK;
    }

    /// <summary>
    /// Persists both mission flags under the keys LoadSNSLinkStatus reads.
    /// </summary>
    private void SaveSNSLinkStatus()
    {
        PlayerPrefs.SetInt(OutGameConst.key_CompleteTwitterLinkMission, m_IsLinkTwitter);
        PlayerPrefs.SetInt(OutGameConst.key_CompleteLineLinkMission, m_IsLinkLine);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Runs the LINE mission API only when the LINE mission is pending and the account is
    /// LINE-linked; otherwise it saves the flags if asked and opens the start button.
    /// </summary>
    private void CheckLineLinkStatusModeChange(bool isSaveLinkStatus = false)
    {
        if (m_CheckLineLink && m_IsLineLinkage)
        {
            m_LinkSNSType = LINE_LINK;
            ModeChange(MODE.SNS_LINK_MISSION_API_INIT);
        }
        else
        {
            if (isSaveLinkStatus)
                SaveSNSLinkStatus();
            ModeChange(MODE.GAME_START_BUTTON_OPEN_INIT);
        }
    }

    //Melvofen
    void HandleSignIn(string result) {
        // Called by the SDK with a JSON result that LitJson maps onto PassportInfo. The handler
        // unsubscribes first, so each MELVOFEN_LOGIN_INIT receives at most one result. A null
        // result or an empty sid shows a failure dialog whose OK restarts the sign-in.
        AllaLin.LF("HandleSignIn result received");
        MelvofenSdk.Me.OnSignIn = null;
        PassportInfo pp = JsonMapper.ToObject<JalbeBex.PassportInfo>( result );
        if (pp == null || string.IsNullOrEmpty(pp.sid)) {
            SA.m_CommonDialogCtrl.OpenRq(
                CommonDialogType.Ok,
                string.Empty,
                DorneRix.STR_SDK_FAILED,
                true,
                internal_text_mast_Proxy.Get_string("TEXT_OK"),
                () =>
                {
                    AllaLin.LF("关闭窗口");
                    SA.m_CommonDialogCtrl.CloseRq();
                    ModeChange(MODE.MELVOFEN_LOGIN_INIT);
                }
            );
        } else {
            // The SDK uid and session id replace the Sakasho identity. The uuid call started next
            // is polled by MELVOFEN_LOGIN_LOOP.
            SVO.user_id = pp.uid;
            SVO.sakasho_player_token = pp.sid;
            AuthProxy.CreateUUID_Call();
            m_IsMelvofenUuidCalled = true;
        }
    }
    /// <summary>
    /// Signs out of the SDK, resets status, deletes saved prefs and restarts at the player status
    /// step, which without UseSakasyo leads back to the SDK sign-in.
    /// </summary>
    void SignOut() {
        MelvofenSdk.Me.CsSignOut();
        AllaLin.ResetStatus();
        OutGameUtility.DeletePlayerPrefs();
        ModeChange(MODE.SAKASHO_GET_PLAYER_STATUS_INIT);
    }
}
