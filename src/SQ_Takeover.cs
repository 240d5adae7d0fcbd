/*
 * StartLogin opens the passphrase dialog, and OnDecision parses the typed id and sends it with the
 * passphrase to CreatePlayerFromPassphraseWithPlayerId. On success it stores the player_id from
 * the response in SVO.user_id, closes the dialog and calls the success callback. Instance points
 * at this object until it is destroyed.
 */
using System;
using UnityEngine;

/// <summary>
/// 引き継ぎ画面（タイトルの上に加算で読み込む）。引き継ぎIDとパスフレーズで元のアカウントをこの端末に移し、
/// できたら SetCallbackLoginSuccess のコールバックを呼ぶ。閉じると画面を下ろす
/// </summary>
public class SQ_Takeover : MonoBehaviour
{
	public static SQ_Takeover Instance { get; private set; }

	[SerializeField]
	private TakeoverInputPassphraseDialog m_InputPassphraseDialog;

	private Action m_CallbackLoginSuccess;

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public void SetCallbackLoginSuccess(Action a_Callback)
	{
		m_CallbackLoginSuccess = a_Callback;
	}

	/// <summary>
	/// 引き継ぎIDとパスフレーズの入力を開く
	/// </summary>
	public void StartLogin()
	{
		SA.m_APILoadingCtrl.CloseRq();
		SA.m_CommonCanvasCtrl.SetActiveTouchMask(false);
		m_InputPassphraseDialog.SetActive(true);
		m_InputPassphraseDialog.Init(OnDecision, OnClose);
		m_InputPassphraseDialog.OpenRq();
	}

	private void OnDecision()
	{
		int playerId;
		// An id that is not a whole number within int range, such as an empty field or "12a",
		// stops here with the error sound and a reset passphrase input, and no call is sent.
		if (!int.TryParse(m_InputPassphraseDialog.GetInputtedUserId(), out playerId))
		{
			SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_ERROR);
			m_InputPassphraseDialog.ResetInputPassphrase();
			return;
		}
		SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_OK);
		SA.m_APILoadingCtrl.OpenRq();
		SakashoAPIProxy.CreatePlayerFromPassphraseWithPlayerId(playerId, m_InputPassphraseDialog.GetInputtedPassphrase(),
			response =>
			{
				SA.m_APILoadingCtrl.CloseRq();
				// From here on, the id used is the one in the response, not the one typed.
				SVO.user_id = DictionaryUtil.GetInt(response, "player_id");
				m_InputPassphraseDialog.CloseRq();
				if (m_CallbackLoginSuccess != null)
				{
					m_CallbackLoginSuccess();
				}
			},
			error =>
			{
				SA.m_APILoadingCtrl.CloseRq();
				// 違うパスフレーズは入れ直してもらう
				m_InputPassphraseDialog.ResetInputPassphrase();
				// The passphrase dialog stays open for another try, and closing the error dialog
				// does nothing further.
				SA.m_APIErrorDialogCtrl.OpenErrorDialog(error.ErrorCode, type => { });
			});
	}

	private void OnClose()
	{
		SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_CANCEL);
		// The scene is unloaded only after the dialog has finished closing, because the unload is
		// passed to CloseRq as its callback.
		m_InputPassphraseDialog.CloseRq(() => SA.m_SQManager.Unload(SQManager.SQ.TAKEOVER));
	}
}
