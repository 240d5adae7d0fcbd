/*
 * Runs the first-launch flow as a per-frame state machine. Update switches on m_Mode. Most INIT
 * states start one action, such as opening a dialog, loading a scene or calling an API, and then
 * move to a LOOP or wait state. That state either polls for completion or sits idle until a
 * callback calls ModeChange. The saved tutorial progress entry 8001 picks the resume point, and
 * m_ProcessStatus and m_AdventureShowCount carry the position between steps. After each stage the
 * new status is sent through TUTORIAL_PROGRESS_API_INIT, whose success branch routes to the next
 * stage, so the resume table in CHECK_STATUS_INIT and that routing must stay in step. The flow
 * ends by loading the login bonus or quest page scene and parking in NONE.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
///  初回起動時、チュートリアル周り
/// </summary>
public class SQ_NewPlayerCtrl : MonoBehaviour
{
    /// <summary>
    /// BGM cue that is restarted at each point where the flow returns from the movie or an
    /// adventure scene to a dialog.
    /// </summary>
    private const string BGM_NAME = "bgm000001";

    /// <summary>
    /// Empty LOOP cases wait for a dialog or API callback to call ModeChange. Values with no case
    /// at all, such as NONE and ERROR_DIALOG_LOOP, make Update do nothing each frame.
    /// </summary>
    public enum MODE
    {
        NONE = 0,
        START,  /// 初期化
        CHECK_STATUS_INIT,
        CHECK_STATUS_LOOP,
        MOVIE_FADE_IN,  //ムービーの前にフェードイン処理を行う
        MOVIE_PLAY_INIT,
        MOVIE_PLAY_PREPARE_WAIT,    //ムービー再生準備待機
        MOVIE_PLAY_LOOP,    //ムービー再生中
        MOVIE_FADE_OUT, //ムービーの後にフェードアウト処理を行う
        EMOTE_ON_OFF_CONFIRM_INIT,//エモートON/OFF
        EMOTE_ON_OFF_CONFIRM_LOOP,
        TERMS_OF_SERVICE_CONFIRM_INIT,//利用規約確認
        TERMS_OF_SERVICE_CONFIRM_LOOP,
        TERMS_OF_SERVICE_WEBVIEW_INIT,
        TERMS_OF_SERVICE_WEBVIEW_LOOP,
        ADVENTURE_INIT,     //冒険パートを始める前の初期化
        ADVENTURE_WAIT,     //冒険パートをロードが終わるまで待つ処理
        ADVENTURE_LOOP,
        ADVENTURE_FINISH,   //冒険パートを終わるとき
        INPUT_USER_NAME_INIT,                   //プレイヤー入力画面の初期化
        INPUT_USER_NAME_LOOP,
        LOAD_USERDATA_TO_SAKASHO_INIT,          //Sakashoからユーザーデータを取得する
        LOAD_USERDATA_TO_SAKASHO_LOOP,
        SAVE_USERDATA_TO_SAKASHO_INIT,          //Sakashoにユーザーデータを送信する
        SAVE_USERDATA_TO_SAKASHO_LOOP,
        SET_NAME_API_INIT,
        SET_NAME_API_LOOP,
        CHECK_TUTORIAL_INIT,    //チュートリアルをするかチェック
        CHECK_TUTORIAL_LOOP,
        FINISH_SET_TUTORIAL_API_INIT,    //チュートリアルは実施しないため99をセットする
        FINISH_SET_TUTORIAL_API_LOOP,
        CLOSE_INIT,       //次の画面を開く
        CLOSE_LOOP,     //次の画面が開かれるのを待つ
        FINISH,     //終了
        FINISH_LOOP,    //終了判定
        ERROR_DIALOG_LOOP,
        ERROR_FINISH,   //エラー時の終了

        FINISH_TUTORIAL,

        TUTORIAL_PROGRESS_API_INIT,
        TUTORIAL_PROGRESS_API_LOOP,

        DEBUG_CHARA_LIST_API_INIT,
        DEBUG_CHARA_LIST_API_LOOP,
    }

    /// <summary>
    /// Within this class it is written only by ModeChange, which keeps the mode name reported to
    /// SQManager in step with it.
    /// </summary>
    [SerializeField] public MODE m_Mode;


    /// <summary>
    /// All three dialogs are hidden in START and are activated only when their INIT state runs.
    /// </summary>
    [SerializeField] private InputUserNameDialogCtrl m_InputUserNameDialogCtrl = null;
    [SerializeField] private TermsOfServiceDialogCtrl m_TermsOfServiceDialogCtrl = null;
    [SerializeField] private EmoteOnOffDialogCtrl m_EmoteOnOffDialogCtrl = null;

    /// <summary>
    /// Hidden while the movie or an adventure scene is visible, and shown again once the
    /// change-view cover has been requested, so something always sits behind the transitions.
    /// </summary>
    [SerializeField] private GameObject m_BgLayer = null;

    /// <summary>
    /// Logging is switched on in Awake, before Start runs the first state.
    /// </summary>
    private BaseDebug m_BaseDebug = new BaseDebug();

    /// <summary>
    /// Created from a Resources prefab in MOVIE_PLAY_INIT and destroyed in MOVIE_FADE_OUT or
    /// OnDestroy; it is null whenever no movie is running.
    /// </summary>
    private MoviePlayerCtrl m_MoviePlayer = null;

    /// <summary>
    /// Reset to true in CHECK_TUTORIAL_INIT. When it is false, CLOSE_LOOP goes to FINISH_TUTORIAL
    /// (quest page) instead of FINISH (login bonus).
    /// </summary>
    private bool m_IsTutorialSkip = true;
    /// <summary>
    /// Set when the battle tutorial is unfinished but progress is 10. FINISH then stores 0 as the
    /// last login month, and FINISH_SET_TUTORIAL_API_LOOP leaves the API loading indicator open.
    /// </summary>
    private bool m_IsTutorialFinishFromBattle = false;

    /// <summary>
    /// Index into OutGameConst.firstUserScenarioIds for the next adventure scene. ADVENTURE_FINISH
    /// increments it, and the new value (1 to 4) picks the next stage, so indices 0 to 3 must
    /// exist.
    /// </summary>
    private int m_AdventureShowCount = 0;
    /// <summary>
    /// Progress value sent for entry 8001. TUTORIAL_PROGRESS_API_LOOP routes on it, and CLOSE_INIT
    /// derives the tips id from it.
    /// </summary>
    private int m_ProcessStatus = 0;

    /// <summary>
    /// Filled from the "cdrf_token" field of the LoadPlayerData response and passed back to
    /// SavePlayerData.
    /// </summary>
    private string m_SakashoSaveUserDataToken = string.Empty;

    /// <summary>
    /// If the object is destroyed mid-movie, the player created in MOVIE_PLAY_INIT is removed here.
    /// Voice sounds are unloaded in every case.
    /// </summary>
    private void OnDestroy()
    {
        if (this.m_MoviePlayer != null)
        {
            GameObject.Destroy (this.m_MoviePlayer.gameObject);
            this.m_MoviePlayer = null;
        }

        SA.m_SoundManagerCtrl.UnloadByCategory(Adx2Const.CATEGORY.VOICE);
    }

    private void Awake()
    {
        this.m_BaseDebug.on = true;
    }

    private void Start()
    {
        this.ModeChange (MODE.START);
    }

    /// <summary>
    /// All transitions go through here, including those made from dialog and API callbacks. Those
    /// callbacks can change the mode outside Update; the new state runs on the next Update.
    /// </summary>
    private void ModeChange(MODE mode)
    {
        this.m_Mode = mode;

        if (SA.m_SQManager != null)
        {
            SA.m_SQManager.SetCurrentSQMode(mode.ToString());
        }
    }

    private void Update()
    {
        switch (this.m_Mode)
        {
        // Resets the scenario counter and hides every dialog before the resume point is chosen.
        case MODE.START:
            this.m_AdventureShowCount = 0;
            m_InputUserNameDialogCtrl.gameObject.SetActive(false);
            m_TermsOfServiceDialogCtrl.gameObject.SetActive(false);
            this.m_EmoteOnOffDialogCtrl.gameObject.SetActive(false);

            this.m_BaseDebug.Log ("開始");
            this.ModeChange (MODE.CHECK_STATUS_INIT);
            break;
        case MODE.CHECK_STATUS_INIT:
            {
                // Maps saved progress to a resume point. For example, a saved 3 sets the counter
                // to 2 and reopens name input with its open sound. A saved 4 replays scenario
                // index 2. Any value not in 0 to 5 goes to the tutorial check.
                this.m_ProcessStatus = SVO.user_data.tutorial_progress[8001];
                if (this.m_ProcessStatus == 0)
                {
                    this.m_AdventureShowCount = 0;
                    this.ModeChange(MODE.ADVENTURE_INIT);
                }
                else if (this.m_ProcessStatus == 1)
                {
                    this.m_AdventureShowCount = 1;
                    this.ModeChange(MODE.MOVIE_FADE_IN);
                }
                else if (this.m_ProcessStatus == 2)
                {
                    this.m_AdventureShowCount = 1;
                    this.m_EmoteOnOffDialogCtrl.SetPlaySe(true);
                    this.ModeChange(MODE.EMOTE_ON_OFF_CONFIRM_INIT);
                }
                else if (this.m_ProcessStatus == 3)
                {
                    this.m_AdventureShowCount = 2;
                    this.m_InputUserNameDialogCtrl.SetPlayOpenSe(true);
                    this.ModeChange(MODE.INPUT_USER_NAME_INIT);
                }
                else if (this.m_ProcessStatus == 4)
                {
                    this.m_AdventureShowCount = 2;
                    this.ModeChange(MODE.ADVENTURE_INIT);
                }
                else if (this.m_ProcessStatus == 5)
                {
                    this.m_AdventureShowCount = 3;
                    this.ModeChange(MODE.ADVENTURE_INIT);
                }
                else
                {
                    this.ModeChange(MODE.CHECK_TUTORIAL_INIT);
                }

                // BGM starts for every resume point except the tutorial check, which leads
                // straight to closing.
                if (this.m_Mode != MODE.CHECK_TUTORIAL_INIT)
                {
                    SA.m_SoundManagerCtrl.PlayBGM (BGM_NAME, 1, false);
                }
            }

            break;
        case MODE.CHECK_STATUS_LOOP:
            break;

        case MODE.MOVIE_FADE_IN:
            // With the opening movie disabled, control jumps straight to the emote dialog. This
            // path does not make the TUTORIAL_PROGRESS_API round trip that MOVIE_FADE_OUT makes.
            if(!SVO.common_defines.is_show_opening_movie)
            {
                //ムービーは見ないゲームスタート
                SA.m_SoundManagerCtrl.PlayBGM(BGM_NAME, 1, false);
                m_EmoteOnOffDialogCtrl.SetPlaySe(true);
                this.ModeChange(MODE.EMOTE_ON_OFF_CONFIRM_INIT);
                break;
            }
            this.ModeChange (MODE.MOVIE_PLAY_INIT);
            break;

        case MODE.MOVIE_PLAY_INIT:
        {

            // Hides the background and closes the cover, destroys any leftover player so only one
            // exists, and stops BGM so the movie plays alone.
            this.m_BgLayer.gameObject.SetActive (false);

            SA.m_ChangeViewLoadingCtrl.CloseRq ();

            if (this.m_MoviePlayer != null) {
                GameObject.Destroy (this.m_MoviePlayer.gameObject);
                this.m_MoviePlayer = null;
            }

            SA.m_SoundManagerCtrl.StopAllBGM ();

            var prefab = UnityEngine.Resources.Load ("MoviePlayerPrefab") as UnityEngine.GameObject;
            var gameObject = (UnityEngine.GameObject)GameObject.Instantiate (prefab);
            this.m_MoviePlayer = gameObject.GetComponent<MoviePlayerCtrl> ();

            var movieFileName = SVO.common_defines.opening_movie_file_name;
            // Falls back to a fixed file name when common_defines gives an empty or null name.
            if(movieFileName.IsNullOrNullStringOrEmpty())
            {
                //ムービー無いなら有るもので再生
                movieFileName = "tenhyaku_OP_1280x720.usm";
            }
            // A missing file is handled like a finished movie: the cover is opened and
            // MOVIE_FADE_OUT continues once it is open.
            if(!this.m_MoviePlayer.IsExistMovieFile(movieFileName))
            {
                //指定する動画ファイルが無いなら終了
                SA.m_ChangeViewLoadingCtrl.OpenRq(null);
                this.ModeChange(MODE.MOVIE_FADE_OUT);
                break;
            }

            this.m_MoviePlayer.Init (movieFileName, 800, 450, true);
            this.m_MoviePlayer.Play ();

            this.ModeChange (MODE.MOVIE_PLAY_PREPARE_WAIT);
            break;
        }

        case MODE.MOVIE_PLAY_PREPARE_WAIT:

            // The cover stays up until the player reports that playback has actually started.
            if (this.m_MoviePlayer.IsStarted ()) {
                SA.m_ChangeViewLoadingCtrl.CloseRq ();
                this.ModeChange (MODE.MOVIE_PLAY_LOOP);
            }
            break;

        case MODE.MOVIE_PLAY_LOOP:
            // Polled each frame until the player reports the end of the movie, then the cover is
            // requested for the fade out.
            if (!this.m_MoviePlayer.IsEnd()) {
                break;
            }

            SA.m_ChangeViewLoadingCtrl.OpenRq(null);
            this.ModeChange (MODE.MOVIE_FADE_OUT);
            break;

        case MODE.MOVIE_FADE_OUT:

            // The player is destroyed only after the cover is fully open. Status 2 is then saved,
            // and the progress API response routes on to the emote dialog.
            if(!SA.m_ChangeViewLoadingCtrl.IsOpen()) {
                break;
            }

            this.m_BgLayer.gameObject.SetActive(true);

            GameObject.Destroy (this.m_MoviePlayer.gameObject);
            this.m_MoviePlayer = null;

            SA.m_SoundManagerCtrl.PlayBGM(BGM_NAME, 1, false);
            this.m_TermsOfServiceDialogCtrl.SetPlaySe(true);

            this.m_ProcessStatus = 2;
            this.ModeChange(MODE.TUTORIAL_PROGRESS_API_INIT);

            break;



        // Registers the On and Off handlers. EMOTE_ON_OFF_CONFIRM_LOOP stays idle until one of
        // them changes the mode.
        case MODE.EMOTE_ON_OFF_CONFIRM_INIT:
        {
            SA.m_ChangeViewLoadingCtrl.CloseRq();

            this.m_EmoteOnOffDialogCtrl.gameObject.SetActive(true);
            this.m_EmoteOnOffDialogCtrl.Init(
                OnButtonClickOn_EmoteOnOff,
                OnButtonClickOff_EmoteOnOff);

            this.m_EmoteOnOffDialogCtrl.OpenRq();
            this.ModeChange(MODE.EMOTE_ON_OFF_CONFIRM_LOOP);
            break;
        }
        case MODE.EMOTE_ON_OFF_CONFIRM_LOOP:
            break;

        // No terms dialog is shown here. The cover is opened and the counter is set to 1, so
        // ADVENTURE_INIT plays scenario index 1; its finish raises the counter to 2, which leads
        // to name input.
        case MODE.TERMS_OF_SERVICE_CONFIRM_INIT:
            {
                SA.m_ChangeViewLoadingCtrl.OpenRq(null);
                this.m_AdventureShowCount = 1;
                this.ModeChange(MODE.ADVENTURE_INIT);
                break;
            }
        case MODE.TERMS_OF_SERVICE_CONFIRM_LOOP:
            break;

        // Opens the web view on the terms URL, then idles in TERMS_OF_SERVICE_WEBVIEW_LOOP;
        // nothing in this class moves out of that state.
        case MODE.TERMS_OF_SERVICE_WEBVIEW_INIT:
            {
                JalbeBex.AllaLin.LF("不使用sakasho api");
                SA.m_WebViewCtrl.SetUrl(JalbeBex.DorneRix.URL_TERMS_OF_SERVICE);
                SA.m_WebViewCtrl.OpenRq();

                this.ModeChange(MODE.TERMS_OF_SERVICE_WEBVIEW_LOOP);
                break;
            }
        case MODE.TERMS_OF_SERVICE_WEBVIEW_LOOP:
            break;



        // Waits until the cover is open, then resets the adventure globals. The scenario id is
        // chosen by m_AdventureShowCount before the ADVENTURE scene is loaded additively and told
        // to Run.
        case MODE.ADVENTURE_INIT:
        {
            var adventureLoadingCtrl = SA.m_ChangeViewLoadingCtrl;
            if (!adventureLoadingCtrl.IsOpen()) {
                break;
            }

            SVO._AdventureScriptParsed = null;
            SVO._AdventureIsReady = true;
            SVO._AdventureCharaID = string.Empty;
            SVO._AdventureScenarioID = OutGameConst.firstUserScenarioIds[this.m_AdventureShowCount];
            SVO._AdventureCallCsRead = false;

            SA.m_SQManager.LoadAsyncAdditive(SQManager.SQ.ADVENTURE, () => {
                SQ_AdventureCtrl.Instance.Run(false, true, false);
            });

            this.ModeChange(MODE.ADVENTURE_WAIT);
            break;
        }
        case MODE.ADVENTURE_WAIT:
        {
            // Instance stays null until the additive load completes, so both the instance and its
            // load flag are checked before the cover is lifted.
            if(SQ_AdventureCtrl.Instance == null) {
                break;
            }

            if(!SQ_AdventureCtrl.Instance.IsLoadFinish()) {
                break;
            }

            SA.m_ChangeViewLoadingCtrl.CloseRq();

            this.m_BgLayer.gameObject.SetActive(false);

            SQ_AdventureCtrl.Instance.StartAdv(false);

            this.ModeChange(MODE.ADVENTURE_LOOP);
            break;
        }
        case MODE.ADVENTURE_LOOP:
            // On finish, the cover and background go up first so the scene can be unloaded out of
            // sight in ADVENTURE_FINISH.
            if(SQ_AdventureCtrl.Instance.IsFinish()) {
                SA.m_ChangeViewLoadingCtrl.OpenRq(null);
                this.m_BgLayer.gameObject.SetActive(true);

                this.ModeChange(MODE.ADVENTURE_FINISH);
            }
            break;
        case MODE.ADVENTURE_FINISH:
            if (!SA.m_ChangeViewLoadingCtrl.IsOpen())
            {
                break;
            }
            SA.m_SQManager.Unload(SQManager.SQ.ADVENTURE);

            // Worked mapping after the increment: 0 becomes 1 and saves status 1 (movie); 1
            // becomes 2 and saves status 3 (name input, with the cover closed); 2 becomes 3 and
            // saves status 5 (next scenario); 3 becomes 4 and saves status 6 (tutorial check).
            ++this.m_AdventureShowCount;
            if (this.m_AdventureShowCount == 1)
            {
                this.m_ProcessStatus = 1;
                this.ModeChange(MODE.TUTORIAL_PROGRESS_API_INIT);
            }
            else if (this.m_AdventureShowCount == 2)
            {
                SA.m_ChangeViewLoadingCtrl.CloseRq();

                //ユーザ名入力へ
                SA.m_SoundManagerCtrl.PlayBGM(BGM_NAME, 1, false);
                this.m_InputUserNameDialogCtrl.SetPlayOpenSe(true);
                this.m_ProcessStatus = 3;
                this.ModeChange(MODE.TUTORIAL_PROGRESS_API_INIT);
            }
            else if (this.m_AdventureShowCount == 3)
            {
                this.m_ProcessStatus = 5;
                this.ModeChange(MODE.TUTORIAL_PROGRESS_API_INIT);
            }
            else if (this.m_AdventureShowCount == 4)
            {
                SA.m_SoundManagerCtrl.PlayBGM (BGM_NAME, 1, false);
                this.m_ProcessStatus = 6;
                this.ModeChange(MODE.TUTORIAL_PROGRESS_API_INIT);
            }

            break;



        // Init is called each time this state runs. The OK callback checks for a non-empty name:
        // with a name it moves on to the player data calls; without one it shows an error and
        // comes back here with the open sound muted.
        case MODE.INPUT_USER_NAME_INIT:

            this.m_InputUserNameDialogCtrl.gameObject.SetActive (true);
            this.m_InputUserNameDialogCtrl.Init(()=>
            {
                SA.m_SoundManagerCtrl.PlayCommonSE(SoundConst.CUE_NAME_COMMON.OK);

                if (this.m_InputUserNameDialogCtrl.IsInputtedName ())
                {
                    this.m_InputUserNameDialogCtrl.CloseRq();

                    this.ModeChange(MODE.LOAD_USERDATA_TO_SAKASHO_INIT);
                }
                else
                {
                    this.m_InputUserNameDialogCtrl.CloseRq();
                    this.m_InputUserNameDialogCtrl.SetPlayOpenSe (false);
                    this.ShowInputUserNameErrorMessage (MODE.INPUT_USER_NAME_INIT);
                }
            });

            this.m_InputUserNameDialogCtrl.OpenRq();

            SA.m_ChangeViewLoadingCtrl.CloseRq();

            this.ModeChange (MODE.INPUT_USER_NAME_LOOP);

            break;

        case MODE.INPUT_USER_NAME_LOOP:
            break;



        // When UseSakasyo is false, both player data calls are skipped and the flow goes straight
        // to the name API. Otherwise the state parks in an empty LOOP state, and the load
        // callbacks choose the next mode. On failure HandleError offers a retry of this state.
        case MODE.LOAD_USERDATA_TO_SAKASHO_INIT:
            {
                if (!JalbeBex.TorvoLia.Me().UseSakasyo())
                {
                    JalbeBex.AllaLin.LF("跳过 Sakasho LOAD_USERDATA_TO_SAKASHO_INIT");
                    // 下へ飛ばす
                    this.ModeChange(MODE.SET_NAME_API_INIT);
                    break;
                }

                SA.m_APILoadingCtrl.OpenRq();
                this.m_SakashoSaveUserDataToken = string.Empty;
                SakashoAPIProxy.LoadPlayerData(
                    response =>
                    {
                        // The token from the load must reach the save call, which runs only after
                        // this assignment.
                        this.m_SakashoSaveUserDataToken = (string)response["cdrf_token"];
                        this.ModeChange(MODE.SAVE_USERDATA_TO_SAKASHO_INIT);
                    },
                    error =>
                    {
                        SA.m_APILoadingCtrl.CloseRq();
                        this.HandleError(error.ErrorCode, MODE.LOAD_USERDATA_TO_SAKASHO_INIT);
                    }
                    );

                this.ModeChange(MODE.SAVE_USERDATA_TO_SAKASHO_LOOP);
                break;
            }

        case MODE.LOAD_USERDATA_TO_SAKASHO_LOOP:
            break;



        // Saves the entered name with the default profile text. The API loading indicator opened
        // here stays open on success and is closed in SET_NAME_API_LOOP.
        case MODE.SAVE_USERDATA_TO_SAKASHO_INIT:
            {
                SA.m_APILoadingCtrl.OpenRq();

                var arguments = new Dictionary<string, string>();
                arguments.Add("player_name", m_InputUserNameDialogCtrl.GetInputtedUserName());
                arguments.Add("player_profile", text_mast_Proxy.Get_string("DEFAULT_PROFILE_TEXT"));
                SakashoAPIProxy.SavePlayerData(
                    m_SakashoSaveUserDataToken, arguments,
                    response =>
                    {
                        this.ModeChange(MODE.SET_NAME_API_INIT);
                    },
                    error =>
                    {
                        SA.m_APILoadingCtrl.CloseRq();
                        // NG-word and validation failures send the player back to name input. Any
                        // other error code offers a retry of the save.
                        if (error.ErrorCode.CompareTo("PLAYER_INCLUDED_NG_WORDS") == 0 || error.ErrorCode.CompareTo("PLAYER_VALIDATION_FAILED") == 0)
                        {
                            this.ShowNgWordErrorMessage(MODE.INPUT_USER_NAME_INIT);
                        }
                        else
                        {
                            this.HandleError(error.ErrorCode, MODE.SAVE_USERDATA_TO_SAKASHO_INIT);
                        }
                    }
                    );

                this.ModeChange(MODE.SAVE_USERDATA_TO_SAKASHO_LOOP);
                break;
            }

        case MODE.SAVE_USERDATA_TO_SAKASHO_LOOP:
            break;



        case MODE.SET_NAME_API_INIT:
            // SetName is asynchronous. SET_NAME_API_LOOP polls its finish flag, and a status code
            // of 1 is treated as failure.
            MemberProxy.SetName(m_InputUserNameDialogCtrl.GetInputtedUserName());
            this.ModeChange(MODE.SET_NAME_API_LOOP);

            break;

        case MODE.SET_NAME_API_LOOP:
            if(!MemberProxy.m_SetName.m_callback_task_finish) {
                break;
            }
            SA.m_APILoadingCtrl.CloseRq();

            if(MemberProxy.m_SetName.GetStatusCode() == 1)
            {
                // On failure, a retry from the error dialog goes back to name input rather than
                // repeating the call.
                this.HandleError(MemberProxy.m_SetName.GetErrorCode(), MODE.INPUT_USER_NAME_INIT);
            }
            else
            {
                // Success resets the local character ids and saves status 4, whose routing replays
                // ADVENTURE_INIT with the counter at 2 (scenario index 2).
                this.SetDefaultCharaIds();
                SA.m_ChangeViewLoadingCtrl.OpenRq(null);

                this.m_ProcessStatus = 4;
                this.ModeChange(MODE.TUTORIAL_PROGRESS_API_INIT);
            }
            break;



        case MODE.CHECK_TUTORIAL_INIT:
            // Three outcomes. Battle tutorial finished: close with the skip flag set, ending in
            // FINISH. Unfinished with progress 10: write 99 first. Otherwise: the skip flag is
            // cleared, ending in FINISH_TUTORIAL. Flags set after ModeChange still apply, because
            // the new state only runs on the next Update.
            this.m_IsTutorialSkip = true;
            this.m_IsTutorialFinishFromBattle = false;

            if(!SVO.user_data.IsFinishedTutorial(TutorialManager.CATEGORY.BATTLE))
            {
                
                if(SVO.user_data.tutorial_progress[8001] == 10)
                {
                    this.ModeChange(MODE.FINISH_SET_TUTORIAL_API_INIT);
                    this.m_IsTutorialFinishFromBattle = true;
                }
                else
                {
                    this.ModeChange(MODE.CLOSE_INIT);
                    this.m_IsTutorialSkip = false;
                }
            }
            else
            {
                this.ModeChange(MODE.CLOSE_INIT);
            }

            break;

        case MODE.CHECK_TUTORIAL_LOOP:
            break;



        case MODE.FINISH_SET_TUTORIAL_API_INIT:
            SA.m_APILoadingCtrl.OpenRq();

            // Writes 99 to progress entry 8001 and polls the same m_TutorialProgress request
            // object used by TUTORIAL_PROGRESS_API_LOOP.
            MemberProxy.TutorialProgress(8001, 99);

            this.ModeChange(MODE.FINISH_SET_TUTORIAL_API_LOOP);
            break;

        case MODE.FINISH_SET_TUTORIAL_API_LOOP:
            if(!MemberProxy.m_TutorialProgress.m_callback_task_finish) {
                break;
            }

            if(MemberProxy.m_TutorialProgress.GetStatusCode() == 1)
            {
                SA.m_APILoadingCtrl.CloseRq();
                this.HandleError(MemberProxy.m_TutorialProgress.GetErrorCode(), MODE.FINISH_SET_TUTORIAL_API_INIT);
            }
            else
            {
                // After a successful write these four SVO flags are cleared before closing.
                SVO.m_CallAccessoryProxyList = false;
                SVO.m_CallCharaProxyList     = false;
                SVO.m_CallItemBoxProxyList   = false;
                SVO.m_CallPartyProxyList     = false;

                // The API loading indicator is closed only when the flag is false; on the battle
                // path it is still open when CLOSE_INIT runs.
                if (!this.m_IsTutorialFinishFromBattle)
                {   //ここはちゃんと、Close出来るようにしておきます
                    SA.m_APILoadingCtrl.CloseRq();
                    this.ModeChange(MODE.CLOSE_INIT);
                }
                else
                {
                    this.ModeChange(MODE.CLOSE_INIT);
                }
            }
            break;



        case MODE.CLOSE_INIT:
            this.m_BaseDebug.Log("データロードクローズ");

            // With the battle tutorial finished, the plain cover is opened. Otherwise the cover is
            // closed and the tips screen opens, with the tip chosen by status: 7, 8 and 9 give
            // tips 2, 3 and 4, and anything else gives tip 1 (for example status 6 after the last
            // scenario).
            if (SVO.user_data.IsFinishedTutorial(TutorialManager.CATEGORY.BATTLE))
            {   //チュートリアル完全終了なら、tipsを表示させない。
                SA.m_ChangeViewLoadingCtrl.OpenRq(null);
            }
            else
            {   //チュートリアル未完全終了ならtipsを表示させる
                SA.m_ChangeViewLoadingCtrl.CloseRq();
                uint tipsId = 1;
                if (this.m_ProcessStatus == 7) {
                    tipsId = 2;
                } else if (this.m_ProcessStatus == 8) {
                    tipsId = 3;
                } else if (this.m_ProcessStatus == 9) {
                    tipsId = 4;
                }
                SA.m_TipLoadingCtrl.SetTipsIdForTutorial(tipsId);
                SA.m_TipLoadingCtrl.OpenRqExceptSetTips();
            }

            this.ModeChange(MODE.CLOSE_LOOP);
            break;

        case MODE.CLOSE_LOOP:
            // Waits for whichever screen CLOSE_INIT opened, by repeating the same tutorial check.
            if (SVO.user_data.IsFinishedTutorial(TutorialManager.CATEGORY.BATTLE))
            {   //チュートリアル完全終了なら、画面切り替えが開かれるのを待つ
                if (!SA.m_ChangeViewLoadingCtrl.IsOpen())
                {
                    break;
                }
            }
            else
            {
                // チュートリアル未完全終了なら、tipsが開かれるのを待つ
                if (!SA.m_TipLoadingCtrl.IsOpen())
                {
                    break;
                }
            }
            if (!m_IsTutorialSkip)
            {   // チュートリアルの雑魚戦中断を無視して終了
                this.ModeChange(MODE.FINISH_TUTORIAL);
            }
            else
            {
                this.ModeChange(MODE.FINISH);
            }
            break;



        case MODE.FINISH:

            // Converts the Unix last login time, then adds the current local UTC offset to get a
            // local month. For example, 23:30 UTC on the last day of a month with a +9 hour offset
            // gives the following month.
            TimeSpan span = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);      //現在設定されているタイムゾーンとUTCの時差を取得
            DateTime dt   = TimeUtil.UnixTimeToDateTime(SVO.user_data.last_login_time) + span;

            int month_last = dt.Month;

            // On the battle path 0 is stored instead of the month, then the login bonus scene
            // loads and NONE stops further work here.
            if (m_IsTutorialFinishFromBattle)
            {
                PlayerPrefs.SetInt(OutGameConst.key_LastLoginMonth, 0);
            }
            else
            {
                PlayerPrefs.SetInt(OutGameConst.key_LastLoginMonth, month_last);
            }

            SA.m_SQManager.LoadAsync(SQManager.SQ.LOGIN_BONUS, null);

            this.ModeChange(MODE.NONE);

            break;



        case MODE.FINISH_TUTORIAL:

            // Reached when the tutorial is not skipped; loads the quest page and goes idle.
            SA.m_SQManager.LoadAsync(SQManager.SQ.QUEST_PAGE, null);

            this.ModeChange(MODE.NONE);

            break;



        case MODE.TUTORIAL_PROGRESS_API_INIT:
            // Sends m_ProcessStatus for entry 8001. The LOOP polls the finish flag, closes the
            // indicator before checking the result, and retries this send through HandleError on
            // status code 1.
            SA.m_APILoadingCtrl.OpenRq();

            MemberProxy.TutorialProgress(8001, this.m_ProcessStatus);

            this.ModeChange(MODE.TUTORIAL_PROGRESS_API_LOOP);
            break;

        case MODE.TUTORIAL_PROGRESS_API_LOOP:
            if(!MemberProxy.m_TutorialProgress.m_callback_task_finish) {
                break;
            }
            SA.m_APILoadingCtrl.CloseRq();

            if(MemberProxy.m_TutorialProgress.GetStatusCode() == 1)
            {
                this.HandleError(MemberProxy.m_TutorialProgress.GetErrorCode(), MODE.TUTORIAL_PROGRESS_API_INIT);
            }
            else
            {
                // Routing on success: 1 goes to the movie, 2 to emote, 3 to name input, 4 and 5 to
                // the next adventure, and 6 to the tutorial check.
                if (this.m_ProcessStatus == 1)
                {
                    this.ModeChange(MODE.MOVIE_FADE_IN);
                }
                else if (this.m_ProcessStatus == 2)
                {
                    this.ModeChange(MODE.EMOTE_ON_OFF_CONFIRM_INIT);
                }
                else if (this.m_ProcessStatus == 3)
                {
                    this.ModeChange(MODE.INPUT_USER_NAME_INIT);
                }
                else if (this.m_ProcessStatus == 4)
                {
                    this.ModeChange(MODE.ADVENTURE_INIT);
                }
                else if (this.m_ProcessStatus == 5)
                {
                    this.ModeChange(MODE.ADVENTURE_INIT);
                }
                else if (this.m_ProcessStatus == 6)
                {
                    this.ModeChange(MODE.CHECK_TUTORIAL_INIT);
                }
            }

            break;



        case MODE.ERROR_FINISH:
            // Chosen from the error dialog by any result other than CANCEL; returns to the title
            // scene and idles.
            SA.m_SQManager.ReturnTitle();
            this.ModeChange(MODE.NONE);

            break;



        // Fetches the character list, then restarts the resume check on success or offers a retry
        // on failure.
        case MODE.DEBUG_CHARA_LIST_API_INIT:
            this.m_BaseDebug.Log ("DEBUG_CHARA LIST API");

            CharaProxy.List();
            this.ModeChange(MODE.DEBUG_CHARA_LIST_API_LOOP);
            break;

        case MODE.DEBUG_CHARA_LIST_API_LOOP:
            if(!CharaProxy.m_List.m_callback_task_finish) {
                break;
            }

            if(CharaProxy.m_List.GetStatusCode() == 1)
            {
                this.HandleError(CharaProxy.m_List.GetErrorCode(), MODE.DEBUG_CHARA_LIST_API_INIT);
            }
            else
            {
                this.ModeChange(MODE.CHECK_STATUS_INIT);
            }
            break;
        }
    }

    /// <summary>
    /// Parks in ERROR_DIALOG_LOOP, which has no case, so Update idles until the dialog answers.
    /// CANCEL switches to recoverMode to retry; any other result ends at ERROR_FINISH.
    /// </summary>
    private void HandleError(string errorMessage, MODE recoverMode)
    {
        var message = errorMessage;
        this.ModeChange(MODE.ERROR_DIALOG_LOOP);
        SA.m_APIErrorDialogCtrl.OpenErrorDialog(message, (errorType) =>
        {
            if (errorType == APIErrorDialogCtrl.ERROR_TYPE.CANCEL)
            {
                this.ModeChange(recoverMode);
            }
            else
            {
                this.ModeChange(MODE.ERROR_FINISH);
            }
        });
    }

    /// <summary>
    /// Single-button dialog for an empty name. Closing it plays the NG sound and switches to
    /// recoverMode.
    /// </summary>
    private void ShowInputUserNameErrorMessage(MODE recoverMode)
    {
        SA.m_CommonDialogCtrl.OpenRq(
            (int)CommonDialogCtrl.OPEN_TYPE.BUTTON1,
            text_mast_Proxy.Get_string("INPUT_USER_NAME_DIALOG_TITLE"),
            text_mast_Proxy.Get_string("INPUT_USER_NAME_MESSAGE"),
            false,
            string.Empty,
            null,
            true,
            text_mast_Proxy.Get_string("TEXT_CLOSE"),
            () =>
            {
                SA.m_CommonDialogCtrl.CloseRq();
				SA.m_SoundManagerCtrl.PlayCommonSE(SoundConst.CUE_NAME_COMMON.NG);
                this.ModeChange(recoverMode);
            }
            );
    }

    /// <summary>
    /// Same dialog layout as the empty-name case, but with the NG-word message; closing it returns
    /// to recoverMode.
    /// </summary>
    private void ShowNgWordErrorMessage(MODE recoverMode)
    {
        SA.m_CommonDialogCtrl.OpenRq(
            (int)CommonDialogCtrl.OPEN_TYPE.BUTTON1,
            text_mast_Proxy.Get_string("INPUT_USER_NAME_DIALOG_TITLE"),
            text_mast_Proxy.Get_string("INPUT_USER_NAME_NG_WORD_ERROR_MESSAGE"),
            false,
            string.Empty,
            null,
            true,
            text_mast_Proxy.Get_string("TEXT_CLOSE"),
            () =>
            {
                SA.m_CommonDialogCtrl.CloseRq();
                this.ModeChange(recoverMode);
				SA.m_SoundManagerCtrl.PlayCommonSE(SoundConst.CUE_NAME_COMMON.NG);
            }
            );
    }

    /// <summary>
    /// Deletes both id keys, copies OutGameConst.defaultCharaIdList into a new list for
    /// CharaProxy.SaveNewCharaIds, and calls PlayerPrefs.Save last so the deletions are flushed.
    /// </summary>
    private void SetDefaultCharaIds()
    {
        PlayerPrefs.DeleteKey("NewCharaIds");
        PlayerPrefs.DeleteKey("OwnCharaIds");

        var ids = new List<string>();
        for (var i = 0; i < OutGameConst.defaultCharaIdList.Length; i++)
        {
            ids.Add(OutGameConst.defaultCharaIdList[i]);
        }
        CharaProxy.SaveNewCharaIds(ids);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Both buttons close the dialog, play the decide sound and invoke their action directly, so
    /// callers must pass non-null actions.
    /// </summary>
    private void ShowTutorialMessage(Action callbackSkip, Action callbackOK)
    {
        SA.m_CommonDialogCtrl.OpenRq(
            (int)CommonDialogCtrl.OPEN_TYPE.BUTTON1,
            text_mast_Proxy.Get_string("TUTORIAL_CONFIRM_TITLE"),
            text_mast_Proxy.Get_string("TUTORIAL_CONFIRM_MESSAGE"),
            true,
            text_mast_Proxy.Get_string("TUTORIAL_SKIP_BUTTON"),
            () =>
            {
                SA.m_CommonDialogCtrl.CloseRq();
				SA.m_SoundManagerCtrl.PlayCommonSE(SoundConst.CUE_NAME_COMMON.DECIDE);
                callbackSkip.Invoke();
            },
            false,
            string.Empty,
            null,
            true,
            text_mast_Proxy.Get_string("TEXT_OK"),
            () =>
            {
                SA.m_CommonDialogCtrl.CloseRq();
				SA.m_SoundManagerCtrl.PlayCommonSE(SoundConst.CUE_NAME_COMMON.DECIDE);
                callbackOK.Invoke();
            },
            false
            );
    }

    /// <summary>
    /// Inserts downLoadSize into the message format string, and sets the font size after OpenRq so
    /// it applies to the opened dialog.
    /// </summary>
    private void ShowConfirmDownLoadSizeMessage(string downLoadSize, Action callback)
    {
        SA.m_CommonDialogCtrl.OpenRq(
            (int)CommonDialogCtrl.OPEN_TYPE.BUTTON2,
            internal_text_mast_Proxy.Get_string("DATA_FIRST_DOWNLOAD_TITLE"),
            string.Format(internal_text_mast_Proxy.Get_string("DATA_FIRST_DOWNLOAD_MESSAGE"), downLoadSize),
            false,
            string.Empty,
            null,
            true,
            internal_text_mast_Proxy.Get_string("TEXT_CLOSE"),
            () =>
            {
                SA.m_CommonDialogCtrl.CloseRq();
				SA.m_SoundManagerCtrl.PlayCommonSE(SoundConst.CUE_NAME_COMMON.NG);

                callback.Invoke();
            }
            );

        SA.m_CommonDialogCtrl.SetMessageFontSize(35);
    }

    /// <summary>
    /// The On button stores 0 in SETTING_EMOTE_ANIMATION_SWITCH and sets m_EmoteStepUpdate to true.
    /// Like Off, it mutes the terms sound and continues to TERMS_OF_SERVICE_CONFIRM_INIT.
    /// </summary>
    private void OnButtonClickOn_EmoteOnOff()
    {
        this.m_EmoteOnOffDialogCtrl.CloseRq();
        SA.m_SoundManagerCtrl.PlayCommonSE(SoundConst.CUE_NAME_COMMON.OK);

        PlayerPrefs.SetInt("SETTING_EMOTE_ANIMATION_SWITCH", 0);
        PlayerPrefs.Save();

        // サーバーへの情報の送信は行わない
        SVO.m_EmoteStepUpdate = true;
        this.m_TermsOfServiceDialogCtrl.SetPlaySe(false);

        this.ModeChange(MODE.TERMS_OF_SERVICE_CONFIRM_INIT);
    }
    /// <summary>
    /// The Off button stores 1 and sets m_EmoteStepUpdate to false; the rest matches the On
    /// handler.
    /// </summary>
    private void OnButtonClickOff_EmoteOnOff()
    {
        this.m_EmoteOnOffDialogCtrl.CloseRq();
        SA.m_SoundManagerCtrl.PlayCommonSE(SoundConst.CUE_NAME_COMMON.OK);

        PlayerPrefs.SetInt("SETTING_EMOTE_ANIMATION_SWITCH", 1);
        PlayerPrefs.Save();

        // サーバーへの情報の送信は行わない
        SVO.m_EmoteStepUpdate = false;
        this.m_TermsOfServiceDialogCtrl.SetPlaySe(false);

        this.ModeChange(MODE.TERMS_OF_SERVICE_CONFIRM_INIT);
    }
}
