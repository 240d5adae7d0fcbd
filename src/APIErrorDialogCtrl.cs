/*
 * Turns error codes from server calls, asset downloads and a security library into modal dialogs
 * through the shared common dialog controller, then routes the player's button press either back
 * to the caller's callback or to the title screen. OpenErrorDialog is the entry point. It handles
 * a few name and payment codes itself, then tries OpenCommonErrorDialog's fixed table of codes,
 * then the app error text table, then the sakasho error table, and finally a generic message.
 * Retry buttons go through RetryCall, which invokes the callback that the matching case stored in
 * m_callback. Returning to title resets the retry count and flag.
 */
using System;
using UnityEngine;

public class APIErrorDialogCtrl : BaseDialogCtrl
{
	public enum ERROR_TYPE
	{
		COMMON,
		APPLICATION_API,
		SAKASHO_API,
		ETC,
		SECURELIB,
		// RetryCall reports a retry as COMMON; callers name it these ways.
		RETRY = COMMON, Retry = COMMON, CONNECT_ERROR_RETRY = COMMON, CANCEL = COMMON
	}

	public const string ERROR_CODE_TIMEOUT = "errors.timeout";

	public const string ERROR_CODE_NOT_ENOUGHT_FREE_SIZE = "errors.notenough.free.size";

	public const string ERROR_CODE_NETWORK = "errors.assetbundle.network";

	public const string ERROR_CODE_NOT_EXIST_FILE = "errors.assetbundle.notexist";

	public const string ERROR_CODE_NEED_ASSET_UPDATE = "errors.assetbundle.need.update";

	public const string ERROR_CODE_MAINTENANCE = "errors.maintenance";

	public const string ERROR_CODE_DUPLICATION = "errors.transaction.duplication";

	public const string ERROR_CODE_APP_UPDATE = "errors.appversion.update";

	public const string ERROR_CODE_PLAY_TIME_RESTRICTION = "errors.playtime.restriction";

	public const string ERROR_CODE_UNZIP = "errors.assetbundle.unzip";

	public const int MAX_RETRY_CNT = 3;

	private BaseDebug m_BaseDebug = new BaseDebug();

	/// <summary>
	/// Retries since the first retry of the current run. The first RetryCall sets it to 1, each
	/// later call adds one, and ReturnTitle clears it.
	/// </summary>
	private int m_RetryCnt;

	/// <summary>
	/// Whether a retry has happened since the last return to title. RetryCall uses its false state
	/// to restart the count.
	/// </summary>
	private bool m_IsRetried;

	/// <summary>
	/// Callback for a dialog that offers a retry. Only cases that wire a button to RetryCall store
	/// it, so other cases leave the previous value in place.
	/// </summary>
	private Action<ERROR_TYPE> m_callback;

	public bool IsRetried
	{
		get
		{
			return m_IsRetried;
		}
		set
		{
			m_IsRetried = value;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		m_RetryCnt = 0;
		m_IsRetried = false;
		// Registers this instance as the shared one, so error dialogs requested through SA reach
		// the most recently awoken controller.
		SA.m_APIErrorDialogCtrl = this;
		m_BaseDebug.on = true;
	}

	/// <summary>
	/// Returns true when it opened a dialog; false tells OpenErrorDialog to try its own fallbacks.
	/// An empty code gets a No/Yes network dialog with Yes wired to retry. Any other code must have
	/// a row in the app error text table, or the method returns false before the switch, even for
	/// codes listed there.
	/// </summary>
	private bool OpenCommonErrorDialog(string errorCode, Action<ERROR_TYPE> retryCallback, string sOption = "")
	{
		if (errorCode.IsNullOrNullStringOrEmpty())
		{
			m_callback = retryCallback;
			_openErrorDialog(internal_text_mast_Proxy.Get_string("ERROR_NETWORK_TITLE"), internal_text_mast_Proxy.Get_string("ERROR_NETWORK_MESSAGE"), internal_text_mast_Proxy.Get_string("TEXT_NO"), ReturnTitle, internal_text_mast_Proxy.Get_string("TEXT_YES"), RetryCall, sOption);
			return true;
		}
		app_error_text_mast_VO byId = internal_app_error_text_Proxy.GetById(errorCode);
		if (byId == null)
		{
			return false;
		}
		// Default message body: the row's text with corrected line breaks plus its discrimination
		// code, filled into the ERROR_MESSAGE_FORMAT template.
		string text = string.Format(internal_text_mast_Proxy.Get_string("ERROR_MESSAGE_FORMAT"), byId.text_ja.ToCorrectLine(), byId.discrimination_code);
		switch (errorCode)
		{
		case "errors.sslcertificate.invalid":
			m_callback = retryCallback;
			_openErrorDialog(internal_text_mast_Proxy.Get_string("ERROR_NETWORK_TITLE"), text, internal_text_mast_Proxy.Get_string("TEXT_OK"), ReturnTitle, sOption);
			return true;
		case "errors.server.connect":
			m_callback = retryCallback;
			// Connection failures swap the row's text for the generic network message but keep the
			// row's discrimination code.
			text = string.Format(internal_text_mast_Proxy.Get_string("ERROR_MESSAGE_FORMAT"), internal_text_mast_Proxy.Get_string("ERROR_NETWORK_MESSAGE"), byId.discrimination_code);
			_openErrorDialog(internal_text_mast_Proxy.Get_string("ERROR_NETWORK_TITLE"), text, internal_text_mast_Proxy.Get_string("TEXT_RETRY"), RetryCall, sOption);
			return true;
		case "errors.server.500error":
		case "errors.server.502error":
			_openErrorDialog(internal_text_mast_Proxy.Get_string("ERROR_SERVER_TITLE"), text, internal_text_mast_Proxy.Get_string("TEXT_OK"), ReturnTitle, sOption);
			return true;
		case "errors.transaction.duplication":
			_openErrorDialog(internal_text_mast_Proxy.Get_string("ERROR_SERVER_TITLE"), text, internal_text_mast_Proxy.Get_string("TEXT_OK"), ReturnTitle, sOption);
			return true;
		case "errors.maintenance":
			OpenMaintenanceDialog();
			return true;
		case "masterversion.update":
		case "errors.session.expired":
		case "errors.session.invalid":
		case "errors.sakashoplayertoken.expired":
			_openErrorDialog(internal_text_mast_Proxy.Get_string("ERROR_SERVER_TITLE"), text, internal_text_mast_Proxy.Get_string("TEXT_OK"), ReturnTitle, sOption);
			// An expired player token also empties the stored token in PlayerPrefs before the
			// player goes back to title.
			if (errorCode == "errors.sakashoplayertoken.expired")
			{
				PlayerPrefs.SetString("sakasho_user_token", string.Empty);
			}
			return true;
		case "errors.appversion.update":
			// OK returns to title. The store button opens the store address from the common
			// defines, or a built-in address when that is empty, and then also returns to title.
			_openErrorDialog(internal_text_mast_Proxy.Get_string("ERROR_NETWORK_TITLE"), text, internal_text_mast_Proxy.Get_string("TEXT_OK"), ReturnTitle, internal_text_mast_Proxy.Get_string("TEXT_APP_STORE"), delegate
			{
				if (!SVO.common_defines.store_url.IsNullOrNullStringOrEmpty())
				{
					Application.OpenURL(SVO.common_defines.store_url);
				}
				else
				{
					Application.OpenURL("https://play.google.com/store/apps/details?id=com.bridafen.a12022874");
				}
				ReturnTitle();
			}, sOption);
			// Runs after the dialog has been requested, so the image switch applies to this
			// dialog's left button.
			SA.m_CommonDialogCtrl.SetLeftButtonImage(1);
			return true;
		case "errors.playtime.restriction":
			OpnePlayTimeRestriction();
			return true;
		case "errors.timeout":
			m_callback = retryCallback;
			_openErrorDialog(internal_text_mast_Proxy.Get_string("ERROR_SERVER_TITLE"), text, internal_text_mast_Proxy.Get_string("TEXT_RETRY"), RetryCall, sOption);
			return true;
		case "errors.assetbundle.network":
			m_callback = retryCallback;
			_openErrorDialog(internal_text_mast_Proxy.Get_string("ERROR_SERVER_TITLE"), text, internal_text_mast_Proxy.Get_string("TEXT_RETRY"), RetryCall, sOption);
			return true;
		case "errors.assetbundle.notexist":
			_openErrorDialog(internal_text_mast_Proxy.Get_string("ERROR_SERVER_TITLE"), text, internal_text_mast_Proxy.Get_string("TEXT_OK"), ReturnTitle, sOption);
			return true;
		case "errors.assetbundle.unzip":
			_openErrorDialog(internal_text_mast_Proxy.Get_string("ERROR_SERVER_TITLE"), text, internal_text_mast_Proxy.Get_string("TEXT_OK"), ReturnTitle, sOption);
			return true;
		case "errors.notenough.free.size":
			_openErrorDialog(internal_text_mast_Proxy.Get_string("ERROR_APPLICATION_TITLE"), text, internal_text_mast_Proxy.Get_string("TEXT_OK"), ReturnTitle, sOption);
			return true;
		case "errors.assetbundle.need.update":
			_openErrorDialog(internal_text_mast_Proxy.Get_string("ERROR_APPLICATION_TITLE"), text, internal_text_mast_Proxy.Get_string("TEXT_OK"), ReturnTitle, sOption);
			return true;
		case "errors.session.changed":
			_openErrorDialog(internal_text_mast_Proxy.Get_string("ERROR_SERVER_TITLE"), text, internal_text_mast_Proxy.Get_string("TEXT_OK"), ReturnTitle, sOption);
			// Resets status and signs out right after the dialog is requested; pressing OK then
			// returns to title.
			JalbeBex.AllaLin.ResetStatus();
			JalbeBex.TxwySdk.Me.CsSignOut();
			return true;
		}
		// A code that has a table row but no case here returns false, so OpenErrorDialog shows it
		// through its own table lookup.
		return false;
	}

	/// <summary>
	/// One-button form. Only the center button shows, because the empty side titles hide the left
	/// and right buttons.
	/// </summary>
	private void _openErrorDialog(string _dialogTitle, string _errMessage, string _centerButtonTitle, Action _centerButtonCallback, string _option)
	{
		_openErrorDialog(_dialogTitle, _errMessage, string.Empty, null, _centerButtonTitle, _centerButtonCallback, string.Empty, null, _option);
	}

	/// <summary>
	/// Two-button form with left and right buttons; the center button is hidden.
	/// </summary>
	private void _openErrorDialog(string _dialogTitle, string _errMessage, string _leftButtonTitle, Action _leftButtonCallback, string _rightButtonTitle, Action _rightButtonCallback, string _option)
	{
		_openErrorDialog(_dialogTitle, _errMessage, _leftButtonTitle, _leftButtonCallback, string.Empty, null, _rightButtonTitle, _rightButtonCallback, _option);
	}

	/// <summary>
	/// Each button shows only when its title is non-empty, so string.Empty with a null callback
	/// hides it. Clears SVO.CalledAPIName, opens dialog type 1 and enables rich text for the
	/// message.
	/// </summary>
	private void _openErrorDialog(string _dialogTitle, string _errMessage, string _leftButtonTitle, Action _leftButtonCallback, string _centerButtonTitle, Action _centerButtonCallback, string _rightButtonTitle, Action _rightButtonCallback, string _option)
	{
		SVO.CalledAPIName = string.Empty;
		string text = _errMessage;
		int type = 1;
		SA.m_CommonDialogCtrl.OpenRq(type, _dialogTitle, text, !_leftButtonTitle.IsNullOrNullStringOrEmpty(), _leftButtonTitle, _leftButtonCallback, !_centerButtonTitle.IsNullOrNullStringOrEmpty(), _centerButtonTitle, _centerButtonCallback, !_rightButtonTitle.IsNullOrNullStringOrEmpty(), _rightButtonTitle, _rightButtonCallback);
		SA.m_CommonDialogCtrl.EnableMessageRichText();
	}

	/// <summary>
	/// On the first retry since the last return to title the count restarts, so three presses leave
	/// m_RetryCnt at 3. The callback is told COMMON before CloseRq runs, so the caller's retry
	/// starts while the dialog is still open.
	/// </summary>
	private void RetryCall()
	{
		if (!m_IsRetried)
		{
			m_IsRetried = true;
			m_RetryCnt = 0;
		}
		m_RetryCnt++;
		m_BaseDebug.Log("Retry Cnt : " + m_RetryCnt);
		m_callback.Invoke(ERROR_TYPE.COMMON);
		SA.m_CommonDialogCtrl.CloseRq();
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
	}

	/// <summary>
	/// Clears retry state before the sequence manager returns to title, so a later error starts a
	/// fresh count.
	/// </summary>
	private void ReturnTitle()
	{
		m_RetryCnt = 0;
		m_IsRetried = false;
		SA.m_SQManager.ReturnTitle();
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
	}

	/// <summary>
	/// Shows the dialog for a code with a callback that only closes it and plays a sound, ignoring
	/// the reported type.
	/// </summary>
	private void HandleError(string responceCode)
	{
		OpenErrorDialog(responceCode, delegate
		{
			SA.m_CommonDialogCtrl.CloseRq();
			SA.m_SoundManagerCtrl.PlayCommonSE(1);
		});
	}

	/// <summary>
	/// The callback gets the category that produced the dialog. COMMON for name errors, SAKASHO_API
	/// for a payment cancel or a sakasho table hit, APPLICATION_API for an app error row, and ETC
	/// when no table knows the code. Dialogs opened by OpenCommonErrorDialog call it only through
	/// RetryCall.
	/// </summary>
	public void OpenErrorDialog(string responseCode, Action<ERROR_TYPE> callbackError, string debugMessage = "", bool needsPlayOpenSE = true)
	{
		switch (responseCode)
		{
		case "errors.payment.cancel":
			// Payment cancel has no title, and its message is read from text_mast_Proxy rather
			// than the internal text table.
			SA.m_CommonDialogCtrl.OpenRq(1, string.Empty, text_mast_Proxy.Get_string("errors.payment.cancel"), false, string.Empty, null, true, internal_text_mast_Proxy.Get_string("TEXT_OK"), delegate
			{
				SA.m_CommonDialogCtrl.CloseRq();
				SA.m_SoundManagerCtrl.PlayCommonSE(1);
				callbackError(ERROR_TYPE.SAKASHO_API);
			}, false, string.Empty, null, false, needsPlayOpenSE);
			SA.m_CommonDialogCtrl.EnableMessageRichText();
			return;
		case "errors.member.duplicate_name":
			SA.m_CommonDialogCtrl.OpenRq(1, text_mast_Proxy.Get_string("INPUT_USER_NAME_DIALOG_TITLE"), JalbeBex.DorneRix.STR_ERROR_USERNAME_DUPLICATED, false, string.Empty, null, true, text_mast_Proxy.Get_string("TEXT_CLOSE"), delegate
			{
				SA.m_CommonDialogCtrl.CloseRq();
				SA.m_SoundManagerCtrl.PlayCommonSE(1);
				callbackError(ERROR_TYPE.COMMON);
			});
			return;
		case "errors.member.illegal_name":
			SA.m_CommonDialogCtrl.OpenRq(1, text_mast_Proxy.Get_string("INPUT_USER_NAME_DIALOG_TITLE"), text_mast_Proxy.Get_string("INPUT_USER_NAME_NG_WORD_ERROR_MESSAGE"), false, string.Empty, null, true, text_mast_Proxy.Get_string("TEXT_CLOSE"), delegate
			{
				SA.m_CommonDialogCtrl.CloseRq();
				SA.m_SoundManagerCtrl.PlayCommonSE(1);
				callbackError(ERROR_TYPE.COMMON);
			});
			return;
		default:
		{
			// Known codes get their fixed dialog here; false falls through to the table lookups
			// below.
			if (OpenCommonErrorDialog(responseCode, callbackError, debugMessage))
			{
				return;
			}
			string title = internal_text_mast_Proxy.Get_string("ERROR_SERVER_TITLE");
			int type = 1;
			// A row found here means the code is in the app error table but has no case in
			// OpenCommonErrorDialog.
			app_error_text_mast_VO byId = internal_app_error_text_Proxy.GetById(responseCode);
			if (byId != null)
			{
				string errMessage = string.Format(internal_text_mast_Proxy.Get_string("ERROR_MESSAGE_FORMAT"), byId.text_ja.ToCorrectLine(), byId.discrimination_code);
				SA.m_CommonDialogCtrl.OpenRq(type, title, errMessage, false, string.Empty, null, true, internal_text_mast_Proxy.Get_string("TEXT_OK"), delegate
				{
					SA.m_CommonDialogCtrl.CloseRq();
					SA.m_SoundManagerCtrl.PlayCommonSE(1);
					callbackError(ERROR_TYPE.APPLICATION_API);
				}, false, string.Empty, null, false, needsPlayOpenSE);
				SA.m_CommonDialogCtrl.EnableMessageRichText();
				return;
			}
			sakasho_error_text_mast_VO byErrorCode = internal_sakasho_error_text_Proxy.GetByErrorCode(responseCode);
			if (byErrorCode != null)
			{
				string errMessage2 = string.Format(internal_text_mast_Proxy.Get_string("ERROR_MESSAGE_FORMAT"), byErrorCode.text_ja.ToCorrectLine(), byErrorCode.discrimination_code);
				string centerButtonTitle = "TEXT_OK";
				// NETWORK_ERROR only relabels the button as retry; pressing it still closes the
				// dialog and reports SAKASHO_API.
				if (responseCode == "NETWORK_ERROR")
				{
					centerButtonTitle = "TEXT_RETRY";
				}
				SA.m_CommonDialogCtrl.OpenRq(type, title, errMessage2, false, string.Empty, null, true, internal_text_mast_Proxy.Get_string(centerButtonTitle), delegate
				{
					SA.m_CommonDialogCtrl.CloseRq();
					SA.m_SoundManagerCtrl.PlayCommonSE(1);
					callbackError(ERROR_TYPE.SAKASHO_API);
				}, false, string.Empty, null, false, needsPlayOpenSE);
				SA.m_CommonDialogCtrl.EnableMessageRichText();
				return;
			}
			// No table knows the code, so the raw code itself is formatted into the generic server
			// message.
			SA.m_CommonDialogCtrl.OpenRq(type, title, string.Format(internal_text_mast_Proxy.Get_string("ERROR_SERVER_ETC_MESSAGE"), responseCode), false, string.Empty, null, true, internal_text_mast_Proxy.Get_string("TEXT_OK"), delegate
			{
				SA.m_CommonDialogCtrl.CloseRq();
				SA.m_SoundManagerCtrl.PlayCommonSE(1);
				callbackError(ERROR_TYPE.ETC);
			}, false, string.Empty, null, false, needsPlayOpenSE);
			SA.m_CommonDialogCtrl.EnableMessageRichText();
			break;
		}
		}
	}

	/// <summary>
	/// Security library failure: a fixed title and a composed message from the text table. OK
	/// closes the dialog and reports SECURELIB.
	/// </summary>
	public void OpenErrorDialogSL(Action<ERROR_TYPE> callbackError, string debugMessage = "", bool needsPlayOpenSE = true)
	{
		string title = internal_text_mast_Proxy.Get_string("ERROR_SECURELIB_TITLE");
		string text = string.Format(internal_text_mast_Proxy.Get_string("ERROR_SECURELIB_MESSAGE_FORMAT"), internal_text_mast_Proxy.Get_string("ERROR_SECURELIB_TITLE"), internal_text_mast_Proxy.Get_string("ERROR_SECURELIB_MESSAGE"));
		int type = 1;
		SA.m_CommonDialogCtrl.OpenRq(type, title, text, false, string.Empty, null, true, internal_text_mast_Proxy.Get_string("TEXT_OK"), delegate
		{
			SA.m_CommonDialogCtrl.CloseRq();
			SA.m_SoundManagerCtrl.PlayCommonSE(1);
			callbackError(ERROR_TYPE.SECURELIB);
		}, false, string.Empty, null, false, needsPlayOpenSE);
		SA.m_CommonDialogCtrl.EnableMessageRichText();
	}

	private void OpenMaintenanceDialog()
	{
		// Type 2 is used when the server supplied a maintenance message; otherwise it falls back
		// to type 1 and the app error text for maintenance. UnscaledTime lets the dialog animate
		// even when the time scale is zero.
		int type = 2;
		string text = SVO.m_MaintenanceMessage;
		if (text.IsNullOrNullStringOrEmpty())
		{
			type = 1;
			text = internal_app_error_text_Proxy.Get_string("errors.maintenance");
		}
		SA.m_CommonDialogCtrl.OpenRq(type, internal_text_mast_Proxy.Get_string("TEXT_MAINTENANCE"), text, false, string.Empty, null, true, internal_text_mast_Proxy.Get_string("TEXT_CLOSE"), ReturnTitle, false, string.Empty, null, false, true, AnimatorUpdateMode.UnscaledTime);
		SA.m_CommonDialogCtrl.EnableMessageRichText();
	}

	private void OpnePlayTimeRestriction()
	{
		// Title and message come from the account ban data in the user data, and Close returns to
		// title.
		SA.m_CommonDialogCtrl.OpenRq(2, SVO.user_data.accountBanVo.title, SVO.user_data.accountBanVo.message, false, string.Empty, null, true, internal_text_mast_Proxy.Get_string("TEXT_CLOSE"), ReturnTitle);
		SA.m_CommonDialogCtrl.EnableMessageRichText();
	}
}
