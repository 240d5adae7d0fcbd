using System;
using UnityEngine;

/// <summary>
/// Controller of the stamina (act point) recover screen, loaded on top of the quest page. Its dialog lists the
/// stamina items owned; tapping one uses it (ItemboxQuestkey) and its row shows the count left; when none is owned,
/// Yes goes to the shop (after the go-to-shop callback) and Close unloads the screen.
/// </summary>
public class SQ_ActPointRecoverCtrl : MonoBehaviour
{
	public static SQ_ActPointRecoverCtrl Instance { get; private set; }

	[SerializeField]
	private ActPointRecoverDialogCtrl m_ActPointRecoverDialogCtrl;

	private Action m_CallbackGoToShop;

	private BaseProxy m_BaseProxy;

	private bool m_UseItem;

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

	private void Start()
	{
		SA.m_APILoadingCtrl.CloseRq();
		if (m_ActPointRecoverDialogCtrl != null)
		{
			m_ActPointRecoverDialogCtrl.Init(OnClickContent, OnClickGoToShop, OnClickClose);
			m_ActPointRecoverDialogCtrl.OpenRq();
		}
	}

	public void SetCallbackGoToShop(Action a_Callback)
	{
		m_CallbackGoToShop = a_Callback;
	}

	private void Update()
	{
		// The item is used a frame after its row is tapped.
		if (m_UseItem)
		{
			m_UseItem = false;
			SA.m_APILoadingCtrl.OpenRq();
			m_BaseProxy = ItemBoxProxy.Questkey(m_ActPointRecoverDialogCtrl.GetSelectedItemId());
		}
		else if (m_BaseProxy != null && m_BaseProxy.GetStatusCode() != BaseProxy.API_ACCESS_RESULT_BUSY)
		{
			SA.m_APILoadingCtrl.CloseRq();
			if (m_BaseProxy.GetStatusCode() == BaseProxy.API_ACCESS_RESULT_FAILURE)
			{
				SA.m_APIErrorDialogCtrl.OpenErrorDialog(m_BaseProxy.GetErrorCode(), delegate { });
			}
			else
			{
				m_ActPointRecoverDialogCtrl.UpdateSelectedContent();
				SA.m_HeaderCtrl.UpdateParameter();
			}
			m_BaseProxy = null;
		}
	}

	private void OnClickContent()
	{
		m_UseItem = true;
	}

	private void OnClickGoToShop()
	{
		if (m_CallbackGoToShop != null)
		{
			m_CallbackGoToShop();
		}
		SA.m_SQManager.LoadAsync(SQManager.SQ.SHOP);
	}

	private void OnClickClose()
	{
		m_ActPointRecoverDialogCtrl.CloseRq();
		SA.m_SQManager.Unload(SQManager.SQ.ACT_POINT_RECOVER);
	}
}
