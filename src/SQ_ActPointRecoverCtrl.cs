using System;
using UnityEngine;

/// <summary>
/// Controller of the stamina (act point) recover screen, loaded on top of the quest page. Its dialog lists the
/// stamina items owned; when none is owned, Yes goes to the shop (after the go-to-shop callback) and Close
/// unloads the screen.
/// </summary>
public class SQ_ActPointRecoverCtrl : MonoBehaviour
{
	public static SQ_ActPointRecoverCtrl Instance { get; private set; }

	[SerializeField]
	private ActPointRecoverDialogCtrl m_ActPointRecoverDialogCtrl;

	private Action m_CallbackGoToShop;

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

	private void OnClickContent()
	{
		m_ActPointRecoverDialogCtrl.UpdateSelectedContent();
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
