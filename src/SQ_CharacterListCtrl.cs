using UnityEngine;

/// <summary>
/// Controller of the character list: the player's characters (CharaList, SVO.chara_list), a row each with its name and
/// level. A row's touch opens character info on that character (SVO.on_view_chara, the Normal entry); the return
/// button, as the back key, goes back to My Page.
/// </summary>
public class SQ_CharacterListCtrl : MonoBehaviour
{
	public enum MODE
	{
		NONE,
		START,
		LIST_API_LOOP,
		CLICK_WAIT,
		ERROR,
	}

	[SerializeField]
	private RectTransform m_ListRoot;
	[SerializeField]
	private CharacterListRowCtrl m_RowPrefab;

	private MODE m_Mode;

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
			CharaProxy.List();
			ModeChange(MODE.LIST_API_LOOP);
			break;
		case MODE.LIST_API_LOOP:
			if (!CharaProxy.m_List.m_callback_task_finish)
			{
				break;
			}
			if (CharaProxy.m_List.GetStatusCode() == BaseProxy.STATUS_ERROR)
			{
				ModeChange(MODE.ERROR);
				SA.m_APIErrorDialogCtrl.OpenErrorDialog(CharaProxy.m_List.GetErrorCode(), (APIErrorDialogCtrl.ERROR_TYPE errorType) => ModeChange(MODE.CLICK_WAIT));
				break;
			}
			foreach (CharaVO chara in SVO.chara_list.chara)
			{
				CharacterListRowCtrl row = PrefabHolder.InstantiatePrefabTo<CharacterListRowCtrl>(m_RowPrefab.gameObject, m_ListRoot);
				// A row is named by its character, so each has its own path.
				row.name = chara.chara_id;
				row.Init(chara, OnRowClick);
			}
			SA.m_ChangeViewLoadingCtrl.CloseRq();
			SA.m_HeaderCtrl.OpenRq();
			ModeChange(MODE.CLICK_WAIT);
			break;
		}
	}

	/// <summary>Opens character info on the row's character.</summary>
	private void OnRowClick(CharaVO a_CharaVO)
	{
		if (m_Mode != MODE.CLICK_WAIT)
		{
			return;
		}
		SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_DECIDE);
		SVO.on_view_chara = a_CharaVO;
		SVO.m_CharacterInfoType = CharacterInfoType.Normal;
		ModeChange(MODE.NONE);
		SA.m_ChangeViewLoadingCtrl.OpenRq(() => SA.m_SQManager.LoadAsync(SQManager.SQ.CHARACTER_INFO));
	}

	public void OnReturnButtonClickCallback()
	{
		if (m_Mode != MODE.CLICK_WAIT)
		{
			return;
		}
		SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_CANCEL);
		ModeChange(MODE.NONE);
		SA.m_ChangeViewLoadingCtrl.OpenRq(() => SA.m_SQManager.LoadAsync(SQManager.SQ.MY_PAGE));
	}
}
