/*
 * Runs the quest result screen as a state machine that advances once per frame. Update switches on
 * m_Mode, each _INIT state starts some work once and hands off to a _LOOP state that polls until
 * that work is done, and ModeChange is the only place m_Mode is assigned. Run enters START, which
 * registers the result with the server. Aborted or failed quests close at once, quests with
 * tutorial progress go straight to a story part, and all others get the full sequence of records,
 * level-ups, missions, drops, event points and follow offers before waiting for Next. Timed pauses
 * go through SetWait, and CloseQuestResult writes back character growth and clears the shared
 * quest data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Button and dialog callbacks in this class never run screen logic directly. They set flags or
/// call ModeChange, and the next Update acts on the new mode. m_ClickLock guards almost every
/// handler against taps during animations and against double taps.
/// </summary>
public class SQ_QuestResultCtrl : BaseSQ
{
    //=========================================================
    // 定数
    //=========================================================
    private static readonly string   BGM_NAME = "bgm003002";
    /// <summary>
    /// Key for the result-screen voice bank. The leader's voice is loaded under it in
    /// DATA_LOAD_INIT, and each levelled character's voice is reloaded under the same key, so every
    /// reload first unloads the whole VOICE category.
    /// </summary>
    private const string VOICE_KEY = "result_page";
    /// <summary>
    /// Compared with a strict greater-than in DATA_LOAD_INIT. For example, 12 drop rewards still
    /// use the icon layout, while 13 switch the screen to the scrolling list layout.
    /// </summary>
    private const int CHANGE_DROP_LIST_NUM = 12; //DropReward数が把握数を超えた場合、表示方法を一覧にする

    //=========================================================
    // 定義
    //=========================================================
    public enum MODE
    {
        /// <summary>
        /// Idle state: Update has no case for it, so nothing happens. CLOSE and ERROR_FINISH move
        /// here once their single action has been issued.
        /// </summary>
        NONE,
        /// <summary>
        /// Apart from a few one-shot states such as START, CLOSE and ERROR_FINISH, values come in
        /// pairs. The _INIT half runs setup for exactly one frame, and the _LOOP half is revisited
        /// each frame until its wait condition passes.
        /// </summary>
        START,
        DATA_LOAD_INIT,
        DATA_LOAD_LOOP,
        QUEST_RESULT_API_INIT,
        QUEST_RESULT_API_LOOP,
        TUTORIAL_PROGRESS_API_INIT,
        TUTORIAL_PROGRESS_API_LOOP,
        UI_WAIT_INIT,
        UI_WAIT_LOOP,
        UI_OPEN_INIT,
        UI_OPEN_LOOP,
        USER_LEVEL_UP_FRAME_IN_INIT,
        USER_LEVEL_UP_DIALOG_IN_OUT_LOOP,
        /// <summary>
        /// INPUT_WAIT_INIT clears m_ClickLock, and INPUT_WAIT_LOOP does nothing. States that end
        /// here are left only through a button or dialog callback that calls ModeChange.
        /// </summary>
        INPUT_WAIT_INIT,    //プレイヤーから入力を待つ処理
        INPUT_WAIT_LOOP,    //プレイヤーから入力を待つ処理
        USER_MISSION_CLEAR_INIT,
        USER_MISSION_CLEAR_LOOP,
        USER_LEVEL_UP_RENDITION_INIT,
        USER_LEVEL_UP_RENDITION_LOOP,
        USER_RECORD_UPDATE_INIT,
        USER_RECORD_UPDATE_LOOP,
        USER_MISSION_EVALUATION_INIT,
        USER_MISSION_EVALUATION_LOOP,
        ROUND_COUNT_SKIP_DIALOG_OPEN,   //イベント専用 隊列後回し返礼ダイアログ開く
        ROUND_COUNT_SKIP_DIALOG_OPEN_LOOP,  //イベント専用 隊列後回し返礼ダイアログ開きループ
        ROUND_COUNT_SKIP_DIALOG_CLOSE,  //イベント専用 隊列後回し返礼ダイアログ閉じる
        ROUND_COUNT_SKIP_DIALOG_CLOSE_LOOP,  //イベント専用 隊列後回し返礼ダイアログ閉じループ
        USER_LEVEL_UP_DIALOG_INIT,
        USER_LEVEL_UP_DIALOG_LOOP,
        USER_LEVEL_UP_SCORE_INIT,
        USER_LEVEL_UP_SCORE_LOOP,
        USER_LEVEL_UP_PERFORMANCE_INIT,
        USER_LEVEL_UP_PERFORMANCE_LOOP,
        USER_LEVEL_UP_DIALOG_FRAME_OUT_INIT,
        USER_LEVEL_UP_DIALOG_FRAME_OUT_LOOP,
        CHARACTER_EXP_BONUS_RENDITION_INIT, //キャラクターの経験値ボーナス獲得演出
        CHARACTER_EXP_BONUS_RENDITION_LOOP, //キャラクターの経験値ボーナス獲得演出
        CHARACTER_EXP_BONUS_RENDITION_FINISH,   //キャラクターの経験値ボーナス獲得演出
        CHARACTER_LEVEL_UP_RENDITION_INIT,  //キャラクターレベルアップ演出
        CHARACTER_LEVEL_UP_RENDITION_LOOP,  //キャラクターレベルアップ演出
        CHARACTER_LEVEL_UP_DIALOG_INIT,
        CHARACTER_LEVEL_UP_DIALOG_LOOP,
        CHARACTER_LEVEL_UP_DIALOG_IMAGE_LOAD_INIT,
        CHARACTER_LEVEL_UP_DIALOG_IMAGE_LOAD_LOOP,
        CHARACTER_LEVEL_UP_DIALOG_FRAME_OUT_INIT,
        CHARACTER_LEVEL_UP_DIALOG_FRAME_OUT_LOOP,
        RESULT_ACQUISITION_ITEM_DIALOG_INIT,   //クエスト報酬
        RESULT_ACQUISITION_ITEM_DIALOG_LOOP,
        RESULT_OPEN_ACQUISITION_ITEM_FADE_INIT,
        RESULT_OPEN_ACQUISITION_ITEM_FADE_LOOP,
        CHARACTER_RANK_RISE_RENDITION_INIT,
        CHARACTER_RANK_RISE_RENDITION_LOOP,
        CHARACTER_RANK_RISE_DIALOG_INIT,
        CHARACTER_RANK_RISE_DIALOG_LOOP,
        QUEST_REWARD_SCREEN_INIT,
        QUEST_REWARD_SCREEN_LOOP,
        QUEST_FIRST_CLEAR_INIT,
        QUEST_FIRST_CLEAR_LOOP,
        MISSION_RESULT_DIALOG_INIT,
        MISSION_RESULT_DIALOG_LOOP,
        GET_COPPER_COIN_BONUS_INIT,
        GET_COPPER_COIN_BONUS_LOOP,
        GET_COPPER_COIN_BONUS_FINISH,
        EVENT_POINT_GET_DIALOG_OPEN,    //イベント報酬ゲットダイアログひらく
        EVENT_POINT_GET_DIALOG_OPEN_LOOP,
        EVENT_POINT_GET_DIALOG_CLOSE,   //イベント報酬ゲットダイアログ閉じる
        EVENT_POINT_GET_DIALOG_CLOSE_LOOP,
        EVENT_REWARD_GET_DIALOG_OPEN,
        EVENT_REWARD_GET_DIALOG_OPEN_LOOP,
        EVENT_REWARD_GET_DIALOG_CLOSE,
        EVENT_REWARD_GET_DIALOG_CLOSE_LOOP,
        FOLLOW_DIALOG_INIT,
        FOLLOW_DIALOG_LOOP,
        FOLLOW_API_INIT,
        FOLLOW_API_LOOP,
        FOLLOW_COMPLETION_DIALOG_INIT,
        FOLLOW_COMPLETION_DIALOG_LOOP,
        CHECK_CLEAR_ALL_QUEST_INIT,
        CHECK_CLEAR_ALL_QUEST_LOOP,
        NEW_QUEST_OPENING_DIALOG_INIT,
        NEW_QUEST_OPENING_DIALOG_LOOP,
        QUEST_RESULT_COMPLETION_INIT,
        QUEST_RESULT_COMPLETION_LOOP,

        QUEST_RESULT_DROP_DIALOG_OPEN,  //クエスト報酬ゲットダイアログひらく
        QUEST_RESULT_DROP_DIALOG_OPEN_LOOP,
        QUEST_RESULT_DROP_DIALOG_CLOSE, //クエスト報酬ゲットダイアログ閉じる
        QUEST_RESULT_DROP_DIALOG_CLOSE_LOOP,

        QUEST_RESULT_ADVENTURE_PART_INIT,
        QUEST_RESULT_ADVENTURE_PART_LOOP,
        QUEST_RESULT_ADVENTURE_PART_WAIT,
        QUEST_RESULT_ADVENTURE_FINISH,

        QUEST_FAILED_SCREEN_INIT,
        QUEST_FAILED_SCREEN_LOOP,
        CLOSE_INIT,
        CLOSE_LOOP,
        CLOSE,
        /// <summary>
        /// ERROR_DIALOG has no case in Update. The machine sits idle while the API error dialog is
        /// shown, until the dialog's callback picks the next mode.
        /// </summary>
        ERROR_DIALOG,
        ERROR_FINISH,
    };
    //=========================================================
    // SerializeField
    //=========================================================

    [SerializeField] private MODE m_Mode;
    /// <summary>
    /// Parent for the common background prefab created in DATA_LOAD_INIT.
    /// </summary>
    [SerializeField] private Transform   m_BGLayer;
    /// <summary>
    /// Parent under which the item box dialog, the character level-up dialogs and the new-item
    /// dialog are instantiated at runtime.
    /// </summary>
    [SerializeField] private Transform   m_DialogLayer;
    [SerializeField] private QuestResultScreenCtrl m_QuestResultScreenCtrl;
    [SerializeField] private UserLevelUpDialogCtrl m_UserLevelUpDialogCtrl;
    [SerializeField] private FollowDialogCtrl m_FollowDialogCtrl;
    [SerializeField] private EventPointRewardDialogCtrl m_EventPointRewardDialogCtrl;
    [SerializeField] private RectTransform[]      m_IphonexScaleUIList;

    /// <summary>
    /// Holds one dialog per party member whose level changed, in the order leader, sub1, sub2.
    /// CHARACTER_LEVEL_UP_DIALOG_INIT fills it, and m_ListIndex points at the dialog currently
    /// shown, which OnCharacterLevelUpDialogButton also relies on.
    /// </summary>
    private List<CharaLevelUpDialogCtrl> m_CharaLevelUpDialogCtrlList = new List<CharaLevelUpDialogCtrl>();
    /// <summary>
    /// Created the first time a new item is dropped and reused for every later new item in the same
    /// result. OnDestroy destroys its GameObject.
    /// </summary>
    private NewItemDialogCtrl            m_NewItemDialogCtrl;    //新規アイテム獲得ダイアログ
    /// <summary>
    /// Created in DATA_LOAD_INIT and reused for every long-press on an accessory or item reward
    /// once the screen has reached the completion state.
    /// </summary>
    private ItemBoxDialog m_DropItemDialog;
    /// <summary>
    /// Serves two purposes. SetWait stores the mode to enter after a timed pause here, and the API
    /// states store their own INIT mode here so that HandleError's default branch can resend the
    /// request.
    /// </summary>
    private MODE         m_RecoverMode = MODE.CLOSE_INIT;
    private BaseDebug    m_BaseDebug = new BaseDebug();
    /// <summary>
    /// Starts true, so taps before the first frame-in animation finishes are ignored. Stage INIT
    /// states clear it when input makes sense, and handlers set it again as soon as they accept a
    /// tap, so a second tap in the same stage is dropped.
    /// </summary>
    private bool         m_ClickLock = true;
    private bool         m_CanGoToFollowConfirmation;
    private bool         m_CanGoToNewQuestOpen;
    /// <summary>
    /// Seconds left in the current SetWait pause. UI_WAIT_LOOP decrements it by Time.deltaTime.
    /// </summary>
    private float        m_WaitTime;
    /// <summary>
    /// Shared cursor reused by several stages in turn: record rows 0 to 4, the character level-up
    /// dialog list, sub missions and drop rewards. Each stage resets it to 0 before starting,
    /// except the record stage, which relies on the field's initial 0.
    /// </summary>
    private int          m_ListIndex;
    /// <summary>
    /// Lets a loop tell "not opened yet" apart from "already closed". The flag is set only after a
    /// dialog reports IsOpen, and only then does the loop start waiting for IsClose.
    /// </summary>
    private bool         m_IsOpenDialog = false; //ダイアログを開いたかどうか？

    /// <summary>
    /// Set by a tap on the mission or reward window and reset at the start of each stage. While it
    /// is true, the stage loops drop their SetWait pauses and skip their animations.
    /// </summary>
    private bool         m_IsSkip;   //スキップしたか
    private bool         m_IsGoNext;   //ネクスト処理まで来ているかどうか
    /// <summary>
    /// The five m_IsSkip* flags form a chain: score, user level, character level-up, mission,
    /// reward. The skip handlers act on the first flag in that chain that is still false, so each
    /// tap skips only the stage currently playing.
    /// </summary>
    private bool         m_IsSkipScore; // スコア演出をスキップしたか
    private bool         m_IsSkipUserLevel; // ユーザー経験値演出をスキップしたか
    private bool         m_IsSkipCharaLevelUp; // キャラクター経験値演出をスキップしたか
    private bool         m_IsSkipMission; //ミッション演出スキップしたか
    private bool         m_IsSkipReward; //報酬演出をスキップしたか
    /// <summary>
    /// Set by Run when this quest's adventure was already cleared and the adventure-skip setting is
    /// 1. OnClickNext reads it.
    /// </summary>
    private bool         m_Skipflg;
    private bool         m_IsNewRecordClearTime;     // クリア時間の新記録か
    private bool         m_IsNewRecordMaxCombo;      // 最大コンボ数の新記録か
    private bool         m_IsNewItem; //新規アイテム
    private bool         m_IsFinishedSpineAnim;
    /// <summary>
    /// Progress from 0 to 1 shared by the experience-bonus and copper-coin animations. Each INIT
    /// state resets it before use.
    /// </summary>
    private float        m_Ratio;
    /// <summary>
    /// Index of the first event-point reward not yet shown. EVENT_REWARD_GET_DIALOG_OPEN advances
    /// it by one page at a time.
    /// </summary>
    private int          m_EventRewardIndex;
    /// <summary>
    /// The reward chosen by a long-press. QUEST_RESULT_DROP_DIALOG_OPEN reads it to build the
    /// detail dialog.
    /// </summary>
    private RewardBase          m_SelectReward;
    /// <summary>
    /// Cached result of the CHANGE_DROP_LIST_NUM test. Every drop-display call branches on it
    /// between the icon methods and the RewardItemList methods.
    /// </summary>
    private bool m_IsDispDropList;  //DropRewardList表示に切替えたか
    //=========================================================
    // プロパティ過多なので、バトル成否のプロパティを作成
    //=========================================================
    private bool m_IsFailure
    {
        get
        {
            // Compares the result string reported for the battle with "failure".
            // QUEST_RESULT_API_LOOP uses this, together with m_IsAbort, to skip the whole result
            // display.
            return SVO.m_QuestRegisterBattleVO.m_QuestResult == "failure";    
        }
    }

    private bool m_IsAbort
    {
        get
        {
            // Compares the same result string with "abort".
            return SVO.m_QuestRegisterBattleVO.m_QuestResult == "abort";    
        }
    }

    //=========================================================
    // クラス変数
    //=========================================================
    #region //=== クラス変数 ===
    static private System.Action bul;
    #endregion

    //==================================================
    // 終了
    //==================================================
    void OnDestroy()
    {
        // Clears the list before dropping it. The character level-up dialog objects themselves
        // live under m_DialogLayer.
        m_CharaLevelUpDialogCtrlList.Clear();
        m_CharaLevelUpDialogCtrlList = null;
        m_SelectReward = null;

        // The dialogs below were instantiated at runtime by this class, so their GameObjects are
        // destroyed here with it.
        if(m_NewItemDialogCtrl != null)
        {
            Destroy(m_NewItemDialogCtrl.gameObject);
            m_NewItemDialogCtrl = null;
        }


        if(m_DropItemDialog != null)
        {
            Destroy(m_DropItemDialog.gameObject);
            m_DropItemDialog = null;
        }

        // Releases the voice bank this screen loaded under the VOICE category.
        SA.m_SoundManagerCtrl.UnloadByCategory(Adx2Const.CATEGORY.VOICE);
    }

    //==================================================
    // 開始
    //==================================================
    void Start()
    {
        // Run only sets the START mode. All the actual work happens in the following Update calls.
        Run();

        SA.m_HadoopLogManager.Add("QUEST_RESULT_START");
    }

    /// <summary>
    /// クエストリザルトの記録を保存
    /// </summary>
    private void CheckAndSaveQuestResultRecords()
    {
        // Both flags are reset first because QuestResultScreenCtrl.Init in DATA_LOAD_INIT receives
        // them to mark new records.
        m_IsNewRecordClearTime = false;
        m_IsNewRecordMaxCombo = false;

        // The saved records are one JSON list in player prefs, holding one entry per chapter and
        // quest pair.
        string resultsDatas = PlayerPrefsEx.GetString(OutGameConst.key_QuestRecordDatas, null);
        bool bHaveSavedData = false;
        List<QuestResultRecordVO> dataList = null;
        // If nothing has been saved yet, dataList stays null here, and the block further down
        // creates the list.
        if(!StringExtension.IsNullOrNullStringOrEmpty(resultsDatas))
        {
            dataList = UnityJsonHelper.FromJson<QuestResultRecordVO>(resultsDatas);
            for(int i=0;i<dataList.Count;i++)
            {
                // An entry matches only when both chapter_id and quest_id are equal. At most one
                // entry is updated, because the loop breaks on the first match.
                if(dataList[i].chapter_id == SVO.battle_quest.chapter_id &&
                    dataList[i].quest_id == SVO.battle_quest.quest_id)
                {
                    //クリア時間
                    if(dataList[i].clear_time > SVO.m_QuestRegisterBattleVO.m_ClearTime)
                    {
                        // A lower clear time is better. For example, a stored 120 and a new 95
                        // replace the stored value and flag a new record, while a new 130 leaves
                        // the entry unchanged.
                        dataList[i].clear_time = SVO.m_QuestRegisterBattleVO.m_ClearTime;
                        m_IsNewRecordClearTime = true;
                    }
                    //最大コンボ数
                    if(dataList[i].max_combo < SVO.m_QuestRegisterBattleVO.m_MaxCombo)
                    {
                        // A higher combo is better, so the comparison is the reverse of the
                        // clear-time test. Either value can be a new record on its own.
                        dataList[i].max_combo = SVO.m_QuestRegisterBattleVO.m_MaxCombo;
                        m_IsNewRecordMaxCombo = true;
                    }
                    // Marks that an existing entry was found, so the append below is skipped even
                    // when neither value improved.
                    bHaveSavedData = true;
                    // Stops at the first matching entry, so a second entry for the same quest
                    // would never be compared.
                    break;
                }
            }
        }

        // Reached on the first recorded clear of this quest, or when no saved list existed at all.
        if(!bHaveSavedData)
        {
            if(dataList == null)
            {
                dataList = new List<QuestResultRecordVO>();
            }

            // The first entry for a quest takes this battle's time and combo as they are.
            QuestResultRecordVO newData = new QuestResultRecordVO();
            newData.chapter_id = SVO.battle_quest.chapter_id;
            newData.quest_id = SVO.battle_quest.quest_id;
            newData.clear_time = SVO.m_QuestRegisterBattleVO.m_ClearTime;
            newData.max_combo = SVO.m_QuestRegisterBattleVO.m_MaxCombo;
            dataList.Add(newData);

            // A first entry counts as a new record for both values.
            m_IsNewRecordClearTime = true;
            m_IsNewRecordMaxCombo = true;
        }

        //jsonデータ保存
        PlayerPrefsEx.SetString(OutGameConst.key_QuestRecordDatas,UnityJsonHelper.ToJson<QuestResultRecordVO>(dataList));
        //バグ防止として一応．
        PlayerPrefsEx.Save();
    }

    //==================================================
    // 更新
    //==================================================
    void Update()
    {
        // One case runs per frame. Cases that must wait either break or return, and both simply
        // end this frame's Update.
        switch(m_Mode)
        {
        // Starts the 2D fade-out and immediately begins the result registration, without waiting
        // for the fade.
        case MODE.START:
            SA.m_CommonCanvasCtrl.SetFade2DOut();
            ModeChange(MODE.QUEST_RESULT_API_INIT);
            break;

        case MODE.QUEST_RESULT_API_INIT:
            m_BaseDebug.Log("QUEST_RESULT_API_INIT");
            // Set before the request is sent, so that an error retry from HandleError sends the
            // registration again.
            m_RecoverMode = MODE.QUEST_RESULT_API_INIT;
            QuestProxy.QuestRegister();
            ModeChange(MODE.QUEST_RESULT_API_LOOP);
            break;

        case MODE.QUEST_RESULT_API_LOOP:
            // Polls until the request's callback task reports that it has finished.
            if(!QuestProxy.m_QuestRegister.m_callback_task_finish)
            {
                return;
            }

            //エラーチェック
            if(QuestProxy.m_QuestRegister.GetStatusCode() == 1)
            {
                HandleError(QuestProxy.m_QuestRegister.GetErrorCode());
                break;
            }

            //＊＊＊失敗、中断はチュートリアルの判定してはいけない＊＊＊

            if(m_IsAbort || m_IsFailure)
            {
                // Failed and aborted quests go straight to closing. The tutorial check is
                // deliberately never reached for them.
                ModeChange(MODE.CLOSE_INIT);
                // Restores normal game speed before leaving the screen.
                Time.timeScale = 1.0f;
                break;
            }

            //チュートリアルの進行状況
            if(SVO.battle_quest.m_battle_quest_mast_VO.tutorial_progress > 0)
            {
                // A positive tutorial_progress means this quest advances the tutorial, which is
                // reported before anything else.
                ModeChange(MODE.TUTORIAL_PROGRESS_API_INIT);
                break;
            }

            ModeChange(MODE.DATA_LOAD_INIT);
            break;

        case MODE.TUTORIAL_PROGRESS_API_INIT:
            m_BaseDebug.LogFormat("TUTORIAL_PROGRESS_API_INIT => {0}", SVO.battle_quest.m_battle_quest_mast_VO.tutorial_progress);
            m_RecoverMode = MODE.TUTORIAL_PROGRESS_API_INIT;
            // Sends this quest's tutorial_progress value to the server.
            MemberProxy.TutorialProgress(8001, SVO.battle_quest.m_battle_quest_mast_VO.tutorial_progress, null);
            ModeChange(MODE.TUTORIAL_PROGRESS_API_LOOP);
            break;

        case MODE.TUTORIAL_PROGRESS_API_LOOP:
            // Same polling and error handling as the registration request, with
            // TUTORIAL_PROGRESS_API_INIT as the retry target.
            if(!MemberProxy.m_TutorialProgress.m_callback_task_finish)
            {
                return;
            }

            //エラーチェック
            if(MemberProxy.m_TutorialProgress.GetStatusCode() == 1)
            {
                HandleError(MemberProxy.m_TutorialProgress.GetErrorCode());
                break;
            }

            {
                // Looks up the story scenario played after this battle. Null means the quest has
                // none.
                string scenarioID = AdventureConst.mfGetMainScenarioName(SVO.battle_quest.m_battle_quest_mast_VO, AdventureConst.enBattleScenario.After);
                if (scenarioID != null)
                {
                    //アドベンチャー開始
                    m_QuestResultScreenCtrl.gameObject.SetActive(false);
                    // The change-view loading screen is used only once every tutorial quest is
                    // done. Otherwise the adventure states use the tip loading screen instead.
                    if(SVO.user_data.IsFinishedAllTutorialQuest())
                    {
                        SA.m_ChangeViewLoadingCtrl.OpenRq();
                    }
                    // The tutorial path shows no result display at all and goes straight to the
                    // story part.
                    ModeChange(MODE.QUEST_RESULT_ADVENTURE_PART_INIT);
                }
                else
                {
                    // Without a scenario, the tutorial path ends at once. CloseQuestResult clears
                    // the shared quest data, and CLOSE loads the quest page.
                    CloseQuestResult();
                    ModeChange(MODE.CLOSE);
                }
            }

            break;

        ////================================
        //// データロード
        ////================================
        case MODE.DATA_LOAD_INIT:

            // ゆるふわ追従ダイアログを消す
            m_FollowDialogCtrl.gameObject.SetActive(false);

            {
                //共通背景
                GameObject l_gameObject2 = Instantiate(Resources.Load("CommonUI/CommonBGPrefab")) as GameObject;
                // With worldPositionStays false, the background keeps the prefab's local layout
                // under m_BGLayer.
                l_gameObject2.transform.SetParent(m_BGLayer, false);
            }

            // リストデータ表示を使用するダイアログ作成
            m_DropItemDialog = PrefabHolder.InstantiatePrefabTo<ItemBoxDialog>("itembox/ItemBoxDialogPrefab", m_DialogLayer);
            // Created with no callbacks. The close callback is supplied later through Make, when a
            // reward is long-pressed.
            m_DropItemDialog.Init(null, null);


            // Must run before the screen's Init below, which reads the two new-record flags it
            // sets.
            CheckAndSaveQuestResultRecords();

            // A null drop list counts as the icon layout. For example, 13 rewards give true (list
            // layout) and 5 give false.
            m_IsDispDropList = SVO.m_QuestRegisterResponseVO.drop_reward != null && SVO.m_QuestRegisterResponseVO.drop_reward.Count > CHANGE_DROP_LIST_NUM;

            // After Init, every screen element and drop item is wired to this class's handlers, so
            // all taps go through the m_ClickLock checks.
            m_QuestResultScreenCtrl.Init(m_IsNewRecordClearTime, m_IsNewRecordMaxCombo,SVO.battle_quest);
            // The Next button is wired now but hidden below. It becomes visible only in
            // QUEST_RESULT_COMPLETION_INIT.
            m_QuestResultScreenCtrl.m_NextButton.SetOnPointerClickCallback(OnClickNext);


            //MissionWindowクリック
            m_QuestResultScreenCtrl.m_MissionWindow.SetOnPointerClickCallback(OnClickMissionSkip);
            // Taps on the mission window skip the earlier stages, and taps on the reward window
            // skip missions and rewards. See OnClickMissionSkip and OnClickRewardSkip.
            m_QuestResultScreenCtrl.m_RewardWindow.SetOnPointerClickCallback(OnClickRewardSkip);


            //itemクリック
            m_QuestResultScreenCtrl.SetOnClickDropItem(OnClickDropItem);
            // A short tap on a drop item acts like a tap on the reward window, in both the icon
            // and the list layout.
            m_QuestResultScreenCtrl.SetOnClickDropItemList(OnClickDropItem);

            //ドロップアイテムリストのOnClickすると「NO」でもスキップ動作させるために、マスクにも登録
            m_QuestResultScreenCtrl.SetOnClickRewardItemListMask(OnClickRewardSkip);

            //itemLongPress
            m_QuestResultScreenCtrl.SetOnLongPressDropItem(OnLongPressDropItem);
            // A long press opens the item detail dialog, but only once the screen has reached
            // QUEST_RESULT_COMPLETION_LOOP.
            m_QuestResultScreenCtrl.SetOnLongPressDropItemList(OnLongPressDropItem);

            // m_IsGoNext stays false until completion, so a reward tap cannot trigger Next early.
            m_IsGoNext = false;
            m_QuestResultScreenCtrl.m_NextButton.gameObject.SetActive(false);

            m_EventPointRewardDialogCtrl.Init();
            // This callback closes the event-point dialog. EVENT_REWARD_GET_DIALOG_OPEN later
            // replaces it with one that closes the reward pages instead.
            m_EventPointRewardDialogCtrl.SetCloseButtonCallback( ()=>
                {
                    // The lock stops the close tap from being handled twice. INPUT_WAIT_INIT
                    // clears it once the dialog has opened.
                    if(m_ClickLock){
                        return;
                    }

                    m_ClickLock = true;
                    SA.m_SoundManagerCtrl.PlayCommonSE(1);
                    ModeChange(MODE.EVENT_POINT_GET_DIALOG_CLOSE);
                });

            {
                // The leader's voice key selects which voice bank files the format strings below
                // name.
                string leader_voice_key = SVO.battle_party.leader_chara.voice_key_id;

                // Unloading first makes sure only the current voice bank is registered under the
                // VOICE category.
                SA.m_SoundManagerCtrl.UnloadByCategory(Adx2Const.CATEGORY.VOICE);
                SA.m_SoundManagerCtrl.LoadAsync(Adx2Const.CATEGORY.VOICE,
                                                              VOICE_KEY,
                                                              string.Format(Adx2Const.OUTGAME_VOICE_ACB_FORMAT, leader_voice_key),
                                                              string.Format(Adx2Const.OUTGAME_VOICE_AWB_FORMAT, leader_voice_key),
                                                              false
                                                        );
            }

            // Moves on only after the voice load and the mini character are both ready.
            ModeChange(MODE.DATA_LOAD_LOOP);
            break;

        case MODE.DATA_LOAD_LOOP:
            // Waits on the sound manager's shared loading flag set by LoadAsync.
            if(SA.m_SoundManagerCtrl.m_IsLoading)
            {
                break;
            }

            // The StandPose call must wait until the mini character has finished loading.
            if(!m_QuestResultScreenCtrl.IsLoadMinichara())
            {
                break;
            }
            else
            {
                m_QuestResultScreenCtrl.StandPose();
                ModeChange(MODE.UI_OPEN_INIT);
            }

            break;

        //================================
        // 画面準備処理
        //================================
        case MODE.UI_OPEN_INIT:

            // Starts the fade-out that UI_OPEN_LOOP waits on, and closes any change-view loading
            // screen left from the previous scene.
            SA.m_CommonCanvasCtrl.Fade2DOut();
            SA.m_ChangeViewLoadingCtrl.CloseRq();

            //BGM
            if(!SA.m_SoundManagerCtrl.IsPlayBGMbyName(BGM_NAME))
            {
                // Starts the result BGM only if it is not already playing, so an ongoing track is
                // not restarted.
                SA.m_SoundManagerCtrl.PlayBGM(BGM_NAME);
            }

            // Prepares the user info panel whose animation USER_LEVEL_UP_RENDITION_INIT later
            // runs.
            m_QuestResultScreenCtrl.m_QuestResultUserInfoCtrl.Init();
            ModeChange(MODE.UI_OPEN_LOOP);
            break;

        case MODE.UI_OPEN_LOOP:
            // Waits for the fade to finish before the first frame slides in.
            if(SA.m_CommonCanvasCtrl.IsFade())
            {
                break;
            }

            ModeChange(MODE.USER_LEVEL_UP_FRAME_IN_INIT);
            break;

        //================================
        // ユーザーレベルアップダイアログイン出力
        //================================
        case MODE.USER_LEVEL_UP_FRAME_IN_INIT:
            // Starts the record animation together with frame 0. Frame 1 is the reward frame, used
            // from QUEST_REWARD_SCREEN_INIT on.
            m_QuestResultScreenCtrl.StartRecordAnim();
            // Frame 0 carries the records, the evaluation and the level-up displays. It slides out
            // again in USER_LEVEL_UP_DIALOG_FRAME_OUT_INIT.
            m_QuestResultScreenCtrl.FrameInRq(0);
            ModeChange(MODE.USER_LEVEL_UP_DIALOG_IN_OUT_LOOP);
            break;

        case MODE.USER_LEVEL_UP_DIALOG_IN_OUT_LOOP:
            // Polls until frame 0 reports that it is in.
            if(!m_QuestResultScreenCtrl.IsFrameIn(0))
            {
                return;
            }

            // First point where taps are accepted, so the record count-up can be skipped.
            m_IsSkip = false;
            m_ClickLock = false;

            ModeChange(MODE.USER_RECORD_UPDATE_INIT);
            break;
        
        //================================
        // ユーザー記録アニメスタート
        //================================
        case MODE.USER_RECORD_UPDATE_INIT:
            // Counts up five record rows. With no skip, each row is followed by a 0.2 s pause and
            // the last row by a further 0.3 s, so 5 × 0.2 + 0.3 = 1.3 s. With a skip, the
            // remaining rows finish on consecutive frames.
            if(m_ListIndex >= 5)
            {
                // Reset so that later stages can reuse the shared cursor from 0.
                m_ListIndex = 0;
                if(!m_IsSkip)
                {
                    SetWait(0.3f,MODE.USER_MISSION_EVALUATION_INIT);
                }
                else
                {
                    ModeChange(MODE.USER_MISSION_EVALUATION_INIT);
                }
            }
            else 
            {
                ModeChange(MODE.USER_RECORD_UPDATE_LOOP);
            }
            break;

        case MODE.USER_RECORD_UPDATE_LOOP:
            // Finishes one row's count-up and advances the cursor. INIT then decides whether all
            // five rows are done.
            m_QuestResultScreenCtrl.FinishCountUp(m_ListIndex);
            m_ListIndex++;
            if(!m_IsSkip)
            {
                SetWait(0.2f,MODE.USER_RECORD_UPDATE_INIT);
            }
            else
            {
                ModeChange(MODE.USER_RECORD_UPDATE_INIT);
            }
            break;



        //================================
        // ランク推移評価表示
        //================================
        case MODE.USER_MISSION_EVALUATION_INIT:
            // Starts the rank evaluation display on the result screen.
            m_QuestResultScreenCtrl.EvaluationStart();
            ModeChange(MODE.USER_MISSION_EVALUATION_LOOP);
            break;

        case MODE.USER_MISSION_EVALUATION_LOOP:
            // Polls until the evaluation display reports that it has finished.
            if(!m_QuestResultScreenCtrl.IsEvaluationFinish())
            {
                return;
            }

            // Switches the mini character to its clear pose and replaces any playing voice with
            // the clear voice line.
            m_QuestResultScreenCtrl.ClearPose();
            SA.m_SoundManagerCtrl.StopAllVoice();
            SA.m_SoundManagerCtrl.PlayVoice("v0602", 1f, 1f);

            //イベント専用にする（隊列取得で戦闘回復数を増やす）
            if (SVO.battle_quest != null &&
                SVO.battle_quest_list_type == "E5" &&
                SVO.m_QuestRegisterBattleVO.m_ClearRank == 3)
            {
                // Only battles from the list type "E5" that reach clear rank 3 show this extra
                // dialog before the user level display.
                ModeChange(MODE.ROUND_COUNT_SKIP_DIALOG_OPEN);
            }
            else
            {
                ModeChange(MODE.USER_LEVEL_UP_RENDITION_INIT);
            }

            break;

        //================================
        // イベント専用 隊列後回し返礼ダイアログ開く
        //================================
        case MODE.ROUND_COUNT_SKIP_DIALOG_OPEN:
            // Formats the dialog text with the add_round_cnt value from the server response.
            string text = string.Format(text_mast_Proxy.Get_string("QUEST_RESULT_LEVEL_UP_EVENT_DIALOG_TEXT"), SVO.m_QuestRegisterResponseVO.add_round_cnt);
            // The only way out of this dialog is its OK button. The callback plays the SE,
            // requests the close and moves on to the close states.
            SA.m_CommonDialogCtrl.OpenRq(1, string.Empty, text, false, string.Empty, null, true, text_mast_Proxy.Get_string("TEXT_OK"), () =>
            {
                SA.m_SoundManagerCtrl.PlayCommonSE(1);
                SA.m_CommonDialogCtrl.CloseRq();
                ModeChange(MODE.ROUND_COUNT_SKIP_DIALOG_CLOSE);
            }, false, string.Empty, null, false, true);
            // The OPEN_LOOP state does nothing itself. It is left only when the OK callback above
            // changes the mode.
            ModeChange(MODE.ROUND_COUNT_SKIP_DIALOG_OPEN_LOOP);
            break;
        case MODE.ROUND_COUNT_SKIP_DIALOG_OPEN_LOOP:
            break;

        //================================
        // イベント専用 隊列後回し返礼ダイアログ閉じる
        //================================
        case MODE.ROUND_COUNT_SKIP_DIALOG_CLOSE:
            ModeChange(MODE.ROUND_COUNT_SKIP_DIALOG_CLOSE_LOOP);
            break;
        case MODE.ROUND_COUNT_SKIP_DIALOG_CLOSE_LOOP:
            // Waits until the common dialog reports that it is closed, so the level display does
            // not start under the fading dialog.
            if (SA.m_CommonDialogCtrl.IsClose() == false)
            {
                break;
            }

            ModeChange(MODE.USER_LEVEL_UP_RENDITION_INIT);
            break;

        //================================
        // キャラクターレベルアップ演出
        //================================
        case MODE.USER_LEVEL_UP_RENDITION_INIT:

            // Starts the user info animation that USER_LEVEL_UP_RENDITION_LOOP waits on.
            m_QuestResultScreenCtrl.m_QuestResultUserInfoCtrl.Run();
            m_IsSkip = false;
            m_ClickLock = false;
            // The score stage ends here, so the next mission-window tap skips the user level
            // animation instead.
            m_IsSkipScore = true;
            ModeChange(MODE.USER_LEVEL_UP_RENDITION_LOOP);
            break;

        case MODE.USER_LEVEL_UP_RENDITION_LOOP:
            // Continues once the user info panel stops moving, or at once after a skip tap.
            if((!m_IsSkip)&&(m_QuestResultScreenCtrl.m_QuestResultUserInfoCtrl.m_IsMoving))
            {
                return;
            }

            ModeChange(MODE.USER_LEVEL_UP_DIALOG_INIT);
            break;

        //================================
        // プレイヤーレベルアップ演出
        //================================
        case MODE.USER_LEVEL_UP_DIALOG_INIT:

            // A difference of 0 or less means no rank-up, for example 12 before and 12 after. The
            // dialog is then skipped, and the next skip tap applies to the user level again.
            if(SVO.m_QuestRegisterResponseVO.rank_after - SVO.m_QuestRegisterResponseVO.rank_before <= 0)
            {
                m_IsSkip = false;
                m_ClickLock = false;
                m_IsSkipUserLevel = false;
                ModeChange(MODE.CHARACTER_EXP_BONUS_RENDITION_INIT);

            }
            else
            {
                // The dialog's button callback is OnUserRankUpDialogButton, which closes it.
                m_UserLevelUpDialogCtrl.Init(OnUserRankUpDialogButton,null,true);
                m_UserLevelUpDialogCtrl.SetUseCustomSE(true);
                m_UserLevelUpDialogCtrl.Setup();
                m_ClickLock = false ;
                // Cleared so that USER_LEVEL_UP_DIALOG_LOOP first waits for this dialog to open
                // before it waits for it to close.
                m_IsOpenDialog = false;

                SA.m_SoundManagerCtrl.StopAllVoice();
                // Stops the current voice and plays the level-up voice after
                // OutGameConst.UserLevelUpVoiceDelayTime, through a coroutine.
                StartCoroutine(SA.m_SoundManagerCtrl.PlayVoiceDelay(OutGameConst.UserLevelUpVoiceDelayTime, "v0604"));
                ModeChange(MODE.USER_LEVEL_UP_DIALOG_LOOP);
            }
            break;

        case MODE.USER_LEVEL_UP_DIALOG_LOOP:
            // Two-phase wait: first until the dialog reports open, then until it reports closed.
            // Checking IsClose alone could pass before the dialog ever opened.
            if(m_IsOpenDialog == false && m_UserLevelUpDialogCtrl.IsOpen())
            {
                m_IsOpenDialog = true;
            }

            if(m_IsOpenDialog == false)
            {
                break;
            }
            

            if(m_UserLevelUpDialogCtrl.IsClose() == false)
            {
                return;
            }

            // The dialog has been closed, so the next skip tap applies to the user level stage
            // again.
            m_IsSkipUserLevel = false;

            ModeChange(MODE.CHARACTER_EXP_BONUS_RENDITION_INIT);
            break;


        //================================
        // キャラクター経験値ボーナス演出
        //================================
        case MODE.CHARACTER_EXP_BONUS_RENDITION_INIT:

            // HasExpBonus decides whether the experience-bonus animation plays at all.
            if(m_QuestResultScreenCtrl.HasExpBonus()) // 経験値ボーナスがあるか?
            {
                m_Ratio = 0.0f;
                m_QuestResultScreenCtrl.OpenCharacterExpBonusAnimation();
                ModeChange(MODE.CHARACTER_EXP_BONUS_RENDITION_LOOP);
            }
            else
            {
                // Marks the user level stage as done, so the next skip tap goes to the character
                // level-up stage.
                m_IsSkipUserLevel = true;
                ModeChange( MODE.CHARACTER_LEVEL_UP_RENDITION_INIT );
                break;
            }

            break;

        case MODE.CHARACTER_EXP_BONUS_RENDITION_LOOP:

            // Fills at twice the frame time, so it reaches 1 in about 0.5 s. At 60 fps that is
            // about 0.033 per frame, or about 30 frames.
            m_Ratio += Time.deltaTime * 2.0f;  // 経験値ボーナス演出で利用　0.5秒かけて１００%

            // Clamps the value to 1 and queues FINISH after a 0.5 s pause. The call below still
            // runs this frame with exactly 1, so the animation ends on its final value.
            if(m_Ratio >= 1.0f)
            {
                m_Ratio = 1.0f;
                SetWait(0.5f,MODE.CHARACTER_EXP_BONUS_RENDITION_FINISH);
            }

            m_QuestResultScreenCtrl.RunCharacterAddExpBonusAnimation(m_Ratio);
            break;

        case MODE.CHARACTER_EXP_BONUS_RENDITION_FINISH:

            // Closes the bonus animation and marks the user level stage as done, so skip taps now
            // target the character experience gauges.
            m_QuestResultScreenCtrl.CloseCharacterExpBonusAnimation();
            m_IsSkipUserLevel = true;
            ModeChange(MODE.CHARACTER_LEVEL_UP_RENDITION_INIT);
            break;



        //================================
        // キャラクターレベルアップ演出
        //================================
        case MODE.CHARACTER_LEVEL_UP_RENDITION_INIT:
            // Starts the experience gauges that CHARACTER_LEVEL_UP_RENDITION_LOOP waits on.
            m_QuestResultScreenCtrl.RunCharacterExpGaugeAnimation();
            m_IsSkip = false;
            m_ClickLock = false;
            ModeChange(MODE.CHARACTER_LEVEL_UP_RENDITION_LOOP);
            break;

        case MODE.CHARACTER_LEVEL_UP_RENDITION_LOOP:
            // Waits until every gauge has finished, unless a tap set m_IsSkip.
            if((!m_IsSkip)&&(!m_QuestResultScreenCtrl.m_IsCharaExpGaugeAllFinished))
            {
                return;
            }

            if(!m_IsSkip)
            {
                SetWait(0.3f,MODE.CHARACTER_LEVEL_UP_DIALOG_INIT);
            }
            else
            {
                ModeChange(MODE.CHARACTER_LEVEL_UP_DIALOG_INIT);
            }
            break;

        //================================
        // 各キャラクターレベルアップ表示
        //================================
        case MODE.CHARACTER_LEVEL_UP_DIALOG_INIT:

            // The order of this array decides the order of the level-up dialogs: leader, then
            // sub1, then sub2.
            string[] charaIdList = new string[]{
                SVO.battle_party.leader_chara_id,
                SVO.battle_party.sub1_chara_id,
                SVO.battle_party.sub2_chara_id
            };

            for(int i = 0;i < charaIdList.Length;i++)
            {
                // Finds the response entry for each party member. The break below stops at the
                // first matching entry, whether or not that member levelled up.
                foreach( CharaGrowthPatternResponseVO charaGrowthPatternResponseVO in SVO.m_QuestRegisterResponseVO.party )
                {
                    if(charaIdList[i] != charaGrowthPatternResponseVO.chara_id)
                        {continue;}

                    // Any change in level, level_after minus level_before not equal to 0, gets a
                    // dialog.
                    if(charaGrowthPatternResponseVO.level_after - charaGrowthPatternResponseVO.level_before != 0)
                    {
                        CharaLevelUpDialogCtrl charaLevelUpDialogCtrl = PrefabHolder.InstantiatePrefabTo<CharaLevelUpDialogCtrl>("CommonUI/CharaLevelUpDialogPrefab",m_DialogLayer);
                        // Kept inactive until its turn. CHARACTER_LEVEL_UP_DIALOG_IMAGE_LOAD_LOOP
                        // activates the dialogs one at a time.
                        charaLevelUpDialogCtrl.gameObject.SetActive(false);
                        charaLevelUpDialogCtrl.Init(OnCharacterLevelUpDialogButton,null,false);
                        // The second argument comes from the response's IsOpenTargetCharaStory for
                        // this character.
                        charaLevelUpDialogCtrl.SetUp(charaGrowthPatternResponseVO,SVO.m_QuestRegisterResponseVO.IsOpenTargetCharaStory(charaGrowthPatternResponseVO.chara_id));
                        m_CharaLevelUpDialogCtrlList.Add(charaLevelUpDialogCtrl);
                    }
                    break;
                }
            }

            // No one levelled up. Input is locked, the character stage is marked as skipped, and
            // frame 0 slides out after 0.2 s.
            if(m_CharaLevelUpDialogCtrlList.Count == 0)
            {
                m_ClickLock = true;
                m_IsSkipCharaLevelUp = true;
                SetWait(0.2f,MODE.USER_LEVEL_UP_DIALOG_FRAME_OUT_INIT);
                break;
            }

            m_ListIndex =0;

            // A loading overlay covers the voice load. IMAGE_LOAD_LOOP closes it once the sound
            // manager is no longer loading.
            SA.m_APILoadingCtrl.OpenRq();

            SA.m_SoundManagerCtrl.UnloadByCategory(Adx2Const.CATEGORY.VOICE);

            //キャラIDからボイスキーを取得
            string voice_key = m_CharaLevelUpDialogCtrlList[0].character_Id;
            // Falls back to the raw character id as the voice key when the character is not in the
            // list.
            CharaVO chara_vo = SVO.chara_list.GetCharaVOByCharaId(m_CharaLevelUpDialogCtrlList[0].character_Id);
            if (chara_vo != null)
            {
                voice_key = chara_vo.voice_key_id;
            }

            SA.m_SoundManagerCtrl.LoadAsync(Adx2Const.CATEGORY.VOICE,
                                                          VOICE_KEY,
                                                          string.Format(Adx2Const.OUTGAME_VOICE_ACB_FORMAT, voice_key),
                                                          string.Format(Adx2Const.OUTGAME_VOICE_AWB_FORMAT, voice_key),
                                                          false
                                                    );

            // Goes straight to IMAGE_LOAD_LOOP. The INIT member of that pair is not used here.
            ModeChange(MODE.CHARACTER_LEVEL_UP_DIALOG_IMAGE_LOAD_LOOP);
            break;

        case MODE.CHARACTER_LEVEL_UP_DIALOG_IMAGE_LOAD_LOOP:
            // While the cursor is still inside the list, shows the next dialog. Past the end, it
            // moves on to frame-out.
            if(m_CharaLevelUpDialogCtrlList.Count > m_ListIndex)
            {
                // Waits for the voice bank before closing the overlay, so the level-up voice below
                // can play.
                if(SA.m_SoundManagerCtrl.m_IsLoading)
                {
                    break;
                }

                SA.m_APILoadingCtrl.CloseRq();
                // Even after the overlay has closed, the dialog is not shown until its own content
                // has finished loading. This state is polled again until it has.
                if(m_CharaLevelUpDialogCtrlList[m_ListIndex].IsLoadCompleted())
                {
                    // Cleared so that CHARACTER_LEVEL_UP_DIALOG_LOOP waits for this particular
                    // dialog to open.
                    m_IsOpenDialog = false;
                    m_CharaLevelUpDialogCtrlList[m_ListIndex].gameObject.SetActive(true);
                    m_CharaLevelUpDialogCtrlList[m_ListIndex].OpenRq();
                    m_CharaLevelUpDialogCtrlList[m_ListIndex].SetUseCustomSE(true);

                    SA.m_SoundManagerCtrl.StopAllVoice();
                    // Replaces the current voice with the character level-up voice after
                    // OutGameConst.CharaLevelUpVoiceDelayTime, and plays the status-up SE at once.
                    StartCoroutine(SA.m_SoundManagerCtrl.PlayVoiceDelay(OutGameConst.CharaLevelUpVoiceDelayTime, "v0605"));

                    SA.m_SoundManagerCtrl.PlaySE(OutGameConst.se_QuestResultStatusUp, 1f, 1.0f);
                    ModeChange(MODE.CHARACTER_LEVEL_UP_DIALOG_LOOP);
                    break;
                }
            }
            else
            {
                // All dialogs are done. Input is locked, the character stage is marked as skipped,
                // and frame 0 slides out.
                m_ClickLock = true;
                m_IsSkipCharaLevelUp = true;
                ModeChange(MODE.USER_LEVEL_UP_DIALOG_FRAME_OUT_INIT);
            }



            break;

        case MODE.CHARACTER_LEVEL_UP_DIALOG_LOOP:
            // Records that the current dialog has opened. The rest of the state waits on this
            // flag.
            if(m_CharaLevelUpDialogCtrlList[m_ListIndex].IsOpen())
            {
                m_IsOpenDialog = true;
            }

            if(m_IsOpenDialog == false)
            {
                break;
            }

            // Moves on only when IsAnimate reports true for the current dialog.
            if(!m_CharaLevelUpDialogCtrlList[m_ListIndex].IsAnimate())
            {
                break;
            }

            // Hides the finished dialog and advances the shared cursor.
            // OnCharacterLevelUpDialogButton then targets the next dialog.
            m_CharaLevelUpDialogCtrlList[m_ListIndex].gameObject.SetActive(false);
            m_ListIndex++;

            // Starts loading the next character's voice bank while the 0.2 s pause runs, under the
            // same overlay as the first dialog.
            if(m_CharaLevelUpDialogCtrlList.Count > m_ListIndex)
            {
                SA.m_APILoadingCtrl.OpenRq();

                SA.m_SoundManagerCtrl.UnloadByCategory(Adx2Const.CATEGORY.VOICE);

                //キャラIDからボイスキーを取得
                string voice_key_loop = m_CharaLevelUpDialogCtrlList[m_ListIndex].character_Id;
                CharaVO chara_vo_loop = SVO.chara_list.GetCharaVOByCharaId(m_CharaLevelUpDialogCtrlList[m_ListIndex].character_Id);
                if (chara_vo_loop != null)
                {
                    voice_key_loop = chara_vo_loop.voice_key_id;
                }

                SA.m_SoundManagerCtrl.LoadAsync(Adx2Const.CATEGORY.VOICE,
                                                              VOICE_KEY,
                                                              string.Format(Adx2Const.OUTGAME_VOICE_ACB_FORMAT, voice_key_loop),
                                                              string.Format(Adx2Const.OUTGAME_VOICE_AWB_FORMAT, voice_key_loop),
                                                              false
                                                        );
            }
            // Used after every dialog, the last one included. After the last, IMAGE_LOAD_LOOP
            // finds the cursor past the end and moves on to frame-out.
            SetWait(0.2f,MODE.CHARACTER_LEVEL_UP_DIALOG_IMAGE_LOAD_LOOP);
            break;

        //================================
        // ユーザーレベルアップダイアログアウト出力
        //================================
        case MODE.USER_LEVEL_UP_DIALOG_FRAME_OUT_INIT:
            // Slides frame 0 out. FRAME_OUT_LOOP polls until it is no longer in.
            m_QuestResultScreenCtrl.FrameOutRq(0);
            ModeChange(MODE.USER_LEVEL_UP_DIALOG_FRAME_OUT_LOOP);
            break;

        case MODE.USER_LEVEL_UP_DIALOG_FRAME_OUT_LOOP:
            // Waits while frame 0 still reports that it is in.
            if(m_QuestResultScreenCtrl.IsFrameIn(0))
            {
                break;
            }

            ModeChange(MODE.QUEST_REWARD_SCREEN_INIT);
            break;

        //================================
        // リザルト画面枠表示
        //================================
        case MODE.QUEST_REWARD_SCREEN_INIT:

            // Frame 1 carries the first-clear display, the missions and the rewards.
            m_QuestResultScreenCtrl.FrameInRq(1);

            //報酬数が12個以下ならここで生成、表示方法をアイコン群にしてスクロールを制御する
            m_QuestResultScreenCtrl.CreateRewardItems(m_IsDispDropList);
            m_QuestResultScreenCtrl.AdjustRewardItems(m_IsDispDropList);
            


            ModeChange(MODE.QUEST_REWARD_SCREEN_LOOP);
            break;

        case MODE.QUEST_REWARD_SCREEN_LOOP:
            // Waits until frame 1 reports that it is in.
            if(!m_QuestResultScreenCtrl.IsFrameIn(1))
            {
                break;
            }

            ModeChange(MODE.QUEST_FIRST_CLEAR_INIT);
            break;

        //================================
        // ファーストクリックダイアログ出力
        //================================
        case MODE.QUEST_FIRST_CLEAR_INIT:
            // FirstClearOpen reports whether a first-clear display was opened. The SE plays only
            // in that case.
            if(m_QuestResultScreenCtrl.FirstClearOpen())
            {
                SA.m_SoundManagerCtrl.PlaySE(OutGameConst.se_QuestClearMission,1f,1.0f);
            }
            // Taps are accepted again, so the missions can be skipped.
            m_IsSkip = false;
            m_ClickLock = false;
            ModeChange(MODE.QUEST_FIRST_CLEAR_LOOP);
            break;

        case MODE.QUEST_FIRST_CLEAR_LOOP:
            // Resets the shared cursor for the sub missions that follow.
            m_ListIndex = 0;

            if(!m_IsSkip)
            {
                // With no skip, waits 0.12 s before the first sub mission. After a skip, continues
                // on the same frame.
                SetWait(0.12f,MODE.MISSION_RESULT_DIALOG_INIT);
                break;
            }
            else
            {
                ModeChange(MODE.MISSION_RESULT_DIALOG_INIT);
            }
            break;

        //================================
        // ミッション結果ダイアログ出力
        //================================
        case MODE.MISSION_RESULT_DIALOG_INIT:
            // When the cursor reaches the number of mission entries, the state waits for the
            // result screen's IsSubMissionOpen for the last index before moving on.
            if(m_ListIndex >= SVO.m_QuestRegisterBattleVO.m_MissionClear.Count)
            {
                //サブ全てを取れなかったら
                if(!m_QuestResultScreenCtrl.IsSubMissionOpen(m_ListIndex-1))
                {
                    break;
                }

                m_IsSkip = false;
                m_ClickLock = false;
                // Missions are done, so the next reward-window tap skips the drop rewards instead.
                m_IsSkipMission = true;
                ModeChange(MODE.GET_COPPER_COIN_BONUS_INIT);
                break;
            }

            // SubMissionOpen reports whether a mission was opened for this index. The clear SE
            // plays only then.
            if(m_QuestResultScreenCtrl.SubMissionOpen(m_ListIndex))
            {
                SA.m_SoundManagerCtrl.PlaySE(OutGameConst.se_QuestClearMission,1f,1.0f);
            }

            ModeChange(MODE.MISSION_RESULT_DIALOG_LOOP);
            break;

        case MODE.MISSION_RESULT_DIALOG_LOOP:
            m_BaseDebug.Log("MISSION_RESULT_DIALOG_LOOP");
            // Advances to the next mission, with a 0.12 s pause unless skipped. For example, three
            // missions take about 0.36 s without skipping.
            m_ListIndex++;

            if(!m_IsSkip)
            {
                SetWait(0.12f,MODE.MISSION_RESULT_DIALOG_INIT);
            }
            else
            {
                ModeChange(MODE.MISSION_RESULT_DIALOG_INIT);
            }

            break;

        //================================
        // コッパーコインのランダムGETエフェクト
        //================================
        case MODE.GET_COPPER_COIN_BONUS_INIT:
            // Only runs the coin animation when the result screen reports a copper coin bonus.
            // Otherwise the state goes straight to FINISH.
            if(m_QuestResultScreenCtrl.IsExistCopperCoinBonus())
            {
                m_Ratio = 0.0f;
                m_QuestResultScreenCtrl.RunCopperCoinBonus();
                ModeChange(MODE.GET_COPPER_COIN_BONUS_LOOP);
            }
            else
            {
                ModeChange(MODE.GET_COPPER_COIN_BONUS_FINISH);
                break;
            }
            break;

        case MODE.GET_COPPER_COIN_BONUS_LOOP:
            
            // Same rate as the experience bonus: the value reaches 1 after about 0.5 s of frames.
            m_Ratio += Time.deltaTime * 2.0f;  // コインボーナス演出で利用　0.5秒かけて１００%

            if(m_Ratio >= 1.0f)
            {
                m_Ratio = 1.0f;
                // Unlike the experience bonus, there is no pause here. AddCopperCoinBonus still
                // runs this frame with the clamped value 1.
                ModeChange(MODE.GET_COPPER_COIN_BONUS_FINISH);
            }

            m_QuestResultScreenCtrl.AddCopperCoinBonus(m_Ratio);

            break;

        case MODE.GET_COPPER_COIN_BONUS_FINISH:
            //================================
            // リザルトドロップ効果
            //================================
            if(SVO.m_QuestRegisterResponseVO.drop_reward.Count == 0)
            {
                // With no drops, the reward stage is marked as skipped and the event-point dialog,
                // or else the follow offer, comes after 1 s.
                m_IsSkipReward = true;
                if (SVO.m_QuestRegisterResponseVO.GotEventPoint() > 0)
                {
                    SetWait(1.0f, MODE.EVENT_POINT_GET_DIALOG_OPEN);
                }
                else
                {
                    SetWait(1.0f, MODE.FOLLOW_DIALOG_INIT);
                }
            }
            else 
            {
                // Prepares the drop sequence: the spine-finished flag and the cursor over
                // drop_reward.
                m_IsFinishedSpineAnim = false;
                m_ListIndex = 0;
                SetWait(0.1f,MODE.RESULT_ACQUISITION_ITEM_DIALOG_INIT);
            }
           
            break;

        //================================
        // リザルトドロップ表示
        //================================
        case MODE.RESULT_ACQUISITION_ITEM_DIALOG_INIT:
            
            // Runs after the last drop has been shown. It ends the sequence with the same 1 s
            // branch as the no-drop case.
            if(SVO.m_QuestRegisterResponseVO.drop_reward.Count <= m_ListIndex)
            {
                //ドロップダイアログ終了
                m_IsSkipReward = true;
                if (SVO.m_QuestRegisterResponseVO.GotEventPoint() > 0)
                {
                    SetWait(1.0f, MODE.EVENT_POINT_GET_DIALOG_OPEN);
                }
                else
                {
                    SetWait(1.0f, MODE.FOLLOW_DIALOG_INIT);
                }

                //一覧リストモードの場合スクロール調整必要
                if(m_IsDispDropList)
                {
                    // In the list layout, RewardItemListEnable is called once all rows have been
                    // revealed.
                    m_QuestResultScreenCtrl.RewardItemListEnable();
                }
                break;
            }
            //ドロップアイテム情報を取得
            RewardBase drop_reward = SVO.m_QuestRegisterResponseVO.drop_reward[m_ListIndex];

            //itemボックスタイプを指定
            m_IsNewItem = SVO.m_IsNewRewardItems[m_ListIndex];

            //通常箱の場合新規獲得はしない
            if(drop_reward.IsNormalRarity())
            {
                // Rewards of normal rarity never show the new-item presentation, even when marked
                // new in m_IsNewRewardItems.
                m_IsNewItem = false;
            }

            

            //============＊＊＊獲得音再生＊＊＊============
            //宝箱音
            if(!m_IsSkip)
            {
                // Chest sound: box_rarity 3 gets the rare open SE, and every other value the
                // normal one. No chest sound plays while skipping.
                if(drop_reward.box_rarity == 3)
                {
                    SA.m_SoundManagerCtrl.PlaySE(OutGameConst.treasureBoxOpenSE_Rare,1f,1.0f);
                }
                else
                {
                    SA.m_SoundManagerCtrl.PlaySE(OutGameConst.treasureBoxOpenSE_Normal,1f,1.0f);
                }
            }
            //獲得音
            if(m_IsNewItem)
            {
                //新規獲得品なら、新規獲得演出起動
                if(!m_IsDispDropList)
                {
                    // New items get the new-reward open effect. When its spine animation ends, the
                    // callback plays the new-item SE and sets m_IsFinishedSpineAnim.
                    m_QuestResultScreenCtrl.NewRewardOpen(m_ListIndex);
                    m_QuestResultScreenCtrl.RewardItemSetCallbackFinishedSpine(m_ListIndex,()=>
                    {
                        SA.m_SoundManagerCtrl.PlaySE(OutGameConst.rewardGetSE_NewItem,1f,1.0f);
                        m_IsFinishedSpineAnim = true;
                    });
                }
                else
                {
                    m_QuestResultScreenCtrl.RewardItemListNewRewardOpen(m_ListIndex);
                    m_QuestResultScreenCtrl.RewardItemListSetCallbackFinishedSpine(m_ListIndex,()=>
                    {
                        SA.m_SoundManagerCtrl.PlaySE(OutGameConst.rewardGetSE_NewItem,1f,1.0f);
                        m_IsFinishedSpineAnim = true;
                    });
                }


                // Instantiated only once. Later new items reuse it after Init and CreateRewardItem
                // are called again.
                if(m_NewItemDialogCtrl == null)
                {
                    m_NewItemDialogCtrl = PrefabHolder.InstantiatePrefabTo<NewItemDialogCtrl>("CommonUI/NewItemDialogPrefab", m_DialogLayer);
                }

                m_NewItemDialogCtrl.Init(OnNewItemDialog, null, false);
                m_NewItemDialogCtrl.CreateRewardItem(drop_reward);
                // Records the reward id through LocalDataManager.SaveGotUserRewardList before the
                // dialog is shown.
                LocalDataManager.SaveGotUserRewardList(drop_reward.m_RewardId);
                // FADE_INIT waits for the new-reward effect to finish. FADE_LOOP then opens the
                // new-item dialog, and the normal drop loop takes over.
                ModeChange(MODE.RESULT_OPEN_ACQUISITION_ITEM_FADE_INIT);
            }
            else
            {
                if(!m_IsDispDropList)
                {
                    //通常獲得ダイアログ出力
                    m_QuestResultScreenCtrl.RewardItemOpen(m_ListIndex);
                    // OnDropRewardCallbackFinishedSpine plays a sound by reward type and sets
                    // m_IsFinishedSpineAnim, which the drop loop waits on.
                    m_QuestResultScreenCtrl.RewardItemSetCallbackFinishedSpine(m_ListIndex,OnDropRewardCallbackFinishedSpine);
                }
                else
                {
                    m_QuestResultScreenCtrl.RewardItemListOpen(m_ListIndex);
                    m_QuestResultScreenCtrl.RewardItemListSetCallbackFinishedSpine(m_ListIndex,OnDropRewardCallbackFinishedSpine);
                }

                // Ordinary drops skip the new-item dialog states and go straight to the loop that
                // waits for the animation.
                ModeChange(MODE.RESULT_ACQUISITION_ITEM_DIALOG_LOOP);

            }
            break;

        case MODE.RESULT_ACQUISITION_ITEM_DIALOG_LOOP:
            //新規アイテムのみ
            if(m_IsNewItem && m_IsOpenDialog == false)
            {
                // For new items only: the loop does not go on until the new-item dialog has opened
                // at least once.
                if(m_NewItemDialogCtrl.IsOpen())
                {
                    m_IsOpenDialog = true;
                }

                if(m_IsOpenDialog == false)
                {
                    break;
                }
            }

            //新規アイテムのみ
            if(m_IsNewItem && m_NewItemDialogCtrl.IsClose() == false)
            {
                // Then the loop waits for the same dialog to close through OnNewItemDialog.
                break;
            }
            // Without a skip, waits for the spine animation callback. With a skip, forces the
            // current item's animation to its end instead.
            if(!m_IsSkip)
            {
                //スパインアニメ終了を待つ
                if(!m_IsFinishedSpineAnim)
                {
                    break;
                }
            }
            else
            {
                if(!m_IsDispDropList)
                {
                    m_QuestResultScreenCtrl.DropItemAnimSkip(m_ListIndex);
                }
                else
                {
                    m_QuestResultScreenCtrl.RewardItemListAnimSkip(m_ListIndex);
                }
            }

            // Moves on to the next drop. In the list layout, the scroll position follows the new
            // index.
            m_ListIndex++;

            //一覧表示なら次の表示有無状態にする
            if(m_IsDispDropList)
            {
                m_QuestResultScreenCtrl.RewardItemListSetScrollPos(m_ListIndex);
            }

            // Cleared so that the next drop waits for its own spine callback.
            m_IsFinishedSpineAnim = false;
            ModeChange(MODE.RESULT_ACQUISITION_ITEM_DIALOG_INIT);
            break;

        case MODE.RESULT_OPEN_ACQUISITION_ITEM_FADE_INIT:
            // Waits for the new-reward effect of whichever layout is in use before the dialog
            // appears over it.
            if(!m_IsDispDropList)
            {
                if(!m_QuestResultScreenCtrl.IsFinishNewEffect())
                {
                    break;
                }
            }
            else
            {
                if(!m_QuestResultScreenCtrl.IsFinishRewardItemListNewEffect())
                {
                    break;
                }
            }

            ModeChange(MODE.RESULT_OPEN_ACQUISITION_ITEM_FADE_LOOP);
            break;

        case MODE.RESULT_OPEN_ACQUISITION_ITEM_FADE_LOOP:
            // Cleared before OpenRq, so that RESULT_ACQUISITION_ITEM_DIALOG_LOOP waits for this
            // opening rather than seeing a stale flag.
            m_IsOpenDialog = false;
            m_NewItemDialogCtrl.OpenRq();
            ModeChange(MODE.RESULT_ACQUISITION_ITEM_DIALOG_LOOP);
            break;


        //================================
        // イベントポイント獲得ダイアログ表示
        //================================
        case MODE.EVENT_POINT_GET_DIALOG_OPEN:
            // Scans every event chapter. If several contain the battle's chapter, the last one in
            // the list sets isGetAll.
            bool isGetAll = false;
            for (int i = 0; i < SVO.event_chapters.Count; i++)
            {
                // バトル対象のイベントチャプターか
                if(SVO.event_chapters[i].IsExistQuestListByChapterId(SVO.battle_quest.chapter_id) 
                && SVO.event_chapters[i].event_point_rewards != null 
                && SVO.event_chapters[i].event_point_rewards.Count > 0)
                {
                    // "All received" is taken from the received flag of the chapter's last point
                    // reward.
                    int last_reward_index = SVO.event_chapters[i].event_point_rewards.Count-1;
                    isGetAll = SVO.event_chapters[i].event_point_rewards[last_reward_index].received;
                }
            }

            // View mode 0 shows the point total. Mode 1, set after the close, shows reward pages.
            m_EventPointRewardDialogCtrl.SetViewMode(0);
            m_EventPointRewardDialogCtrl.SetPoint(isGetAll);
            m_EventPointRewardDialogCtrl.OpenRq();
            ModeChange(MODE.EVENT_POINT_GET_DIALOG_OPEN_LOOP);
            break;

        case MODE.EVENT_POINT_GET_DIALOG_OPEN_LOOP:
            // Input unlocks only once the dialog is fully open. The close callback registered in
            // DATA_LOAD_INIT then moves the mode on.
            if(!m_EventPointRewardDialogCtrl.IsOpen())
            {
                break;
            }
            ModeChange(MODE.INPUT_WAIT_INIT);
            break;

        //================================
        // イベントポイント獲得ダイアログ閉じる
        //================================
        case MODE.EVENT_POINT_GET_DIALOG_CLOSE:
            m_EventPointRewardDialogCtrl.CloseRq();
            ModeChange(MODE.EVENT_POINT_GET_DIALOG_CLOSE_LOOP);
            break;

        case MODE.EVENT_POINT_GET_DIALOG_CLOSE_LOOP:
            // Waits for the close animation before either reopening in reward mode or moving on.
            if(!m_EventPointRewardDialogCtrl.IsClose())
            {
                break;
            }

            // 達成報酬があればダイアログを開く
            if (SVO.m_QuestRegisterResponseVO.event_point_reward.Count > 0)
            {
                // Only when the server granted rewards for reaching point thresholds. Otherwise
                // the follow offer comes next.
                m_EventPointRewardDialogCtrl.SetViewMode(1);
                ModeChange(MODE.EVENT_REWARD_GET_DIALOG_OPEN);
            }
            else
            {
                ModeChange(MODE.FOLLOW_DIALOG_INIT);
            }
            break;

        //================================
        // イベント報酬獲得ダイアログ表示
        //================================
        case MODE.EVENT_REWARD_GET_DIALOG_OPEN:
            // Pages through the rewards. For example, with 7 rewards and a page size of 3, pages
            // hold 3, 3 and 1, and the index moves 0 → 3 → 6 → 7.
            int remaining = SVO.m_QuestRegisterResponseVO.event_point_reward.Count - m_EventRewardIndex;
            if (remaining > m_EventPointRewardDialogCtrl.MaxViewRewardCount())
            {
                m_EventPointRewardDialogCtrl.SetReward( m_EventRewardIndex, m_EventPointRewardDialogCtrl.MaxViewRewardCount() );
                m_EventRewardIndex += m_EventPointRewardDialogCtrl.MaxViewRewardCount();
            }
            else
            {
                m_EventPointRewardDialogCtrl.SetReward( m_EventRewardIndex, remaining );
                m_EventRewardIndex += remaining;
            }
            // Replaces the close callback, so that closing a page leads to the reward close states
            // rather than the point close states.
            m_EventPointRewardDialogCtrl.SetCloseButtonCallback( ()=>
                {
                    if(m_ClickLock){
                        return;
                    }
                    m_ClickLock = true;
                    SA.m_SoundManagerCtrl.PlayCommonSE(1);
                    ModeChange(MODE.EVENT_REWARD_GET_DIALOG_CLOSE);
                });
            // Reopens the same dialog controller for each page. INPUT_WAIT_INIT unlocks the close
            // button once the page is open.
            m_EventPointRewardDialogCtrl.OpenRq();
            ModeChange(MODE.EVENT_REWARD_GET_DIALOG_OPEN_LOOP);
            break;

        case MODE.EVENT_REWARD_GET_DIALOG_OPEN_LOOP:
            if(!m_EventPointRewardDialogCtrl.IsOpen())
            {
                break;
            }
            ModeChange(MODE.INPUT_WAIT_INIT);
            break;

        //================================
        // イベント報酬獲得ダイアログ閉じる
        //================================
        case MODE.EVENT_REWARD_GET_DIALOG_CLOSE:
            m_EventPointRewardDialogCtrl.CloseRq();
            ModeChange(MODE.EVENT_REWARD_GET_DIALOG_CLOSE_LOOP);
            break;

        case MODE.EVENT_REWARD_GET_DIALOG_CLOSE_LOOP:
            // After a page has closed, shows the next page until the index reaches the reward
            // count.
            if (m_EventRewardIndex >= SVO.m_QuestRegisterResponseVO.event_point_reward.Count)
            {
                ModeChange(MODE.FOLLOW_DIALOG_INIT);
            }
            else
            {
                ModeChange(MODE.EVENT_REWARD_GET_DIALOG_OPEN);
            }
            break;

        //================================
        // ゆるふわ追従ダイアログ処理
        //================================
        case MODE.FOLLOW_DIALOG_INIT:

            // The follow offer appears only when the response says the helper can be followed.
            if(!SVO.m_QuestRegisterResponseVO.helper_can_follow)
            {
                ModeChange(MODE.CHECK_CLEAR_ALL_QUEST_INIT);
                break;
            }

            m_FollowDialogCtrl.gameObject.SetActive(true);
            // The two callbacks set the flags that FOLLOW_DIALOG_LOOP polls, so the follow request
            // and the new-quest check both start from the Update loop.
            m_FollowDialogCtrl.Init(OnFollowDialogButton,OnFollowConfirmationDialogButton,true);
            m_ClickLock = false;

            ModeChange(MODE.FOLLOW_DIALOG_LOOP);
            break;

        case MODE.FOLLOW_DIALOG_LOOP:
            //リザルト画面に行く
            if(m_CanGoToFollowConfirmation)
            {
                // Both flags are checked on the same frame. If both are true, the second
                // ModeChange wins and the follow request is skipped.
                ModeChange(MODE.FOLLOW_API_INIT);
            }
            if(m_CanGoToNewQuestOpen)
            {
                ModeChange(MODE.CHECK_CLEAR_ALL_QUEST_INIT);
            }
            break;

        case MODE.FOLLOW_API_INIT:
            // Shows the API overlay and stores FOLLOW_API_INIT as the retry target before sending
            // the request for the helper's user id.
            SA.m_APILoadingCtrl.OpenRq();
            m_RecoverMode = MODE.FOLLOW_API_INIT;
            FollowProxy.Follow(SVO.battle_helper.user_id,FollowProxy.FollowBy.Helper);
            ModeChange(MODE.FOLLOW_API_LOOP);
            break;

        case MODE.FOLLOW_API_LOOP:
            if(!FollowProxy.m_Follow.m_callback_task_finish)
            {
                return;
            }

            // The overlay is closed on both the success path and the error path.
            SA.m_APILoadingCtrl.CloseRq();

            //エラーチェック
            if(FollowProxy.m_Follow.GetStatusCode() == 1)
            {
                // Through HandleError, the error code "errors.follow.blocked" continues to
                // CHECK_CLEAR_ALL_QUEST_INIT instead of retrying.
                HandleError(FollowProxy.m_Follow.GetErrorCode());
            }
            else
            {
                ModeChange(MODE.FOLLOW_COMPLETION_DIALOG_INIT);
            }

            break;

        //================================
        // 追従完了ダイアログ処理
        //================================
        case MODE.FOLLOW_COMPLETION_DIALOG_INIT:
            // The close button's callback sets m_CanGoToNewQuestOpen, which
            // FOLLOW_COMPLETION_DIALOG_LOOP waits on.
            SA.m_CommonDialogCtrl.OpenRq(1, text_mast_Proxy.Get_string("TEXT_FINISHED"), string.Format(text_mast_Proxy.Get_string("QUEST_RESULT_HELPER_FOLLOW_COMPLETE"), SVO.battle_helper.user_name), false, string.Empty, null, true, text_mast_Proxy.Get_string("TEXT_CLOSE"), ()=>{
                                            SA.m_SoundManagerCtrl.PlayCommonSE(6);
                                            m_CanGoToNewQuestOpen = true;
                                            SA.m_CommonDialogCtrl.CloseRq();
                                         }
                                    , false, string.Empty, null, false, false);
            ModeChange(MODE.FOLLOW_COMPLETION_DIALOG_LOOP);
            break;

        case MODE.FOLLOW_COMPLETION_DIALOG_LOOP:
            if(!m_CanGoToNewQuestOpen)
            {
                break;
            }
            ModeChange(MODE.CHECK_CLEAR_ALL_QUEST_INIT);
            break;

        //================================
        // 全クエストクリア時のダイアログ処理
        //================================
        case MODE.CHECK_CLEAR_ALL_QUEST_INIT:
            // Writes key_ClearAllQuest as 0 only when a chapter of type "N" is cleared for the
            // first time and the server reports no next quest id.
            if(SVO.battle_quest.chapter_type == "N" &&
                SVO.m_QuestRegisterResponseVO.first_clear &&
                StringExtension.IsNullOrNullStringOrEmpty(SVO.m_QuestRegisterResponseVO.next_quest_id))
            {
                PlayerPrefsEx.SetInt(OutGameConst.key_ClearAllQuest,0);
                PlayerPrefsEx.Save();
            }
            ModeChange(MODE.QUEST_RESULT_COMPLETION_INIT);
            break;

        ////================================
        //// リザルト画面完了
        ////================================
        case MODE.QUEST_RESULT_COMPLETION_INIT:
            // m_IsGoNext makes a reward-window tap act as Next from here on. Showing the button is
            // the screen's only visible sign of completion.
            m_IsGoNext = true;
            m_ClickLock = false;
            m_IsSkip = false;
            m_QuestResultScreenCtrl.m_NextButton.gameObject.SetActive(true);
            ModeChange(MODE.QUEST_RESULT_COMPLETION_LOOP);
            break;

        // Idle final state. It is left only through OnClickNext, or through a long press that
        // opens the item detail dialog.
        case MODE.QUEST_RESULT_COMPLETION_LOOP:
            break;

        //================================
        // クエスト報酬ゲットダイアログ
        //================================
        case MODE.QUEST_RESULT_DROP_DIALOG_OPEN:
            // Accessories are shown from a new AccessoryVO built from the master record. Items are
            // wrapped in an ItemVO from the item master. Both pass OnCloseDropItemDialog as the
            // close callback.
            if(m_SelectReward.m_RewardType == RewardType.ACCESSORY)
            {
                accessory_mast_VO acc_vo = accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id(m_SelectReward.m_RewardId);
                AccessoryVO tmp = new AccessoryVO(acc_vo.accessory_id, 0);
                tmp.GetClientMaster();

                m_DropItemDialog.Make(tmp, OnCloseDropItemDialog);
            }
            else if(m_SelectReward.m_RewardType == RewardType.ITEM)
            {
                item_mast_VO tmp = item_mast_Proxy.GetItemMasterFromID(m_SelectReward.m_RewardId);

                m_DropItemDialog.Make(new ItemVO(tmp), false, OnCloseDropItemDialog);
            }
            
            m_DropItemDialog.OpenRq();

            ModeChange(MODE.QUEST_RESULT_DROP_DIALOG_OPEN_LOOP);
            break;

        case MODE.QUEST_RESULT_DROP_DIALOG_OPEN_LOOP:
            if(m_DropItemDialog.IsOpen())
            {
                break;
            }
            ModeChange(MODE.INPUT_WAIT_INIT);
            break;

        //================================
        // クエスト報酬ゲットダイアログ閉じる
        //================================
        case MODE.QUEST_RESULT_DROP_DIALOG_CLOSE:
            m_DropItemDialog.CloseRq();
            ModeChange(MODE.QUEST_RESULT_DROP_DIALOG_CLOSE_LOOP);
            break;

        case MODE.QUEST_RESULT_DROP_DIALOG_CLOSE_LOOP:
            if(m_DropItemDialog.IsClose())
            {
                break;
            }
            ModeChange(MODE.QUEST_RESULT_COMPLETION_INIT);
            break;


        //================================
        // アドベンチャーパート
        //================================
        case MODE.QUEST_RESULT_ADVENTURE_PART_INIT:
            // Once the tutorial is done, the state waits here until the change-view loading screen
            // is open, as requested in OnClickNext or TUTORIAL_PROGRESS_API_LOOP. During the
            // tutorial it goes on at once.
            if(SVO.user_data.IsFinishedAllTutorialQuest() && !SA.m_ChangeViewLoadingCtrl.IsOpen())
            {
                break;
            }

            {
                string scenarioID = AdventureConst.mfGetMainScenarioName(SVO.battle_quest.m_battle_quest_mast_VO, AdventureConst.enBattleScenario.After);
                // Resets the shared adventure fields and sets the scenario id before the adventure
                // scene is loaded additively. The callback starts it with Run(false, true).
                SVO._AdventureScriptParsed = null;
                SVO._AdventureIsReady = true;
                SVO._AdventureCharaID = string.Empty;//***アドベンチャー開始時にリセット
                SVO._AdventureScenarioID = scenarioID;
                SVO._AdventureCallCsRead = true;
                SA.m_SQManager.LoadAsyncAdditive(SQManager.SQ.ADVENTURE, ()=> {SQ_AdventureCtrl.Instance.Run(false, true);});
            }

            ModeChange(MODE.QUEST_RESULT_ADVENTURE_PART_WAIT);
            break;

        case MODE.QUEST_RESULT_ADVENTURE_PART_WAIT:
            //自身の破棄を待つ
            if(SQ_AdventureCtrl.Instance == null)
            {
                // Waits for the adventure scene to register its Instance, and then for its own
                // load to finish.
                break;
            }

            //アドベンチャーのロードを待つ
            if(!SQ_AdventureCtrl.Instance.IsLoadFinish())
            {
                break;
            }

            // Closes whichever loading screen this flow uses before the story starts.
            if(SVO.user_data.IsFinishedAllTutorialQuest())
            {
                SA.m_ChangeViewLoadingCtrl.CloseRq();
            }
            else
            {
                SA.m_TipLoadingCtrl.CloseRq();
            }

            SQ_AdventureCtrl.Instance.StartAdv(false);
            ModeChange(MODE.QUEST_RESULT_ADVENTURE_PART_LOOP);
            break;

        case MODE.QUEST_RESULT_ADVENTURE_PART_LOOP:
            // Once the story reports that it has finished, covers the screen again with the
            // matching loading screen before the adventure scene is unloaded.
            if(SQ_AdventureCtrl.Instance.IsFinish())
            {
                if(SVO.user_data.IsFinishedAllTutorialQuest())
                {
                    SA.m_ChangeViewLoadingCtrl.OpenRq();
                }
                else
                {
                    SA.m_TipLoadingCtrl.OpenRqExceptSetTips();
                }

                ModeChange(MODE.QUEST_RESULT_ADVENTURE_FINISH);
            }
            break;

        case MODE.QUEST_RESULT_ADVENTURE_FINISH:

            // Waits for that loading screen to be fully open. The tutorial path also switches to
            // the tutorial loading BGM.
            if(SVO.user_data.IsFinishedAllTutorialQuest())
            {
                if(!SA.m_ChangeViewLoadingCtrl.IsOpen())
                {
                    break;
                }
            }
            else
            {
                if(!SA.m_TipLoadingCtrl.IsOpen())
                {
                    break;
                }

                SA.m_SoundManagerCtrl.PlayBGM(OutGameConst.TUTORIAL_LOADING_BGM_NAME);
            }
                

            // Unloads the adventure scene and clears the shared quest data. CLOSE then loads the
            // quest page behind the loading screen.
            SA.m_SQManager.Unload(SQManager.SQ.ADVENTURE);
            CloseQuestResult();
            ModeChange(MODE.CLOSE);
            break;

        ///==================================================
        // 処理待ち
        ///==================================================
        case MODE.UI_WAIT_INIT:
            ModeChange(MODE.UI_WAIT_LOOP);
            break;
        case MODE.UI_WAIT_LOOP:
            // Ticks once per frame and moves on only when the time drops below zero. For example,
            // 0.2 s at 60 fps takes about 13 frames, and a wait of 0 still takes one frame.
            m_WaitTime -= Time.deltaTime;
            if(m_WaitTime >= 0.0f)
            {
                break;
            }
            // Goes to the mode stored by SetWait.
            ModeChange(m_RecoverMode);
            break;

        ///==================================================
        // 終了
        ///==================================================
        case MODE.CLOSE_INIT:
            // Covers the screen with the change-view loading screen, and tears down only once it
            // is open.
            SA.m_ChangeViewLoadingCtrl.OpenRq();
            ModeChange(MODE.CLOSE_LOOP);
            break;
        case MODE.CLOSE_LOOP:
            if(!SA.m_ChangeViewLoadingCtrl.IsOpen())
            {
                break;
            }

            // Clears the shared quest data, then CLOSE loads the quest page on the next frame.
            CloseQuestResult();
            ModeChange(MODE.CLOSE);
            break;
        case MODE.CLOSE:
            // IsClose reports true only during this single frame, before the mode moves to NONE.
            SA.m_SQManager.LoadAsync(SQManager.SQ.QUEST_PAGE);
            ModeChange(MODE.NONE);
            break;

        case MODE.ERROR_FINISH:
            // Used only after the error code "errors.battle.fraud_detection". It sends the player
            // back to the title screen.
            SA.m_SQManager.ReturnTitle();
            ModeChange(MODE.NONE);
            break;

        ///==================================================
        // プレイヤーから入力を待つ処理
        ///==================================================
        case MODE.INPUT_WAIT_INIT:
            // Unlocks input for the dialog that is now open. The dialog's callbacks leave
            // INPUT_WAIT_LOOP.
            m_ClickLock = false;
            ModeChange(MODE.INPUT_WAIT_LOOP);
            break;

        case MODE.INPUT_WAIT_LOOP:
            break;
        }
    }

    //==================================================
    //モード変更
    //==================================================
    public void ModeChange(MODE mode)
    {
        // Every mode change is also passed by name to SA.m_SQManager, when it is present.
        m_Mode = mode;
        if (SA.m_SQManager != null)
        {
            SA.m_SQManager.SetCurrentSQMode(mode.ToString());
        }
    }
    //==================================================
    // SQメインプロセスを立ち上げた時に呼び出される
    //==================================================
    public override void Run()
    {
        // Resets the machine to START. The next Update begins the result sequence.
        ModeChange(MODE.START);

        // Reads the adventure-skip setting, 0 when unset. m_Skipflg becomes true only for a quest
        // already cleared with its adventure and a setting of exactly 1.
        int aEvent = PlayerPrefs.GetInt("SETTING_ADV_EVENT_SWITCH", 0);

        // Eventデータ
        if (OutGameUtility.IsClearedQuestWithADV(SVO.battle_quest.chapter_id, SVO.battle_quest.quest_id, SVO.battle_quest.part_no))
        {
            // アドベンチャーイベント読み飛ばし
            if (aEvent == 1)
            {
                m_Skipflg = true;
            }
        }
    }

    //====================================================
    // クローズ命令
    //====================================================
    public override void CloseRq()
    {
        // Routes through the normal close, which first opens the change-view loading screen.
        ModeChange(MODE.CLOSE_INIT);
    }

    //==================================================
    // エラー処理
    //==================================================
    public override void HandleError(string responceCode)
    {
        // Moves to ERROR_DIALOG, which Update ignores, so nothing advances until the player
        // dismisses the error dialog.
        ModeChange(MODE.ERROR_DIALOG);

        SA.m_APIErrorDialogCtrl.OpenErrorDialog(responceCode,
                                                (APIErrorDialogCtrl.ERROR_TYPE errorType)=>
                                                {
                                                    // After the dialog: "errors.battle.fraud_detection"
                                                    // ends at the title screen, "errors.follow.blocked"
                                                    // skips ahead past the follow step, and any other
                                                    // code returns to m_RecoverMode, which resends the
                                                    // failed request.
                                                    if(string.Compare(responceCode, "errors.battle.fraud_detection") == 0)
                                                    {
                                                        ModeChange(MODE.ERROR_FINISH);
                                                    }
                                                    else if (string.Compare(responceCode, "errors.follow.blocked") == 0)
                                                    {
                                                        ModeChange(MODE.CHECK_CLEAR_ALL_QUEST_INIT);
                                                    }
                                                    else
                                                    {
                                                        ModeChange(m_RecoverMode);
                                                    }
                                                }, "", true
        );
    }

    //==================================================
    // 終了したかどうか
    //==================================================
    public override bool IsClose()
    {
        // True only while m_Mode is exactly CLOSE.
        if(m_Mode == MODE.CLOSE)
        {
            return true;
        }
        return false;
    }


    //==================================================
    // プライベート
    //==================================================
    private bool IsCharaRankUpAfterQuestResult(string a_CharacterId)
    {
        //ドロップアイテムリストを調査
        foreach(RewardBase rewardBase in SVO.m_QuestRegisterResponseVO.drop_reward)
        {
            // Returns true when any drop reward of the character reward type carries the given
            // character id.
            if(rewardBase.reward_type == OutGameConst.rewardtype_chara)
            {
                CharaRewardVO charaReward = rewardBase as CharaRewardVO;

                Debug.Log(charaReward.chara_id);
                Debug.Log(a_CharacterId);

                if(charaReward.chara_id == a_CharacterId)
                {
                    return true;
                }
            }
        }
        return false;
    }

    //======================================================================
    // クエスト終了後のキャラ情報を更新する
    //======================================================================
    private void SyncCharacterParameterAfterQuest()
    {
        // Copies each party member's level and experience after the quest into the character list,
        // so later screens show the new values.
        foreach(CharaGrowthPatternResponseVO patern in SVO.m_QuestRegisterResponseVO.party)
        {
            CharaVO charaVO = SVO.chara_list.GetCharaVOByCharaId(patern.chara_id);
            // Party entries whose character is not in the list are skipped.
            if(charaVO == null) {continue;}

            charaVO.level = patern.level_after;
            charaVO.exp = patern.exp_after;

            List<long> new_exp_table = new List<long>();
            // Keeps only the last two thresholds. For example, a table of [100, 250, 450, 700]
            // becomes [450, 700]. A table with fewer than two entries is assigned as it is.
            if(patern.exp_table.Count >= 2)
            {
                new_exp_table.Add(patern.exp_table[patern.exp_table.Count - 2]);
                new_exp_table.Add(patern.exp_table[patern.exp_table.Count - 1]);
            }
            else
            {
                new_exp_table = patern.exp_table;
            }
            charaVO.exp_table = new_exp_table;
        }
    }

    /// <summary>
    /// クリアシーン終了
    /// </summary>
    private void CloseQuestResult()
    {

        // Must run before the response object is cleared and set to null below, because it reads
        // that response's party.
        SyncCharacterParameterAfterQuest();

        //開いているシーンが破棄されている可能性があるので、次の処理で必要であればnullにする。
        SVO.battle_party = null;
        // Clears the battle context, so nothing in the next scene can read this quest's party,
        // quest or helper.
        SVO.battle_quest = null;
        SVO.battle_helper = null;
        SVO.battle_coop_party = null;

        //再利用はありえないので、nullに落とす
        if(SVO.m_QuestStartResponseVO != null)
        {
            // Each list is emptied before its owner is set to null, so that any other holder of
            // the same list also sees it empty.
            if(SVO.m_QuestStartResponseVO.drop != null)
            {
                SVO.m_QuestStartResponseVO.drop.Clear();
            }
            SVO.m_QuestStartResponseVO = null;
        }

        //再利用はありえないので、nullに落とす
        if(SVO.m_QuestRegisterBattleVO != null)
        {
            if(SVO.m_QuestRegisterBattleVO.m_Drop != null)
            {
                SVO.m_QuestRegisterBattleVO.m_Drop.Clear();
            }

            if(SVO.m_QuestRegisterBattleVO.m_Enemy != null)
            {
                SVO.m_QuestRegisterBattleVO.m_Enemy.Clear();
            }
            SVO.m_QuestRegisterBattleVO = null;
        }

        //再利用はありえないので、nullに落とす
        if(SVO.m_QuestRegisterResponseVO != null)
        {
            if(SVO.m_QuestRegisterResponseVO.reward_order != null)
            {
                SVO.m_QuestRegisterResponseVO.reward_order.Clear();
            }

            if(SVO.m_QuestRegisterResponseVO.drop_reward != null)
            {
                SVO.m_QuestRegisterResponseVO.drop_reward.Clear();
            }

            if(SVO.m_QuestRegisterResponseVO.first_clear_reward != null)
            {
                SVO.m_QuestRegisterResponseVO.first_clear_reward.Clear();
            }

            if(SVO.m_QuestRegisterResponseVO.mission_reward != null)
            {
                SVO.m_QuestRegisterResponseVO.mission_reward.Clear();
            }

            if(SVO.m_QuestRegisterResponseVO.event_point_reward != null)
            {
                SVO.m_QuestRegisterResponseVO.event_point_reward.Clear();
            }

            if(SVO.m_QuestRegisterResponseVO.party != null)
            {
                SVO.m_QuestRegisterResponseVO.party.Clear();
            }

            if(SVO.m_QuestRegisterResponseVO.chara_story_open != null)
            {
                SVO.m_QuestRegisterResponseVO.chara_story_open.Clear();
            }

            // After this, every handler that reads the register response would fail, so this runs
            // only on the closing paths.
            SVO.m_QuestRegisterResponseVO = null;
        }
    }

    //==================================================
    // ゆるふわイベント
    //==================================================
    //ゆるふわダイアログclick
    public void OnUserRankUpDialogButton()
    {
        // Ignores taps before the dialog is fully open or while input is locked. Closing then
        // triggers USER_LEVEL_UP_DIALOG_LOOP.
        if(!m_UserLevelUpDialogCtrl.IsOpen())
        {
            return;
        }

        if(m_ClickLock)
        {
            return;
        }

        m_ClickLock = true;
        SA.m_SoundManagerCtrl.PlayCommonSE(0);
        m_UserLevelUpDialogCtrl.CloseRq();
    }

    /// <summary>
    /// キャラレベルアップダイアログ
    /// </summary>
    public void OnCharacterLevelUpDialogButton()
    {
        // Acts on the dialog at m_ListIndex, the one being shown, and ignores taps before it is
        // open.
        if(!m_CharaLevelUpDialogCtrlList[m_ListIndex].IsOpen())
        {
            return;
        }
        SA.m_SoundManagerCtrl.StopSE("se036");
        // Makes the dialog non-interactive, so that further taps during its close do nothing.
        m_CharaLevelUpDialogCtrlList[m_ListIndex].SetIntaractive(false);
        SA.m_SoundManagerCtrl.PlayCommonSE(2);
        m_CharaLevelUpDialogCtrlList[m_ListIndex].CloseRq();
    }

    public void OnFollowDialogButton()
    {
        if(m_ClickLock)
        {
            return;
        }

        m_ClickLock = false;
        SA.m_SoundManagerCtrl.PlayCommonSE(0);
        // Picked up by FOLLOW_DIALOG_LOOP on the next frame, which then sends the follow request.
        m_CanGoToFollowConfirmation = true;
    }

    public void OnFollowConfirmationDialogButton()
    {
        if(m_ClickLock)
        {
            return;
        }

        SA.m_SoundManagerCtrl.PlayCommonSE(0);
        // Declining the follow closes the dialog and lets FOLLOW_DIALOG_LOOP go on to the
        // all-quests check.
        m_CanGoToNewQuestOpen = true;
        m_FollowDialogCtrl.CloseRq();
    }

    /// <summary>
    /// 新規獲得ダイアログ
    /// </summary>
    public void OnNewItemDialog()
    {
        if(m_ClickLock)
        {
            return;
        }
        SA.m_SoundManagerCtrl.PlayCommonSE(0);
        // Closing the new-item dialog releases RESULT_ACQUISITION_ITEM_DIALOG_LOOP, which is
        // waiting for IsClose.
        m_NewItemDialogCtrl.CloseRq();
    }

    //リザルト画面完了
    private void OnClickNext()
    {
        SA.m_SoundManagerCtrl.PlayCommonSE(0);
        // Hides Next and clears m_IsGoNext, so that the button and reward-window taps cannot
        // trigger it twice.
        m_IsGoNext = false;
        m_QuestResultScreenCtrl.m_NextButton.gameObject.SetActive(false);

        if (m_Skipflg)
        {

        }
        else
        {
            // When an after-battle scenario exists, opens the loading screen and plays it.
            // Otherwise the screen closes to the quest page.
            string scenarioID = AdventureConst.mfGetMainScenarioName(SVO.battle_quest.m_battle_quest_mast_VO, AdventureConst.enBattleScenario.After);
            if (scenarioID != null)
            {
                //アドベンチャー開始
                SA.m_ChangeViewLoadingCtrl.OpenRq();
                ModeChange(MODE.QUEST_RESULT_ADVENTURE_PART_INIT);
                return;
            }
        }
        CloseRq();
    }

    private void OnClickMissionSkip()
    {
        // Skips only the stage currently playing. For example, during the user level animation the
        // score flag is already true, so the tap calls Skip on the user info panel and marks the
        // user level as skipped.
        if(m_ClickLock)
        {
            return;
        }

        m_BaseDebug.Log("OnSkip");

        if(!m_IsSkip)
        {
            m_IsSkip = true;
            //スキップ処理
            if(!m_IsSkipScore)
            {
                m_ClickLock = true;
                m_IsSkipScore = true;
            }
            else if(!m_IsSkipUserLevel)
            {
                m_ClickLock = true;
                m_IsSkipUserLevel = true;
                m_QuestResultScreenCtrl.m_QuestResultUserInfoCtrl.Skip();
            }
            else if(!m_IsSkipCharaLevelUp)
            {
                m_ClickLock = true;
                m_IsSkipCharaLevelUp = true;
                // Asks the screen to skip the experience animation only while the gauges are still
                // running.
                if(!m_QuestResultScreenCtrl.m_IsCharaExpGaugeAllFinished)
                {
                    m_QuestResultScreenCtrl.SkipExpAnimation();
                }
            }
        }
    }

    /// <summary>
    /// 報酬スキップ起動
    /// </summary>
    private void OnClickRewardSkip()
    {
        // Works like the mission skip for the later stages: missions first, then rewards.
        if(m_ClickLock)
        {
            return;
        }

        m_BaseDebug.Log("OnSkip");

        if(!m_IsSkip)
        {
            m_IsSkip = true;
            //スキップ処理
            if(!m_IsSkipMission)
            {
                m_ClickLock = true;
                m_IsSkipMission = true;
            }
            else if(!m_IsSkipReward)
            {
                m_ClickLock = true;
                m_IsSkipReward = true;
            }
        }

        // After completion, a tap on the reward window or a drop item counts as Next, even while
        // m_IsSkip is still set.
        if(m_IsGoNext)
        {
            OnClickNext();
        }
    }

    //ダイアログ起動
    private void OnClickDropItem(DropItemCtrl iDropItem)
    {
        //リザルト画面完了中の時、ダイアログを表示する
        OnClickRewardSkip();
    }

    //ダイアログ起動
    private void OnLongPressDropItem(DropItemCtrl iDropItem)
    {
        // Long presses count only on the completed screen, and only for accessory and item
        // rewards. Any other type clears m_SelectReward and leaves the mode unchanged.
        if(m_ClickLock)
        {
            return;
        }

        //リザルト画面完了中の時、ダイアログを表示する
        if(m_Mode != MODE.QUEST_RESULT_COMPLETION_LOOP)
        {
            return;
        }
        
        RewardBase reward = iDropItem.DisplayRewardBase;

        //長押しダイアログ出力はitembox_mast対象かかつ装備とアイテムにする
        if(reward.m_RewardType == RewardType.ACCESSORY || reward.m_RewardType == RewardType.ITEM)
        {
            m_SelectReward = reward;
        }
        else
        {
            m_SelectReward = null;
            return;
        }

        // Locks input until the detail dialog is open. INPUT_WAIT_INIT then unlocks it for the
        // dialog's close button.
        m_ClickLock = true;
        SA.m_SoundManagerCtrl.PlayCommonSE(5);

        ModeChange(MODE.QUEST_RESULT_DROP_DIALOG_OPEN);
    }

    //ダイアログ終了
    private void OnCloseDropItemDialog()
    {
        if(m_ClickLock)
        {
            return;
        }

        // Locks input again and starts the close states for the detail dialog.
        m_ClickLock = true;
        SA.m_SoundManagerCtrl.PlayCommonSE(6);
        ModeChange(MODE.QUEST_RESULT_DROP_DIALOG_CLOSE);
    }

    /// <summary>
    /// スパインアニメ終了コールバック
    /// </summary>
    private void OnDropRewardCallbackFinishedSpine()
    {
        //スキップ直後は再生しない
        if(!m_IsNewItem && !m_IsSkip)
        {
            // Plays the gold-coin, copper-coin or generic reward SE for the drop at m_ListIndex.
            // New items and skipped drops get no sound here.
            switch(SVO.m_QuestRegisterResponseVO.drop_reward[m_ListIndex].reward_type)
            {
                case "gold_coin":
                    SA.m_SoundManagerCtrl.PlaySE(OutGameConst.rewardGetSE_GoldCoin,1f,1.0f);
                    break;
                case "copper_coin":
                    SA.m_SoundManagerCtrl.PlaySE(OutGameConst.rewardGetSE_CopperCoin,1f,1.0f);
                    break;
                default:
                    SA.m_SoundManagerCtrl.PlaySE(OutGameConst.rewardGetSE_OtherItem,1f,1.0f);
                    break;
            }
        }

        // Set in every case, because the drop loop waits on this flag even for silent callbacks.
        m_IsFinishedSpineAnim = true;
    }

    //==================================================
    // ユーティリティー
    //==================================================
    // 処理待ち開始
    void SetWait(float iValue,MODE iRecover)
    {
        // Stores the delay and the next mode, then enters UI_WAIT_LOOP directly. The INIT state is
        // bypassed, and the previous m_RecoverMode is overwritten.
        m_WaitTime = iValue;
        m_RecoverMode = iRecover;
        ModeChange(MODE.UI_WAIT_LOOP);
    }
}
