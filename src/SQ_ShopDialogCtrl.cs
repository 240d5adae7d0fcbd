/*
 * Opens the ShopIapListDialogCtrl dialog as soon as the scene starts; its close request sets
 * m_IsClosing, and Update then waits until the dialog reports closed before unloading the scene
 * and calling the close callback.
 */
using System;
using UnityEngine;

/// <summary>
/// 課金アイテム一覧だけを出すシーン（SQ_ShopDialog）. ほかの画面から追加読み込みされ、閉じるとシーンを外して
/// SetCallbackClose のコールバックを呼ぶ.
/// </summary>
public class SQ_ShopDialogCtrl : MonoBehaviour
{
	public static SQ_ShopDialogCtrl Instance { get; private set; }

	[SerializeField]
	private ShopIapListDialogCtrl m_ShopIapListDialogCtrl;

	private Action m_CallbackClose;
	private bool m_IsClosing;

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this) Instance = null;
	}

	private void Start()
	{
		m_ShopIapListDialogCtrl.Init(null, OnClose, null, null);
		m_ShopIapListDialogCtrl.OpenRq();
	}

	public void SetCallbackClose(Action a_CallbackClose)
	{
		m_CallbackClose = a_CallbackClose;
	}

	private void Update()
	{
		if (!m_IsClosing || !m_ShopIapListDialogCtrl.IsClose()) return;
		m_IsClosing = false;
		SA.m_SQManager.Unload(SQManager.SQ.SHOP_DIALOG);
		if (m_CallbackClose != null) m_CallbackClose();
	}

	private void OnClose()
	{
		// Repeated close requests while a close is running are ignored, so CloseRq runs only once.
		if (m_IsClosing) return;
		m_IsClosing = true;
		m_ShopIapListDialogCtrl.CloseRq();
	}
}
