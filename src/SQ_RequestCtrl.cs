using UnityEngine;

/// <summary>
/// Controller of the request screen. It fetches the request types and slots (RequestList) into the type list and the
/// slot list. An empty slot tapped opens the type list, and the type tapped starts a request of it there (RequestStart,
/// then the start scene of the character sent); a completed slot tapped is picked up (RequestPickup, then the end scene);
/// a busy slot's time reduction button opens the dialog that pays its return fee in silver or gold (RequestTimeReduction),
/// and its abort button aborts it (RequestAbort). The return button closes the type list, else goes back to My Page.
/// </summary>
public class SQ_RequestCtrl : MonoBehaviour
{
	public enum MODE
	{
		NONE,
		START,
		LIST_API_LOOP,
		SLOT_MAKE_LOOP,
		CLICK_WAIT,
		TYPE_SELECT,
		START_API_LOOP,
		PICKUP_API_LOOP,
		TIME_REDUCTION_DIALOG,
		TIME_REDUCTION_API_LOOP,
		ABORT_API_LOOP,
		RENDITION_LOAD_LOOP,
		RENDITION_PLAY_LOOP,
		RENDITION_END_WAIT,
		CLOSE_LOOP,
		ERROR,
	}

	[SerializeField]
	private RequestSlotListCtrl m_RequestSlotListCtrl;
	[SerializeField]
	private RequestTypeListCtrl m_RequestTypeListCtrl;
	[SerializeField]
	private RequestTimeReductionDialogCtrl m_RequestTimeReductionDialogCtrl;
	[SerializeField]
	private RequestStartEndRenditionCtrl m_RequestStartEndRenditionCtrl;
	[SerializeField]
	private Transform m_HeaderParent;

	private MODE m_Mode;
	private RequestSlotVO m_SelectedSlot;
	private int m_RenditionMode;

	public MODE mode { get { return m_Mode; } }

	private void Start()
	{
		ModeChange(MODE.START);
	}

	private void OnDestroy()
	{
		SA.m_AndroidBackKeyCtrl.CallbackCleanupByAdditiveSceneCount();
	}

	public void ModeChange(MODE a_Mode)
	{
		m_Mode = a_Mode;
		if (SA.m_SQManager != null)
		{
			SA.m_SQManager.SetCurrentSQMode(a_Mode.ToString());
		}
	}

	private void Update()
	{
		switch (m_Mode)
		{
		case MODE.START:
			if (SVO.m_IsSceneAdditive == false)
			{
				SA.m_AndroidBackKeyCtrl.ClearBackKeyCallback();
			}
			SA.m_AndroidBackKeyCtrl.PushBackKeyCallback(OnReturnButtonClickCallback);
			SA.m_HeaderCtrl.SetActiveUiObject(true);
			SA.m_HeaderCtrl.SetActiveBgObject(true);
			SA.m_HeaderCtrl.Init(true, true);
			SA.m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string("REQUEST_TITLE"));
			SA.m_HeaderCtrl.SetCallbackReturnButton(OnReturnButtonClickCallback);
			SA.m_HeaderCtrl.SetParent(m_HeaderParent);

			m_RequestSlotListCtrl.SetSlotClickCallback(OnSlotClickCallback);
			m_RequestSlotListCtrl.SetAbortButtonClickCallback(OnAbortButtonClickCallback);
			m_RequestSlotListCtrl.SetTimeRedctionButtonClickCallback(OnTimeReductionButtonClickCallback);
			m_RequestTypeListCtrl.SetTypeClickCallback(OnTypeClickCallback);
			m_RequestTimeReductionDialogCtrl.DialogCloseButton.SetOnPointerClickCallback(() => OnTimeReductionDialogCallback(false, false));
			m_RequestTimeReductionDialogCtrl.RunTimeRedctionBySilverButton.SetOnPointerClickCallback(() => OnTimeReductionDialogCallback(true, false));
			m_RequestTimeReductionDialogCtrl.RunTimeRedctionByGoldButton.SetOnPointerClickCallback(() => OnTimeReductionDialogCallback(true, true));
			m_RequestSlotListCtrl.LoadTypeImage();
			m_RequestTypeListCtrl.LoadTypeImage();

			RequestProxy.List();
			SA.m_ChangeViewLoadingCtrl.CloseRq();
			SA.m_HeaderCtrl.OpenRq();
			ModeChange(MODE.LIST_API_LOOP);
			break;
		case MODE.LIST_API_LOOP:
			if (!IsFinished(RequestProxy.m_List))
			{
				break;
			}
			m_RequestTypeListCtrl.MakeRq(string.Empty);
			m_RequestSlotListCtrl.MakeRq();
			ModeChange(MODE.SLOT_MAKE_LOOP);
			break;
		case MODE.SLOT_MAKE_LOOP:
			if (!m_RequestSlotListCtrl.IsCompletedMakingContent())
			{
				break;
			}
			m_RequestSlotListCtrl.OpenRq();
			ModeChange(MODE.CLICK_WAIT);
			break;
		case MODE.START_API_LOOP:
			if (!IsFinished(RequestProxy.m_Start))
			{
				break;
			}
			RequestSlotVO started = SVO.request_slots.Find(x => x.slot_no == m_SelectedSlot.slot_no);
			RenditionRq(RequestStartEndRenditionCtrl.MODE_START, started != null ? started.chara_id : string.Empty);
			break;
		case MODE.PICKUP_API_LOOP:
			if (!IsFinished(RequestProxy.m_Pickup))
			{
				break;
			}
			SA.m_HeaderCtrl.UpdateGoldCoin();
			RenditionRq(RequestStartEndRenditionCtrl.MODE_END, m_SelectedSlot.chara_id);
			break;
		case MODE.TIME_REDUCTION_API_LOOP:
			if (!IsFinished(RequestProxy.m_TimeReduction))
			{
				break;
			}
			SA.m_HeaderCtrl.UpdateGoldCoin();
			m_RequestSlotListCtrl.UpdateView();
			ModeChange(MODE.CLICK_WAIT);
			break;
		case MODE.ABORT_API_LOOP:
			if (!IsFinished(RequestProxy.m_Abort))
			{
				break;
			}
			m_RequestSlotListCtrl.UpdateView();
			ModeChange(MODE.CLICK_WAIT);
			break;
		case MODE.RENDITION_LOAD_LOOP:
			if (m_RequestStartEndRenditionCtrl.IsLoading())
			{
				break;
			}
			m_RequestStartEndRenditionCtrl.OpenRq(m_RenditionMode);
			ModeChange(MODE.RENDITION_PLAY_LOOP);
			break;
		case MODE.RENDITION_PLAY_LOOP:
			if (!m_RequestStartEndRenditionCtrl.m_IsOpen)
			{
				break;
			}
			ModeChange(MODE.RENDITION_END_WAIT);
			break;
		case MODE.RENDITION_END_WAIT:
			if (!m_RequestStartEndRenditionCtrl.IsClose())
			{
				break;
			}
			// A started request has a new character in its slot, a picked-up one leaves its slot free: the slots are built
			// again, as a slot takes the taps of its kind (free or busy) when it is made.
			m_RequestSlotListCtrl.MakeRq();
			ModeChange(MODE.SLOT_MAKE_LOOP);
			break;
		case MODE.CLOSE_LOOP:
			if (!SA.m_ChangeViewLoadingCtrl.IsOpen())
			{
				break;
			}
			SA.m_HeaderCtrl.ResetParent();
			SA.m_SQManager.LoadAsync(SQManager.SQ.MY_PAGE);
			ModeChange(MODE.NONE);
			break;
		}
	}

	private void RenditionRq(int a_Mode, string a_chara_id)
	{
		m_RenditionMode = a_Mode;
		m_RequestStartEndRenditionCtrl.Init(a_chara_id, OnSkipRendition);
		ModeChange(MODE.RENDITION_LOAD_LOOP);
	}

	private void OnSkipRendition()
	{
		if (m_RequestStartEndRenditionCtrl.m_IsSkippable)
		{
			m_RequestStartEndRenditionCtrl.ForceClose();
		}
	}

	/// <summary>An empty slot opens the type list for it; a completed one is picked up.</summary>
	private void OnSlotClickCallback(int a_Index)
	{
		if (m_Mode != MODE.CLICK_WAIT)
		{
			return;
		}
		m_SelectedSlot = SVO.request_slots[a_Index];
		if (m_SelectedSlot.status == RequestSlotVO.STATUS_EMPTY)
		{
			m_RequestSlotListCtrl.CloseRq();
			m_RequestTypeListCtrl.OpenRq();
			ModeChange(MODE.TYPE_SELECT);
		}
		else if (m_SelectedSlot.status == RequestSlotVO.STATUS_COMPLETED)
		{
			RequestProxy.Pickup(m_SelectedSlot.request_no);
			ModeChange(MODE.PICKUP_API_LOOP);
		}
	}

	private void OnTypeClickCallback(string a_request_type_id)
	{
		if (m_Mode != MODE.TYPE_SELECT)
		{
			return;
		}
		m_RequestTypeListCtrl.CloseRq();
		RequestProxy.Start(m_SelectedSlot.slot_no, a_request_type_id);
		ModeChange(MODE.START_API_LOOP);
	}

	private void OnTimeReductionButtonClickCallback(long a_request_no)
	{
		if (m_Mode != MODE.CLICK_WAIT)
		{
			return;
		}
		m_SelectedSlot = SVO.request_slots.Find(x => x.request_no == a_request_no);
		m_RequestTimeReductionDialogCtrl.SetInfomation(m_SelectedSlot);
		m_RequestTimeReductionDialogCtrl.OpenRq();
		ModeChange(MODE.TIME_REDUCTION_DIALOG);
	}

	/// <summary>The dialog closes; with a_IsRun the time is reduced, paying in gold (else silver).</summary>
	private void OnTimeReductionDialogCallback(bool a_IsRun, bool a_IsGold)
	{
		if (m_Mode != MODE.TIME_REDUCTION_DIALOG)
		{
			return;
		}
		m_RequestTimeReductionDialogCtrl.CloseRq();
		if (!a_IsRun)
		{
			ModeChange(MODE.CLICK_WAIT);
			return;
		}
		RequestProxy.TimeReduction(m_SelectedSlot.request_no, a_IsGold);
		ModeChange(MODE.TIME_REDUCTION_API_LOOP);
	}

	private void OnAbortButtonClickCallback(long a_request_no)
	{
		if (m_Mode != MODE.CLICK_WAIT)
		{
			return;
		}
		RequestProxy.Abort(a_request_no);
		ModeChange(MODE.ABORT_API_LOOP);
	}

	public void OnReturnButtonClickCallback()
	{
		if (m_Mode == MODE.TYPE_SELECT)
		{
			SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_CANCEL);
			m_RequestTypeListCtrl.CloseRq();
			m_RequestSlotListCtrl.OpenRq();
			ModeChange(MODE.CLICK_WAIT);
			return;
		}
		if (m_Mode != MODE.CLICK_WAIT)
		{
			return;
		}
		SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_CANCEL);
		SA.m_ChangeViewLoadingCtrl.OpenRq();
		ModeChange(MODE.CLOSE_LOOP);
	}

	/// <summary>
	/// True once the call answered successfully; an error opens the error dialog and leaves the screen waiting for input.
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
				ModeChange(MODE.CLICK_WAIT);
			});
			return false;
		}
		return true;
	}
}
