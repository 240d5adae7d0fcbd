/*
 * Holds the state shared by a mode-driven character info flow: the MODE enum naming every step,
 * the current mode, the mode to return to after an error, and flags and selections that steps hand
 * to one another. Setting mode through its property also reports the step's name to SA.m_SQManager
 * when one exists. HandleError parks the flow in ERROR_DIALOG_LOOP and, when the error dialog's
 * callback fires, restores whatever recoverMode holds at that moment, so recoverMode has to be set
 * before a step that can fail. IsTriggerTutorial records a tutorial category and a return mode and
 * tells whether that tutorial is still unfinished.
 */
using UnityEngine;
using ExtensionMethods;

public class CharacterInfo_Common
{
    /// <summary>
    /// Shared key string; being static readonly, every user reads the same instance and it cannot
    /// be reassigned once the type has initialised.
    /// </summary>
    public static readonly string VOICE_LOAD_KEY  = "character_info_voice";
    /// <summary>
    /// Every step of the flow as one enum; the type itself carries no behaviour. Members take
    /// consecutive values from NONE = 0, so inserting or reordering members shifts the number of
    /// every later one. Because the mode setter reports ToString() names, renaming a member changes
    /// the text SA.m_SQManager receives. Most steps come as _INIT/_LOOP pairs by name.
    /// </summary>
    public enum MODE
    {
        /// <summary>
        /// Being 0, NONE is also default(MODE), the value of any MODE field never assigned, such as
        /// TutorialRecoverMode.
        /// </summary>
        NONE = 0,                   // ノーマルモード

        /// <summary>
        /// START is 1, and the value of every member after it depends on this position.
        /// </summary>
        START,

        GET_CHARACTERLIST_API_INIT, // キャラクター情報取得API呼び出し
        GET_CHARACTERLIST_API_LOOP,

        GET_ITEMLIST_API_INIT,      // アイテムリスト取得API呼び出し
        GET_ITEMLIST_API_LOOP,

        CHARACTER_INFO_TRUST_VOICE,

        VISIT_API_INIT,             // キャラクター会話周りAPI呼び出し
        VISIT_API_LOOP,

        DATA_LOAD_INIT,             // データ読み込み
        DATA_LOAD_LOOP,

        UI_CREATE_COMMON_INIT,      // UI作成
        UI_CREATE_COMMON_LOOP,
        UI_CREATE_INIT,
        UI_CREATE_LOOP,

        INPUT_WAIT_INIT,            // ユーザ入力待ち
        INPUT_WAIT_LOOP,

        CHARACTER_INFO_LOAD_INIT,   // キャラクター情報ロード.
        CHARACTER_INFO_LOAD_LOOP,

        CHARACTER_INFO_OPEN_INIT,   // キャラクター情報を開く
        CHARACTER_INFO_OPEN_LOOP,

        CHARACTER_INFO_CHARA_OPEN,  // キャラクター情報のキャラ開く

        CHARACTER_INFO_CHARA_TOP_TO_GIFT,

        CHARACTER_VIEW_OPEN_INIT,   // 等身大ビュー
        CHARACTER_VIEW_OPEN_LOOP,

        CHARACTER_VIEW_ROTATE_LOOP,

        CHARACTER_VIEW_CLOSE_INIT,
        CHARACTER_VIEW_CLOSE_LOOP,

        CHARACTER_PROFILE_DIALOG_OPEN_INIT,     // プロフィール
        CHARACTER_PROFILE_DIALOG_OPEN_LOOP,
        CHARACTER_PROFILE_DIALOG_CLOSE_INIT,
        CHARACTER_PROFILE_DIALOG_CLOSE_LOOP,

        CHARACTER_INFO_CLOSE_INIT,  // キャラクター情報を閉じる
        CHARACTER_INFO_CLOSE_LOOP,

        CHARACTER_GIFT_CREATE_INIT,    // プレゼントを贈る作成
        CHARACTER_GIFT_CREATE_LOOP,

        CHARACTER_GIFT_LOAD_INIT,   // プレゼントを贈る用にキャラクター情報ロード.
        CHARACTER_GIFT_LOAD_LOOP,

        CHARACTER_GIFT_OPEN_INIT,   // プレゼントを贈る開く
        CHARACTER_GIFT_OPEN_LOOP,
        CHARACTER_GIFT_RETURN_BURNISH,

        CHARACTER_GIFT_RENDITION_OPEN_INIT, // 贈答品マネージャーを開く
        CHARACTER_GIFT_RENDITION_OPEN_LOOP,

        CHARACTER_GIFT_RENDITION_CLOSE_INIT,
        CHARACTER_GIFT_RENDITION_CLOSE_LOOP,

        CHARACTER_GIFT_PRESENT_OPEN_INIT, // 贈答品スクロールを開く
        CHARACTER_GIFT_PRESENT_OPEN_LOOP,

        CHARACTER_GIFT_PRESENT_BOX_OPEN_INIT,
        CHARACTER_GIFT_PRESENT_BOX_OPEN_LOOP,

        CHARACTER_GIFT_PRESENT_CLOSE_INIT,
        CHARACTER_GIFT_PRESENT_CLOSE_LOOP,

        CHARACTER_GIFT_BURNISH_MESSAGE_OPEN_INIT,
        CHARACTER_GIFT_BURNISH_MESSAGE_OPEN_LOOP,

        CHARACTER_GIFT_BURNISH_MESSAGE_CLOSE_INIT,
        CHARACTER_GIFT_BURNISH_MESSAGE_CLOSE_LOOP,

        CHARACTER_GIFT_TRUSTLV_UP_GAUGE_INIT,
        CHARACTER_GIFT_TRUSTLV_UP_GAUGE_LOOP,
        CHARACTER_GIFT_TRUSTLV_UP_GAUGE_CLOSE,
        CHARACTER_GIFT_TRUSTLV_UP_OPEN_INIT,
        CHARACTER_GIFT_TRUSTLV_UP_OPEN_LOOP,
        CHARACTER_GIFT_TRUSTLV_UP_DIALOG_INIT,
        CHARACTER_GIFT_TRUSTLV_UP_DIALOG_LOOP,

        CHARACTER_GIFT_TRUSTLV_UP_DIALOG_CLOSE_INIT,
        CHARACTER_GIFT_TRUSTLV_UP_DIALOG_CLOSE_LOOP,

        CHARACTER_GIFT_TRUSTLV_UP_REWARD_PRODUCTION_OPEN_INIT,          // ハートアップしたときにトラストレベルがあがったら演出するやつ
        CHARACTER_GIFT_TRUSTLV_UP_REWARD_PRODUCTION_OPEN_LOOP,

        CHARACTER_GIFT_TRUSTLV_UP_REWARD_PRODUCTION_CLOSE_INIT,
        CHARACTER_GIFT_TRUSTLV_UP_REWARD_PRODUCTION_CLOSE_LOOP,

        CHARACTER_GIFT_TRUSTLV_UP_CLOSE_INIT,
        CHARACTER_GIFT_TRUSTLV_UP_CLOSE_LOOP,

        CHARACTER_GIFT_CLOSE_INIT,       // プレゼントを贈る閉じる
        CHARACTER_GIFT_CLOSE_LOOP,
        CHARACTER_GIFT_CLOSE_END,

        CHARACTER_GIFT_GIFTING_API_INIT, // プレゼントを贈る用に API
        CHARACTER_GIFT_GIFTING_API_LOOP,

        SET_FAVORITE_DIALOG_OPEN_INIT, // お気に入りキャラクター登録
        SET_FAVORITE_DIALOG_OPEN_LOOP,

        SET_FAVORITE_API_INIT,
        SET_FAVORITE_API_LOOP,

        SET_FAVORITE_DIALOG_CLOSE_INIT,
        SET_FAVORITE_DIALOG_CLOSE_LOOP,

        ARROW_MOVE_LOOP,

        CHARA_BURNISH_API_INIT, // TLアイテム使用API初回
        CHARA_BURNISH_API_LOOP,

        CHARA_BURNISH_CANCEL_OPEN_INIT,       // TLアイテム使用キャンセル
        CHARA_BURNISH_CANCEL_OPEN_LOOP,
        CHARA_BURNISH_CANCEL_MESSAGE_INIT,
        CHARA_BURNISH_CANCEL_MESSAGE_LOOP,
        CHARA_BURNISH_CANCEL_INPUT_WAIT,
        CHARA_BURNISH_CANCEL_CLOSE_INIT,
        CHARA_BURNISH_CANCEL_CLOSE_LOOP,

        CHARACTER_STORY_LIST_LOAD_INIT,     // キャラクターのストーリーボタンを押した時のモード.
        CHARACTER_STORY_LIST_LOAD_LOOP,

        CHARACTER_STORY_LIST_OPEN_INIT,
        CHARACTER_STORY_LIST_OPEN_LOOP,

        CHARACTER_STORY_LIST_RETURN_ADV_OPEN_INIT,
        CHARACTER_STORY_LIST_RETURN_ADV_OPEN_LOOP,

        CHARACTER_STORY_ADV_CLOSE,
        CHARACTER_STORY_NEW_CONTENT_ANIM_INIT,
        CHARACTER_STORY_NEW_CONTENT_ANIM_LOOP,

        CHARACTER_STORY_LIST_CLOSE_INIT,
        CHARACTER_STORY_LIST_CLOSE_LOOP,

        // ADV.
        ADV_INIT,
        ADV_WAIT,
        ADV_LOOP,

        // CHARACTER_EQUIP.
        CHARACTER_EQUIP_INFO_OPEN_START_INIT,
        CHARACTER_EQUIP_ACCESSORY_LIST_API_INIT,
        CHARACTER_EQUIP_ACCESSORY_LIST_API_LOOP,

        CHARACTER_EQUIP_CHANGE_DIALOG_CLOSE_INIT,   // 装備変更ダイアログ
        CHARACTER_EQUIP_CHANGE_DIALOG_CLOSE_LOOP,

        CHARACTER_EQUIP_ACCESSORY_CONFIRM_DIALOG_OPEN_INIT, // 名誉の装備解除ダイアログ
        CHARACTER_EQUIP_ACCESSORY_CONFIRM_DIALOG_OPEN_LOOP,
        CHARACTER_EQUIP_ACCESSORY_CONFIRM_DIALOG_CLOSE_INIT,
        CHARACTER_EQUIP_ACCESSORY_CONFIRM_DIALOG_CLOSE_LOOP,
        CHARACTER_EQUIP_ACCESSORY_AUTO_CONFIRM_DIALOG_OPEN_INIT, // 名誉の装備自動切り替え確認ダイアログ
        CHARACTER_EQUIP_ACCESSORY_AUTO_CONFIRM_DIALOG_OPEN_LOOP,
        CHARACTER_EQUIP_ACCESSORY_AUTO_CONFIRM_DIALOG_CLOSE_INIT,
        CHARACTER_EQUIP_ACCESSORY_AUTO_CONFIRM_DIALOG_CLOSE_LOOP,

        CHARACTER_EQUIP_ACCESSORY_LIST_MAKE_INIT,
        CHARACTER_EQUIP_ACCESSORY_LIST_MAKE_LOOP,

        CHARACTER_EQUIP_UI_CREATE_INIT,
        CHARACTER_EQUIP_INPUT_WAIT_INIT,
        CHARACTER_EQUIP_INPUT_WAIT_LOOP,

        CHARACTER_EQUIP_ACCESSORY_DIALOG_CREATE_INIT,
        CHARACTER_EQUIP_ACCESSORY_DIALOG_CREATE_LOOP,

        SET_SLOT_API_INIT,
        SET_SLOT_API_LOOP,
        // CHARACTER_EQUIP.

        // CHARACTER_EQUIP_INFO.
        CHARACTER_EQUIP_INFO_OPEN_INIT_FIRST,
        CHARACTER_EQUIP_INFO_LOAD_INIT,
        CHARACTER_EQUIP_INFO_LOAD_LOOP,

        CHARACTER_EQUIP_INFO_OPEN_INIT,
        CHARACTER_EQUIP_INFO_OPEN_LOOP,

        CHARACTER_EQUIP_INFO_CLOSE_INIT,
        CHARA_EQUIP_INFO_CLOSE_LOOP,

        CHARACTER_EQUIP_INFO_CLOSE_RETURN_TOP_INIT,
        CHARACTER_EQUIP_INFO_CLOSE_RETURN_TOP_LOOP,
        CHARACTER_EQUIP_INFO_CLOSE_RETURN_TOP,

        // CHARACTER_EQUIP_ACCESSORY_LIST.
        CHARACTER_EQUIP_ACCESSORY_LIST_OPEN_INIT,
        CHARACTER_EQUIP_ACCESSORY_LIST_OPEN_LOOP,

        CHARACTER_EQUIP_SORT_DIALOG_OPEN_INIT,  // 名誉の装備のソートダイアログ
        CHARACTER_EQUIP_SORT_DIALOG_OPEN_LOOP,
        CHARACTER_EQUIP_SORT_DIALOG_CLOSE_INIT,
        CHARACTER_EQUIP_SORT_DIALOG_CLOSE_LOOP,

        CHARACTER_EQUIP_DIALOG_OPEN_INIT,   // 名誉の装備詳細ダイアログ
        CHARACTER_EQUIP_DIALOG_OPEN_LOOP,
        CHARACTER_EQUIP_DIALOG_CLOSE_INIT,
        CHARACTER_EQUIP_DIALOG_CLOSE_LOOP,

        CHARACTER_EQUIP_ACCESSORY_LIST_CLOSE_INIT,
        CHARACTER_EQUIP_ACCESSORY_LIST_CLOSE_LOOP,
        // CHARACTER_EQUIP_ACCESSORY_LIST.

        // CHARACTER_REVISE_CHECK.
        CHARACTER_REVISE_CHECK_API_INIT,
        CHARACTER_REVISE_CHECK_API_LOOP,
        CHARACTER_REVISE_CHECK_MAKE_UI_INIT,
        CHARACTER_REVISE_CHECK_MAKE_UI_LOOP,
        CHARACTER_REVISE_CHECK_MAKE_UI_OPEN_INIT,
        CHARACTER_REVISE_CHECK_MAKE_UI_OPEN_LOOP,
        // CHARACTER_REVISE_CHECK.

        // CHARACTER_REVISE_RANK_UP.
        CHARACTER_REVISE_RANK_UP_API_INIT,
        CHARACTER_REVISE_RANK_UP_API_LOOP,
        CHARACTER_REVISE_RANK_UP_LIST_API_INIT,
        CHARACTER_REVISE_RANK_UP_LIST_API_LOOP,

        CHARACTER_REVISE_RANK_UP_SR_DIALOG_LOAD,
        CHARACTER_REVISE_RANK_UP_SR_DIALOG_OPEN_INIT,
        CHARACTER_REVISE_RANK_UP_SR_DIALOG_OPEN_LOOP,
        CHARACTER_REVISE_RANK_UP_SR_DIALOG_CLOSE_INIT,
        CHARACTER_REVISE_RANK_UP_SR_DIALOG_CLOSE_LOOP,

        CHARACTER_REVISE_RANK_UP_DIALOG_OPEN_INIT,
        CHARACTER_REVISE_RANK_UP_DIALOG_OPEN_LOOP,
        CHARACTER_REVISE_RANK_UP_DIALOG_CLOSE_INIT,
        CHARACTER_REVISE_RANK_UP_DIALOG_CLOSE_LOOP,

        CHARACTER_REVISE_RANK_UP_DIALOG_AFTER_INIT,
        CHARACTER_REVISE_RANK_UP_DIALOG_AFTER_LOOP,
        CHARACTER_REVISE_SHEET_COMPLETE_EFFECT_INIT,
        CHARACTER_REVISE_SHEET_COMPLETE_EFFECT_LOOP,
        CHARACTER_REVISE_SHEET_COMPLETE_DIALOG_OPEN_INIT,
        CHARACTER_REVISE_SHEET_COMPLETE_DIALOG_OPEN_LOOP,
        CHARACTER_REVISE_SHEET_COMPLETE_DIALOG_CLOSE_INIT,
        CHARACTER_REVISE_SHEET_COMPLETE_DIALOG_CLOSE_LOOP,
        // CHARACTER_REVISE_RANK_UP.

        // CHARACTER_REVISE_STRENGTH.
        CHARACTER_REVISE_STRENGTH_API_INIT,
        CHARACTER_REVISE_STRENGTH_API_LOOP,

        CHARACTER_REVISE_STRENGTH_DIALOG_OPEN_INIT,
        CHARACTER_REVISE_STRENGTH_DAILOG_OPEN_LOOP,
        CHARACTER_REVISE_STRENGTH_DIALOG_CLOSE_INIT,
        CHARACTER_REVISE_STRENGTH_DAILOG_CLOSE_LOOP,

        CHARACTER_REVISE_STRENGTH_DIALOG_BEFORE_INIT,
        CHARACTER_REVISE_STRENGTH_DAILOG_BEFORE_LOOP,
        // CHARACTER_REVISE_STRENGTH.

        CHARACTER_REVISE_UI_LOAD_INIT,
        CHARACTER_REVISE_UI_LOAD_LOOP,
        CHARACTER_REVISE_UI_OPEN_INIT,
        CHARACTER_REVISE_UI_OPEN_LOOP,

        CHARACTER_REVISE_MATERIAL_DIALOG_OPEN_INIT,
        CHARACTER_REVISE_MATERIAL_DIALOG_OPEN_LOOP,
        CHARACTER_REVISE_MATERIAL_DIALOG_CLOSE_INIT,
        CHARACTER_REVISE_MATERIAL_DIALOG_CLOSE_LOOP,

        GET_DROP_LOCATION_INIT,
        GET_DROP_LOCATION_LOOP,
        DROP_LOCATION_DIALOG_OPEN_INIT,
        DROP_LOCATION_DIALOG_OPEN_LOOP,
        DROP_LOCATION_DIALOG_CLOSE_INIT,
        DROP_LOCATION_DIALOG_CLOSE_LOOP,
        
        CHARACTER_REVISE_UI_CLOSE_INIT,
        CHARACTER_REVISE_UI_CLOSE_LOOP,
        CHARACTER_REVISE_FADE_OUT_INIT,
        CHARACTER_REVISE_FADE_OUT_LOOP,

        // CHARACTER_REVISE.
        CHARACTER_REVISE_DIALOG_LOAD_INIT,
        CHARACTER_REVISE_DIALOG_LOAD_LOOP,
        CHARACTER_REVISE_DIALOG_OPEN_INIT,
        CHARACTER_REVISE_DIALOG_OPEN_LOOP,
        CHARACTER_REVISE_DIALOG_CLOSE_INIT,
        CHARACTER_REVISE_DIALOG_CLOSE_LOOP,

        // CHARACTER_SHEET.
        CHARACTER_SHEET_DIALOG_LOAD_INIT,
        CHARACTER_SHEET_DIALOG_LOAD_LOOP,
        CHARACTER_SHEET_DIALOG_OPEN_INIT,
        CHARACTER_SHEET_DIALOG_OPEN_LOOP,
        CHARACTER_SHEET_DIALOG_CLOSE_INIT,
        CHARACTER_SHEET_DIALOG_CLOSE_LOOP,

        CHARACTER_INFO_CHANGE_BACKGROUND_LOAD_INIT,
        CHARACTER_INFO_CHANGE_BACKGROUND_LOAD_LOOP,
        CHARACTER_INFO_CHANGE_BACKGROUND_CLOSE_INFO_INIT,
        CHARACTER_INFO_CHANGE_BACKGROUND_CLOSE_INFO_LOOP,

        CHARACTER_INFO_CHANGE_BACKGROUND_API_INIT,
        CHARACTER_INFO_CHANGE_BACKGROUND_API_LOOP,

        CHARACTER_INFO_CHANGE_BACKGROUND_OPEN_INIT,
        CHARACTER_INFO_CHANGE_BACKGROUND_OPEN_LOOP,

        CHANGE_BACKGROUND_DATA_LOAD_INIT,
        CHANGE_BACKGROUND_DATA_LOAD_WAIT,

        CHARACTER_INFO_CHANGE_BACKGROUND_CLOSE_INIT,
        CHARACTER_INFO_CHANGE_BACKGROUND_CLOSE_LOOP,

        // CHARACTER_INFO_CHANGE_COSTUME.
        CHARACTER_INFO_CHANGE_COSTUME_CHARA_GROUP_ID_LOAD_INIT,
        CHARACTER_INFO_CHANGE_COSTUME_CHARA_GROUP_ID_LOAD_LOOP,
        CHARACTER_INFO_CHANGE_COSTUME_LOAD_INIT,
        CHARACTER_INFO_CHANGE_COSTUME_LOAD_LOOP,

        CHARACTER_INFO_CHANGE_COSTUME_CLOSE_INFO_INIT,
        CHARACTER_INFO_CHANGE_COSTUME_CLOSE_INFO_LOOP,

        CHARACTER_INFO_CHANGE_COSTUME_CHANGE_CHARA_API_INIT,
        CHARACTER_INFO_CHANGE_COSTUME_CHANGE_CHARA_API_LOOP,

        CHARACTER_INFO_CHANGE_COSTUME_API_INIT,
        CHARACTER_INFO_CHANGE_COSTUME_API_LOOP,

        CHARACTER_INFO_CHANGE_COSTUME_OPEN_INIT,
        CHARACTER_INFO_CHANGE_COSTUME_OPEN_LOOP,

        CHANGE_COSTUME_CHARA_FADE_OUT,
        CHANGE_COSTUME_CHARA_FADE_OUT_WAIT,

        CHANGE_COSTUME_DATA_LOAD_WAIT,
        CHANGE_COSTUME_CHARA_FADE_IN_WAIT,
        CHARACTER_INFO_CHANGE_COSTUME_VOICE_LOAD_LOOP,

        CHARACTER_INFO_CHANGE_COSTUME_CLOSE_INIT,
        CHARACTER_INFO_CHANGE_COSTUME_CLOSE_LOOP,
        // CHARACTER_INFO_CHANGE_COSTUME.

        // CHARACTER_FAVORITE.
        CHARACTER_INFO_SUB_FAVORITE_OPEN_INIT,
        CHARACTER_INFO_SUB_FAVORITE_OPEN_LOOP,

        CHARACTER_INFO_SUB_FAVORITE_CLOSE_INIT,
        CHARACTER_INFO_SUB_FAVORITE_CLOSE_LOOP,

        CHARACTER_INFO_SUB_FAVORITE_API_INIT,
        CHARACTER_INFO_SUB_FAVORITE_API_LOOP,

        // AUX.
        DIALOG_LOOP,
        /// <summary>
        /// HandleError parks the flow here while the error dialog is open, and that dialog's
        /// callback moves it on to recoverMode.
        /// </summary>
        ERROR_DIALOG_LOOP,
        
        CLOSE_INIT, // もって行くモード
        CLOSE_LOOP,
        
        CLOSE_GOTO_SQ_PARTY_INIT,
        CLOSE_GOTO_SQ_PARTY_LOOP,
        
        CLOSE,

        RETURN_LIST,

        MOVE_CHARACTER_BURNISH,      // TLアイテム使用
        MOVE_CHARACTER_EQUIP,        // 名誉記章装備
        MOVE_CHARACTER_REVISE,       // 英霊の書

        ERROR_FINISH,

        // AUX.
        DETAIL_LOAD_LOOP,
        DETAIL_OPEN_INIT,
        DETAIL_OPEN_LOOP,
        DETAIL_CLOSE_INIT,
        DETAIL_CLOSE_LOOP,
        
        TUTORIAL_LOAD_INIT,
        TUTORIAL_LOAD_LOOP,
        TUTORIAL_INIT,
        TUTORIAL_LOOP,
        TUTORIAL_PROGRESS_API_INIT,
        TUTORIAL_PROGRESS_API_LOOP,
    };

    /// <summary>
    /// Current step. It is read and written through mode, except in HandleError, which assigns the
    /// field directly, so those switches are not reported to SA.m_SQManager.
    /// </summary>
    private MODE m_Mode = MODE.NONE;                                          // モード.
    /// <summary>
    /// Step that HandleError returns to once the error dialog closes. It stays NONE unless a caller
    /// sets recoverMode first.
    /// </summary>
    private MODE m_RecoverMode = MODE.NONE;

    // プロパティ.
    public MODE mode
    {
        get { return m_Mode; }
        // Stores the new step before reporting it, so the field is already updated when the
        // manager is called. For example, mode = MODE.INPUT_WAIT_INIT sends "INPUT_WAIT_INIT".
        set
        {
            m_Mode = value;
            // With no SQ manager present the step still changes; it just goes unreported.
            if (SA.m_SQManager != null)
            {
                SA.m_SQManager.SetCurrentSQMode(this.m_Mode.ToString());
            }
        }
    }

    /// <summary>
    /// Plain accessor for m_RecoverMode with no reporting; set it before any step that may call
    /// HandleError.
    /// </summary>
    public MODE recoverMode
    {
        get { return m_RecoverMode; }
        set { m_RecoverMode = value; }
    }

    // プロパティ(初回遷移かどうか)
    public bool isFirstVisit
    {
        // Auto-property that starts false; this type only stores it and never reads it.
        get;
        set;
    }

    /// ユーザー入力ロック.
    private bool m_ClickLock = true;
    /// <summary>
    /// Starts true, and only a caller's assignment turns it false; this type just stores the flag.
    /// </summary>
    public bool clickLock
    {
        get { return m_ClickLock; }
        set { m_ClickLock = value; }
    }

    /// <summary>
    /// Defaults to SCENE_MOVEMODE_CHARA_INFO and is a plain stored value that this type never
    /// changes by itself.
    /// </summary>
    private CharacterInfo_State_Scene_MoveMode m_SceneMovemode = CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_CHARA_INFO;
    public CharacterInfo_State_Scene_MoveMode sceneMovemode
    {
        get { return m_SceneMovemode; }
        set { m_SceneMovemode = value; }
    }

    // ストーリー表示
    private string m_CharaStorySelectedScenarioID = string.Empty;
    /// <summary>
    /// Starts as string.Empty and changes only when a caller assigns it.
    /// </summary>
    public string charaStorySelectedScenarioID
    {
        get { return m_CharaStorySelectedScenarioID; }
        set { m_CharaStorySelectedScenarioID = value; }
    }

    /// <summary>
    /// A separate field from charaStorySelectedScenarioID that starts false. Nothing here ties the
    /// two together, so each has to be set on its own.
    /// </summary>
    private bool m_CharaStorySelectedIsRead = false;
    public bool charaStorySelectedIsRead
    {
        get { return m_CharaStorySelectedIsRead; }
        set { m_CharaStorySelectedIsRead = value; }
    }

    // ストーリー.
    public SQ_AdventureCtrl sqAdventureCtrl
    {
        // Auto-property that carries the adventure controller between steps. It is null until
        // assigned, and this type neither creates nor disposes it.
        get;
        set;
    }

    // チュートリアル再生
    public TutorialManager.CATEGORY TutorialCategory = TutorialManager.CATEGORY.NONE;

    /// <summary>
    /// Public field written by IsTriggerTutorial and NONE until then. TutorialCategory above is
    /// likewise overwritten on every IsTriggerTutorial call, whatever it returns.
    /// </summary>
    public MODE TutorialRecoverMode;

    /// エラー処理.
    public void HandleError(string responceCode)
    {
        // Switching to ERROR_DIALOG_LOOP first keeps the flow parked in that step until the dialog
        // callback runs.
        m_Mode = MODE.ERROR_DIALOG_LOOP;
        // The callback ignores its state argument and reads m_RecoverMode when it fires, not when
        // the dialog opens. A recoverMode changed while the dialog is up therefore decides where
        // the flow resumes, and one never set sends it to NONE.
        SA.m_APIErrorDialogCtrl.OpenErrorDialog(responceCode, (state) =>
        {
            // Assigned directly as well, so the return to the recovery step is not reported to
            // SA.m_SQManager either.
            m_Mode = m_RecoverMode;
        }, string.Empty, true);
    }

    public bool IsTriggerTutorial(TutorialManager.CATEGORY category, MODE tutorialRecoverMode)
    {
        // Both fields are overwritten before the check, so they change even when the method
        // returns false.
        this.TutorialCategory       = category;
        this.TutorialRecoverMode    = tutorialRecoverMode;

        // Returns true only while SVO.user_data reports the category unfinished. For example,
        // IsTriggerTutorial(cat, MODE.INPUT_WAIT_INIT) for an unfinished cat returns true with
        // TutorialCategory = cat and TutorialRecoverMode = INPUT_WAIT_INIT. Once cat is finished,
        // the same call returns false but still stores both.
        if (!SVO.user_data.IsFinishedTutorial(this.TutorialCategory))
        {
            return true;
        }
        return false;
    }
}
