/*
 * Runs the gifting part of a character info screen as a per-frame state machine. OnUpdate reads
 * the shared mode held by m_CharacterInfo_Common: each *_INIT case starts a step, and the matching
 * *_LOOP case waits until the board, header, dialogs or API task reports it is done. The player
 * picks an item on the gift board and confirms it in a dialog. The gifting response stored in
 * SVO.m_GiftingResponseVo then decides which of these follow: the reaction, the trust gauge, the
 * level-up rewards, the return gift, the after-care message and the story-unlock prompt. UI
 * callbacks never do the work themselves; each one sets clickLock and writes the next mode, which
 * OnUpdate handles on its next pass.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Members such as m_CharacterInfoBoardCtrl, m_HeaderCtrl, m_EmoteCtrl, m_EmoteRenderImageCtrl and
/// m_CharacterInfo_Common are not declared here, so they come from SQ_CharacterInfo_Base; the
/// overrides below are this type's entry points from that base.
/// </summary>
public class SQ_CharacterInfo_Gift : SQ_CharacterInfo_Base
{
	//プレゼント（獲得報酬）メッセージ
	[SerializeField]
	private GiftingMessageCtrl m_GiftingMessageCtrl;

	/// <summary>
	/// Trust gauge controller. It is shown only between TRUSTLV_UP_GAUGE_INIT and
	/// TRUSTLV_UP_GAUGE_CLOSE, where it animates trust exp from the before values to the after
	/// values. While it is active, AndroidBackKeyLock returns true.
	/// </summary>
	[SerializeField]
	private RequestCharaInfoCtrl m_CharaTrustLvupGaugeCtrl;
	/// <summary>
	/// Read-only access to the message controller; the field itself is only replaced, with null, by
	/// AllDestroyGameObjectAndCtrl.
	/// </summary>
	public GiftingMessageCtrl giftingMessageCtrl{get{return m_GiftingMessageCtrl;}}

	//ギフティング演出エフェクト
	[SerializeField]
	private ParticleSystem m_GiftingEffect;

	//ゲージタップ用ボタン
	[SerializeField]
	private ButtonCtrl m_GiftingButtonCtrl;

	//アイテム獲得演出ダイアログ
	[SerializeField]
	private CharacterInfoProductionDialogCtrl m_CharacterInfoProductionDialogCtrl;

	/// <summary>
	/// Set in CHARACTER_GIFT_OPEN_INIT when the type is BurnishToInfo. It outlives the type change
	/// to Normal in RETURN_BURNISH, so the next LOAD_INIT, CREATE_INIT and CREATE_LOOP skip all
	/// board work. The following OPEN_INIT clears it and routes to CLOSE_INIT.
	/// </summary>
	private bool m_IsBurnishToInfo = false;

	/// <summary>
	/// Index into SVO.m_GiftingResponseVo.reward_gift. It advances only when a trust level with
	/// incentive_type "item" is shown, so reward_gift is consumed in step with the item levels.
	/// </summary>
	private int m_RewardItemProductionCount;
	/// <summary>
	/// Index into m_TrustLevels for the next level message. Together with
	/// m_RewardItemProductionCount it is reset to 0 in TRUSTLV_UP_DIALOG_INIT.
	/// </summary>
	private int m_MessageDisplayCount;

	//デストロイ
	public override void AllDestroyGameObjectAndCtrl() {
		// Destroys the gameObjects of the message, gauge, button and effect controllers and nulls
		// each field. Once that runs, IsNullCheckController returns false because three of those
		// fields are part of its check.
		if(m_GiftingMessageCtrl != null) {
			GameObject.Destroy(m_GiftingMessageCtrl.gameObject);
			m_GiftingMessageCtrl = null;
		}
		if(m_CharaTrustLvupGaugeCtrl != null) {
			GameObject.Destroy(m_CharaTrustLvupGaugeCtrl.gameObject);
			m_CharaTrustLvupGaugeCtrl = null;
		}
		if(m_GiftingButtonCtrl != null) {
			GameObject.Destroy(m_GiftingButtonCtrl.gameObject);
			m_GiftingButtonCtrl = null;
		}
		if(m_GiftingEffect != null) {
			GameObject.Destroy(m_GiftingEffect.gameObject);
			m_GiftingEffect = null;
		}
	}

	//NULL参照チェック
	public override bool IsNullCheckController() {
		// Only the message, gauge and button controllers take part in this check; the effect and
		// the production dialog do not.
		return 	m_GiftingMessageCtrl != null &&
				m_CharaTrustLvupGaugeCtrl != null &&
				m_GiftingButtonCtrl != null;
	}

	//親愛レベルのアップ時に再生されるボイスの管理用キー
	private const string VOICE_KEY_NAME = "character_info";

	//ボイス遅延再生コルーチン
	private IEnumerator m_DelayMethod;

	//ギフティング前の親愛レベル・親愛状態
	private int m_BeforeTrustLevel;
	/// <summary>
	/// Captured from the viewed character in GIFTING_API_INIT. DoGiftingRendition subtracts 1 and
	/// uses the result as an index into the comma lists of the gift master, so a state of 1 picks
	/// the first entry and a state of 3 the third.
	/// </summary>
	private int m_BeforeTrustState;

	//上昇した親愛レベルごとのマスタ
	private List<chara_trust_level_mast_VO> m_TrustLevels = new List<chara_trust_level_mast_VO>();

	//親愛レベルアップボイスの対象レベルとボイス
	private int[] trustLevelArray = new int[3];
	/// <summary>
	/// Slots 0, 1 and 2 are written by DoGiftLevelupRendition for the five, six and seven level-up
	/// voice keys. Because these are fields, a slot with no matching voice master keeps whatever an
	/// earlier call stored, or the initial 0 and null.
	/// </summary>
	private chara_voice_mast_VO[] voiceArray = new chara_voice_mast_VO[3];

	#region MODE管理
	//ステートモード管理メソッド
	public override void OnUpdate(CharacterInfo_Common.MODE mode) {

		// Only the modes listed below are handled here; any other mode leaves this method without
		// doing anything.
		switch( mode ) {
			//初期化
			case CharacterInfo_Common.MODE.UI_CREATE_INIT:
				// Hides the gifting message, the trust gauge and the gauge tap button until a gift
				// is actually sent. The gauge is primed with the viewed character so it has data
				// before its first use.
				m_GiftingMessageCtrl.Init(false);
				m_CharaTrustLvupGaugeCtrl.Init (SVO.on_view_chara);
				m_CharaTrustLvupGaugeCtrl.gameObject.SetActive (false);
				m_GiftingButtonCtrl.gameObject.SetActive (false);
				break;

			//リソース読込開始/ギフティング
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_LOAD_INIT:
				// The gift board is loaded asynchronously only while characterGiftBoardCtrl is
				// null. Even when the board already exists, LOAD_LOOP still runs, which rebuilds
				// the items and re-registers the click callback. The BurnishToInfo path skips
				// loading entirely.
				if(SVO.m_CharacterInfoType != CharacterInfoType.BurnishToInfo && !m_IsBurnishToInfo) {
					if(m_CharacterInfoBoardCtrl.characterGiftBoardCtrl == null) {
						m_CharacterInfoBoardCtrl.LoadAsyncCtrl(CharacterInfoBoardCtrl.StatusType.Gift);
					                     }
					m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_LOAD_LOOP;
			                     }else {
					m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_CREATE_INIT;
			                     }
				break;
			//リソース読込中/ギフティング
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_LOAD_LOOP:
				// Waits until the board controller no longer reports loading. Building the items
				// and attaching OnGiftItemClickCallback must happen after the load, because
				// characterGiftBoardCtrl is only usable once the load has finished.
				if(!m_CharacterInfoBoardCtrl.IsLoadCtrl) {
					//アイコンとボタンの生成
					m_CharacterInfoBoardCtrl.characterGiftBoardCtrl.MakeGiftingItems();
					//コールバック設定
					m_CharacterInfoBoardCtrl.characterGiftBoardCtrl.SetIconClickCallback(this.m_CharacterInfo_Common, OnGiftItemClickCallback);
					m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_CREATE_INIT;
				}
				break;

			//画面生成
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_CREATE_INIT:
				// Shows the gift board and the lower-left info. Both OpenRq calls are only
				// requests: CREATE_LOOP waits for the board to report IsOpen.
				if(SVO.m_CharacterInfoType != CharacterInfoType.BurnishToInfo && !m_IsBurnishToInfo) {
					m_BaseDebug.Log("ギフティング画面作成");
					m_CharacterInfoBoardCtrl.characterGiftBoardCtrl.gameObject.SetActive(true);
					m_CharacterInfoBoardCtrl.ChangeInformation(CharacterInfoBoardCtrl.StatusType.Gift);
					m_CharacterInfoBoardCtrl.OpenRq();
					m_CharacterInfoUnderLeftObjects.MakeCharacterInformation();
					m_CharacterInfoUnderLeftObjects.ChangeInformation(CharacterInfoUnderLeftObjects.DisplayType.GiftAndStoryAndRevise);
					m_CharacterInfoUnderLeftObjects.OpenRq();
				}
				// The header is reopened when it is closed and the entry type is neither
				// GiftToBurnish nor BurnishToInfo. For the Gift type it is reopened in every case,
				// with its common objects hidden first.
				if((m_HeaderCtrl.IsClose() && SVO.m_CharacterInfoType != CharacterInfoType.GiftToBurnish && SVO.m_CharacterInfoType != CharacterInfoType.BurnishToInfo) || SVO.m_CharacterInfoType == CharacterInfoType.Gift) {
					m_HeaderCtrl.SetActiveCommonObject(false);
					m_HeaderCtrl.OpenRq();
				}
				// Only the Normal and Gift entries slide the character render to the equip
				// position; the after-care entry types leave it where it is.
				if(SVO.m_CharacterInfoType == CharacterInfoType.Normal || SVO.m_CharacterInfoType == CharacterInfoType.Gift ) {
					m_EmoteRenderImageCtrl.TweenPosition(EmoteRenderImageCtrl.AT_CHARA_EQUIP_POSITION);
				}
				if(SVO.m_CharacterInfoType == CharacterInfoType.GiftToBurnish || SVO.m_CharacterInfoType == CharacterInfoType.BurnishToInfo || SVO.m_CharacterInfoType == CharacterInfoType.Gift) {
					//APIも呼ばれない為ここでセット
					m_CharacterInfo_Common.sceneMovemode = CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_GIFT;
				}
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_CREATE_LOOP;
				break;
			//画面生成中
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_CREATE_LOOP:
				// Waits for the board to open and, except for GiftToBurnish, for the header too.
				// On the BurnishToInfo path both waits are skipped and the mode moves on in the
				// same frame.
				if(SVO.m_CharacterInfoType != CharacterInfoType.BurnishToInfo && !m_IsBurnishToInfo) {
					if(!m_CharacterInfoBoardCtrl.IsOpen()) {
						break;
					}

					if(SVO.m_CharacterInfoType != CharacterInfoType.GiftToBurnish && SVO.m_CharacterInfoType != CharacterInfoType.BurnishToInfo) {
						if(!m_HeaderCtrl.IsOpen()) {
							break;
						}
					}
				}
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_OPEN_INIT;
				break;

			//画面開始
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_OPEN_INIT:
				//ヘッダー戻す
				m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string("CHARACTER_INFO_PRESENT"));
				// The title is set every time this mode runs. For the Gift entry type, the screen
				// transition overlay is taken down here: the 2D fade goes out and the loading view
				// closes.
				m_EmoteRenderImageCtrl.OpenRq();
				if(SVO.m_CharacterInfoType == CharacterInfoType.Gift) {
					SA.m_CommonCanvasCtrl.Fade2DOut();
					SA.m_ChangeViewLoadingCtrl.CloseRq();
				}
				// Three routes follow. The after-care entry types go to RETURN_BURNISH, and
				// BurnishToInfo also sets m_IsBurnishToInfo. A normal first pass goes to
				// OPEN_LOOP. The second pass that follows BurnishToInfo clears the flag and
				// closes.
				if(SVO.m_CharacterInfoType == CharacterInfoType.GiftToBurnish || SVO.m_CharacterInfoType == CharacterInfoType.BurnishToInfo) {
					if(SVO.m_CharacterInfoType == CharacterInfoType.BurnishToInfo) {
						m_IsBurnishToInfo = true;
					}
					m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_RETURN_BURNISH;
				}else if(!m_IsBurnishToInfo){
					m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_OPEN_LOOP;
				}else {
					//更新のみなので戻らせる
					m_IsBurnishToInfo = false;
					m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_CLOSE_INIT;
				}
				break;

			//アフターケアありの場合→更新処理へ
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_RETURN_BURNISH:
				// Waits for the character render to open before centering it.
				if(!m_EmoteRenderImageCtrl.IsOpen()) {
					break;
				}
				m_EmoteRenderImageCtrl.SetPosition(EmoteRenderImageCtrl.AT_CENTER_POSITION);
				//API通ってないので自前で書き換え
				//演出などがないのでアフターケア更新と表情チェック
				CharaProxy.GiftingAfterCare();
				// Resetting the type to Normal makes the later LOAD_INIT and OPEN_INIT passes take
				// the normal branches. The mode then jumps straight to the trust gauge, with no
				// reaction message. GAUGE_INIT reads SVO.m_GiftingResponseVo.chara, so a gifting
				// response must already be stored there.
				SVO.m_CharacterInfoType = CharacterInfoType.Normal;
				m_CharacterInfo_Common.sceneMovemode = CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_GIFT;
				m_CharacterInfoUnderLeftObjects.CloseRq();
				m_CharacterInfoBoardCtrl.CloseRq();

				SA.m_CommonCanvasCtrl.Fade2DOut();
				SA.m_ChangeViewLoadingCtrl.CloseRq();
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_GAUGE_INIT;
				break;

			//画面開始演出/ギフティング
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_OPEN_LOOP:
				// For the Gift entry type this step waits for the transition to finish. It moves
				// on as soon as either the loading view is closed or the 2D fade-out is done; both
				// must be unfinished for it to keep waiting.
				if(SVO.m_CharacterInfoType == CharacterInfoType.Gift) {
					if(!SA.m_ChangeViewLoadingCtrl.IsClose() && !SA.m_CommonCanvasCtrl.IsFade2DOut()) {
						break;
					}
				}
				//では操作受付へ
				m_CharacterInfo_Common.sceneMovemode = CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_GIFT;
				// The character returns to idle and the screen hands over to INPUT_WAIT_INIT,
				// where item clicks reach OnGiftItemClickCallback.
				m_EmoteCtrl.PlayDefaultAnimation();
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.INPUT_WAIT_INIT;
				break;

			//ギフティングAPI/ギフティング
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_GIFTING_API_INIT:
				// recoverMode records this mode so the shared controller knows which API step to
				// re-enter. The trust level and state are read from the viewed character before
				// CharaProxy.Gifting is sent, so the reaction in DoGiftingRendition reflects the
				// state before the gift.
				m_BaseDebug.Log("ギフティングAPI");
				SA.m_APILoadingCtrl.OpenRq();
				m_CharacterInfo_Common.recoverMode = CharacterInfo_Common.MODE.CHARACTER_GIFT_GIFTING_API_INIT;
				//ギフト==>ギフティング表示に必要情報
				m_BeforeTrustLevel = SVO.on_view_chara.trust_level;
				m_BeforeTrustState = SVO.on_view_chara.trust_state;
				m_BaseDebug.Log("送ったアイテム　ID:" + m_CharacterInfoBoardCtrl.characterGiftBoardCtrl.m_SelectedItem.m_item_mast_VO.item_id);
				m_BaseDebug.Log("送ったアイテム　名前:" + m_CharacterInfoBoardCtrl.characterGiftBoardCtrl.m_SelectedItem.m_item_mast_VO.name);
				m_BaseDebug.Log("贈り物前　親愛レベル:" + m_BeforeTrustLevel);
				m_BaseDebug.Log("贈り物後　親愛状態:" +  (CharacterTrustState)m_BeforeTrustState);
				// Sends the character group id and the item id of the item confirmed in
				// OnGiftingDialogYes, which keeps m_SelectedItem set for this read.
				CharaProxy.Gifting(SVO.on_view_chara.chara_group_id, m_CharacterInfoBoardCtrl.characterGiftBoardCtrl.m_SelectedItem.item_id);
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_GIFTING_API_LOOP;
				break;

			//通信　アフターケア　更新
			case CharacterInfo_Common.MODE.CHARA_BURNISH_API_INIT:
				// After-care update request. It uses the same pattern as gifting: the loading
				// overlay opens, recoverMode is set, and the loop polls the task.
				SA.m_APILoadingCtrl.OpenRq();
				m_CharacterInfo_Common.recoverMode = CharacterInfo_Common.MODE.CHARA_BURNISH_API_INIT;
				CharaProxy.Burnish();
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARA_BURNISH_API_LOOP;
				break;
			case CharacterInfo_Common.MODE.CHARA_BURNISH_API_LOOP:
				// Polls every frame until the Burnish task signals that its callback has finished.
				if(!CharaProxy.m_Burnish.m_callback_task_finish) {
					break;
				}
				SA.m_APILoadingCtrl.CloseRq();
				// On an ERROR status the code passes the error code to HandleError and leaves
				// without setting a new mode.
				if(CharaProxy.m_Burnish.GetStatusCode() == ServerCommunicationDefine.STATUS.ERROR) {
					m_CharacterInfo_Common.HandleError(CharaProxy.m_Burnish.GetErrorCode());
					break;
				}
				// On success, BURNISH_MESSAGE_CLOSE_INIT forwards to TRUSTLV_UP_CLOSE_LOOP. There
				// CheckOpenNewStoryNoticeDialog returns false whenever chara_after_care is
				// present, so this path ends in LOAD_INIT.
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_BURNISH_MESSAGE_CLOSE_INIT;
				break;

			//ギフティング演出
			//ギフティング演出開始
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_RENDITION_OPEN_INIT:
				// This mode has no work in this switch.
				break;
			// Waits until the header and board closed by CharacterGiftRenditionOpenInit have
			// finished closing. Then the character goes idle and input waiting resumes, so a tap
			// on the reaction message can fire OnRenditionClose.
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_RENDITION_OPEN_LOOP:
				if(!m_HeaderCtrl.IsClose()) {
					break;
				}
				if(!m_CharacterInfoBoardCtrl.IsClose()) {
					break;
				}
				//アイドル再生
				m_EmoteCtrl.PlayDefaultAnimation();
				//アイドルモーションにしたので戻します。
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.INPUT_WAIT_INIT;
				break;

			//ギフティング演出クローズ
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_RENDITION_CLOSE_INIT:
				// Hides the message window and the gauge tap button before deciding what the
				// gifting response needs to show next.
				m_BaseDebug.Log("ギフティング演出クローズ");
				m_GiftingMessageCtrl.Init(false);
				m_GiftingButtonCtrl.gameObject.SetActive(false);
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_RENDITION_CLOSE_LOOP;
				break;
			// The order of these checks decides the sequence. For a response with both after-care
			// and a trust level-up: the first pass shows the after-care message; OnBurnishClose
			// sets IsEndBurnishMessageOpen and returns here; the flag is then cleared, and the
			// level-up runs.
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_RENDITION_CLOSE_LOOP:
				//アフターケアを優先
				if(SVO.m_GiftingResponseVo.chara_after_care != null && !SVO.IsEndBurnishMessageOpen) {
					//通信　アフターケア　更新　キャラクター情報/キャラクターを育てる
					m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_BURNISH_MESSAGE_OPEN_INIT;
				}else {
					//通信アフターケア後の場合
					if(SVO.IsEndBurnishMessageOpen) {
						SVO.IsEndBurnishMessageOpen = false;
					}
					// Trust-up is checked before return gifts. The level-up chain itself reaches
					// PRESENT_OPEN_INIT later, from DIALOG_CLOSE_LOOP, when return_gift is not
					// empty.
					if(SVO.m_GiftingResponseVo.chara.trust_level_before < SVO.m_GiftingResponseVo.chara.trust_level_after) {
						m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_OPEN_INIT;
					}else if(SVO.m_GiftingResponseVo.return_gift.Count > 0){
						//通信アフターケアが終わって、トラストが上がってない場合
						m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_PRESENT_OPEN_INIT;
					}else if(SVO.m_GiftingResponseVo.chara_after_care != null) {
						//どちらもない場合
						m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARA_BURNISH_API_INIT;
					}else {
						// Nothing else is pending, so the message is reset and the gift screen
						// reloads from LOAD_INIT.
						m_GiftingMessageCtrl.Init(false);
						m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_LOAD_INIT;
					}
				}
				break;

			//プレゼント（獲得報酬）演出
			//プレゼント（獲得報酬）演出開始
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_PRESENT_OPEN_INIT:
				// Opens the message window for the return-gift reaction. A tap on it calls
				// OnReturnGiftBoxOpen, which moves on to the box animation.
				m_GiftingMessageCtrl.Init(true);
				m_GiftingMessageCtrl.SetCallback(OnReturnGiftBoxOpen);
				DoReturnRendition();

				// The character slides to the right so the gift item display can appear beside it.
				m_EmoteRenderImageCtrl.TweenPosition(EmoteRenderImageCtrl.AT_RIGHT_POSITION);
				m_GiftingMessageCtrl.SetActiveGiftItemDisplay(true);
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_PRESENT_OPEN_LOOP;
				break;
			//プレゼント（獲得報酬）演出待ち
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_PRESENT_OPEN_LOOP:
				// Waits until the message controller reports that its content has loaded before
				// accepting input.
				if(!m_GiftingMessageCtrl.isLoadComplete) {
					break;
				}
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.INPUT_WAIT_INIT;
				break;

			//プレゼント（獲得報酬）演出開始
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_PRESENT_BOX_OPEN_INIT:
				//アイテムの宝箱演出再生
				m_GiftingMessageCtrl.BoxOpenItemAnimation();
				m_GiftingMessageCtrl.SetCallback(OnReturnGiftClose);
				// Only return_gift[0] is shown. PRESENT_CLOSE_LOOP clears the whole list
				// afterwards, so any further entries are not displayed in this flow.
				string m_RewardItemName = SVO.m_GiftingResponseVo.return_gift[0].m_RewardTitle;
				string m_Text = string.Format(text_mast_Proxy.Get_string("CHARACTER_GIFT_RETURN_TEXT_TWO"), m_RewardItemName);
				//貨幣を除いてコイン数表示
				if(SVO.m_GiftingResponseVo.return_gift[0].m_RewardType == RewardType.ACCESSORY) {
					int coinRewardCount = SVO.m_GiftingResponseVo.return_gift[0].m_RewardCount.Value;
					string coinCountString = string.Format(text_mast_Proxy.Get_string("ITEM_ICON_COUNT"), coinRewardCount);
					m_Text = string.Format(text_mast_Proxy.Get_string("CHARACTER_GIFT_RETURN_TEXT_TWO"), m_RewardItemName + coinCountString);
				}
				// The first line names the character and the second names the reward. For example,
				// an ACCESSORY reward has its count, formatted with ITEM_ICON_COUNT, appended to
				// the title before TEXT_TWO is formatted.
				m_GiftingMessageCtrl.SetMessageGifting(string.Format(text_mast_Proxy.Get_string("CHARACTER_GIFT_RETURN_TEXT_ONE"), SVO.on_view_chara.m_chara_mast_VO.chara_name), m_Text);
				//メッセージ演出開始
				m_GiftingMessageCtrl.MessageOpen();
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_PRESENT_BOX_OPEN_LOOP;
				break;
			//プレゼント（獲得報酬）演出待ち
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_PRESENT_BOX_OPEN_LOOP:
				// The reward sound waits until the drop item controller is fully open. The gold
				// coin and copper coin reward types each get their own sound; every other reward
				// type shares one.
				if(!m_GiftingMessageCtrl.dropItemCtrl.IsOpen()) {
					break;
				}
				//アイテム獲得SE
				if(SVO.m_GiftingResponseVo.return_gift[0].reward_type == OutGameConst.gold_coin) {
					SA.m_SoundManagerCtrl.PlaySE(OutGameConst.rewardGetSE_GoldCoin, 1f, 1f);
				}else if(SVO.m_GiftingResponseVo.return_gift[0].reward_type == OutGameConst.copper_coin){
					SA.m_SoundManagerCtrl.PlaySE(OutGameConst.rewardGetSE_CopperCoin, 1f, 1f);
				}else {
					SA.m_SoundManagerCtrl.PlaySE(OutGameConst.rewardGetSE_OtherItem, 1f, 1f);
				}
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.INPUT_WAIT_INIT;
				break;

			//プレゼント（獲得報酬）演出クローズ
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_PRESENT_CLOSE_INIT:
				// Resets the message window; the next step hides the gift item display.
				m_GiftingMessageCtrl.Init(false);
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_PRESENT_CLOSE_LOOP;
				break;
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_PRESENT_CLOSE_LOOP:
				m_GiftingMessageCtrl.SetActiveGiftItemDisplay(false);
				// Clearing return_gift makes later checks of return_gift.Count see 0, so this
				// present is not shown again by RENDITION_CLOSE_LOOP or DIALOG_CLOSE_LOOP.
				SVO.m_GiftingResponseVo.return_gift.Clear();
				// If after-care is pending, the burnish API runs next; otherwise the screen
				// reloads.
				if(SVO.m_GiftingResponseVo.chara_after_care != null) {
					//通信　アフターケア　更新　キャラクター情報/キャラクターを育てる
					m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARA_BURNISH_API_INIT;
				}else {
					m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_LOAD_INIT;
				}
				break;

			//親愛レベルアップ演出/ギフティング
			//親愛レベルアップ演出開始
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_OPEN_INIT:
				// Starts the level-up voice and line, then moves to DIALOG_INIT right away. The
				// dialog is therefore set up whether or not OnLevelupSerif fires.
				DoGiftLevelupRendition();
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_DIALOG_INIT;
				break;

			case CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_OPEN_LOOP:
				// Reached from OnLevelupSerif. It sets the before and after levels on the
				// production dialog, then enters DIALOG_INIT, which sets them again along with the
				// reward list.
				m_CharacterInfoProductionDialogCtrl.SetupTrustLv(SVO.m_GiftingResponseVo.chara.trust_level_before, SVO.m_GiftingResponseVo.chara.trust_level_after);
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_DIALOG_INIT;
				break;

			//親愛レベルアップ演出中（ゲージアニメーション）
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_GAUGE_INIT:
				// Builds a growth pattern from the response, using the before and after trust
				// levels and exp plus the exp table, so the gauge can animate from the old value
				// to the new one.
				m_GiftingMessageCtrl.Init(false);
				CharaGrowthPatternResponseVO m_CharaGrowthPatternResponseVO = new CharaGrowthPatternResponseVO();
				m_CharaGrowthPatternResponseVO.SetParam(SVO.m_GiftingResponseVo.chara.chara_id,SVO.m_GiftingResponseVo.chara.trust_level_before,SVO.m_GiftingResponseVo.chara.trust_level_after,SVO.m_GiftingResponseVo.chara.trust_exp_before
					,SVO.m_GiftingResponseVo.chara.trust_exp_after, SVO.m_GiftingResponseVo.chara.trust_exp_table);
				m_GiftingButtonCtrl.gameObject.SetActive(true);
				// Tapping the gauge button during the animation calls OnClickGauge. Releasing
				// clickLock here is what lets that first tap through after the tap on the reaction
				// message had locked it.
				m_GiftingButtonCtrl.SetOnPointerClickCallback(OnClickGauge);
				m_CharaTrustLvupGaugeCtrl.Init (SVO.on_view_chara, m_CharaGrowthPatternResponseVO);
				m_CharaTrustLvupGaugeCtrl.gameObject.SetActive (true);
				m_CharaTrustLvupGaugeCtrl.PlayExpAnimation ();
				m_CharacterInfo_Common.clickLock = false;
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_GAUGE_LOOP;
				break;

			case CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_GAUGE_LOOP:
				// Once the gauge reports that its animation is complete, the button callback is
				// swapped, the animation is stopped, and the mode goes on to GAUGE_CLOSE without
				// waiting for another tap.
				if(!m_CharaTrustLvupGaugeCtrl.m_IsGaugeAnimComplete) {
					break;
				}
				m_GiftingButtonCtrl.SetOnPointerClickCallback(OnClickGaugeAfter);
				m_CharaTrustLvupGaugeCtrl.StopExpAnimation();
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_GAUGE_CLOSE;
				break;

			//親愛レベルアップゲージ演出クローズ
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_GAUGE_CLOSE:
				// Hides the gauge and its button. This also drops the gauge's share of the
				// AndroidBackKeyLock condition.
				m_CharaTrustLvupGaugeCtrl.gameObject.SetActive (false);
				m_GiftingButtonCtrl.gameObject.SetActive(false);
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_RENDITION_CLOSE_INIT;
				break;

			//親愛レベルアップ獲得報酬ダイアログ演出
			//親愛レベルアップダイアログ演出開始
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_DIALOG_INIT:
				// The number of levels gained drives how many master rows are collected. For
				// example, before 3 and after 5 gives 2, so the loop adds the rows for levels 4
				// and 5. If after is not above before, the list stays empty.
				int m_AfterTrustLv = SVO.m_GiftingResponseVo.chara.trust_level_after;
				int m_BeforeTrustLv = SVO.m_GiftingResponseVo.chara.trust_level_before;
				int m_TrustLvUp = m_AfterTrustLv - m_BeforeTrustLv;
				m_MessageDisplayCount = 0;
				m_RewardItemProductionCount = 0;
				m_CharacterInfoProductionDialogCtrl.SetupTrustLv(m_BeforeTrustLv, m_AfterTrustLv);
				m_TrustLevels.Clear();
				// trust_table_type from the character master selects which trust level table the
				// rows come from.
				chara_mast_VO m_charaMast = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(SVO.m_GiftingResponseVo.chara.chara_id);
				string m_trustLvStr = m_charaMast.trust_table_type;
				for(int i=1;i<m_TrustLvUp+1;i++) {
					//何段階アップしてもlistで返ってくるインゲームなのでtrustLvは+1で取得
					m_TrustLevels.Add( chara_trust_level_mast_Proxy.Get_chara_trust_level_mast_VOs_From_TrustLevel(m_BeforeTrustLv + i,m_trustLvStr));
				}
				//ストーリ開放演出はafterのまま。ちゃんとMAXまで演出がある想定（確認用のみ）
				m_CharacterInfoProductionDialogCtrl.OpenRq(null);
				// The dialog button calls OnTrustLVUpClose, which closes the reward panel
				// currently shown.
				m_CharacterInfoProductionDialogCtrl.SetButtonCallBack(OnTrustLVUpClose);
				m_GiftingButtonCtrl.gameObject.SetActive(false);
				SA.m_SoundManagerCtrl.PlaySE(OutGameConst.trustLevelupSE, 1f, 1f);
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_DIALOG_LOOP;
				break;
			//親愛レベルアップダイアログ演出中
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_DIALOG_LOOP:
				// Waits until the production dialog has opened before showing the first reward
				// panel.
				if(!m_CharacterInfoProductionDialogCtrl.IsOpen()) {
					break;
				}
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_REWARD_PRODUCTION_OPEN_INIT;
				break;

			//獲得報酬演出開始
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_REWARD_PRODUCTION_OPEN_INIT:
				// An "item" level shows one reward icon, taken from reward_gift at the item
				// counter. Its message is formatted with the reward title wrapped in a yellow
				// color tag, and both counters advance by one.
				if(m_TrustLevels[m_MessageDisplayCount].incentive_type == "item") {
					m_CharacterInfoProductionDialogCtrl.rewardProductionItem.SetDisplay(true);
					//返すアイテムをセットする
					m_CharacterInfoProductionDialogCtrl.rewardProductionItem.SetIcon(SVO.m_GiftingResponseVo.reward_gift[m_RewardItemProductionCount]);
					m_CharacterInfoProductionDialogCtrl.rewardProductionItem.SetInactiveMessage();
					string returnItemTtitle = "<color=yellow>" + SVO.m_GiftingResponseVo.reward_gift[m_RewardItemProductionCount].m_RewardTitle + "</color>";
					string _message = string.Format(m_TrustLevels[m_MessageDisplayCount].message, returnItemTtitle);
					m_CharacterInfoProductionDialogCtrl.rewardProductionItem.SetText(_message);
					m_MessageDisplayCount++;
					m_RewardItemProductionCount++;
				}else {
					// A non-item level hides the reward icon and shows a run of text-only
					// messages.
					m_CharacterInfoProductionDialogCtrl.rewardProductionItem.SetInactiveMessage();
					m_CharacterInfoProductionDialogCtrl.rewardProductionItem.SetDisplay(false);
					//三つのメッセージまで静的に表記。Messageがnullや空文字でも返す
					for(int i=0;i<3;i++) {
						m_CharacterInfoProductionDialogCtrl.rewardProductionItem.SetText(m_TrustLevels[m_MessageDisplayCount].message);
						m_MessageDisplayCount++;
						//最後のメッセージか、アイテム報酬きたら終わり
						if(m_TrustLevels.Count == m_MessageDisplayCount) {
							break;
						}
						if(m_TrustLevels[m_MessageDisplayCount].incentive_type == "item") {
							break;
						}
					}
				}

				m_BaseDebug.Log("メッセージ表示回数：" + m_TrustLevels.Count);
				m_BaseDebug.Log("現在のメッセージ表示回数：" + m_MessageDisplayCount);
				m_BaseDebug.Log("アイテム表示回数：" + m_RewardItemProductionCount);
				// The production item opens with whatever this pass set. Its LOOP waits for it to
				// open and then returns to input, where the dialog button closes it.
				m_CharacterInfoProductionDialogCtrl.rewardProductionItem.OpenRq(null);
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_REWARD_PRODUCTION_OPEN_LOOP;
				break;
			//獲得報酬演出中
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_REWARD_PRODUCTION_OPEN_LOOP:
				if(!m_CharacterInfoProductionDialogCtrl.rewardProductionItem.IsOpen()) {
					break;
				}
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.INPUT_WAIT_INIT;
				break;

			//報酬演出報酬演出クロース
			//演出クローズ
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_REWARD_PRODUCTION_CLOSE_INIT:
				m_CharacterInfoProductionDialogCtrl.rewardProductionItem.CloseRq(null);
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_REWARD_PRODUCTION_CLOSE_LOOP;
				break;
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_REWARD_PRODUCTION_CLOSE_LOOP:
				// After the panel closes, another OPEN_INIT pass runs while unshown rows remain.
				// Once m_MessageDisplayCount equals the list count, the dialog closes.
				if(!m_CharacterInfoProductionDialogCtrl.rewardProductionItem.IsClose()) {
					break;
				}
				//次のメッセージ必要なら続ける
				if(m_TrustLevels.Count != m_MessageDisplayCount) {
					m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_REWARD_PRODUCTION_OPEN_INIT;
				}else {
					m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_DIALOG_CLOSE_INIT;
				}
				break;

			//親愛レベルアップ獲得報酬ダイアログ演出クローズ
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_DIALOG_CLOSE_INIT:
				// Any delayed level-up voice still pending from DoGiftLevelupRendition is stopped,
				// and the character is re-centered as the dialog closes.
				m_GiftingButtonCtrl.gameObject.SetActive(false);
				m_CharacterInfoProductionDialogCtrl.CloseRq(null);
				if(m_DelayMethod != null) StopCoroutine(m_DelayMethod);
				m_EmoteRenderImageCtrl.TweenPosition(EmoteRenderImageCtrl.AT_CENTER_POSITION);
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_DIALOG_CLOSE_LOOP;
				break;

			case CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_DIALOG_CLOSE_LOOP:
				if(!m_CharacterInfoProductionDialogCtrl.IsClose()) {
					break;
				}
				// The info BGM restarts once the dialog has closed.
				SA.m_SoundManagerCtrl.PlayBGM(OutGameConst.infoBgmKey, 1f, false);
				//通信はここで行なう
				//returnアイテムがあるか確認
				if(SVO.m_GiftingResponseVo.return_gift.Count > 0 ) {
					m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_PRESENT_OPEN_INIT;
				}else if(SVO.m_GiftingResponseVo.chara_after_care != null) {
					m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARA_BURNISH_API_INIT;
				}else {
					//ストーリー演出はLoad開始時に行なう
					m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_CLOSE_INIT;
				}
				break;
			//親愛レベルアップ演出クローズ
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_CLOSE_INIT:
				// Resets the message window before checking for a newly opened story.
				m_GiftingMessageCtrl.Init(false);
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_CLOSE_LOOP;
				break;
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_CLOSE_LOOP:
				//ストーリーを開放した場合
				if(CheckOpenNewStoryNoticeDialog()) {
					string _cancelMessage = text_mast_Proxy.Get_string("CHARACTER_RELEASE_NEW_STORY_AND_READ_MESSAGE");
					string _title = text_mast_Proxy.Get_string("CHARACTER_RELEASE_NEW_STORY_TITLE");
					//共通ダイアログオープン
					SA.m_CommonDialogCtrl.OpenRq(1, _title, _cancelMessage, true, text_mast_Proxy.Get_string("CHARACTER_RELEASE_NEW_STORY_AND_READ_NO"), delegate {
						//ストーリー演出や遷移に行かない場合
						SA.m_SoundManagerCtrl.PlayCommonSE(1);
						m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_LOAD_INIT;
						SA.m_CommonDialogCtrl.CloseRq();
						SA.m_HadoopLogManager.Add("CHARACTER_INFO_CLICK_GIFT_STORY", "chara_id", SVO.on_view_chara.chara_id, "item_id", SVO.m_Chara_Gift_ItemVo_For_Log.item_id, "story_now", "1");
					}, false,"",null, true, text_mast_Proxy.Get_string("CHARACTER_RELEASE_NEW_STORY_AND_READ_YES"), delegate {
						//ストーリー画面へ
						SA.m_SoundManagerCtrl.PlayCommonSE(0);
						m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_CLOSE_INIT;
						SA.m_CommonDialogCtrl.CloseRq();
						SA.m_HadoopLogManager.Add ("CHARACTER_INFO_CLICK_GIFT_STORY", "chara_id", SVO.on_view_chara.chara_id, "item_id", SVO.m_Chara_Gift_ItemVo_For_Log.item_id, "story_now", "0");
						m_CharacterInfo_Common.sceneMovemode = CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_STORY;
							});

					SA.m_CommonDialogCtrl.SetLeftButtonImage(1);
					// While the dialog is up the mode sits in DIALOG_LOOP. Only the button
					// delegates move it on.
					m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.DIALOG_LOOP;
				}else {
					m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_LOAD_INIT;
				}
				break;

			//アフターケア演出
			//アフターケア演出開始
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_BURNISH_MESSAGE_OPEN_INIT:
				// Opens the after-care reaction. A tap calls OnBurnishClose, which marks the
				// message as seen and returns to RENDITION_CLOSE_INIT.
				m_GiftingMessageCtrl.Init(true);
				m_GiftingMessageCtrl.SetCallback(OnBurnishClose);
				DoBurnishMessageRendition();
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_BURNISH_MESSAGE_OPEN_LOOP;
				break;
			//アフターケア演出中
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_BURNISH_MESSAGE_OPEN_LOOP:
				// Nothing to wait for here, so input waiting starts in the same step.
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.INPUT_WAIT_INIT;
				break;

			//アフターケア演出クローズ
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_BURNISH_MESSAGE_CLOSE_INIT:
				// Sent here after the burnish API succeeds. The story check in
				// TRUSTLV_UP_CLOSE_LOOP decides between the story dialog and a reload.
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_CLOSE_LOOP;
				break;
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_BURNISH_MESSAGE_CLOSE_LOOP:
				// Forwards straight to the gift screen close.
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_CLOSE_INIT;
				break;

			//演出　終了
			//ギフティング表示クローズ/ギフティング
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_CLOSE_INIT:
				// Clearing IsEndBurnishMessageOpen here keeps the after-care message from being
				// treated as already seen by the next gift.
				m_BaseDebug.Log("ギフティング画面クローズ");
				SVO.IsEndBurnishMessageOpen = false;
				// A common dialog that is still open, such as the story prompt, is closed before
				// the board closes.
				if(SA.m_CommonDialogCtrl.IsOpen()) {
					SA.m_CommonDialogCtrl.CloseRq();
				}
				m_EmoteCtrl.PlayDefaultAnimation();
				m_CharacterInfoBoardCtrl.CloseRq();
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_CLOSE_LOOP;
				break;

			//ギフティング表示クローズ中/ギフティング
			case CharacterInfo_Common.MODE.CHARACTER_GIFT_CLOSE_LOOP:
				// CLOSE_END is set once the board reports it has closed. No case in this switch
				// handles that mode.
				if(m_CharacterInfoBoardCtrl.IsClose()) {
					m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_CLOSE_END;
				}
				break;
		}
	}


	/// <summary>
	/// Refreshes the gift board items through UpdateGiftingItems.
	/// </summary>
	public override void CharacterGiftGiftingApiLoop () {
		m_CharacterInfoBoardCtrl.characterGiftBoardCtrl.UpdateGiftingItems();
	}

	/// <summary>
	/// Opens the reaction message with OnRenditionClose as its tap callback, and starts the
	/// reaction line, voice and effect. It also closes the header, board and lower-left panel,
	/// which RENDITION_OPEN_LOOP waits on.
	/// </summary>
	public override void CharacterGiftRenditionOpenInit () {
		m_GiftingMessageCtrl.Init(true);
		m_GiftingMessageCtrl.SetCallback(OnRenditionClose);

		DoGiftingRendition();
		m_EmoteRenderImageCtrl.TweenCenterPosition();
		m_HeaderCtrl.CloseRq();
		m_CharacterInfoBoardCtrl.CloseRq();
		m_CharacterInfoUnderLeftObjects.CloseRq();
	}

	/// <summary>
	/// Hides the gift board only if it was ever loaded. It also closes the lower-left info and
	/// slides the character render to the left.
	/// </summary>
	public override void CharacterGiftCloseLoop () {
		if (m_CharacterInfoBoardCtrl.characterGiftBoardCtrl != null) {
			m_CharacterInfoBoardCtrl.characterGiftBoardCtrl.gameObject.SetActive(false);
		}
		m_CharacterInfoUnderLeftObjects.CloseRq();
		m_EmoteRenderImageCtrl.TweenPosition(EmoteRenderImageCtrl.AT_LEFT_POSITION);
	}

	//ステータス共通メソッド/ギフティング用
	//キャラID登録
	CharaVO GetCharaVO(string chara_id)
	{
		// Linear search of SVO.chara_list for the id. When nothing matches, it logs a warning and
		// returns the first character in the list.
		for(int i=0; i < SVO.chara_list.chara.Count; i++) {
			if(chara_id == SVO.chara_list.chara[i].chara_id) {
				return SVO.chara_list.chara[i];
			}
		}
		m_BaseDebug.LogWarning("NO CHARACTER ERROR");
		return SVO.chara_list.chara[0];
	}

	void OnRenditionClose() {
		// The first tap takes the lock and later taps are ignored. GAUGE_INIT releases the lock
		// again for the gauge button.
		if (m_CharacterInfo_Common.clickLock) return;
		m_CharacterInfo_Common.clickLock = true;
		//親愛レベルアップ時演出
		m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_GAUGE_INIT;
	}

	/// <summary>
	/// Each reaction field is a comma list indexed by trust state, with m_BeforeTrustState - 1 as
	/// the index. For example, a state of 2 picks the second face, message and voice.
	/// </summary>
	void DoGiftingRendition() {
		//成功度合い4段階
		string[] reactionFace = SVO.m_Chara_gift_mast.gift_reaction_face.Split(',');
		string[] reactionMessage = SVO.m_Chara_gift_mast.gift_reaction_message.Split(',');

		string[] reactionVoice = SVO.m_Chara_gift_mast.gift_reaction_voice.Split(',');
		// If the message contains a full-width semicolon, the message list is split on that
		// character instead of commas, so messages can contain commas.
		char delimiter = '；';
		if(SVO.m_Chara_gift_mast.gift_reaction_message.Contains(delimiter.ToString())) {
			reactionMessage = SVO.m_Chara_gift_mast.gift_reaction_message.Split(delimiter);
		}

		//効果音
		//APIのコードが数値で帰ってきているので数値と一致するもの
		if (SVO.m_GiftingResponseVo.success_degree == OutGameConst.giftingMarvelous) {
			SA.m_SoundManagerCtrl.PlaySE(OutGameConst.giftingMarvelousSEKey, 1f, 1f);
		}else {
			SA.m_SoundManagerCtrl.PlaySE(OutGameConst.giftingNormalSEKey, 1f, 1f);
		}

		//親愛モードで反応が変わる
		int m_StateMode = m_BeforeTrustState -1;
		string voiceKey = SVO.on_view_chara.chara_id;
		m_GiftingMessageCtrl.SetMessages(reactionMessage[m_StateMode], string.Empty, string.Empty);
		m_GiftingMessageCtrl.MessageOpen();
		//ボイスの停止
		m_EmoteVoiceSynchronicity.Stop(m_EmoteCtrl);
		
		//ボイスに関しては親愛度に直結しているため配列取得
		int voiceId = int.Parse(reactionFace[m_StateMode]);
		//セリフとモーション連動ボイス
		m_EmoteVoiceSynchronicity.Play(voiceKey, m_EmoteCtrl, reactionVoice[m_StateMode], voiceId, m_EmoteVoiceParameter, true);
		//エフェクトの再生
		m_GiftingEffect.Play();
	}

	#region DoLevelupRendition
	/// <summary>
	/// Chooses the level-up line and voice from the character's current trust level, scanning its
	/// voice masters for the three level-up keys. The message callback is switched to
	/// OnLevelupSerif here, so a tap on the line leads on to the level-up dialog.
	/// </summary>
	void DoGiftLevelupRendition() {
		int _trustLevel = SVO.on_view_chara.trust_level;
		List<chara_voice_mast_VO> _voiceChara = SVO.on_view_chara.m_chara_voice_mast_VOs;
		string _senarioKey = string.Empty;
		string _Message = string.Empty;
		SA.m_SoundManagerCtrl.StopAllVoice();
		// Stops any earlier delayed voice before starting a new one, so two level-up voices never
		// overlap.
		if(m_DelayMethod != null) StopCoroutine(m_DelayMethod);
		m_GiftingMessageCtrl.SetCallback(OnLevelupSerif);

		// Each matching voice master stores its trust level threshold and its voice in the slot
		// for its key. A key that appears more than once keeps the last match.
		for(int i=0;i<_voiceChara.Count;i++) {
			if(_voiceChara[i].voice_id == OutGameConst.giftingTrustLevelUpFiveVoiceKey) {
				trustLevelArray[0] = (int)SVO.on_view_chara.m_chara_voice_mast_VOs[i].trust_level;
				voiceArray[0] = _voiceChara[i];
			}
			if(_voiceChara[i].voice_id == OutGameConst.giftingTrustLevelUpSixVoiceKey) {
				trustLevelArray[1] = (int)SVO.on_view_chara.m_chara_voice_mast_VOs[i].trust_level;
				voiceArray[1] = _voiceChara[i];
			}
			if(_voiceChara[i].voice_id == OutGameConst.giftingTrustLevelUpSevenVoiceKey) {
				trustLevelArray[2] = (int)SVO.on_view_chara.m_chara_voice_mast_VOs[i].trust_level;
				voiceArray[2] = _voiceChara[i];
			}
		}

		//レベルを踏んでいない場合はレベル5
		if (_trustLevel < trustLevelArray [0]) {
			_senarioKey = OutGameConst.giftingTrustLevelUpFiveVoiceKey;
			if(voiceArray[0] != null) {
				_Message = voiceArray[0].message;
			}
		//レベル5から6の場合
		}else if(_trustLevel >= trustLevelArray [0] && _trustLevel < trustLevelArray [1]) {
			_senarioKey = OutGameConst.giftingTrustLevelUpFiveVoiceKey;
			if(voiceArray[0] != null) {
				_Message = voiceArray[0].message;
			}
		//レベル6から7の場合
		}else if(_trustLevel >= trustLevelArray [1] && _trustLevel < trustLevelArray [2]) {
			_senarioKey = OutGameConst.giftingTrustLevelUpSixVoiceKey;
			if(voiceArray[1] != null) {
				_Message = voiceArray[1].message;
			}
		//レベル7の場合
		}else if(_trustLevel >= trustLevelArray [2]) {
			_senarioKey = OutGameConst.giftingTrustLevelUpSevenVoiceKey;
			if(voiceArray[2] != null) {
				_Message = voiceArray[2].message;
			}
		}

		// The message is set only when the chosen voice master exists and has a non-empty message.
		// Otherwise the window keeps its previous text.
		if(!string.IsNullOrEmpty(_Message)) {
			m_GiftingMessageCtrl.SetMessages(_Message, string.Empty, string.Empty);
		}

		//メッセージとボイスは同時に開始する
		m_DelayMethod = SA.m_SoundManagerCtrl.PlayVoiceDelay(OutGameConst.CharaTrustUpVoiceDelayTime, _senarioKey);
		StartCoroutine(m_DelayMethod);
	}


	//メッセージ演出が終わると次のモードへ
	void OnLevelupSerif() {
		// Locked like the other callbacks. Resetting the message controller before the mode change
		// clears the level-up line.
		if (m_CharacterInfo_Common.clickLock) return;
		m_CharacterInfo_Common.clickLock = true;
		m_GiftingMessageCtrl.Init(false);
		m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_OPEN_LOOP;
	}
	#endregion

	//ゲージタップ。
	void OnClickGauge() {
		// The gauge tap takes the lock. Only a tap during the animation has an effect: it ends the
		// animation early.
		if (m_CharacterInfo_Common.clickLock) return;
		m_CharacterInfo_Common.clickLock = true;
		//アニメーションが最後まで行っていない場合は強制的に終了
		if (!m_CharaTrustLvupGaugeCtrl.m_IsGaugeAnimComplete) 
		{
			//アニメーションレート等を止めて最終地点へ移動
			m_CharaTrustLvupGaugeCtrl.StopExpAnimation ();
			return;
		}
	}

	/// <summary>
	/// Moves to GAUGE_CLOSE, guarded by the same lock.
	/// </summary>
	void OnClickGaugeAfter() {
		if (m_CharacterInfo_Common.clickLock) return;
		m_CharacterInfo_Common.clickLock = true;
		m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_GAUGE_CLOSE;
	}

	#region アフターケア演出用
	/// <summary>
	/// Uses the bunish_* lists of the gift master, indexed by the character's current trust state
	/// minus 1, not the captured state. Unlike DoGiftingRendition, it plays no sound or effect and
	/// always splits the message on commas.
	/// </summary>
	void DoBurnishMessageRendition() {
		//アフターケアは成長したパターンで取得
		string[] reactionFace = SVO.m_Chara_gift_mast.bunish_reaction_face.Split(',');
		string[] reactionMessage = SVO.m_Chara_gift_mast.bunish_reaction_message.Split(',');
		string[] reactionVoice = SVO.m_Chara_gift_mast.bunish_reaction_voice.Split(',');
		//親愛モードで反応が変わる
		int m_StateMode = SVO.on_view_chara.trust_state -1;
		string voiceKey = SVO.on_view_chara.chara_id;
		//メッセージ設定
		m_GiftingMessageCtrl.SetMessages(reactionMessage[m_StateMode], string.Empty, string.Empty);
		//メッセージ演出開始
		m_GiftingMessageCtrl.MessageOpen();
		//ボイスの停止
		m_EmoteVoiceSynchronicity.Stop(m_EmoteCtrl);
		//通常パターンからのボイス再生は親愛度と結びついているので配列を指定しています。
		int voiceId = int.Parse(reactionFace[m_StateMode]);
		//セリフとモーション連動ボイス
		m_EmoteVoiceSynchronicity.Play(voiceKey, m_EmoteCtrl, reactionVoice[m_StateMode], voiceId, m_EmoteVoiceParameter, true);
	}
	#endregion

	#region お返し演出用
	/// <summary>
	/// Uses the return_* lists, indexed by the current trust state minus 1. The semicolon override
	/// works as it does in DoGiftingRendition. The voice is stopped before the new message and
	/// voice start.
	/// </summary>
	void DoReturnRendition() {
		//アフターケアは成長したパターンで取得
		string[] reactionFace = SVO.m_Chara_gift_mast.return_reaction_face.Split(',');
		string[] reactionMessage = SVO.m_Chara_gift_mast.return_reaction_message.Split(',');
		string[] reactionVoice = SVO.m_Chara_gift_mast.return_reaction_voice.Split(',');
		//プレゼントはたまに差し込みを入れたいときがあるので演出中に連続して出す場合に仕様
		char delimiter = '；';
		if(SVO.m_Chara_gift_mast.return_reaction_message.Contains(delimiter.ToString())) {
			reactionMessage = SVO.m_Chara_gift_mast.return_reaction_message.Split(delimiter);
		}
		//親愛モードで反応が変わる
		int m_StateMode = SVO.on_view_chara.trust_state -1;
		string voiceKey = SVO.on_view_chara.chara_id;
		int voiceId = int.Parse(reactionFace[m_StateMode]);
		//ボイスの停止
		m_EmoteVoiceSynchronicity.Stop(m_EmoteCtrl);
		m_GiftingMessageCtrl.SetMessages(reactionMessage[m_StateMode], string.Empty, string.Empty);
		//メッセージ演出開始
		m_GiftingMessageCtrl.MessageOpen();
		//セリフとモーション連動ボイス
		m_EmoteVoiceSynchronicity.Play(voiceKey, m_EmoteCtrl, reactionVoice[m_StateMode], voiceId, m_EmoteVoiceParameter, true);
	}
	#endregion

	#region 獲得パネル表示用
	//獲得報酬演出終了
	void OnTrustLVUpClose() {
		// Plays the confirm sound and starts closing the current reward panel.
		// REWARD_PRODUCTION_CLOSE_LOOP then decides whether more messages remain.
		if (m_CharacterInfo_Common.clickLock) return;
		m_CharacterInfo_Common.clickLock = true;
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
		m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_REWARD_PRODUCTION_CLOSE_INIT;
	}
	#endregion

	//アフターケア演出終了
	void OnBurnishClose() {
		// Setting IsEndBurnishMessageOpen before returning to RENDITION_CLOSE_INIT makes the next
		// decision skip the after-care message and move on to level-up, present or the API.
		if (m_CharacterInfo_Common.clickLock) return;
		m_CharacterInfo_Common.clickLock = true;
		SVO.IsEndBurnishMessageOpen = true;
		m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_RENDITION_CLOSE_INIT;
	}

	//お返し演出終了
	void OnReturnGiftClose() {
		// Ends the return gift box display; PRESENT_CLOSE then clears return_gift.
		if (m_CharacterInfo_Common.clickLock) return;
		m_CharacterInfo_Common.clickLock = true;
		//演出クローズへ
		m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_PRESENT_CLOSE_INIT;
	}

	//お返し演出グループ：宝箱演出
	void OnReturnGiftBoxOpen() {
		// First tap on the return gift message. It leads to the box-open animation and the reward
		// text.
		if (m_CharacterInfo_Common.clickLock) return;
		m_CharacterInfo_Common.clickLock = true;
		m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_PRESENT_BOX_OPEN_INIT;
	}

	//アイコンクリック
	//ダイアログ処理
	void OnGiftItemClickCallback() {
		// Marks the gift board as having a dialog open, so the board can tell a confirmation is
		// pending.
		m_CharacterInfoBoardCtrl.characterGiftBoardCtrl.m_IsDialogOpen = true;		//ダイアログオープン中フラグ
		
		string m_message = "";
		string m_charaName = SVO.on_view_chara.m_chara_mast_VO.chara_name;
		string m_itemName = m_CharacterInfoBoardCtrl.characterGiftBoardCtrl.m_SelectedItem.m_item_mast_VO.name;

		//MAXレベルならギフティングに影響なしの文言
		if(SVO.on_view_chara.trust_level >= SVO.on_view_chara.max_trust_level) {
			m_message = string.Format(text_mast_Proxy.Get_string("CHARACTER_INFO_DIALOG_FAVORITE_MAX_LEVEL_MESSAGE"), m_itemName, m_charaName);
		}else {
			m_message = string.Format(text_mast_Proxy.Get_string("CHARACTER_GIFT_GIFT_DIALOG_MESSAGE"), m_itemName, m_charaName);
		}

		SA.m_SoundManagerCtrl.PlayCommonSE(0);
		//ギフティングで使用する情報をセット
		SVO.m_Chara_gift_mast = chara_gift_mast_Proxy.Get_chara_gift_mast_VO(SVO.on_view_chara.chara_id,m_CharacterInfoBoardCtrl.characterGiftBoardCtrl.m_SelectedItem.item_id);
		//ダイアログ演出
		m_characterInfoDialogParent.SetDialogScale(CharacterInfoDialogParent.DialogType.Gift);
		m_characterInfoDialogParent.EnabledDialog(CharacterInfoDialogParent.DialogType.Gift);
		m_characterInfoDialogParent.characterGiftingDialogCtrl.Init( m_CharacterInfoBoardCtrl.characterGiftBoardCtrl.m_SelectedItem.item_id, m_message, OnGiftingDialogYes, OnGiftingDialogNo, m_CharacterInfoBoardCtrl.characterGiftBoardCtrl.m_SelectItemSprites);
		// The Android back key is routed to OnGiftingDialogNo while the dialog is open. The mode
		// moves to DIALOG_LOOP until a button is pressed.
		SA.m_AndroidBackKeyCtrl.PushBackKeyCallback(OnGiftingDialogNo);
		m_characterInfoDialogParent.OpenRq();
		SA.m_HadoopLogManager.Add ("CHARACTER_INFO_CLICK_GIFT_DIALOG", "chara_id", SVO.on_view_chara.chara_id, "item_id", m_CharacterInfoBoardCtrl.characterGiftBoardCtrl.m_SelectedItem.item_id);
		m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.DIALOG_LOOP;
	}

	//ダイアログNO
	void OnGiftingDialogNo() {
		// Cancelling clears the selected item and refreshes the board before returning to input.
		SA.m_SoundManagerCtrl.PlayCommonSE(1);
		m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.INPUT_WAIT_INIT;
		m_characterInfoDialogParent.CloseRq();
		m_CharacterInfoBoardCtrl.characterGiftBoardCtrl.m_SelectedItem = null;
		m_CharacterInfoBoardCtrl.characterGiftBoardCtrl.UpdateGiftingItems();

		m_CharacterInfoBoardCtrl.characterGiftBoardCtrl.m_IsDialogOpen = false;		//ダイアログオープン中フラグ
	}

	//ダイアログYES
	void OnGiftingDialogYes() {
		// The selected item is kept here, not cleared, because GIFTING_API_INIT reads it. A copy
		// is also stored for the logs written by the later story dialog.
		SA.m_HadoopLogManager.Add ("CHARACTER_INFO_CLICK_GIFT_CONFIRM", "chara_id", SVO.on_view_chara.chara_id, "item_id", m_CharacterInfoBoardCtrl.characterGiftBoardCtrl.m_SelectedItem.item_id);
		SVO.m_Chara_Gift_ItemVo_For_Log = m_CharacterInfoBoardCtrl.characterGiftBoardCtrl.m_SelectedItem;
		m_CharacterInfoBoardCtrl.characterGiftBoardCtrl.m_IsDialogOpen = false;		//ダイアログオープン中フラグ
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
		m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_GIFTING_API_INIT;
		m_characterInfoDialogParent.CloseRq();
	}

	//ストーリー開放してなければ終了。同じキャラじゃなかったらfalse
	bool CheckOpenNewStoryNoticeDialog() {
		// Returns false when no story was opened or when after-care is pending. Otherwise it
		// returns true if any opened story's chara_id matches the character in the response.
		if(SVO.m_GiftingResponseVo.chara_story_open == null || SVO.m_GiftingResponseVo.chara_story_open.Count <= 0 ||SVO.m_GiftingResponseVo.chara_after_care != null) {
			return false;
		}
		string _charaId = SVO.m_GiftingResponseVo.chara.chara_id;
		for(int i = 0;i <SVO.m_GiftingResponseVo.chara_story_open.Count;++i) {
			Dictionary<string, object> _openedStory = SVO.m_GiftingResponseVo.chara_story_open[i];
			string _story_chara_id = DictionaryUtil.GetString(_openedStory, "chara_id");
			if(_charaId == _story_chara_id) {
				return true;
			}
		}
		return false;
	}
	#endregion

	public override bool AndroidBackKeyLock() {
		// Back key input is locked while any of these is true: the gauge is visible, the
		// production dialog is open, the message window is active, or the mode is one of the six
		// gauge, dialog or rendition-close steps.
		bool _endProductionFlag = (m_CharacterInfo_Common.mode == CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_GAUGE_INIT)
		|| (m_CharacterInfo_Common.mode == CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_GAUGE_LOOP)
			|| (m_CharacterInfo_Common.mode == CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_DIALOG_INIT)
			|| (m_CharacterInfo_Common.mode == CharacterInfo_Common.MODE.CHARACTER_GIFT_TRUSTLV_UP_DIALOG_LOOP)
			|| (m_CharacterInfo_Common.mode == CharacterInfo_Common.MODE.CHARACTER_GIFT_RENDITION_CLOSE_INIT)
			|| (m_CharacterInfo_Common.mode == CharacterInfo_Common.MODE.CHARACTER_GIFT_RENDITION_CLOSE_LOOP);

		return (m_CharaTrustLvupGaugeCtrl.gameObject.activeSelf ||
			m_CharacterInfoProductionDialogCtrl.IsOpen() ||
			m_GiftingMessageCtrl.IsMessageWindowParentActive() ||
			_endProductionFlag);
	}
}
