/*
 * Drives the quest selection screen as a per-frame state machine: Update switches on m_Mode, each
 * INIT state starts a server call, animation or load and moves to its LOOP or WAIT state, which
 * polls until that work is done and then picks the next mode. Startup chains the quest, chara,
 * helper, party and item fetches, builds the header, category buttons and lists, resolves any
 * saved or cross-scene jump, and ends in CLICK_LOOP. Button callbacks check and set m_ClickLock,
 * record the selection and change mode, and CLICK_INIT clears the lock again. Selection state is
 * shared with other scenes and later runs through SVO fields and PlayerPrefsEx, and m_RecoverMode
 * names the mode that HandleError's dialog returns to. Leaving the page runs CLOSE_INIT and
 * CLOSE_LOOP, which branch on m_AfterCloseMode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MiniJSON;
//! クエスト画面
public class SQ_QuestPageCtrl : MonoBehaviour {
	/// <summary>モード</summary>
	public enum MODE {
		/// <summary>
		/// NONE has no case in Update, so entering it leaves the controller idle; the GO_TO_* loops
		/// set it right after starting another scene's load.
		/// </summary>
		NONE,								//!< 何もしない
		START,								//!< START
		QUEST_LIST_API_INIT,				//!< クエストリストAPI初期化
		QUEST_LIST_API_LOOP,				//!< クエストリストAPIループ
		QUEST_HELPER_API_INIT,				//!< クエスト巫剣API初期化
		QUEST_HELPER_API_LOOP,				//!< クエスト巫剣APIループ
		CHARA_LIST_API_INIT,				//!< キャラリストAPI初期化
		CHARA_LIST_API_LOOP,				//!< キャラリストAPIループ
		PARTY_LIST_API_INIT,				//!< パーティリストAPI初期化
		PARTY_LIST_API_LOOP,				//!< パーティリストAPIループ
		ITEM_LIST_API_INIT,					//!< アイテムリストAPI初期化
		ITEM_LIST_API_LOOP,					//!< アイテムリストAPIループ

		QUEST_EVENT_REWARD_LIST_API_INIT,		//!< イベント報酬一覧表示API初期化
		QUEST_EVENT_REWARD_LIST_API_LOOP,		//!< イベント報酬一覧表示APIループ

		QUEST_START_API_INIT,				//!< クエスト開始API初期化
		QUEST_START_API_LOOP,				//!< クエスト開始APIループ

		QUEST_PARTY_SET_PARTY_API_INIT,			//!< 現在選択中のパーティ設定初期化
		QUEST_PARTY_SET_PARTY_API_LOOP,			//!< 現在選択中のパーティ設定ループ
		QUEST_SET_DEFAULT_PARTY_API_INIT,		//!< デフォルトパーティ設定初期化
		QUEST_SET_DEFAULT_PARTY_API_LOOP,		//!< デフォルトパーティ設定ループ

		COM_UI_INIT,						//!< 共通UI初期化
		COM_UI_LOOP,						//!< 共通UIループ
		QUEST_PART_LIST_UI_INIT,			//!< クエストリスト初期化
		QUEST_PART_LIST_UI_LOOP,			//!< クエストリストループ
		QUEST_CHAPTER_LIST_UI_INIT,				//!< クエストリスト初期化
		QUEST_CHAPTER_LIST_UI_LOOP,				//!< クエストリストループ
		QUEST_BUTTON_SET_INIT,				//!< 共通UI初期化
		QUEST_BUTTON_SET_LOOP,				//!< 共通UIループ

		QUEST_JUMP_CHECK_INIT,				//!< 他シーン移動チェック初期化
		QUEST_JUMP_CHECK_LOOP,				//!< 他シーン移動チェックループ

		QUEST_PART_LIST_OPEN_INIT,			//!< 部リストオープン初期化
		QUEST_PART_LIST_OPEN_LOOP,			//!< 部リストオープンループ

		QUEST_PART_LIST_CLOSE_INIT,			//!< 部リストクローズ初期化
		QUEST_PART_LIST_CLOSE_LOOP,			//!< 部リストクローズループ

		QUEST_CHAPTER_LIST_OPEN_INIT,				//!< 章リストオープン初期化
		QUEST_CHAPTER_LIST_COLLECTION_INIT,			//!< 章リストコレクション初期化
		QUEST_CHAPTER_LIST_COLLECTION_WAIT,			//!< 章リストコレクション待機
		QUEST_CHAPTER_LIST_COLLECTION_LOOP,			//!< 章リストコレクションループ
		QUEST_CHAPTER_LIST_OPEN_LOOP,				//!< 章リストオープンループ
		QUEST_CHAPTER_LIST_SLIDE_WAIT,
		QUEST_CHAPTER_LIST_CLOSE_INIT,				//!< 章リストクローズ初期化
		QUEST_CHAPTER_LIST_CLOSE_LOOP,				//!< 章リストクローズループ

		/// <summary>
		/// Used when a jump goes straight to a chapter's quest list without showing the chapter
		/// list; its case only refreshes the category buttons before QUEST_LIST_OPEN_INIT.
		/// </summary>
		QUEST_SKIP_TO_LIST_WAIT,			//!< クエストリスト表示待ち

		QUEST_CHAPTER_CHANGE_INIT,				//!< 章変更初期化
		QUEST_CHAPTER_CHANGE_LOOP,				//!< 章変更ループ　

		QUEST_LIST_OPEN_INIT,				//!< クエストリストオープン初期化
		QUEST_LIST_CONTENT_LINE_WAIT,		//!< クエストリストオープン待ち
		QUEST_LIST_CONTENT_WAIT,			//!< クエストリストオープン待ち
		QUEST_LIST_OPEN_LOOP,				//!< クエストリストオープンループ
		QUEST_LIST_WAIT,					//!< クエストリストオープン待ち

		QUEST_INFO_OPEN_INIT,				//!< クエスト情報オープン初期化
		QUEST_INFO_OPEN_LOOP,				//!< クエスト情報オープンループ

		QUEST_DIFICALITY_CHANGE_INIT,			//!< クエスト情報オープン初期化
		QUEST_DIFICALITY_CHANGE_CONTENT_WAIT,	//!< クエストリストオープン待ち
		QUEST_DIFICALITY_CHANGE_LOOP,			//!< クエスト情報オープンループ

		QUEST_EVENT_HELP_LOAD_INIT,			//!< イベントヘルプ初期化
		QUEST_EVENT_HELP_LOAD_LOOP,			//!< イベントヘルプループ
		QUEST_EVENT_HELP_OPEN,				//!< イベントヘルプオープン
		QUEST_EVENT_HELP_OPEN_LOOP,			//!< イベントヘルプオープンループ
		QUEST_EVENT_HELP_CLOSE,				//!< イベントヘルプオープン
		QUEST_EVENT_HELP_CLOSE_LOOP,		//!< イベントヘルプオープンループ

		QUEST_EVENT_REWARD_LIST_LOAD_INIT,	//!< イベント報酬一覧表示初期化
		QUEST_EVENT_REWARD_LIST_LOAD_LOOP,	//!< イベント報酬一覧表示ループ
		QUEST_EVENT_REWARD_LIST_OPEN,		//!< イベント報酬一覧表示オープン
		QUEST_EVENT_REWARD_LIST_OPEN_LOOP,	//!< イベント報酬一覧表示オーポンループ
		QUEST_EVENT_REWARD_LIST_CLOSE,		//!< イベント報酬一覧表示オープン
		QUEST_EVENT_REWARD_LIST_CLOSE_LOOP,	//!< イベント報酬一覧表示オーポンループ

		QUEST_LIST_CLOSE_INIT,				//!< クエストリストクローズ初期化
		QUEST_LIST_CLOSE_LOOP,				//!< クエストリストクローズループ

		QUEST_DETAIL_OPEN_INIT,				//!< クエスト詳細オープン初期化
		QUEST_DETAIL_OPEN_LOOP,				//!< クエスト詳細オープンループ

		QUEST_DETAIL_CLOSE_INIT,			//!< クエスト詳細クローズ初期化
		QUEST_DETAIL_CLOSE_LOOP,			//!< クエスト詳細クローズループ

		QUEST_FRIEND_LIST_CLOSE_INIT,				//!< フレンド選択クローズ初期化
		QUEST_FRIEND_LIST_CLOSE_LOOP,				//!< フレンド選択クローズループ

		QUEST_FRIEND_DETAIL_API_INIT,				//!< フレンド詳細API初期化
		QUEST_FRIEND_DETAIL_API_LOOP,				//!< フレンド詳細APIループ

		QUEST_FRIEND_DETAIL_DIALOG_OPEN_INIT,		//!< フレンドディアログオープンレポート初期化
		QUEST_FRIEND_DETAIL_DIALOG_OPEN_LOOP,		//!< フレンドディアログオープンレポートループ

		QUEST_FRIEND_DETAIL_DIALOG_CLOSE_INIT,		//!< フレンドディアログクローズレポート初期化
		QUEST_FRIEND_DETAIL_DIALOG_CLOSE_LOOP,		//!< フレンドディアログクローズレポートループ

		QUEST_HELPER_LIST_CLOSE_INIT,		//!< フレンド選択クローズ初期化
		QUEST_HELPER_LIST_CLOSE_LOOP,		//!< フレンド選択クローズループ

		QUEST_HELPER_SINGLE_OPEN_INIT,		//!< パーティ選択オープン初期化
		QUEST_HELPER_SINGLE_OPEN_WAIT,		//!< パーティ選択オープン初期化
		QUEST_HELPER_SINGLE_OPEN_LOOP,		//!< パーティ選択オープンループ

		QUEST_HELPER_SINGLE_CLOSE_INIT,		//!< パーティ選択クローズ初期化
		QUEST_HELPER_SINGLE_CLOSE_LOOP,		//!< パーティ選択クローズループ

		QUEST_HELPER_LIST_OPEN_INIT,		//!< フレンド選択オープン初期化
		QUEST_HELPER_LIST_OPEN_LOOP,		//!< フレンド選択オープンループ

		QUEST_HELPER_TAB_CHANGE_INIT,
		QUEST_HELPER_TAB_CHANGE_OUT_LOOP,
		QUEST_HELPER_TAB_CHANGE,
		QUEST_HELPER_TAB_CHANGE_IN_LOOP,

		PARTY_GROUP_SLIDE_LOOP,

		/// <summary>
		/// Has no case in Update, so the machine waits here while the error dialog from HandleError
		/// is up; that dialog's callback then changes the mode to m_RecoverMode.
		/// </summary>
		ERROR_DIALOG_LOOP,					//!< エラーダイアログループ
		ERROR_OUT_OF_TIME_INIT,				//!< カウントアウト初期化
		ERROR_OUT_OF_TIME_LOOP,				//!< カウントアウトループ

		RETURN_QUEST_SELECT_INIT,			//!< クエスト選択クローズ初期化
		RETURN_QUEST_SELECT_LOOP,			//!< クエスト選択クローズループ

		CLOSE_INIT,							//!< クローズ初期化
		CLOSE_LOOP,							//!< クローズループ
		/// <summary>
		/// CLOSE_LOOP enters this after starting the async load of the my page scene; with no case
		/// in Update the controller stays idle.
		/// </summary>
		MY_PAGE_LOOP,						//!< マイページへ移行
		MY_BATTLE_CLOSE_HEADER_INIT,		//!< マイバトルヘッダークローズ初期化
		MY_BATTLE_CLOSE_HEADER_LOOP,		//!< マイバトルヘッダークローズループ
		/// <summary>
		/// Used as an m_AfterCloseMode target: CLOSE_LOOP turns it into
		/// MY_BATTLE_CLOSE_HEADER_INIT, and the header close loop sets it again after starting the
		/// battle scene load, where it stays idle.
		/// </summary>
		MY_BATTLE_LOOP,						//!< マイバトルへ移行
		CLICK_INIT,							//!< クリック待ちに移行
		CLICK_LOOP,							//!< クリック待ちループ
		/// <summary>
		/// As an after-close target, CLOSE_LOOP restores the saved page hierarchy and reloads this
		/// quest page scene.
		/// </summary>
		CLOSE,								//!< メニューへ
		GO_TO_SQ_PARTY_INIT,				//!< パーティ画面へ
		GO_TO_SQ_PARTY_LOOP,				//!< パーティ画面へ
		GO_TO_EXCHANGE_INIT,				//!< 交換所画面へ
		GO_TO_EXCHANGE_LOOP,				//!< 交換所画面へ
		GO_TO_GACHA_INIT,					//!< ガチャ画面へ
		GO_TO_GACHA_LOOP,					//!< ガチャ画面へ
		GO_TO_MISSION_INIT,					//!< ミッション画面へ
		GO_TO_MISSION_LOOP,					//!< ミッション画面へ
		GO_TO_SQ_NEW_PLAYER_INIT,			//!< 新プレイヤー
		GO_TO_SQ_NEW_PLAYER_LOOP,			//!< 新プレイヤーループ

		BOOST_PURCHASE_LIST_API_INIT,		//!< ブーストアイテム一覧取得初期化
		BOOST_PURCHASE_LIST_API_LOOP,		//!< ブーストアイテム一覧取得ループ
		BOOST_PURCHASE_LIST_INIT,			//!< ブーストアイテム購入リスト初期化
		BOOST_PURCHASE_LIST_LOOP,			//!< ブーストアイテム購入リストループ
		BOOST_PURCHASE_CONFIRM_INIT,		//!< ブーストアイテム購入確認初期化
		BOOST_PURCHASE_CONFIRM_LOOP,		//!< ブーストアイテム購入確認ループ
		BOOST_PURCHASE_API_INIT,			//!< ブーストアイテム購入リクエスト初期化
		BOOST_PURCHASE_API_LOOP,			//!< ブーストアイテム購入リクエストループ
		SHOP_IAP_DIALOG_INIT,				//!< ショップIAPダイアログ初期化
		SHOP_IAP_DIALOG_LOOP,			//!< ショップIAPダイアログループ


		ADVENTURE_PART_INIT,				//!< 冒険シーン初期化
		ADVENTURE_PART_LOOP,				//!< 冒険シーンループ
		ADVENTURE_PART_WAIT,				//!< 冒険シーン待機
		ADVENTURE_FINISH,					//!< 冒険シーン終了

		QUEST_RESULT_API_INIT,				//!< クエスト終了報告初期化
		QUEST_RESULT_API_LOOP,				//!< クエスト終了報告ループ

	}
	/// <summary>
	/// Change it through ModeChange so that SA.m_SQManager receives the mode name too; CLOSE_LOOP
	/// is the one place that assigns it directly, and it calls ModeChange with the same value
	/// straight after.
	/// </summary>
	[SerializeField] public SQ_QuestPageCtrl.MODE m_Mode;

	/// <summary>
	/// Key under which the leader's voice bank is loaded before a battle starts, in
	/// ADVENTURE_FINISH and OnQuestStart.
	/// </summary>
	private const string VOICE_KEY = "quest_page";
	private static readonly string BGM_NAME = "bgm003001";
	/// <summary>
	/// Read only in CLOSE_LOOP. Set it with AfterCloseModeChange before CLOSE_INIT; if it was never
	/// set it keeps the enum default NONE, so closing then just idles.
	/// </summary>
	private SQ_QuestPageCtrl.MODE m_AfterCloseMode;	//!< 閉じた後の状態
	/// <summary>
	/// Mode that HandleError's dialog callback returns to. Each API INIT state stores its own retry
	/// point here before calling the proxy, so dismissing an error repeats that request.
	/// </summary>
	private SQ_QuestPageCtrl.MODE m_RecoverMode;	//!< 復帰すべきモード

	/// <summary>
	/// Starts true so no button works during the startup chain. CLICK_INIT sets it false, and
	/// almost every tap handler returns at once while it is true and sets it before changing mode.
	/// </summary>
	public bool m_ClickLock = true;

	//! 戻るボタンモード
	public const int RETURN_BUTTON_MODE_MY_PAGE = 0;
	public const int RETURN_BUTTON_MODE_CHAPTER_LIST = 1;
	public const int RETURN_BUTTON_MODE_HELPER_SELECT = 2;
	public const int RETURN_BUTTON_MODE_QUEST_LIST = 3;
	public const int RETURN_BUTTON_MODE_EVENT_CHAPTER_LIST = 4;
	public const int RETURN_BUTTON_MODE_CLOSE_HELP_VIEW = 5;
	public const int RETURN_BUTTON_MODE_PART_LIST = 6;
	/// <summary>
	/// Read by OnReturnButtonClickCallback to decide where the back button goes. It holds one of
	/// the RETURN_BUTTON_MODE_* values above; a few places write the literals 0, 1 and 4, which
	/// equal MY_PAGE, CHAPTER_LIST and EVENT_CHAPTER_LIST.
	/// </summary>
	[SerializeField] private int m_ReturnButtonMode;

	/// <summary>
	/// Stored in SVO.QuestJumpState before leaving for another scene. On return, START marks
	/// m_IsReturnedScene, and MoveRecoverModeFromOtherScene picks the resume path from it and then
	/// resets it to NONE.
	/// </summary>
	public const int JUMP_STATE_NONE = 0;		//!< ジャンプ状態
	public const int JUMP_STATE_FROM_PARTY = 1;	//!< ジャンプ状態=>パーティ変更
	public const int JUMP_STATE_FROM_SHOP = 2;	//!< ジャンプ状態=>AP回復
	public const int JUMP_STATE_FROM_EXCHANGE = 3;	//!< ジャンプ状態=>交換所
	public const int JUMP_STATE_FROM_MISSION = 4;	//!< ジャンプ状態=>ミッション
	public const int JUMP_STATE_FROM_GACHA = 5;		//!< ジャンプ状態=>ガチャ

	[SerializeField] private Transform m_BGLayer;		//!< BGレイヤー
	[SerializeField] private Transform m_HeaderLayer;	//!< ヘッダーレイヤー
	[SerializeField] private Transform m_DialogLayer;	//!< ダイアログレイヤー

	[SerializeField] private QuestPartListCtrl m_QuestPartListCtrl;				//!< 部リスト
	[SerializeField] private QuestChapterListCtrl m_QuestChapterListCtrl;		//!< 章リスト
	[SerializeField] private QuestCategoryButtonListCtrl m_QuestCategoryButtonListCtrl;		//!< クエストのカテゴリーリストコントロール
	[SerializeField] private QuestListCtrl m_QuestListCtrl;						//!< クエストリスト
	[SerializeField] private QuestPartyGroupCtrl m_QuestPartyGroupCtrl;			//!< パーティグループ
	[SerializeField] private QuestHelperListCtrl m_QuestHelperListCtrl;			//!< 巫剣リスト
	[SerializeField] private QuestHelperTabCtrl m_QuestHelperTabCtrl;			//!< 巫剣タブ
	[SerializeField] private QuestBoostRecoverDialogCtrl m_QuestBoostRecoverDialogCtrl;	//!< ブーストリカバリーダイアログ

	[SerializeField] private QuestEventBGCtrl 			m_QuestEventBGCtrl;				//!< 活動のバックグラウンドコントロール
	[SerializeField] private QuestEventCommonInfoCtrl 	m_QuestEventCommonInfoCtrl;		//!< 活動の情報画面コントロール
	[SerializeField] private QuestEventCommonMenuCtrl 	m_QuestEventCommonMenuCtrl;		//!< 活動の共通メニューコントロール
	[SerializeField] private QuestEventFooterMenuCtrl 	m_QuestEventFooterMenuCtrl;//!< 活動のフッターメニューコントロール
	[SerializeField] private QuestEventRewardListCtrl 	m_QuestEventRewardListCtrl;		//!< 活動の報酬リストコントロール
	[SerializeField] private QuestEventHelpCtrl		 	m_QuestEventHelpCtrl;			//!< 活動のヘルプコントロール

	[SerializeField] private GameObject m_AlphaMask_Top;				//!< 上半分覆うαマスク
	[SerializeField] private GameObject m_AlphaMask_Bottom;				//!< 下半分覆うαマスク
	[SerializeField] private GameObject m_AlphaMask_BossTop;				//!< ボスリスト出たッきの上半分覆うαマスク
	[SerializeField] private Image		m_EventBossImage;					//!< イベントボスイメージ
	[SerializeField] private Image		m_EventBackgroundImage;				//!< イベント背景イメージ
	[SerializeField] private Material	m_UIHorizontalAlphaGradation;		//!< 水平αグラデーションマテリアル


	private QuestInfoDialogCtrl m_QuestInfoDialogCtrl;	//!< クエスト情報ダイアログ

	private GameObject m_BgGameObject;				//!< BGオブジェクト

	/// <summary>
	/// Holds 1 or 3. OnEventDifficultyButton toggles between the two, and COM_UI_INIT maps a stored
	/// SVO.m_QuestDifficulty of 0 to 1.
	/// </summary>
	private int m_CurrentDifficulty;		//!< 現在のDifficulty
	/// <summary>
	/// Animation clock: INIT states reset it to 0, and LOOP states pass it to the list's SetTime
	/// before adding Time.smoothDeltaTime each frame.
	/// </summary>
	private float m_CurrentTime;			//!< 現在時間
	private int m_SelectChapterCategoryId;	//!< 章のカテゴリーid
	// 確認用
	[SerializeField] private int m_SelectPartNo;
	public	int m_SelectQuestChapterNo;			//!< 章Ｎｏ
	public QuestListVO m_SelectQuestListVO;					//!< 選択したクエストリストVO
	private QuestVO m_SelectQuestVO;						//!< 選択したクエストVO
	/// <summary>
	/// True when START saw a pending jump state. It stops the quest list step from resetting the
	/// saved hierarchy, and QUEST_CHAPTER_LIST_OPEN_INIT consumes it once to adjust the return
	/// button.
	/// </summary>
	private bool m_IsReturnedScene;							//!< 他のシーンから戻ったか

	/// <summary>
	/// Set from the quest master's is_helper == 1 when Start is pressed. QUEST_LIST_CLOSE_LOOP then
	/// opens the helper list when it is true and the party select when it is false.
	/// </summary>
	private bool m_IsShowHelper;				//!< 巫剣を表示するか

	private PartyVO m_PartyVO;
	public HelperVO m_SelectHelperVO;
	/// <summary>
	/// When true, the next chapter or quest list open uses RightOpenRq instead of OpenRq. Chapter
	/// change and difficulty change set it, and the open states clear it after use.
	/// </summary>
	private bool m_IsRightSlide;

	/// <summary>
	/// Set by OnApplicationPause on resume once the UI is built. CLICK_LOOP then restarts from
	/// QUEST_LIST_API_INIT, and the quest list step resumes through MoveRecoverModeFromSuspend
	/// instead of the full startup chain.
	/// </summary>
	private bool m_NeedQuestPageReload;			//!< クエスト画面に戻さないといけないか
	private bool m_InitializedUI;				//!< UIを初期化済みか

	/// <summary>
	/// When true, reaching the chapter or quest list opens the event help panel before waiting for
	/// clicks. It is set when the selected event's id is not yet in m_ViewedEventIds.
	/// </summary>
	private bool m_OpenHelp;				//!< ヘルプを
	private bool m_OpenEventRewardList;		//!< 報酬取得画面を開くかどうか
	/// <summary>
	/// Requests the boss quest list of an event. CreateQuestList passes it to the quest list, and
	/// QUEST_LIST_CONTENT_WAIT clears it once the list has opened.
	/// </summary>
	private bool m_OpenEventBossQuest;		//!< イベントボスクエスト画面を開くかどうか

	/// <summary>
	/// Makes the event reward API step continue to the quest list (QUEST_SKIP_TO_LIST_WAIT) instead
	/// of the chapter list; it is cleared when used.
	/// </summary>
	private bool m_RewardAPItoQuestList;	//!< RewardListAPIの所にうp！

	/// <summary>
	/// Return button mode saved while the help panel is open, because help replaces it with
	/// RETURN_BUTTON_MODE_CLOSE_HELP_VIEW; QUEST_EVENT_HELP_CLOSE puts it back.
	/// </summary>
	private int m_PreReturnButton;

	/// <summary>
	/// Request handle for the boost list and boost purchase calls, polled by their LOOP states and
	/// cleared on success.
	/// </summary>
	private BaseProxy m_BaseProxy;
	/// <summary>
	/// Jump target dictionary (chapter_id, chapter_type, difficulty, part_no, event_id) read from
	/// PlayerPrefsEx or merged from SVO.m_JumpInfoToScene; QUEST_JUMP_CHECK_INIT consumes it and
	/// then nulls it.
	/// </summary>
	private Dictionary<string, object> m_JumpQuestInfo;

	/// <summary>
	/// Chapter type of the selection, such as "N" or "S". CreateQuestList and the list update use
	/// it to choose titles and list content.
	/// </summary>
	private string m_SelectChapterType = "N";		//!< クエストの情報
	/// <summary>
	/// Caches the web view URL per event id, so the URL request runs once per event during this
	/// page's life.
	/// </summary>
	private Dictionary<string, string> m_EventInfoWebViewUrl = new Dictionary<string, string>();	//!< クエストページに飛ぶwebviewのurl

	/// <summary>
	/// Event ids whose help has been shown. It is loaded in START, pruned of ids no longer in
	/// SVO.event_chapters after the quest list fetch, and saved back through QuestProxy.
	/// </summary>
	private List<string> m_ViewedEventIds = new List<string>(); 	//!< 閲覧済みイベントID

	BaseDebug m_BaseDebug = new BaseDebug();

	/// <summary>
	/// True only when SVO.main_quests holds more than one entry; for example two entries mean the
	/// part list is shown before the normal chapter list, while one entry skips it and uses part 1.
	/// </summary>
	private bool CanMoveToNormalQuestPartOneOrLater
	{
		get
		{
			return SVO.main_quests.Count > 1;
		}
	}

	/// <summary>
	/// True when the part list is the current view: several parts exist, the category is normal and
	/// no part is chosen yet (m_SelectPartNo 0).
	/// </summary>
	private bool IsOpenNormalQuestPartList(int nowCategoryId)
	{
		return CanMoveToNormalQuestPartOneOrLater && nowCategoryId == QuestConst.CHAPTER_CATEGORY_ID_NORMAL && this.m_SelectPartNo == 0;
	}
	/// <summary>
	/// 後始末
	/// </summary> 
	void OnDestroy() 
	{
		// マテリアルの後始末
		m_UIHorizontalAlphaGradation = null;
		// Releases back key callbacks by additive scene count and resets the quest list request so
		// a later page instance starts it fresh.
		SA.m_AndroidBackKeyCtrl.CallbackCleanupByAdditiveSceneCount();
		QuestProxy.m_List.Reset();
	}

    void Awake()
    {
        // Turns on the debug logger before Start runs.
        this.m_BaseDebug.on = true;
    }

	// Use this for initialization
	void Start () {
		// マイページへ
		Run();
		// Run only sets START; the work begins on the next Update.
		SA.m_HadoopLogManager.Add("QUEST_PAGE_START");
	}

	//! モードを変える
	public void ModeChange(SQ_QuestPageCtrl.MODE mode) {
		// Every mode change is also reported to SA.m_SQManager by name when that manager exists.
		m_Mode = mode;
		if (SA.m_SQManager != null) {
			SA.m_SQManager.SetCurrentSQMode (mode.ToString ());
		}
	}

	public void AfterCloseModeChange(SQ_QuestPageCtrl.MODE mode) {
		m_AfterCloseMode = mode;
	}

	// Update is called once per frame
	void Update () {

		// Unity calls Update each frame; each case does one step and usually moves to the next
		// mode, so a chain of INIT and LOOP states advances at most one state per frame.
		switch (m_Mode) {
		case MODE.START:
			{
				m_BaseDebug.Log("開始");
				//!< 戻るボタンコールバックを指定
				if( SVO.m_IsSceneAdditive == false )
				{
					// In a standalone scene any earlier back key callbacks are cleared first; when
					// loaded additively, those of the underlying scene are kept and this one is
					// pushed on top.
					SA.m_AndroidBackKeyCtrl.ClearBackKeyCallback();
				}
				SA.m_AndroidBackKeyCtrl.PushBackKeyCallback( this.OnReturnButtonClickCallback );
				// 前のシーンに戻った場合はコントローラーが初期化されたとは限らないので
				if(SVO.QuestJumpState != JUMP_STATE_NONE)
				{
					m_IsReturnedScene = true;
				}
				else
				{
					m_IsReturnedScene = false;
				}

				// 開いたイベントIDを取得
				m_ViewedEventIds = QuestProxy.Load_ViewedEventIds();

				ModeChange(MODE.QUEST_LIST_API_INIT);
				break;
			}
			#region クエストソース
		case MODE.QUEST_LIST_API_INIT:
			{
				m_BaseDebug.Log("QUEST LIST API");
				// Quest list fetch starts here. The loading overlay is shown only after the battle
				// tutorial is finished, so the tutorial flow runs without it.
				QuestProxy.List(null);
				this.m_RecoverMode = MODE.QUEST_LIST_API_INIT;
				// ローディング出す
				if( SVO.user_data.IsFinishedTutorial(TutorialManager.CATEGORY.BATTLE) )
				{
					SA.m_APILoadingCtrl.OpenRq();
				}
				ModeChange( MODE.QUEST_LIST_API_LOOP );
				break;
			}
		case MODE.QUEST_LIST_API_LOOP:
			{
				// Each API LOOP polls m_callback_task_finish; a status code of 1 sends the error
				// code to HandleError, and any other value counts as success.
				if (QuestProxy.m_List.m_callback_task_finish) {
					if (QuestProxy.m_List.GetStatusCode () == 1) {
						SA.m_APILoadingCtrl.CloseRq();
						HandleError( QuestProxy.m_List.GetErrorCode() );
					} else {

						//!< 画面を閉じて他画面から戻ってきた時にリストの先頭に自動で飛ばす
						if( m_IsReturnedScene == false )
						{
							// Only on a fresh entry is the saved page hierarchy checked for new
							// parts or events and reset; returning from another scene keeps it.
							CheckResetQuestPageHierarchy();
						}

						// EventListチェック
						for (int i = m_ViewedEventIds.Count - 1; i >= 0; i-- )
						{
							if (!SVO.event_chapters.Exists (x => x.event_id == m_ViewedEventIds[i])) {
								m_ViewedEventIds.Remove (m_ViewedEventIds[i]);
							}
						}
						QuestProxy.Save_ViewedEventIds (m_ViewedEventIds);

						// なんかクエストデータに異常が発生したらリロードする
						if( m_NeedQuestPageReload == false )
						{
							ModeChange( MODE.CHARA_LIST_API_INIT );
						}
						else
						{
							// On a resume reload, an "E1" selection refetches the event rewards
							// first; otherwise the view is repaired in place by
							// MoveRecoverModeFromSuspend.
							if(this.m_SelectQuestListVO != null && this.m_SelectQuestListVO.event_type == "E1"){
								ModeChange (MODE.QUEST_EVENT_REWARD_LIST_API_INIT);
							}
							else
							{
								MoveRecoverModeFromSuspend();
								SA.m_APILoadingCtrl.CloseRq();
							}
						}
						
					}
				}
				break;
			}
		case MODE.CHARA_LIST_API_INIT:
			{
				m_BaseDebug.Log("CHARA LIST API");
				CharaProxy.List();
				m_RecoverMode = MODE.CHARA_LIST_API_INIT;
				ModeChange( MODE.CHARA_LIST_API_LOOP );
				break;
			}
		case MODE.CHARA_LIST_API_LOOP:
			{
				if (CharaProxy.m_List.m_callback_task_finish) {
					if (CharaProxy.m_List.GetStatusCode () == 1) {
						SA.m_APILoadingCtrl.CloseRq();
						HandleError( CharaProxy.m_List.GetErrorCode() );
					} else {
						// チュートリアルじゃない時用
						if( SVO.user_data.IsFinishedTutorial(TutorialManager.CATEGORY.BATTLE) )
						{	
							ModeChange( MODE.QUEST_HELPER_API_INIT );
						}
						else
						{	
							bool tutorialHasNext = false;
							// During the tutorial the next stage is the first entry in the
							// tutorial quest list whose tutorial_progress exceeds the user's value
							// at key 8001. For example a value of 3 with list progresses 1, 3, 5
							// picks 5; if none is larger the new player scene loads instead.
							int tutorialProgress = SVO.user_data.tutorial_progress[8001];
							List<battle_quest_mast_VO> tutorialQuestList = battle_quest_mast_Proxy.Get_battle_quest_VOs_From_tutorial_progress();
							for (int id = 0; id < tutorialQuestList.Count; ++id) {
								if (tutorialQuestList [id].tutorial_progress <= SVO.user_data.tutorial_progress [8001])
									continue;
								tutorialProgress = tutorialQuestList [id].tutorial_progress;
								tutorialHasNext = true;
								break;
							};
							battle_quest_mast_VO a_BattleQuestMastVO = battle_quest_mast_Proxy.Get_battle_quest_VO_From_tutorial_progress(tutorialProgress);
							if (tutorialHasNext) {
								// Builds the tutorial party and battle quest directly, then goes
								// through the party API states to start the battle without showing
								// any list.
								GoAheadDirectlyBattle (chapterId:a_BattleQuestMastVO.chapter_id, questId:a_BattleQuestMastVO.quest_id);
								ModeChange( MODE.PARTY_LIST_API_INIT );
							} else {
								ModeChange( MODE.GO_TO_SQ_NEW_PLAYER_INIT);
							}
						}
					}
				}
				break;
			}
		case MODE.QUEST_HELPER_API_INIT:
			{
				m_BaseDebug.Log("QUEST HELPER API");
				QuestProxy.Helper(null);
				this.m_RecoverMode = MODE.QUEST_HELPER_API_INIT;
				ModeChange( MODE.QUEST_HELPER_API_LOOP );
				break;
			}
		case MODE.QUEST_HELPER_API_LOOP:
			{
				if (QuestProxy.m_Helper.m_callback_task_finish) {
					if (QuestProxy.m_Helper.GetStatusCode () == 1) {
						SA.m_APILoadingCtrl.CloseRq();
						HandleError( QuestProxy.m_Helper.GetErrorCode() );
					} else {
						ModeChange( MODE.PARTY_LIST_API_INIT );
					}
				}
				break;
			}
		case MODE.PARTY_LIST_API_INIT:
			{
				m_BaseDebug.Log("PARTY LIST API");
				this.m_RecoverMode = MODE.PARTY_LIST_API_INIT;
				PartyProxy.List(null);
				ModeChange( MODE.PARTY_LIST_API_LOOP );
				break;
			}
		case MODE.PARTY_LIST_API_LOOP:
			{
				if (PartyProxy.m_List.m_callback_task_finish) {
					if (PartyProxy.m_List.GetStatusCode () == 1) {
						SA.m_APILoadingCtrl.CloseRq();
						HandleError( PartyProxy.m_List.GetErrorCode() );
					} else {
						// チュートリアルじゃない時用
						SA.m_APILoadingCtrl.CloseRq();
						if( SVO.user_data.IsFinishedTutorial(TutorialManager.CATEGORY.BATTLE) == false ) {
							ModeChange( MODE.QUEST_PARTY_SET_PARTY_API_INIT );
						} else {
							// Outside the tutorial the default party is the starting selection for
							// the party screen; SetReference is called on it before use.
							this.m_PartyVO = SVO.party_list.default_party;
							this.m_PartyVO.SetReference();
							ModeChange( MODE.ITEM_LIST_API_INIT );
						}
					}
				}
				break;
			}
		case MODE.ITEM_LIST_API_INIT:
			{
				m_RecoverMode = MODE.ITEM_LIST_API_INIT;
				ItemBoxProxy.List(null);
				ModeChange( MODE.ITEM_LIST_API_LOOP );
				break;
			}
		case MODE.ITEM_LIST_API_LOOP:
			{
				if (ItemBoxProxy.m_List.m_callback_task_finish) {
					if (ItemBoxProxy.m_List.GetStatusCode () == 1) {
						HandleError( ItemBoxProxy.m_List.GetErrorCode() );
					} else {
						ModeChange( MODE.QUEST_BUTTON_SET_INIT );
					}
				}
				break;
			}
		case MODE.QUEST_BUTTON_SET_INIT:
		{
			// The category buttons load their images first; COM_UI_INIT waits for isLoadCompleted
			// so the buttons exist before their callbacks are set.
			m_QuestCategoryButtonListCtrl.SetButtonImage();
			ModeChange(MODE.QUEST_BUTTON_SET_LOOP);
			break;
		}
		case MODE.QUEST_BUTTON_SET_LOOP:
		{
			if(m_QuestCategoryButtonListCtrl.isLoadCompleted)
			{
				ModeChange(MODE.COM_UI_INIT);
			}
			break;
		}
		case MODE.COM_UI_INIT:
			{
				m_BaseDebug.Log("共通UI");
				// BGが無かったら出現
				if (m_BgGameObject == null) {
					// The common background is created once and reused when COM_UI_INIT runs
					// again.
					m_BgGameObject = Instantiate(Resources.Load("CommonUI/CommonBGPrefab")) as GameObject;
					m_BgGameObject.transform.SetParent(m_BGLayer, false);
				}
				// 詳細ダイアログのロードぉ
				ResourceUtil.LoadUIPrefab("QuestInfo/QuestInfoDialogPrefab", (GameObject prefab) =>
				{
					m_QuestInfoDialogCtrl = PrefabHolder.InstantiatePrefabTo<QuestInfoDialogCtrl>(prefab, m_DialogLayer);
					m_QuestInfoDialogCtrl.Init(null, () =>
					{
						// 閉じるだけ
						m_QuestInfoDialogCtrl.CloseRq();
					}, false);
					m_QuestInfoDialogCtrl.gameObject.SetActive(false);
				});

				m_QuestBoostRecoverDialogCtrl.gameObject.SetActive(false);

				SA.m_HeaderCtrl.SetActiveUiObject(true);
				SA.m_HeaderCtrl.SetActiveBgObject(true);

				SA.m_HeaderCtrl.SetActiveCommonObject(true);
				SA.m_HeaderCtrl.Init(true,true);
				SA.m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string("QUEST_TITLE"));
				SA.m_HeaderCtrl.SetCallbackMenuButton( () => 
				{
					// Header buttons are ignored while m_ClickLock is set, so they cannot fire
					// during transitions.
					if (m_ClickLock) return;
					SA.m_SoundManagerCtrl.PlayCommonSE(5);
					SA.m_CommonMenuCtrl.OpenRq();
				});
				SA.m_HeaderCtrl.SetCallbackReturnButton( () => 
				{
					if (m_ClickLock) return;
					SA.m_SoundManagerCtrl.PlayCommonSE(1);
					OnReturnButtonClickCallback();
				});
				SA.m_HeaderCtrl.SetCallbackAddGoidCoinButton (()=>{
					if (m_ClickLock) return;
					SA.m_HeaderCtrl.OnAddGoldCoinButtonCallback();
				});


				SA.m_HeaderCtrl.SetParent(m_HeaderLayer);

				/* クエストカテゴリ関連処理 */
				m_QuestCategoryButtonListCtrl.SetCallbackCategoryButton(QuestConst.CHAPTER_CATEGORY_ID_NORMAL	, this.OnNormalCategoryButtonCallback);
				m_QuestCategoryButtonListCtrl.SetCallbackCategoryButton(QuestConst.CHAPTER_CATEGORY_ID_SPECIAL	, this.OnSpecialCategoryButtonCallback);
				m_QuestCategoryButtonListCtrl.SetCallbackCategoryButton(QuestConst.CHAPTER_CATEGORY_ID_EVENT	, this.OnEventCategoryButtonCallback);

				// クエストリスト処理
				if(SVO.m_QuestDifficulty == 0)
				{
					m_CurrentDifficulty = 1;
				}else
				{
					m_CurrentDifficulty = SVO.m_QuestDifficulty;
				}
				m_QuestListCtrl.Init(m_QuestEventFooterMenuCtrl.ChapterListBottomOffset);
				m_QuestListCtrl.SetOnStartButtonClickCallback(OnStartButtonClickCallback);
				m_QuestListCtrl.SetSwitchDifficultyButtonCallback(this.OnEventDifficultyButton);
				m_QuestListCtrl.SetDifficultyButtons ();
				m_QuestListCtrl.SwitchDifficultyView (m_CurrentDifficulty);

				// リストのサイズを線表示にしておく
				m_QuestListCtrl.gameObject.SetActive(false);
				m_QuestPartyGroupCtrl.gameObject.SetActive(false);
				m_QuestHelperListCtrl.gameObject.SetActive(false);

				// イベント用処理
				m_QuestEventBGCtrl.Init ();
				m_QuestEventBGCtrl.CloseRq ();

				m_QuestEventCommonInfoCtrl.Init ();
				m_QuestEventCommonMenuCtrl.Init ();
				m_QuestEventFooterMenuCtrl.Init ();
				m_QuestEventFooterMenuCtrl.SetRewardListButtonCallback (OnEventRewardListButtonCallback);
				m_QuestEventFooterMenuCtrl.SetBossQuestButtonCallback (OnBossQuestListButtonCallback);
				m_QuestEventRewardListCtrl.gameObject.SetActive (false);

				// Marks normal quests as all cleared separately for difficulties 1 and 3.
				this.m_QuestCategoryButtonListCtrl.SetClearMarkWithNormal(
					this.IsAllClearedNormalQuest( 1),
					this.IsAllClearedNormalQuest( 3));
				ModeChange (MODE.COM_UI_LOOP);
				break;
			}
		case MODE.COM_UI_LOOP:
			{
				// Waits for the background object and the asynchronously loaded info dialog,
				// starts the BGM if another track is playing, and waits until the event background
				// reports closed.
				if (m_BgGameObject == null) break;
				if (m_QuestInfoDialogCtrl == null) break;
				// イベントBGMの再生
				if(!SA.m_SoundManagerCtrl.IsPlayBGMbyName(BGM_NAME))
				{
					SA.m_SoundManagerCtrl.PlayBGM(BGM_NAME, 1.0f, false);
				}
				if(m_QuestEventBGCtrl.IsClose() == false)return;

				if (this.CanMoveToNormalQuestPartOneOrLater) {
					ModeChange(MODE.QUEST_PART_LIST_UI_INIT);
				}
				else {
					ModeChange(MODE.QUEST_CHAPTER_LIST_UI_INIT);
				}
				break;
			}

		case MODE.QUEST_PART_LIST_UI_INIT:
			{
				m_QuestPartListCtrl.Init();
				m_QuestPartListCtrl.SetOnPartClickCallback(this.OnPartClickCallback);
				ModeChange(MODE.QUEST_PART_LIST_UI_LOOP);
				break;
			}

		case MODE.QUEST_PART_LIST_UI_LOOP:
			{
				// The part list is built and then hidden; it is only shown later by
				// QUEST_PART_LIST_OPEN_INIT.
				if(m_QuestPartListCtrl.m_IsLoadCompletedWebImage)
				{
					m_QuestPartListCtrl.gameObject.SetActive(false);
					ModeChange(MODE.QUEST_CHAPTER_LIST_UI_INIT);
				}
				break;
			}

		case MODE.QUEST_CHAPTER_LIST_UI_INIT:
		{
			m_QuestChapterListCtrl.Init();
			m_QuestChapterListCtrl.SetOnChapterClickCallback(this.OnChapterClickCallback);
			ModeChange(MODE.QUEST_CHAPTER_LIST_UI_LOOP);
			break;
		}

		case MODE.QUEST_CHAPTER_LIST_UI_LOOP:
		{
			if(m_QuestChapterListCtrl.m_IsLoadCompletedWebImage)
			{
				// The load flag is cleared here so a later wait on it needs a new load.
				m_QuestChapterListCtrl.m_IsLoadCompletedWebImage = false;
				m_QuestChapterListCtrl.gameObject.SetActive(false);

				// From here on, a resume from pause triggers the reload path through
				// m_NeedQuestPageReload.
				m_InitializedUI = true;
				ModeChange(MODE.QUEST_JUMP_CHECK_INIT);
			}
			break;
		}
		case MODE.QUEST_JUMP_CHECK_INIT:
			{
				//! ヘッダーカバー表示
				SA.m_ChangeViewLoadingCtrl.CloseRq();
				SA.m_HeaderCtrl.OpenRq();
				m_QuestChapterListCtrl.gameObject.SetActive(true);
				m_QuestListCtrl.gameObject.SetActive(false);
				// Saved jump info from PlayerPrefsEx; it is dropped when returning from another
				// scene and otherwise may be overridden by SVO.m_JumpInfoToScene.
				m_JumpQuestInfo = LoadJumpQuestInfo();

				// コントローラーから戻るのがジャンプでページ移動したとき判定
				if (SVO.QuestJumpState != JUMP_STATE_NONE) {
					// 本来のジャンプ情報はクリアしておく(ジャンプ情報だけ渡して初期状態の場合もあるので)
					m_JumpQuestInfo = null;
					m_SelectChapterCategoryId = SVO.m_SelectChapterCategoryId;
					// 復帰情報の設定
					if (m_SelectChapterCategoryId == QuestConst.CHAPTER_CATEGORY_ID_NORMAL) {
						// Uses the chapter number overload with the stored chapter number and
						// difficulty; its result is not checked, so a missing chapter leaves
						// normal category, part 0 and the earlier selection.
						CheckJumpNormalQuest(SVO.m_SelectChapterNo, SVO.m_QuestDifficulty);
						m_SelectQuestVO = SVO.m_SelectQuestVO;
						m_SelectChapterType = "N";
					} else {
						// If the stored special or event chapter no longer exists or is out of its
						// held time, the selection is cleared and the page falls back to the
						// normal category with the back button going to my page.
						if (this.CheckJumpSpecialQuest(SVO.m_SelectQuestListVO.chapter_id)) {
							m_SelectQuestVO = SVO.m_SelectQuestVO;
							m_SelectChapterType = "S";
						}
						else {
							m_SelectQuestVO = null;
							m_SelectQuestListVO = null;
							m_SelectChapterType = "N";
							m_SelectChapterCategoryId = QuestConst.CHAPTER_CATEGORY_ID_NORMAL;
							m_SelectPartNo = 0;
							m_ReturnButtonMode = RETURN_BUTTON_MODE_MY_PAGE;
							ModeChange(MODE.QUEST_JUMP_CHECK_LOOP);
							break;
						}
						
						// Event backgrounds and menus are set up before resuming; for "E1" the
						// reward list must be fetched first, and the reward step itself resumes
						// through MoveRecoverModeFromOtherScene.
						if (this.m_SelectQuestListVO.IsEvent()) {
							this.SetupEventCommonUI ();
							if(m_SelectQuestListVO.event_type == "E1"){
								ModeChange (MODE.QUEST_EVENT_REWARD_LIST_API_INIT);
								break;
							}
						}
					}
					MoveRecoverModeFromOtherScene();
				} else {
					#region ジャンププログラム(2014/12/12)
					// メインとサブでジャンプ情報の出どころが違うんだよ
					bool calcChapterId = true;
					string chapterType;
					string chapterId;
					int difficulty;
					string jumpEventId;

					// Jump info handed over by another scene replaces the saved values; part_no
					// defaults to 0 when absent.
					if(SVO.m_JumpInfoToScene != null){

						if(m_JumpQuestInfo == null){
							m_JumpQuestInfo = new Dictionary<string, object>();
						}

						m_JumpQuestInfo["chapter_id"] = SVO.m_JumpInfoToScene["chapter_id"];
						m_JumpQuestInfo["chapter_type"] = SVO.m_JumpInfoToScene["chapter_type"];
						m_JumpQuestInfo["difficulty"] = SVO.m_JumpInfoToScene["difficulty"];
						if(SVO.m_JumpInfoToScene.ContainsKey("part_no")){
							m_JumpQuestInfo["part_no"] = SVO.m_JumpInfoToScene["part_no"];
						}else{
							m_JumpQuestInfo["part_no"] = 0;
						}

						chapterType = DictionaryUtil.GetString(m_JumpQuestInfo, "chapter_type");
						// For type "S", the event that holds the chapter supplies event_id and the
						// category id becomes 2; calcChapterId turns false to mark that the
						// chapter was found this way.
						if(chapterType == "S"){
							// イベント名前決定用
							for(int i = 0;  i < SVO.event_chapters.Count; i++){
								if(SVO.event_chapters[i].IsExistQuestListByChapterId(DictionaryUtil.GetString(m_JumpQuestInfo, "chapter_id"))){
									m_JumpQuestInfo["event_id"] = SVO.event_chapters[i].event_id;
									m_SelectChapterCategoryId = 2;
									calcChapterId = false;
									break;
								}
							}
							// No event held the chapter, so an event_id left over from the saved
							// info is blanked to keep it from selecting an unrelated event below.
							if(calcChapterId && !string.IsNullOrEmpty(DictionaryUtil.GetString(m_JumpQuestInfo, "event_id"))){
								m_JumpQuestInfo["event_id"] = string.Empty;
							}
						}
						// Cleared and nulled so the same handover is applied only once.
						SVO.m_JumpInfoToScene.Clear();
						SVO.m_JumpInfoToScene = null;
					}
					
					// With no jump target, the category and part saved in SVO are restored and the
					// normal open path runs.
					if(m_JumpQuestInfo == null){
						m_SelectChapterCategoryId = SVO.m_SelectChapterCategoryId;
						m_SelectPartNo = SVO.m_SelectQuestPartNo;

						ModeChange(MODE.QUEST_JUMP_CHECK_LOOP);
						break;
					}

					chapterType = DictionaryUtil.GetString(m_JumpQuestInfo, "chapter_type");
					chapterId = DictionaryUtil.GetString(m_JumpQuestInfo, "chapter_id");
					difficulty = DictionaryUtil.GetInt(m_JumpQuestInfo, "difficulty");
					jumpEventId = DictionaryUtil.GetString(m_JumpQuestInfo, "event_id");
					m_JumpQuestInfo = null;

					m_ReturnButtonMode = RETURN_BUTTON_MODE_MY_PAGE;
					m_SelectChapterType = chapterType;

					// A normal jump with a chapter id goes straight to that chapter's quest list;
					// the back button returns to the chapter list only if the chapter was found.
					// Without a chapter id it drops to the default path at the end.
					if(chapterType == "N"){
						if(!StringExtension.IsNullOrNullStringOrEmpty(chapterId)){
							if(CheckJumpNormalQuest(chapterId, difficulty)){
								//章まで選択している場合は章に戻る
								m_ReturnButtonMode = RETURN_BUTTON_MODE_CHAPTER_LIST;
							}
							SA.m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string(key:"QUEST_STORY_SELECT"));
							ModeChange(MODE.QUEST_SKIP_TO_LIST_WAIT);
							break;
						}
					}else if(chapterType == "S"){
						// A found chapter of types "E1" and "E2" is shown with the back button
						// returning to the event chapter list; any other type goes straight to the
						// quest list.
						if(CheckJumpSpecialQuest(chapterId)){
							if(m_SelectQuestListVO.event_type != "S"){
								this.SetupEventCommonUI();
							}

							if(m_SelectQuestListVO.event_type == "E1" || m_SelectQuestListVO.event_type == "E2"){
								m_ReturnButtonMode = RETURN_BUTTON_MODE_EVENT_CHAPTER_LIST;
							}else{
								m_ReturnButtonMode = RETURN_BUTTON_MODE_CHAPTER_LIST;
								SA.m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string(key:"QUEST_EVENT_SELECT"));
								ModeChange(MODE.QUEST_SKIP_TO_LIST_WAIT);
								break;
							}

							// calcChapterId stays true unless the handover loop above found the
							// event, so saved jumps go straight to the quest list (through the
							// reward API for "E1"), while handed over ones open the chapter list
							// via QUEST_JUMP_CHECK_LOOP.
							if(calcChapterId){
								SA.m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string(key:"QUEST_EVENT_SELECT"));
								if(m_SelectQuestListVO.event_type == "E1"){
									// The boss list is preselected only when the first free quest
									// for the saved difficulty exists and is a free boss quest.
									if(m_SelectQuestListVO.free_quest.ContainsKey(difficulty)
									   && m_SelectQuestListVO.free_quest[difficulty].Count > 0
									   && m_SelectQuestListVO.free_quest[difficulty][0] != null)
									{
										m_OpenEventBossQuest = m_SelectQuestListVO.free_quest[difficulty][0].IsFreeBossQuest();
									}
									m_RewardAPItoQuestList =  true;
									ModeChange (MODE.QUEST_EVENT_REWARD_LIST_API_INIT);
									break;
								}
								ModeChange(MODE.QUEST_SKIP_TO_LIST_WAIT);
								break;
							}
							ModeChange(MODE.QUEST_JUMP_CHECK_LOOP);
							break;
						}
						// The chapter jump failed, so the event id alone is tried; it selects that
						// event's first chapter.
						EventChapterListVO tmp = SVO.event_chapters.Find(x => x.event_id == jumpEventId);
						if(tmp != null){
							this.m_SelectChapterCategoryId = QuestConst.CHAPTER_CATEGORY_ID_EVENT;
							this.m_SelectQuestListVO = SVO.event_chapters.Find(x => x.event_id == jumpEventId).chapter[0];
							SVO.battle_quest_list_type = this.m_SelectQuestListVO.event_type;
							SetupEventCommonUI();
							
							if(tmp.event_type == "E1" || tmp.event_type == "E2"){
								// With no chapter id, "E1" and "E2" events open their chapter
								// list, through the reward API for "E1".
								if(string.IsNullOrEmpty(chapterId)){
									this.m_QuestChapterListCtrl.SetListVO(this.m_SelectQuestListVO);

									if(m_SelectQuestListVO.event_type == "E1"){
										m_ReturnButtonMode = RETURN_BUTTON_MODE_EVENT_CHAPTER_LIST;
										ModeChange (MODE.QUEST_EVENT_REWARD_LIST_API_INIT);
										break;
									}
									m_ReturnButtonMode = RETURN_BUTTON_MODE_CHAPTER_LIST;
									ModeChange(MODE.QUEST_CHAPTER_LIST_COLLECTION_INIT);
									break;
								}
							}
							// Boss攻略ジャンプも含む
							m_ReturnButtonMode = RETURN_BUTTON_MODE_EVENT_CHAPTER_LIST;
							SA.m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string(key:"QUEST_EVENT_SELECT"));
							if(tmp.event_type == "E1"){
								m_RewardAPItoQuestList =  true;
								ModeChange (MODE.QUEST_EVENT_REWARD_LIST_API_INIT);
								break;
							}
							ModeChange(MODE.QUEST_SKIP_TO_LIST_WAIT);
							break;
						}
						m_SelectChapterCategoryId = SVO.m_SelectChapterCategoryId;
						m_SelectPartNo = SVO.m_SelectQuestPartNo;
						ModeChange(MODE.QUEST_JUMP_CHECK_LOOP);
						break;
					}
					m_SelectChapterCategoryId = SVO.m_SelectChapterCategoryId;
					m_SelectPartNo = SVO.m_SelectQuestPartNo;
					ModeChange(MODE.QUEST_JUMP_CHECK_LOOP);
					#endregion
				}
				break;
			}
		case MODE.QUEST_JUMP_CHECK_LOOP:
			{
				// An "E1" selection always refreshes its rewards first. Otherwise the part list
				// opens only for the normal category with several parts and no part chosen; with a
				// single part, part 1 is forced.
				if (this.m_SelectQuestListVO != null && this.m_SelectQuestListVO.event_type == "E1") {
					ModeChange (MODE.QUEST_EVENT_REWARD_LIST_API_INIT);
				} else {

					if (this.CanMoveToNormalQuestPartOneOrLater) {
						if (m_SelectChapterCategoryId == QuestConst.CHAPTER_CATEGORY_ID_NORMAL) {
							if (this.m_SelectPartNo == 0) {
								ModeChange (MODE.QUEST_PART_LIST_OPEN_INIT);
							} else {
								ModeChange (MODE.QUEST_CHAPTER_LIST_OPEN_INIT);
							}
						} else {
							ModeChange (MODE.QUEST_CHAPTER_LIST_OPEN_INIT);
						}
					} else {
						this.m_SelectPartNo = 1;
						ModeChange (MODE.QUEST_CHAPTER_LIST_OPEN_INIT);
					}
					break;
				}
				break;
			}
		case MODE.QUEST_PART_LIST_OPEN_INIT:
		{
			m_BaseDebug.Log("部リストオープン");

			//! ヘッダーカバー非表示
			SA.m_ChangeViewLoadingCtrl.CloseRq();

			// タイトルチェンジ
			SA.m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string(key:"QUEST_PART_SELECT"));

			// TOP/特別/イベントスイッチボタン表示OFF
			SwitchChapterButton();

			// 章リスト側は消しとく
			m_QuestChapterListCtrl.gameObject.SetActive(false);
			m_QuestListCtrl.gameObject.SetActive(false);

			// オープン登場
			m_QuestPartListCtrl.gameObject.SetActive(true);

			// モード戻す
			m_ReturnButtonMode = 0;
			m_SelectPartNo = 0;

			// ちょっとだけディレイ入れる
			m_CurrentTime = 0.0f;

			m_QuestPartListCtrl.OpenRq();
			m_IsRightSlide = false;
			m_QuestCategoryButtonListCtrl.OpenRq();

			ModeChange(MODE.QUEST_PART_LIST_OPEN_LOOP);
			break;
		}

		case MODE.QUEST_PART_LIST_OPEN_LOOP:
		{
			// 自分のループ
			m_QuestPartListCtrl.SetTime(m_CurrentTime);
			// Time.smoothDeltaTime advances the slide clock; the mode moves on only when the list
			// reports both opened and slide complete.
			m_CurrentTime += Time.smoothDeltaTime;

			if(m_QuestPartListCtrl.IsOpen() == false)break;
			if(m_QuestPartListCtrl.IsCompleteSlide() == false)break;
			ModeChange(MODE.CLICK_INIT);
			break;
		}

		case MODE.QUEST_PART_LIST_CLOSE_INIT:
			{
				m_BaseDebug.Log("部リストクローズ");
				
				// オープン表示
				m_QuestPartListCtrl.gameObject.SetActive(true);
				
				m_QuestPartListCtrl.CloseRq();
				
				// ちょっとだけディレイ入れる
				m_CurrentTime = 0.0f;
				
				ModeChange(MODE.QUEST_PART_LIST_CLOSE_LOOP);
				break;
			}	
			
		case MODE.QUEST_PART_LIST_CLOSE_LOOP:
			{
				// 自分のループ
				m_QuestPartListCtrl.SetTime(m_CurrentTime);
				m_CurrentTime += Time.smoothDeltaTime;
				
				if (m_QuestPartListCtrl.IsClose() == false) break;
				if (m_QuestPartListCtrl.IsCompleteSlide() == false) break;
				
				m_QuestPartListCtrl.gameObject.SetActive(false);

				// Part 0 here means a category button, not a part, caused the close, so the
				// chapter change path rebuilds the list for the new category.
				if (m_SelectPartNo == 0) {
					ModeChange (MODE.QUEST_CHAPTER_CHANGE_INIT);
				} else {
					ModeChange(MODE.QUEST_CHAPTER_LIST_OPEN_INIT);	
				}
				
				break;
			}			
			
		case MODE.QUEST_CHAPTER_LIST_OPEN_INIT:
		{
			m_BaseDebug.Log("章リストオープン");

			//! ヘッダーカバー非表示
			SA.m_ChangeViewLoadingCtrl.CloseRq();
			SA.m_HeaderCtrl.OpenRq();

			m_QuestChapterListCtrl.gameObject.SetActive(true);
			
			m_QuestPartListCtrl.gameObject.SetActive(false);
			m_QuestListCtrl.gameObject.SetActive(false);
			// モードによっては閉じ方違う
			if (m_QuestChapterListCtrl.ListMode == ChapterListMode.EVENT_NORMAL) {
				if (this.m_SelectQuestListVO != null) {
					if(m_SelectQuestListVO.event_type == "E1" || m_SelectQuestListVO.event_type == "E2")
					{
						m_ReturnButtonMode = RETURN_BUTTON_MODE_CHAPTER_LIST;
						// ヘルプ表示
						m_OpenHelp = !m_ViewedEventIds.Contains(m_SelectQuestListVO.event_id);
						SetupEventCommonUI ();
						ModeChange(MODE.QUEST_CHAPTER_LIST_COLLECTION_INIT);
						break;
					}
				}
				m_ReturnButtonMode = RETURN_BUTTON_MODE_CHAPTER_LIST;
				if (m_SelectQuestListVO != null) {
					if (m_SelectQuestListVO.IsEvent()) {
						SetupEventCommonUI ();
					}
				}
			}

			// For the boss list, or the first open after returning from another scene, the back
			// target steps up one level: CHAPTER_LIST becomes MY_PAGE and EVENT_CHAPTER_LIST
			// becomes CHAPTER_LIST after refreshing the remaining time window.
			if (m_QuestChapterListCtrl.ListMode == ChapterListMode.EVENT_BOSS || m_IsReturnedScene == true ) {
				if( m_IsReturnedScene == true ) {
					m_IsReturnedScene = false;
				}
				if( m_ReturnButtonMode == RETURN_BUTTON_MODE_CHAPTER_LIST ) {
					m_ReturnButtonMode = RETURN_BUTTON_MODE_MY_PAGE;
				} else if( m_ReturnButtonMode == RETURN_BUTTON_MODE_EVENT_CHAPTER_LIST ) {
					if( m_SelectQuestListVO != null ) {
						m_QuestEventCommonInfoCtrl.SetupRemainTimeWindow(m_SelectQuestListVO.to_time);
					}
					m_ReturnButtonMode = RETURN_BUTTON_MODE_CHAPTER_LIST;
				}
				ModeChange(MODE.QUEST_CHAPTER_LIST_COLLECTION_INIT);
				break;
			}	

			// A normal chapter list goes back to the part list when there are several parts;
			// everything else goes back to my page.
			if(m_QuestChapterListCtrl.ListMode == ChapterListMode.NORMAL && this.CanMoveToNormalQuestPartOneOrLater) {
				m_ReturnButtonMode = RETURN_BUTTON_MODE_PART_LIST;
			}else{
				m_ReturnButtonMode = RETURN_BUTTON_MODE_MY_PAGE;
			}

			ModeChange(MODE.QUEST_CHAPTER_LIST_COLLECTION_INIT);
			break;			
		}
		case MODE.QUEST_CHAPTER_LIST_COLLECTION_INIT:
			{
				// Fills the chapter list for the current category: normal uses the chosen part,
				// special and event force part 0. An event with no selection lists all events and
				// backs out to my page; one with a selection lists its chapters.
				if(this.m_SelectChapterCategoryId == QuestConst.CHAPTER_CATEGORY_ID_NORMAL){
					m_QuestChapterListCtrl.UpdateListWithNormal(this.m_SelectPartNo);
					SA.m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string(key:"QUEST_CHAPTER_SELECT"));
					if(m_ReturnButtonMode == RETURN_BUTTON_MODE_MY_PAGE
					   && this.CanMoveToNormalQuestPartOneOrLater) {
						m_ReturnButtonMode = RETURN_BUTTON_MODE_PART_LIST;
					}
				}else if(this.m_SelectChapterCategoryId == QuestConst.CHAPTER_CATEGORY_ID_SPECIAL){
					this.m_SelectPartNo = 0;
					m_QuestChapterListCtrl.UpdateListWithSpecial();
					m_ReturnButtonMode = RETURN_BUTTON_MODE_MY_PAGE;
					SA.m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string(key:"QUEST_CHAPTER_SELECT"));
				}else if(this.m_SelectChapterCategoryId == QuestConst.CHAPTER_CATEGORY_ID_EVENT){
					this.m_SelectPartNo = 0;
					SA.m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string(key:"QUEST_EVENT_SELECT_TITLE"));
					if (this.m_SelectQuestListVO == null) {
						m_QuestChapterListCtrl.UpdateListWithEvent ();
						m_ReturnButtonMode = RETURN_BUTTON_MODE_MY_PAGE;
					}else{
						m_QuestChapterListCtrl.UpdateListWithSelectedEvent (this.m_SelectQuestListVO.event_id);
					}
					if (this.m_NeedQuestPageReload == true) {
						m_QuestEventCommonInfoCtrl.SetupRemainTime ();
					}
				}

				SwitchChapterButton();

				// The chosen category and part are written to SVO so the hierarchy can be saved
				// and restored later.
				UpdateQuestPageHierarchy();

				ModeChange(MODE.QUEST_CHAPTER_LIST_COLLECTION_WAIT);
				break;
			}
		
		// Spends one frame between filling the chapter list and starting its open animation.
		case MODE.QUEST_CHAPTER_LIST_COLLECTION_WAIT:
			{
				ModeChange(MODE.QUEST_CHAPTER_LIST_COLLECTION_LOOP);
				break;
			}
		case MODE.QUEST_CHAPTER_LIST_COLLECTION_LOOP:
			{
				// アニメしている場合
				if(m_SelectQuestListVO == null && m_SelectChapterCategoryId == 2 && !m_QuestCategoryButtonListCtrl.IsActiveEventCategoryButton())return;
				// アニメしている場合
				if (m_SelectQuestListVO != null && m_SelectQuestListVO.IsEvent () && !m_QuestEventBGCtrl.IsReady ())
					break;

				// ちょっとだけディレイ入れる
				m_CurrentTime = 0.0f;
				// A right slide is used after a chapter change; otherwise the normal open also
				// brings in the category buttons when nothing is selected.
				if(m_IsRightSlide)
				{
					m_QuestChapterListCtrl.RightOpenRq();
				}else
				{
					m_QuestChapterListCtrl.OpenRq ();
					if (m_SelectQuestListVO == null) {
						m_QuestCategoryButtonListCtrl.OpenRq ();
					}
				}
				m_IsRightSlide = false;

				// Event selections open the event info, background and common menu together; only
				// "E1" adds the footer menu and shifts the chapter list's bottom by the footer's
				// offset.
				if (m_SelectQuestListVO != null && m_SelectQuestListVO.IsEvent ()) {
					m_QuestEventCommonInfoCtrl.OpenRq ();
					m_QuestEventBGCtrl.SetActiveBG (false);
					m_QuestEventBGCtrl.OpenRq ();	
					m_AlphaMask_Bottom.SetActive (false);
					// イベント共通メニュー出現
					m_QuestEventCommonMenuCtrl.OpenRq ();
					if(m_SelectQuestListVO.event_type == "E1")
					{
						m_QuestEventFooterMenuCtrl.SetViewMode(0);
						m_QuestEventFooterMenuCtrl.OpenRq ();
						m_QuestChapterListCtrl.SetScrollViewBottomOffset( m_QuestEventFooterMenuCtrl.ChapterListBottomOffset );
					}
				}
				ModeChange(MODE.QUEST_CHAPTER_LIST_OPEN_LOOP);
			break;
			}
			
		case MODE.QUEST_CHAPTER_LIST_OPEN_LOOP:
			{		
				m_QuestChapterListCtrl.SetTime(m_CurrentTime);
				m_CurrentTime += Time.smoothDeltaTime;
				
				if (m_QuestChapterListCtrl.IsOpen() == false)break;
				if (m_QuestChapterListCtrl.IsCompleteSlide() == false)break;
				// イベント用処理
				if (m_SelectQuestListVO != null && m_SelectQuestListVO.IsEvent ()) {
					if (m_QuestEventCommonInfoCtrl.IsOpen () == false)
						break;
					if (m_QuestEventBGCtrl.IsOpen () == false)
						break;
					// イベント共通メニュー出現
					if (m_QuestEventCommonMenuCtrl.IsOpen () == false)
						break;
					if(m_SelectQuestListVO.event_type == "E1"){
						if (m_QuestEventFooterMenuCtrl.IsOpen () == false)
							break;
					}
				}

				// Help opens automatically only when m_OpenHelp was set for an unviewed event.
				if (m_OpenHelp == true) {
					ModeChange (MODE.QUEST_EVENT_HELP_LOAD_INIT);
				} else {
					ModeChange(MODE.CLICK_INIT);
				}
				break;
			}
			
		case MODE.QUEST_CHAPTER_CHANGE_INIT:
			{
				// Slides the chapter list out to the right if it is showing, then, when the slide
				// is done, reopens on the part list, the refilled chapter list, or a fresh chapter
				// list open.
				m_CurrentTime = 0.0f;
				m_IsRightSlide = true;
				if(m_QuestChapterListCtrl.gameObject.activeSelf)
				{
					m_QuestChapterListCtrl.RightCloseRq();
				}
				SwitchChapterButton();
					
				ModeChange(MODE.QUEST_CHAPTER_CHANGE_LOOP);
				break;
			}
		case MODE.QUEST_CHAPTER_CHANGE_LOOP:
			{
				if(m_QuestChapterListCtrl.gameObject.activeSelf)
				{
					// 自分のループ
					m_QuestChapterListCtrl.SetTime(m_CurrentTime);
					m_CurrentTime += Time.smoothDeltaTime;
					if(m_QuestChapterListCtrl.IsRightClose() == false) break;
					if(m_QuestChapterListCtrl.IsCompleteSlide() == false)break;
				}
				// Normal with several parts goes back to the part list; otherwise a visible
				// chapter list is refilled, and a hidden one is opened normally with the right
				// slide flag cleared.
				if (m_SelectChapterCategoryId == QuestConst.CHAPTER_CATEGORY_ID_NORMAL && this.CanMoveToNormalQuestPartOneOrLater) {
					ModeChange(MODE.QUEST_PART_LIST_OPEN_INIT);	
				} else if( m_QuestChapterListCtrl.gameObject.activeSelf ){
					ModeChange (MODE.QUEST_CHAPTER_LIST_COLLECTION_INIT);
				} else {
					m_IsRightSlide = false;
					ModeChange(MODE.QUEST_CHAPTER_LIST_OPEN_INIT);	
				}
				break;
			}
		case MODE.QUEST_CHAPTER_LIST_CLOSE_INIT:
			{
				m_BaseDebug.Log("QUEST_CHAPTER_LIST_CLOSE_INIT");
				
				// オープン表示
				m_QuestChapterListCtrl.gameObject.SetActive(true);
				
				m_QuestChapterListCtrl.CloseRq();
				
				// No selection means the user left the event, so all event panels are closed too,
				// the footer only if it is open.
				if(m_SelectQuestListVO == null){
					m_QuestEventBGCtrl.CloseRq ();
					m_QuestEventCommonInfoCtrl.CloseRq ();
					m_QuestEventCommonMenuCtrl.CloseRq ();
					if(m_QuestEventFooterMenuCtrl.IsOpen()) {
						m_QuestEventFooterMenuCtrl.CloseRq();
					}
				}
				// イベントボスボタンと固定ボタンはここで閉じる
				if (m_SelectChapterCategoryId == QuestConst.CHAPTER_CATEGORY_ID_EVENT && m_SelectQuestListVO != null) {
					m_QuestCategoryButtonListCtrl.CloseRq();
					if (m_OpenEventRewardList == true || m_OpenEventBossQuest == true) {
						if(m_QuestEventFooterMenuCtrl.IsOpen()) {
							m_QuestEventFooterMenuCtrl.CloseRq();
						}
					}
					if (m_OpenEventBossQuest == true) {
						if (m_QuestEventBGCtrl.IsOpen() == true) {
							m_QuestEventBGCtrl.CloseRq();
						}
						if (m_QuestEventCommonInfoCtrl.IsOpen()) {
							m_QuestEventCommonInfoCtrl.CloseRq();
						}
					}

				}

				// ちょっとだけディレイ入れる
				m_CurrentTime = 0.0f;
				
				ModeChange(MODE.QUEST_CHAPTER_LIST_CLOSE_LOOP);
				break;
			}
		case MODE.QUEST_CHAPTER_LIST_CLOSE_LOOP:
			{
				m_QuestChapterListCtrl.SetTime(m_CurrentTime);
				m_CurrentTime += Time.smoothDeltaTime;
				
				// Waits until the chapter list and every panel closed in the INIT step report
				// closed before hiding the list and branching.
				if (m_QuestChapterListCtrl.IsClose() == false) break;
				if (m_QuestChapterListCtrl.IsCompleteSlide() == false) break;
				if(m_SelectQuestListVO == null){
					if (m_QuestEventBGCtrl.IsClose () == false) break;
					if (m_QuestEventCommonInfoCtrl.IsClose () == false) break;
					if (m_QuestEventCommonMenuCtrl.IsClose () == false) break;
					if (m_QuestEventFooterMenuCtrl.IsClose () == false) break;

					m_QuestChapterListCtrl.SetScrollViewBottomOffset( 0.0f );

					m_AlphaMask_Bottom.SetActive (true);
				}
				// イベントボスボタンと報酬表示
				if (m_SelectChapterCategoryId == QuestConst.CHAPTER_CATEGORY_ID_EVENT && m_SelectQuestListVO != null) {
					// カテゴリーボタンはここで閉じる
					if (m_QuestCategoryButtonListCtrl.IsClose () == false) break;
					// イベント固定ボタンだけ閉じてたら閉じるまで待つ
					if ((m_OpenEventRewardList == true || m_OpenEventBossQuest == true) && m_QuestEventFooterMenuCtrl.IsClose() == false) 
						break;

					if (m_OpenEventBossQuest == true) {
						if(m_QuestEventBGCtrl.IsClose() == false)
						{
							break;
						}
						if(m_QuestEventCommonInfoCtrl.IsClose () == false)break;
					}
				}

				// チャプターを非アクティブに
				m_QuestChapterListCtrl.gameObject.SetActive(false);

				// モードは別れる
				if (m_QuestChapterListCtrl.ListMode == ChapterListMode.EVENT_NORMAL) {
					if( m_QuestChapterListCtrl.m_SelectQuestListVO.event_type == "E1" )
					{
						ModeChange(MODE.QUEST_EVENT_REWARD_LIST_API_INIT);
						break;
					}
					if( m_QuestChapterListCtrl.m_SelectQuestListVO.event_type == "E2" )
					{
						ModeChange(MODE.QUEST_CHAPTER_LIST_OPEN_INIT);
						break;
					}
					if( m_QuestChapterListCtrl.m_SelectQuestListVO.IsEvent() )
					{
						SetupEventCommonUI ();
					}
				}
				// In EVENT_BOSS mode with "E1" or "E2", a cleared selection reopens the chapter
				// list and a pending reward request opens the reward panel; everything else opens
				// the quest list.
				if (m_QuestChapterListCtrl.ListMode == ChapterListMode.EVENT_BOSS) {
					// 閉じたことがクエストのない章からリワード見て戻った可能性があるので
					if( m_QuestChapterListCtrl.m_SelectQuestListVO.event_type == "E1" || m_QuestChapterListCtrl.m_SelectQuestListVO.event_type == "E2")
					{
						if( this.m_SelectQuestListVO == null )
						{
							ModeChange(MODE.QUEST_CHAPTER_LIST_OPEN_INIT);
							break;
						}
						if( m_OpenEventRewardList == true )
						{
							m_OpenEventRewardList = false;
							ModeChange( MODE.QUEST_EVENT_REWARD_LIST_LOAD_INIT );
							break;
						}
					}
				}
				ModeChange( MODE.QUEST_LIST_OPEN_INIT );
				break;
			}
		case MODE.QUEST_SKIP_TO_LIST_WAIT:
			{
				SwitchChapterButton();

				ModeChange(MODE.QUEST_LIST_OPEN_INIT);
				break;
			}
		case MODE.QUEST_LIST_OPEN_INIT:
			{
				m_BaseDebug.Log("QUEST_LIST_OPEN_INIT");

				SwitchChapterButton();
				// なんかあったら戻る用のモード
				if (m_SelectQuestListVO != null) {
					if(m_SelectQuestListVO.event_type == "E1" || m_SelectQuestListVO.event_type == "E2")
					{
						m_ReturnButtonMode = RETURN_BUTTON_MODE_EVENT_CHAPTER_LIST;
					}
					else
					{
						if( m_SelectQuestListVO.IsEvent() )
						{
							m_OpenHelp = !m_ViewedEventIds.Contains(m_SelectQuestListVO.event_id);
						}
						m_ReturnButtonMode = RETURN_BUTTON_MODE_CHAPTER_LIST;
					}
				} else {
					m_ReturnButtonMode = RETURN_BUTTON_MODE_CHAPTER_LIST;
				}
				// 固定

				if (m_SelectChapterCategoryId == QuestConst.CHAPTER_CATEGORY_ID_NORMAL || m_SelectChapterCategoryId == QuestConst.CHAPTER_CATEGORY_ID_SPECIAL) {
					m_QuestCategoryButtonListCtrl.OpenRq();
				}
				// クエスト系のリストをオープンできる状態に
				m_QuestListCtrl.gameObject.SetActive(true);

				// リストを生成し更新
				CreateQuestList();
				// Boss表示ばooss開く時だけするよに
				if(m_OpenEventBossQuest == true)
				{
					// The boss list shows the consume item of the first free quest at the current
					// difficulty, with a count of 0 when the item is not held; an empty item id
					// shows nothing.
					string consumeItemId;
					consumeItemId = this.m_SelectQuestListVO.free_quest[m_CurrentDifficulty][0].GetConsumeItemId();
					ItemVO itemVO = SVO.item_list.GetItemVoFromId(consumeItemId);
					int consumeItemCount = (( itemVO != null )? itemVO.cnt: 0);
					
					if(!StringExtension.IsNullOrNullStringOrEmpty(consumeItemId))
					{
						m_QuestEventCommonInfoCtrl.SetupEventItemWindow (consumeItemId, consumeItemCount);
					}
				}

				ModeChange(MODE.QUEST_LIST_CONTENT_LINE_WAIT);
				break;
			}
		case MODE.QUEST_LIST_CONTENT_LINE_WAIT:
			{
				// アニメしているならちょっと待つ
				if (m_SelectQuestListVO != null && m_SelectQuestListVO.IsEvent () && !m_QuestEventBGCtrl.IsReady ())
					break;

				ModeChange(MODE.QUEST_LIST_CONTENT_WAIT);
				break;
			}
		case MODE.QUEST_LIST_CONTENT_WAIT:
			{
				// 開始ディレイ
				m_CurrentTime = 0.0f;

				// インタラクティブ再生
				if(m_IsRightSlide)
				{
					m_QuestListCtrl.RightOpenRq();
				}else
				{
					m_QuestListCtrl.OpenRq();
				}

				// イベントbG用処理
				if (m_SelectQuestListVO != null && m_SelectQuestListVO.IsEvent ()) {
					// The boss background shows only when the boss list was requested, and the
					// flag is cleared afterwards so later opens show the normal list.
					m_QuestEventBGCtrl.SetActiveBG (m_OpenEventBossQuest);

					m_QuestEventBGCtrl.OpenRq ();	
					m_QuestEventCommonInfoCtrl.OpenRq ();
					// イベント共通メニュー出現
					m_QuestEventCommonMenuCtrl.OpenRq ();
					// 固定ボタン出現
					if (m_SelectQuestListVO.event_type == "E1") {
						// ボスリスト表示じゃなかったら
						if (!m_QuestListCtrl.IsBossQuestList) {
							m_QuestEventFooterMenuCtrl.OpenRq ();
						}
					}
						
					// 上部αを変える
					m_AlphaMask_Top.SetActive (!m_QuestListCtrl.IsBossQuestList);
					m_AlphaMask_Bottom.SetActive (false);

					// 開くのボス章だけ
					m_OpenEventBossQuest = false;
				}

				ModeChange(MODE.QUEST_LIST_OPEN_LOOP);
				break;
			}
		case MODE.QUEST_LIST_OPEN_LOOP:
			{
				// 自分のループ
				m_QuestListCtrl.SetTime(m_CurrentTime);
				m_CurrentTime += Time.smoothDeltaTime;			
				
				// These returns leave Update just like break, so the mode stays the same until the
				// list and all event panels report open.
				if (m_QuestListCtrl.IsOpen() == false) return;
				if (m_QuestListCtrl.IsCompleteSlide() == false) return;
				// イベント用処理
				if (m_SelectQuestListVO != null && m_SelectQuestListVO.IsEvent ()) {
					if (m_QuestEventBGCtrl.IsOpen () == false)
						return;
					if (m_QuestEventCommonInfoCtrl.IsOpen () == false)
						return;
					// イベント共通メニュー出現
					if (m_QuestEventCommonMenuCtrl.IsOpen () == false)
						return;

					m_AlphaMask_BossTop.SetActive (m_QuestListCtrl.IsBossQuestList);

				}
				// Once open, the list's header is put back under its own parent and the right
				// slide flag is cleared.
				m_QuestListCtrl.ResetHeaderParent();
				m_IsRightSlide = false;
				if (m_OpenHelp == true) {
					ModeChange (MODE.QUEST_EVENT_HELP_LOAD_INIT);
				} else {
					ModeChange(MODE.CLICK_INIT);
				}
				break;
			}
		case MODE.QUEST_INFO_OPEN_INIT:
			{
				// ロード出して
				SA.m_APILoadingCtrl.OpenRq();
				ModeChange(MODE.QUEST_INFO_OPEN_LOOP);
				break;
			}
		case MODE.QUEST_INFO_OPEN_LOOP:
			{
				// 開いたら
				if(m_QuestInfoDialogCtrl.IsOpen() == false) return;
				SA.m_APILoadingCtrl.CloseRq();
				ModeChange(MODE.CLICK_INIT);
				break;
			}
		case MODE.QUEST_DIFICALITY_CHANGE_INIT:
			{
				// Switching difficulty slides the list out to the right, then rebuilds it with a
				// right slide in through QUEST_LIST_OPEN_INIT.
				m_QuestListCtrl.RightCloseRq();
				ModeChange(MODE.QUEST_DIFICALITY_CHANGE_LOOP);
				break;
			}
		case MODE.QUEST_DIFICALITY_CHANGE_LOOP:
			{
				if(m_QuestListCtrl.IsRightClose() == false) return;
				m_IsRightSlide = true;
				ModeChange(MODE.QUEST_LIST_OPEN_INIT);
				break;
			}
		case MODE.QUEST_EVENT_HELP_LOAD_INIT:
			{
				// ロードを開始する
				SA.m_APILoadingCtrl.OpenRq();

				m_QuestEventHelpCtrl.gameObject.SetActive (true);
				EventChapterListVO ecvo = null;
				// Finds the selected event's chapter entry to supply the help image URLs and
				// update times.
				for (int i = 0; i < SVO.event_chapters.Count; i++) {
					if (SVO.event_chapters [i].event_id == m_SelectQuestListVO.event_id) {
						ecvo = SVO.event_chapters [i];
						break;
					}
				}
				// The last argument is true when help was opened by the button rather than
				// automatically.
				m_QuestEventHelpCtrl.Init (OnEventHelpCloseButtonCallback, ecvo.help_image_urls, ecvo.data_update_time, ecvo.help_data_last_update_time, m_OpenHelp == false);
                
				ModeChange (MODE.QUEST_EVENT_HELP_LOAD_LOOP);
				break;
			}
		case MODE.QUEST_EVENT_HELP_LOAD_LOOP:
			{
				// 開けるようになったら
				if (m_QuestEventHelpCtrl.IsCompletedLoad == false)
					break;
                
				// Help without images raises an asset error; otherwise an automatic open records
				// the event as viewed and saves the list, so it will not open by itself again.
				if ( m_QuestEventHelpCtrl.IsExistsImages == false )
				{
					m_OpenHelp = false;
					HandleError ("errors.assetbundle.notexist");
				}
				else
				{
					if (m_OpenHelp == true)
					{
						if ( m_ViewedEventIds.Contains( m_SelectQuestListVO.event_id ) == false )
						{
							// 開いたIDを追加
							m_ViewedEventIds.Add( m_SelectQuestListVO.event_id );
							QuestProxy.Save_ViewedEventIds( m_ViewedEventIds );
						}
					}
                    
					m_OpenHelp = false;
					SA.m_APILoadingCtrl.CloseRq ();
                
					//自動はクリック前に戻さないとバグる
					m_PreReturnButton = m_ReturnButtonMode;
					m_ReturnButtonMode = RETURN_BUTTON_MODE_CLOSE_HELP_VIEW;
                
					ModeChange (MODE.QUEST_EVENT_HELP_OPEN);
				}
				break;
			}
		case MODE.QUEST_EVENT_HELP_OPEN:
			{
				m_QuestEventHelpCtrl.OpenRq ();
				ModeChange (MODE.QUEST_EVENT_HELP_OPEN_LOOP);
				break;
			}
		case MODE.QUEST_EVENT_HELP_OPEN_LOOP:
			{
				// 開けたら
				if (m_QuestEventHelpCtrl.IsOpen() == false)break;
				ModeChange(MODE.CLICK_INIT);
				break;
			}
		case MODE.QUEST_EVENT_HELP_CLOSE:
			{
				m_QuestEventHelpCtrl.CloseRq ();
				//クリック前の情報を戻す
				m_ReturnButtonMode = m_PreReturnButton;
				ModeChange (MODE.QUEST_EVENT_HELP_CLOSE_LOOP);
				break;
			}
		case MODE.QUEST_EVENT_HELP_CLOSE_LOOP:
			{
				// 開けたら
				if (m_QuestEventHelpCtrl.IsClose() == false)break;
				m_QuestEventHelpCtrl.gameObject.SetActive (false);
				ModeChange(MODE.CLICK_INIT);
				break;
			}
		case MODE.QUEST_EVENT_REWARD_LIST_API_INIT:
			{
				m_BaseDebug.Log("EVENT REWARD LIST API");
				// Whatever path led here, an error retries from the chapter list open.
				m_RecoverMode = MODE.QUEST_CHAPTER_LIST_OPEN_INIT;
				QuestProxy.EventRewardListCall (this.m_SelectQuestListVO.event_id);
				ModeChange( MODE.QUEST_EVENT_REWARD_LIST_API_LOOP );
				break;
			}
		case MODE.QUEST_EVENT_REWARD_LIST_API_LOOP:
			{
				if (QuestProxy.m_EventRewardListCall.m_callback_task_finish) {
					if (QuestProxy.m_EventRewardListCall.GetStatusCode () == 1) {
						SA.m_APILoadingCtrl.CloseRq();
						HandleError( QuestProxy.m_EventRewardListCall.GetErrorCode() );
					} else {
						//総合イベントポイント設定
						int totalEventPoint = 0;
						// Shows the total event points of the selected event on the footer, or 0
						// if that event is no longer listed.
						for(int i = 0;  i < SVO.event_chapters.Count; i++){
							if(SVO.event_chapters[i].event_id == m_SelectQuestListVO.event_id){
								totalEventPoint = SVO.event_chapters[i].total_event_point;
								break;
							}
						}
						m_QuestEventFooterMenuCtrl.SetTotalEventPoint (totalEventPoint);

						SA.m_APILoadingCtrl.CloseRq();
						// Order of the next step: a return from another scene first, then a
						// pending jump to the quest list, then a resume repair, and otherwise the
						// chapter list.
						if (SVO.QuestJumpState != JUMP_STATE_NONE) {
							MoveRecoverModeFromOtherScene();
						} else if (this.m_RewardAPItoQuestList){
							m_RewardAPItoQuestList =false;
							ModeChange (MODE.QUEST_SKIP_TO_LIST_WAIT);
						} else if (this.m_NeedQuestPageReload == true) {
							MoveRecoverModeFromSuspend ();
						} else {
							ModeChange (MODE.QUEST_CHAPTER_LIST_OPEN_INIT);
						}
					}
				}
				break;
			}
		case MODE.QUEST_EVENT_REWARD_LIST_LOAD_INIT:
			{
				m_QuestEventRewardListCtrl.gameObject.SetActive (true);
				m_QuestEventRewardListCtrl.Init (m_SelectQuestListVO.event_id);
				m_QuestEventFooterMenuCtrl.SetViewMode(1);
				ModeChange (MODE.QUEST_EVENT_REWARD_LIST_LOAD_LOOP);
				break;
			}
		// Waits one frame after Init before opening the reward panel.
		case MODE.QUEST_EVENT_REWARD_LIST_LOAD_LOOP:
			{
				ModeChange (MODE.QUEST_EVENT_REWARD_LIST_OPEN);
				break;
			}
		case MODE.QUEST_EVENT_REWARD_LIST_OPEN:
			{
				m_QuestEventRewardListCtrl.OpenRq ();
				m_QuestEventFooterMenuCtrl.OpenRq ();
				ModeChange (MODE.QUEST_EVENT_REWARD_LIST_OPEN_LOOP);
				break;
			}
		case MODE.QUEST_EVENT_REWARD_LIST_OPEN_LOOP:
			{
				// 開けたら
				if (m_QuestEventRewardListCtrl.IsOpen () == false) break;
				if (m_QuestEventFooterMenuCtrl.IsOpen () == false) break;
				// While the reward list is open the back button goes to the event chapter list,
				// and OnReturnButtonClickCallback closes this panel for that mode.
				m_ReturnButtonMode = RETURN_BUTTON_MODE_EVENT_CHAPTER_LIST;
				ModeChange (MODE.CLICK_INIT);
				break;
			}
		case MODE.QUEST_EVENT_REWARD_LIST_CLOSE:
			{
				m_QuestEventRewardListCtrl.CloseRq ();
				m_QuestEventFooterMenuCtrl.CloseRq ();
				// When closing rewards to show the boss list, the background and info panels close
				// too, so they can reopen in boss form.
				if (m_OpenEventBossQuest == true) {
					m_QuestEventBGCtrl.CloseRq();
					m_QuestEventCommonInfoCtrl.CloseRq();
				}
				ModeChange (MODE.QUEST_EVENT_REWARD_LIST_CLOSE_LOOP);
				break;
			}
		case MODE.QUEST_EVENT_REWARD_LIST_CLOSE_LOOP:
			{
				// 開けたら
				if (m_QuestEventRewardListCtrl.IsClose() == false)break;
				if (m_QuestEventFooterMenuCtrl.IsClose() == false)break;
				if (m_OpenEventBossQuest == true) {
					if (m_QuestEventBGCtrl.IsClose () == false) {
						// 背景を閉じるとき
						break;
					}
					if (m_QuestEventCommonInfoCtrl.IsClose () == false) {
						// ボス削除閉じるとき
						break;
					}
				}
				m_QuestEventRewardListCtrl.gameObject.SetActive (false);
				// Goes to the boss quest list if requested, otherwise back to the chapter list.
				if (m_OpenEventBossQuest == true) {
					ModeChange (MODE.QUEST_LIST_OPEN_INIT);
				} else {
					ModeChange (MODE.QUEST_CHAPTER_LIST_OPEN_INIT);
				}
				break;
			}
		case MODE.QUEST_LIST_CLOSE_INIT:
			{
				m_BaseDebug.Log("クエストリストクローズ");
				// ちょっとだけディレイ入れる
				m_CurrentTime = 0.0f;
				m_QuestListCtrl.CloseRq();
				// Requires a selection. Event panels stay open when the reward list is the target,
				// and the common menu also stays when the boss list is the target, since both
				// views reuse them.
				if (m_SelectQuestListVO.IsEvent ()) {
					if (m_OpenEventRewardList == false) {
						m_QuestEventBGCtrl.CloseRq ();
						m_QuestEventCommonInfoCtrl.CloseRq ();
						if (m_OpenEventBossQuest == false) {
							m_QuestEventCommonMenuCtrl.CloseRq ();
						}
					}
					if(m_QuestEventFooterMenuCtrl.IsOpen()) {
						m_QuestEventFooterMenuCtrl.CloseRq();
					}
					m_AlphaMask_BossTop.SetActive (false);
				}
				if (m_SelectChapterCategoryId == QuestConst.CHAPTER_CATEGORY_ID_NORMAL || m_SelectChapterCategoryId == QuestConst.CHAPTER_CATEGORY_ID_SPECIAL) {
					m_QuestCategoryButtonListCtrl.CloseRq();
				}

				ModeChange(MODE.QUEST_LIST_CLOSE_LOOP);
				break;
			}
		case MODE.QUEST_LIST_CLOSE_LOOP:
			{
				// 自分のループ
				m_QuestListCtrl.SetTime(m_CurrentTime);
				m_CurrentTime += Time.smoothDeltaTime;			
				
				if (m_QuestListCtrl.IsClose() == false) break;
				if (m_QuestListCtrl.IsCompleteSlide() == false) break;

				// Waits only for the panels that the INIT step closed, then restores the top and
				// bottom alpha masks before hiding the list.
				if (m_SelectQuestListVO.IsEvent ()) {
					if (m_OpenEventRewardList == false) {
						if (m_QuestEventBGCtrl.IsClose () == false) {
							break;
						}
						if (m_OpenEventBossQuest == false) {
							if (m_QuestEventCommonInfoCtrl.IsClose () == false) {
								break;
							}
							if (m_QuestEventCommonMenuCtrl.IsClose () == false) {
								break;
							}
						}
					}

					if (m_QuestEventFooterMenuCtrl.IsClose () == false) {
						break;
					}
					m_AlphaMask_Top.SetActive (true);
					m_AlphaMask_Bottom.SetActive (true);
				}

				m_QuestListCtrl.gameObject.SetActive(false);

				// After the quest list closes: a helper quest opens the helper list, a reward
				// request opens rewards, a boss request reopens the quest list as the boss list,
				// and a quest without helpers goes straight to the party select.
				if(m_IsShowHelper || m_OpenEventRewardList || m_OpenEventBossQuest) {
					//章を閉じてから実行するやつ
					if (m_IsShowHelper)
						ModeChange (MODE.QUEST_DETAIL_OPEN_INIT);
					else if (m_OpenEventRewardList) {
						m_OpenEventRewardList = false;
						ModeChange (MODE.QUEST_EVENT_REWARD_LIST_LOAD_INIT);
					}else{
						ModeChange(MODE.QUEST_LIST_OPEN_INIT);
					}
				}
				else {
					ModeChange(MODE.QUEST_HELPER_SINGLE_OPEN_INIT);
				}
				break;
			}
			#endregion
				#region 巫剣詳細
		case MODE.QUEST_DETAIL_OPEN_INIT:
			{
				m_BaseDebug.Log("助っ人選択オープン");
				// From the helper list the back button closes it and returns to the quest list.
				m_ReturnButtonMode = RETURN_BUTTON_MODE_QUEST_LIST;
				
				// タイトルチェンジ
				SA.m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string(key:"QUEST_HELPER_SELECT"));
				m_QuestHelperTabCtrl.SetOnClickTabContentCallback(this.OnHelperTabClickCallback);
				m_QuestHelperListCtrl.SetOnHelperClickCallback(OnHelperClickCallback);
				m_QuestHelperListCtrl.SetOnHelperDetailCallback(OnHelperDetailButtonClickCallback);
				// The helper list is built for the chosen quest and filled for the tab kept in
				// SVO.m_HelperListTab.
				m_QuestHelperListCtrl.Init(m_SelectQuestVO);
				m_QuestHelperListCtrl.UpdateList(SVO.m_HelperListTab);
				
				// オープン登場
				m_QuestHelperListCtrl.gameObject.SetActive(true);

				m_QuestHelperTabCtrl.SetSelectTab(SVO.m_HelperListTab);				
				m_SelectHelperVO = null;
				
				// ちょっとだけディレイ入れる
				m_CurrentTime = 0.0f;
				
				m_QuestHelperListCtrl.OpenRq();
				
				ModeChange(MODE.QUEST_DETAIL_OPEN_LOOP);
				break;
			}
			
		case MODE.QUEST_DETAIL_OPEN_LOOP:
			{
				// 自分のループ
				m_QuestHelperListCtrl.SetTime(m_CurrentTime);
				m_CurrentTime += Time.smoothDeltaTime;
				
				if(m_QuestHelperListCtrl.IsOpen() == false)break;
				if(m_QuestHelperListCtrl.IsCompleteSlide() == false)break;
				ModeChange(MODE.CLICK_INIT);
				break;
			}
			
		case MODE.QUEST_DETAIL_CLOSE_INIT:
			{
				m_BaseDebug.Log("クエスト詳細クローズ");
				
				// ちょっとだけディレイ入れる
				m_CurrentTime = 0.0f;
				
				m_QuestListCtrl.CloseRq();
				// For "E1" and "E2" the selection is kept and only the boss list's extra panels
				// close; other lists clear the selection and close every event panel.
				if(m_SelectQuestListVO != null && (m_SelectQuestListVO.event_type == "E1" || m_SelectQuestListVO.event_type == "E2"))
				{
					if( m_QuestListCtrl.IsBossQuestList)
					{
						m_QuestEventBGCtrl.CloseRq ();
						m_QuestEventCommonInfoCtrl.CloseRq ();
					}
				}else
				{
					m_SelectQuestListVO = null;

					// イベント閉じる
					m_QuestEventBGCtrl.CloseRq ();
					m_QuestEventCommonInfoCtrl.CloseRq ();
					m_QuestEventCommonMenuCtrl.CloseRq ();
				}
				m_AlphaMask_BossTop.SetActive (false);

				ModeChange(MODE.QUEST_DETAIL_CLOSE_LOOP);
				break;
			}
		case MODE.QUEST_DETAIL_CLOSE_LOOP:
			{
				// 自分のループ
				m_QuestListCtrl.SetTime(m_CurrentTime);
				m_CurrentTime += Time.smoothDeltaTime;
				
				// The list must be closed before anything else; with a selection kept only the
				// background needs to close, and without one every event panel must close and both
				// alpha masks come back.
				if (m_QuestListCtrl.IsClose() == false) return;
				if (m_QuestListCtrl.IsCompleteSlide() == false) break;
				if (m_SelectQuestListVO != null) {
					if (m_QuestListCtrl.IsBossQuestList == true) {
						// ボス削除閉じるとき
						if (m_QuestEventBGCtrl.IsClose () == false) {
							return;
						}
					}
				} else {
					if (m_QuestEventBGCtrl.IsClose () == false) {
						return;
					}
					if (m_QuestEventCommonInfoCtrl.IsClose () == false) {
						return;
					}
					if (m_QuestEventCommonMenuCtrl.IsClose () == false) {
						return;
					}

					m_AlphaMask_Top.SetActive (true);
					m_AlphaMask_Bottom.SetActive (true);
				}

				m_QuestListCtrl.gameObject.SetActive(false);

				// Goes back to the part list when no part is chosen, otherwise to the chapter
				// list.
				if (this.CanMoveToNormalQuestPartOneOrLater &&
				    m_SelectChapterCategoryId == QuestConst.CHAPTER_CATEGORY_ID_NORMAL &&
				    this.m_SelectPartNo == 0) {
					ModeChange (MODE.QUEST_PART_LIST_OPEN_INIT);
				} else {
					ModeChange (MODE.QUEST_CHAPTER_LIST_OPEN_INIT);
				}
				break;
			}
		
		case MODE.QUEST_FRIEND_LIST_CLOSE_INIT:
			{
				// ちょっとだけディレイ入れる
				m_CurrentTime = 0.0f;
				// 閉じる
				m_QuestHelperListCtrl.CloseRq();
				// リストの戻りをチャプターにして表示させるとき用
				m_OpenEventBossQuest = m_QuestListCtrl.IsBossQuestList;
				m_SelectHelperVO = null;
				ModeChange(MODE.QUEST_FRIEND_LIST_CLOSE_LOOP);
				break;
			}
		case MODE.QUEST_FRIEND_LIST_CLOSE_LOOP:
			{
				// 自分のループ
				m_QuestHelperListCtrl.SetTime(m_CurrentTime);
				m_CurrentTime += Time.smoothDeltaTime;
				
				if(m_QuestHelperListCtrl.IsClose() == false)return;
				if(m_QuestHelperListCtrl.IsCompleteSlide() == false)return;
				m_QuestHelperListCtrl.gameObject.SetActive(false);
				// クエストリストを表示中の状態でクローズ
				ModeChange( MODE.QUEST_LIST_OPEN_INIT );
				break;
			}

		case MODE.QUEST_HELPER_LIST_CLOSE_INIT:
			{
				m_BaseDebug.Log("同行巫剣リストクローズ");
				// ちょっとだけディレイ入れる
				m_CurrentTime = 0.0f;
				// 閉じる
				m_QuestHelperListCtrl.CloseRq();
				ModeChange(MODE.QUEST_HELPER_LIST_CLOSE_LOOP);
				break;
			}
		case MODE.QUEST_HELPER_LIST_CLOSE_LOOP:
			{
				// 自分のループ
				m_QuestHelperListCtrl.SetTime(m_CurrentTime);
				m_CurrentTime += Time.smoothDeltaTime;
				
				if(m_QuestHelperListCtrl.IsClose() == false)return;
				if(m_QuestHelperListCtrl.IsCompleteSlide() == false)return;
				m_QuestHelperListCtrl.gameObject.SetActive(false);

				// Once a helper is picked, the party select opens.
				ModeChange(MODE.QUEST_HELPER_SINGLE_OPEN_INIT);
				break;
			}
		  
			#endregion
		case MODE.QUEST_HELPER_SINGLE_OPEN_INIT:
			{
				m_BaseDebug.Log("パーティ選択オープン");
				// タイトルチェンジ
				SA.m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string(key:"QUEST_PARTY_SELECT"));
				// CreatePartySelect builds and opens the party group; the WAIT step then activates
				// it, switches its display mode and opens it again.
				CreatePartySelect();
				ModeChange(MODE.QUEST_HELPER_SINGLE_OPEN_WAIT);
				SA.m_HadoopLogManager.Add("QUEST_PAGE_PARTY_VIEW");
				break;
			}
		case MODE.QUEST_HELPER_SINGLE_OPEN_WAIT:
			{
				
				m_QuestPartyGroupCtrl.gameObject.SetActive(true);
				m_QuestPartyGroupCtrl.SetDispMode(1);
				m_QuestPartyGroupCtrl.OpenRq();
				
				ModeChange(MODE.QUEST_HELPER_SINGLE_OPEN_LOOP);
				break;
			}
		case MODE.QUEST_HELPER_SINGLE_OPEN_LOOP:
			{
				if(m_QuestPartyGroupCtrl.IsOpen() == false)break;
				m_QuestPartyGroupCtrl.SetArrow(true);//!< 矢印出現
				// Back from the party select returns to the helper list or, for quests without
				// helpers, the quest list.
				m_ReturnButtonMode = RETURN_BUTTON_MODE_HELPER_SELECT;
				ModeChange(MODE.CLICK_INIT);
				break;
			}
			
		case MODE.QUEST_HELPER_SINGLE_CLOSE_INIT:
			{
				m_BaseDebug.Log("同行巫剣単一クローズ");
				
				m_SelectHelperVO = null;
				
				m_QuestPartyGroupCtrl.CloseRq();
				
				ModeChange(MODE.QUEST_HELPER_SINGLE_CLOSE_LOOP);
				break;
			}
		case MODE.QUEST_HELPER_SINGLE_CLOSE_LOOP:
			{
				// アニメしてる
				if(m_QuestPartyGroupCtrl.IsClose() == false)break;
				
				m_QuestPartyGroupCtrl.gameObject.SetActive(false);
				
				// When the quest has no helpers, the second call replaces this mode and the quest
				// list reopens instead.
				ModeChange( MODE.QUEST_HELPER_LIST_OPEN_INIT );

				if( m_IsShowHelper == false )
				{
					ModeChange( MODE.QUEST_LIST_OPEN_INIT );
				}
				
				break;
			}
			
		case MODE.QUEST_HELPER_LIST_OPEN_INIT:
			{
				m_BaseDebug.Log("同行巫剣リストオープン");
				SA.m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string(key:"QUEST_HELPER_SELECT"));
				
				m_QuestHelperListCtrl.SetOnHelperClickCallback(OnHelperClickCallback);
				m_QuestHelperListCtrl.SetOnHelperDetailCallback(OnHelperDetailButtonClickCallback);
				m_QuestHelperListCtrl.Init(m_SelectQuestVO);
				m_QuestHelperListCtrl.UpdateList(SVO.m_HelperListTab);

				m_QuestHelperTabCtrl.SetSelectTab(SVO.m_HelperListTab);
				m_SelectHelperVO = null;
				
				// オープン登場
				m_QuestHelperListCtrl.gameObject.SetActive(true);
				m_QuestHelperListCtrl.OpenRq();

				// Display mode 0 is set on the party group while the helper list is showing.
				m_QuestPartyGroupCtrl.SetDispMode(0);

				// ちょっとだけディレイ入れる
				m_CurrentTime = 0.0f;
				
				ModeChange(MODE.QUEST_HELPER_LIST_OPEN_LOOP);
				break;
			}
			
		case MODE.QUEST_HELPER_LIST_OPEN_LOOP:
			{
				// 自分のループ
				m_QuestHelperListCtrl.SetTime(m_CurrentTime);
				
				m_CurrentTime += Time.smoothDeltaTime;
				
				if(m_QuestHelperListCtrl.IsOpen() == false)break;
				if(m_QuestHelperListCtrl.IsCompleteSlide() == false)break;
				m_ReturnButtonMode = RETURN_BUTTON_MODE_QUEST_LIST;
				ModeChange(MODE.CLICK_INIT);
				break;
			}
			
		case MODE.QUEST_HELPER_TAB_CHANGE_INIT:
			{
				
				m_QuestHelperTabCtrl.SetSelectTab(SVO.m_HelperListTab);
				// Tab change: slide the list out, refill it for the new tab and slide it back in;
				// the top mask is hidden between the two slides.
				m_QuestHelperListCtrl.ListSlideOut ();
		
				ModeChange(MODE.QUEST_HELPER_TAB_CHANGE_OUT_LOOP);
				break;
			}
		case MODE.QUEST_HELPER_TAB_CHANGE_OUT_LOOP:
			{
				if(m_QuestHelperListCtrl.IsCompleteSlide() == false) break;
				if(m_QuestHelperListCtrl.IsListSlideOut() == false)break;
				m_QuestHelperListCtrl.m_TopMask.gameObject.SetActive(false);

				ModeChange(MODE.QUEST_HELPER_TAB_CHANGE);

				break;
			}
		case MODE.QUEST_HELPER_TAB_CHANGE:
			{

				m_QuestHelperListCtrl.UpdateList(SVO.m_HelperListTab);
				m_QuestHelperListCtrl.ListSlideIn ();	

				ModeChange(MODE.QUEST_HELPER_TAB_CHANGE_IN_LOOP);
				break;
			}
		case MODE.QUEST_HELPER_TAB_CHANGE_IN_LOOP:
			{
				if(m_QuestHelperListCtrl.IsCompleteSlide() == false) break;
				if(m_QuestHelperListCtrl.IsListSlideIn() == false)break;
				m_QuestHelperListCtrl.m_TopMask.gameObject.SetActive(true);
				ModeChange(MODE.CLICK_INIT);

				break;
			}
		case MODE.PARTY_GROUP_SLIDE_LOOP:
			{
				// Waits until the party group has loaded the party chosen by an arrow or flick,
				// then unlocks clicks.
				if(m_QuestPartyGroupCtrl.IsLoaded() == false)
					break;
				ModeChange(MODE.CLICK_INIT);
				break;
			}
		#region フレンド詳細表示
		case MODE.QUEST_FRIEND_DETAIL_API_INIT:
			{
				// Helper detail: the change-view overlay opens while the helper's friend data is
				// fetched; once both are done the user info scene is loaded additively.
				SA.m_ChangeViewLoadingCtrl.OpenRq(null);
				MemberProxy.GetFriendData(m_SelectHelperVO.user_id);
				ModeChange(MODE.QUEST_FRIEND_DETAIL_API_LOOP);
				break;
			}
		case MODE.QUEST_FRIEND_DETAIL_API_LOOP:
			{
				// Only waits for the request to finish; its status code is not read here.
				if(MemberProxy.m_GetFriendData.m_callback_task_finish == false) 
					break;

				if( SA.m_ChangeViewLoadingCtrl.IsOpen() == false )
					break;

				ModeChange(MODE.QUEST_FRIEND_DETAIL_DIALOG_OPEN_INIT);
				break;
			}
		case MODE.QUEST_FRIEND_DETAIL_DIALOG_OPEN_INIT:
			{
				SA.m_ChangeViewLoadingCtrl.OpenRq(null);

				ModeChange(MODE.QUEST_FRIEND_DETAIL_DIALOG_OPEN_LOOP);
				//ダイアログを開く
				break;
			}
		case MODE.QUEST_FRIEND_DETAIL_DIALOG_OPEN_LOOP:
			{
				//開いたら
				if( SA.m_ChangeViewLoadingCtrl.IsOpen() == false )
					break;

				GoToUserInfo();

				ModeChange(MODE.CLICK_INIT);
			break;
			}
		case MODE.QUEST_FRIEND_DETAIL_DIALOG_CLOSE_INIT:
			{
				// Waits for the overlay opened by OnCloseHelperDetail, then asks the user info
				// page to close.
				if( SA.m_ChangeViewLoadingCtrl.IsOpen() == false )
					break;
				//閉じる
				SQ_UserInfoPageCtrl.Instance.ModeChange(SQ_UserInfoPageCtrl.MODE.CLOSE_INIT);
				ModeChange(MODE.QUEST_FRIEND_DETAIL_DIALOG_CLOSE_LOOP);
				break;
			}
		case MODE.QUEST_FRIEND_DETAIL_DIALOG_CLOSE_LOOP:
			{
				// Restores this page's BGM, unloads the user info scene and puts the header back
				// under this page with the helper select title.
				if( SA.m_SoundManagerCtrl.IsPlayBGMbyName(BGM_NAME) == false )
				{
					SA.m_SoundManagerCtrl.PlayBGM(BGM_NAME, 1.0f, false);
				}

				SA.m_SQManager.Unload(SQManager.SQ.USER_INFO);

				SA.m_ChangeViewLoadingCtrl.CloseRq();


				// タイトルチェンジ
				SA.m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string(key:"QUEST_HELPER_SELECT"));
				
				SA.m_HeaderCtrl.SetActiveCommonObject(true);
				// The return button now goes through OnHeaderReturnButtonCallback, which plays a
				// sound and calls OnReturnButtonClickCallback.
				SA.m_HeaderCtrl.SetCallbackReturnButton(OnHeaderReturnButtonCallback);
				SA.m_HeaderCtrl.SetParent(m_HeaderLayer);


				ModeChange(MODE.CLICK_INIT);
				break;
			}
		#endregion
		case MODE.QUEST_START_API_INIT:
			{
				// Stays in this mode while the sound manager is loading, calling OpenRq on the
				// overlay again each frame, before starting the request.
				this.m_RecoverMode = m_Mode;
				if( SVO.user_data.IsFinishedTutorial(TutorialManager.CATEGORY.BATTLE) )
				{
					SA.m_APILoadingCtrl.OpenRq();
				}

				if (SA.m_SoundManagerCtrl.m_IsLoading == true) {
					break;
				}

				// Tutorial starts send no event id and no booster; scenario-only quests never use
				// the booster, while other quests ask the party group whether it is selected.
				if( SVO.user_data.IsFinishedTutorial(TutorialManager.CATEGORY.BATTLE) == false ) {
					QuestProxy.QuestStart(false, string.Empty);
				} else {
					if (SVO.battle_quest.m_battle_quest_mast_VO.battle_type == OutGameConst.BATTLE_TYPE_ONLY_SCENARIO) {
						QuestProxy.QuestStart(false, this.m_SelectQuestListVO.event_id);
					} else {
						QuestProxy.QuestStart(this.m_QuestPartyGroupCtrl.IsUseExpBooster(), this.m_SelectQuestListVO.event_id);
					}
				}


				// After the start call, errors return to the click wait rather than retrying the
				// start request.
				m_RecoverMode = MODE.CLICK_INIT;
				ModeChange( MODE.QUEST_START_API_LOOP );
								
				break;
			}				

		case MODE.QUEST_START_API_LOOP:
			{
				if (QuestProxy.m_QuestStart.m_callback_task_finish) {
					SA.m_APILoadingCtrl.CloseRq();
					// The secure check runs as soon as the start request finishes, before its
					// status is checked.
					OutGameUtility.SecureCheck (OutGameUtility.SecureCheckScene.BATTLE);
					if (QuestProxy.m_QuestStart.GetStatusCode () == 1) {
						HandleError( QuestProxy.m_QuestStart.GetErrorCode() );
					} else {
						// A scenario-only quest with a before-battle scenario plays it under the
						// change-view overlay; all others close the page, where m_AfterCloseMode
						// decides what loads next.
						if (SVO.battle_quest.m_battle_quest_mast_VO.battle_type == OutGameConst.BATTLE_TYPE_ONLY_SCENARIO) {
							if (AdventureConst.mfIsExistMainScenario (SVO.battle_quest.m_battle_quest_mast_VO, AdventureConst.enBattleScenario.Before)) {
								SA.m_ChangeViewLoadingCtrl.OpenRq(null);
								ModeChange (MODE.ADVENTURE_PART_INIT);
								break;
							}
						} else if (SVO.user_data.IsFinishedTutorial (TutorialManager.CATEGORY.BATTLE)) {
							SA.m_SoundManagerCtrl.PlayVoice ("v0601", 1f, 1f);
						}

						ModeChange (MODE.CLOSE_INIT);
						break;
					}
				}
				break;
			}				
		// Shows the expired-quest dialog with one OK button and waits;
		// OnOutOfQuestHeldTimeDialogButton then clears the battle data and closes the page.
		case MODE.ERROR_OUT_OF_TIME_INIT:
			{
				// エラーダイアログを出して待機
				SA.m_CommonDialogCtrl.OpenRq(
					1,
					text_mast_Proxy.Get_string("TEXT_ERROR"),
					text_mast_Proxy.Get_string("QUEST_ERROR_OUT_OF_TIME"),
					false,
					string.Empty,
					null,
					true,
					text_mast_Proxy.Get_string("TEXT_OK"),
					OnOutOfQuestHeldTimeDialogButton,
					false,
					string.Empty,
					null,
					false
					);
				
				ModeChange(MODE.ERROR_OUT_OF_TIME_LOOP);
				break;
			}
		// Idle until the dialog's button changes the mode.
		case MODE.ERROR_OUT_OF_TIME_LOOP:
			{
				break;
			}
			
		// Starts closing each of the chapter list, party group and helper list that is active; the
		// LOOP waits for each to close, hides it, and then reopens the chapter list.
		case MODE.RETURN_QUEST_SELECT_INIT:
			{
				m_CurrentTime = 0.0f;
				
				if(m_QuestChapterListCtrl.gameObject.activeSelf)
				{
					m_QuestChapterListCtrl.CloseRq();
				}
				
				if(m_QuestPartyGroupCtrl.gameObject.activeSelf)
				{
					m_QuestPartyGroupCtrl.CloseRq();
				}
				
				if(m_QuestHelperListCtrl.gameObject.activeSelf)
				{
					m_QuestHelperListCtrl.CloseRq();
				}
				
				ModeChange(MODE.RETURN_QUEST_SELECT_LOOP);
				break;
			}
			
		case MODE.RETURN_QUEST_SELECT_LOOP:
			{
				m_CurrentTime += Time.smoothDeltaTime;
				
				// アニメしたのを閉じる
				if(m_QuestChapterListCtrl.gameObject.activeSelf)
				{
					m_QuestChapterListCtrl.SetTime(m_CurrentTime);
					
					if(m_QuestChapterListCtrl.IsClose() == false) break;
					
					if(m_QuestChapterListCtrl.IsCompleteSlide() == false) break;
					
					m_QuestChapterListCtrl.gameObject.SetActive(false);
				}
				
				if(m_QuestPartyGroupCtrl.gameObject.activeSelf)
				{
					if(m_QuestPartyGroupCtrl.IsClose() == false) break;
					
					m_QuestPartyGroupCtrl.gameObject.SetActive(false);
				}
				
				if(m_QuestHelperListCtrl.gameObject.activeSelf)
				{
					m_QuestHelperListCtrl.SetTime(m_CurrentTime);
					
					if(m_QuestHelperListCtrl.IsClose() == false) break;
					
					if(m_QuestHelperListCtrl.IsCompleteSlide() == false) break;
					
					m_QuestHelperListCtrl.gameObject.SetActive(false);
				}
				
				ModeChange(MODE.QUEST_CHAPTER_LIST_OPEN_INIT);
				break;
			}
			
		// Party setup chain: set the current party, then make it the default, then during the
		// tutorial start the quest or otherwise close the page.
		case MODE.QUEST_PARTY_SET_PARTY_API_INIT:
			{
				m_BaseDebug.Log("PARTY SET_PARTY API");
				// ローディングをアクティブに
				if( SVO.user_data.IsFinishedTutorial(TutorialManager.CATEGORY.BATTLE) )
				{
					SA.m_APILoadingCtrl.OpenRq();
				}
				PartyProxy.SetParty(m_PartyVO, null, null);
				
				// Errors from the party calls return to the click wait.
				m_RecoverMode = MODE.CLICK_INIT;
				
				ModeChange(MODE.QUEST_PARTY_SET_PARTY_API_LOOP);
				break;
			}
		case MODE.QUEST_PARTY_SET_PARTY_API_LOOP:
			{
				if (PartyProxy.m_SetParty.m_callback_task_finish) {
					if (PartyProxy.m_SetParty.GetStatusCode () == 1) {
						HandleError( PartyProxy.m_SetParty.GetErrorCode() );
					} else {
						SA.m_APILoadingCtrl.CloseRq();
						ModeChange( MODE.QUEST_SET_DEFAULT_PARTY_API_INIT );
					}
				}
				break;
			}
		case MODE.QUEST_SET_DEFAULT_PARTY_API_INIT:
			{
				// ローディングをアクティブに
				if( SVO.user_data.IsFinishedTutorial(TutorialManager.CATEGORY.BATTLE) )
				{
					SA.m_APILoadingCtrl.OpenRq();
				}
				PartyProxy.SetDefault(m_PartyVO, null, null);
				ModeChange(MODE.QUEST_SET_DEFAULT_PARTY_API_LOOP);
				break;
			}
		case MODE.QUEST_SET_DEFAULT_PARTY_API_LOOP:{
				if (PartyProxy.m_SetDefault.m_callback_task_finish) {
					SA.m_APILoadingCtrl.CloseRq();
					if (PartyProxy.m_SetDefault.GetStatusCode () == 1) {
						HandleError( PartyProxy.m_SetDefault.GetErrorCode() );
					} else {
						//--2014/10/15 チュートリアルはquestjumpを作らずにここでStartへ飛ぶ
						if( SVO.user_data.IsFinishedTutorial (TutorialManager.CATEGORY.BATTLE) == false ) {
							ModeChange( MODE.QUEST_START_API_INIT);
							AfterCloseModeChange( MODE.MY_BATTLE_LOOP );
						} else {
							ModeChange( MODE.CLOSE_INIT );
						}
					}
				}
				break;
			}
		case MODE.CLICK_INIT:
			{
				// The all-clear dialog shows while the stored flag is 0; its close button writes
				// 1, so it appears once. A missing key reads as -1 and shows nothing.
				if( PlayerPrefsEx.GetInt( OutGameConst.key_ClearAllQuest, -1 ) == 0 )
				{
					SA.m_CommonDialogCtrl.OpenRq(1,
					                             text_mast_Proxy.Get_string("QUEST_RESULT_ALL_CLEAR_TITLE"), 
					                             text_mast_Proxy.Get_string("QUEST_RESULT_ALL_CLEAR_MESSAGE"),
					                             false, 
					                             string.Empty, 
					                             null,
					                             true, 
					                             text_mast_Proxy.Get_string("TEXT_CLOSE"), 
					                             () => {
						PlayerPrefsEx.SetInt( OutGameConst.key_ClearAllQuest, 1 );
						PlayerPrefsEx.Save();
						SA.m_SoundManagerCtrl.PlayCommonSE(0);
						SA.m_CommonDialogCtrl.CloseRq();
					}, 
					false, 
					string.Empty, 
					null, 
					false
					);
				}
				m_BaseDebug.Log("クリック待ち");
				// Every path that ends an action ends here, so unlocking clicks and clearing the
				// reload request happen in one place.
				m_ClickLock = false;
				m_NeedQuestPageReload = false;
				ModeChange(MODE.CLICK_LOOP);
				break;
			}
		case MODE.CLICK_LOOP:
			{
				// A resume from pause requests a full refetch from the quest list API.
				if( m_NeedQuestPageReload == true )
				{
					ModeChange(MODE.QUEST_LIST_API_INIT);
				}
				break;
			}
			
		case MODE.CLOSE_INIT:
			{
				// If the shown party is not the default one, CLOSE_INIT goes through the set
				// default party states, which return here before the page actually closes.
				if( m_PartyVO != null && m_PartyVO.party_no != SVO.party_list.default_party_no )
				{
					ModeChange(MODE.QUEST_SET_DEFAULT_PARTY_API_INIT);
				}
				else
				{
					// ローディングをアクティブに
					if( SVO.user_data.IsFinishedTutorial (TutorialManager.CATEGORY.BATTLE) == true ) {
						SA.m_ChangeViewLoadingCtrl.OpenRq(null);
					}
					
					// Saves the page hierarchy before leaving, so the next visit can restore the
					// category and part.
					QuestProxy.SaveQuestPageHierarchy();
					ModeChange(MODE.CLOSE_LOOP);
				}
				break;
			}
		case MODE.CLOSE_LOOP:
			{
				// チュートリアルじゃなければ
				if( SVO.user_data.IsFinishedTutorial(TutorialManager.CATEGORY.BATTLE) )
				{
					// Outside the tutorial the change-view overlay must be fully open before the
					// page is torn down.
					if(SA.m_ChangeViewLoadingCtrl.IsOpen() == false)break;
				}

				//! オブジェクト返却
				MiniCharaManagerCtrl.Instance.ReturnAll();
				
				// Assigned directly so the branches below can rewrite the value, and ModeChange
				// then records the result.
				m_Mode = m_AfterCloseMode;
				if(m_Mode != MODE.MY_BATTLE_LOOP)
				{
					// The stored difficulty is kept only when going to battle, so a return to the
					// quest page can restore it.
					SVO.m_QuestDifficulty = 0;
				}
				
				// マイバトル
				if(m_Mode == MODE.MY_BATTLE_LOOP) {
					m_Mode = MODE.MY_BATTLE_CLOSE_HEADER_INIT;	
				} else if(m_Mode == MODE.MY_PAGE_LOOP) {
					// マイページへ
					SA.m_SQManager.LoadAsync(SQManager.SQ.MY_PAGE);
				} else if(m_Mode == MODE.CLOSE) {
					QuestProxy.LoadQuestPageHierarchy();
					SA.m_SQManager.LoadAsync(SQManager.SQ.QUEST_PAGE);
				}
				
				ModeChange(m_Mode);
				break;
			}
		case MODE.MY_BATTLE_CLOSE_HEADER_INIT:
			{
				m_BaseDebug.Log("ヘッダークローズ開始");
				
				SA.m_HeaderCtrl.SetActiveUiObject(false);
				SA.m_HeaderCtrl.SetActiveBgObject(false);

				SA.m_HeaderCtrl.CloseRq();
				
				ModeChange( MODE.MY_BATTLE_CLOSE_HEADER_LOOP );
				break;
			}
		case MODE.MY_BATTLE_CLOSE_HEADER_LOOP:
			{
				if(SA.m_HeaderCtrl.IsClose() == false) break;
				m_BaseDebug.Log("ヘッダークローズ完了");
				// The battle scene loads only after the header has closed.
				SA.m_SQManager.LoadAsync(SQManager.SQ.BATTLE);
				ModeChange( MODE.MY_BATTLE_LOOP );
				break;
			}
		case MODE.GO_TO_SQ_PARTY_INIT:
			{
				// Each GO_TO pair opens the change-view overlay, waits until it is open, starts
				// the target scene's async load and goes idle in NONE.
				SA.m_ChangeViewLoadingCtrl.OpenRq(null);
				ModeChange(MODE.GO_TO_SQ_PARTY_LOOP);
				break;
			}
		case MODE.GO_TO_SQ_PARTY_LOOP:
			{
				if(SA.m_ChangeViewLoadingCtrl.IsOpen() == false)break;
				SA.m_SQManager.LoadAsync(SQManager.SQ.PARTY);
				ModeChange( MODE.NONE );
				break;
			}
		case MODE.GO_TO_EXCHANGE_INIT:
			{
				SA.m_ChangeViewLoadingCtrl.OpenRq(null);
				ModeChange(MODE.GO_TO_EXCHANGE_LOOP);
				break;
			}
		case MODE.GO_TO_EXCHANGE_LOOP:
			{
				if(SA.m_ChangeViewLoadingCtrl.IsOpen() == false)break;
				SA.m_SQManager.LoadAsync(SQManager.SQ.SHOP);
				ModeChange( MODE.NONE );
				break;
			}
		case MODE.GO_TO_GACHA_INIT:
			{
				SA.m_ChangeViewLoadingCtrl.OpenRq(null);
				ModeChange(MODE.GO_TO_GACHA_LOOP);
				break;
			}
		case MODE.GO_TO_GACHA_LOOP:
			{
				if(SA.m_ChangeViewLoadingCtrl.IsOpen() == false)break;
				SA.m_SQManager.LoadAsync(SQManager.SQ.GACHA);
				ModeChange( MODE.NONE );
				break;
			}
		case MODE.GO_TO_MISSION_INIT:
			{
				SA.m_ChangeViewLoadingCtrl.OpenRq(null);
				ModeChange(MODE.GO_TO_MISSION_LOOP);
				break;
			}
		case MODE.GO_TO_MISSION_LOOP:
			{
				if(SA.m_ChangeViewLoadingCtrl.IsOpen() == false)break;
				SA.m_SQManager.LoadAsync(SQManager.SQ.DAILY_MISSION);
				ModeChange( MODE.NONE );
				break;
			}
		case MODE.GO_TO_SQ_NEW_PLAYER_INIT:
			{
				// The API overlay from the tutorial startup is closed before the change-view
				// overlay opens.
				SA.m_APILoadingCtrl.CloseRq();
				SA.m_ChangeViewLoadingCtrl.OpenRq(null);
				ModeChange(MODE.GO_TO_SQ_NEW_PLAYER_LOOP);
				break;
			}
		case MODE.GO_TO_SQ_NEW_PLAYER_LOOP:
			{
				if(SA.m_ChangeViewLoadingCtrl.IsOpen() == false)break;
				SA.m_SQManager.LoadAsync(SQManager.SQ.NEW_PLAYER);
				ModeChange(MODE.NONE);
				break;
			}
		case MODE.BOOST_PURCHASE_LIST_API_INIT:
			{
				SA.m_APILoadingCtrl.OpenRq();
				// Fetches the boost shop list; an error returns here to retry the fetch.
				m_BaseProxy = GoldShopProxy.List();
				ModeChange(MODE.BOOST_PURCHASE_LIST_API_LOOP);
				this.m_RecoverMode = m_Mode;
				break;
			}
		case MODE.BOOST_PURCHASE_LIST_API_LOOP:
			{
				if (!m_BaseProxy.m_callback_task_finish)
					break;
				SA.m_APILoadingCtrl.CloseRq();
				if (m_BaseProxy.GetStatusCode () == 1) {
					HandleError( m_BaseProxy.GetErrorCode() );
				} else {
					m_BaseProxy = null;
					// The dialog is told to play its sound before being shown from the list fetch.
					m_QuestBoostRecoverDialogCtrl.SetPlaySe(true);
					ModeChange( MODE.BOOST_PURCHASE_LIST_INIT );
				}
				break;
			}
		case MODE.BOOST_PURCHASE_LIST_INIT:
			{
				ShowBoostRecoverDialog();
				ModeChange( MODE.BOOST_PURCHASE_LIST_LOOP );
				break;
			}
		// Idle while the boost dialog is open; its callbacks change the mode.
		case MODE.BOOST_PURCHASE_LIST_LOOP:
			{
				break;
			}
		case MODE.BOOST_PURCHASE_CONFIRM_INIT:
			{
				ShowBoostItemBuyConfirmDialog();
				ModeChange( MODE.BOOST_PURCHASE_CONFIRM_LOOP );
				break;
			}
		case MODE.BOOST_PURCHASE_CONFIRM_LOOP:
			{
				break;
			}
		case MODE.BOOST_PURCHASE_API_INIT:
			{
				SA.m_APILoadingCtrl.OpenRq();
				// Buys a boost with gold or the other currency as selected in the dialog; an error
				// returns to the purchase confirm.
				m_BaseProxy = GoldShopProxy.ExpBoost(m_QuestBoostRecoverDialogCtrl.IsSelectedGold());
				ModeChange(MODE.BOOST_PURCHASE_API_LOOP);
				this.m_RecoverMode = MODE.BOOST_PURCHASE_CONFIRM_INIT;
				break;
			}
		case MODE.BOOST_PURCHASE_API_LOOP:
			{
				if (!m_BaseProxy.m_callback_task_finish)
					break;
				SA.m_APILoadingCtrl.CloseRq();
				if (m_BaseProxy.GetStatusCode () == 1) {
					HandleError( m_BaseProxy.GetErrorCode() );
				} else {
					m_BaseProxy = null;
					// After buying, the party group is refreshed with the quest; the quest list VO
					// is passed only for chapter types other than "N".
					if(this.m_SelectQuestListVO.chapter_type == "N"){
						this.m_QuestPartyGroupCtrl.Set (this.m_SelectQuestVO,null,this.OnQuestInfoButtonClickCallback);
					}else{
						this.m_QuestPartyGroupCtrl.Set (this.m_SelectQuestVO, this.m_SelectQuestListVO,this.OnQuestInfoButtonClickCallback);
					}
					ModeChange( MODE.CLICK_INIT );
				}
				break;
			}
		case MODE.SHOP_IAP_DIALOG_INIT:
			{
				// Idle while the shop dialog is open; its close callback reopens the boost list.
				OpenIapList();
				ModeChange(MODE.SHOP_IAP_DIALOG_LOOP);
				break;
			}
		case MODE.SHOP_IAP_DIALOG_LOOP:
			{
				break;
			}
		case MODE.ADVENTURE_PART_INIT:
			{
				// Waits for the change-view overlay, then writes the before-battle scenario into
				// the SVO adventure fields and loads the adventure scene additively.
				if (!SA.m_ChangeViewLoadingCtrl.IsOpen())
					break;
				string script_id = AdventureConst.mfGetMainScenarioName (SVO.battle_quest.m_battle_quest_mast_VO, AdventureConst.enBattleScenario.Before);
				SVO._AdventureScriptParsed = null;
				SVO._AdventureCharaID = string.Empty;
				SVO._AdventureScenarioID = script_id;
				SVO._AdventureIsReady = true;
				SVO._AdventureCallCsRead = true;
				SA.m_SQManager.LoadAsyncAdditive (SQManager.SQ.ADVENTURE, () => {
					SQ_AdventureCtrl.Instance.Run (false, true, false);
				});
				ModeChange( MODE.ADVENTURE_PART_WAIT );
				break;
			}
		case MODE.ADVENTURE_PART_WAIT:
			{
				// Waits until the adventure controller exists and has loaded, then removes the
				// overlay and starts playback.
				if (SQ_AdventureCtrl.Instance == null)
					break;
				if(SQ_AdventureCtrl.Instance.IsLoadFinish() ==false)
					break;
				SA.m_ChangeViewLoadingCtrl.CloseRq();
				SQ_AdventureCtrl.Instance.StartAdv(false);
				ModeChange(MODE.ADVENTURE_PART_LOOP);
				break;
			}
		case MODE.ADVENTURE_PART_LOOP:
			{
				// When the scenario ends the overlay covers the screen again before the adventure
				// scene is unloaded.
				if (SQ_AdventureCtrl.Instance.IsFinish())
				{
					SA.m_ChangeViewLoadingCtrl.OpenRq(null);
					ModeChange( MODE.ADVENTURE_FINISH );
				}
				break;
			}
		case MODE.ADVENTURE_FINISH:
			{
				if (!SA.m_ChangeViewLoadingCtrl.IsOpen())
					break;

				SA.m_SQManager.Unload (SQManager.SQ.ADVENTURE);

				// Reloads the voice category with the battle party leader's voice bank, keyed by
				// VOICE_KEY.
				string use_voice_key = SVO.battle_party.leader_chara.voice_key_id;
				SA.m_SoundManagerCtrl.UnloadByCategory(Adx2Const.CATEGORY.VOICE);
				SA.m_SoundManagerCtrl.LoadAsync(Adx2Const.CATEGORY.VOICE, VOICE_KEY, String.Format(Adx2Const.OUTGAME_VOICE_ACB_FORMAT, use_voice_key), String.Format(Adx2Const.OUTGAME_VOICE_AWB_FORMAT, use_voice_key), false);

				// Scenario-only quests report their result directly; other quests now send the
				// start request and go to battle after closing.
				if (SVO.battle_quest.m_battle_quest_mast_VO.battle_type == OutGameConst.BATTLE_TYPE_ONLY_SCENARIO) {
					ModeChange (MODE.QUEST_RESULT_API_INIT);
				} else {
					ModeChange( MODE.QUEST_START_API_INIT );
					AfterCloseModeChange( MODE.MY_BATTLE_LOOP );
				}
				break;
			}
		case MODE.QUEST_RESULT_API_INIT:
			{	
				m_RecoverMode = MODE.QUEST_RESULT_API_INIT;

				if (SVO.battle_quest.m_battle_quest_mast_VO.battle_type == OutGameConst.BATTLE_TYPE_ONLY_SCENARIO) {
					// Scenario-only quests have no battle data, so an empty register VO with
					// result "clear" is sent.
					SVO.m_QuestRegisterBattleVO = new QuestRegisterBattleVO (null, null, string.Empty, 0, null, string.Empty, 0L, 0, 0, 0, 0, 0, false, 0, null, null, null, null);
					SVO.m_QuestRegisterBattleVO.m_QuestResult = "clear";
				}

				QuestProxy.QuestRegister();
				ModeChange( MODE.QUEST_RESULT_API_LOOP );
				break;
			}
		case MODE.QUEST_RESULT_API_LOOP:
			{
				if (QuestProxy.m_QuestRegister.m_callback_task_finish) {
					if (QuestProxy.m_QuestRegister.GetStatusCode () == 1) {
						HandleError( QuestProxy.m_QuestRegister.GetErrorCode());
					} else {
						// After the result is registered the page refetches from the quest list
						// API.
						ModeChange( MODE.QUEST_LIST_API_INIT );
					}
				}
				break;
			}
		}
	}
		
	/// <summary>
	/// Picks the resume state after returning from another scene, based on SVO.QuestJumpState, and
	/// always resets that state to NONE at the end. Shop returns reopen the quest list; party
	/// returns restore the helper and reopen the party select; exchange, mission and gacha returns
	/// reopen the event chapter list for "E1" and "E2", otherwise the quest list.
	/// </summary>
	private void MoveRecoverModeFromOtherScene()
	{


		if(SVO.QuestJumpState == JUMP_STATE_FROM_SHOP){

			ModeChange (MODE.QUEST_SKIP_TO_LIST_WAIT);
			SVO.ResetJumpPartyFromQuest();
		}else if (SVO.QuestJumpState == JUMP_STATE_FROM_PARTY) {

			// パーティ変更から戻ってきた時
			m_SelectHelperVO = SVO.m_SelectHelperVO;
			if(this.m_SelectQuestListVO != null && this.m_SelectQuestVO != null 
			   && this.m_SelectQuestListVO.event_type == "E1")
			{
				if(m_SelectQuestListVO.free_quest.ContainsKey(this.m_SelectQuestVO.difficulty)
				   && m_SelectQuestListVO.free_quest[this.m_SelectQuestVO.difficulty].Count > 0
				   && m_SelectQuestListVO.free_quest[this.m_SelectQuestVO.difficulty][0] != null)
				{
					m_OpenEventBossQuest = m_SelectQuestListVO.free_quest[this.m_SelectQuestVO.difficulty][0].IsFreeBossQuest ();
				}
			}

			ModeChange (MODE.QUEST_HELPER_SINGLE_OPEN_INIT);

			SVO.ResetJumpPartyFromQuest();
		} else if (SVO.QuestJumpState == JUMP_STATE_FROM_EXCHANGE || SVO.QuestJumpState == JUMP_STATE_FROM_MISSION || SVO.QuestJumpState == JUMP_STATE_FROM_GACHA) {
			// 4 is RETURN_BUTTON_MODE_EVENT_CHAPTER_LIST, and the chapter list is pointed at the
			// stored chapter before reopening.
			m_ReturnButtonMode = 4;
			m_QuestChapterListCtrl.SetListVO(SVO.m_SelectQuestListVO);
			if (SVO.m_SelectQuestListVO.event_type == "E1" || SVO.m_SelectQuestListVO.event_type == "E2") {
				ModeChange (MODE.QUEST_CHAPTER_LIST_OPEN_INIT);
			}
			else
			{
				ModeChange (MODE.QUEST_SKIP_TO_LIST_WAIT);
			}
		}
		
		SVO.QuestJumpState = JUMP_STATE_NONE;
	}
	
	/// <summary>
	/// 中断から戻ってきたときの再開モード
	/// </summary>
	private void MoveRecoverModeFromSuspend()
	{
		// SAのトランスフォーム画面を閉める
		SA.m_ChangeViewLoadingCtrl.CloseRq();
		
		// Repairs the view after a resume reload. An open normal chapter list needs nothing; an
		// event chapter list is rebuilt only when its event ids differ from SVO.event_chapters,
		// checked in both directions.
		if(m_QuestChapterListCtrl.IsOpen())
		{
			if(this.m_QuestChapterListCtrl.ListMode == ChapterListMode.NORMAL){
				ModeChange(MODE.CLICK_INIT);
			}else if(this.m_QuestChapterListCtrl.ListMode == ChapterListMode.EVENT_NORMAL){
				// Any event missing from the shown list, or shown but no longer present, forces
				// the full chapter change path; matching sets only refill the list.
				for(int i = 0;  i < SVO.event_chapters.Count; i++){
					if(!this.m_QuestChapterListCtrl.QuestList.Exists(x => x.event_id == SVO.event_chapters[i].event_id)){
						ModeChange(MODE.QUEST_CHAPTER_CHANGE_INIT);
						return;
					}
				}
				for(int i = 0;  i < this.m_QuestChapterListCtrl.QuestList.Count; i++){
					if(!SVO.event_chapters.Exists(x => x.event_id == this.m_QuestChapterListCtrl.QuestList[i].event_id)){
						ModeChange(MODE.QUEST_CHAPTER_CHANGE_INIT);
						return;
					}
				}

				// リストを再作成する必要ある
				ModeChange(MODE.QUEST_CHAPTER_LIST_COLLECTION_INIT);
			}else if(this.m_QuestChapterListCtrl.ListMode == ChapterListMode.EVENT_BOSS){
				//削除されたクエストには追いつかない(;_:)
				if(!SVO.event_chapters.Exists(x => x.event_id == m_SelectQuestListVO.event_id)){
					// If the selected event is gone, "E1" and "E2" close the chapter list and
					// other types close the quest detail, after clearing the selection.
					string removedEventType = m_SelectQuestListVO.event_type;
					m_SelectQuestListVO = null;
					if(removedEventType == "E1" || removedEventType == "E2")
					{
						ModeChange (MODE.QUEST_CHAPTER_LIST_CLOSE_INIT);
					}else{
						ModeChange(MODE.QUEST_DETAIL_CLOSE_INIT);
					}
					return;
				}else{
					// For a surviving event the chapter ids are compared both ways in the same
					// manner, and any mismatch rebuilds through the chapter change path.
					EventChapterListVO tmpEventChapterListVO = SVO.event_chapters.Find(x => x.event_id == m_SelectQuestListVO.event_id);
					
					for(int i = 0;  i < tmpEventChapterListVO.chapter.Count; i++){
						if(!this.m_QuestChapterListCtrl.QuestList.Exists(x => x.chapter_id == tmpEventChapterListVO.chapter[i].chapter_id)){
							ModeChange(MODE.QUEST_CHAPTER_CHANGE_INIT);
							return;
						}
					}
					for(int i = 0;  i < this.m_QuestChapterListCtrl.QuestList.Count; i++){
						if(!tmpEventChapterListVO.chapter.Exists(x => x.chapter_id == this.m_QuestChapterListCtrl.QuestList[i].chapter_id)){
							ModeChange(MODE.QUEST_CHAPTER_CHANGE_INIT);
							return;
						}
					}
					//２リストを再生成する必要がある
					ModeChange(MODE.QUEST_CHAPTER_LIST_COLLECTION_INIT);
				}
			}
			return;
		}
		
		// For an open quest list, "N" chapters need no repair; an event that has ended closes the
		// list, and otherwise the remaining time or boss item window is refreshed and the list
		// rebuilt in its current form.
		if(m_QuestListCtrl.IsOpen())
		{
			if(this.m_SelectQuestListVO.chapter_type == "N"){
				ModeChange(MODE.CLICK_INIT);
			}else{
				if(!SVO.event_chapters.Exists(x => x.event_id == m_SelectQuestListVO.event_id)){
					m_SelectQuestListVO = null;
					ModeChange(MODE.QUEST_DETAIL_CLOSE_INIT);
					return;
				}

				if (!this.m_QuestListCtrl.IsBossQuestList) {
					this.m_QuestEventCommonInfoCtrl.SetupRemainTimeWindow(this.m_SelectQuestListVO.to_time);
				} else {
					// クエストのリストでボスリストを更新した時
					string consumeItemId = this.m_SelectQuestListVO.free_quest [m_CurrentDifficulty] [0].GetConsumeItemId ();
					ItemVO itemVO = SVO.item_list.GetItemVoFromId (consumeItemId);
					int consumeItemCount = ((itemVO != null) ? itemVO.cnt : 0);
					
					if (!StringExtension.IsNullOrNullStringOrEmpty (consumeItemId)) {
						m_QuestEventCommonInfoCtrl.SetupEventItemWindow (consumeItemId, consumeItemCount);
					}
				}
				// リストを再生成する必要がある
				this.m_QuestListCtrl.UpdateList(this.m_SelectQuestListVO,this.m_SelectChapterCategoryId, m_SelectChapterType, this.m_CurrentDifficulty, OnQuestInfoButtonClickCallback, m_QuestListCtrl.IsBossQuestList);
				ModeChange(MODE.CLICK_INIT);
			}
			return;
		}
		// 何もなければクリック待にもどす
		ModeChange(MODE.CLICK_INIT);
	}	
	
	/// <summary>
	/// Unlocks clicks and parks in ERROR_DIALOG_LOOP. The chara unavailable code opens the party
	/// warning dialog; any other code opens the API error dialog, whose callback returns to
	/// m_RecoverMode.
	/// </summary>
	private void HandleError( string responceCode )
	{
		m_ClickLock = false;
		ModeChange(MODE.ERROR_DIALOG_LOOP);

		if ( responceCode == "errors.battlestart.chara_unavailable" )
		{
			ShowHasRequestErrorDialog();
		}
		else
		{
			SA.m_APIErrorDialogCtrl.OpenErrorDialog( responceCode, delegate(APIErrorDialogCtrl.ERROR_TYPE errorType) {
				ModeChange( m_RecoverMode );
			});
		}
	}

	// マイページ開始
	public void Run() {
		ModeChange(MODE.START);
	}
	
	// イベント用のUIを制御
	private void SetupEventCommonUI() {
		// Does nothing without a selection; otherwise loads the selected event's background and
		// boss images and wires the event menu buttons.
		if (m_SelectQuestListVO == null) {
			return;
		}
		//背景設定
		EventChapterListVO eventChapterListVO = SVO.event_chapters.Find(x => x.event_id == m_SelectQuestListVO.event_id);
		string bg_image_url = eventChapterListVO.bg_image_url;
		string boss_image_url = eventChapterListVO.boss_image_url;
		m_QuestEventBGCtrl.LoadBGImage(m_SelectQuestListVO.event_type,m_SelectQuestListVO.event_id, bg_image_url, boss_image_url, eventChapterListVO.data_update_time, eventChapterListVO.bg_data_last_update_time);
		m_QuestEventCommonInfoCtrl.SetupRemainTimeWindow (this.m_SelectQuestListVO.to_time);

		// クエストミッションへいくボタン
		m_QuestEventCommonMenuCtrl.SetToMissionPageButtonCallback (this.OnClickGotoMission);

		//INFOボタンをイベントWebViewに使うので非表示
		m_QuestEventCommonMenuCtrl.SwitchActiveInfoButton (false);

		//ヘルプボタン
		m_QuestEventCommonMenuCtrl.SetHelpButtonCallback (OnEventHelpButtonCallback);

		//交換所ボタン（ガチャ）
		event_control_mast_VO eventControlVo = event_control_mast_Proxy.GetEventControlMastFromEventId(this.m_SelectQuestListVO.event_id);
		// Events with a gacha control id get the gacha button; all others get the exchange button.
		if (eventControlVo != null && !StringExtension.IsNullOrNullStringOrEmpty(eventControlVo.gacha_control_id) ) {
			m_QuestEventCommonMenuCtrl.SetToDeliveryPageButtonCallback (OnClickGotoGacha, 0);//ガチャボタン
		} else {
			m_QuestEventCommonMenuCtrl.SetToDeliveryPageButtonCallback (OnClickGotoExchange, 1);//交換ボタン
		}
	}

	private void OnEventWebViewButtonCallback () {
		if (m_SelectQuestListVO == null) {
			this.m_BaseDebug.LogWarning( "m_SelectQuestListVO is NULL. ( OnEventWebViewButtonCallback )" );
			return;
		}

		if (m_ClickLock) return;
		m_ClickLock = true;
		SA.m_SoundManagerCtrl.PlayCommonSE(0);

		string url;
		// URLが取得済み？
		if (this.m_EventInfoWebViewUrl.TryGetValue (m_SelectQuestListVO.event_id, out url)) {
			SA.m_WebViewCtrl.SetUrl (url);
			SA.m_WebViewCtrl.OpenRq ();
			ModeChange (MODE.CLICK_INIT);
		} else {
			// URL取得
			SA.m_APILoadingCtrl.OpenRq ();
			m_RecoverMode = SQ_QuestPageCtrl.MODE.CLICK_INIT;
			EventChapterListVO chapterListVO = SVO.event_chapters.Find (x => x.event_id == m_SelectQuestListVO.event_id);
			SakashoAPIProxy.GetOriginalTemplateURL_Call (
				chapterListVO.m_event_control_mast_VO.webview_url,
				(Dictionary<string, object> response_GetURL) => {

					// The response's "url_with_token" entry is used as the page to open.
					string newUrl = response_GetURL ["url_with_token"] as string;

					m_EventInfoWebViewUrl.Add (m_SelectQuestListVO.event_id, newUrl);
					
					SA.m_WebViewCtrl.SetUrl (newUrl);
					SA.m_WebViewCtrl.OpenRq ();
					
					SA.m_APILoadingCtrl.CloseRq ();

					ModeChange (MODE.CLICK_INIT);
				},
				(SakashoError error_GetURL) => {

					// エラー
					SA.m_APILoadingCtrl.CloseRq ();
					HandleError (error_GetURL.ErrorCode);
				});
		}
	}

	//Info->Helpボタンに変わったのでそれに合わせて
	private void OnEventHelpButtonCallback () {
		if (m_SelectQuestListVO == null) {
			this.m_BaseDebug.LogWarning( "m_SelectQuestListVO is NULL. ( OnEventHelpButtonCallback )" );
			return;
		}

		if (m_ClickLock) return;
		m_ClickLock = true;
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
		// A manual open leaves m_OpenHelp false, so the help panel is told it was opened by hand
		// and the viewed list is not updated.
		ModeChange (MODE.QUEST_EVENT_HELP_LOAD_INIT);
	}

	//ヘルプを閉じる
	private void OnEventHelpCloseButtonCallback () {
		// Closing help restores the saved return button mode and returns to the click wait.
		if ( m_ClickLock ) return;
		m_ClickLock = true;
		SA.m_SoundManagerCtrl.PlayCommonSE(6);
		ModeChange ( MODE.QUEST_EVENT_HELP_CLOSE );
	}

	// イベントの報酬一覧を開く
	private void OnEventRewardListButtonCallback() {
		if (m_SelectQuestListVO == null) {
			this.m_BaseDebug.LogWarning( "m_SelectQuestListVO is NULL. ( OnEventHelpButtonCallback )" );
			return;
		}

		if (m_ClickLock) return;
		m_ClickLock = true;
		// Flags read by the close states: reward list on, boss list off, helper off.
		m_OpenEventRewardList = true;
		m_OpenEventBossQuest = false;
		m_IsShowHelper = false;
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
		// チャプター部へ移行していたらクエストパネルを閉じてから
		if (m_QuestChapterListCtrl.IsOpen ()) {
			ModeChange (MODE.QUEST_CHAPTER_LIST_CLOSE_INIT);
		} else {
			ModeChange (MODE.QUEST_LIST_CLOSE_INIT);
		}
	}

	// ボスクエストのリストを開く
	private void OnBossQuestListButtonCallback() {
		if (m_SelectQuestListVO == null) {
			this.m_BaseDebug.LogWarning( "m_SelectQuestListVO is NULL. ( OnEventHelpButtonCallback )" );
			return;
		}

		if (m_ClickLock) return;
		m_ClickLock = true;
		m_OpenEventRewardList = false;
		m_OpenEventBossQuest = true;
		m_IsShowHelper = false;
		// 必ず一個しかないので一旦チャプターイベントを切り替える
		for (int i = 0; i < SVO.event_chapters.Count; i++) {
			if ( SVO.event_chapters [i].event_id == this.m_SelectQuestListVO.event_id ) {
				m_SelectQuestChapterNo = SVO.event_chapters[i].chapter[0].chapter_no;
				m_SelectQuestListVO = SVO.event_chapters[i].chapter[0];
				SVO.battle_quest_list_type = this.m_SelectQuestListVO.event_type;
				this.m_SelectChapterType = m_SelectQuestListVO.chapter_type;
				break;
			}
		}
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
		// チャプター部へ移行していたら削除してから
		if (m_QuestChapterListCtrl.IsOpen ()) {
			ModeChange (MODE.QUEST_CHAPTER_LIST_CLOSE_INIT);
		} else if (m_QuestEventRewardListCtrl.IsOpen ()) {
			ModeChange (MODE.QUEST_EVENT_REWARD_LIST_CLOSE);
		} else {
			ModeChange (MODE.QUEST_LIST_CLOSE_INIT);
		}
	}

	public void OnPartClickCallback () {
		if (m_ClickLock)
			return;
		m_ClickLock = true;

		// Takes the tapped part, writes the hierarchy to SVO, and closes the part list to open
		// that part's chapters.
		this.m_SelectPartNo = this.m_QuestPartListCtrl.SelectPartNo;
		UpdateQuestPageHierarchy();
		
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
		ModeChange (MODE.QUEST_PART_LIST_CLOSE_INIT);

	}

	public void OnChapterClickCallback () {
		if (m_ClickLock)
			return;
		m_ClickLock = true;
		// 話数はここでやろう!!
		this.m_SelectQuestChapterNo = m_QuestChapterListCtrl.m_SelectQuestListVO.chapter_no;
		
		this.m_SelectQuestListVO = m_QuestChapterListCtrl.m_SelectQuestListVO;
		SVO.battle_quest_list_type = this.m_SelectQuestListVO.event_type;
		this.m_SelectChapterType = m_SelectQuestListVO.chapter_type;
		
		// あとはモードを遷移させる
		// クエストリスト側は違う可能性がある
		
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
		ModeChange(MODE.QUEST_CHAPTER_LIST_CLOSE_INIT);
	}



	public void OnStartButtonClickCallback(QuestVO a_QuestVO) {
		if (m_ClickLock)
			return;
		m_ClickLock = true;

		//	チャレンジクエストでチケットが無いのは開始できない
		if (m_SelectQuestListVO.event_type == "C" && SVO.user_data.challenge_ticket <= 0 && a_QuestVO.m_battle_quest_mast_VO.battle_type != OutGameConst.BATTLE_TYPE_ONLY_SCENARIO) {
			// Checks run in order: challenge tickets for type "C" quests that are not
			// scenario-only, the boss item for "E1" boss quests, then act points. Each failure
			// shows a dialog whose OK button unlocks clicks.
			SA.m_CommonDialogCtrl.OpenRq (1, 
			                              text_mast_Proxy.Get_string ("TEXT_CONFIRM"), 
			                              text_mast_Proxy.Get_string ("QUEST_CHARANGE_TICKET_SHORTAGE_MESSAGE"), 
			                              false, 
			                              string.Empty, 
			                              null,
			                              true, 
			                              text_mast_Proxy.Get_string ("TEXT_OK"),
			                              () => { 
				SA.m_CommonDialogCtrl.CloseRq ();
				SA.m_SoundManagerCtrl.PlayCommonSE (6); 
				m_ClickLock = false;	
			}, 
			false,
			string.Empty,
			null,
			false
			);
			return;
		}
		
		if (m_SelectQuestListVO.event_type == "E1" && m_QuestListCtrl.IsBossQuestList) {
			// ボスクエストで攻略アイテムがない場合始められない
			ItemVO itemVO = ItemBoxProxy.GetItemVoInfo (a_QuestVO.GetConsumeItemId ());
			item_mast_VO itemMastVO = item_mast_Proxy.GetItemMasterFromID (a_QuestVO.GetConsumeItemId ());
			// Starting is blocked when the consume item is not held or its required count exceeds
			// the held count; for example 3 needed with 2 held shows the shortage dialog.
			if(itemVO == null || a_QuestVO.GetConsumeItemCnt() > itemVO.cnt) {
				SA.m_CommonDialogCtrl.OpenRq (1, 
				                              text_mast_Proxy.Get_string ("TEXT_CONFIRM"), 
				                              string.Format(text_mast_Proxy.Get_string ("QUEST_CONSUME_ITEM_SHORTAGE_MESSAGE"),itemMastVO.name), 
				                              false, 
				                              string.Empty, 
				                              null,
				                              true, 
				                              text_mast_Proxy.Get_string ("TEXT_OK"),
				                              () => { 
					SA.m_CommonDialogCtrl.CloseRq ();
					SA.m_SoundManagerCtrl.PlayCommonSE (6); 
					m_ClickLock = false;	
				}, 
				false,
				string.Empty,
				null,
				false
				);
				return;
			}
		}
		
		// 【バトル】［調整］行動力消費緩和
		// 消費するスタミナを付き合わせ
		int cost = a_QuestVO.cost;
		// The campaign cost replaces the normal cost while IsActPointCampaign is true, and SVO
		// records which one applies.
		SVO.is_battle_actpoint_campaign = false;
		if( IsActPointCampaign() ) {
			cost = a_QuestVO.campaign_cost;
			SVO.is_battle_actpoint_campaign = true;
		}
		
		// 行動力キーチェック
		if (SVO.user_data.quest_key.curr < cost) {
			// 行動力超過してるか
			if (SVO.user_data.quest_key.max < cost) {
				// 「行動力の上限を超えたためクエストを開始できません」
			SA.m_CommonDialogCtrl.OpenRq(1, 
			                             text_mast_Proxy.Get_string("TEXT_CONFIRM"), 
			                             text_mast_Proxy.Get_string("QUEST_COST_OVER_MESSAGE"), 
			                             false, 
			                             string.Empty, 
			                             null,
			                             true, 
			                             text_mast_Proxy.Get_string("TEXT_OK"), 
			                             () => { 
					// The cost exceeds the act point maximum, so no recovery can help; the dialog
					// only unlocks clicks.
					SA.m_CommonDialogCtrl.CloseRq();
					SA.m_SoundManagerCtrl.PlayCommonSE(6); 
					m_ClickLock = false;	
				}, 
				false,
				string.Empty,
				null,
				false
				);
			} else {
				// 「行動力が足りないため\nクエストを開始できません」
				SA.m_APILoadingCtrl.OpenRq();
				// Short on act points: the recovery scene loads additively, and choosing its shop
				// route marks a shop return; the current selection and difficulty are saved to SVO
				// first.
				SA.m_SoundManagerCtrl.PlayCommonSE(0);
				
				SA.m_SQManager.LoadAsyncAdditive (SQManager.SQ.ACT_POINT_RECOVER, () => {
					SQ_ActPointRecoverCtrl.Instance.SetCallbackGoToShop (() => {
						SVO.QuestJumpState = JUMP_STATE_FROM_SHOP;
						SVO.m_TransformShopToExchange = false;
					});
				});
			// 現在の状態を保存したうえで移動
			SVO.m_SelectChapterCategoryId = this.m_SelectChapterCategoryId;
			SVO.m_SelectQuestListVO = this.m_SelectQuestListVO;
			SVO.m_SelectQuestVO = this.m_SelectQuestVO;
			SVO.m_SelectChapterNo = this.m_SelectQuestChapterNo;
			
			// ディフェニカルビューを格納
			SVO.m_QuestDifficulty = this.m_CurrentDifficulty;
			// try again
			m_ClickLock = false;
		}
				return;
			}
		
		// The quest becomes the selection only after every check has passed.
		m_SelectQuestVO = a_QuestVO;
		
		m_IsShowHelper = (a_QuestVO.m_battle_quest_mast_VO.is_helper == 1);
		
		// The tutorial skips the list and party screens and goes straight through the party API
		// states to the battle.
		if (SVO.user_data.IsFinishedTutorial (TutorialManager.CATEGORY.BATTLE) == false) {

			SA.m_SoundManagerCtrl.PlayCommonSE (0);

			// チュートリアルなら直接バトルへ
			GoAheadDirectlyBattle (chapterId: a_QuestVO.chapter_id, questId: a_QuestVO.quest_id);
			ModeChange (MODE.QUEST_PARTY_SET_PARTY_API_INIT);
			m_ClickLock = false;
		} else {
			// A scenario-only quest with a before-battle scenario starts at once with the default
			// party and any chosen helper; other quests close the list and continue to the helper
			// list or party select.
			if (m_SelectQuestVO.m_battle_quest_mast_VO.battle_type == OutGameConst.BATTLE_TYPE_ONLY_SCENARIO &&
			    AdventureConst.mfIsExistMainScenario (m_SelectQuestVO.m_battle_quest_mast_VO, AdventureConst.enBattleScenario.Before)) {

				SVO.battle_quest = m_SelectQuestVO;
				SVO.battle_party = SVO.party_list.default_party;
				SVO.battle_helper = m_SelectHelperVO;
				ModeChange(MODE.QUEST_START_API_INIT);
				SA.m_SoundManagerCtrl.PlayCommonSE(0);

				// AdventureへのJump情報を保存
				SaveJumpQuestInfo ();

			} else {
				// ヘルパー表示モードは今いる場所に帰るルート
				m_ReturnButtonMode = 1;
				
				ModeChange(MODE.QUEST_LIST_CLOSE_INIT);
				SA.m_SoundManagerCtrl.PlayCommonSE (0);
			}
		}
	}
	
	public void OnSwitchButtonCallback() {
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
		m_BaseDebug.Log("スイッチボタンクリックコールバック");
	}
	
	public void OnNormalCategoryButtonCallback() {

		// While the category id is 0, a tap is ignored unless several parts exist and a part is
		// already chosen; these checks run before the click lock check.
		if( m_SelectChapterCategoryId == 0 ) {
			if( !this.CanMoveToNormalQuestPartOneOrLater ) {
				return;
			}
			if( m_SelectPartNo == 0 ) {
				return;
			}
		}

		m_BaseDebug.Log("通常");
		if (m_ClickLock)
			return;
		m_ClickLock = true;
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
		m_SelectChapterCategoryId = QuestConst.CHAPTER_CATEGORY_ID_NORMAL;

		// Several parts start the normal category on the part list (part 0); a single part goes
		// straight to part 1.
		if( this.CanMoveToNormalQuestPartOneOrLater ) {
			this.m_SelectPartNo = 0;
		}else{
			this.m_SelectPartNo = 1;
		}

		UpdateQuestPageHierarchy();

		// Without a selection only the chapter list changes; with one, the quest detail closes
		// first and the category buttons switch now.
		if (m_SelectQuestListVO == null) {
			ModeChange (MODE.QUEST_CHAPTER_CHANGE_INIT);
		} else {
			ModeChange(MODE.QUEST_DETAIL_CLOSE_INIT);
			SwitchChapterButton();
		}
	}

	public void OnSpecialCategoryButtonCallback() {
		if (m_ClickLock)
			return;
		m_ClickLock = true;
		m_BaseDebug.Log("特別");
		// The previous category decides whether the part list is what must close.
		int nowCategoryId = m_SelectChapterCategoryId;
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
		m_SelectChapterCategoryId = QuestConst.CHAPTER_CATEGORY_ID_SPECIAL;

		UpdateQuestPageHierarchy();

		if (IsOpenNormalQuestPartList(nowCategoryId))
		{
			ModeChange(MODE.QUEST_PART_LIST_CLOSE_INIT);
			SwitchChapterButton();
		}
		else if (m_SelectQuestListVO == null)
		{
			ModeChange(MODE.QUEST_CHAPTER_CHANGE_INIT);
		}
		else
		{
			ModeChange(MODE.QUEST_DETAIL_CLOSE_INIT);
			SwitchChapterButton();
		}
	}

	public void OnEventCategoryButtonCallback() {
		if (m_ClickLock)
			return;
		m_ClickLock = true;
		m_BaseDebug.Log("イベント");
		int nowCategoryId = m_SelectChapterCategoryId;
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
		m_SelectChapterCategoryId = QuestConst.CHAPTER_CATEGORY_ID_EVENT;

		UpdateQuestPageHierarchy();

		if (IsOpenNormalQuestPartList(nowCategoryId))
		{
			ModeChange(MODE.QUEST_PART_LIST_CLOSE_INIT);
			SwitchChapterButton();
		}
		else if (m_SelectQuestListVO == null)
		{
			ModeChange(MODE.QUEST_CHAPTER_CHANGE_INIT);
		}
		else
		{
			ModeChange(MODE.QUEST_DETAIL_CLOSE_INIT);
			SwitchChapterButton();
		}
	}
	
	/// <summary>
	/// 戻るボタンが押されたときのコールバック
	/// </summary>
	public void OnReturnButtonClickCallback() {
		if (m_ClickLock)
			return;
		m_ClickLock = true;

		SA.m_SoundManagerCtrl.PlayCommonSE(1);
		
		// Each branch tests a different value, so for 0 to 6 exactly one runs. Chapter list mode
		// clears an event selection first; for "E1" and "E2" it closes the chapter list, otherwise
		// the quest detail.
		if (m_ReturnButtonMode == RETURN_BUTTON_MODE_MY_PAGE) {
			ModeChange(MODE.CLOSE_INIT);
			AfterCloseModeChange(MODE.MY_PAGE_LOOP);
		}
		if (m_ReturnButtonMode == RETURN_BUTTON_MODE_QUEST_LIST) {
			ModeChange(MODE.QUEST_FRIEND_LIST_CLOSE_INIT);
		}
		if (m_ReturnButtonMode == RETURN_BUTTON_MODE_CHAPTER_LIST) {
			// イベント用の対応
			if(m_SelectQuestListVO != null && m_SelectQuestListVO.IsEvent()) {
				if(m_SelectQuestListVO.event_type == "E1" || m_SelectQuestListVO.event_type == "E2")
				{
					m_SelectQuestListVO = null;
					ModeChange (MODE.QUEST_CHAPTER_LIST_CLOSE_INIT);
				}else{
					m_SelectQuestListVO = null;
					ModeChange(MODE.QUEST_DETAIL_CLOSE_INIT);
				}
			} else {
				ModeChange(MODE.QUEST_DETAIL_CLOSE_INIT);
			}
		}
		if (m_ReturnButtonMode == RETURN_BUTTON_MODE_PART_LIST) {
			ModeChange (MODE.QUEST_CHAPTER_CHANGE_INIT);
		}
		if (m_ReturnButtonMode == RETURN_BUTTON_MODE_EVENT_CHAPTER_LIST) {
			if( m_QuestEventRewardListCtrl.IsOpen() ) {
				ModeChange (MODE.QUEST_EVENT_REWARD_LIST_CLOSE);
			} else {
				ModeChange (MODE.QUEST_DETAIL_CLOSE_INIT);
			}
		}
		if (m_ReturnButtonMode == RETURN_BUTTON_MODE_HELPER_SELECT) {
			ModeChange( MODE.QUEST_HELPER_SINGLE_CLOSE_INIT );
		}
		if (m_ReturnButtonMode == RETURN_BUTTON_MODE_CLOSE_HELP_VIEW) {
			ModeChange (MODE.QUEST_EVENT_HELP_CLOSE);
		}
	}
	
	public void OnHelperClickCallback(HelperVO a_HelperVO) {
		if (m_ClickLock)
			return;
		m_ClickLock = true;
		m_SelectHelperVO = a_HelperVO;
		// A null helper means none was chosen; otherwise the current tab is stored on the helper
		// before the list closes.
		if (m_SelectHelperVO != null) {
			m_SelectHelperVO.m_HelperFavoriteCharaIndex = SVO.m_HelperListTab;
		}
		
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
		
		ModeChange(MODE.QUEST_HELPER_LIST_CLOSE_INIT);

		if( a_HelperVO != null ) {
			// ロガー追加
			SA.m_HadoopLogManager.Add("QUEST_PAGE_CLICK_HELPER", "helper_user_id", a_HelperVO.user_id.ToString());
		}
	}
	
	/// <summary>
	/// 詳細表示へ遷移
	/// </summary>
	public void OnHelperTabClickCallback(FavoriteCharaIndex contentID) {
		if (m_ClickLock)
			return;
		m_ClickLock = true;
		// The new tab is stored in SVO, and the tab change states refill the list from it.
		SVO.m_HelperListTab = contentID;
		
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
		
		ModeChange(MODE.QUEST_HELPER_TAB_CHANGE_INIT);
	}
	
	/// <summary>
	/// チュートリアルで即開始するときの必要最低限の処理
	/// </summary>
	private void GoAheadDirectlyBattle(string chapterId, string questId) {
		// 【バトル】チュートリアル中の編成を固有に
		// チュートリアルの場合はパーティも変えておく
		
		// チュートリアルのパーティをいれてやる
		// tutorial_party_masterを使用する
		string tutorialStageId = string.Format("{0}-{1}", chapterId, questId);
		// Looks up the tutorial party by a "chapter-quest" stage id, for example chapter "c1" and
		// quest "q2" give "c1-q2", and any member not in the user's chara list is removed.
		tutorial_party_mast_VO tutorialPartyVO = tutorial_party_mast_Proxy.GetTutorialPartyByStageId(tutorialStageId);
		PartyVO party = new PartyVO (tutorialPartyVO);
		
		m_PartyVO = party;
		m_PartyVO.party_no = 1;
		
		// leader_charaがあるか調べる
		if(SVO.chara_list.GetCharaVOByCharaId(m_PartyVO.leader_chara_id) == null)
		{
			m_PartyVO.leader_chara_id = null;
			m_PartyVO.leader_chara_group_id = null;
			m_PartyVO.leader_chara = null;
		}
		if(SVO.chara_list.GetCharaVOByCharaId(m_PartyVO.sub1_chara_id) == null)
		{
			m_PartyVO.sub1_chara_id = null;
			m_PartyVO.sub1_chara_group_id = null;
			m_PartyVO.sub1_chara = null;
		}
		if(SVO.chara_list.GetCharaVOByCharaId(m_PartyVO.sub2_chara_id) == null)
		{
			m_PartyVO.sub2_chara_id = null;
			m_PartyVO.sub2_chara_group_id = null;
			m_PartyVO.sub2_chara = null;
		}
		
		// それでもnullならぶっこむ
		if(m_PartyVO.leader_chara_id == null)
		{
			// Without a leader, each chara that is not sub1 or sub2 is assigned in turn and the
			// loop does not stop, so the last such chara wins; for example charas A, B, C with
			// sub1 B end with C.
			for ( int i = 0; i < SVO.chara_list.chara.Count; ++i ) {
				var charaId = SVO.chara_list.chara[i].chara_id;
				if (m_PartyVO.sub1_chara_id != null
				    && m_PartyVO.sub1_chara_id.CompareTo(charaId)==0) {
					continue;
				}
				if (m_PartyVO.sub2_chara_id != null
				    && m_PartyVO.sub2_chara_id.CompareTo(charaId)==0) {
					continue;
				}
				m_PartyVO.leader_chara_id = charaId;
				m_PartyVO.leader_chara_group_id = SVO.chara_list.chara [i].chara_group_id;
				m_PartyVO.SetReference ();
			}
		}
		// If still no leader, the first owned chara becomes leader and both sub references are
		// cleared.
		if (m_PartyVO.leader_chara_id == null)
		{
			m_PartyVO.leader_chara_id = SVO.chara_list.chara [0].chara_id;
			m_PartyVO.leader_chara_group_id = SVO.chara_list.chara [0].chara_group_id;
			m_PartyVO.sub1_chara = null;
			m_PartyVO.sub2_chara = null;
			m_PartyVO.SetReference ();
		}
		
		// チュートリアルの実質の流れを作ります
		SVO.battle_quest = new QuestVO ();
		SVO.battle_quest.part_no = 1;
		SVO.battle_quest.chapter_id = chapterId;
		SVO.battle_quest.quest_id = questId;
		
		SVO.battle_party = m_PartyVO;
		// 部..
		SVO.battle_quest.GetClientMaster();
		
		
		// ちゅーとりあるだからわからん
		SVO.battle_helper = null;
	}
	
	public void OnSortieButtonClickCallback() {
		if (m_ClickLock)
			return;
		m_ClickLock = true;

		// The battle data is written before checking, so every exit below leaves SVO.battle_* set.
		SVO.battle_quest = m_SelectQuestVO;
		SVO.battle_party = m_PartyVO;
		SVO.battle_helper = m_SelectHelperVO;
		
		// 期間終了して6時間しか続かない特例対応
		// 難易度はノーマルだけどchapter typeはSで
		if( m_SelectQuestListVO.chapter_type != "N" &&
		   !m_SelectQuestListVO.IsInHeldTime() ) {
			ModeChange(MODE.ERROR_OUT_OF_TIME_INIT);
			return;
		}

		// 合流依頼が入っているキャラクターがいるかチェック
		if ( IsHasRequestCharaInPary() )
		{
			ShowHasRequestErrorDialog();
			return;
		}
		
		// リーダーが入っていないときは進めない
		if ( SVO.battle_party.leader_chara == null )
		{
			ShowEmptyLeaderPartyErrorDialog();
			return;
		}
		
		// 【バトル】真のステージ実装
		if ( m_SelectQuestVO.IsLimitQuest() )
		{
			if ( IsLimitCharacterTypeNotMatch() )
			{
				// サブに一人もいなかった場合はエラー
				ShowLimitQuestDialog( text_mast_Proxy.Get_string("LIMIT_QUEST_PARTY_ERROR_MESSAGE"), text_mast_Proxy.Get_string("QUEST_INCLUDE_REQUEST_CHARA_IN_PARTY_BUTTON"), OnClickGotoPartyDeck, 0);
				return;
			}
			else if ( (int)m_PartyVO.leader_chara.m_CharacterType != m_SelectQuestVO.m_battle_quest_mast_VO.limit_chara_type_group )
			{
				ShowLimitQuestDialog( text_mast_Proxy.Get_string("LIMIT_QUEST_LEADER_ERROR_MESSAGE"), text_mast_Proxy.Get_string("QUEST_INCLUDE_REQUEST_CHARA_IN_PARTY_BUTTON"), OnClickGotoPartyDeck, 0 );
				return;
			}
			
			SetLimitQuestParty();
			if ( !IsLimitCharacterTypeMatch() )
			{
				ShowLimitQuestDialog( text_mast_Proxy.Get_string("LIMIT_QUEST_CONFIRM_MESSAGE"), text_mast_Proxy.Get_string("LIMIT_QUEST_CONFIRM_DIALOG_START_BUTTON"), OnClickLimitQuestStart, 2 );
				return;
			}
		}
		
		SA.m_SoundManagerCtrl.PlaySE( OutGameConst.sortieButtonSE, 1.0f, 1.0f );
		
		OnQuestStart();
	}
	
	
	/// <summary>
	/// Clears the battle data and closes the page, which reloads the quest page through the CLOSE
	/// after-close target.
	/// </summary>
	private void OnOutOfQuestHeldTimeDialogButton() {
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
		SA.m_CommonDialogCtrl.CloseRq();

		SVO.battle_quest = null;
		SVO.battle_party = null;
		SVO.battle_helper = null;

		this.CloseRq();
	}
	
	
	public void OnPartyArrowLeftButton() {
		if (m_ClickLock)
			return;
		m_ClickLock = true;

		// The left arrow shows the previous party sliding out to the right; with no previous party
		// it just returns to the click wait.
		PartyVO tmpPartyVO = PartyListVO.GetPrevPartyVO(m_PartyVO);
		if (tmpPartyVO == null) {
			ModeChange( MODE.CLICK_INIT );
			return;
		}
		
		m_PartyVO = tmpPartyVO;
		m_QuestPartyGroupCtrl.SetSlide(m_PartyVO, m_SelectHelperVO, QuestPartyGroupCtrl.SLIDE_MODE.RIGHT_OUT);
		SA.m_SoundManagerCtrl.PlayCommonSE(9);
		ModeChange(MODE.PARTY_GROUP_SLIDE_LOOP);
		
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
	}
	
	public void OnPartyArrowRightButton() {
		if (m_ClickLock)
			return;
		m_ClickLock = true;

		PartyVO tmpPartyVO = PartyListVO.GetNextPartyVO(m_PartyVO);
		if (tmpPartyVO == null) {
			ModeChange( MODE.CLICK_INIT );
			return;
		}
		
		m_PartyVO = tmpPartyVO;
		m_QuestPartyGroupCtrl.SetSlide(m_PartyVO, m_SelectHelperVO, QuestPartyGroupCtrl.SLIDE_MODE.LEFT_OUT);
		SA.m_SoundManagerCtrl.PlayCommonSE(9);
		ModeChange(MODE.PARTY_GROUP_SLIDE_LOOP);
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
	}
	
	public void OnPartyFlickLeftButton() {
		if (m_ClickLock)
			return;
		m_ClickLock = true;
		// A left flick shows the next party and a right flick the previous one, the reverse of the
		// arrow buttons.
		PartyVO tmpPartyVO = PartyListVO.GetNextPartyVO(m_PartyVO);
		if (tmpPartyVO == null) {
		ModeChange( MODE.CLICK_INIT );
			return;
		}
		
		m_PartyVO = tmpPartyVO;
		m_QuestPartyGroupCtrl.SetSlide(m_PartyVO, m_SelectHelperVO, QuestPartyGroupCtrl.SLIDE_MODE.LEFT_OUT);
		SA.m_SoundManagerCtrl.PlayCommonSE(9);
		ModeChange(MODE.PARTY_GROUP_SLIDE_LOOP);
	}
	
	public void OnPartyFlickRightButton() {
		if (m_ClickLock)
			return;
		m_ClickLock = true;
		PartyVO tmpPartyVO = PartyListVO.GetPrevPartyVO(m_PartyVO);
		if (tmpPartyVO == null) {
		ModeChange( MODE.CLICK_INIT );
			return;
		}
		
		m_PartyVO = tmpPartyVO;
		m_QuestPartyGroupCtrl.SetSlide(m_PartyVO, m_SelectHelperVO, QuestPartyGroupCtrl.SLIDE_MODE.RIGHT_OUT);
		SA.m_SoundManagerCtrl.PlayCommonSE(9);
		ModeChange(MODE.PARTY_GROUP_SLIDE_LOOP);
	}
	
	/// <summary>
	/// マイページ閉じ
	/// </summary>
	public void CloseRq() {
		// Locks input and closes with CLOSE as the after-close target, which reloads this quest
		// page scene.
		m_ClickLock = true;
		ModeChange( MODE.CLOSE_INIT );
		AfterCloseModeChange( MODE.CLOSE );
	}

	/// <summary>
	/// 詳細ダイアログを開くためのメソッド
	/// </summary>
	private void OnQuestInfoButtonClickCallback( QuestVO a_QuestVO ) {
		// Has no click lock check: it moves to QUEST_INFO_OPEN_INIT, fills the dialog with the
		// quest and campaign state, and opens it.
		m_BaseDebug.Log("Click Info");
		ModeChange(MODE.QUEST_INFO_OPEN_INIT);

		m_QuestInfoDialogCtrl.gameObject.SetActive(true);

		m_QuestInfoDialogCtrl.SetDisplay( a_QuestVO, IsActPointCampaign() );

		// 開く
		m_QuestInfoDialogCtrl.OpenRq();
	}

	private void OnHelperDetailButtonClickCallback(HelperVO a_HelperVO) {
		if (m_ClickLock)
			return;
		m_ClickLock = true;
		m_SelectHelperVO = a_HelperVO;
		ModeChange(MODE.QUEST_FRIEND_DETAIL_API_INIT);

		if( a_HelperVO != null ) {
			// ロガー追加
			SA.m_HadoopLogManager.Add("QUEST_PAGE_CLICK_HELPER_DETAIL", "helper_user_id", a_HelperVO.user_id.ToString());
		}
	}
	
	/// <summary>
	/// 閉じるボタンを押したときのコールバック
	/// </summary>
	private void OnCloseHelperDetail() {
		// Checks the click lock but does not set it; the close sequence runs under the change-view
		// overlay with all BGM stopped.
		if (m_ClickLock)
			return;
		SA.m_SoundManagerCtrl.PlayCommonSE(1);

		SA.m_SoundManagerCtrl.StopAllBGM();
		SA.m_ChangeViewLoadingCtrl.OpenRq(null);
		ModeChange(MODE.QUEST_FRIEND_DETAIL_DIALOG_CLOSE_INIT);
	}

	/// <summary>
	/// EventDifficultyButton
	/// </summary>
	private void OnEventDifficultyButton() {
		if (m_ClickLock)
			return;
		m_ClickLock = true;
		
		// Toggles between 1 and 3; any other value is left as is. The new value is stored in SVO
		// and the list view switches before it slides.
		if( m_CurrentDifficulty == 1 )
		{
			m_CurrentDifficulty = 3;			// 順番難易度は適当
		}else if(m_CurrentDifficulty == 3)
		{
			m_CurrentDifficulty = 1;
		}
		SVO.m_QuestDifficulty = m_CurrentDifficulty;

		SA.m_SoundManagerCtrl.PlayCommonSE(0);
	
		m_QuestListCtrl.SwitchDifficultyView(m_CurrentDifficulty);

		ModeChange( SQ_QuestPageCtrl.MODE.QUEST_DIFICALITY_CHANGE_INIT );
	}

	/// <summary>
	/// チャプターのボタンスイッチ
	/// </summary>
	private void SwitchChapterButton() {
		// The part button is shown only for normal quests when several parts exist and a part is
		// chosen.
		bool existsPartMenu = false;
		//Partメニューがいる時メインのときだけOn
		if( this.CanMoveToNormalQuestPartOneOrLater &&
			this.m_SelectChapterCategoryId == QuestConst.CHAPTER_CATEGORY_ID_NORMAL &&
			this.m_SelectPartNo != 0 ) {
			existsPartMenu = true;
		}
		m_QuestCategoryButtonListCtrl.ChangeCategoryButton(this.m_SelectChapterCategoryId, existsPartMenu );
	}
	
	private void OnNormalQuest() {
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
		ModeChange(MODE.QUEST_DETAIL_CLOSE_INIT);
	}
	
	/// <summary> 
	/// チャプターリスト生成 
	/// </summary> 
	private void CreateQuestList() {
		// "N" chapters use the story title; others use the event title, and "E5" always requests
		// the boss list.
		if (m_SelectChapterType == "N") {
			SA.m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string(key:"QUEST_STORY_SELECT"));
		} else {
			if(m_SelectQuestListVO.event_type == "S"){
				SA.m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string(key:"QUEST_EVENT_SELECT"));
			}else {
				SA.m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string(key:"QUEST_EVENT_SELECT_TITLE"));
			}

			if(m_SelectQuestListVO.event_type == "E5") {
				// ボスだったらfree_questあるからここでボスに進むように
				m_OpenEventBossQuest = true;
			}
		}
		
		m_QuestListCtrl.UpdateList(this.m_SelectQuestListVO,this.m_SelectChapterCategoryId, m_SelectChapterType, this.m_CurrentDifficulty, OnQuestInfoButtonClickCallback,m_OpenEventBossQuest);
	}
	
	/// <summary> 
	/// パーティー選択生成 
	/// </summary>
	private void CreatePartySelect() {
		// Builds the party group for the current party, helper and quest and wires its arrows,
		// sortie, boost and flick input; the quest list VO is passed only for chapter types other
		// than "N".
		m_QuestPartyGroupCtrl.Make(m_PartyVO, m_SelectHelperVO, m_SelectQuestVO, OnClickGotoPartyDeck);
		m_QuestPartyGroupCtrl.SetDispMode(2);
		
		m_QuestPartyGroupCtrl.m_ArrowLeftButton.SetOnPointerClickCallback(this.OnPartyArrowLeftButton);
		m_QuestPartyGroupCtrl.m_ArrowRightButton.SetOnPointerClickCallback(this.OnPartyArrowRightButton);
		m_QuestPartyGroupCtrl.m_SortieButton.SetOnPointerClickCallback(OnSortieButtonClickCallback);
		if(this.m_SelectQuestListVO.chapter_type == "N"){
			m_QuestPartyGroupCtrl.Set(m_SelectQuestVO, null,OnQuestInfoButtonClickCallback);
		}else{
			m_QuestPartyGroupCtrl.Set(m_SelectQuestVO, m_SelectQuestListVO,OnQuestInfoButtonClickCallback);
		}
		//追加
		m_QuestPartyGroupCtrl.SetCallbackBuyBoost( () => {
			ModeChange( MODE.BOOST_PURCHASE_LIST_API_INIT );
		});
		m_QuestPartyGroupCtrl.OpenRq();
		
		m_QuestPartyGroupCtrl.m_FlickInputCtrl.SetCallbackFlick(OnCallbackFlick);
		m_QuestPartyGroupCtrl.m_FlickInputCtrl.SetCallbackMove(OnCallbackMove);		
		
		m_QuestPartyGroupCtrl.gameObject.SetActive(true);
		
	}
	
	private void OnCallbackFlick(Vector2 delta) {
		// Negative x flicks left and positive x flicks right; zero does nothing.
		if (delta.x < 0) {
			OnPartyFlickLeftButton();
		}
		if (delta.x > 0) {
			OnPartyFlickRightButton();
		}
	}
	
	private void OnCallbackMove(Vector2 position) {
		// Drags the party horizontally while keeping y at this object's local y.
		Vector3 tmpPosition = position;
		tmpPosition.y = this.transform.localPosition.y;
		m_QuestPartyGroupCtrl.SetPartyRootPosition(tmpPosition);
	}

	#region 他ページ使用に関するメソッド
	private void SetJumpSQInfo() {
		// Saves the selection, party number and difficulty to SVO so the page can be restored when
		// the jump returns; it requires m_PartyVO to be set.
		SVO.m_SelectChapterCategoryId = m_SelectChapterCategoryId;
		SVO.m_SelectQuestListVO = m_SelectQuestListVO;
		SVO.m_SelectQuestVO = m_SelectQuestVO;
		SVO.m_SelectChapterNo = m_SelectQuestChapterNo;
		SVO.m_SelectHelperVO = m_SelectHelperVO;
		SVO.m_TransratePartyNo = m_PartyVO.party_no;
		SVO.m_QuestDifficulty = this.m_CurrentDifficulty;
	}
	
	/// <summary>
	/// パーティへ移動
	/// </summary>
	private void OnClickGotoPartyDeck() {
		// Has no click lock check, since the party group and dialogs call it directly.
		SVO.QuestJumpState = JUMP_STATE_FROM_PARTY;
		SetJumpSQInfo();
        ModeChange(MODE.GO_TO_SQ_PARTY_INIT);		
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
		SA.m_HadoopLogManager.Add("QUEST_PAGE_CLICK_CHANGE_PARTY");
	}
	
	/// <summary>
	/// 交換所へ移動
	/// </summary>
	private void OnClickGotoExchange() {
		if (m_ClickLock) return;
		m_ClickLock = true;

		SVO.QuestJumpState = JUMP_STATE_FROM_EXCHANGE;
		SVO.m_TransformShopToExchange = true;
		SetJumpSQInfo();
		ModeChange(MODE.GO_TO_EXCHANGE_INIT);
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
	}
	
	/// <summary>
	/// ミッションへ移動
	/// </summary>
	private void OnClickGotoMission() {
		if (m_ClickLock) return;
		m_ClickLock = true;

		SVO.QuestJumpState = JUMP_STATE_FROM_MISSION;
		SetJumpSQInfo();
		ModeChange(MODE.GO_TO_MISSION_INIT);
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
	}
	

	/// <summary>
	/// ガチャへ移動
	/// </summary>
	private void OnClickGotoGacha() {
		if (m_ClickLock) return;
		m_ClickLock = true;
		// 【バトル】スキップガチャ導入
		SVO.QuestJumpState = JUMP_STATE_FROM_GACHA;
		SetJumpSQInfo();
		ModeChange(MODE.GO_TO_GACHA_INIT);
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
	}
	#endregion
	#region ブーストチャージ

	private void ShowBoostItemBuyConfirm(BoostCurrencyItem currencyItem, Action callbackYes, Action callbackNo) {
		string messageFormat = string.Empty;
		// Type "G" uses the gold message format; any other type uses the silver one.
		if (currencyItem.Type == "G") {
			messageFormat = text_mast_Proxy.Get_string("QUEST_BOOST_RECOVER_CONFIRM_GOLD_MESSAGE_FORMAT");
		} else {
			messageFormat = text_mast_Proxy.Get_string("QUEST_BOOST_RECOVER_CONFIRM_SILVER_MESSAGE_FORMAT");
		}
		// The message is filled with the item name, use count and amount in that order.
		string message = string.Format (messageFormat, currencyItem.ItemName, currencyItem.UseCount, currencyItem.Amount);
		SA.m_CommonDialogCtrl.OpenRq (
			1,
			text_mast_Proxy.Get_string ("TEXT_CONFIRM"),
			message,
			true,
			text_mast_Proxy.Get_string ("TEXT_NO"), 
			() => {
				SA.m_CommonDialogCtrl.CloseRq();
				SA.m_SoundManagerCtrl.PlayCommonSE(1);
				if (callbackNo != null) callbackNo();
			}, 
			false,
			string.Empty,
			null, 
			true, 
			text_mast_Proxy.Get_string("TEXT_YES"), 
			() => {
				SA.m_CommonDialogCtrl.CloseRq();
				SA.m_SoundManagerCtrl.PlayCommonSE(0);
				if (callbackYes!=null) callbackYes();
			}, 
			false, 
			true, 
			AnimatorUpdateMode.Normal,
			null
		);
		SA.m_CommonDialogCtrl.SetLeftButtonImage (1);
		SA.m_CommonDialogCtrl.EnableMessageRichText (true);
		// The commercial law button shows only for type "G".
		SA.m_CommonDialogCtrl.SetActiveCommercialLawButton ( currencyItem.Type == "G" );
	}

	private void OnClickLimitQuestStart() {
		// Runs the start and then plays the sortie sound, as the confirm button of the limit quest
		// dialog.
		OnQuestStart();
		
		SA.m_SoundManagerCtrl.PlaySE( OutGameConst.sortieButtonSE, 1.0f, 1.0f );
	}

	private void OnQuestStart() {
		// A before-battle scenario plays first and the adventure states start the quest
		// afterwards; otherwise the leader's voice bank preloads and the start request runs with
		// the battle scene as the after-close target.
		if ( AdventureConst.mfIsExistMainScenario( SVO.battle_quest.m_battle_quest_mast_VO, AdventureConst.enBattleScenario.Before ) ) {
			SA.m_ChangeViewLoadingCtrl.OpenRq(null);
			ModeChange( MODE.ADVENTURE_PART_INIT );
		} else {
			//任意アドベンチャー再生終了後のボイスを予め読み込んでおく
			string use_voice_key = SVO.battle_party.leader_chara.voice_key_id;
			SA.m_SoundManagerCtrl.UnloadByCategory (Adx2Const.CATEGORY.VOICE);
			SA.m_SoundManagerCtrl.LoadAsync (Adx2Const.CATEGORY.VOICE, VOICE_KEY, String.Format (Adx2Const.OUTGAME_VOICE_ACB_FORMAT, use_voice_key), String.Format (Adx2Const.OUTGAME_VOICE_AWB_FORMAT, use_voice_key), false);

			ModeChange (MODE.QUEST_START_API_INIT);
			AfterCloseModeChange (MODE.MY_BATTLE_LOOP);

			// AdventureへのJump情報を保存
			SaveJumpQuestInfo ();
			SVO.m_QuestDifficulty = this.m_CurrentDifficulty;

			// ロガー追加
			SA.m_HadoopLogManager.Add("QUEST_PAGE_CLICK_START");
		}
	}
	
	
	private void OpenIapList() {
		// The shop dialog loads additively, and closing it reopens the boost list.
		SA.m_SQManager.LoadAsyncAdditive (SQManager.SQ.SHOP_DIALOG, () => {
			SQ_ShopDialogCtrl.Instance.SetCallbackClose (() => {
				ModeChange(MODE.BOOST_PURCHASE_LIST_INIT);
			});		
		});
	}
	
	#endregion
	#region ブーストチャージ
	private void ShowBoostRecoverDialog() {
		m_QuestBoostRecoverDialogCtrl.gameObject.SetActive(true);
		// Three callbacks: buy goes to the confirm dialog, the shop button opens the in-app shop
		// or an error dialog while is_obt_progress is true, and close returns to the click wait.
		m_QuestBoostRecoverDialogCtrl.Init(() => {
			ModeChange( MODE.BOOST_PURCHASE_CONFIRM_INIT );
			m_QuestBoostRecoverDialogCtrl.SetPlaySe(false);
			m_QuestBoostRecoverDialogCtrl.CloseRq();
			SA.m_SoundManagerCtrl.PlayCommonSE(0);
		}, () => {
			if (SVO.common_defines.is_obt_progress == false) {
				ModeChange( MODE.SHOP_IAP_DIALOG_INIT );
				m_QuestBoostRecoverDialogCtrl.CloseRq();
			} else {
				SA.m_CommonDialogCtrl.OpenShopOBTError (() => {
					ModeChange( MODE.BOOST_PURCHASE_LIST_LOOP );
				});
			}
		}, () => {
			m_QuestBoostRecoverDialogCtrl.CloseRq();
			ModeChange(MODE.CLICK_INIT);
		});
		m_QuestBoostRecoverDialogCtrl.OpenRq();
	}
	
	private void ShowBoostItemBuyConfirmDialog() {
		// Yes sends the purchase request; no reopens the boost list without its sound.
		ShowBoostItemBuyConfirm(
			m_QuestBoostRecoverDialogCtrl.GetSelectedItem(),
			() => {
				ModeChange(MODE.BOOST_PURCHASE_API_INIT);
		}, 
		() => {
				m_QuestBoostRecoverDialogCtrl.SetPlaySe(false);
			ModeChange( MODE.BOOST_PURCHASE_LIST_INIT );
		});	
	}
	#endregion


	private bool IsAllClearedNormalQuest(int difficultyId)
	{
		// Null main quests count as not cleared, and no quests count as cleared; tutorial chapters
		// are skipped and the first uncleared chapter returns false.
		if( SVO.main_quests == null){
			return false;
		}
		
		for(int j = 0; j < SVO.main_quests.Count; j++){
			
			List<QuestListVO> questListVOs = SVO.main_quests[j].quests;
			for(int i = 0; i < questListVOs.Count; i++){
				
				if(tutorial_party_mast_Proxy.IsTutorialChapter(questListVOs[i].chapter_id))
				{
					continue;
				}
				
				if(!questListVOs[i].IsAllClearedNormalQuest(difficultyId))
				{
					return false;
				}
			}
		}
		
		return true;
	}



	private void SaveJumpQuestInfo () {
		// Saves the started quest's location as JSON so a later visit can jump back to it through
		// LoadJumpQuestInfo.
		Dictionary<string, object> jumpQuestInfo = new Dictionary<string, object>();

		jumpQuestInfo.Add("chapter_id", SVO.battle_quest.chapter_id);
		jumpQuestInfo.Add("chapter_type", m_SelectQuestListVO.chapter_type);
		jumpQuestInfo.Add("quest_id", SVO.battle_quest.quest_id);
		jumpQuestInfo.Add("difficulty", SVO.battle_quest.difficulty);
		jumpQuestInfo.Add("event_id", m_SelectQuestListVO.event_id);

		PlayerPrefsEx.SetString(OutGameConst.key_SaveJumpQuestInfo, Json.Serialize(jumpQuestInfo));
		PlayerPrefsEx.Save();
	}

	private Dictionary<string, object> LoadJumpQuestInfo() {
		Dictionary<string, object> jumpQuestInfo = null;

		// Returns null when nothing is stored or the JSON is not an object.
		string jsonStr = PlayerPrefsEx.GetString (OutGameConst.key_SaveJumpQuestInfo, string.Empty);
		if (!StringExtension.IsNullOrNullStringOrEmpty (jsonStr)) {
			jumpQuestInfo = Json.Deserialize (jsonStr) as Dictionary<string, object>;
		}

		return jumpQuestInfo;
	}
	#region JumpQuestInfo
	
	// 通常クエストのレベルでのジャンプデータ
	private bool CheckJumpNormalQuest(int chapter_no, int difficulty) {
		
		// Resets to normal category, part 0 and the given difficulty, then finds the first chapter
		// with the number across all parts; a miss returns false with the earlier selection
		// untouched.
		this.m_SelectPartNo = 0;
		this.m_SelectChapterCategoryId = QuestConst.CHAPTER_CATEGORY_ID_NORMAL;

		this.m_CurrentDifficulty = difficulty;
		
		for(int p = 0; p < SVO.main_quests.Count; ++p){
			List<QuestListVO> questListVOs = SVO.main_quests[p].quests;
			for (int i = 0; i < questListVOs.Count; ++i){
				
				if(questListVOs[i].chapter_no == chapter_no){
					
					// パートが違ったら上書きする
					this.m_SelectPartNo = SVO.main_quests[p].part_no;
					this.m_SelectChapterCategoryId = QuestConst.CHAPTER_CATEGORY_ID_NORMAL;
					
					this.m_SelectQuestChapterNo = questListVOs[i].chapter_no;
					this.m_SelectQuestListVO = questListVOs[i];
					SVO.battle_quest_list_type = this.m_SelectQuestListVO.event_type;
					m_QuestChapterListCtrl.SetListVO(questListVOs[i]);
					this.m_SelectQuestVO = null;
					
					return true;
				}
			}
		}
		
		return false;
	}
	
	// 通常クエストの章IDでのジャンプデータ
	private bool CheckJumpNormalQuest(string chapter_id, int difficulty) {
		
		// Same search by chapter id, which also sets the part of the chapter found.
		this.m_SelectPartNo = 0;
		this.m_SelectChapterCategoryId = QuestConst.CHAPTER_CATEGORY_ID_NORMAL;
		
		this.m_CurrentDifficulty = difficulty;
		
		for(int p = 0; p < SVO.main_quests.Count; ++p){
			List<QuestListVO> questListVOs = SVO.main_quests[p].quests;
			for (int i = 0; i < questListVOs.Count; ++i){
				if(questListVOs[i].chapter_id == chapter_id){

					// パートが違ったら上書きする
					this.m_SelectPartNo = SVO.main_quests[p].part_no;
					
					this.m_SelectQuestChapterNo = questListVOs[i].chapter_no;
					this.m_SelectQuestListVO = questListVOs[i];
					SVO.battle_quest_list_type = this.m_SelectQuestListVO.event_type;
					m_QuestChapterListCtrl.SetListVO(questListVOs[i]);
					this.m_SelectQuestVO = null;
					return true;
				}
			}
		}
		
		return false;
	}
	
	private bool CheckJumpSpecialQuest(int chapter_no) {

		// Finds the chapter number among event chapters but accepts it only inside its held time;
		// types other than "S" switch the category to event.
		this.m_SelectPartNo = 0;
		this.m_SelectChapterCategoryId = QuestConst.CHAPTER_CATEGORY_ID_SPECIAL;

		for (int i = 0; i < SVO.event_chapters.Count; ++i ) {
			if(SVO.event_chapters [i].IsExistQuestListByChapterNo (chapter_no)) {
				QuestListVO list = SVO.event_chapters [i].GetQuestListVOByChapterNo (chapter_no);
				// 期間は見る
				if(list.IsInHeldTime()){
					this.m_SelectQuestChapterNo = list.chapter_no;
					this.m_SelectQuestListVO = list;
					SVO.battle_quest_list_type = this.m_SelectQuestListVO.event_type;
					m_QuestChapterListCtrl.SetListVO(list);
					this.m_SelectQuestVO = null;
					
					if(list.event_type != "S"){
						this.m_SelectChapterCategoryId = QuestConst.CHAPTER_CATEGORY_ID_EVENT;
					}
					return true;
				}
			}
		}

		return false;
	}

	private bool CheckJumpSpecialQuest(string chapter_id) {

		this.m_SelectPartNo = 0;
		this.m_SelectChapterCategoryId = QuestConst.CHAPTER_CATEGORY_ID_SPECIAL;

		// An empty id returns false after the category has already been set to special.
		if(StringExtension.IsNullOrNullStringOrEmpty(chapter_id)){
			return false;
		}
		for (int i = 0; i < SVO.event_chapters.Count; ++i ) {
			if(SVO.event_chapters [i].IsExistQuestListByChapterId (chapter_id)) {
				QuestListVO list = SVO.event_chapters [i].GetQuestListVOByChapterId (chapter_id);
				// 期間は見る
				if(list.IsInHeldTime()){
					this.m_SelectQuestChapterNo = list.chapter_no;
					this.m_SelectQuestListVO = list;
					SVO.battle_quest_list_type = this.m_SelectQuestListVO.event_type;
					m_QuestChapterListCtrl.SetListVO(list);
					this.m_SelectQuestVO = null;
					
					if(list.event_type != "S"){
						this.m_SelectChapterCategoryId = QuestConst.CHAPTER_CATEGORY_ID_EVENT;
					}
					return true;
				}
			}
		}
		return false;
	}
	
	
	#endregion
	
	#region


	private void GoToUserInfo() {
		// Sets the target user and follow flags in SVO and marks the next scene as additive before
		// loading the user info scene, whose back key closes the detail.
		SVO.m_TargetUserId = m_SelectHelperVO.user_id;
		SVO.m_FollowBy = 7;
		SVO.m_EnableFollowAndBlock = false;
		SVO.m_IsSceneAdditive = true;
		SA.m_SQManager.LoadAsyncAdditive(SQManager.SQ.USER_INFO, () => {
			SQ_UserInfoPageCtrl.Instance.SetBackKeyCallback((bool needRefresh)=>{
				this.OnCloseHelperDetail ();
			});
		});
	}

	/// <summary>合流依頼が入っているキャラクターがパーティに編成されているかチェックする</summary>
	private bool IsHasRequestCharaInPary()
	{
		// True if any party member is flagged is_salvage; no party means false.
		if ( m_PartyVO == null ) return false;
		
		
		if ( m_PartyVO.leader_chara != null && m_PartyVO.leader_chara.is_salvage )
		{
			return true;
		}
		if ( m_PartyVO.sub1_chara != null && m_PartyVO.sub1_chara.is_salvage )
		{
			return true;
		}
		if ( m_PartyVO.sub2_chara != null && m_PartyVO.sub2_chara.is_salvage )
		{
			return true;
		}
		return false;
	}

	/// <summary>合流依頼が入っているキャラクターがパーティに編成されているときに出すエラーダイアログ</summary>
	private void ShowHasRequestErrorDialog()
	{
		// The OK button unlocks clicks; the second button goes to the party screen.
		SA.m_CommonDialogCtrl.OpenRq(
			1, 
			string.Empty, 
			text_mast_Proxy.Get_string("QUEST_INCLUDE_REQUEST_CHARA_IN_PARTY_MESSAGE"), 
			true, 
			text_mast_Proxy.Get_string( "TEXT_OK" ), 
			() =>
			{
				m_ClickLock = false;
				SA.m_SoundManagerCtrl.PlayCommonSE(1);
				SA.m_CommonDialogCtrl.CloseRq();
			}, 
			false,
			string.Empty,
			null,
			true,
			text_mast_Proxy.Get_string( "QUEST_INCLUDE_REQUEST_CHARA_IN_PARTY_BUTTON" ),
			() => 
			{
				SA.m_CommonDialogCtrl.CloseRq();
				OnClickGotoPartyDeck();
			}, 
			false
			);
		SA.m_CommonDialogCtrl.SetLeftButtonImage(1);
	}
	
	private void ShowEmptyLeaderPartyErrorDialog()
	{
		SA.m_CommonDialogCtrl.OpenRq(
			1,
			string.Empty,
			text_mast_Proxy.Get_string("QUEST_CANNOT_START_EMPTY_LEADER_MESSAGE"),
			true,
			text_mast_Proxy.Get_string( "TEXT_OK" ), 
			() =>
			{
				m_ClickLock = false;
				SA.m_SoundManagerCtrl.PlayCommonSE(1);
				SA.m_CommonDialogCtrl.CloseRq();
			},
			false,
			string.Empty,
			null,
			true,
			text_mast_Proxy.Get_string( "QUEST_INCLUDE_REQUEST_CHARA_IN_PARTY_BUTTON" ),
			() =>
			{
				SA.m_CommonDialogCtrl.CloseRq();
				OnClickGotoPartyDeck();
			},
			false
			);
		SA.m_CommonDialogCtrl.SetLeftButtonImage(1);
	}

	private void ShowLimitQuestDialog(string a_Message, string a_R_Label, Action a_R_CallBack, int a_R_ButtonType)
	{
		// The left OK unlocks clicks, and the right button runs the caller's action with the given
		// image type.
		SA.m_CommonDialogCtrl.OpenRq (
			1, 
			string.Empty, 
			a_Message, 
			true,
			text_mast_Proxy.Get_string ("TEXT_OK"), 
			() => {
				m_ClickLock = false;
				SA.m_SoundManagerCtrl.PlayCommonSE(1);
				SA.m_CommonDialogCtrl.CloseRq ();
			}, 
			false, 
			string.Empty, 
			null, 
			true, 
			a_R_Label, 
			() => {
				SA.m_CommonDialogCtrl.CloseRq ();
				a_R_CallBack();
			}, 
			false, 
			true
			);

			SA.m_CommonDialogCtrl.SetLeftButtonImage(1);
			SA.m_CommonDialogCtrl.SetRightButtonImage(a_R_ButtonType);
	}

	/// <summary>
	/// 現在選択中のリミテッドクエストの出撃パーティを生成する
	/// </summary>
	private void SetLimitQuestParty()
	{
		// Copies the party and drops any sub of another chara type; for example a matching leader
		// with one mismatched sub starts with the leader and one sub.
		PartyVO a_PartyVO = new PartyVO ();
		a_PartyVO.Copy (m_PartyVO);
		
		if ( a_PartyVO.sub1_chara != null && (int)a_PartyVO.sub1_chara.m_CharacterType != m_SelectQuestVO.m_battle_quest_mast_VO.limit_chara_type_group )
		{
			a_PartyVO.sub1_chara_id = null;
			a_PartyVO.sub1_chara_group_id = null;
			a_PartyVO.sub1_chara = null;
		}
		if ( a_PartyVO.sub2_chara != null && (int)a_PartyVO.sub2_chara.m_CharacterType != m_SelectQuestVO.m_battle_quest_mast_VO.limit_chara_type_group )
		{
			a_PartyVO.sub2_chara_id = null;
			a_PartyVO.sub2_chara_group_id = null;
			a_PartyVO.sub2_chara = null;
		}
		
		SVO.battle_party = a_PartyVO;
	}

	/// <summary>
	/// リミテッドキャラクタークエスト遂行に適したパーティかを返す
	/// </summary>
	private bool IsLimitCharacterTypeMatch()
	{
		// True only if every member present has the required type; empty slots count as matching.
		if ( m_PartyVO.leader_chara != null && (int)m_PartyVO.leader_chara.m_CharacterType != m_SelectQuestVO.m_battle_quest_mast_VO.limit_chara_type_group )
		{
			return false;
		}
		if ( m_PartyVO.sub1_chara != null && (int)m_PartyVO.sub1_chara.m_CharacterType != m_SelectQuestVO.m_battle_quest_mast_VO.limit_chara_type_group )
		{
			return false;
		}
		if ( m_PartyVO.sub2_chara != null && (int)m_PartyVO.sub2_chara.m_CharacterType != m_SelectQuestVO.m_battle_quest_mast_VO.limit_chara_type_group )
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// リミテッドキャラクタークエスト遂行に適したキャラが一人もいないかを返す
	/// </summary>
	private bool IsLimitCharacterTypeNotMatch()
	{
		// True only when no member present has the required type, for example a party of three
		// other-type charas.
		if ( m_PartyVO.leader_chara != null && (int)m_PartyVO.leader_chara.m_CharacterType == m_SelectQuestVO.m_battle_quest_mast_VO.limit_chara_type_group )
		{
			return false;
		}
		if ( m_PartyVO.sub1_chara != null && (int)m_PartyVO.sub1_chara.m_CharacterType == m_SelectQuestVO.m_battle_quest_mast_VO.limit_chara_type_group )
		{
			return false;
		}
		if ( m_PartyVO.sub2_chara != null && (int)m_PartyVO.sub2_chara.m_CharacterType == m_SelectQuestVO.m_battle_quest_mast_VO.limit_chara_type_group )
		{
			return false;
		}
		
		return true;
	}
	private void OnHeaderReturnButtonCallback()
	{
		if (m_ClickLock) return;
		
		SA.m_SoundManagerCtrl.PlayCommonSE(1);
		
		// 無印の戻る処理を呼ぶ
		this.OnReturnButtonClickCallback();
	}

	private void OnApplicationPause(bool pauseState)
	{
		// Only a resume matters, and only after the UI has been built once; CLICK_LOOP then runs
		// the reload.
		if ( pauseState )
		{
		}
		else
		{
			// 【オフライン】アプリ放置後、クエスト一覧の表示異常
			if( m_InitializedUI )
			{
				m_NeedQuestPageReload = true;
			}
		}
	}

	/// <summary>行動力消費緩和中か</summary>
	private bool IsActPointCampaign()
	{
		// Active only strictly between the campaign's start and end, both converted to local time;
		// at the exact start or end it is false.
		if ( m_SelectQuestListVO == null ) return false;
		
		if ( m_SelectQuestListVO.actPointCampaignVO == null ) return false;
		
		DateTime fromTime = TimeUtil.UnixTimeToDateTime(m_SelectQuestListVO.actPointCampaignVO.campaign_from_time).ToLocalTime();
		DateTime endTime = TimeUtil.UnixTimeToDateTime(m_SelectQuestListVO.actPointCampaignVO.campaign_to_time).ToLocalTime();
		
		if((TimeUtil.GetNowDateTimeForSv() - fromTime).TotalSeconds <= 0 || (endTime - TimeUtil.GetNowDateTimeForSv()).TotalSeconds <= 0)
		{
			return false;
		}
		
		return true;
	}

	private void CheckResetQuestPageHierarchy()
	{
		// More main quest parts than last recorded resets and saves the hierarchy; otherwise it is
		// reset only when no open event ids are saved or a current event is new.
		if(SVO.main_quests.Count > SVO.m_MoveNormalQuestPartCount){
			SVO.ResetJumpQuestPageHierarchy();
			SVO.m_MoveNormalQuestPartCount = SVO.main_quests.Count;
			QuestProxy.SaveQuestPageHierarchy();
		}else{
			List<string> openEventIds = QuestProxy.LoadQuestPageOpenEventIds();

			List<string> nowOpenEventIdList = new List<string>();
			for(int i = 0; i < SVO.event_chapters.Count; ++i){
				EventChapterListVO chapterListVO = SVO.event_chapters [i];
				nowOpenEventIdList.Add(chapterListVO.event_id);
			}
			
			if(openEventIds.Count <= 0){
				QuestProxy.SaveQuestPageOpenEventIds(nowOpenEventIdList);
				SVO.ResetJumpQuestPageHierarchy();
				QuestProxy.SaveQuestPageHierarchy();
			}else{
				for(int i = 0 ; i < nowOpenEventIdList.Count; i++){
					if(!openEventIds.Exists(x => x == nowOpenEventIdList[i])){
						QuestProxy.SaveQuestPageOpenEventIds(nowOpenEventIdList);
						SVO.ResetJumpQuestPageHierarchy();
						QuestProxy.SaveQuestPageHierarchy();
						break;
					}
				}
			}
		}
	}

	private void UpdateQuestPageHierarchy(){
		// Writes the current category and part to SVO for saving by the close step.
		SVO.m_SelectChapterCategoryId = this.m_SelectChapterCategoryId;
		SVO.m_SelectQuestPartNo = this.m_SelectPartNo;
	}
	#endregion

}
