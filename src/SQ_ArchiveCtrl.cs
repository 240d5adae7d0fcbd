/*
 * Runs the archive screen as a per-frame state machine: Update switches on m_Mode, and most INIT
 * states start an action and move to a LOOP state that polls until the action has finished.
 * Startup fetches the cleared scenario quest lists through QuestProxy, loads the ArchiveUI prefab,
 * binds the list controllers, lifts the loading cover and opens the main list. Clicks from the
 * list controllers, the header return button and the Android back key store a selection and
 * request a close state. When a close animation ends, a SetModeAfter… method picks the next list
 * from the stored VOs, giving a main → part/event → chapter → quest drill-down. A quest click
 * plays its ADV scenarios one after another, and the movie entry plays the opening movie. Input is
 * gated by m_ClickLock, which each accepted click sets and which is released only in CLICK_INIT.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 図鑑のシーケンス制御
/// </summary>
public class SQ_ArchiveCtrl : MonoBehaviour
{
    #region 定数
    /// <summary>BGMのファイル名</summary>
    private const string BGM_NAME = "bgm002001"; //クエスト選択
    /// <summary>メインリストの種類:ノーマルクエスト</summary>
    private const int MAIN_LIST_TYPE_NORMAL_QUEST = 0;
    /// <summary>メインリストの種類:イベントクエスト</summary>
    private const int MAIN_LIST_TYPE_EVENT_QUEST = 1;
    /// <summary>メインリストの種類:オープニングムービー</summary>
    private const int MAIN_LIST_TYPE_OP_MOVIE = 2;
    /// <summary>共通SE:選択</summary>
    private const int COMMON_SE_SELECT = 0;
    /// <summary>共通SE:戻る</summary>
    private const int COMMON_SE_BACK = 1;
    #endregion

    #region 定数Enum
    /// <summary>
    /// SQMode列挙型
    /// </summary>
    public enum MODE
    {
        /// <summary>
        /// Update has no case for NONE, so nothing runs until Start switches to START.
        /// </summary>
        NONE = 0,   //[* -> none]                   初期化前

        //初期化
        START,                                      //初回起動

        //図鑑用クエストAPI通信
        ARCHIVE_QUEST_API_INIT,                     //通信前
        /// <summary>
        /// Polled each frame until the quest list proxy reports its callback task finished.
        /// </summary>
        ARCHIVE_QUEST_API_LOOP,                     //通信待ち

        //UIロード
        UI_LOAD_INIT,                               //UIロード(図鑑用)
        /// <summary>
        /// Idle state; the prefab load callback, not Update, moves the sequence on to
        /// DATA_LOAD_INIT.
        /// </summary>
        UI_LOAD_LOOP,                               //UIロード待ち

        //データ表示
        DATA_LOAD_INIT,                             //データロード
        DATA_LOAD_LOOP,                             //データロード待ち

        //UI表示
        UI_OPEN_INIT,                               //雛形UI開く基礎処理
        UI_OPEN_LOOP,                               //雛形UI開く基礎処理待ち

        //OPEN列オープン（ボタンイベント）
        OPEN_MAIN_LIST_INIT,                        //メインリストオープン
        OPEN_MAIN_LIST_LOOP,                        //メインリストオープン待ち
        CLOSE_MAIN_LIST_INIT,                       //メインリストクローズ
        CLOSE_MAIN_LIST_LOOP,                       //メインリストクローズ待ち

        OPEN_PART_LIST_INIT,                        //部リストオープン
        OPEN_PART_LIST_LOOP,                        //部リストオープン待ち
        CLOSE_PART_LIST_INIT,                       //部リストクローズ
        CLOSE_PART_LIST_LOOP,                       //部リストクローズ待ち

        OPEN_EVENT_LIST_INIT,                       //イベントリストオープン
        OPEN_EVENT_LIST_LOOP,                       //イベントリストオープン待ち
        CLOSE_EVENT_LIST_INIT,                      //イベントリストクローズ
        CLOSE_EVENT_LIST_LOOP,                      //イベントリストクローズ待ち

        OPEN_CHAPTER_LIST_INIT,                     //章リストオープン
        OPEN_CHAPTER_LIST_LOOP,                     //章リストオープン待ち
        CLOSE_CHAPTER_LIST_INIT,                    //章リストクローズ
        CLOSE_CHAPTER_LIST_LOOP,                    //章リストクローズ待ち

        OPEN_QUEST_LIST_INIT,                       //話リストオープン
        OPEN_QUEST_LIST_LOOP,                       //話リストオープン待ち
        CLOSE_QUEST_LIST_INIT,                      //話リストクローズ
        CLOSE_QUEST_LIST_LOOP,                      //話リストクローズ待ち

        //オープニングムービー再生
        MOVIE_FADE_IN_INIT,                         //雛形UIをMovieに見せるためのエフェクト(フェードインの開始)
        MOVIE_FADE_IN_LOOP,                         //雛形UIをMovieに見せるためのエフェクト(ローディングの停止待ち)
        MOVIE_PLAY_INIT,                            //オープニングムービー再生
        /// <summary>
        /// Waits for the movie player to report IsStarted before end-of-movie polling begins.
        /// </summary>
        MOVIE_PLAY_PREPARE_WAIT,                    //オープニングムービー再生(Prepareの完了待ち用)
        MOVIE_PLAY_LOOP,                            //オープニングムービー再生(再生完了待ち用)
        MOVIE_FADE_OUT_INIT,                        //雛形UIをMovieに見せるためのエフェクト(フェードアウトの開始)
        MOVIE_FADE_OUT_LOOP,                        //雛形UIをMovieに見せるためのエフェクト(ローディングの停止待ち)

        //ADVEnture再生
        ADVENTURE_PART_INIT,                        //アドベンチャー再生パート１
        /// <summary>
        /// Waits for the additive adventure scene to exist and report its load finished.
        /// </summary>
        ADVENTURE_PART_WAIT,                        //アドベンチャー再生パート１、非同期ExSceneの終了待ち
        ADVENTURE_PART_LOOP,                        //アドベンチャー再生パート２
        ADVENTURE_FINISH,                           //アドベンチャー再生終了

        //確認待ち
        CLICK_INIT,                                 //基礎オブジェクトのクリックイベントの待ち開始
        CLICK_LOOP,                                 //基礎オブジェクトのクリックイベントの待ち

        //あとしまつ
        CLOSE_INIT,                                 //雛形UI閉じる開始
        CLOSE_LOOP,                                 //雛形UI閉じる待ち
        /// <summary>
        /// Has no Update case, so the sequence stays parked here until the error dialog's callback
        /// restores m_RecoverMode.
        /// </summary>
        ERROR_FINISH,                               //エラー終了

        /// <summary>
        /// Has no Update case; it is the final state after the my page scene load has been
        /// requested.
        /// </summary>
        RETURN_MY_PAGE,                             //マイページに戻る
    }

    /// <summary>
    /// 戻るボタンの状態
    /// </summary>
    private enum ReturnButtonState
    {
        /// <summary>
        /// SetListAnimationInit ignores NONE, so close states that pass it keep the previous return
        /// target in place.
        /// </summary>
        NONE = 0x00,        //しまつ
        MY_PAGE,            //マイページに戻る
        MAIN_LIST,          //メインリストに戻る
        PART_LIST,          //部リストに戻る
        EVENT_LIST,         //イベントリストに戻る
        QUEST_CHAPTER_LIST, //章リストに戻る
    }
    #endregion

    #region SerializeField
    //SQ管理Enum
    [SerializeField]
    private SQ_ArchiveCtrl.MODE m_Mode = MODE.NONE;
    #endregion

    #region SerializeField AttachButton
    /// <summary>図鑑UIをアタッチ予定のTransform</summary>
    [SerializeField]
    private Transform m_ArchiveUIParent = null;

    /// <summary>ベースコンテナのTransform</summary>
    [SerializeField]
    private Transform m_BaseContainer = null;
    #endregion

    #region UIパーツ
    /// <summary>
    /// 図鑑UI
    /// </summary>
    private ArchiveUI m_ArchiveUI = null;

    /// <summary>
    /// 共通BGのコントローラクラス
    /// </summary>
    private CommonBGCtrl m_CommonBGCtrl = null;

    /// <summary>
    /// 動画プレイヤー
    /// </summary>
    private MoviePlayerCtrl m_MoviePlayerCtrl = null;
    #endregion

    #region 作業変数
    /// <summary>APIに失敗した時に戻るステート</summary> 
    private MODE m_RecoverMode = MODE.NONE;
    /// <summary>戻るボタンの状態</summary>
    private ReturnButtonState m_ReturnButtonState = ReturnButtonState.NONE;
    /// <summary>
    /// メインストーリー一覧
    /// </summary>
    private List<ArchivePartVO> m_MainStoryList = new List<ArchivePartVO>();
    /// <summary>
    /// イベントストーリー一覧
    /// </summary>
    private List<ArchiveEventVO> m_EventStoryList = new List<ArchiveEventVO>();
    /// <summary>選択したの所持構造体</summary>
    private ArchivePartVO m_SelectPartVO = null;
    /// <summary>選択したの所持構造体</summary>
    private ArchiveEventVO m_SelectEventVO = null;
    /// <summary>選択した章の所持構造体</summary>
    private ArchiveChapterVO m_SelectChapterVO = null;
    /// <summary>選択した話の所持構造体</summary>
    private ArchiveQuestVO m_SelectQuestVO = null;
    /// <summary>選択したクエストのマスタVO</summary>
    private battle_quest_mast_VO m_SelectQuestMastVO = null;
    /// <summary>シーン名の文言</summary>
    private string m_SceneNameText = string.Empty;
    /// <summary>メインコンテンツ内容の文言</summary>
    private List<string> m_MainContentTextList = new List<string>();
    /// <summary>選択したメインリストの種類 0はノーマルクエスト, 1はイベントクエスト</summary>
    private int m_SelectMainListType = -1;
    /// <summary>押したら遷移するADVシナリオのリスト(チュートリアルや気になるメーカーのムービーが再生される場合があるため)</summary>
    private List<ArchiveScenarioStruct> m_SelectADVScenarioStructList = new List<ArchiveScenarioStruct>();
    /// <summary>現在再生しているシナリオのインデックス</summary>
    private int m_NowPlayScenarioIndex = -1;
    /// <summary>操作ロックフラグ</summary>
    [SerializeField]
    private bool m_ClickLock = true;
    /// <summary>最終応答時間</summary>
    private float m_CurrentTime = 0.0f;
    #endregion

    #region インスタンス
    /// <summary>ログ用</summary>
    private BaseDebug m_BaseDebug = new BaseDebug();
    #endregion

    #region プロパティ
    /// <summary>
    /// 普通のクエストのPart1以降に行けるかのフラグ
    /// </summary>
    private bool CanMoveToNormalQuestPartOneOrLater
    {
        // The 1 is the boundary: with one part the part list is skipped, and the sequence goes
        // straight to that part's chapters.
        get
        {
            // True only when there are two or more parts. For example, a count of 3 gives true,
            // while counts of 1 and 0 both give false.
            return !(m_MainStoryList.Count <= 1);
        }
    }
    #endregion

    #region SQModeChange, SetClickLock
    /// <summary>
    /// モード変更
    /// </summary>
    /// <param name="mode"></param>
    private void ModeChange(SQ_ArchiveCtrl.MODE mode)
    {
        // When this is called inside Update, the switch has already been left, so the new state's
        // case runs on the next frame. The mode name is also forwarded to the SQ manager when one
        // is present.
        m_Mode = mode;

        if (SA.m_SQManager != null) SA.m_SQManager.SetCurrentSQMode( mode.ToString());
    }

    /// <summary>
    /// クリックロック
    /// </summary>
    private void SetClickLock(bool enable)
    {
        // Needs m_ArchiveUI to be assigned; the first call comes from the prefab load callback,
        // right after instantiation. The object toggles a blocking overlay, and the flag is what
        // every click callback checks.
        m_ArchiveUI.m_ClickLockObject.SetActive(enable);
        m_ClickLock = enable;
    }
    #endregion

    #region Unityイベント
    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        // Parks the sequence in NONE until Start, so no Update work happens before the first
        // frame.
        ModeChange(MODE.NONE);
    }

    /// <summary>
    /// Start
    /// </summary>
    private void Start()
    {
        // START is handled on the first Update after this.
        ModeChange(MODE.START);
    }

    /// <summary>
    /// Update
    /// </summary>
    private void Update()
    {
        //シーケンス処理
        switch (m_Mode)
        {
            // One-time setup: it registers back key handling and reads the header and main list
            // text before any network or UI work.
            case MODE.START:
                m_BaseDebug.Log("図鑑Start");

                //戻るボタンの設定
                if (SVO.m_IsSceneAdditive == false)
                {
                    // Outside additive loading, earlier back key callbacks are cleared, so this
                    // screen's handler is the only one; additive loading keeps the stack and
                    // pushes on top.
                    SA.m_AndroidBackKeyCtrl.ClearBackKeyCallback();//Additive遷移しない設計
                }
                // Routes the hardware back key to the same handler as the header return button, so
                // both follow m_ReturnButtonState.
                SA.m_AndroidBackKeyCtrl.PushBackKeyCallback(CallbackHeaderBackButton);

                //ヘッダー文言
                m_SceneNameText = text_mast_Proxy.Get_string("ARCHIVE_TITLE");
                //メインリストの文言
                m_MainContentTextList.Add(text_mast_Proxy.Get_string("ARCHIVE_MAIN_STORY"));
                // Entries are added in the order of the MAIN_LIST_TYPE constants (normal 0, event
                // 1, movie 2), and CallbackMainListContent compares its int against those
                // constants.
                m_MainContentTextList.Add(text_mast_Proxy.Get_string("ARCHIVE_EVENT_STORY"));
                // The third entry is the one matching MAIN_LIST_TYPE_OP_MOVIE.
                m_MainContentTextList.Add(text_mast_Proxy.Get_string("ARCHIVE_OP_MOVIE"));

                ModeChange(MODE.ARCHIVE_QUEST_API_INIT);
                break;


            // Issues the request once, then waits in ARCHIVE_QUEST_API_LOOP.
            case MODE.ARCHIVE_QUEST_API_INIT:
                m_BaseDebug.Log("図鑑閲覧用クエスト情報一覧取得");

                //APIが失敗した時に戻る処理を登録
                m_RecoverMode = MODE.ARCHIVE_QUEST_API_INIT;

                //クエストAPI発行
                QuestProxy.ArchiveCleardScenarioQuestListCall((List<ArchivePartVO> partVOList, List<ArchiveEventVO> eventVOList) =>
                {
                    // The lists are replaced when the response arrives; nothing reads them before
                    // the LOOP state sees the finish flag.
                    m_MainStoryList = partVOList;
                    m_EventStoryList = eventVOList;
                });

                ModeChange(MODE.ARCHIVE_QUEST_API_LOOP);
                break;


            case MODE.ARCHIVE_QUEST_API_LOOP:
                // Polled each frame; once the flag is set, the status code is read.
                if (QuestProxy.m_ArchiveCleardScenarioQuestListProxy.m_callback_task_finish == false) break;

                // A status code of 1 is treated as failure; any other value proceeds to UI
                // loading.
                if (QuestProxy.m_ArchiveCleardScenarioQuestListProxy.GetStatusCode() == 1)
                {
                    //String error_code取り出し
                    string error_code = QuestProxy.m_ArchiveCleardScenarioQuestListProxy.GetErrorCode();
                    // HandleError switches to ERROR_FINISH and shows the dialog that later
                    // restores m_RecoverMode.
                    HandleError(error_code);
                }
                else
                {
                    //成功時の処理
                    ModeChange(MODE.UI_LOAD_INIT);
                }
                break;


            case MODE.UI_LOAD_INIT:
                m_BaseDebug.Log("UIロード");
                // Switching to the wait state before the load starts means a callback that
                // completes immediately still leaves DATA_LOAD_INIT in place rather than having it
                // overwritten.
                ModeChange(MODE.UI_LOAD_LOOP);
                ResourceUtil.LoadArchivePrefab("ArchiveUI",
                    (string name, GameObject obj) =>
                    {
                        m_BaseDebug.Log("LoadArchiveUIPrefab Finish");

                        // From here on m_ArchiveUI is non-null, which SetClickLock and every later
                        // state depend on.
                        m_ArchiveUI = PrefabHolder.InstantiatePrefabTo<ArchiveUI>(obj, m_ArchiveUIParent);
                        // Input stays blocked through data loading and the opening animations,
                        // until CLICK_INIT.
                        SetClickLock(true);

                        // All list controllers stay active during data loading; DATA_LOAD_LOOP
                        // deactivates them once web images report complete.
                        m_ArchiveUI.SetAllListCtrlActive(true);

                        ModeChange(MODE.DATA_LOAD_INIT);
                    });
                break;

            // Nothing to poll; the load callback performs the transition.
            case SQ_ArchiveCtrl.MODE.UI_LOAD_LOOP:
                //do nothing
                break;


            case MODE.DATA_LOAD_INIT:
                m_BaseDebug.Log("データロード");

                //共通背景
                ResourceUtil.LoadUIPrefab("CommonUI/CommonBGPrefab",
                    background =>
                    {
                        // This callback can run after later states have started; the background is
                        // parented into the BG layer whenever it arrives.
                        m_CommonBGCtrl = Instantiate(background).GetComponent<CommonBGCtrl>();
                        m_CommonBGCtrl.gameObject.transform.SetParent(m_ArchiveUI.m_BGLayer, false);
                        // Being the first sibling places the background behind the other children
                        // of the BG layer.
                        m_CommonBGCtrl.gameObject.transform.SetAsFirstSibling();
                    });

                //BGM
                if (!SA.m_SoundManagerCtrl.IsPlayBGMbyName(BGM_NAME))
                {
                    // Started only if this track is not already playing, so a track that is
                    // already running is not restarted.
                    SA.m_SoundManagerCtrl.PlayBGM(BGM_NAME);
                }

                //ヘッダー
                this.InitHeaderCtrl();

                //データ表示
                m_ArchiveUI.m_ArchiveMainListCtrl.Init(m_MainContentTextList, this.CallbackMainListContent);
                // Part and event lists are bound to the API data fetched earlier, while chapter
                // and quest lists only get click callbacks, because their contents depend on the
                // selection and are set in their OPEN states.
                m_ArchiveUI.m_ArchivePartListCtrl.Init(m_MainStoryList, this.CallbackPartListContent);
                m_ArchiveUI.m_ArchiveEventListCtrl.Init(m_EventStoryList, this.CallbackEventListContent);
                m_ArchiveUI.m_ArchiveChapterListCtrl.SetClickCallback(this.CallbackChapterListContent);
                m_ArchiveUI.m_ArchiveQuestListCtrl.SetClickCallback(this.CallbackQuestListContent);

                ModeChange(MODE.DATA_LOAD_LOOP);
                break;


            case MODE.DATA_LOAD_LOOP:
                // Stays here each frame until every web image of the archive UI has loaded.
                if (m_ArchiveUI.IsWebImageLoadCompleted() == false)
                {
                    break;
                }

                // The lists are hidden again; each OPEN state reactivates only the list it shows.
                m_ArchiveUI.SetAllListCtrlActive(false);
                ModeChange(MODE.UI_OPEN_INIT);
                break;


            case MODE.UI_OPEN_INIT:
                m_BaseDebug.Log("UI表示");

                // Lifts the loading cover and opens the header at the same time; UI_OPEN_LOOP
                // waits for the cover alone.
                SA.m_ChangeViewLoadingCtrl.CloseRq();
                SA.m_HeaderCtrl.OpenRq();
                ModeChange(MODE.UI_OPEN_LOOP);
                break;


            case MODE.UI_OPEN_LOOP:
                // The main list opens only after the loading cover has fully closed.
                if (SA.m_ChangeViewLoadingCtrl.IsClose() == false)
                {
                    break;
                }

                ModeChange(MODE.OPEN_MAIN_LIST_INIT);
                break;


            case MODE.OPEN_MAIN_LIST_INIT:
                //メインリストオープン
                m_BaseDebug.Log("メインリストオープン");
                // With the return target set to MY_PAGE, back from the main list closes the whole
                // screen.
                this.SetListAnimationInit(SQ_ArchiveCtrl.ReturnButtonState.MY_PAGE);
                // Clears the previous selection, so no main list type is chosen while the main
                // list is showing.
                m_SelectMainListType = -1;

                // The list is activated before Open because CLOSE_MAIN_LIST_LOOP deactivates it
                // after closing.
                m_ArchiveUI.m_ArchiveMainListCtrl.gameObject.SetActive(true);
                m_ArchiveUI.m_ArchiveMainListCtrl.Open();
                ModeChange(MODE.OPEN_MAIN_LIST_LOOP);
                break;


            case MODE.OPEN_MAIN_LIST_LOOP:
                // Each list LOOP feeds the elapsed time to its controller and then advances it by
                // Time.smoothDeltaTime from the 0 set by SetListAnimationInit; at 60 frames per
                // second, 30 frames give about 0.5.
                m_ArchiveUI.m_ArchiveMainListCtrl.SetTime(this.m_CurrentTime);
                this.m_CurrentTime += Time.smoothDeltaTime;

                //開く完了待ち
                if(m_ArchiveUI.m_ArchiveMainListCtrl.IsOpen() == false)
                {
                    break;
                }

                //スライド完了待ち
                if (m_ArchiveUI.m_ArchiveMainListCtrl.IsCompleteSlide() == false)
                {
                    break;
                }

                // CLICK_INIT releases the click lock.
                ModeChange(MODE.CLICK_INIT);
                break;


            case MODE.CLOSE_MAIN_LIST_INIT:
                //メインリストクローズ
                m_BaseDebug.Log("メインリストクローズ");

                // Passing NONE leaves m_ReturnButtonState as it was and only resets the animation
                // timer.
                this.SetListAnimationInit(SQ_ArchiveCtrl.ReturnButtonState.NONE);
                m_ArchiveUI.m_ArchiveMainListCtrl.CloseRq();
                ModeChange(MODE.CLOSE_MAIN_LIST_LOOP);
                break;


            case MODE.CLOSE_MAIN_LIST_LOOP:
                m_ArchiveUI.m_ArchiveMainListCtrl.SetTime(this.m_CurrentTime);
                this.m_CurrentTime += Time.smoothDeltaTime;

                //閉じる完了待ち
                if (m_ArchiveUI.m_ArchiveMainListCtrl.IsClose() == false)
                {
                    break;
                }

                //スライド完了待ち
                if (m_ArchiveUI.m_ArchiveMainListCtrl.IsCompleteSlide() == false)
                {
                    break;
                }

                // Deactivated only after both the close and slide have finished, so the animation
                // plays out.
                m_ArchiveUI.m_ArchiveMainListCtrl.gameObject.SetActive(false);

                // The next list is chosen from m_SelectMainListType.
                this.SetModeAfterMainListClosed();
                break;


            case MODE.OPEN_PART_LIST_INIT:
                //部リストオープン
                m_BaseDebug.Log("部リストオープン");

                this.SetListAnimationInit(SQ_ArchiveCtrl.ReturnButtonState.MAIN_LIST);
                // Cleared on open, so a back press from the part list reaches
                // SetModeAfterPartListClosed with null and returns to the main list.
                m_SelectPartVO = null;

                m_ArchiveUI.m_ArchivePartListCtrl.gameObject.SetActive(true);
                m_ArchiveUI.m_ArchivePartListCtrl.Open();
                ModeChange(MODE.OPEN_PART_LIST_LOOP);
                break;


            case MODE.OPEN_PART_LIST_LOOP:
                m_ArchiveUI.m_ArchivePartListCtrl.SetTime(this.m_CurrentTime);
                this.m_CurrentTime += Time.smoothDeltaTime;

                //開く完了待ち
                if (m_ArchiveUI.m_ArchivePartListCtrl.IsOpen() == false)
                {
                    break;
                }

                //スライド完了待ち
                if (m_ArchiveUI.m_ArchivePartListCtrl.IsCompleteSlide() == false)
                {
                    break;
                }

                ModeChange( MODE.CLICK_INIT);
                break;


            case MODE.CLOSE_PART_LIST_INIT:
                //部リストクローズ
                m_BaseDebug.Log("部リストクローズ");

                // Same close pattern as the main list: the return target is kept and the timer is
                // reset.
                this.SetListAnimationInit(SQ_ArchiveCtrl.ReturnButtonState.NONE);
                m_ArchiveUI.m_ArchivePartListCtrl.CloseRq();
                ModeChange(MODE.CLOSE_PART_LIST_LOOP);
                break;


            case MODE.CLOSE_PART_LIST_LOOP:
                m_ArchiveUI.m_ArchivePartListCtrl.SetTime(this.m_CurrentTime);
                this.m_CurrentTime += Time.smoothDeltaTime;

                //閉じる完了待ち
                if (m_ArchiveUI.m_ArchivePartListCtrl.IsClose() == false)
                {
                    break;
                }

                //スライド完了待ち
                if (m_ArchiveUI.m_ArchivePartListCtrl.IsCompleteSlide() == false)
                {
                    break;
                }
                m_ArchiveUI.m_ArchivePartListCtrl.gameObject.SetActive(false);

                // A part chosen in CallbackPartListContent leads on to chapters; no part leads
                // back to the main list.
                this.SetModeAfterPartListClosed();
                break;


            case MODE.OPEN_EVENT_LIST_INIT:
                //イベントリストオープン
                m_BaseDebug.Log("イベントリストオープン");

                this.SetListAnimationInit(SQ_ArchiveCtrl.ReturnButtonState.MAIN_LIST);
                // Cleared on open, so closing through back returns to the main list rather than to
                // chapters.
                m_SelectEventVO = null;

                m_ArchiveUI.m_ArchiveEventListCtrl.gameObject.SetActive(true);
                m_ArchiveUI.m_ArchiveEventListCtrl.Open();
                ModeChange(MODE.OPEN_EVENT_LIST_LOOP);
                break;


            case MODE.OPEN_EVENT_LIST_LOOP:
                m_ArchiveUI.m_ArchiveEventListCtrl.SetTime(this.m_CurrentTime);
                this.m_CurrentTime += Time.smoothDeltaTime;

                //開く完了待ち
                if (m_ArchiveUI.m_ArchiveEventListCtrl.IsOpen() == false)
                {
                    break;
                }

                //スライド完了待ち
                if (m_ArchiveUI.m_ArchiveEventListCtrl.IsCompleteSlide() == false)
                {
                    break;
                }

                ModeChange(MODE.CLICK_INIT);
                break;


            case MODE.CLOSE_EVENT_LIST_INIT:
                //イベントリストクローズ
                m_BaseDebug.Log("イベントリストクローズ");

                this.SetListAnimationInit(SQ_ArchiveCtrl.ReturnButtonState.NONE);
                m_ArchiveUI.m_ArchiveEventListCtrl.CloseRq();
                ModeChange(MODE.CLOSE_EVENT_LIST_LOOP);
                break;


            case MODE.CLOSE_EVENT_LIST_LOOP:
                m_ArchiveUI.m_ArchiveEventListCtrl.SetTime(this.m_CurrentTime);
                this.m_CurrentTime += Time.smoothDeltaTime;

                //閉じる完了待ち
                if (m_ArchiveUI.m_ArchiveEventListCtrl.IsClose() == false)
                {
                    break;
                }

                //スライド完了待ち
                if (m_ArchiveUI.m_ArchiveEventListCtrl.IsCompleteSlide() == false)
                {
                    break;
                }

                m_ArchiveUI.m_ArchiveEventListCtrl.gameObject.SetActive(false);

                // Chosen from m_SelectEventVO in the same way as the part list.
                this.SetModeAfterEventListClosed();
                break;


            case MODE.OPEN_CHAPTER_LIST_INIT:
                //章リストオープン
                m_BaseDebug.Log("章リストオープン");

                // Cleared, so a back press leaves no chapter selected and
                // SetModeAfterChapterListClosed goes up a level.
                m_SelectChapterVO = null;
                // The part selection is checked before the event selection when choosing the
                // chapter source.
                if (m_SelectPartVO != null)
                {
                    // With several parts, back returns to the part list; with one part, the part
                    // list was skipped, so back returns to the main list.
                    if (CanMoveToNormalQuestPartOneOrLater)
                    {
                        this.SetListAnimationInit(SQ_ArchiveCtrl.ReturnButtonState.PART_LIST);
                    }
                    else
                    {
                        this.SetListAnimationInit(SQ_ArchiveCtrl.ReturnButtonState.MAIN_LIST);
                    }

                    // Chapters come from the selected part's chapter_list.
                    m_ArchiveUI.m_ArchiveChapterListCtrl.Init(m_SelectPartVO.chapter_list);
                }
                else if (m_SelectEventVO != null)
                {
                    this.SetListAnimationInit(SQ_ArchiveCtrl.ReturnButtonState.EVENT_LIST);

                    // The event's chapter_list feeds the same chapter controller used for parts.
                    m_ArchiveUI.m_ArchiveChapterListCtrl.Init(m_SelectEventVO.chapter_list);
                }
                else
                {
                    m_BaseDebug.LogError("不正なフローで章リストオープンが実行されています");

                    // The error is logged and the list is still opened with null, so the sequence
                    // keeps moving.
                    m_ArchiveUI.m_ArchiveChapterListCtrl.Init(null);
                }
                // Activated here because CLOSE_CHAPTER_LIST_LOOP deactivated it earlier.
                m_ArchiveUI.m_ArchiveChapterListCtrl.gameObject.SetActive(true);
                m_ArchiveUI.m_ArchiveChapterListCtrl.Open();
                ModeChange(MODE.OPEN_CHAPTER_LIST_LOOP);
                break;


            case MODE.OPEN_CHAPTER_LIST_LOOP:
                m_ArchiveUI.m_ArchiveChapterListCtrl.SetTime(this.m_CurrentTime);
                this.m_CurrentTime += Time.smoothDeltaTime;

                //開く完了待ち
                if (m_ArchiveUI.m_ArchiveChapterListCtrl.IsOpen() == false)
                {
                    break;
                }

                //スライド完了待ち
                if (m_ArchiveUI.m_ArchiveChapterListCtrl.IsCompleteSlide() == false)
                {
                    break;
                }

                // Input resumes once the chapter list has finished sliding in.
                ModeChange(MODE.CLICK_INIT);
                break;
            

            case MODE.CLOSE_CHAPTER_LIST_INIT:
                //章リストクローズ
                m_BaseDebug.Log("章リストクローズ");

                this.SetListAnimationInit(SQ_ArchiveCtrl.ReturnButtonState.NONE);
                // The return target is kept, so CallbackHeaderBackButton still sees the state set
                // on open.
                m_ArchiveUI.m_ArchiveChapterListCtrl.CloseRq();
                ModeChange(MODE.CLOSE_CHAPTER_LIST_LOOP);
                break;


            case MODE.CLOSE_CHAPTER_LIST_LOOP:
                m_ArchiveUI.m_ArchiveChapterListCtrl.SetTime(this.m_CurrentTime);
                this.m_CurrentTime += Time.smoothDeltaTime;

                //閉じる完了待ち
                if (m_ArchiveUI.m_ArchiveChapterListCtrl.IsClose() == false)
                {
                    break;
                }

                //スライド完了待ち
                if (m_ArchiveUI.m_ArchiveChapterListCtrl.IsCompleteSlide() == false)
                {
                    break;
                }

                m_ArchiveUI.m_ArchiveChapterListCtrl.gameObject.SetActive(false);

                // The next list depends on which of chapter, part and event are selected.
                this.SetModeAfterChapterListClosed();
                break;


            case MODE.OPEN_QUEST_LIST_INIT:
                //話リストオープン
                m_BaseDebug.Log("話リストオープン");

                // Cleared on each open; CallbackQuestListContent sets it again.
                m_SelectQuestVO = null;
                // With this target, back closes the quest list and SetModeAfterQuestListClosed
                // reopens chapters.
                this.SetListAnimationInit(SQ_ArchiveCtrl.ReturnButtonState.QUEST_CHAPTER_LIST);
                // Expects m_SelectChapterVO to have been set by CallbackChapterListContent before
                // the chapter list closed.
                m_ArchiveUI.m_ArchiveQuestListCtrl.Init(m_SelectChapterVO.quest_list);

                m_ArchiveUI.m_ArchiveQuestListCtrl.gameObject.SetActive(true);
                m_ArchiveUI.m_ArchiveQuestListCtrl.Open();
                ModeChange(MODE.OPEN_QUEST_LIST_LOOP);
                break;


            case MODE.OPEN_QUEST_LIST_LOOP:
                m_ArchiveUI.m_ArchiveQuestListCtrl.SetTime(this.m_CurrentTime);
                this.m_CurrentTime += Time.smoothDeltaTime;

                //開く完了待ち
                if (m_ArchiveUI.m_ArchiveQuestListCtrl.IsOpen() == false)
                {
                    break;
                }

                //スライド完了待ち
                if (m_ArchiveUI.m_ArchiveQuestListCtrl.IsCompleteSlide() == false)
                {
                    break;
                }

                // Input unlocks after the quest list has slid in.
                ModeChange(MODE.CLICK_INIT);
                break;


            case MODE.CLOSE_QUEST_LIST_INIT:
                //話リストクローズ
                m_BaseDebug.Log("話リストクローズ");

                this.SetListAnimationInit(SQ_ArchiveCtrl.ReturnButtonState.NONE);
                // Close is requested here, and the LOOP below waits for it.
                m_ArchiveUI.m_ArchiveQuestListCtrl.CloseRq();
                ModeChange(MODE.CLOSE_QUEST_LIST_LOOP);
                break;


            case MODE.CLOSE_QUEST_LIST_LOOP:
                m_ArchiveUI.m_ArchiveQuestListCtrl.SetTime(this.m_CurrentTime);
                this.m_CurrentTime += Time.smoothDeltaTime;

                //閉じる完了待ち
                if (m_ArchiveUI.m_ArchiveQuestListCtrl.IsClose() == false)
                {
                    break;
                }

                //スライド完了待ち
                if (m_ArchiveUI.m_ArchiveQuestListCtrl.IsCompleteSlide() == false)
                {
                    break;
                }

                m_ArchiveUI.m_ArchiveQuestListCtrl.gameObject.SetActive(false);

                // Returns to the chapter list while a chapter is still selected.
                this.SetModeAfterQuestListClosed();
                break;


            case MODE.MOVIE_FADE_IN_INIT:
                // The loading cover opens first, so hiding the archive UI is not visible.
                SA.m_ChangeViewLoadingCtrl.OpenRq();
                ModeChange(MODE.MOVIE_FADE_IN_LOOP);
                break;


            case MODE.MOVIE_FADE_IN_LOOP:
                if (SA.m_ChangeViewLoadingCtrl.IsOpen() == false)
                {
                    break;
                }

                // The archive UI is hidden only once the cover is fully open.
                m_ArchiveUI.gameObject.SetActive(false);

                ModeChange(MODE.MOVIE_PLAY_INIT);
                break;


            case MODE.MOVIE_PLAY_INIT:
                // The cover close is requested while the player is being created.
                SA.m_ChangeViewLoadingCtrl.CloseRq();

                //オープニングムービーの再生を開始する

                if (m_MoviePlayerCtrl != null)
                {
                    // Any leftover player is destroyed before a new one is made, so only one
                    // exists.
                    Destroy(m_MoviePlayerCtrl.gameObject);
                    m_MoviePlayerCtrl = null;
                }

                // BGM stops for the movie; MOVIE_FADE_OUT_LOOP restarts it.
                SA.m_SoundManagerCtrl.StopAllBGM();

                //動画プレイヤーコンポーネント付きのGameObject生成
                GameObject moviePlayerObj = GameObject.Instantiate(Resources.Load("MoviePlayerPrefab")) as GameObject;
                // m_MoviePlayerCtrl is non-null from here until MOVIE_FADE_OUT_LOOP destroys it.
                m_MoviePlayerCtrl = moviePlayerObj.GetComponent<MoviePlayerCtrl>();

                //初期化、ビューの幅と高さを指定する、後ろのものはデバッグフラグ
                //オープニングムービー
                var opFileName = SVO.common_defines.opening_movie_file_name;
                // When the configured name fails IsNullOrNullStringOrEmpty, a fixed file name is
                // used instead.
                if (opFileName.IsNullOrNullStringOrEmpty())
                {
                    opFileName = "tenhyaku_OP_1280x720.usm";
                }

                // A missing file skips playback but still goes through fade-out, which restores
                // the UI, header and BGM.
                if (!m_MoviePlayerCtrl.IsExistMovieFile(opFileName))
                {
                    //オープニングムービーがない場合は即終了
                    ModeChange(MODE.MOVIE_FADE_OUT_INIT);
                    break;
                }

                // 800 by 450 is a 16:9 view, since 800 / 450 = 16 / 9.
                m_MoviePlayerCtrl.Init(opFileName, 800, 450, true);
                m_MoviePlayerCtrl.Play();

                //再生処理まで行ったらループ処理へ
                ModeChange(MODE.MOVIE_PLAY_PREPARE_WAIT);
                break;


            case MODE.MOVIE_PLAY_PREPARE_WAIT:
                // Stays in this state each frame until the player reports that it has started.
                if (m_MoviePlayerCtrl.IsStarted())
                {
                    ModeChange(MODE.MOVIE_PLAY_LOOP);
                }
                break;


            case MODE.MOVIE_PLAY_LOOP:
                //終了判定用のフラグが立ったら終了
                if (m_MoviePlayerCtrl.IsEnd() == false) break;

                ModeChange(MODE.MOVIE_FADE_OUT_INIT);
                break;


            case MODE.MOVIE_FADE_OUT_INIT:
                // The cover is opened again so the UI swap back is hidden.
                SA.m_ChangeViewLoadingCtrl.OpenRq();
                ModeChange(MODE.MOVIE_FADE_OUT_LOOP);
                break;


            case MODE.MOVIE_FADE_OUT_LOOP:
                // Work starts only after the cover is fully open.
                if (SA.m_ChangeViewLoadingCtrl.IsOpen() == false)
                {
                    break;
                }

                // The archive UI and header reappear behind the cover before it lifts.
                m_ArchiveUI.gameObject.SetActive(true);
                SA.m_HeaderCtrl.Open();

                //Movieのゲームオブジェクトを削除する
                GameObject.Destroy(m_MoviePlayerCtrl.gameObject);
                // Cleared, so the next MOVIE_PLAY_INIT does not touch a destroyed object.
                m_MoviePlayerCtrl = null;

                // The cover is lifted once everything behind it has been restored.
                SA.m_ChangeViewLoadingCtrl.CloseRq();

                //bgmを再生
                SA.m_SoundManagerCtrl.PlayBGM(BGM_NAME);

                // Reopening the main list resets the return target to MY_PAGE and the type to -1.
                ModeChange(MODE.OPEN_MAIN_LIST_INIT);
                break;


            case MODE.ADVENTURE_PART_INIT:
                // Waits for the cover opened by CallbackQuestListContent (or by ADVENTURE_FINISH)
                // to be fully open before loading.
                if (SA.m_ChangeViewLoadingCtrl.IsOpen() == false)
                {
                    break;
                }

                //ADV読み込みパラメータ初期化
                this.InitADVParam();

                //アドベンチャー開始(読み込み0フレーム)
                SA.m_SQManager.LoadAsyncAdditive(SQManager.SQ.ADVENTURE, () =>
                {
                    //読み込み終了したら再生
                    SQ_AdventureCtrl.Instance.Run(false, true);
                });
                // Waits for the additive scene; the load callback calls Run on the adventure
                // instance.
                ModeChange(MODE.ADVENTURE_PART_WAIT);
                break;


            case MODE.ADVENTURE_PART_WAIT:
                // The instance is null until the additive adventure scene exists.
                if (SQ_AdventureCtrl.Instance == null)
                {
                    break;
                }
                // Loading must finish before the cover is lifted and the adventure is started.
                if (SQ_AdventureCtrl.Instance.IsLoadFinish() == false)
                {
                    break;
                }

                // The cover lifts, and StartAdv runs on the same frame.
                SA.m_ChangeViewLoadingCtrl.CloseRq();

                //表示完了してから実行
                SQ_AdventureCtrl.Instance.StartAdv();

                ModeChange(MODE.ADVENTURE_PART_LOOP);
                break;


            case MODE.ADVENTURE_PART_LOOP:
                // When the adventure ends, the cover opens so that unloading is hidden.
                if (SQ_AdventureCtrl.Instance.IsFinish())
                {
                    SA.m_ChangeViewLoadingCtrl.OpenRq();

                    ModeChange(MODE.ADVENTURE_FINISH);
                }

                break;

            case MODE.ADVENTURE_FINISH:
                // Unloading waits until the cover is fully open.
                if (SA.m_ChangeViewLoadingCtrl.IsOpen() == false)
                {
                    break;
                }

                //アドベンチャー終了
                SA.m_SQManager.Unload(SQManager.SQ.ADVENTURE);
                // Voice cues loaded for this scenario are released before the next scenario or the
                // return to the list.
                SA.m_SoundManagerCtrl.UnloadByCategory(Adx2Const.CATEGORY.VOICE);
                // Plays the quest's scenarios one after another. With 3 entries, the index goes 0
                // → 1 → 2, and after index 2 IsPlayAllADVToSelectQuest is true.
                if (this.IsPlayAllADVToSelectQuest() == false)
                {
                    // The next scenario is prepared by InitADVParam in ADVENTURE_PART_INIT; the
                    // cover is already open, so that state proceeds at once.
                    m_NowPlayScenarioIndex++;
                    ModeChange(MODE.ADVENTURE_PART_INIT);
                    // The return leaves Update straight away, with the next scenario already
                    // queued.
                    return;
                }

                // Only after the last scenario is the cover lifted and input returned.
                SA.m_ChangeViewLoadingCtrl.CloseRq();

                //図鑑メインBGMの再生
                if (!SA.m_SoundManagerCtrl.IsPlayBGMbyName(BGM_NAME))
                {
                    // Restarted only if it is not playing, in the same way as during data loading.
                    SA.m_SoundManagerCtrl.PlayBGM(BGM_NAME);
                }

                // The quest list was never closed, so input resumes on it, and the return target
                // is still QUEST_CHAPTER_LIST.
                ModeChange(MODE.CLICK_INIT);
                break;

            case MODE.CLICK_INIT:
                m_BaseDebug.Log("入力待機");
                // This is the one place the click lock is released.
                SetClickLock(false);
                ModeChange(MODE.CLICK_LOOP);
                break;


            // Idle; the click and back callbacks choose the next state.
            case MODE.CLICK_LOOP:
                //do nothing
                break;


            case MODE.CLOSE_INIT:
                m_BaseDebug.Log("図鑑終了");

                // Back key callbacks are cleared before leaving, so a back press during the fade
                // does nothing here.
                SA.m_AndroidBackKeyCtrl.ClearBackKeyCallback();
                // The cover must be fully open before the prefab unload and scene switch.
                SA.m_ChangeViewLoadingCtrl.OpenRq();
                ModeChange(MODE.CLOSE_LOOP);
                break;


            case MODE.CLOSE_LOOP:
                if (SA.m_ChangeViewLoadingCtrl.IsOpen() == false)
                {
                    break;
                }

                // Archive prefab resources are released before the my page load starts.
                ResourceUtil.UnLoadArchivePrefab();
                SA.m_SQManager.LoadAsync(SQManager.SQ.MY_PAGE);
                // RETURN_MY_PAGE has no Update case, so the sequence ends here.
                ModeChange(MODE.RETURN_MY_PAGE);
                break;
        }
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    private void OnDestroy()
    {
        // Back key callbacks are cleaned up with the additive scene count, and voice cues are
        // released when the object is destroyed.
        SA.m_AndroidBackKeyCtrl.CallbackCleanupByAdditiveSceneCount();

        //アタッチした音を消す
        SA.m_SoundManagerCtrl.UnloadByCategory(Adx2Const.CATEGORY.VOICE);
    }
    #endregion

    #region メソッド
    /// <summary>
    /// エラーハンドルを行うメソッド
    /// </summary>
    /// <param name="responceCode">エラーコード</param>
    public void HandleError(string responceCode)
    {
        // Public, so a caller outside this class can route an error code in; it closes the API
        // loading indicator first.
        SA.m_APILoadingCtrl.CloseRq();
        // ERROR_FINISH has no Update case, so the sequence waits here.
        this.ModeChange(SQ_ArchiveCtrl.MODE.ERROR_FINISH);

        // The error_type passed to the callback is ignored; any dismissal restores m_RecoverMode,
        // which re-runs the state recorded before the request.
        SA.m_APIErrorDialogCtrl.OpenErrorDialog(
            responceCode,
            (error_type =>
            {
                //リカバー
                this.ModeChange(this.m_RecoverMode);
            }));
    }

    /// <summary>
    /// メニューボタンを押したときのメソッド
    /// </summary>
    private void CallbackHeaderBackButton()
    {
        // Ignored while locked. Locking immediately means a second press before the state change
        // also returns here.
        if (m_ClickLock == true)
        {
            return;
        }
        this.SetClickLock(true);
        SA.m_SoundManagerCtrl.PlayCommonSE(COMMON_SE_BACK);

        switch (m_ReturnButtonState)
        {
            // With the main list showing, back closes the whole screen.
            case ReturnButtonState.MY_PAGE:
                this.ModeChange(MODE.CLOSE_INIT);
                break;
            case ReturnButtonState.MAIN_LIST:
                // The list to close follows the main list type chosen in CallbackMainListContent.
                if(m_SelectMainListType == MAIN_LIST_TYPE_NORMAL_QUEST)
                {
                    // With a single part, the part list was skipped and the chapter list is the
                    // one showing.
                    if (CanMoveToNormalQuestPartOneOrLater)
                    {
                        this.ModeChange(MODE.CLOSE_PART_LIST_INIT);
                    }
                    else
                    {
                        this.ModeChange(MODE.CLOSE_CHAPTER_LIST_INIT);
                    }
                }
                else if (m_SelectMainListType == MAIN_LIST_TYPE_EVENT_QUEST)
                {
                    this.ModeChange(MODE.CLOSE_EVENT_LIST_INIT);
                }
                else
                {
                    // Logs an unexpected type with the return state, then unlocks input through
                    // CLICK_INIT.
                    m_BaseDebug.LogErrorFormat("選択しているリストか戻るボタンの設定が異常です selectListType:{0}, returnButtonState:{1}",
                        m_SelectMainListType, m_ReturnButtonState);

                    this.ModeChange(MODE.CLICK_INIT);
                    break;
                }
                break;
            // Both part and event selections show the chapter list, so back closes it.
            case ReturnButtonState.PART_LIST:
            case ReturnButtonState.EVENT_LIST:
                this.ModeChange(MODE.CLOSE_CHAPTER_LIST_INIT);
                break;
            // Back from the quest list closes it and returns to chapters.
            case ReturnButtonState.QUEST_CHAPTER_LIST:
                this.ModeChange(MODE.CLOSE_QUEST_LIST_INIT);
                break;
        }
    }

    /// <summary>
    /// ADVを読み込む前にリザルトのデータが足りない状態を改善するためにセットする値がある
    /// </summary>
    private void InitADVParam()
    {
        // m_NowPlayScenarioIndex must be a valid index in m_SelectADVScenarioStructList; the
        // scenario name is built from the master VO and that entry's scenario_type.
        string mainScenarioName = AdventureConst.mfGetMainScenarioName(m_SelectQuestMastVO, m_SelectADVScenarioStructList[m_NowPlayScenarioIndex].scenario_type);

        m_BaseDebug.LogFormat("ADV再生開始 name:{0}", mainScenarioName);

        // Sets the adventure values through SVO before the additive scene loads.
        SVO._AdventureScriptParsed = null;
        SVO._AdventureIsReady = true;
        SVO._AdventureCharaID = string.Empty;
        SVO._AdventureScenarioID = mainScenarioName;
        SVO._AdventureCallCsRead = true;
    }

    /// <summary>
    /// 選択したクエストのアドベンチャー再生が終了したかのフラグ
    /// </summary>
    /// <returns>true : 終了</returns>
    private bool IsPlayAllADVToSelectQuest()
    {
        // True when the index reaches the last entry; for a count of 2, the index must be 1.
        return ((m_SelectADVScenarioStructList.Count - 1) == m_NowPlayScenarioIndex);
    }

    /// <summary>
    /// Mainリストのコンテンツを押したときのイベント（ノーマルクエスト,イベントクエスト,オープニングムービー）
    /// </summary>
    /// <param name="type">どれを押したか</param>
    private void CallbackMainListContent(int type)
    {
        // Same lock gate as every click callback.
        if (m_ClickLock == true)
        {
            return;
        }
        this.SetClickLock(true);
        SA.m_SoundManagerCtrl.PlayCommonSE(COMMON_SE_SELECT);

        //選んだ部情報を取得
        m_SelectMainListType = type;

        //オープンムービーの遷移は先に遷移処理を実行してしまう
        if (m_SelectMainListType == MAIN_LIST_TYPE_OP_MOVIE)
        {
            // The movie skips the close animation, and the type is reset to -1, the value
            // OPEN_MAIN_LIST_INIT also sets.
            m_SelectMainListType = -1;
            this.ModeChange(MODE.MOVIE_FADE_IN_INIT);
            return;
        }

        //遷移
        this.ModeChange(MODE.CLOSE_MAIN_LIST_INIT);
    }

    /// <summary>
    /// Partリストのコンテンツを押したときのイベント
    /// </summary>
    /// <param name="partVO">部構造体</param>
    private void CallbackPartListContent(ArchivePartVO partVO)
    {
        // Locked and acknowledged with the select sound before the part is stored.
        if (m_ClickLock == true)
        {
            return;
        }
        this.SetClickLock(true);
        SA.m_SoundManagerCtrl.PlayCommonSE(COMMON_SE_SELECT);

        //選んだ部情報を取得
        m_SelectPartVO = partVO;

        //遷移
        this.ModeChange(MODE.CLOSE_PART_LIST_INIT);
    }

    /// <summary>
    /// イベントリストのコンテンツを押したときのイベント
    /// </summary>
    /// <param name="eventVO">イベント構造体</param>
    private void CallbackEventListContent(ArchiveEventVO eventVO)
    {
        // Follows the same lock, sound and store pattern as the part list callback.
        if (m_ClickLock == true)
        {
            return;
        }
        this.SetClickLock(true);
        SA.m_SoundManagerCtrl.PlayCommonSE(COMMON_SE_SELECT);

        //選んだイベント情報を取得
        m_SelectEventVO = eventVO;

        //遷移
        this.ModeChange(MODE.CLOSE_EVENT_LIST_INIT);
    }

    /// <summary>
    /// 章リストのコンテンツを押したときのイベント
    /// </summary>
    /// <param name="chapterVO">章構造体</param>
    private void CallbackChapterListContent(ArchiveChapterVO chapterVO)
    {
        // The selected chapter later decides whether the quest list or an upper list opens after
        // the close.
        if (m_ClickLock == true)
        {
            return;
        }
        this.SetClickLock(true);
        SA.m_SoundManagerCtrl.PlayCommonSE(COMMON_SE_SELECT);

        //選んだ章情報を取得
        m_SelectChapterVO = chapterVO;

        //遷移
        this.ModeChange(MODE.CLOSE_CHAPTER_LIST_INIT);
    }

    /// <summary>
    /// 話リストのコンテンツを押したときのイベント
    /// </summary>
    /// <param name="questVO">話構造体</param>
    private void CallbackQuestListContent(ArchiveQuestVO questVO)
    {
        // Starting an adventure keeps input locked until ADVENTURE_FINISH reaches CLICK_INIT.
        if (m_ClickLock == true)
        {
            return;
        }
        this.SetClickLock(true);
        SA.m_SoundManagerCtrl.PlayCommonSE(COMMON_SE_SELECT);

        //選んだ話情報を取得
        m_SelectQuestVO = questVO;
        // The master VO is looked up by the quest's chapter_id and quest_id.
        m_SelectQuestMastVO = battle_quest_mast_Proxy.Get_battle_quest_VO_From_id(m_SelectQuestVO.chapter_id,m_SelectQuestVO.quest_id);
        // The scenario list is rebuilt for each quest and playback starts from index 0.
        m_SelectADVScenarioStructList.Clear();
        m_NowPlayScenarioIndex = 0;
        // Each slot index of scenario_id is cast to enBattleScenario.
        for (int i = 0; i < m_SelectQuestMastVO.scenario_id.Count; i++)
        {
            // Empty slots are skipped, so list positions can differ from the enum values: slots
            // empty, set, set give two entries with types 1 and 2.
            if (StringExtension.IsNullOrNullStringOrEmpty(m_SelectQuestMastVO.scenario_id[i]) == false)
            {
                m_SelectADVScenarioStructList.Add(new ArchiveScenarioStruct((AdventureConst.enBattleScenario)i, m_SelectQuestMastVO.scenario_id[i]));
            }
        }

        //まずありえない
        if (m_SelectADVScenarioStructList.Count <= 0)
        {
            // No scenarios: the error is logged and input is unlocked without leaving the quest
            // list.
            m_BaseDebug.LogErrorFormat("シナリオIDが見つかりませんでした chapterId:{0}, questId:{1}",
                m_SelectQuestVO.chapter_id, m_SelectQuestVO.quest_id);
            this.ModeChange(MODE.CLICK_INIT);
            return;
        }

        //ADVシナリオの再生
        if (AdventureConst.mfIsExistMainScenario(m_SelectQuestMastVO, m_SelectADVScenarioStructList[m_NowPlayScenarioIndex].scenario_type))
        {
            // The cover opens here, and ADVENTURE_PART_INIT waits for it to finish opening.
            SA.m_ChangeViewLoadingCtrl.OpenRq();
            this.ModeChange(MODE.ADVENTURE_PART_INIT);
        }
        else
        {
            m_BaseDebug.LogErrorFormat("該当するシナリオがありません!! chapterId:{0}, questId:{1}",
                m_SelectQuestVO.chapter_id, m_SelectQuestVO.quest_id);
            // The first scenario is missing: the error is logged and input stays on the quest
            // list.
            this.ModeChange(MODE.CLICK_INIT);
        }
    }

    /// <summary>ヘッダーの初期化</summary>
    private void InitHeaderCtrl()
    {
        // The header is activated and initialised before the title and return callback are set.
        SA.m_HeaderCtrl.SetActiveUiObject(true);
        SA.m_HeaderCtrl.SetActiveBgObject(true);
        SA.m_HeaderCtrl.Init(true, false);
        SA.m_HeaderCtrl.SetTitleName(m_SceneNameText, false);
        // Header return presses go to the same handler as the Android back key.
        SA.m_HeaderCtrl.SetCallbackReturnButton(this.CallbackHeaderBackButton);
        // The header is placed in the archive UI's header layer.
        SA.m_HeaderCtrl.SetParent(m_ArchiveUI.m_HeaderLayer);
    }

    /// <summary>
    /// アニメーションをする上での初期化処理
    /// </summary>
    /// <param name="returnButtonState">リストを開く before状態</param>
    private void SetListAnimationInit(SQ_ArchiveCtrl.ReturnButtonState returnButtonState = SQ_ArchiveCtrl.ReturnButtonState.NONE)
    {
        // A value of NONE keeps the current target, while any other value replaces it.
        if (returnButtonState !=  SQ_ArchiveCtrl.ReturnButtonState.NONE &&
            m_ReturnButtonState != returnButtonState)
        {
            m_ReturnButtonState = returnButtonState;
        }

        //スライド作業変数初期化
        m_CurrentTime = 0.0f;
    }

    /// <summary>
    /// メインリストを閉じたあとに遷移するStateの処理
    /// </summary>
    private void SetModeAfterMainListClosed()
    {
        // The type is set in CallbackMainListContent.
        switch (m_SelectMainListType)
        {
            // For example, 3 parts open the part list, 1 part opens its chapters directly, and 0
            // parts reopen the main list.
            case MAIN_LIST_TYPE_NORMAL_QUEST:
                if (CanMoveToNormalQuestPartOneOrLater)
                {
                    this.ModeChange(MODE.OPEN_PART_LIST_INIT);
                }
                else if (m_MainStoryList.Count == 0)
                {
                    // No part to show, so the main list is opened again.
                    this.ModeChange(MODE.OPEN_MAIN_LIST_INIT);
                }
                else
                {
                    // A single-part story goes straight to its chapters. An empty m_MainStoryList
                    // is handled above, because the property above is also false for a count of 0.
                    m_SelectPartVO = m_MainStoryList[0];
                    this.ModeChange(MODE.OPEN_CHAPTER_LIST_INIT);
                }
                break;
            // The event list takes its entries from m_EventStoryList bound during data loading.
            case MAIN_LIST_TYPE_EVENT_QUEST:
                this.ModeChange(MODE.OPEN_EVENT_LIST_INIT);
                break;
            case MAIN_LIST_TYPE_OP_MOVIE:
                //メインリストを開いたりすることはなくオープンムービー再生に変わるから何もしないAwait
                break;
        }
    }

    /// <summary>
    /// 部リストを閉じたあとに遷移するStateの処理
    /// </summary>
    private void SetModeAfterPartListClosed()
    {
        // Null means back was pressed, because the open state cleared the selection.
        if (m_SelectPartVO == null)
        {
            this.ModeChange(MODE.OPEN_MAIN_LIST_INIT);
        }
        else
        {
            this.ModeChange(MODE.OPEN_CHAPTER_LIST_INIT);
        }
    }

    /// <summary>
    /// イベントリストを閉じたあとに遷移するStateの処理
    /// </summary>
    private void SetModeAfterEventListClosed()
    {
        // Null means back was pressed, as with the part list.
        if (m_SelectEventVO == null)
        {
            this.ModeChange(MODE.OPEN_MAIN_LIST_INIT);
        }
        else
        {
            this.ModeChange(MODE.OPEN_CHAPTER_LIST_INIT);
        }
    }

    /// <summary>
    /// 章リストを閉じたあとに遷移するStateの処理
    /// </summary>
    private void SetModeAfterChapterListClosed()
    {
        // A chapter selection is checked first, then part, then event.
        if (m_SelectChapterVO != null)
        {
            this.ModeChange(MODE.OPEN_QUEST_LIST_INIT);
        }
        else if (m_SelectPartVO != null)
        {
            if(CanMoveToNormalQuestPartOneOrLater)
            {
                this.ModeChange(MODE.OPEN_PART_LIST_INIT);
            }
            else
            {
                // The single-part selection is cleared, so the next normal quest choice selects
                // part 0 again.
                m_SelectPartVO = null;
                this.ModeChange(MODE.OPEN_MAIN_LIST_INIT);
            }
        }
        else if (m_SelectEventVO != null)
        {
            this.ModeChange(MODE.OPEN_EVENT_LIST_INIT);
        }
        else
        {
            // Neither was selected, so this logs the error and unlocks input on the current
            // screen.
            m_BaseDebug.LogErrorFormat("メインとイベントが選択されていません");
            
            this.ModeChange(MODE.CLICK_INIT);
        }
    }

    /// <summary>
    /// 話リストを閉じたあとに遷移するStateの処理
    /// </summary>
    private void SetModeAfterQuestListClosed()
    {
        // A chapter selection is expected here; without one, the error is logged and input is
        // unlocked.
        if (m_SelectChapterVO != null)
        {
            this.ModeChange(MODE.OPEN_CHAPTER_LIST_INIT);
        }
        else
        {
            m_BaseDebug.LogErrorFormat("異常フロー：章が選択されていません");

            this.ModeChange(MODE.CLICK_INIT);
        }
    }
#endregion
}
