using UnityEngine;

/// <summary>
/// Controller of the party screen. It fetches the parties (PartyList) and shows one page of them in PartySetCtrl: the
/// party the quest page sent (SVO.m_TransratePartyNo) when it came from there, else the default party, with its members
/// on the status panels (leader, sub 1, sub 2). The arrows page to the previous/next party. The return button makes the
/// party shown the default one (SetDefault) when it is not, then goes back to the quest page it came from, else My Page.
/// </summary>
public class SQ_PartyCtrl : MonoBehaviour
{
	public enum MODE
	{
		NONE,
		START,
		LIST_API_LOOP,
		CLICK_WAIT,
		SET_DEFAULT_API_LOOP,
		CLOSE_LOOP,
		ERROR,
	}

	[SerializeField]
	private PartyPageLayerCtrl m_PartyPageLayerCtrl;
	[SerializeField]
	private PartySetCtrl m_PartySetCtrl;
	[SerializeField]
	private PartyCharaStatusCtrl[] m_PartyCharaStatusCtrls;

	private MODE m_Mode;
	private PartyVO m_PartyVO;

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
			SA.m_HeaderCtrl.SetCallbackReturnButton(OnReturnButtonClickCallback);
			SA.m_HeaderCtrl.SetParent(m_PartyPageLayerCtrl.m_HeadRectTransform);
			m_PartySetCtrl.m_ArrowLeft.SetOnPointerClickCallback(() => OnArrowClick(PartyListVO.GetPrevPartyVO(m_PartyVO)));
			m_PartySetCtrl.m_ArrowRight.SetOnPointerClickCallback(() => OnArrowClick(PartyListVO.GetNextPartyVO(m_PartyVO)));

			PartyProxy.List(null);
			SA.m_ChangeViewLoadingCtrl.CloseRq();
			SA.m_HeaderCtrl.OpenRq();
			ModeChange(MODE.LIST_API_LOOP);
			break;
		case MODE.LIST_API_LOOP:
			if (!IsFinished(PartyProxy.m_List))
			{
				break;
			}
			m_PartyVO = SVO.QuestJumpState == SQ_QuestPageCtrl.JUMP_STATE_FROM_PARTY ? SVO.party_list.party.Find(x => x.party_no == SVO.m_TransratePartyNo) : null;
			Show(m_PartyVO ?? SVO.party_list.default_party);
			m_PartySetCtrl.OpenRq();
			ModeChange(MODE.CLICK_WAIT);
			break;
		case MODE.SET_DEFAULT_API_LOOP:
			if (!IsFinished(PartyProxy.m_SetDefault))
			{
				break;
			}
			SA.m_ChangeViewLoadingCtrl.OpenRq();
			ModeChange(MODE.CLOSE_LOOP);
			break;
		case MODE.CLOSE_LOOP:
			if (!SA.m_ChangeViewLoadingCtrl.IsOpen())
			{
				break;
			}
			SA.m_HeaderCtrl.ResetParent();
			SA.m_SQManager.LoadAsync(SVO.QuestJumpState == SQ_QuestPageCtrl.JUMP_STATE_FROM_PARTY ? SQManager.SQ.QUEST_PAGE : SQManager.SQ.MY_PAGE);
			ModeChange(MODE.NONE);
			break;
		}
	}

	/// <summary>The party's page and its members on the status panels.</summary>
	private void Show(PartyVO a_PartyVO)
	{
		m_PartyVO = a_PartyVO;
		m_PartySetCtrl.SetIndex(m_PartyVO.party_no - 1);
		for (int i = 0; i < m_PartyCharaStatusCtrls.Length; i++)
		{
			m_PartyCharaStatusCtrls[i].Init(m_PartyVO.GetByInex(i), i);
		}
	}

	/// <summary>An arrow shows the party before/after the one shown; none there, nothing happens.</summary>
	private void OnArrowClick(PartyVO a_PartyVO)
	{
		if (m_Mode != MODE.CLICK_WAIT || a_PartyVO == null)
		{
			return;
		}
		SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_PAGE_CHANGE);
		Show(a_PartyVO);
	}

	public void OnReturnButtonClickCallback()
	{
		if (m_Mode != MODE.CLICK_WAIT)
		{
			return;
		}
		SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_CANCEL);
		m_PartySetCtrl.CloseRq();
		if (m_PartyVO != null && m_PartyVO.party_no != SVO.party_list.default_party_no)
		{
			PartyProxy.SetDefault(m_PartyVO, null, null);
			ModeChange(MODE.SET_DEFAULT_API_LOOP);
			return;
		}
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
