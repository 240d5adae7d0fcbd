using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controller of the present box screen. It fetches the gifts (GetPresentList) into the UI, receives the one
/// tapped or all of them (up to PresentBoxProxy.RECEIVE_ALL_MAX_NUM) with ReceivePresent, shows what was received
/// in the result dialog, and fetches the history (GetReceiveHistoryList) when the history view is chosen.
/// m_ClickLock blocks taps while a receive runs; isOpenDialog is set while the result dialog is open.
/// </summary>
public class SQ_PresentBoxCtrl : MonoBehaviour
{
	public enum MODE
	{
		NONE,
		LIST_API_INIT,
		LIST_API_LOOP,
		HISTORY_API_INIT,
		HISTORY_API_LOOP,
		INPUT_WAIT,
		RECEIVE_API_INIT,
		RECEIVE_API_LOOP,
		RESULT_DIALOG_LOOP,
		ERROR,
	}

	[SerializeField]
	private PresentBoxUICtrl m_PresentBoxUICtrl;

	[SerializeField]
	private PresentResultDialogCtrl m_PresentResultDialogCtrl;

	public bool m_ClickLock;
	public bool isOpenDialog;

	private MODE m_Mode;
	private List<long> m_ReceiveIds = new List<long>();
	private List<RewardBase> m_ReceiveRewards = new List<RewardBase>();
	private bool m_IsReceiveAll;

	public MODE mode { get { return m_Mode; } }

	private void Start()
	{
		// The header as the other screens have it: its return button, as the back key, goes back to My Page.
		SA.m_AndroidBackKeyCtrl.PushBackKeyCallback(OnReturnButtonClickCallback);
		SA.m_HeaderCtrl.Init(true, true);
		SA.m_HeaderCtrl.SetCallbackReturnButton(OnReturnButtonClickCallback);
		m_PresentBoxUICtrl.Init(this);
		m_PresentBoxUICtrl.receivePresentCallback = (long presentId) => ReceiveRq(m_PresentBoxUICtrl.GetReceivePresentIds(), false);
		m_PresentBoxUICtrl.receiveAllButton.SetOnPointerClickCallback(OnClickReceiveAll);
		m_PresentBoxUICtrl.historyButton.SetOnPointerClickCallback(OnClickHistory);
		m_PresentBoxUICtrl.SetupContent();
		m_PresentBoxUICtrl.OpenRq();
		ModeChange(MODE.LIST_API_INIT);
	}

	public void ModeChange(MODE a_Mode)
	{
		m_Mode = a_Mode;
	}

	private void OnDestroy()
	{
		SA.m_AndroidBackKeyCtrl.CallbackCleanupByAdditiveSceneCount();
	}

	public void OnReturnButtonClickCallback()
	{
		if (m_Mode != MODE.INPUT_WAIT || isOpenDialog)
		{
			return;
		}
		SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_CANCEL);
		ModeChange(MODE.NONE);
		SA.m_ChangeViewLoadingCtrl.OpenRq(() => SA.m_SQManager.LoadAsync(SQManager.SQ.MY_PAGE));
	}

	public void OnClickReceiveAll()
	{
		if (m_ClickLock || m_PresentBoxUICtrl.presentList.presents.Count == 0)
		{
			return;
		}
		SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_DECIDE);
		ReceiveRq(m_PresentBoxUICtrl.GetAllItemIds(), true);
	}

	/// <summary>
	/// Switches between the gifts and the history; the history is fetched each time it is shown.
	/// </summary>
	public void OnClickHistory()
	{
		if (m_ClickLock)
		{
			return;
		}
		SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_OK);
		if (m_PresentBoxUICtrl.viewType == PresentBoxUICtrl.VIEWTYPE_GETHISTORY)
		{
			m_PresentBoxUICtrl.SwitchPresentWindow(PresentBoxUICtrl.VIEWTYPE_ALL);
			m_PresentBoxUICtrl.UpdateContentsRq();
			return;
		}
		m_ClickLock = true;
		ModeChange(MODE.HISTORY_API_INIT);
	}

	private void ReceiveRq(List<long> a_Ids, bool a_IsReceiveAll)
	{
		m_ClickLock = true;
		m_IsReceiveAll = a_IsReceiveAll;
		m_ReceiveIds = a_Ids;
		ModeChange(MODE.RECEIVE_API_INIT);
	}

	private void Update()
	{
		switch (m_Mode)
		{
		case MODE.LIST_API_INIT:
			m_ClickLock = true;
			PresentBoxProxy.GetPresentList_Call(m_PresentBoxUICtrl.presentList, -1, -1);
			ModeChange(MODE.LIST_API_LOOP);
			break;
		case MODE.LIST_API_LOOP:
			if (!IsFinished(PresentBoxProxy.m_GetPresentList))
			{
				break;
			}
			m_PresentBoxUICtrl.UpdateContentsRq();
			m_ClickLock = false;
			// The cover the screen came in under is lifted once the gifts are listed.
			SA.m_ChangeViewLoadingCtrl.CloseRq();
			ModeChange(MODE.INPUT_WAIT);
			break;
		case MODE.HISTORY_API_INIT:
			PresentBoxProxy.GetReceiveHistoryList_Call(m_PresentBoxUICtrl.presentHistoryList);
			ModeChange(MODE.HISTORY_API_LOOP);
			break;
		case MODE.HISTORY_API_LOOP:
			if (!IsFinished(PresentBoxProxy.m_GetReceiveHistoryList))
			{
				break;
			}
			m_PresentBoxUICtrl.SwitchPresentWindow(PresentBoxUICtrl.VIEWTYPE_GETHISTORY);
			m_PresentBoxUICtrl.UpdateContentsRq();
			m_ClickLock = false;
			ModeChange(MODE.INPUT_WAIT);
			break;
		case MODE.RECEIVE_API_INIT:
			m_ReceiveRewards = new List<RewardBase>();
			foreach (long id in m_ReceiveIds)
			{
				RewardBase reward = m_PresentBoxUICtrl.GetRewardFromPresentID(id);
				if (reward != null)
				{
					m_ReceiveRewards.Add(reward);
				}
			}
			PresentBoxProxy.ReceivePresent_Call(m_ReceiveIds, null);
			ModeChange(MODE.RECEIVE_API_LOOP);
			break;
		case MODE.RECEIVE_API_LOOP:
			if (!IsFinished(PresentBoxProxy.m_ReceivePresent))
			{
				break;
			}
			m_PresentBoxUICtrl.success_present_id = m_ReceiveIds;
			m_PresentBoxUICtrl.isReceiveAll = m_IsReceiveAll;
			StartCoroutine(m_PresentBoxUICtrl.CoRemoveReceivedContent(m_IsReceiveAll));
			m_PresentResultDialogCtrl.Init(this, m_ReceiveRewards, m_IsReceiveAll, OnCloseResultDialog);
			m_PresentResultDialogCtrl.OpenRq();
			isOpenDialog = true;
			ModeChange(MODE.RESULT_DIALOG_LOOP);
			break;
		case MODE.RESULT_DIALOG_LOOP:
			if (isOpenDialog)
			{
				break;
			}
			SA.m_HeaderCtrl.SetInteractiveHeaderButtons(true);
			ModeChange(MODE.LIST_API_INIT);
			break;
		}
	}

	private void OnCloseResultDialog()
	{
		m_PresentResultDialogCtrl.CloseRq();
		isOpenDialog = false;
	}

	/// <summary>
	/// True once the call answered successfully; an error opens the error dialog and leaves the screen waiting
	/// for input.
	/// </summary>
	private bool IsFinished(BaseProxy a_Proxy)
	{
		if (!a_Proxy.m_callback_task_finish)
		{
			return false;
		}
		if (a_Proxy.GetStatusCode() == BaseProxy.STATUS_ERROR)
		{
			ModeChange(MODE.ERROR);
			SA.m_APIErrorDialogCtrl.OpenErrorDialog(a_Proxy.GetErrorCode(), (APIErrorDialogCtrl.ERROR_TYPE errorType) =>
			{
				m_ClickLock = false;
				ModeChange(MODE.INPUT_WAIT);
			});
			return false;
		}
		return true;
	}
}
