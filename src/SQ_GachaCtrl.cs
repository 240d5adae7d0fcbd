/*
 * Runs the gacha screen as a per-frame state machine: Update switches on m_Mode, each *_INIT step
 * starts a request or transition, and the matching *_LOOP step polls it until done. ListApi leads
 * to LIST_API_LOOP, which picks the gacha to show and waits for images. CONTENT_INIT then shows
 * that gacha, running a box check first when it is a box gacha. Tap and back handlers act only in
 * INPUT_WAIT_LOOP, so input arriving during a request or dialog is dropped. A spin leaves its
 * result in SQ_GachaRenditionCtrl.m_GachaResult before the rendition scene loads, and API failures
 * pass through an error dialog to a recovery mode.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ガチャ画面コントローラ.
/// Lists the gachas (GachaList) as banners and shows the chosen one's buttons (a box gacha after its GachaBoxCheck), asks
/// GachaConfirmDialogCtrl before a spin, spins through GachaSpin and hands the result on to SQ_GachaRendition. A box gacha
/// that may be reset is reset with GachaBoxReset and listed again. Back returns to My Page.
/// </summary>
public class SQ_GachaCtrl : MonoBehaviour
{
	/// <summary>処理モード</summary>
	public enum MODE
	{
		NONE,
		START,
		LIST_API_LOOP,
		IMAGE_LOAD_LOOP,
		CONTENT_INIT,
		BOX_CHECK_API_LOOP,
		INPUT_WAIT_LOOP,
		/// <summary>
		/// Update has no case for this mode; it holds while the confirm dialog is open, and the
		/// dialog's two callbacks move on to SPIN_API_INIT or back to INPUT_WAIT_LOOP.
		/// </summary>
		CONFIRM_LOOP,
		SPIN_API_INIT,
		SPIN_API_LOOP,
		BOX_RESET_API_INIT,
		BOX_RESET_API_LOOP,
		RENDITION_INIT,
		RENDITION_LOOP,
		RETURN_MY_PAGE_INIT,
		RETURN_MY_PAGE_LOOP,
		/// <summary>
		/// Update does nothing in this mode, so the screen stays idle once a scene load has been
		/// requested.
		/// </summary>
		CLOSE,
		/// <summary>
		/// Held while the error dialog is open; the dialog's callback sets the recovery mode.
		/// </summary>
		ERROR_DIALOG,
	}

	/// <summary>処理モード</summary>
	[SerializeField] public MODE m_Mode;

	/// <summary>ヘッダーレイヤー</summary>
	[SerializeField] private Transform m_HeaderLayer;

	/// <summary>ガチャバナー</summary>
	[SerializeField] private GachaBannerHorizontalScroller m_GachaBannerScroller;

	/// <summary>選んだガチャの内容とボタン</summary>
	[SerializeField] private GachaContent m_GachaContent;

	/// <summary>ガチャを回す確認ダイアログ</summary>
	[SerializeField] private GachaConfirmDialogCtrl m_GachaConfirmDialogCtrl;

	/// <summary>BOXガチャのリセットボタン</summary>
	[SerializeField] private ButtonCtrl m_BoxResetButton;

	/// <summary>
	/// Index into SVO.m_GachaList of the gacha on show; it is kept across list reloads and clamped
	/// when the list gets shorter.
	/// </summary>
	private int m_GachaIndex;
	/// <summary>
	/// Id of the gacha to reselect when the next list arrives; null leaves the choice to
	/// m_GachaIndex.
	/// </summary>
	private string m_SelectGachaControlId;
	/// <summary>
	/// Filled by the GachaBoxCheck callback and cleared before each check.
	/// </summary>
	private GachaBoxResponseVO m_GachaBoxResponseVO;
	/// <summary>
	/// The group and button confirmed for the spin, read later by SPIN_API_INIT.
	/// </summary>
	private GachaGroupVO m_SpinGachaGroupVO;
	private GachaButtonStruct m_SpinButtonStruct;

	void Awake()
	{
		// NONE keeps Update idle until Start switches to START.
		ModeChange(MODE.NONE);
	}

	void Start()
	{
		ModeChange(MODE.START);
	}

	public void ModeChange(MODE mode)
	{
		m_Mode = mode;
		// The mode is stored even when SA.m_SQManager is not set; only the report to it is
		// skipped.
		if (SA.m_SQManager != null) {
			SA.m_SQManager.SetCurrentSQMode(mode.ToString());
		}
	}

	/// <summary>エラーダイアログを出し、閉じたら recoverMode へ</summary>
	private void HandleError(BaseProxy proxy, MODE recoverMode)
	{
		ModeChange(MODE.ERROR_DIALOG);
		// The recovery mode is entered whatever error type the dialog passes back.
		SA.m_APIErrorDialogCtrl.OpenErrorDialog(proxy.GetErrorCode(), (APIErrorDialogCtrl.ERROR_TYPE errorType) => ModeChange(recoverMode));
	}

	/// <summary>API の応答を待つ. 失敗ならエラーダイアログへ</summary>
	private bool IsFinished(BaseProxy proxy, MODE recoverMode)
	{
		if (!proxy.m_callback_task_finish) {
			// False both while pending and after an error, so every caller just breaks and waits
			// for a later mode change.
			return false;
		}
		// The API loading indicator closes as soon as the request completes, before the status
		// check, so it also closes on failure.
		SA.m_APILoadingCtrl.CloseRq();
		if (proxy.GetStatusCode() == BaseProxy.STATUS_ERROR) {
			HandleError(proxy, recoverMode);
			return false;
		}
		return true;
	}

	private void CallbackHeaderBackButton()
	{
		if (m_Mode != MODE.INPUT_WAIT_LOOP) {
			return;
		}
		SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_CANCEL);
		ModeChange(MODE.RETURN_MY_PAGE_INIT);
	}

	void Update()
	{
		switch (m_Mode)
		{
			case MODE.START:
				SA.m_AndroidBackKeyCtrl.ClearBackKeyCallback();
				SA.m_AndroidBackKeyCtrl.PushBackKeyCallback(CallbackHeaderBackButton);
				SA.m_HeaderCtrl.SetActiveUiObject(true);
				SA.m_HeaderCtrl.SetActiveBgObject(true);
				SA.m_HeaderCtrl.Init(true, false);
				SA.m_HeaderCtrl.SetCallbackReturnButton(CallbackHeaderBackButton);
				SA.m_HeaderCtrl.SetParent(m_HeaderLayer);
				m_GachaContent.SetGachaButtonCallBack(OnClickGachaButton);
				// The first callback reports true whenever the screen is not idle; the other two
				// do nothing.
				m_GachaBannerScroller.SetArrowButtonCallback(() => m_Mode != MODE.INPUT_WAIT_LOOP, () => { }, () => { });
				m_BoxResetButton.SetOnPointerClickCallback(OnClickBoxResetButton);
				m_BoxResetButton.gameObject.SetActive(false);
				// 遷移元（マイページのバナー）が選んだガチャ
				object jumpId;
				// Takes "gacha_control_id" from the jump info when present; a missing key or a
				// non-string value gives null.
				string gachaControlId = SVO.m_JumpInfoToScene != null && SVO.m_JumpInfoToScene.TryGetValue("gacha_control_id", out jumpId) ? jumpId as string : null;
				// Cleared so the jump applies to this one entry only.
				SVO.m_JumpInfoToScene = null;
				m_GachaIndex = 0;
				ListApi(gachaControlId);
				break;

			case MODE.LIST_API_LOOP:
				// A failed list request leads back to My Page.
				if (!IsFinished(GachaProxy.m_GachaList, MODE.RETURN_MY_PAGE_INIT)) {
					break;
				}
				SA.m_ChangeViewLoadingCtrl.CloseRq();
				SA.m_HeaderCtrl.OpenRq();
				// With no gachas the content panel never opens, and INPUT_WAIT_LOOP's Count check
				// keeps the banner logic off.
				if (SVO.m_GachaList.Count == 0) {
					ModeChange(MODE.INPUT_WAIT_LOOP);
					break;
				}
				m_GachaContent.OpenRq();
				int index = SVO.m_GachaList.FindIndex(g => g.gacha_control_id == m_SelectGachaControlId);
				// If the id is not found, the old index is clamped: with 5 gachas and m_GachaIndex
				// 7, Min(7, 4) gives 4.
				m_GachaIndex = index >= 0 ? index : Mathf.Min(m_GachaIndex, SVO.m_GachaList.Count - 1);
				m_GachaBannerScroller.Init(m_GachaIndex);
				m_GachaContent.LoadGachaImage(null);
				ModeChange(MODE.IMAGE_LOAD_LOOP);
				break;

			case MODE.IMAGE_LOAD_LOOP:
				// Both the content image and every banner must be loaded.
				if (!m_GachaContent.IsGachaImageLoadCompleted || !m_GachaBannerScroller.IsLoadCompleted) {
					break;
				}
				ModeChange(MODE.CONTENT_INIT);
				break;

			case MODE.CONTENT_INIT:
				GachaGroupVO group = SVO.m_GachaList[m_GachaIndex];
				m_BoxResetButton.gameObject.SetActive(false);
				// A box gacha needs its box state before its content can be built, so the content
				// is initialised in BOX_CHECK_API_LOOP.
				if (group.gacha_type.Equals("box")) {
					SA.m_APILoadingCtrl.OpenRq();
					m_GachaBoxResponseVO = null;
					GachaProxy.GachaBoxCheck(group.gacha_control_id, (GachaBoxResponseVO response) => m_GachaBoxResponseVO = response);
					ModeChange(MODE.BOX_CHECK_API_LOOP);
					break;
				}
				m_GachaContent.Init(group);
				ModeChange(MODE.INPUT_WAIT_LOOP);
				break;

			case MODE.BOX_CHECK_API_LOOP:
				if (!IsFinished(GachaProxy.m_GachaBoxCheck, MODE.RETURN_MY_PAGE_INIT)) {
					break;
				}
				m_GachaContent.Init(SVO.m_GachaList[m_GachaIndex], m_GachaBoxResponseVO);
				// The reset button is visible only for a box gacha flagged can_reset_box.
				m_BoxResetButton.gameObject.SetActive(SVO.m_GachaList[m_GachaIndex].can_reset_box);
				ModeChange(MODE.INPUT_WAIT_LOOP);
				break;

			case MODE.INPUT_WAIT_LOOP:
				// 時間切れのガチャがあれば一覧を取り直す
				if (m_GachaContent.IsUpdateGacha) {
					// Reloads the list and keeps the current gacha selected.
					ListApi(SVO.m_GachaList[m_GachaIndex].gacha_control_id);
					break;
				}
				// Waits until the banner has stopped moving and settled on a different valid
				// index.
				if (SVO.m_GachaList.Count > 0 && !m_GachaBannerScroller.IsMovingBanner && m_GachaBannerScroller.CurrentIndex >= 0
					&& m_GachaBannerScroller.CurrentIndex != m_GachaIndex) {
					m_GachaIndex = m_GachaBannerScroller.CurrentIndex;
					ModeChange(MODE.CONTENT_INIT);
				}
				break;

			case MODE.SPIN_API_INIT:
				GachaVO gachaVO = m_SpinButtonStruct.gachaVO;
				// Cleared so SPIN_API_LOOP waits for this spin's result and not an earlier one.
				SQ_GachaRenditionCtrl.m_GachaResult = null;
				SA.m_APILoadingCtrl.OpenRq();
				GachaProxy.GachaSpin(new GachaSpinStruct(m_SpinGachaGroupVO.gacha_control_id, gachaVO.step_no.ToString(), (uint)m_SpinButtonStruct.spinCount,
					GachaFunctionPresenter.ConvertInfoFromGachaButtonType(m_SpinButtonStruct.buttonType), string.Empty,
					m_SpinButtonStruct.isOneSpin, gachaVO.isDiscountGacha, gachaVO.isFixedGacha),
					(GachaResultResponseVO result) => SQ_GachaRenditionCtrl.m_GachaResult = result);
				ModeChange(MODE.SPIN_API_LOOP);
				break;

			case MODE.SPIN_API_LOOP:
				// A failed spin goes back to CONTENT_INIT, which rebuilds the current gacha and
				// rechecks a box gacha.
				if (!IsFinished(GachaProxy.m_GachaSpin, MODE.CONTENT_INIT) || SQ_GachaRenditionCtrl.m_GachaResult == null) {
					break;
				}
				// The header's parameters are refreshed after the spin.
				SA.m_HeaderCtrl.UpdateParameter();
				ModeChange(MODE.RENDITION_INIT);
				break;

			case MODE.BOX_RESET_API_INIT:
				SA.m_APILoadingCtrl.OpenRq();
				GachaProxy.GachaBoxReset(SVO.m_GachaList[m_GachaIndex].gacha_control_id);
				ModeChange(MODE.BOX_RESET_API_LOOP);
				break;

			case MODE.BOX_RESET_API_LOOP:
				// A failed reset returns to INPUT_WAIT_LOOP; a successful one reloads the list and
				// reselects the same gacha.
				if (!IsFinished(GachaProxy.m_GachaBoxReset, MODE.INPUT_WAIT_LOOP)) {
					break;
				}
				ListApi(SVO.m_GachaList[m_GachaIndex].gacha_control_id);
				break;

			case MODE.RENDITION_INIT:
				// Clearing the back key means a back press cannot trigger anything during the
				// transition.
				SA.m_AndroidBackKeyCtrl.ClearBackKeyCallback();
				SA.m_ChangeViewLoadingCtrl.OpenRq(null);
				ModeChange(MODE.RENDITION_LOOP);
				break;

			case MODE.RENDITION_LOOP:
				// The next scene loads only once the cover is fully open.
				if (!SA.m_ChangeViewLoadingCtrl.IsOpen()) {
					break;
				}
				SA.m_SQManager.LoadAsync(SQManager.SQ.GACHA_RENDITION, null);
				ModeChange(MODE.CLOSE);
				break;

			case MODE.RETURN_MY_PAGE_INIT:
				SA.m_AndroidBackKeyCtrl.ClearBackKeyCallback();
				SA.m_ChangeViewLoadingCtrl.OpenRq(null);
				ModeChange(MODE.RETURN_MY_PAGE_LOOP);
				break;

			case MODE.RETURN_MY_PAGE_LOOP:
				if (!SA.m_ChangeViewLoadingCtrl.IsOpen()) {
					break;
				}
				SA.m_SQManager.LoadAsync(SQManager.SQ.MY_PAGE, null);
				ModeChange(MODE.CLOSE);
				break;
		}
	}

	/// <summary>ガチャ一覧を取り直す. 取れたら gachaControlId のガチャ（無ければ今の位置）を出す</summary>
	private void ListApi(string gachaControlId)
	{
		m_SelectGachaControlId = gachaControlId;
		SA.m_APILoadingCtrl.OpenRq();
		GachaProxy.GachaList(new Dictionary<CurrencyType, int>());
		ModeChange(MODE.LIST_API_LOOP);
	}

	/// <summary>ガチャボタン. 回せるなら確認ダイアログを出す</summary>
	private void OnClickGachaButton(GachaGroupVO group, GachaButtonStruct buttonStruct, bool isGachaSpin)
	{
		// Buttons reporting isGachaSpin false are ignored.
		if (m_Mode != MODE.INPUT_WAIT_LOOP || !isGachaSpin) {
			return;
		}
		SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_DECIDE);
		m_SpinGachaGroupVO = group;
		m_SpinButtonStruct = buttonStruct;
		long own = GachaButtonCtrl.GetOwnCount(buttonStruct.currencyType);
		// The dialog shows the amount owned and the amount left after the cost: owning 300 at a
		// cost of 50 shows 300 and 250.
		m_GachaConfirmDialogCtrl.SetDisplay(buttonStruct.buttonType, own.ToString(), (own - buttonStruct.cost).ToString(), buttonStruct.spinCount);
		m_GachaConfirmDialogCtrl.Init(() => {
			m_GachaConfirmDialogCtrl.CloseRq();
			m_GachaContent.ClickLockGachaButton();
			ModeChange(MODE.SPIN_API_INIT);
		}, () => {
			m_GachaConfirmDialogCtrl.CloseRq();
			ModeChange(MODE.INPUT_WAIT_LOOP);
		});
		ModeChange(MODE.CONFIRM_LOOP);
	}

	private void OnClickBoxResetButton()
	{
		// can_reset_box is checked again because the button is wired once, in START.
		if (m_Mode != MODE.INPUT_WAIT_LOOP || !SVO.m_GachaList[m_GachaIndex].can_reset_box) {
			return;
		}
		SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_DECIDE);
		ModeChange(MODE.BOX_RESET_API_INIT);
	}
}
