/*
 * Runs the shop scene as a state machine driven once per frame by Update, which switches on
 * m_Mode. Most *_INIT cases start work, such as an API request, a dialog or a slide, and then hand
 * off to a *_LOOP case that polls until that work finishes. Callbacks from buttons, dialogs, the
 * SDK and API responses call ModeChange to steer the flow. START loads the lists, prefabs and
 * voices and opens the top screen, or goes straight to the exchanger when
 * SVO.m_TransformShopToExchange is set. From there the flow branches into the item list, in-app
 * purchase with its recovery and sync steps, the exchanger with its reward presentations, birthday
 * registration, and scene exits.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// ショップコントローラ.
/// </summary>
public class SQ_ShopCtrl : MonoBehaviour 
{
	/// <summary>
	/// Key under which the navigator character's voice bank is registered; both PREFAB_LOAD_INIT
	/// and the new-character dialog's close button load the bank with this key.
	/// </summary>
	private const string VOICE_KEY_NAME = "shop_character";

	/// <summary>処理モード</summary>
	[SerializeField] public MODE m_Mode;

	/// <summary>
	/// Set after a successful ExchangerProxy.Execute; the next EXCHANGE_LIST_API_LOOP consumes it
	/// to rebind the exchange dialog to the refreshed exchanger entry, then clears it.
	/// </summary>
	private bool m_IsExchange;

	/// <summary>
	/// True once the exchange list and its filter buttons have finished their first opening. While
	/// it is true, a list reload goes through EXCHANGE_UPDATE instead of EXCHANGE_CONTENTS.
	/// EXCHANGE_LIST_CLOSE_LOOP clears it, so the next visit initialises the filter buttons again.
	/// </summary>
	private bool m_IsInitialize;

	/// <summary>
	/// Set after the first exchanger greeting; this class never clears it, so the greeting plays
	/// once per scene instance.
	/// </summary>
	private bool m_IsFirstExchange;

	/// <summary>表示モード</summary>
	[SerializeField] private VIEW m_View;

	/// <summary>背景レイヤー</summary>
	[SerializeField] private Transform m_BGLayer;
	
	/// <summary>
	/// Parent transform for the speech bubble instantiated in PREFAB_LOAD_INIT.
	/// </summary>
	[SerializeField] private Transform m_CharacterMessageLayer;
	
	/// <summary>ダイアログレイヤー</summary>
	[SerializeField] private Transform m_DialogLayer;

	/// <summary>ヘッダーレイヤー</summary>
	[SerializeField] private Transform m_HeaderLayer;

	/// <summary>衣装出力建</summary>
	[SerializeField] private EmoteRenderImageCtrl m_EmoteRenderImageCtrl;

	/// <summary>
	/// Plays a voice line together with an emote animation. The PlayVoice helpers read its
	/// m_IsPlaying and return without playing while a line is still in progress.
	/// </summary>
	[SerializeField] private EmoteVoiceSynchronicity m_EmoteVoiceSynchronicity;
	
	/// <summary>背景コントローラ</summary>
	[SerializeField] private ShopBackGroundCtrl m_ShopBackGroundCtrl;

	/// <summary>表背景コントローラ</summary>
	[SerializeField] private ShopFrontBackGroundCtrl m_ShopFrontBackGroundCtrl;

	/// <summary>ショップTOPコントローラ</summary>
	[SerializeField] private ShopTopCtrl m_ShopTopCtrl;

	/// <summary>アイテムリストコントローラ</summary>
	[SerializeField] private ShopItemListCtrl m_ShopItemListCtrl;

	/// <summary>課金リストコントローラ</summary>
	[SerializeField] private ShopIapListCtrl m_ShopIapListCtrl;

	// 交換所の報酬カテゴリ
	private ExchangerType m_CurrentExchangerType;

	public enum ExchangeDisplayType
	{
		All,			//すべて表示
		Exchangable,	//交換可能
	}

	/// <summary>
	/// Display filter for the exchange list. OnClickExchangerDisplyTypeButton toggles it between
	/// All and Exchangable, and it is passed to the list's Init and to every UpdateListItem call.
	/// </summary>
	private ExchangerDisplayType m_CurrentExchangerDisplayType;

	// 交換品リストコントローラ
	[SerializeField] private Shop_ExchangeItemListCtrl m_ExchangeItemListCtrl;

	// 交換タイプで絞込するためのボタン
	[SerializeField] private Shop_ExchangeTopButtons m_ExchangeTopButtonsCtrl;

	// 交換ダイアログ
	[SerializeField] private Shop_ExchangeDialogCtrl m_ExchangerDialogCtrl;

	/// <summary>ショップアイテム購入結果ダイアログコントローラ</summary>
	[SerializeField] private ShopItemPurchaseResultDialogCtrl m_ShopItemPurchaseResultDialogCtrl;

	/// <summary>ショップアイテム購入ダイアログコントローラ</summary>
	[SerializeField] private ShopItemPurchaseDialogCtrl m_ShopItemPurchaseDialogCtrl;

	/// <summary>
	/// Birthday registration dialog, shown instead of starting a purchase while
	/// SVO.shop_iap_list.IsRegisterBirthDay is false.
	/// </summary>
	[SerializeField] private ShopRegisterBirthDayDialogCtrl m_ShopRegisterBirthDayDialogCtrl;

	// 交換品ダイアログコントローラ
	private ItemBoxDialog m_ExchangeMaterialDialog;

	// ドロップ場所一覧ダイアログ
	private DropLocationListDialog m_DropLocationDialog;

	/// <summary>
	/// Speech bubble over the navigator, created in PREFAB_LOAD_INIT. CharacterViewMessage and the
	/// talk-end check in Update both dereference it.
	/// </summary>
	private CharacterViewMessageCtrl m_CharacterViewMessageCtrl;
	
	/// <summary>
	/// Reward presentation dialogs. Each is instantiated from its prefab the first time its reward
	/// kind comes up and is then reused for later rewards in the same scene.
	/// </summary>
	private NewCharaEntryDialogCtrl m_NewCharaEntryDialogCtrl;
	private CharaRankUpDialogCtrl m_CharaRankUpDialogCtrl;
	private CharaSoulDialogCtrl m_CharaSoulDialogCtrl;
	/// <summary>
	/// Set true by the Setup completion callbacks in LoadNewCharaEntryDialog, LoadCharaRankUpDialog
	/// and LoadCharaSoulDialog. The matching OPEN or EVENT loop state waits on its flag before
	/// going on.
	/// </summary>
	private bool m_LoadNewCharaEntryDialogCtrl;
	private bool m_LoadFinishedCharaRankUpDialogCtrl;
	private bool m_LoadFinishedCharaSoulDialogCtrl;
	/// <summary>
	/// Reward currently being presented, taken from SVO.m_ExchangeRewardList at
	/// m_ExchangeRewardIndex. The index is reset to 0 after each successful exchange and advances
	/// by one for each entry taken.
	/// </summary>
	private RewardBase m_ExchangeReward;
	private int m_ExchangeRewardIndex;
	
	/// <summary>衣装差分レンダーImageコントローラ</summary>
	private EmoteCtrl m_EmoteCtrl;
	/// <summary>
	/// Parameter object handed to every m_EmoteVoiceSynchronicity.Play call; it is created once in
	/// Awake.
	/// </summary>
	private EmoteVoiceParameter m_EmoteVoiceParameter;
	
	/// <summary>
	/// Pending purchase recovery flags. m_IsExistRecover is set by CHECK_RECOVER_IAP_INIT and
	/// m_IsExistNotFinishedSync from the IAP_SYNC_FLAG_KEY preference. Either one routes TOP_INIT
	/// into the recovery flow, and the sync and result states clear both once a sync completes.
	/// </summary>
	private bool m_IsExistRecover;
	private bool m_IsExistNotFinishedSync;

	/// <summary>ゴールドが足りている場合はTrue、足りない場合はFalse</summary>
	private bool m_IsEnoughGold = true;

	/// <summary>経過時間</summary>
	private float m_CurrentTime = 0f;

	/// <summary>キャラクタークリック演出中か</summary>
	private bool m_IsAnimClickTalk = false;

	/// <summary> クリック再生の声再生 </summary>
	private string m_PlayTalkSEKey;

	// クライアントAPI呼び出しデバッグ用
	private BaseDebug m_BaseDebug = new BaseDebug();
	
	/// <summary>
	/// Holds the single in-flight request for the states that poll a BaseProxy. Each such INIT
	/// state overwrites it, so only one of these requests is tracked at a time.
	/// </summary>
	private BaseProxy m_BaseProxy;

	// 課金履歴取得APIのレスポンス
	private Dictionary<string, object> response_InAppGetPayments;

	// 年齢区分
	private int m_IapAge = 0;

	// 月々限度額
	private int m_IapMonthlyLimitAmount = 0;

	/// <summary>
	/// Idle timers driven by UpdateLeaveAnimation. The first counts time since the last voice or
	/// tap, the second time since the last idle motion; both advance only while no emote animation
	/// is playing.
	/// </summary>
	private float m_InputWaitElapseTime;
	private float m_LeftAnimPlayTime;
	/// <summary>
	/// True while a silent idle motion is shown. Update counts m_TalkTimer down and restores the
	/// default pose when it reaches zero.
	/// </summary>
	private bool m_IsAnimLeaveNoVoice;
	private float m_TalkTimer;
	
	// ボイスタッチパーツデータリスト
	private List<List<chara_voice_mast_VO>> m_TouchVoices = new List<List<chara_voice_mast_VO>>();

	// 探す召喚石ドロップID
	private string m_SearchDropId = string.Empty;

	/// <summary>
	/// True when the last item box reload in the exchange view found at least one surprise ticket.
	/// The value is passed to the filter buttons when they are first initialised.
	/// </summary>
	private bool HasSupriseTicket
	{
		get { return m_SupriseTicketIdList.Count > 0; }
	}
	
	/// <summary>
	/// Replaced with SVO.item_list.GetSupriseTicketIdList() after each item box reload in the
	/// exchange view, and passed to the exchange list's Init.
	/// </summary>
	private List<string> m_SupriseTicketIdList = new List<string>();

	// 始めるチュートリアル
	private TutorialManager.CATEGORY m_TutorialCategory;

	// 復帰先
	private MODE m_TutorialRecoverMode;

	/// <summary>処理モード</summary>
	public enum MODE
	{
		/// <summary>
		/// Update has no case for NONE, so the controller idles until something calls ModeChange.
		/// Awake starts here, and the purchase sync retry parks here during its delay.
		/// </summary>
		NONE,
		START,
		BANNER_CREATE_INIT,
		BANNER_CREATE_LOOP,
		ITEM_LIST_API_INIT,
		ITEM_LIST_API_LOOP,
		GOLD_SHOP_LIST_API_INIT,
		GOLD_SHOP_LIST_API_LOOP,
		IAP_LIST_API_INIT,
		IAP_LIST_API_LOOP,
		CHECK_RECOVER_IAP_INIT,
		CHECK_RECOVER_IAP_LOOP,
		CHECK_NOT_FINISHED_SYNC_IAP_INIT,
		PREFAB_LOAD_INIT,
		PREFAB_LOAD_LOOP,
		OPEN_INIT,
		OPEN_LOOP,
		SHOW_RECOVER_IAP_INIT,
		SHOW_RECOVER_IAP_LOOP,
		GET_PAYMENTS_INIT,
		GET_PAYMENTS_NEXT,
		GET_PAYMENTS_NEX2,
		GET_PAYMENTS_LOOP,
		GET_PAYMENTS_SKIP,
		RUN_RECOVER_IAP_INIT,
		RUN_RECOVER_IAP_LOOP,
		/// <summary>
		/// The top screen's idle state. The back key acts here, and CharacterViewMessage centres
		/// the speech bubble only in this mode.
		/// </summary>
		INPUT_WAIT_INIT,
		INPUT_WAIT_LOOP,
		TOP_OPEN_INIT,
		TOP_OPEN_LOOP,
		TOP_INIT,
		TOP_LOOP,
		TOP_CLOSE_INIT,
		TOP_CLOSE_LOOP,
		ITEM_LIST_OPEN_INIT,
		ITEM_LIST_OPEN_LOOP,
		ITEM_LIST_INIT,
		ITEM_LIST_LOOP,
		ITEM_LIST_CLOSE_INIT,
		ITEM_LIST_CLOSE_LOOP,
		ITEM_PURCHASE_DIALOG_INIT,
		ITEM_PURCHASE_DIALOG_LOOP,
		ITEM_PURCHASE_CONFIRM_INIT,
		ITEM_PURCHASE_CONFIRM_LOOP,
		ITEM_PURCHASE_INIT,
		ITEM_PURCHASE_LOOP,
		ITEM_PURCHASE_RESULT_INIT,
		ITEM_PURCHASE_RESULT_LOOP,
		ITEM_CANNOT_PURCHASE_INIT,
		ITEM_CANNOT_PURCHASE_LOOP,
		IAP_LIST_OPEN_INIT,
		IAP_LIST_OPEN_LOOP,
		IAP_LIST_INIT,
		IAP_LIST_LOOP,
		IAP_LIST_CLOSE_INIT,
		IAP_LIST_CLOSE_LOOP,
		IAP_PURCHASE_INIT,
		IAP_PURCHASE_LOOP,
		IAP_PURCHASE_MONTHLY_ERROR_INIT,
		IAP_PURCHASE_MONTHLY_ERROR_LOOP,
		IAP_SYNC_INIT,
		IAP_SYNC_LOOP,
		IAP_PURCHASE_RESULT_INIT,
		IAP_PURCHASE_RESULT_LOOP,
		IAP_ITEM_SEND_RESULT_INIT,
		IAP_ITEM_SEND_RESULT_LOOP,
		ITEMBOXLIST_API_INIT,
		ITEMBOXLIST_API_LOOP,
		EXCHANGE_LIST_OPEN_INIT,
		EXCHANGE_LIST_OPEN_LOOP,
		EXCHANGE_LIST_API_INIT,
		EXCHANGE_LIST_API_LOOP,
		EXCHANGE_CONTENTS_INIT,
		EXCHANGE_CONTENTS_LOOP,
		EXCHANGE_LIST_INIT,
		EXCHANGE_LIST_LOOP,
		EXCHANGE_LIST_CLOSE_INIT,
		EXCHANGE_LIST_CLOSE_LOOP,
		EXCHANGE_LIST_CHANGE_CLOSE_INIT,
		EXCHANGE_LIST_CHANGE_CLOSE_LOOP,
		EXCHANGE_DIALOG_OPEN_INIT,
		EXCHANGE_DIALOG_OPEN_LOOP,
		EXCHANGE_DIALOG_LOOP,
		EXCHANGE_MATERIAL_DIALOG_OPEN_INIT,
		EXCHANGE_MATERIAL_DIALOG_OPEN_LOOP,
		EXCHANGE_MATERIAL_DIALOG_CLOSE_INIT,
		EXCHANGE_MATERIAL_DIALOG_CLOSE_LOOP,
		EXCHANGE_MATERIAL_DROP_LOCATION_API_INIT,
		EXCHANGE_MATERIAL_DROP_LOCATION_API_LOOP,
		EXCHANGE_MATERIAL_DROP_LOCATION_DIALOG_OPEN_INIT,
		EXCHANGE_MATERIAL_DROP_LOCATION_DIALOG_OPEN_LOOP,
		EXCHANGE_MATERIAL_DROP_LOCATION_DIALOG_CLOSE_INIT,
		EXCHANGE_MATERIAL_DROP_LOCATION_DIALOG_CLOSE_LOOP,
		EXCHANGE_MATERIAL_DROP_LOCATION_DIALOG_WAIT,
		EXCHANGE_API_INIT,
		EXCHANGE_API_LOOP,
		EXCHANGE_LIST_CHECK_INIT,
		EXCHANGE_LIST_CHECK_LOOP,
		EXCHANGE_UPDATE_INIT,
		EXCHANGE_UPDATE_LOOP,
		EXCHANGE_RECEIVE_DIALOG_OPNE_INIT,
		EXCHANGE_RECEIVE_DIALOG_OPNE_LOOP,
		EXCHANGE_RECEIVE_DIALOG_CLOSE_INIT,
		EXCHANGE_RECEIVE_DIALOG_CLOSE_LOOP,
		NEW_CHARA_ENTRY_INIT,
		NEW_CHARA_ENTRY_OPEN,
		NEW_CHARA_ENTRY_LOOP,
		NEW_CHARA_ENTRY_WAIT,
		CHARA_RANK_UP_EVENT_INIT,
		CHARA_RANK_UP_EVENT_LOOP,
		CHARA_RANK_UP_DIALOG_LOOP,
		CHARA_SOUL_EVENT_INIT,
		CHARA_SOUL_EVENT_LOOP,
		CHARA_SOUL_DIALOG_LOOP,
		EXCHANGE_DIALOG_CLOSE_INIT,
		EXCHANGE_DIALOG_CLOSE_LOOP,
		REGISTER_BIRTHDAY_INIT,
		REGISTER_BIRTHDAY_LOOP,
		REGISTER_BIRTHDAY_CONFIRM_INIT,
		REGISTER_BIRTHDAY_CONFIRM_LOOP,
		REGISTER_BIRTHDAY_API_INIT,
		REGISTER_BIRTHDAY_API_LOOP,
		WEBVIEW_COMMERCIAL_INIT,
		WEBVIEW_COMMERCIAL_LOOP,
		WEBVIEW_SETTLEMENT_INIT,
		WEBVIEW_SETTLEMENT_LOOP,
		CLOSE_INIT,
		CLOSE_LOOP,
		RETURN_MY_PAGE_INIT,
		RETURN_MY_PAGE_LOOP,
		RETURN_QUEST_INIT,
		RETURN_QUEST_LOOP,
		RETURN_REQUEST_INIT,
		RETURN_REQUEST_LOOP,
		/// <summary>
		/// CLOSE and RETURN_MY_PAGE have no Update case; they hold the controller idle while the
		/// next scene loads.
		/// </summary>
		CLOSE,
		RETURN_MY_PAGE,
		/// <summary>
		/// ERROR_DIALOG has no Update case and idles while the error or over-cap dialog is open;
		/// that dialog's callback picks the next mode.
		/// </summary>
		ERROR_DIALOG,
		ERROR_FINISH,
		TUTORIAL_LOAD_INIT,
		TUTORIAL_LOAD_LOOP,
		TUTORIAL_INIT,
		TUTORIAL_LOOP,
		TUTORIAL_PROGRESS_API_INIT,
		TUTORIAL_PROGRESS_API_LOOP,
	}

	/// <summary>表示モード</summary>
	public enum VIEW
	{
		/// <summary>
		/// TOP is not in ChangeView's switch, so changing to it records the view without starting a
		/// transition.
		/// </summary>
		TOP,
		ITEM,
		IAP,
		EXCHANGE,
		HAPPYBOX,
	}
	
	/// <summary>
	/// 画面切替時にリソースを破棄.
	/// </summary>
	void OnDestroy()
	{
		// The lazily created new-character and rank-up dialogs are destroyed with the scene, and
		// their fields are cleared.
		if (m_NewCharaEntryDialogCtrl != null) {
			Destroy(m_NewCharaEntryDialogCtrl.gameObject);
			m_NewCharaEntryDialogCtrl = null;
		}
		if (m_CharaRankUpDialogCtrl != null) {
			Destroy(m_CharaRankUpDialogCtrl.gameObject);
			m_CharaRankUpDialogCtrl = null;
		}
		// 交換報酬リストを削除
		SVO.m_ExchangeRewardList.Clear();

		// コールバックのクリーンアップ
		SA.m_AndroidBackKeyCtrl.CallbackCleanupByAdditiveSceneCount();
		
		// バトル画面の声を開放
		SA.m_SoundManagerCtrl.UnloadByCategory(
			Adx2Const.CATEGORY.VOICE);
	}
	
	/// <summary>
	/// 初期化処理.
	/// </summary>
	void Awake()
	{
		// NONE has no Update case, so nothing runs until Start switches to START.
		ModeChange(SQ_ShopCtrl.MODE.NONE);
		
		// 遷移先で交換所かトップかを判定
		m_View = SVO.m_TransformShopToExchange ? VIEW.EXCHANGE : VIEW.TOP;
		// Turns on the debug logger used by the purchase, recovery and exchange steps.
		m_BaseDebug.on = true;

		// 期間イベント中の場合の報酬交換から
		if (SVO.QuestJumpState == 3) {
			// The same QuestJumpState value 3 also makes the back button return to the quest scene
			// in redirect mode; see CallbackHeaderBackButton.
			m_CurrentExchangerType = ExchangerType.Event;
		}

		// Starting with this flag true keeps ITEM_LIST_CLOSE_LOOP from jumping to the purchase
		// list the first time the item list closes.
		m_IsEnoughGold = true;

		m_IsExistRecover = false;
		m_IsExistNotFinishedSync = false;
		m_CurrentTime = 0f;
		m_IsAnimClickTalk = false;
		m_PlayTalkSEKey = string.Empty;

		m_EmoteVoiceParameter = new EmoteVoiceParameter();
	}
	
	/// <summary>
	/// 遷移時初期化処理.
	/// </summary>
	void Start()
	{
		// Awake has already run, so START sees the view and exchanger type chosen there.
		ModeChange(MODE.START);
		SA.m_HadoopLogManager.Add("SHOP_START");
	}
	
	/// <summary>
	/// エラー対応をします.
	/// </summary>
	/// <param name="responceCode">Responce code.</param>
	/// <param name="recoverMode">Recover mode.</param>
	private void HandleError(string responceCode, MODE recoverMode, bool isPurchaseApi = false, bool isPlaySe = true)
	{
		// ERROR_DIALOG is set first so that Update idles while the dialog is up; the dialog's
		// callback later picks the next mode.
		ModeChange(MODE.ERROR_DIALOG);
		// エラーハンドリングAPIの呼び出し
		if (isPurchaseApi && responceCode == "STORE_SERVER_ERROR") 
		{
			// For purchase calls the generic store error code is swapped before the dialog opens.
			// The lambda captures the swapped string, so its STORE_SERVER_ERROR check still
			// matches, but isPurchaseApi keeps these errors on recoverMode.
			responceCode = "STORE_SERVER_ERROR_PURCHASE_ANDROID";
		}
		SA.m_APIErrorDialogCtrl
			.OpenErrorDialog(responceCode, (APIErrorDialogCtrl.ERROR_TYPE errorType) => 
			         {
				// Example: a non-purchase call failing with STORE_SERVER_ERROR under SAKASHO_API
				// goes to ERROR_FINISH and back to the title. The same code from a purchase call,
				// or any other error, resumes at recoverMode; for most callers this is the INIT
				// state that sent the request, so the request is retried.
				if (errorType == APIErrorDialogCtrl.ERROR_TYPE.SAKASHO_API 
				    && !isPurchaseApi 
				    && responceCode.Contains("STORE_SERVER_ERROR")) {
					ModeChange(MODE.ERROR_FINISH);
				} else {
					ModeChange(recoverMode);
				}
			});

		// The exchange execution failure path passes false here to suppress the dialog's open
		// sound.
		SA.m_CommonDialogCtrl.SetNeedsPlayOpenSE(isPlaySe);
	}
	
	/// <summary>
	/// 処理モード変更
	/// </summary>
	/// <param name="mode">Mode.</param>
	public void ModeChange(MODE mode)
	{
		// Every transition goes through this method, and the new mode takes effect on the next
		// Update. When several ModeChange calls happen before then, the last one wins; the IAP
		// purchase button and ITEM_LIST_CLOSE_LOOP depend on this.
		m_Mode = mode;
		
		// DEBUG : イベント表示用デバッグログ
		if (SA.m_SQManager != null) {
			// Mirrors the mode name to SQManager when one exists.
			SA.m_SQManager.SetCurrentSQMode(mode.ToString());
		}
	}
	
	/// <summary>
	/// チュートリアルに入るかのチェック
	/// </summary>
	/// <returns><c>true</c>, if trigger tutorial was ised, <c>false</c> otherwise.</returns>
	/// <param name="category">Category.</param>
	/// <param name="tutorialRecoverMode">Tutorial recover mode.</param>
	private bool IsTriggerTutorial(TutorialManager.CATEGORY category, MODE tutorialRecoverMode)
	{
		// The category and the return mode are stored even when no tutorial is needed. The
		// TUTORIAL_* states read them later, and TUTORIAL_PROGRESS_API_LOOP resumes at
		// m_TutorialRecoverMode.
		m_TutorialCategory = category;
		m_TutorialRecoverMode = tutorialRecoverMode;

		// Returns true when the tutorial for this category has not been finished yet.
		if (!SVO.user_data.IsFinishedTutorial(m_TutorialCategory)) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// ヘッダーの戻るページを設定
	/// </summary>
	private void CallbackHeaderBackButton()
	{
		// リダイレクト設定がONの場合
		if(SVO.m_TransformShopToExchange)
		{
			// In redirect mode the back action leaves the shop scene whatever state it is in:
			// QuestJumpState 3 returns to the quest scene and any other value to My Page.
			if(SVO.QuestJumpState == 3)
			{
				ModeChange(MODE.RETURN_QUEST_INIT);
			}
			else
			{
				ModeChange(MODE.RETURN_MY_PAGE_INIT);
			}
			SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_BackList);
			return;
		}
		
		// ページ遷移状態
		switch (m_Mode) 
		{
			// Outside redirect mode, back acts only in these four waiting states; during slides,
			// API calls or dialogs it is ignored.
			case MODE.ITEM_LIST_LOOP:
				ModeChange(MODE.ITEM_LIST_CLOSE_INIT);
				SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_BackList);
				break;
			case MODE.IAP_LIST_LOOP:
				ModeChange(MODE.IAP_LIST_CLOSE_INIT);
				SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_BackList);
				break;
			case MODE.EXCHANGE_LIST_LOOP:
				ModeChange(MODE.EXCHANGE_LIST_CLOSE_INIT);
				SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_BackList);
				break;
			case MODE.INPUT_WAIT_LOOP:
				// SE再生
				SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_BackList);
				// クエストから遷移していた場合はクエストに戻る
				if (SVO.QuestJumpState == 2) {
					// Here the quest return checks QuestJumpState 2, not the value 3 used in the
					// redirect branch above.
					ModeChange(MODE.RETURN_QUEST_INIT);
				} else {
					ModeChange(MODE.RETURN_MY_PAGE_INIT);
				}
				break;
		}
	}
	
	/// <summary>
	/// 更新処理.
	/// </summary>
	void Update()
	{
		// Runs one state per frame. Some cases use return instead of break, which also skips the
		// idle and talk checks after the switch for that frame.
		switch (m_Mode)
		{
			case MODE.START:
				// The recovery flags are recomputed on each START. InitVoice below must run before
				// PREFAB_LOAD_INIT, which loads the voice bank for the SVO.on_view_chara that
				// InitVoice creates.
				m_IsExistRecover = false;
				m_IsExistNotFinishedSync = false;
				// スタック残留を考慮し、All クリアする(トップ以下のモード遷移毎にクリアする必要あり)
				if (!SVO.m_IsSceneAdditive) {
					// In an additively loaded scene the back-key callbacks of the scene underneath
					// are kept; otherwise the stack is cleared before this scene's handler is
					// pushed.
					SA.m_AndroidBackKeyCtrl.ClearBackKeyCallback();
				}
				
				// 戻るキーのコールバックを登録
				SA.m_AndroidBackKeyCtrl.PushBackKeyCallback(CallbackHeaderBackButton);
				
				// ボイス開放
				SA.m_SoundManagerCtrl.UnloadByCategory(
					Adx2Const.CATEGORY.VOICE);
				
				// ボイステーブル作成
				InitVoice();
				
				// バナー使用設定に沿って遷移判定
				if (!SVO.m_IsShopSaleByBanner) {
					// Without the banner, the flow goes straight to the item list request; the
					// banner path reaches the same request after its load.
					ModeChange(MODE.ITEM_LIST_API_INIT);
				} else {
					// バナー生成へ遷移
					ModeChange(MODE.BANNER_CREATE_INIT);
				}
				break;
			
			// BANNER_CREATE_LOOP only waits; the load callback is what moves on to
			// ITEM_LIST_API_INIT.
			case MODE.BANNER_CREATE_INIT:
				// ここから非同期処理開始
				ModeChange(MODE.BANNER_CREATE_LOOP);
				
				// バナー用サーバーアセットの読み込み
				string url = SVO.m_SakashoAssetBaseUrl + SVO.common_defines.campaign_shop_banner_url;
				string fileName = SVO.common_defines.campaign_shop_banner_fileName + ".bytes";
				// The callback advances even when texture is null, so a failed banner load does
				// not stall the flow; only the image assignment is skipped.
				ResourceUtil.LoadServerAssetImage(url, fileName, "Server_Asset", (Texture2D texture) => {
					// The sprite covers the full texture with a centred pivot at (0.5, 0.5).
					if (null != texture) {
						// テクスチャの読み込みが完了したら、スプライト画像へ変換しバナーイメージにセットする
						Sprite sprite = Sprite.Create(
							texture,
							new Rect(0, 0, texture.width, texture.height),
							new Vector2(0.5f, 0.5f));

						m_ShopTopCtrl.setHappyShopBannerImage (sprite);
					}

					// 処理完了してアイテム一覧取得APIへ遷移
					ModeChange(MODE.ITEM_LIST_API_INIT);
				});
				break;
			
			case MODE.BANNER_CREATE_LOOP:
				// 非同期処理待ち
				break;
			
			// -------------------------------------------------------
			case MODE.ITEM_LIST_API_INIT:
				
				// The loading overlay opened here stays up until the LOOP state sees the request
				// finish, with success or failure.
				SA.m_APILoadingCtrl.OpenRq();
				m_BaseProxy = ShopProxy
					.List();
				
				ModeChange(MODE.ITEM_LIST_API_LOOP);
				break;
			
			case MODE.ITEM_LIST_API_LOOP:
				
				// This poll uses the status code, while GOLD_SHOP_LIST_API_LOOP polls
				// m_callback_task_finish; both wait on the request held in m_BaseProxy.
				if (m_BaseProxy.GetStatusCode () == 
					BaseProxy.API_ACCESS_RESULT_BUSY) {
					break;
				}
				
				SA.m_APILoadingCtrl.CloseRq();
				
				if (m_BaseProxy.GetStatusCode () == 
					BaseProxy.API_ACCESS_RESULT_FAILURE) {
					
					// エラーハンドリングAPIの呼び出し
					HandleError(m_BaseProxy.GetErrorCode(), MODE.ITEM_LIST_API_INIT);
					
				} else {

					// In redirect mode the gold shop and in-app product lists are skipped, and
					// loading goes straight to the prefabs.
					if (!SVO.m_TransformShopToExchange)
					{
						ModeChange (MODE.GOLD_SHOP_LIST_API_INIT);
					}else
					{
						ModeChange(MODE.PREFAB_LOAD_INIT);
					}
				}
				break;
				// -------------------------------------------------------

			case MODE.GOLD_SHOP_LIST_API_INIT:
				m_BaseProxy = GoldShopProxy.List();

				SA.m_APILoadingCtrl.OpenRq();

				ModeChange(MODE.GOLD_SHOP_LIST_API_LOOP);
				break;

			case MODE.GOLD_SHOP_LIST_API_LOOP:

				// Finished means a response arrived, successful or not; the status is checked only
				// after that.
				if  (!m_BaseProxy.m_callback_task_finish) {
					break;
				}

				SA.m_APILoadingCtrl.CloseRq();

				if (m_BaseProxy.GetStatusCode() ==
					BaseProxy.API_ACCESS_RESULT_FAILURE) {

					// エラーハンドリングAPIの呼び出し
					HandleError(m_BaseProxy.GetErrorCode(), MODE.GOLD_SHOP_LIST_API_INIT);

				} else {
					ModeChange(MODE.IAP_LIST_API_INIT);
				}
				break;
			
			case MODE.IAP_LIST_API_INIT:
				// The product list is built synchronously from
				// JalbeBex.TorvoLia.Me().GetInAppProducts(), so the overlay opens and closes in
				// the same frame. The flow then continues with the pending-sync check, without
				// passing through CHECK_RECOVER_IAP_INIT.
				SA.m_APILoadingCtrl.OpenRq();

				JalbeBex.AllaLin.LF("跳过sakasho GetInAppGetProducts");
				SA.m_APILoadingCtrl.CloseRq();
				SVO.shop_iap_list = new ShopIapListVO(JalbeBex.TorvoLia.Me().GetInAppProducts());
				ModeChange(MODE.CHECK_NOT_FINISHED_SYNC_IAP_INIT);

				break;
			
			case MODE.IAP_LIST_API_LOOP:
				// ここで通信中
				break;
			
			case MODE.CHECK_RECOVER_IAP_INIT:
				SA.m_APILoadingCtrl.OpenRq();
				// The response callbacks, not the LOOP case, advance this step. Success records
				// whether a transaction is left to recover; failure goes through HandleError and
				// retries this state.
				SakashoAPIProxy.GetInAppPurchasingStatus(
					(Dictionary<string, object> response) => {
						SA.m_APILoadingCtrl.CloseRq();
						m_IsExistRecover = SakashoAPIProxy.IsExistTransaction (response);
						ModeChange(MODE.CHECK_NOT_FINISHED_SYNC_IAP_INIT);
					},
					(SakashoError error) => {
						SA.m_APILoadingCtrl.CloseRq();
						HandleError(error.ErrorCode, MODE.CHECK_RECOVER_IAP_INIT);
					});
				ModeChange(MODE.CHECK_RECOVER_IAP_LOOP);
				break;
			
			case MODE.CHECK_RECOVER_IAP_LOOP:
				// ここで通信中
				break;
			
			case MODE.CHECK_NOT_FINISHED_SYNC_IAP_INIT:
				// A stored 1 marks a payment that succeeded but whose server sync has not
				// finished. HandlePayWithProductID writes 1 and IAP_SYNC_LOOP writes 0; the
				// default -1 for a missing key counts as no pending sync.
				m_IsExistNotFinishedSync
					= PlayerPrefsEx.GetInt("IAP_SYNC_FLAG_KEY", -1) == 1;
				ModeChange(MODE.PREFAB_LOAD_INIT);
				break;
			
			case MODE.PREFAB_LOAD_INIT:
				// Every UI part is initialised and its callbacks are wired here; PREFAB_LOAD_LOOP
				// then waits for the asynchronous loads started in this state.
				m_ShopBackGroundCtrl.Init();
				m_ShopFrontBackGroundCtrl.Init();
				
				m_EmoteRenderImageCtrl.Init();
				// Taps on the character go to CallbackOnClickCharacter, with the touched area
				// number as the argument.
				m_EmoteRenderImageCtrl.SetClickCallback(CallbackOnClickCharacter);
				// The character is placed at a different position for the exchanger redirect than
				// for the regular shop.
				if (SVO.m_TransformShopToExchange)
				{
					m_EmoteRenderImageCtrl.SetPosition(EmoteRenderImageCtrl.AT_EXCHANGE_POSITION);
				}else
				{
					m_EmoteRenderImageCtrl.SetPosition(EmoteRenderImageCtrl.AT_SHOP_POSITION);
				}
				
				// m_EmoteCtrl, taken from the render image controller, is what the voice, idle and
				// talk logic drive. Its PSB load is awaited in PREFAB_LOAD_LOOP.
				m_EmoteCtrl = m_EmoteRenderImageCtrl.m_EmoteCtrl;
				m_EmoteCtrl.Init();
				m_EmoteCtrl.SetCheckTrust(false);
				m_EmoteCtrl.LoadPSB();
				
				m_ShopTopCtrl.Init();
				// All four top buttons route through CallbackTopButtons, each passing the view it
				// opens.
				m_ShopTopCtrl.SetCallbackItemButton (() => {
					CallbackTopButtons(VIEW.ITEM);
				});
				m_ShopTopCtrl.SetCallbackIapButton (() => {
					CallbackTopButtons(VIEW.IAP);
				});
				m_ShopTopCtrl.SetCallbackExchangeButton (() => {
					CallbackTopButtons(VIEW.EXCHANGE);
				});
				m_ShopTopCtrl.SetCallbackHappyShopButton (() => {
					CallbackTopButtons(VIEW.HAPPYBOX);
				});
				
				m_ShopItemListCtrl.Init(() => {
					ModeChange(MODE.ITEM_PURCHASE_DIALOG_INIT);
				});
				m_ShopItemListCtrl.SetActive(false);
				
				// The purchase callback first sets IAP_PURCHASE_INIT and then, when no birthday is
				// registered, overwrites it with REGISTER_BIRTHDAY_INIT. Because the last
				// ModeChange before the next Update wins, registration comes first, and
				// REGISTER_BIRTHDAY_API_INIT later resumes the purchase.
				m_ShopIapListCtrl.Init(() => {
					// 購入に移る
					ModeChange(MODE.IAP_PURCHASE_INIT);

					// 誕生日登録ダイアログへ移る条件
					if(!SVO.shop_iap_list.IsRegisterBirthDay) {
						ModeChange(MODE.REGISTER_BIRTHDAY_INIT);
					}
				}, () => {
					// The second and third callbacks open the commercial and settlement web views.
					ModeChange(MODE.WEBVIEW_COMMERCIAL_INIT);
				}, () => {
					ModeChange(MODE.WEBVIEW_SETTLEMENT_INIT);
				});
				m_ShopIapListCtrl.SetActive(false);
				
				m_ExchangeItemListCtrl.SetActive(false);
				
				// Both exchange dialog callbacks are ignored unless the list or the dialog is in
				// its waiting state, so taps during a transition neither start an exchange nor
				// close the dialog.
				m_ExchangerDialogCtrl.Init(() => {
					if (m_Mode != MODE.EXCHANGE_DIALOG_LOOP 
					    && m_Mode != MODE.EXCHANGE_LIST_LOOP) {
						return;
					}
					SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_IAP_Try);
					ModeChange(MODE.EXCHANGE_API_INIT);

				}, () => {
					if (m_Mode != MODE.EXCHANGE_DIALOG_LOOP 
					    && m_Mode != MODE.EXCHANGE_LIST_LOOP) {
						return;
					}
					SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_BackList);
					ModeChange(MODE.EXCHANGE_DIALOG_CLOSE_INIT);
				});

				m_ExchangerDialogCtrl.gameObject.SetActive(false);
				
				// 素材ダイアログ
				m_ExchangeMaterialDialog = 
					PrefabHolder.InstantiatePrefabTo< ItemBoxDialog >("itembox/ItemBoxDialogPrefab", m_DialogLayer);
				// Created hidden under the dialog layer. OnMaterialItemButton fills it for each
				// item through Make, so Init receives no callbacks here.
				m_ExchangeMaterialDialog.Init(null, null);
				m_ExchangeMaterialDialog.gameObject.SetActive(false);
				
				// ドロップ場所リストダイアログ
				m_DropLocationDialog = PrefabHolder.InstantiatePrefabTo<DropLocationListDialog>("itembox/DropLocationListDialogPrefab", m_DialogLayer);
				// The quest, request and close buttons map to OnClickGoToQuestPageButton,
				// OnClickGoToRequestPageButton and OnClickCloseDropLocationDialogButton; each acts
				// only in EXCHANGE_MATERIAL_DROP_LOCATION_DIALOG_WAIT.
				m_DropLocationDialog.Init(OnClickGoToQuestPageButton, OnClickGoToRequestPageButton);
				m_DropLocationDialog.SetCloseButtonCallback(OnClickCloseDropLocationDialogButton);
				
				m_ShopItemPurchaseResultDialogCtrl.Init();
				m_ShopItemPurchaseResultDialogCtrl.SetActive(false);
				
				m_ShopItemPurchaseDialogCtrl.Init();
				m_ShopItemPurchaseDialogCtrl.SetActive(false);

				m_ShopRegisterBirthDayDialogCtrl.Init();
				m_ShopRegisterBirthDayDialogCtrl.SetActive(false);

				// The bubble exists only from here on, so the voice helpers and
				// CharacterViewMessage rely on this state having run.
				m_CharacterViewMessageCtrl = PrefabHolder.InstantiatePrefabTo< CharacterViewMessageCtrl >("CommonUI/CharacterViewMessageMiniPrefab", m_CharacterMessageLayer);
				m_CharacterViewMessageCtrl.SetWindowPosition(Vector3.zero);


				SA.m_HeaderCtrl.SetActiveUiObject(true);
				SA.m_HeaderCtrl.SetActiveBgObject(true);
				SA.m_HeaderCtrl.Init(true, false);
				// The header title depends on redirect mode.
				SA.m_HeaderCtrl.SetTitleName(
					SVO.m_TransformShopToExchange
					? text_mast_Proxy.Get_string("EXCHANGER_TITLE")
					: text_mast_Proxy.Get_string("SHOP_TOP_HEADER_TITLE")
					,false);
				
				
				// The header's return button and the hardware back key share
				// CallbackHeaderBackButton.
				SA.m_HeaderCtrl.SetCallbackReturnButton (() => {
					CallbackHeaderBackButton ();
				});
				
				SA.m_HeaderCtrl.SetParent(m_HeaderLayer);
				
				// Loads the voice bank for SVO.on_view_chara, which InitVoice created in START,
				// under VOICE_KEY_NAME. PREFAB_LOAD_LOOP does not wait for this load.
				SA.m_SoundManagerCtrl.LoadAsync(
					Adx2Const.CATEGORY.VOICE,
					VOICE_KEY_NAME,
					string.Format(Adx2Const.OUTGAME_VOICE_ACB_FORMAT,
					              SVO.on_view_chara.chara_id),
					string.Format(Adx2Const.OUTGAME_VOICE_AWB_FORMAT,
					              SVO.on_view_chara.chara_id));
				
				ModeChange(MODE.PREFAB_LOAD_LOOP);
				break;
			
			case MODE.PREFAB_LOAD_LOOP:
				// Waits until both backgrounds and the character PSB report loaded; the checks run
				// in order every frame until all three pass.
				if (!m_ShopBackGroundCtrl.IsFinishedLoad()) {
					break;
				}
				
				if (!m_ShopFrontBackGroundCtrl.IsFinishedLoad()) {
					break;
				}
				
				if (!m_EmoteCtrl.IsLoadedFile()) {
					break;
				}
				
				// The shop BGM is started only when it is not already the playing track, so
				// arriving with it playing does not restart it.
				if (!SA.m_SoundManagerCtrl
					.IsPlayBGMbyName(OutGameConst.bgm_Shop)) {
					SA.m_SoundManagerCtrl
						.PlayBGM(OutGameConst.bgm_Shop, 1f, false );
				}
				
				ModeChange(MODE.OPEN_INIT);
				break;
			
			// The scene-change loading screen starts closing here; OPEN_LOOP waits until it has
			// fully closed before the top screen slides in.
			case MODE.OPEN_INIT:
				// シーン遷移が完了したので、ローディングを終了し、ヘッダーを表示する
				SA.m_ChangeViewLoadingCtrl.CloseRq();
				
				SA.m_HeaderCtrl.OpenRq();
				m_EmoteRenderImageCtrl.OpenRq();
				
				ModeChange(MODE.OPEN_LOOP);
				break;
			
			case MODE.OPEN_LOOP:
				// ロード画面
				if (!SA.m_ChangeViewLoadingCtrl.IsClose()) {
					break;
				}
				
				ModeChange(MODE.TOP_OPEN_INIT);
				break;
			
//==============================================================================
			case MODE.SHOW_RECOVER_IAP_INIT:
				// The recovery notice's close button moves on to GET_PAYMENTS_INIT;
				// SHOW_RECOVER_IAP_LOOP idles until then.
				ShowDialogWithRecover(MODE.GET_PAYMENTS_INIT);
				ModeChange(MODE.SHOW_RECOVER_IAP_LOOP);
				break;
			
			case MODE.SHOW_RECOVER_IAP_LOOP:
				break;
//==============================================================================
			case MODE.GET_PAYMENTS_INIT:
				// IAP_TRY_CONTENT_ID_KEY is written just before a payment starts and deleted after
				// a successful payment or sync. A stored value therefore marks an attempted
				// payment that was never confirmed, and it is checked against the payment history.
				string tryContentId = PlayerPrefsEx
					.GetString("IAP_TRY_CONTENT_ID_KEY", string.Empty);
				m_BaseDebug.Log(string.Format("tryContentId:{0}",
				                              tryContentId));
				// With no usable attempted id, the history lookup is skipped.
				if (StringExtension.IsNullOrNullStringOrEmpty(tryContentId)) {
					ModeChange(MODE.GET_PAYMENTS_SKIP);
				} else {
					ModeChange(MODE.GET_PAYMENTS_NEXT);
				}
				break;

			case MODE.GET_PAYMENTS_NEXT:
				SA.m_APILoadingCtrl.OpenRq();
				// The response is copied into response_InAppGetPayments for GET_PAYMENTS_NEX2 to
				// inspect; a failure recovers at CHECK_RECOVER_IAP_INIT.
				SakashoAPIProxy.InAppGetPayments(
					string.Empty,
					(Dictionary<string, object> response) => {
						SA.m_APILoadingCtrl.CloseRq();
						response_InAppGetPayments =
							new Dictionary<string, object>(response);
						ModeChange(MODE.GET_PAYMENTS_NEX2);
					},
					(SakashoError error) => {
						SA.m_APILoadingCtrl.CloseRq();
						HandleError(error.ErrorCode, MODE.CHECK_RECOVER_IAP_INIT);
					});
				ModeChange(MODE.GET_PAYMENTS_LOOP);
				break;

			case MODE.GET_PAYMENTS_NEX2:
				string contentId
					= PlayerPrefsEx.GetString("IAP_TRY_CONTENT_ID_KEY", string.Empty);
				m_BaseDebug.Log(string.Format("contentId:{0}", contentId));
				// The payment counts as recoverable only when the latest payment's product id
				// equals the id stored when the attempt began; that id then becomes the buy key
				// read by IAP_SYNC_INIT. Example: stored "5" with last payment "5" sets
				// tryRecover; last payment "7" only logs a warning.
				bool tryRecover = false;
				string lastproductId
					= SakashoAPIProxy.GetProductIdByPaymentLast(response_InAppGetPayments);
				if (!string.IsNullOrEmpty(lastproductId)) {
					m_BaseDebug
						.Log(string.Format("lastproductId:{0}", lastproductId));
					if (contentId == lastproductId) {
						PlayerPrefsEx
							.SetString("IAP_BUY_CONTENT_ID_KEY", lastproductId);
						PlayerPrefsEx.Save();
						tryRecover = true;
					} else {
						m_BaseDebug
							.LogWarning(string.Format("tryContentId[{0}] != {1}",
						                          	contentId, lastproductId));
					}
				}
				m_BaseDebug.Log(string.Format("tryRecover:{0}", tryRecover));

				// Both outcomes reach RUN_RECOVER_IAP_INIT, because GET_PAYMENTS_SKIP forwards
				// there; the comparison only decides whether the buy key is written first.
				if (tryRecover) {
					ModeChange(MODE.RUN_RECOVER_IAP_INIT);
				} else {
					ModeChange(MODE.GET_PAYMENTS_SKIP);
				}
				break;

			case MODE.GET_PAYMENTS_LOOP:
				break;

			case MODE.GET_PAYMENTS_SKIP:
				ModeChange(MODE.RUN_RECOVER_IAP_INIT);
				break;

//==============================================================================
			case MODE.RUN_RECOVER_IAP_INIT:
				SA.m_APILoadingCtrl.OpenRq();
				// On success, a recovered product id, when present, overwrites the buy key before
				// the sync step. The flow continues to IAP_SYNC_INIT whether or not an id came
				// back.
				SakashoAPIProxy.InAppRecover(
					(Dictionary<string, object> response) => {
						string productId 
							= SakashoAPIProxy.GetProductIdByResponseRecover(response);
						if (!string.IsNullOrEmpty(productId)) {
							m_BaseDebug.Log(string.Format("productId:{0}", productId));
							PlayerPrefsEx.SetString("IAP_BUY_CONTENT_ID_KEY", productId);
							PlayerPrefsEx.Save();
						}
						
						SA.m_APILoadingCtrl.CloseRq();
						ModeChange(MODE.IAP_SYNC_INIT);
					},
					(SakashoError error) => {
						SA.m_APILoadingCtrl.CloseRq();
						HandleError(error.ErrorCode, MODE.RUN_RECOVER_IAP_INIT);
					});
				ModeChange(MODE.RUN_RECOVER_IAP_LOOP);
				break;
			
			case MODE.RUN_RECOVER_IAP_LOOP:
				// ここで通信中
				break;
			
			// -------------------------------------------------------
			case MODE.INPUT_WAIT_INIT:
				ModeChange(MODE.INPUT_WAIT_LOOP);
				break;
			
			case MODE.INPUT_WAIT_LOOP:
				// 定位入力まち
				break;
			
			// -------------------------------------------------------
			case MODE.TOP_OPEN_INIT:
				// In redirect mode the top screen is not opened. ChangeView(m_View), with m_View
				// set to EXCHANGE in Awake, goes through TOP_CLOSE_INIT, and TOP_CLOSE_LOOP then
				// continues to ITEMBOXLIST_API_INIT.
				if(SVO.m_TransformShopToExchange)
				{
					ChangeView(m_View);
				}else
				{
					m_CurrentTime = 0f;
					m_ShopTopCtrl.SetActive(true);
					m_ShopTopCtrl.OpenRq ();
					
					ModeChange (MODE.TOP_OPEN_LOOP);
				}
				break;
			
			case MODE.TOP_OPEN_LOOP:
				// The elapsed time is passed before it is advanced, so the first frame of a slide
				// sees 0. smoothDeltaTime evens out frame-time spikes during the slide; the other
				// slide loops follow the same pattern.
				m_ShopTopCtrl.SetTime (m_CurrentTime);
				m_CurrentTime += Time.smoothDeltaTime;
				// The state moves on only once the controller reports both open and slide
				// complete.
				if (!m_ShopTopCtrl.IsOpen ()) {
					break;
				}
				
				if (!m_ShopTopCtrl.IsCompleteSlide ()) {
					break;
				}
				
				ModeChange (MODE.TOP_INIT);
				break;
			
			// A pending recovery or unsynced purchase is handled before the greeting voice and
			// before input is released.
			case MODE.TOP_INIT:
				// 未使用のリカバリーかリカバリーしていない購入が残っている場合、処理続行
				if (m_IsExistRecover || m_IsExistNotFinishedSync) {
					ModeChange(MODE.SHOW_RECOVER_IAP_INIT);
				} else {
					PlayVoiceWithTopView();
					// Releasing the touch mask here is what makes the top buttons usable.
					SA.m_CommonCanvasCtrl.SetActiveTouchMask(false);
					
					ModeChange (MODE.INPUT_WAIT_INIT);
				}
				break;
			
			case MODE.TOP_LOOP:
				break;
			
			// Input is masked during the slide-out; the list that opens next releases it once its
			// own opening finishes.
			case MODE.TOP_CLOSE_INIT:
				// キー操作を無効にする
				SA.m_CommonCanvasCtrl.SetActiveTouchMask(true);
				m_CurrentTime = 0f;
				m_ShopTopCtrl.CloseRq ();
				
				ModeChange(MODE.TOP_CLOSE_LOOP);
				break;
			
			case MODE.TOP_CLOSE_LOOP:
				m_ShopTopCtrl.SetTime (m_CurrentTime);
				m_CurrentTime += Time.smoothDeltaTime;
				if (!m_ShopTopCtrl.IsClose ()) {
					break;
				}
				
				if (!m_ShopTopCtrl.IsCompleteSlide ()) {
					break;
				}
				
				m_ShopTopCtrl.SetActive(false);
				// ITEM and HAPPYBOX share the item list controller with a different ShopItemType.
				// EXCHANGE first reloads the item box and then the exchanger list.
				if (m_View == VIEW.ITEM) {
					m_ShopItemListCtrl.ChangeList(ShopItemType.NORMAL);
					ModeChange(MODE.ITEM_LIST_OPEN_INIT);
				} else if (m_View == VIEW.IAP) {
					ModeChange(MODE.IAP_LIST_OPEN_INIT);
				} else if (m_View == VIEW.EXCHANGE) {
					ModeChange(MODE.ITEMBOXLIST_API_INIT);
				} else if (m_View == VIEW.HAPPYBOX) {
					m_ShopItemListCtrl.ChangeList(ShopItemType.HAPPYBOX);
					ModeChange(MODE.ITEM_LIST_OPEN_INIT);
				}
				break;
			
			// -------------------------------------------------------
			case MODE.ITEM_LIST_OPEN_INIT:
				m_CurrentTime = 0f;
				
				// Reset so that an earlier shortage does not send the next close to the purchase
				// list.
				m_IsEnoughGold = true;
				m_ShopItemListCtrl.UpdateList();
				m_ShopItemListCtrl.SetActive(true);
				m_ShopItemListCtrl.OpenRq ();
				
				SA.m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string("SHOP_ITEM_LIST_HEADER_TITLE"));
				ModeChange (MODE.ITEM_LIST_OPEN_LOOP);
				
				break;
			
			case MODE.ITEM_LIST_OPEN_LOOP:
				m_ShopItemListCtrl.SetTime (m_CurrentTime);
				m_CurrentTime += Time.smoothDeltaTime;
				if (!m_ShopItemListCtrl.IsOpen ()) {
					break;
				}
				
				if (!m_ShopItemListCtrl.IsCompleteSlide ()) {
					break;
				}
				
				PlayVoiceWithItemListView();
				SA.m_HadoopLogManager.Add("SHOP_ITEM_LIST_VIEW");
				SA.m_CommonCanvasCtrl.SetActiveTouchMask(false);
				ModeChange (MODE.ITEM_LIST_INIT);
				break;
			
			case MODE.ITEM_LIST_INIT:
				ModeChange (MODE.ITEM_LIST_LOOP);
				break;
			
			case MODE.ITEM_LIST_LOOP:
				// メニューのボタン待ち
				break;
			
			case MODE.ITEM_LIST_CLOSE_INIT:
				// キー操作を無効にする
				SA.m_CommonCanvasCtrl.SetActiveTouchMask(true);
				m_CurrentTime = 0f;
				m_ShopItemListCtrl.CloseRq ();
				ModeChange(MODE.ITEM_LIST_CLOSE_LOOP);
				break;
			
			case MODE.ITEM_LIST_CLOSE_LOOP:
				m_ShopItemListCtrl.SetTime (m_CurrentTime);
				m_CurrentTime += Time.smoothDeltaTime;
				if (!m_ShopItemListCtrl.IsClose ()) {
					break;
				}
				
				if (!m_ShopItemListCtrl.IsCompleteSlide ()) {
					break;
				}
				SA.m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string("SHOP_TOP_HEADER_TITLE"));
				m_ShopItemListCtrl.SetActive(false);
				// TOP_OPEN_INIT is set first and then replaced when the user left because gold ran
				// short. Without is_obt_progress the purchase list opens instead of the top; with
				// it an error dialog is shown and the top still opens.
				ModeChange(MODE.TOP_OPEN_INIT);
				
				if (!m_IsEnoughGold) {
					if (SVO.common_defines.is_obt_progress)
					{//OBTの期間
						SA.m_CommonDialogCtrl.OpenShopOBTError();
					}else 
					{
						ModeChange(MODE.IAP_LIST_OPEN_INIT);
					}
				}
				break;
			// -------------------------------------------------------

			// -------------------------------------------------------
			case MODE.ITEM_PURCHASE_DIALOG_INIT:
				m_ShopItemPurchaseDialogCtrl.SetActive(true);
				// The purchase dialog reports whether gold covers the selection. The first
				// callback handles that decision and the second handles cancel.
				m_ShopItemPurchaseDialogCtrl.OpenRqWithItem (m_ShopItemListCtrl.GetSelectedItemVO (), (bool isEnough) => {
					m_ShopItemPurchaseDialogCtrl.CloseRq(false);
					
					m_IsEnoughGold = isEnough;
					if (isEnough) {
						ModeChange(MODE.ITEM_PURCHASE_CONFIRM_INIT);
					} else {
						// When gold is short, the user is offered the purchase list. No reopens
						// the purchase dialog. Yes closes the item list, and because
						// m_IsEnoughGold is false, ITEM_LIST_CLOSE_INIT is set last, so
						// ITEM_LIST_CLOSE_LOOP ends in IAP_LIST_OPEN_INIT or the is_obt_progress
						// error.
						ShowDialogWithIapShop(() => {
							ModeChange(MODE.ITEM_PURCHASE_DIALOG_INIT);
						}, () => {
							m_ShopItemListCtrl.CloseRq ();
							ModeChange(MODE.ITEM_LIST_LOOP);

							if (!m_IsEnoughGold)
							{
								ModeChange (MODE.ITEM_LIST_CLOSE_INIT);
							}
						});
					}
				}, () => {
					// Cancelling restores the gold flag, so a later close of the list returns to
					// the top.
					m_IsEnoughGold = true;
					m_ShopItemPurchaseDialogCtrl.CloseRq(true);
					
					ModeChange(MODE.ITEM_LIST_LOOP);
				}, false);

				ModeChange(MODE.ITEM_PURCHASE_DIALOG_LOOP);
				break;
			
			case MODE.ITEM_PURCHASE_DIALOG_LOOP:
				// 購入アイテム選択待ち
				break;
			
			case MODE.ITEM_PURCHASE_CONFIRM_INIT:
				// Yes sends the buy request; No reopens the purchase dialog for the selected item.
				ShowDialogConfirmPurchaseItem(m_ShopItemPurchaseDialogCtrl.GetConfirmMessage(), m_ShopItemPurchaseDialogCtrl.IsPurchasedGold(), () => {
					ModeChange(MODE.ITEM_PURCHASE_INIT);
					
				}, () => {
					ModeChange(MODE.ITEM_PURCHASE_DIALOG_INIT);
				});
				ModeChange(MODE.ITEM_PURCHASE_CONFIRM_LOOP);
				break;
			
			case MODE.ITEM_PURCHASE_CONFIRM_LOOP:
				// 確認
				break;
			
			case MODE.ITEM_PURCHASE_INIT:
				SA.m_APILoadingCtrl.OpenRq();
				// Buys the selected goods with the chosen currency and count. On failure
				// HandleError returns to this state, so the retry sends the same purchase again.
				m_BaseProxy = ShopProxy.Buy(
					m_ShopItemListCtrl.GetSelectedItemVO().goods_id,
					m_ShopItemPurchaseDialogCtrl.GetPurchaseCurrency(),
					m_ShopItemPurchaseDialogCtrl.GetSelectedCount());
				ModeChange(MODE.ITEM_PURCHASE_LOOP);
				break;
			
			case MODE.ITEM_PURCHASE_LOOP:
				if (m_BaseProxy.GetStatusCode () == 
				       BaseProxy.API_ACCESS_RESULT_BUSY) {
					break;
				}
				
				SA.m_APILoadingCtrl.CloseRq();
				
				if (m_BaseProxy.GetStatusCode () == 
				       BaseProxy.API_ACCESS_RESULT_FAILURE) {
					
					// エラーハンドリングAPIの呼び出し
					HandleError(m_BaseProxy.GetErrorCode(), MODE.ITEM_PURCHASE_INIT);
					
				} else {
					ModeChange(MODE.ITEM_PURCHASE_RESULT_INIT);
				}
				break;
			
			case MODE.ITEM_PURCHASE_RESULT_INIT:
				m_ShopItemPurchaseResultDialogCtrl.SetActive(true);
				// Closing the result refreshes the purchase dialog and the list so the new gold
				// balance shows; the header counters are refreshed right away.
				m_ShopItemPurchaseResultDialogCtrl.OpenRqWithItem (() => {
					m_ShopItemPurchaseResultDialogCtrl.CloseRq ();
					
					//所持ゴールドを反映するためにリストを更新
					m_ShopItemPurchaseDialogCtrl.UpdateAfterBuy();
					m_ShopItemListCtrl.UpdateSelectedContent();
				}, m_ShopItemPurchaseDialogCtrl.GetSelectItemName (),
				m_ShopItemPurchaseDialogCtrl.GetSelectedCount ());
				SA.m_HeaderCtrl.UpdateParameter();
				
				ModeChange(MODE.ITEM_PURCHASE_RESULT_LOOP);
				break;
			
			case MODE.ITEM_PURCHASE_RESULT_LOOP:
				if (!m_ShopItemPurchaseResultDialogCtrl.IsClose ()) {
					break;
				}
				
				m_ShopItemPurchaseResultDialogCtrl.SetActive(false);
				
				PlayVoiceAfterPurchase();
				
				// When IsFull reports true, the purchase dialog is closed through the
				// ITEM_CANNOT_PURCHASE states; otherwise the list waits for the next selection.
				if (m_ShopItemPurchaseDialogCtrl.IsFull ()) {
					ModeChange(MODE.ITEM_CANNOT_PURCHASE_INIT);
				} else {
					ModeChange(MODE.ITEM_LIST_LOOP);
				}
				break;
			
			case MODE.ITEM_CANNOT_PURCHASE_INIT:
				m_ShopItemPurchaseDialogCtrl.CloseRq (false);
				ModeChange(MODE.ITEM_CANNOT_PURCHASE_LOOP);
				break;
				
			case MODE.ITEM_CANNOT_PURCHASE_LOOP:
				if (!m_ShopItemPurchaseDialogCtrl.IsClose ()) {
					break;
				}
				
				m_ShopItemPurchaseDialogCtrl.SetActive (false);
				ModeChange (MODE.ITEM_LIST_LOOP);
				break;
			// -------------------------------------------------------
			
			// -------------------------------------------------------
			case MODE.IAP_LIST_OPEN_INIT:
				m_CurrentTime = 0f;
				
				// Mirrors the item list opening, but plays no voice line.
				m_ShopIapListCtrl.UpdateList();
				m_ShopIapListCtrl.SetActive(true);
				m_ShopIapListCtrl.OpenRq ();
				
				SA.m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string("SHOP_IAP_LIST_HEADER_TITLE"));
				ModeChange (MODE.IAP_LIST_OPEN_LOOP);
				
				break;
			
			case MODE.IAP_LIST_OPEN_LOOP:
				m_ShopIapListCtrl.SetTime (m_CurrentTime);
				m_CurrentTime += Time.smoothDeltaTime;
				if (!m_ShopIapListCtrl.IsOpen ()) {
					break;
				}
				
				if (!m_ShopIapListCtrl.IsCompleteSlide ()) {
					break;
				}
				SA.m_HadoopLogManager.Add("SHOP_PURCHASE_LIST_VIEW");
				SA.m_CommonCanvasCtrl.SetActiveTouchMask(false);
				ModeChange (MODE.IAP_LIST_INIT);
				break;
			
			case MODE.IAP_LIST_INIT:
				ModeChange (MODE.IAP_LIST_LOOP);
				break;
			
			case MODE.IAP_LIST_LOOP:
				// メニューのボタン待ち
				break;
			
			case MODE.IAP_LIST_CLOSE_INIT:
				// キー操作を無効にする
				SA.m_CommonCanvasCtrl.SetActiveTouchMask(true);
				m_CurrentTime = 0f;
				m_ShopIapListCtrl.CloseRq ();
				ModeChange(MODE.IAP_LIST_CLOSE_LOOP);
				break;
			
			case MODE.IAP_LIST_CLOSE_LOOP:
				m_ShopIapListCtrl.SetTime (m_CurrentTime);
				m_CurrentTime += Time.smoothDeltaTime;
				if (!m_ShopIapListCtrl.IsClose ()) {
					break;
				}
				
				if (!m_ShopIapListCtrl.IsCompleteSlide ()) {
					break;
				}
				SA.m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string("SHOP_TOP_HEADER_TITLE"));
				m_ShopIapListCtrl.SetActive(false);
				ModeChange(MODE.TOP_OPEN_INIT);
				break;
			// -------------------------------------------------------
			
			//==============================================================================
			case MODE.IAP_PURCHASE_INIT:
				// Refuses a pack that would push gold over BUY_GOLD_COIN_MAX_AMOUNT. Example:
				// 9,500 owned plus a label of 1,000 against a cap of 10,000 gives 10,500, so the
				// over-cap dialog opens and its close returns to IAP_LIST_LOOP. A sum equal to the
				// cap is allowed.
				int ownedGold = SVO.user_data.gold_coin;
				int purchaseGold = SVO.shop_iap_list
					.GetVoById(m_ShopIapListCtrl.GetSelectedIapId ()).label;
				int maxAmount = game_const_mast_Proxy
					.Get_int("BUY_GOLD_COIN_MAX_AMOUNT");
				if (ownedGold + purchaseGold > maxAmount) {
					ShowDialogOverPurchaseIapAmount(MODE.IAP_LIST_LOOP);
					// ハンドリングはエラーの処理で実施
					ModeChange(MODE.ERROR_DIALOG);
				} else {
				// The attempted id is stored before the payment starts. GET_PAYMENTS_INIT compares
				// it with the payment history, and the success paths delete it.
				PlayerPrefsEx
					.SetString("IAP_TRY_CONTENT_ID_KEY",
						m_ShopIapListCtrl.GetSelectedIapId ().ToString());
				PlayerPrefsEx.Save();

				SA.m_APILoadingCtrl.OpenRq();
				// The result handler is installed before the payment call so the result reaches
				// HandlePayWithProductID. The loading overlay stays open until that handler closes
				// it.
				JalbeBex.MelvofenSdk.Me.OnPayWithProductID = HandlePayWithProductID;
				ShopIapListVO.IapItemVO iapItemVO = SVO.shop_iap_list
					.GetVoById (m_ShopIapListCtrl.GetSelectedIapId ());
				// Starts payment for the selected entry's product_id; IAP_PURCHASE_LOOP idles
				// until the result handler changes the mode.
				JalbeBex.MelvofenSdk.Me.CsPayWithProductId(iapItemVO.product_id, 1, JalbeBex.DorneRix.PAYMENT_SVR_ID, string.Empty, 1);
				ModeChange(MODE.IAP_PURCHASE_LOOP);

				}
				break;
			
			case MODE.IAP_PURCHASE_LOOP:
				// ここで通信中
				break;
			
			case MODE.IAP_PURCHASE_MONTHLY_ERROR_INIT:
				m_ShopItemPurchaseResultDialogCtrl.SetActive(true);
				// Shows the monthly limit dialog with the stored age band and limit. After it
				// closes, the list's waiting state is entered again through IAP_LIST_INIT.
				m_ShopItemPurchaseResultDialogCtrl.OpenRqWithIapMonthlyError(m_IapAge, m_IapMonthlyLimitAmount,() => {
					m_ShopItemPurchaseResultDialogCtrl.CloseRq ();
				});
				
				ModeChange(MODE.IAP_PURCHASE_MONTHLY_ERROR_LOOP);
				break;
			
			case MODE.IAP_PURCHASE_MONTHLY_ERROR_LOOP:
				if (!m_ShopItemPurchaseResultDialogCtrl.IsClose ()) {
					break;
				}
				
				m_ShopItemPurchaseResultDialogCtrl.SetActive(false);
				ModeChange (MODE.IAP_LIST_INIT);
				break;
				
			case MODE.IAP_SYNC_INIT:
				SA.m_APILoadingCtrl.OpenRq();
				// A stored buy key, set by a successful payment or by recovery, takes priority
				// over the selected list entry when choosing which purchase to sync.
				string buyContentId = PlayerPrefsEx.GetString("IAP_BUY_CONTENT_ID_KEY", string.Empty);

				if (!StringExtension.IsNullOrNullStringOrEmpty(buyContentId)) {
					m_BaseProxy = PurchaseProxy.Sync(buyContentId, null, null);
				} else {
					m_BaseProxy = PurchaseProxy.Sync(
						m_ShopIapListCtrl.GetSelectedIapId().ToString(), null, null);
				}
				ModeChange(MODE.IAP_SYNC_LOOP);
				break;
			case MODE.IAP_SYNC_LOOP:
				if (m_BaseProxy.GetStatusCode () == 
				       BaseProxy.API_ACCESS_RESULT_BUSY) {
					break;
				}
				
				SA.m_APILoadingCtrl.CloseRq();
				
				if (m_BaseProxy.GetStatusCode () == 
				       BaseProxy.API_ACCESS_RESULT_FAILURE) {
					
					// エラーハンドリングAPIの呼び出し
					HandleError(m_BaseProxy.GetErrorCode(), MODE.IAP_SYNC_INIT);
				} else {
					// A sync that reports no gold change is retried 1.5 seconds later, up to
					// DorneRix.MAX_RETRIED times, counted in AllaLin.purchaseSyncRetried. The mode
					// is parked at NONE so Update idles while SendReqLater waits, and the overlay
					// is reopened to cover the wait.
					int syncGold = SVO.purchase_sync_response.gold_coin_after 
							- SVO.purchase_sync_response.gold_coin_before;
					if (syncGold == 0) {
						JalbeBex.AllaLin.LF("充值未到账, 已尝试 {0} 次", JalbeBex.AllaLin.purchaseSyncRetried);
						if (JalbeBex.AllaLin.purchaseSyncRetried < JalbeBex.DorneRix.MAX_RETRIED) {
							JalbeBex.AllaLin.purchaseSyncRetried++;
							m_BaseProxy.Reset();
							StartCoroutine(SendReqLater(1.5f));
							SA.m_APILoadingCtrl.OpenRq();
							ModeChange(MODE.NONE);
							break;
						} else {
							// Once the retries are used up, the counter is reset and a notice is
							// shown. Execution then continues below with the same key cleanup and
							// routing as a completed sync.
							JalbeBex.AllaLin.purchaseSyncRetried = 0;
							SA.m_CommonDialogCtrl.OpenRq (
								CommonDialogCtrl.DISP_TYPE.ONLY_CLOSE,
								text_mast_Proxy.Get_string("TEXT_CONFIRM"),
								JalbeBex.DorneRix.STR_CHECK_PURCHASE_LATOR,
								false,
								string.Empty,
								null,
								true,
								text_mast_Proxy.Get_string("TEXT_CLOSE"),
								() => {
									SA.m_CommonDialogCtrl.CloseRq ();
									ModeChange(MODE.IAP_LIST_LOOP);
									SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_IAP_Back);
								},
								false,
								string.Empty,
								null,
								false,
								true);
						}
					}

					// The pending-sync flag is cleared and both content-id keys are deleted, so
					// neither the start-up check nor a later sync picks this purchase up again.
					PlayerPrefsEx.SetInt("IAP_SYNC_FLAG_KEY", 0);
					PlayerPrefsEx.DeleteKey("IAP_BUY_CONTENT_ID_KEY");
					PlayerPrefsEx.DeleteKey("IAP_TRY_CONTENT_ID_KEY");
					PlayerPrefsEx.Save();

					int purchasedGold = SVO.purchase_sync_response.gold_coin_after 
							- SVO.purchase_sync_response.gold_coin_before;
					// With no gold gained, the flow returns to the top input state when this sync
					// came from recovery, and to the purchase list otherwise; both recovery flags
					// are cleared on either route. Gained gold shows the result dialog.
					if (purchasedGold <= 0) {
						if (m_IsExistRecover || m_IsExistNotFinishedSync) {
							m_IsExistRecover = false;
							m_IsExistNotFinishedSync = false;
							ModeChange(MODE.INPUT_WAIT_INIT);
						} else {
							m_IsExistRecover = false;
							m_IsExistNotFinishedSync = false;
							ModeChange(MODE.IAP_LIST_LOOP);
						}
					} else {
						ModeChange(MODE.IAP_PURCHASE_RESULT_INIT);
					}
				}
				break;
				
			case MODE.IAP_PURCHASE_RESULT_INIT:
				SA.m_SoundManagerCtrl.PlaySE(OutGameConst.se_ShopPurchaseGold,1f,1f);
				m_ShopItemPurchaseResultDialogCtrl.SetActive(true);
				// On close, packs whose group_key reaches SUP_TICKET_GROUP_KEY go on to show the
				// item received with them; other packs return to the list.
				m_ShopItemPurchaseResultDialogCtrl.OpenRqWithIap (() => {
					m_ShopItemPurchaseResultDialogCtrl.CloseRq ();

					ShopIapListVO.IapItemVO iapItemVo = SVO.shop_iap_list.GetVoById (m_ShopIapListCtrl.GetSelectedIapId ());
					if (iapItemVo != null 
						&& iapItemVo.group_key >= game_const_mast_Proxy.Get_int("SUP_TICKET_GROUP_KEY")) {
						ModeChange(MODE.IAP_ITEM_SEND_RESULT_INIT);
					} else {
						ModeChange(MODE.IAP_LIST_INIT);
					}
				});
				SA.m_HeaderCtrl.UpdateParameter();
				
				ModeChange(MODE.IAP_PURCHASE_RESULT_LOOP);
				break;
			
			case MODE.IAP_PURCHASE_RESULT_LOOP:
				if (!m_ShopItemPurchaseResultDialogCtrl.IsClose ()) {
					break;
				}
				
				m_ShopItemPurchaseResultDialogCtrl.SetActive(false);
				
				// Recovery-driven purchases end on the top input state, normal ones on the
				// purchase list.
				if (m_IsExistRecover || m_IsExistNotFinishedSync) {
					m_IsExistRecover = false;
					m_IsExistNotFinishedSync = false;
					ModeChange(MODE.INPUT_WAIT_INIT);
				} else {
					m_IsExistRecover = false;
					m_IsExistNotFinishedSync = false;
					ModeChange(MODE.IAP_LIST_LOOP);
				}
				break;
			
			case MODE.IAP_ITEM_SEND_RESULT_INIT:
				// A missing item payload or a missing item master entry is logged, and the list is
				// shown again without the item dialog.
				if (SVO.purchase_sync_response.iapGetItem == null) {
                    m_BaseDebug.LogError("iapGetItem is null!");
					ModeChange(MODE.IAP_LIST_LOOP);
				} else {
					item_mast_VO itemVo = item_mast_Proxy
						.GetItemMasterFromID(SVO.purchase_sync_response.iapGetItem.item_id);
					if (itemVo == null) {
						m_BaseDebug.LogError(
							string.Format("item[{0}] is Not found at master",
						              SVO.purchase_sync_response.iapGetItem.item_id));
						ModeChange(MODE.IAP_LIST_LOOP);
					} else {
						// The received count is the difference of the item's counts. Example:
						// cnt_before 2 and cnt_after 5 shows 5 − 2 = 3.
						int getNum = SVO.purchase_sync_response.iapGetItem.cnt_after 
								- SVO.purchase_sync_response.iapGetItem.cnt_before;
						m_ShopItemPurchaseResultDialogCtrl.OpenRqWithIapItemGet(
							itemVo.item_id,
							itemVo.name,
							itemVo.item_type,
							itemVo.icon_type,
							(RarityType)itemVo.rarity,
							getNum,
							() => {
								ShopIapListVO.IapItemVO iapItemVo = SVO.shop_iap_list.GetVoById(m_ShopIapListCtrl.GetSelectedIapId());
								// For limited entries, bought_quantity is taken from cnt_after,
								// and the entry is removed from the list once it reaches
								// buy_limit. Example: buy_limit 1 with cnt_after 1 removes the
								// entry before the list is redrawn.
								if(iapItemVo != null && 0 < iapItemVo.buy_limit){
									iapItemVo.bought_quantity = SVO.purchase_sync_response.iapGetItem.cnt_after;
									if( iapItemVo.buy_limit <= iapItemVo.bought_quantity ){
										SVO.shop_iap_list.List.Remove(iapItemVo);
									}
									m_ShopIapListCtrl.UpdateList();
								}else{
									ModeChange(MODE.IAP_LIST_INIT);
								}
								m_ShopItemPurchaseResultDialogCtrl.CloseRq();
							});
						ModeChange(MODE.IAP_ITEM_SEND_RESULT_LOOP);
					}
				}
				break;
			
			case MODE.IAP_ITEM_SEND_RESULT_LOOP:
				if (!m_ShopItemPurchaseResultDialogCtrl.IsClose()) {
					break;
				}
				ModeChange(MODE.IAP_LIST_LOOP);
				break;
			//==============================================================================
			case MODE.ITEMBOXLIST_API_INIT:
				// API呼出の段階ではまだスライド開始しない
				m_BaseDebug.Log("アイテム一覧取得API");
				// 素材BOX? アイテム一覧を取得する
				SA.m_APILoadingCtrl.OpenRq();
				// The overlay opened here stays up through the exchanger list request as well; it
				// is closed in EXCHANGE_LIST_API_LOOP, or on failure here.
				ItemBoxProxy.List(null);
				ModeChange(MODE.ITEMBOXLIST_API_LOOP);
				break;
			
			case MODE.ITEMBOXLIST_API_LOOP:
				// 通信待ち
				if (!ItemBoxProxy.m_List.m_callback_task_finish) {
					break;
				}

				if (ItemBoxProxy.m_List.GetStatusCode () == 
				       BaseProxy.API_ACCESS_RESULT_FAILURE) {
					// 通信エラー
					SA.m_APILoadingCtrl.CloseRq();
					HandleError(ItemBoxProxy.m_List.GetErrorCode(),MODE.ITEMBOXLIST_API_INIT);
				} else {
					// Surprise ticket ids are refreshed only in the exchanger view; they feed both
					// the list and HasSupriseTicket.
					if (m_View == VIEW.EXCHANGE) {
						m_SupriseTicketIdList = SVO.item_list.GetSupriseTicketIdList();
					}

					ModeChange(MODE.EXCHANGE_LIST_API_INIT);
				}
				break;
			//==============================================================================
			case MODE.EXCHANGE_LIST_API_INIT:
				m_BaseDebug.Log("交換所一覧取得API");
				ExchangerProxy.List();
				ModeChange(MODE.EXCHANGE_LIST_API_LOOP);
				break;
			
			case MODE.EXCHANGE_LIST_API_LOOP:
				if (!ExchangerProxy.m_ExchangerList.m_callback_task_finish) {
					break;
				}
				SA.m_APILoadingCtrl.CloseRq();

				if (ExchangerProxy.m_ExchangerList.GetStatusCode () == 
				    BaseProxy.API_ACCESS_RESULT_FAILURE) 
				{
					HandleError(ExchangerProxy.m_ExchangerList.GetErrorCode(),MODE.EXCHANGE_LIST_API_INIT);
				} else 
				{
					// After an exchange, the selected exchanger is looked up again by exchange_id
					// in the refreshed list so the dialog shows current data; if it is gone, the
					// selection and the dialog are cleared. The loop does not stop at a match, so
					// with duplicate ids the last match is kept. Input stays masked until
					// EXCHANGE_LIST_INIT releases it.
					if(m_IsExchange)
					{
						SA.m_CommonCanvasCtrl.SetActiveTouchMask(true);
						m_IsExchange = false;
						bool isNoExchanger = true;
						for(int i = 0 ;i < SVO.m_ExchangerList.Count ;i++)
						{
							if(SVO.m_ExchangerList[i].exchange_id == m_ExchangeItemListCtrl.m_SelectedExchangerVO.exchange_id)
							{
								m_ExchangeItemListCtrl.m_SelectedExchangerVO = SVO.m_ExchangerList[i];
								m_ExchangerDialogCtrl.SetInformation(SVO.m_ExchangerList[i],OnMaterialItemButton);
								m_ExchangerDialogCtrl.LoadIcons();
								isNoExchanger = false;
							}
						}
						if(isNoExchanger)
						{
							m_ExchangeItemListCtrl.m_SelectedExchangerVO = null;
							m_ExchangerDialogCtrl.SetInformation(null,OnMaterialItemButton);
						}
					}
					
					// The first arrival builds the list contents; later reloads, such as the one
					// after an exchange, only refresh the items.
					if (!m_IsInitialize) {
						ModeChange (MODE.EXCHANGE_CONTENTS_INIT);
					} else {
						ModeChange(MODE.EXCHANGE_UPDATE_INIT);
					}
				}
				break;

			case MODE.EXCHANGE_CONTENTS_INIT:
				// リスト初期化
				m_ExchangeItemListCtrl.SetActive(true);
				// The list's Init runs once per list controller. Its selection callback is ignored
				// unless the list is waiting for input.
				if(!m_ExchangeItemListCtrl.isInitListComplete)
				{
					m_ExchangeItemListCtrl.Init(() =>
					                            {
						if(m_Mode != MODE.EXCHANGE_LIST_LOOP)
						{
							return;
						}
						PlayVoiceConfirmExchangeItem();
						ModeChange(MODE.EXCHANGE_DIALOG_OPEN_INIT);
					},m_CurrentExchangerType,m_CurrentExchangerDisplayType,m_SupriseTicketIdList);
				}
				SA.m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string("EXCHANGER_TITLE"));
				ModeChange (MODE.EXCHANGE_CONTENTS_LOOP);
				break;

			case MODE.EXCHANGE_CONTENTS_LOOP:
				if(!m_ExchangeItemListCtrl.isInitListComplete)
				{
					break;
				}
				ModeChange (MODE.EXCHANGE_LIST_OPEN_INIT);
				break;

			// Refreshes the items with the current type and display filters, then goes straight to
			// EXCHANGE_LIST_INIT without a slide.
			case MODE.EXCHANGE_UPDATE_INIT:
				m_ExchangeItemListCtrl.UpdateListItem(m_CurrentExchangerType,m_CurrentExchangerDisplayType);
				ModeChange (MODE.EXCHANGE_UPDATE_LOOP);
				break;

			case MODE.EXCHANGE_UPDATE_LOOP:
				ModeChange (MODE.EXCHANGE_LIST_INIT);
				break;

			case MODE.EXCHANGE_LIST_OPEN_INIT:
				// Input is masked during the slide. The first opening also initialises and opens
				// the filter buttons; later openings refresh the items instead.
				SA.m_CommonCanvasCtrl.SetActiveTouchMask(true);
				m_CurrentTime = 0f;
				m_ExchangeItemListCtrl.OpenRq();
				if(!m_IsInitialize)
				{
					m_ExchangeTopButtonsCtrl.Init(m_CurrentExchangerType, HasSupriseTicket,
					                              OnClickExchangerTypeButton, OnClickExchangerDisplyTypeButton);
					m_ExchangeTopButtonsCtrl.OpenRq();
				}
				else
				{
					m_ExchangeItemListCtrl.UpdateListItem(m_CurrentExchangerType,m_CurrentExchangerDisplayType);
				}
				ModeChange (MODE.EXCHANGE_LIST_OPEN_LOOP);
				break;

			case MODE.EXCHANGE_LIST_OPEN_LOOP:
				m_ExchangeItemListCtrl.SetTime (m_CurrentTime);
				m_CurrentTime += Time.smoothDeltaTime;
				if (!m_ExchangeItemListCtrl.IsOpen ()) {
					break;
				}
				if (!m_ExchangeItemListCtrl.IsCompleteSlide ()) {
					break;
				}
				
				// On the first opening, this state also waits for the filter buttons' animation
				// before marking the exchanger as initialised.
				if(!m_IsInitialize)
				{
					if(!m_ExchangeTopButtonsCtrl.isAnimationCompleted)
					{
						break;
					}
					m_IsInitialize = true;
				}
				SA.m_CommonCanvasCtrl.SetActiveTouchMask(false);
				ModeChange (MODE.EXCHANGE_LIST_INIT);
				break;

			case MODE.EXCHANGE_LIST_INIT:
				// The tutorial is started with EXCHANGE_LIST_INIT as its return mode, so the flow
				// comes back to this state once the tutorial ends.
				if (IsTriggerTutorial(TutorialManager.CATEGORY.EXCHANGER, MODE.EXCHANGE_LIST_INIT))
				{
					ModeChange(MODE.TUTORIAL_LOAD_INIT);
				} else
				{
					// 初めて交換所を開いた時のみ再生する
					if(!m_IsFirstExchange)
					{
						// Which greeting plays depends on whether the list reports new items.
						if(!m_ExchangeItemListCtrl.IsExistNewItems())
						{// 新しく交換できるものがなかった場合
							PlayVoiceWithExchangeTopView();	// 退屈そうなボイスと表情
						}
						else
						{// 新しく交換できるものがあった場合
							PlayVoiceAddedNewExchangeItem(); // 喜ぶボイスと表情
						}
						m_IsFirstExchange = true;
					}
					SA.m_CommonCanvasCtrl.SetActiveTouchMask(false);
					// リスト操作へ
					ModeChange (MODE.EXCHANGE_LIST_LOOP);
				}
				break;

			case MODE.EXCHANGE_LIST_LOOP:
				// 交換品選択待ち
				break;

			case MODE.EXCHANGE_DIALOG_OPEN_INIT:
				m_ExchangerDialogCtrl.gameObject.SetActive(true);
				// The dialog shows the selected exchanger and routes taps on its material icons to
				// OnMaterialItemButton; the icons are loaded only after the open animation.
				m_ExchangerDialogCtrl.SetInformation(m_ExchangeItemListCtrl.m_SelectedExchangerVO,OnMaterialItemButton);
				m_ExchangerDialogCtrl.OpenRq();
				ModeChange (MODE.EXCHANGE_DIALOG_OPEN_LOOP);
				break;

			case MODE.EXCHANGE_DIALOG_OPEN_LOOP:
				if(!m_ExchangerDialogCtrl.IsOpen ())
				{
					break;
				}
				m_ExchangerDialogCtrl.LoadIcons();
				ModeChange(MODE.EXCHANGE_DIALOG_LOOP);
				break;

			case MODE.EXCHANGE_DIALOG_LOOP:
				break;

			case MODE.EXCHANGE_API_INIT:
				// 交換を実行する
				SA.m_APILoadingCtrl.OpenRq();
				// Executes the selected exchange with the count chosen in the dialog.
				ExchangerProxy.Execute( m_ExchangeItemListCtrl.m_SelectedExchangerVO.exchange_id,
				                       m_ExchangerDialogCtrl.countNumber);
				ModeChange(MODE.EXCHANGE_API_LOOP);
				break;
			
			case MODE.EXCHANGE_API_LOOP:
				// 通信待ち
				if (!ExchangerProxy.m_ExchangerExecute.m_callback_task_finish) {
					break;
				}
				SA.m_APILoadingCtrl.CloseRq();

				if (ExchangerProxy.m_ExchangerExecute.GetStatusCode () == 
				    BaseProxy.API_ACCESS_RESULT_FAILURE) {
					m_ExchangerDialogCtrl.CloseRq ();
						// An expired exchange reloads the item box and the list; any other failure
						// reopens the exchange dialog. The dialog is closed first in both cases,
						// and the error dialog opens without its sound.
						if (ExchangerProxy.m_ExchangerExecute.GetErrorCode ()
							!= "errors.exchange.expired") {
							HandleError (ExchangerProxy.m_ExchangerExecute.GetErrorCode (), 
								MODE.EXCHANGE_DIALOG_OPEN_INIT, false, false);
						} else {
							HandleError (ExchangerProxy.m_ExchangerExecute.GetErrorCode (), 
								MODE.ITEMBOXLIST_API_INIT, false, false);
						}					
				} else {
					// m_IsExchange makes the next list reload rebind the dialog, and the reward
					// cursor restarts at the first reward of this exchange.
					m_IsExchange = true;
					m_ExchangeReward = null;
					m_ExchangeRewardIndex = 0;
					m_ExchangerDialogCtrl.CloseRq ();
					ModeChange(MODE.EXCHANGE_LIST_CHECK_INIT);
				}
				break;
			// Walks SVO.m_ExchangeRewardList one entry per pass. A character reward that is new,
			// over its limit or a soul plays its presentation, which returns here for the next
			// entry; the first other reward, or the end of the list, moves on to the receive
			// dialog. Example: [new character, item] shows the new-character presentation, and
			// then the item ends the walk.
			case MODE.EXCHANGE_LIST_CHECK_INIT:
				// 報酬数を超えたら終了
				if(SVO.m_ExchangeRewardList.Count <= m_ExchangeRewardIndex )
				{
					ModeChange (MODE.EXCHANGE_LIST_CHECK_LOOP);
				} else
				{
					// 報酬の取得
					if(SVO.m_ExchangeRewardList != null && SVO.m_ExchangeRewardList[m_ExchangeRewardIndex] != null)
					{
						// The index advances only when an entry is taken.
						m_ExchangeReward = SVO.m_ExchangeRewardList[m_ExchangeRewardIndex++];
					}
					// 中身チェック
					if(m_ExchangeReward != null)
					{
						if (m_ExchangeReward.m_RewardType == RewardType.CHARA)
						{
							CharaRewardVO charCaRewardVO = m_ExchangeReward as CharaRewardVO;
							// When several flags are set, the order is new, then limit over, then
							// soul.
							if (charCaRewardVO.isNew)
							{
								// NEW登録演出
								ModeChange (MODE.NEW_CHARA_ENTRY_INIT);
							} else if (charCaRewardVO.isLimitOver)
							{
								// 限界突破演出
								ModeChange (MODE.CHARA_RANK_UP_EVENT_INIT);
							} else if (charCaRewardVO.isSoul)
							{
								// 巫魂演出
								ModeChange (MODE.CHARA_SOUL_EVENT_INIT);
							} else
							{
								// 報酬数分リストチェック
								ModeChange (MODE.EXCHANGE_LIST_CHECK_LOOP);
							}
						} else
						{
							// 報酬数分リストチェック
							ModeChange (MODE.EXCHANGE_LIST_CHECK_LOOP);
						}
					}else
					{
						// 報酬数分リストチェック
						ModeChange (MODE.EXCHANGE_LIST_CHECK_LOOP);
					}
				}
				break;
			case MODE.EXCHANGE_LIST_CHECK_LOOP:
				ModeChange(MODE.EXCHANGE_RECEIVE_DIALOG_OPNE_INIT);
				break;


				//=========================交換報酬品ダイアログ===========================

			case MODE.EXCHANGE_MATERIAL_DIALOG_OPEN_INIT:
				// 素材ダイアログを開く
				m_ExchangeMaterialDialog.gameObject.SetActive(true);
				// Moved to the front of the dialog layer so it draws above the exchange dialog.
				m_ExchangeMaterialDialog.transform.SetAsLastSibling();	//最前列へ

				m_ExchangeMaterialDialog.OpenRq();
				ModeChange(MODE.EXCHANGE_MATERIAL_DIALOG_OPEN_LOOP);
				break;
			
			// Both branches break, so this state idles until a material dialog button callback
			// changes the mode.
			case MODE.EXCHANGE_MATERIAL_DIALOG_OPEN_LOOP:
				// ダイアログが開いてる
				if (!m_ExchangeMaterialDialog.IsOpen()) {
					break;
				}
				break;
			
			case MODE.EXCHANGE_MATERIAL_DIALOG_CLOSE_INIT:
				m_ExchangeMaterialDialog.CloseRq();
				ModeChange(MODE.EXCHANGE_MATERIAL_DIALOG_CLOSE_LOOP);
				break;
			
			case MODE.EXCHANGE_MATERIAL_DIALOG_CLOSE_LOOP:
				// ダイアログが閉じている
				if (!m_ExchangeMaterialDialog.IsClose()) {
					break;
				}
				m_ExchangeMaterialDialog.gameObject.SetActive(false);

				// Returns to the exchange dialog, which stayed open underneath the material
				// dialog.
				ModeChange(MODE.EXCHANGE_DIALOG_LOOP);
				break;


				//=========================交換報酬品のドロップ場所取得===========================

			case MODE.EXCHANGE_MATERIAL_DROP_LOCATION_API_INIT:
				// ドロップ場所取得
				SA.m_APILoadingCtrl.OpenRq();
				// The callback fills the location dialog when data arrives; the LOOP state watches
				// DropProxy.m_DropLocation for completion.
				DropProxy.DropLocation(m_SearchDropId, (DropLocationVO locationVO) => {
					m_DropLocationDialog.UpdateScrollList(locationVO);
				});
				ModeChange(MODE.EXCHANGE_MATERIAL_DROP_LOCATION_API_LOOP);
				break;
			
			case MODE.EXCHANGE_MATERIAL_DROP_LOCATION_API_LOOP:
				// 待機
				if (!DropProxy.m_DropLocation.m_callback_task_finish) {
					break;
				}
				
				if (DropProxy.m_DropLocation.GetStatusCode() == BaseProxy.API_ACCESS_RESULT_FAILURE) {
					HandleError(DropProxy.m_DropLocation.GetErrorCode(), MODE.EXCHANGE_MATERIAL_DROP_LOCATION_API_INIT);
				} else {
					SA.m_APILoadingCtrl.CloseRq();
					ModeChange(MODE.EXCHANGE_MATERIAL_DROP_LOCATION_DIALOG_OPEN_INIT);
				}
				break;


				//=========================ドロップ場所ダイアログ===========================

			case MODE.EXCHANGE_MATERIAL_DROP_LOCATION_DIALOG_OPEN_INIT:
				// ドロップ場所一覧ダイアログを開く
				m_DropLocationDialog.transform.SetAsLastSibling();	// 最前列へ
				
				// The open callback moves to the WAIT state, in which the dialog's buttons are
				// accepted.
				m_DropLocationDialog.OpenRq(() => {
					ModeChange(MODE.EXCHANGE_MATERIAL_DROP_LOCATION_DIALOG_WAIT);
				});
				ModeChange(MODE.EXCHANGE_MATERIAL_DROP_LOCATION_DIALOG_OPEN_LOOP);
				break;
			
			case MODE.EXCHANGE_MATERIAL_DROP_LOCATION_DIALOG_OPEN_LOOP:
				// ダイアログが開いている
				break;
			
			case MODE.EXCHANGE_MATERIAL_DROP_LOCATION_DIALOG_CLOSE_INIT:
				// The close callback returns to the waiting state of the material dialog, which is
				// still open.
				m_DropLocationDialog.CloseRq(()=>
				{
					ModeChange(MODE.EXCHANGE_MATERIAL_DIALOG_OPEN_LOOP);
				});
				ModeChange(MODE.EXCHANGE_MATERIAL_DROP_LOCATION_DIALOG_CLOSE_LOOP);
				break;
			
			case MODE.EXCHANGE_MATERIAL_DROP_LOCATION_DIALOG_CLOSE_LOOP:
				// 閉じるのを確認
				break;
			
			case MODE.EXCHANGE_MATERIAL_DROP_LOCATION_DIALOG_WAIT:
				// ボタンのイベント待ち
				break;

			case MODE.EXCHANGE_DIALOG_CLOSE_INIT:
				m_ExchangerDialogCtrl.CloseRq();
				ModeChange(MODE.EXCHANGE_DIALOG_CLOSE_LOOP);
				break;
			
			case MODE.EXCHANGE_DIALOG_CLOSE_LOOP:
				// ダイアログが閉じている
				if (!m_ExchangerDialogCtrl.IsClose()) 
				{
					break;
				}
				m_ExchangerDialogCtrl.gameObject.SetActive(false);
				
				m_ExchangerDialogCtrl.Reset();

				ModeChange(MODE.EXCHANGE_LIST_LOOP);
				break;
			case MODE.EXCHANGE_RECEIVE_DIALOG_OPNE_INIT:
				string firstMes = string.Empty;
				// The message key depends on two things: whether the exchange is a character
				// exchange and whether m_ExchangeReward.present is set. That gives four texts,
				// each formatted with the item name and the chosen count.
				if (m_ExchangeItemListCtrl.IsTypeCharacter()) {
					if (!m_ExchangeReward.present) {
						firstMes = string.Format(text_mast_Proxy.Get_string("EXCHANGE_RECEIVE_DIALOG_DECISION_EXPLANATION_CHARA"),m_ExchangeItemListCtrl.GetSelectItemName (), m_ExchangerDialogCtrl.countNumber.ToString ());
					} else {
						firstMes = string.Format(text_mast_Proxy.Get_string("EXCHANGE_RECEIVE_DIALOG_DECISION_EXPLANATION_CHARA_MAX"),m_ExchangeItemListCtrl.GetSelectItemName (), m_ExchangerDialogCtrl.countNumber.ToString ());
					}
				} else {
					if (!m_ExchangeReward.present) {
						firstMes = string.Format(text_mast_Proxy.Get_string("EXCHANGE_RECEIVE_DIALOG_DECISION_EXPLANATION"),m_ExchangeItemListCtrl.GetSelectItemName (), m_ExchangerDialogCtrl.countNumber.ToString ());
					} else {
						firstMes = string.Format(text_mast_Proxy.Get_string("EXCHANGE_RECEIVE_DIALOG_DECISION_EXPLANATION_MAX"),m_ExchangeItemListCtrl.GetSelectItemName (), m_ExchangerDialogCtrl.countNumber.ToString ());
					}
				}
				SA.m_CommonDialogCtrl.OpenRq (
					CommonDialogCtrl.DISP_TYPE.ONLY_CLOSE,
					text_mast_Proxy.Get_string("EXCHANGE_DIALOG_DECISION_TITLE"),
					firstMes,
					false,
					string.Empty,
					null,
					true,
					text_mast_Proxy.Get_string("TEXT_OK"),
					() => {
					// Ignored unless this dialog's waiting state is current, so a second tap does
					// not start a second close.
					if (m_Mode != MODE.EXCHANGE_RECEIVE_DIALOG_OPNE_LOOP) {
						return;
					}
					SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_IAP_Back);
					ModeChange(MODE.EXCHANGE_RECEIVE_DIALOG_CLOSE_INIT);
					PlayVoiceResultExchangeItem();
				},
					false,
					string.Empty,
					null,
					false,
					false);
				SA.m_CommonDialogCtrl.EnableMessageRichText(true);
				ModeChange(MODE.EXCHANGE_RECEIVE_DIALOG_OPNE_LOOP);
				break;
			case MODE.EXCHANGE_RECEIVE_DIALOG_OPNE_LOOP:
				break;
			case MODE.EXCHANGE_RECEIVE_DIALOG_CLOSE_INIT:
				SA.m_CommonDialogCtrl.CloseRq();
				ModeChange (MODE.EXCHANGE_RECEIVE_DIALOG_CLOSE_LOOP);
				break;
			case MODE.EXCHANGE_RECEIVE_DIALOG_CLOSE_LOOP:
				if (!SA.m_CommonDialogCtrl.IsClose()) {
					break;
				}
				// After the notice closes, the item box and the exchanger list are reloaded;
				// because m_IsExchange is set, that reload also refreshes the dialog's exchanger.
				ModeChange(MODE.ITEMBOXLIST_API_INIT);
				break;
				//=========================報酬演出===========================
				
			case MODE.NEW_CHARA_ENTRY_INIT:
				// The overlay and touch mask cover the prefab load. The prefab is loaded and
				// instantiated only the first time and reparented to the dialog layer; Setup runs
				// in both cases.
				SA.m_APILoadingCtrl.OpenRq();
				SA.m_CommonCanvasCtrl.SetActiveTouchMask(true);
				if (m_NewCharaEntryDialogCtrl == null) {
					ResourceUtil.LoadUIPrefab(
					"CommonUI/NewCharaEntryDialogPrefab", 
					(GameObject obj) => {
						m_NewCharaEntryDialogCtrl 
						= PrefabHolder.InstantiatePrefabTo<NewCharaEntryDialogCtrl>(obj, transform);
						m_NewCharaEntryDialogCtrl.transform.SetParent(m_DialogLayer, false);
						LoadNewCharaEntryDialog(m_ExchangeReward.m_RewardId);
					});
				} else {
					LoadNewCharaEntryDialog(m_ExchangeReward.m_RewardId);
				}
				ModeChange(MODE.NEW_CHARA_ENTRY_OPEN);
				break;
			case MODE.NEW_CHARA_ENTRY_OPEN:
				// The dialog opens only after the instance exists, its Setup completion has fired
				// and no sound is still loading.
				if (m_NewCharaEntryDialogCtrl == null) {
					break;
				}
				if (!m_LoadNewCharaEntryDialogCtrl) {
					break;
				}
				if (SA.m_SoundManagerCtrl.m_IsLoading) {
					break;
				}
				SA.m_APILoadingCtrl.CloseRq();
				m_NewCharaEntryDialogCtrl.OpenRq(true);
				ModeChange(MODE.NEW_CHARA_ENTRY_LOOP);
				break;
			case MODE.NEW_CHARA_ENTRY_LOOP:
				if (!m_NewCharaEntryDialogCtrl.IsOpen()) 
				{
					break;
				}
				SA.m_CommonCanvasCtrl.SetActiveTouchMask(false);
				ModeChange(MODE.NEW_CHARA_ENTRY_WAIT);
				break;
			case MODE.NEW_CHARA_ENTRY_WAIT:
				if (!m_NewCharaEntryDialogCtrl.IsClose()) 
				{
					break;
				}
				// 報酬数分リストチェック
				ModeChange (MODE.EXCHANGE_LIST_CHECK_INIT);
				break;

			// Uses the same lazy creation as the new-character dialog, but here the Setup callback
			// in LoadCharaRankUpDialog opens the dialog itself.
			case MODE.CHARA_RANK_UP_EVENT_INIT:
				m_BaseDebug.Log("限界突破ダイアログ");
				SA.m_CommonCanvasCtrl.SetActiveTouchMask(true);
				if (m_CharaRankUpDialogCtrl == null) {
					ResourceUtil.LoadUIPrefab(
						"CommonUI/CharaRankUpDialogPrefab", 
						(GameObject obj) => {
							m_CharaRankUpDialogCtrl 
								= PrefabHolder.InstantiatePrefabTo<CharaRankUpDialogCtrl>(obj, transform);
							m_CharaRankUpDialogCtrl.transform.SetParent(m_DialogLayer, false);
							LoadCharaRankUpDialog(m_ExchangeReward);
						});
				} else {
					LoadCharaRankUpDialog(m_ExchangeReward);
				}
				ModeChange(MODE.CHARA_RANK_UP_EVENT_LOOP);
				break;
			case MODE.CHARA_RANK_UP_EVENT_LOOP:
				// These waits use return instead of break, which also skips the idle and talk
				// checks after the switch until the dialog is open.
				if (m_CharaRankUpDialogCtrl == null) {
					return;
				}
				
				if (!m_LoadFinishedCharaRankUpDialogCtrl) {
					return;
				}
				
				if (!m_CharaRankUpDialogCtrl.IsOpen())
				{
					return;
				}

				SA.m_CommonCanvasCtrl.SetActiveTouchMask(false);
				ModeChange(MODE.CHARA_RANK_UP_DIALOG_LOOP);
				break;
			// Returns again while the rank-up dialog stays open, then resumes the reward walk.
			case MODE.CHARA_RANK_UP_DIALOG_LOOP:
				if (!m_CharaRankUpDialogCtrl.IsClose()) 
				{
					return;
				}
				
				// 報酬数分リストチェック
				ModeChange (MODE.EXCHANGE_LIST_CHECK_INIT);
				break;
			 case MODE.CHARA_SOUL_EVENT_INIT:
				m_BaseDebug.Log("巫魂ダイアログ");
				SA.m_CommonCanvasCtrl.SetActiveTouchMask(true);
				if (m_CharaSoulDialogCtrl == null) {
					ResourceUtil.LoadUIPrefab(
						"CommonUI/CharaSoulDialogPrefab", 
						(GameObject obj) => {
							m_CharaSoulDialogCtrl 
								= PrefabHolder.InstantiatePrefabTo<CharaSoulDialogCtrl>(obj, transform);
							m_CharaSoulDialogCtrl.transform.SetParent(m_DialogLayer, false);
							LoadCharaSoulDialog(m_ExchangeReward);
						});
				} else {
					LoadCharaSoulDialog(m_ExchangeReward);
				}
				ModeChange(MODE.CHARA_SOUL_EVENT_LOOP);
				break;
			case MODE.CHARA_SOUL_EVENT_LOOP:
				// The soul dialog counts as ready once IsUpdateItem reports true; the returns here
				// skip the checks after the switch as well.
				if (m_CharaSoulDialogCtrl == null) {
					return;
				}
				
				if (!m_LoadFinishedCharaSoulDialogCtrl) {
					return;
				}

				if(!m_CharaSoulDialogCtrl.IsUpdateItem())
				{
					return;
				}
				
				SA.m_CommonCanvasCtrl.SetActiveTouchMask(false);
				ModeChange(MODE.CHARA_SOUL_DIALOG_LOOP);
				break;
			case MODE.CHARA_SOUL_DIALOG_LOOP:
				if (!m_CharaSoulDialogCtrl.IsClose()) 
				{
					return;
				}
				
				// 報酬数分リストチェック
				ModeChange (MODE.EXCHANGE_LIST_CHECK_INIT);
				break;

			case MODE.EXCHANGE_LIST_CLOSE_INIT:
				// キー操作を無効にする
				SA.m_CommonCanvasCtrl.SetActiveTouchMask(true);
				m_CurrentTime = 0f;
				// The list and the filter buttons close together.
				m_ExchangeItemListCtrl.CloseRq ();
				m_ExchangeTopButtonsCtrl.CloseRq();
				ModeChange(MODE.EXCHANGE_LIST_CLOSE_LOOP);
				break;

			case MODE.EXCHANGE_LIST_CLOSE_LOOP:
				m_ExchangeItemListCtrl.SetTime (m_CurrentTime);
				m_CurrentTime += Time.smoothDeltaTime;
				if (!m_ExchangeItemListCtrl.IsClose ()) {
					break;
				}
				
				if (!m_ExchangeItemListCtrl.IsCompleteSlide ()) {
					break;
				}
				// Also waits for the filter buttons component to be active and enabled before
				// leaving.
				if(!m_ExchangeTopButtonsCtrl.isActiveAndEnabled)
				{
					break;
				}
				SA.m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string("SHOP_TOP_HEADER_TITLE"));
				m_ShopItemListCtrl.SetActive(false);
				// Cleared so the next exchanger visit passes through EXCHANGE_CONTENTS_INIT and
				// initialises the filter buttons again.
				m_IsInitialize = false;
				ModeChange(MODE.TOP_OPEN_INIT);
				break;

			// A filter change slides the list out, updates its items with the new filters and
			// slides it back in through EXCHANGE_LIST_OPEN_INIT.
			case MODE.EXCHANGE_LIST_CHANGE_CLOSE_INIT:
				m_CurrentTime = 0f;
				m_ExchangeItemListCtrl.CloseRq ();

				ModeChange(MODE.EXCHANGE_LIST_CHANGE_CLOSE_LOOP);
				break;
			
			case MODE.EXCHANGE_LIST_CHANGE_CLOSE_LOOP:
				m_ExchangeItemListCtrl.SetTime (m_CurrentTime);
				m_CurrentTime += Time.smoothDeltaTime;
				if (!m_ExchangeItemListCtrl.IsClose ()) {
					break;
				}
				
				if (!m_ExchangeItemListCtrl.IsCompleteSlide ()) {
					break;
				}

				m_ExchangeItemListCtrl.UpdateListItem(m_CurrentExchangerType,m_CurrentExchangerDisplayType);

				ModeChange(MODE.EXCHANGE_LIST_OPEN_INIT);
				break;
			// -------------------------------------------------------
			case MODE.REGISTER_BIRTHDAY_INIT:
				// The first register callback closes the dialog and, when there is no input error,
				// continues to the confirmation; with an error, REGISTER_BIRTHDAY_LOOP returns to
				// the purchase list once the dialog has closed. The second callback restarts
				// registration. The third closes the dialog, after which the same loop returns to
				// the list.
				m_ShopRegisterBirthDayDialogCtrl.SetActive(true);
				m_ShopRegisterBirthDayDialogCtrl.SetPlaySe(false);
				m_ShopRegisterBirthDayDialogCtrl.OpenRqWithRegister (
					(bool isError) => {
						m_ShopRegisterBirthDayDialogCtrl.SetPlaySe(false);
						m_ShopRegisterBirthDayDialogCtrl.CloseRq();

						if(!isError)
						{
							m_ShopRegisterBirthDayDialogCtrl.SetPlaySe(true);
							ModeChange(MODE.REGISTER_BIRTHDAY_CONFIRM_INIT);
						}
					},
					() => {
						m_ShopRegisterBirthDayDialogCtrl.SetPlaySe(false);
					   	ModeChange(MODE.REGISTER_BIRTHDAY_INIT);
					},
					() => {
						m_ShopRegisterBirthDayDialogCtrl.SetPlaySe(true);
						m_ShopRegisterBirthDayDialogCtrl.CloseRq();
					});

				ModeChange(MODE.REGISTER_BIRTHDAY_LOOP);
				break;
			
			case MODE.REGISTER_BIRTHDAY_LOOP:
				if(m_ShopRegisterBirthDayDialogCtrl == null) {
					break;
				}

				if (!m_ShopRegisterBirthDayDialogCtrl.IsClose ()) {
					break;
				}

				m_ShopRegisterBirthDayDialogCtrl.SetActive(false);
				ModeChange(MODE.IAP_LIST_LOOP);
				break;

			case MODE.REGISTER_BIRTHDAY_CONFIRM_INIT:
				// Waits for the register dialog to finish closing before opening it again as a
				// confirmation.
				if(!m_ShopRegisterBirthDayDialogCtrl.IsClose()) {
					break;
				}

				m_ShopRegisterBirthDayDialogCtrl.SetActive(true);
				m_ShopRegisterBirthDayDialogCtrl.SetPlaySe(false);
				// The first confirm callback closes the dialog and calls the registration API; the
				// second closes it, and CONFIRM_LOOP then returns to the purchase list.
				m_ShopRegisterBirthDayDialogCtrl.OpenRqWithConfirm(
					(bool isError) => {
						m_ShopRegisterBirthDayDialogCtrl.SetPlaySe(false);
						m_ShopRegisterBirthDayDialogCtrl.CloseRq();
						ModeChange(MODE.REGISTER_BIRTHDAY_API_INIT);
							
					},
					() => {
						m_ShopRegisterBirthDayDialogCtrl.SetPlaySe(true);
						m_ShopRegisterBirthDayDialogCtrl.CloseRq();
					});
				ModeChange(MODE.REGISTER_BIRTHDAY_CONFIRM_LOOP);
				break;

			case MODE.REGISTER_BIRTHDAY_CONFIRM_LOOP:
				if(!m_ShopRegisterBirthDayDialogCtrl.IsClose()){
					break;
				}

				m_ShopRegisterBirthDayDialogCtrl.SetActive(false);
				ModeChange(MODE.IAP_LIST_LOOP);
				break;

			case MODE.REGISTER_BIRTHDAY_API_INIT:
				// The API call waits for the confirmation to close. On success the birthday is
				// marked as registered, and closing the completion dialog resumes the purchase at
				// IAP_PURCHASE_INIT; on failure the flow returns to the confirmation.
				if(!m_ShopRegisterBirthDayDialogCtrl.IsClose()) {
					break;
				}

				SA.m_APILoadingCtrl.OpenRq();
				SakashoAPIProxy.SetBirthday(m_ShopRegisterBirthDayDialogCtrl.GetInputtedYear(),m_ShopRegisterBirthDayDialogCtrl.GetInputtedMonth(),
					(Dictionary<string, object> response) => {
						SVO.shop_iap_list.IsRegisterBirthDay = true;
						SA.m_APILoadingCtrl.CloseRq();
						ShowDialogWithRegisterBirthdayFinish(()=>
							{
							ModeChange(MODE.IAP_PURCHASE_INIT);
							});
					},
					(SakashoError error) => {
						SA.m_APILoadingCtrl.CloseRq();
						HandleError(error.ErrorCode, MODE.REGISTER_BIRTHDAY_CONFIRM_INIT);
					});
				ModeChange(MODE.REGISTER_BIRTHDAY_API_LOOP);
				break;
			
			case MODE.REGISTER_BIRTHDAY_API_LOOP:
				// ここで通信中
				break;

			case MODE.WEBVIEW_COMMERCIAL_INIT:
				SA.m_APILoadingCtrl.OpenRq();
				// The URL with token from the response is opened in the web view; the LOOP state
				// goes back to the purchase list once the web view reports open.
				SakashoAPIProxy.GetCommonTemplateURL_Call("tokusho_ho_android",
					(Dictionary<string, object> response_GetURL) => {
						SA.m_APILoadingCtrl.CloseRq();
						string url = response_GetURL["url_with_token"] as string;
						SA.m_WebViewCtrl.SetUrl(url);
						SA.m_WebViewCtrl.OpenRq();
					},
					(SakashoError error_GetURL) => {
						SA.m_APILoadingCtrl.CloseRq();
						HandleError(error_GetURL.ErrorCode, MODE.WEBVIEW_COMMERCIAL_INIT);
					}
				);
				ModeChange(MODE.WEBVIEW_COMMERCIAL_LOOP);
				break;

			case MODE.WEBVIEW_COMMERCIAL_LOOP:
				if(!SA.m_WebViewCtrl.IsOpen()) {
					break;
				}
				ModeChange(MODE.IAP_LIST_LOOP);
				break;
			// Same flow as the commercial web view, using a different template name.
			case MODE.WEBVIEW_SETTLEMENT_INIT:
				SA.m_APILoadingCtrl.OpenRq();
				SakashoAPIProxy.GetCommonTemplateURL_Call("shikin_kessai_ho",
					(Dictionary<string, object> response_GetURL) => {
						SA.m_APILoadingCtrl.CloseRq();
						string url = response_GetURL["url_with_token"] as string;
						SA.m_WebViewCtrl.SetUrl(url);
						SA.m_WebViewCtrl.OpenRq();
					},
					(SakashoError error_GetURL) => {
						SA.m_APILoadingCtrl.CloseRq();
						HandleError(error_GetURL.ErrorCode, MODE.WEBVIEW_SETTLEMENT_INIT);
					}
				);
				ModeChange(MODE.WEBVIEW_SETTLEMENT_LOOP);
				break;

			case MODE.WEBVIEW_SETTLEMENT_LOOP:
				if(!SA.m_WebViewCtrl.IsOpen()) {
					break;
				}
				ModeChange(MODE.IAP_LIST_LOOP);
				break;

			case MODE.CLOSE_INIT:
				// 画面遷移のローディングを生成し、ヘッダーを消す
				SA.m_AndroidBackKeyCtrl.ClearBackKeyCallback();
				SA.m_ChangeViewLoadingCtrl.OpenRq(null);
				ModeChange(MODE.CLOSE_LOOP);
				break;
			
			// The scene load starts only once the loading screen has fully covered the view; the
			// terminal modes then idle.
			case MODE.CLOSE_LOOP:
				// ロード画面
				if (!SA.m_ChangeViewLoadingCtrl.IsOpen()) {
					break;
				}
				SA.m_SQManager.LoadAsync (SQManager.SQ.SHOP, null);
				ModeChange (MODE.CLOSE);
				break;

			case MODE.RETURN_MY_PAGE_INIT:
				// 画面遷移のローディングを生成し、ヘッダーを消す
				SA.m_ChangeViewLoadingCtrl.OpenRq(null);
				ModeChange(MODE.RETURN_MY_PAGE_LOOP);
				break;
			
			case MODE.RETURN_MY_PAGE_LOOP:
				// ロード画面
				if (!SA.m_ChangeViewLoadingCtrl.IsOpen()) {
					break;
				}
				SA.m_SQManager.LoadAsync(SQManager.SQ.MY_PAGE, null);
				ModeChange (MODE.RETURN_MY_PAGE);
				break;

			case MODE.RETURN_QUEST_INIT:
				// 画面遷移のローディングを生成し、ヘッダーを消す
				SA.m_ChangeViewLoadingCtrl.OpenRq(null);
				ModeChange(MODE.RETURN_QUEST_LOOP);
				break;
			
			case MODE.RETURN_QUEST_LOOP:
				// ロード画面
				if (!SA.m_ChangeViewLoadingCtrl.IsOpen()) {
					break;
				}
				SA.m_SQManager.LoadAsync(SQManager.SQ.QUEST_PAGE, null);
				ModeChange (MODE.CLOSE);
				break;
			
			case MODE.RETURN_REQUEST_INIT:
				// 画面遷移のローディングを生成し、ヘッダーを消す
				SA.m_ChangeViewLoadingCtrl.OpenRq(null);
				ModeChange(MODE.RETURN_REQUEST_LOOP);
				break;
			
			case MODE.RETURN_REQUEST_LOOP:
				// ロード画面
				if (!SA.m_ChangeViewLoadingCtrl.IsOpen()) {
					break;
				}
				SA.m_SQManager.LoadAsync(SQManager.SQ.REQUEST, null);
				ModeChange (MODE.CLOSE);
				break;
			
			case MODE.ERROR_FINISH:
				// Reached through HandleError for store server errors on non-purchase calls.
				SA.m_SQManager.ReturnTitle();
				ModeChange (MODE.NONE);
				break;
			// -------------------------------------------------------
			
			case MODE.TUTORIAL_LOAD_INIT:
				SA.m_APILoadingCtrl.OpenRq();
				
				// The tutorial manager prefab is instantiated only when none exists;
				// TUTORIAL_LOAD_LOOP waits until SA.m_TutorialManager is set.
				if (SA.m_TutorialManager == null) {
					ResourceUtil.LoadUIPrefab(
						"Tutorial/TutorialManager",
						(GameObject prefab) => {
							PrefabHolder.InstantiatePrefabTo<TutorialManager>(prefab, m_HeaderLayer);
					});
				}
				
				ModeChange(MODE.TUTORIAL_LOAD_LOOP);
				break;
			
			case MODE.TUTORIAL_LOAD_LOOP:
				if (SA.m_TutorialManager == null) {
					break;
				}
				
				SA.m_TutorialManager.InitScrollWindow(m_TutorialCategory);
				ModeChange(MODE.TUTORIAL_INIT);
				break;
			
			case MODE.TUTORIAL_INIT:
				if (!SA.m_TutorialManager.ScrollWindow.IsLoadCompleted()) {
					break;
				}
				
				SA.m_APILoadingCtrl.CloseRq();
				ModeChange(MODE.TUTORIAL_LOOP);
				break;
			
			case MODE.TUTORIAL_LOOP:
				if (!SA.m_TutorialManager.IsFinishedScrollTutorial()) {
					break;
				}
				
				ModeChange (MODE.TUTORIAL_PROGRESS_API_INIT);
				break;
			
			case MODE.TUTORIAL_PROGRESS_API_INIT:
				SA.m_APILoadingCtrl.OpenRq();
				// Reports progress for the stored category with the fixed value 99; on success the
				// flow resumes at the mode saved by IsTriggerTutorial.
				MemberProxy.TutorialProgress((int)m_TutorialCategory,
				                             99);
				
				ModeChange(MODE.TUTORIAL_PROGRESS_API_LOOP);
				break;
			
			case MODE.TUTORIAL_PROGRESS_API_LOOP:
				if (!MemberProxy.m_TutorialProgress.m_callback_task_finish) {
					return;
				}
				
				SA.m_APILoadingCtrl.CloseRq();
				
				if (MemberProxy.m_TutorialProgress.GetStatusCode () == 
				    BaseProxy.API_ACCESS_RESULT_FAILURE) {
					
					// エラーハンドリングAPIの呼び出し
					HandleError(MemberProxy.m_TutorialProgress.GetErrorCode (), 
					            MODE.TUTORIAL_PROGRESS_API_INIT);
				} else {
					ModeChange(m_TutorialRecoverMode);
				}
				break;
		}
		
		// メニューが開いていない状態の場合、一定時間なにもしていなければ放置モーション
		if (!SA.m_CommonMenuCtrl.IsOpen() && !m_IsAnimClickTalk) {
			UpdateLeaveAnimation();
		}
		
		// 会話再生終了を監視
		if (m_IsAnimClickTalk 
			&& !m_EmoteCtrl.IsPlayingAnimation()) {
			m_IsAnimClickTalk = false;
			m_EmoteCtrl.PlayDefaultAnimation();
			m_CharacterViewMessageCtrl.CloseRq();
		}
		
		// ボイスを伴わない放置ボイスの終了待ち
		if (m_IsAnimLeaveNoVoice) {
			// Silent idle motions end on a timer instead, counted down with Time.deltaTime from
			// the value set in UpdateLeaveAnimation.
			m_TalkTimer -= Time.deltaTime;
			if (m_TalkTimer <= 0.0f) {
				m_IsAnimLeaveNoVoice = false;
				m_EmoteCtrl.PlayDefaultAnimation();
				m_CharacterViewMessageCtrl.CloseRq();
			}
		}
	}
	
	#region dialog
	
	/// <summary>
	/// ダイアログを表示(リカバリー確認)
	/// </summary>
	/// <param name="nextMode">Next mode.</param>
	private void ShowDialogWithRecover(MODE nextMode)
	{
		// A single close button; its callback closes the dialog, moves to nextMode and plays the
		// back sound.
		string message = text_mast_Proxy.Get_string("SHOP_IAP_EXIST_RECOVER_MESSAGE");
		SA.m_CommonDialogCtrl.OpenRq (
			CommonDialogCtrl.DISP_TYPE.ONLY_CLOSE,
			text_mast_Proxy.Get_string("TEXT_CONFIRM"),
			message,
			false,
			string.Empty,
			null,
			true,
			text_mast_Proxy.Get_string("TEXT_CLOSE"),
			() => {
				SA.m_CommonDialogCtrl.CloseRq ();
				ModeChange(nextMode);
				SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_IAP_Back);
			},
			false,
			string.Empty,
			null,
			false,
			true);
	}
	
	/// <summary>
	/// ダイアログを表示(ガチャを引くためのショップ表示)
	/// </summary>
	/// <param name="callbackCancel">キャンセボタンタップ時のコールバック</param>
	/// <param name="callbackShop">ショップボタンボタンタップ時のコールバック</param>
	private void ShowDialogWithIapShop(Action callbackCancel, Action callbackShop)
	{
		// No, the left button, runs callbackCancel, and Yes, the right button, runs callbackShop.
		// Each closes the dialog first, and a null callback is skipped.
		string message = text_mast_Proxy.Get_string("SHOP_NOT_ENOUGH_GOLD_WITH_PURCHASE_ITEM");

		SA.m_CommonDialogCtrl.OpenRq (CommonDialogCtrl.DISP_TYPE.ONLY_CLOSE,
			text_mast_Proxy.Get_string("SHOP_PURCHASE_GOLD_BUY_TITLE"),
			message,
			true,
			text_mast_Proxy.Get_string("TEXT_NO"),
			() => {
				SA.m_CommonDialogCtrl.CloseRq();
				SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_BackList);

				if (callbackCancel == null) {
					return;
				}
				callbackCancel();
			},
			false ,
			string.Empty,
			null,
			true,
			text_mast_Proxy.Get_string("TEXT_YES"),
			() => {
				SA.m_CommonDialogCtrl.CloseRq();
				SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_BackType);
				if (callbackShop == null) {
					return;
				}
				callbackShop();
			}
		);
		// The left button image is changed after OpenRq.
		SA.m_CommonDialogCtrl.SetLeftButtonImage (1);
	}

	/// <summary>
	/// ダイアログを表示(課金上限超過時確認)
	/// </summary>
	/// <param name="nextMode">Next mode.</param>
	private void ShowDialogOverPurchaseIapAmount(MODE nextMode)
	{
		// Uses the same single-button pattern as the recovery notice.
		string message = text_mast_Proxy.Get_string("SHOP_BUY_GOLD_OVER_AMOUNT_MESSAGE");
		SA.m_CommonDialogCtrl.OpenRq (
			CommonDialogCtrl.DISP_TYPE.ONLY_CLOSE,
			text_mast_Proxy.Get_string("SHOP_PURCHASE_GOLD_BUY_TITLE"),
			message,
			false,
			string.Empty,
			null,
			true,
			text_mast_Proxy.Get_string("TEXT_CLOSE"),
			() => {
				SA.m_CommonDialogCtrl.CloseRq ();
				SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_IAP_Back);
				ModeChange(nextMode);
		},
			false,
			string.Empty,
			null,
			false,
			true);
	}

	/// <summary>
	/// ダイアログを表示(誕生日登録完了確認)
	/// </summary>
	/// <param name="callbackClose">Callback close.</param>
	private void ShowDialogWithRegisterBirthdayFinish(Action callbackClose)
	{
		// The close button plays the back sound and then runs callbackClose when one is given.
		SA.m_CommonDialogCtrl.OpenRq (
			CommonDialogCtrl.DISP_TYPE.ONLY_CLOSE,
			text_mast_Proxy.Get_string("SHOP_FINISH_REGISTER_BIRTHDAY_TITLE"),
			text_mast_Proxy.Get_string("SHOP_FINISH_REGISTER_BIRTHDAY_MESSAGE"),
			false,
			string.Empty,
			null,
			true,
			text_mast_Proxy.Get_string("TEXT_CLOSE"),
			() => {
				SA.m_CommonDialogCtrl.CloseRq ();
				SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_IAP_Back);

				if (callbackClose == null) {
					return;
				}
				callbackClose();
			},
			false,
			string.Empty,
			null,
			false,
			false);
	}

	/// <summary>
	/// ダイアログを表示(アイテム購入最終確認)
	/// </summary>
	/// <param name="message">確認メッセージ</param>
	/// <param name="isPurchaseGold">ゴールド購入か</param>
	/// <param name="callbackYes">はいボタンタップ時のコールバック</param>
	/// <param name="callbackNo">いいえボタンタップ時のコールバック</param>
	private void ShowDialogConfirmPurchaseItem(string message, bool isPurchaseGold,
		Action callbackYes, Action callbackNo)
	{
		// No runs callbackNo and Yes runs callbackYes, each after closing the dialog. Rich text is
		// enabled for the message, and the commercial law button is shown only for gold purchases.
		SA.m_CommonDialogCtrl.OpenRq (CommonDialogCtrl.DISP_TYPE.ONLY_CLOSE,
		                              text_mast_Proxy.Get_string("SHOP_PURCHASE_ITEM_DIALOG_TITLE"),
		                              message,
		                              true,
		                              text_mast_Proxy.Get_string("TEXT_NO"),
		                              () => {
			SA.m_CommonDialogCtrl.CloseRq();
			SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_IAP_Back);

			if (callbackNo == null) {
				return;
			}
			callbackNo();
		},
		false ,
		string.Empty,
		null,
		true,
		text_mast_Proxy.Get_string("TEXT_YES"),
		() => {
			SA.m_CommonDialogCtrl.CloseRq();
			SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_IAP_Try);
			if (callbackYes == null) {
				return;
			}
			callbackYes();
		});

		SA.m_CommonDialogCtrl.SetLeftButtonImage (1);
		SA.m_CommonDialogCtrl.EnableMessageRichText (true);
		SA.m_CommonDialogCtrl.SetActiveCommercialLawButton (isPurchaseGold);
	}
	
	#endregion dialog

	/// <summary>ゴールド＆課金のボタンのコールバック</summary>
	/// <param name="view">View.</param>
	private void CallbackTopButtons (VIEW view)
	{
		// The sound plays even when ChangeView then refuses the purchase view.
		SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_BackType);
		ChangeView (view);
	}

	/// <summary>表示の切替.</summary>
	/// <param name="view">View.</param>
	private void ChangeView(VIEW view)
	{
		// While is_obt_progress is set, the purchase view is refused with an error dialog, and
		// m_View keeps its old value.
		if(view == VIEW.IAP && SVO.common_defines.is_obt_progress)
		{
			SA.m_CommonDialogCtrl.OpenShopOBTError();
			return;
		}
		m_View = view;
		
		// All four non-top views start the same top slide-out; TOP_CLOSE_LOOP then picks the
		// screen to open from m_View.
		switch (m_View) {
			case VIEW.ITEM:
			case VIEW.IAP:
			case VIEW.EXCHANGE:
			case VIEW.HAPPYBOX:
				ModeChange (MODE.TOP_CLOSE_INIT);
			break;
		}
	}

	/// <summary>ボイステーブル作成.</summary>
	private void InitVoice()
	{
		// ボイス用キャラVOの生成
		SVO.on_view_chara = new CharaVO();
		// The navigator's character and costume ids both come from the NAVI_CHARA_ID constant. Its
		// master data is attached here for the later voice and message lookups.
		SVO.on_view_chara.chara_id = game_const_mast_Proxy.Get_string("NAVI_CHARA_ID");
		SVO.on_view_chara.costume_id = SVO.on_view_chara.chara_id;

		SVO.on_view_chara.m_chara_image_position_mast_VO = chara_image_position_mast_Proxy.Get_chara_image_position_mast_VO_From_chara_id(SVO.on_view_chara.chara_id);
		SVO.on_view_chara.m_chara_touch_rect_mast_VOs = chara_touch_rect_mast_Proxy.Get_chara_touch_rect_mast_VOs_From_chara_id(SVO.on_view_chara.chara_id);
		SVO.on_view_chara.m_chara_zoom_rect_mast_VOs = chara_zoom_rect_mast_Proxy.Get_chara_zoom_rect_mast_VOs_From_chara_id(SVO.on_view_chara.chara_id);
		SVO.on_view_chara.m_chara_voice_mast_VOs = chara_voice_mast_Proxy.Get_chara_voice_mast_VOs_From_chara_id(SVO.on_view_chara.chara_id);

		List<chara_touch_rect_mast_VO> chara_touch_rect_mast_VOs = chara_touch_rect_mast_Proxy.Get_chara_touch_rect_mast_VOs_From_chara_id(SVO.on_view_chara.chara_id);
		
		// Without touch rects, m_TouchVoices keeps its previous contents and no tap voices are
		// built.
		if (chara_touch_rect_mast_VOs == null) {
			return;
		}
		
		// indexArray maps area number to list position, so area_no values must run from 1 to the
		// rect count; a value outside that range throws IndexOutOfRangeException. Example: area_no
		// values 2, 1, 3 give indexArray [1, 0, 2], so m_TouchVoices[0] holds area 1's voices.
		int[] indexArray = new int[chara_touch_rect_mast_VOs.Count];
		for (int i = 0; i < chara_touch_rect_mast_VOs.Count; i++) {
			indexArray[chara_touch_rect_mast_VOs[i].area_no - 1] = i;
		}
		
		// One voice list per touch area, in area order, filtered by the character's trust level
		// and the area's voice_id.
		m_TouchVoices = new List<List<chara_voice_mast_VO>>();
		for (int i = 0; i < indexArray.Length; i++) {
			m_TouchVoices.Add(chara_voice_mast_Proxy.
				Get_chara_voice_mast_VOs_From_TrustLevel(
					SVO.on_view_chara.chara_id,
					SVO.on_view_chara.trust_level,
					chara_touch_rect_mast_VOs[indexArray[i]].voice_id));
		}
	}

	/// <summary> トップ画面ボイス再生.</summary>
	private void PlayVoiceWithTopView()
	{
		// Returns without playing while another line is playing. Otherwise it picks a random entry
		// (Random.Range excludes its upper bound, so any index of the list can be chosen), plays
		// it with its message, flags the talk so Update can detect its end, and restarts the idle
		// timers. The other PlayVoice helpers follow this same pattern.
		if (m_EmoteVoiceSynchronicity.m_IsPlaying) {
			return;
		}
		
		int index = UnityEngine.Random.Range(0, OutGameConst.shopTopViewVoiceList.Length);
		m_EmoteVoiceSynchronicity.Play(SVO.on_view_chara.chara_id,
		                m_EmoteCtrl,
		                OutGameConst.shopTopViewVoiceList[index],
		                m_EmoteVoiceParameter);
		OpenMessage(OutGameConst.shopTopViewVoiceList[index]);
		
		m_IsAnimClickTalk = true;
		
		ResetLeaveAnimationParam();
	}

	/// <summary> 交換所の最初の画面ボイス再生.</summary>
	private void PlayVoiceWithExchangeTopView()
	{
		if (m_EmoteVoiceSynchronicity.m_IsPlaying) {
			return;
		}
		
		int index = UnityEngine.Random.Range(0, OutGameConst.shopExchangeTopViewVoiceList.Length);
		m_EmoteVoiceSynchronicity.Play(SVO.on_view_chara.chara_id,
		                               m_EmoteCtrl,
		                               OutGameConst.shopExchangeTopViewVoiceList[index],
		                               m_EmoteVoiceParameter);
		OpenMessage(OutGameConst.shopExchangeTopViewVoiceList[index]);
		
		m_IsAnimClickTalk = true;
		
		ResetLeaveAnimationParam();
	}

	/// <summary> アイテムリスト画面ボイス再生.</summary>
	private void PlayVoiceWithItemListView()
	{
		if (m_EmoteVoiceSynchronicity.m_IsPlaying) {
			return;
		}
		
		int index = UnityEngine.Random.Range(0, OutGameConst.shopItemListViewVoiceList.Length);
		m_EmoteVoiceSynchronicity.Play(SVO.on_view_chara.chara_id,
		                m_EmoteCtrl,
		                OutGameConst.shopItemListViewVoiceList[index],
		                m_EmoteVoiceParameter);
		OpenMessage(OutGameConst.shopItemListViewVoiceList[index]);
		
		m_IsAnimClickTalk = true;
		
		ResetLeaveAnimationParam();
	}

	/// <summary> 購入後の画面ボイス再生.</summary>
	private void PlayVoiceAfterPurchase()
	{
		// Uses one fixed voice key instead of a random list entry.
		if (m_EmoteVoiceSynchronicity.m_IsPlaying) {
			return;
		}
		
		m_EmoteVoiceSynchronicity.Play(SVO.on_view_chara.chara_id,
		                m_EmoteCtrl,
		                OutGameConst.shopAfterPurchaseVoice,
		                m_EmoteVoiceParameter);
		OpenMessage(OutGameConst.shopAfterPurchaseVoice);
		
		m_IsAnimClickTalk = true;
		
		ResetLeaveAnimationParam();
	}

	/// <summary> 新しい交換品がある-ボイス再生.</summary>
	private void PlayVoiceAddedNewExchangeItem()
	{
		if (m_EmoteVoiceSynchronicity.m_IsPlaying) {
			return;
		}
		
		int index = UnityEngine.Random.Range(0, OutGameConst.shopAddedNewExchangeItemVoiceList.Length);
		m_EmoteVoiceSynchronicity.Play(SVO.on_view_chara.chara_id,
		                               m_EmoteCtrl,
		                               OutGameConst.shopAddedNewExchangeItemVoiceList[index],
		                               m_EmoteVoiceParameter);
		OpenMessage(OutGameConst.shopAddedNewExchangeItemVoiceList[index]);
		
		m_IsAnimClickTalk = true;
		
		ResetLeaveAnimationParam();
	}


	/// <summary> 交換所で交換品選択時-ボイス再生.</summary>
	private void PlayVoiceConfirmExchangeItem()
	{
		if (m_EmoteVoiceSynchronicity.m_IsPlaying) {
			return;
		}
		
		m_EmoteVoiceSynchronicity.Play(SVO.on_view_chara.chara_id,
		                               m_EmoteCtrl,
		                               OutGameConst.shopConfirmExchangeItem,
		                               m_EmoteVoiceParameter);
		OpenMessage(OutGameConst.shopConfirmExchangeItem);
		
		m_IsAnimClickTalk = true;
		
		ResetLeaveAnimationParam();
	}


	/// <summary> 交換所で交換が完了した時-ボイス再生.</summary>
	private void PlayVoiceResultExchangeItem()
	{
		if (m_EmoteVoiceSynchronicity.m_IsPlaying) {
			return;
		}
		m_EmoteVoiceSynchronicity.Play(SVO.on_view_chara.chara_id,
		                               m_EmoteCtrl,
		                               OutGameConst.shopResultExchangeItem,
		                               m_EmoteVoiceParameter);
		OpenMessage(OutGameConst.shopResultExchangeItem);
		
		m_IsAnimClickTalk = true;
		
		ResetLeaveAnimationParam();
	}


	/// <summary>未操作の放置ボイス再生までのパラメーターを初期化.</summary>
	private void ResetLeaveAnimationParam()
	{
		// Both idle timers restart from zero, so any voice or tap delays both the silent motion
		// and the voiced idle line.
		m_InputWaitElapseTime = 0.0f;
		m_LeftAnimPlayTime = 0.0f;
	}
	
	/// <summary>
	/// 一定時間未操作の放置ボイス再生.
	/// </summary>
	private void UpdateLeaveAnimation()
	{
		// Nothing is counted before the character is loaded or while it is animating.
		if (m_EmoteCtrl == null) {
			return;
		}
		
		if (!m_EmoteCtrl.IsLoadedFile()) {
			return;
		}
		
		if (m_EmoteCtrl.IsPlayingAnimation()) {
			return;
		}
		
		m_InputWaitElapseTime += Time.deltaTime;
		m_LeftAnimPlayTime += Time.deltaTime;
		
		// After each silent-wait interval, a sad motion plays and only its own timer restarts, so
		// it repeats until the total idle time reaches the voiced threshold. Then an idle voice
		// line plays and both timers restart.
		if (m_LeftAnimPlayTime >= OutGameConst.shopLeaveNoVoiceWaitTime
			&& m_InputWaitElapseTime < OutGameConst.shopLeaveWithVoiceWaitTime) {
			
			m_EmoteCtrl.PlaySadAnimation();
			m_LeftAnimPlayTime = 0.0f;
			m_IsAnimLeaveNoVoice = true;
			m_TalkTimer = OutGameConst.LeaveAnimPlayTime;
			
		} else if (m_LeftAnimPlayTime >= OutGameConst.shopLeaveNoVoiceWaitTime
			&& m_InputWaitElapseTime >= OutGameConst.shopLeaveWithVoiceWaitTime) {
			
			int index = UnityEngine.Random.Range(0, OutGameConst.shopLeaveVoiceList.Length);

			OpenMessage(OutGameConst.shopLeaveVoiceList[index]);
			m_EmoteVoiceSynchronicity.Play(SVO.on_view_chara.chara_id,
			                m_EmoteCtrl,
			                OutGameConst.shopLeaveVoiceList[index],
			                m_EmoteVoiceParameter);
			m_TalkTimer = OutGameConst.MessageOpenTime;
			m_IsAnimClickTalk = true;
			
			ResetLeaveAnimationParam();
		}
	}



	/// <summary>
	/// 渡した文言IDのメッセージを探してメッセージウィンドウを上げる
	/// </summary>
	/// <param name="key">文言ID</param>
	private void OpenMessage(string key)
	{
		// Shows the message of the first voice master entry whose chara_id and voice_id both
		// match; when nothing matches, no bubble opens.
		string char_id = SVO.on_view_chara.chara_id;
		List<chara_voice_mast_VO> chara_voice_mast_VOs = SVO.on_view_chara.m_chara_voice_mast_VOs;
		for (int i = 0; i < chara_voice_mast_VOs.Count; i++) {
			if (char_id != chara_voice_mast_VOs[i].chara_id) {
				continue;
			}
			if(key == chara_voice_mast_VOs[i].voice_id) {
				CharacterViewMessage(chara_voice_mast_VOs[i].message);
				break;
			}
		}
	}

	/// <summary>
	/// キャラクリック時のイベント
	/// </summary>
	/// <param name="id">摘まんだ位置の番号</param>
	private void CallbackOnClickCharacter(int id)
	{
		// 会話中ならば停止して戻る
		if (m_IsAnimClickTalk) {
			// A tap during a talk stops all voices and resets the pose; m_IsAnimClickTalk is left
			// set for Update to clear once the animation stops.
			m_EmoteCtrl.PlayDefaultAnimation();
			SA.m_SoundManagerCtrl.StopAllVoice();
			return;
		}

		// touchRectIdは1以上かをアサート
		if (id <= 0) {
			// Area numbers start at 1, so an id of 0 or below is ignored.
			return;
		}
		
		// Taps on the body area get their own sound.
		if (id == OutGameConst.touchRectId_Body) {
			SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_CharaBody);
		}else {
			SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_TAP);
		}
		
		chara_voice_mast_VO chara_voice_mast_VO = null;
		// 摘まんだ位置の配列番号1以上を添え字が0から始まる配列番号にする
		int index = id - 1;
		
		// キャラクターVOから対象のタッチ番号のボイスリストを精査してランダムで返します。
		int randIndex = UnityEngine.Random.Range(0, m_TouchVoices[index].Count);
		// randIndex falls in [0, Count) of that area's list. Example: id 2 picks from
		// m_TouchVoices[1].
		chara_voice_mast_VO = m_TouchVoices[index][randIndex];
		
		// タッチボイスが登録されていない場合(通常ない)
		if (chara_voice_mast_VO == null) {
			return;
		}
		
		// The voice plays only when no line is already playing, but the message, the timer reset
		// and the talk flag apply in both cases.
		if (m_EmoteVoiceSynchronicity != null && !m_EmoteVoiceSynchronicity.m_IsPlaying) {
			m_PlayTalkSEKey = chara_voice_mast_VO.voice_id;
			
			m_EmoteVoiceSynchronicity.Play(SVO.on_view_chara.chara_id,
			                               m_EmoteCtrl,
			                               m_PlayTalkSEKey, 
			                               m_EmoteVoiceParameter);
		}
		ResetLeaveAnimationParam();
		m_IsAnimLeaveNoVoice = false;
		CharacterViewMessage(chara_voice_mast_VO.message);
		m_IsAnimClickTalk = true;
	}

	/// <summary>
	/// メッセージウィンドウを上げる
	/// </summary>
	/// <param name="message">立ち絵前に出力する文言</param>
	private void CharacterViewMessage(string message)
	{
		// 各シーンよりメッセージ枠を移動させることができる
		if (m_Mode == MODE.INPUT_WAIT_LOOP) {
			// In the top input state the bubble sits at the origin; in every other mode it is
			// shifted 80 units left.
			m_CharacterViewMessageCtrl.SetWindowPosition(Vector3.zero);
		} else {
			m_CharacterViewMessageCtrl.SetWindowPosition(new Vector3(-80, 0, 0));
		}
		m_CharacterViewMessageCtrl.SetMessageText(message, false,false);
		m_CharacterViewMessageCtrl.FallOpenRq();
	}

	/// <summary>
	/// 報酬カテゴリ交換所でタイプで絞込ボタンのイベント
	/// </summary>
	/// <param name="type">報酬カテゴリタイプ</param>
	private void OnClickExchangerTypeButton(ExchangerType type)
	{
		// Accepted only in the list's waiting state after the list animation has completed. The
		// new type is shown on the filter buttons and applied through the slide-out and slide-in
		// states.
		if (m_Mode != MODE.EXCHANGE_LIST_LOOP) {
			return;
		}
		
		if(!m_ExchangeItemListCtrl.isAnimationCompleted)
		{
			return;
		}
		m_BaseDebug.Log("EXCHANGE TYPE :" + type);

		m_CurrentExchangerType = type;
		SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_Exchange_Change);
		m_ExchangeTopButtonsCtrl.ChangeDisplayExchangeType(type);
		
		ModeChange(MODE.EXCHANGE_LIST_CHANGE_CLOSE_INIT);
	}


	/// <summary>
	/// 報酬カテゴリ交換所で絞込表示ボタンのイベント
	/// </summary>
	private void OnClickExchangerDisplyTypeButton()
	{
		if (m_Mode != MODE.EXCHANGE_LIST_LOOP) {
			return;
		}
		
		if(!m_ExchangeItemListCtrl.isAnimationCompleted)
		{
			return;
		}
		// Toggles between the two display filters. Example: All becomes Exchangable, and the
		// button's sprite flag becomes false.
		m_CurrentExchangerDisplayType = (m_CurrentExchangerDisplayType == ExchangerDisplayType.All) 
			? ExchangerDisplayType.Exchangable : ExchangerDisplayType.All;

		m_ExchangeTopButtonsCtrl.ChangeSpriteDisplayButton(m_CurrentExchangerDisplayType == ExchangerDisplayType.All);

		m_BaseDebug.Log("EXCHANGE DISPLAY TYPE :" + m_CurrentExchangerDisplayType);
		SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_BackType);
		ModeChange(MODE.EXCHANGE_LIST_CHANGE_CLOSE_INIT);
	}


	/// <summary>交換所で必要になる報酬品アイコンが押下された時のコールバック</summary>
	/// <param name="itemVo">Item VO.</param>
	private void OnMaterialItemButton(ItemVO itemVo)
	{
		// Acts only while the exchange dialog is waiting; the material dialog is rebuilt for the
		// tapped item with close and drop-location callbacks.
		if (m_Mode != MODE.EXCHANGE_DIALOG_LOOP) {
			return;
		}
		
		SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_Exchange_Detail);
		m_ExchangeMaterialDialog.Make(itemVo, false, OnCloseMaterialDialogButton, OnClickDropLocationButton);
		ModeChange(MODE.EXCHANGE_MATERIAL_DIALOG_OPEN_INIT);
	}


	/// <summary>素材ダイアログの閉じるボタンを押下した時</summary>
	private void OnCloseMaterialDialogButton()
	{
		// Ignored unless the material dialog is open and waiting.
		if (m_Mode != MODE.EXCHANGE_MATERIAL_DIALOG_OPEN_LOOP) {
			return;
		}
		SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_IAP_Back);
		ModeChange(MODE.EXCHANGE_MATERIAL_DIALOG_CLOSE_INIT);
	}
	
	private void OnClickDropLocationButton(string dropId)
	{
		if (m_Mode != MODE.EXCHANGE_MATERIAL_DIALOG_OPEN_LOOP) {
			return;
		}
		
		SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_Exchange_Detail);
		// The id is stored for EXCHANGE_MATERIAL_DROP_LOCATION_API_INIT. When the dialog already
		// holds this id, the API call is skipped and the existing list is opened again.
		m_SearchDropId = dropId;
		
		// 他の召喚石ドロップIDの場合だけ取得する
		if (m_DropLocationDialog.DropID.Equals(dropId)) {
			ModeChange(MODE.EXCHANGE_MATERIAL_DROP_LOCATION_DIALOG_OPEN_INIT);
		} else {
			ModeChange(MODE.EXCHANGE_MATERIAL_DROP_LOCATION_API_INIT);
		}
	}
	
	private void OnClickCloseDropLocationDialogButton()
	{
		// Acts only while the drop location dialog is waiting for its buttons.
		if (m_Mode != MODE.EXCHANGE_MATERIAL_DROP_LOCATION_DIALOG_WAIT) {
			return;
		}
		
		SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_IAP_Back);
		ModeChange(MODE.EXCHANGE_MATERIAL_DROP_LOCATION_DIALOG_CLOSE_INIT);
	}


	/// <summary>新キャラ報酬ナレーション演出-</summary>
	/// <param name="charaId">Chara identifier.</param>
	private void LoadNewCharaEntryDialog(string charaId)
	{
		// The flag is cleared before Setup, so NEW_CHARA_ENTRY_OPEN waits for this setup's
		// completion callback.
		m_LoadNewCharaEntryDialogCtrl = false;
		// The close button masks input, closes the dialog, unloads the voice category and reloads
		// the navigator's bank under VOICE_KEY_NAME, the same key PREFAB_LOAD_INIT uses.
		m_NewCharaEntryDialogCtrl.SetButtonCallBack(() => {
			// SAKA_189 セリフありの場合も同じタイミングで止める
			SA.m_CommonCanvasCtrl.SetActiveTouchMask(true);
			m_NewCharaEntryDialogCtrl.CloseRq(false);
			// バトル画面の声を開放
			SA.m_SoundManagerCtrl.UnloadByCategory(
			Adx2Const.CATEGORY.VOICE);
			
			// 今いるキャラのボイスデータの読み込み
			SA.m_SoundManagerCtrl.LoadAsync(
				Adx2Const.CATEGORY.VOICE,
				VOICE_KEY_NAME,
				string.Format(Adx2Const.OUTGAME_VOICE_ACB_FORMAT,
				              SVO.on_view_chara.chara_id),
				string.Format(Adx2Const.OUTGAME_VOICE_AWB_FORMAT,
				              SVO.on_view_chara.chara_id));
		});

		// The reward id is used as the chara_id for the master lookup.
		chara_mast_VO vo = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(charaId);
		m_NewCharaEntryDialogCtrl.Setup(vo, () => {
			m_LoadNewCharaEntryDialogCtrl = true;
		});
	}
	
	/// <summary>
	/// 限界突破報酬ナレーション演出
	/// </summary>
	/// <param name="rewardBase"></param>
	private void LoadCharaRankUpDialog(RewardBase rewardBase)
	{
		m_LoadFinishedCharaRankUpDialogCtrl = false;
		
		m_CharaRankUpDialogCtrl.SetButtonCallBack(() => {
			// SAKA_189 セリフありの場合も同じタイミングで止める
			SA.m_CommonCanvasCtrl.SetActiveTouchMask(true);
			m_CharaRankUpDialogCtrl.CloseRq(false);
		});
		
		// Unlike the new-character dialog, the rank-up dialog is opened by its own Setup
		// completion callback.
		m_CharaRankUpDialogCtrl.Setup(rewardBase, () => {
			m_LoadFinishedCharaRankUpDialogCtrl = true;
			m_CharaRankUpDialogCtrl.OpenRq(true);
		});
	}
	/// <summary>
	/// 巫魂報酬ナレーション演出
	/// </summary>
	/// <param name="rewardBase"></param>
	private void LoadCharaSoulDialog(RewardBase rewardBase)
	{
		m_LoadFinishedCharaSoulDialogCtrl = false;
		
		m_CharaSoulDialogCtrl.SetButtonCallBack(() => {
			// SAKA_189 セリフありの場合も同じタイミングで止める
			SA.m_CommonCanvasCtrl.SetActiveTouchMask(true);
			m_CharaSoulDialogCtrl.CloseRq();
		});

		// When Setup finishes while the dialog is closed, the dialog opens and then requests an
		// update. When it is already open or updating, only the update is requested.
		m_CharaSoulDialogCtrl.Setup(rewardBase, () => {
			m_LoadFinishedCharaSoulDialogCtrl = true;
			if(m_CharaSoulDialogCtrl.IsClose()){
				m_CharaSoulDialogCtrl.OpenRq(() => {
					m_CharaSoulDialogCtrl.RequestUpdate();
				});
			}else if(m_CharaSoulDialogCtrl.IsOpen() || m_CharaSoulDialogCtrl.IsUpdateItem()){
				m_CharaSoulDialogCtrl.RequestUpdate();
			}
		});
	}


	/// <summary>ドロップ場所一覧ダイアログ 任務遷移を押下した時.</summary>
	private void OnClickGoToQuestPageButton()
	{
		// Accepted only while the drop location dialog is waiting; leaves the shop for the quest
		// scene through RETURN_QUEST_INIT.
		if (m_Mode != MODE.EXCHANGE_MATERIAL_DROP_LOCATION_DIALOG_WAIT) {
			return;
		}
		SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_BackType);

		m_BaseDebug.Log("任務遷移開始");
		ModeChange(MODE.RETURN_QUEST_INIT);
	}
	
	/// <summary>ドロップ場所一覧ダイアログ 依頼遷移を押下した時.</summary>
	private void OnClickGoToRequestPageButton()
	{
		// Accepted only while the drop location dialog is waiting; leaves the shop for the request
		// scene through RETURN_REQUEST_INIT.
		if (m_Mode != MODE.EXCHANGE_MATERIAL_DROP_LOCATION_DIALOG_WAIT) {
			return;
		}
		SA.m_SoundManagerCtrl.PlayCommonSE(Adx2CommonCueSheetVolume.SHOP_BackType);

		m_BaseDebug.Log("依頼遷移開始");
		ModeChange(MODE.RETURN_REQUEST_INIT);
	}
	
	/// <summary>
	/// 購入一時平台的通知
	/// </summary>
	private void HandlePayWithProductID(string result) {
		JalbeBex.AllaLin.LF("HandlePayWithProductID result = {0}", result);
		// The handler unregisters itself, so one payment is handled once.
		JalbeBex.MelvofenSdk.Me.OnPayWithProductID = null;
		// Any result containing "success" counts as paid. The sync flag and buy key are stored and
		// the attempt key is deleted before syncing, so an interrupted sync is picked up by the
		// start-up check on the next visit. Any other result shows the payment-cancel error with
		// purchase handling and returns to the purchase list.
		if (result.Contains("success")) {
			PlayerPrefsEx.SetInt("IAP_SYNC_FLAG_KEY", 1);
			PlayerPrefsEx.SetString("IAP_BUY_CONTENT_ID_KEY",
				m_ShopIapListCtrl.GetSelectedIapId ().ToString());
			PlayerPrefsEx.DeleteKey("IAP_TRY_CONTENT_ID_KEY");
			PlayerPrefsEx.Save();
			SA.m_APILoadingCtrl.CloseRq();
			ModeChange(MODE.IAP_SYNC_INIT);
		}
		else {
			SA.m_APILoadingCtrl.CloseRq();
			HandleError("errors.payment.cancel", MODE.IAP_LIST_LOOP, true, true);
		}
	}
	
	/// <summary>
	/// 稍后发送同步请求
	/// </summary>
	private System.Collections.IEnumerator SendReqLater(float seconds) {
		// WaitForSeconds uses scaled time. The coroutine runs on this MonoBehaviour, so it stops
		// if the object is destroyed during the delay.
		yield return new WaitForSeconds(seconds);
		ModeChange(MODE.IAP_SYNC_INIT);
	}
}
