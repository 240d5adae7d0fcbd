/*
 * Runs the in-app purchase tab of the shop, feeding SVO.shop_iap_list into an InfiniteScroll that
 * reuses ShopIapContentCtrl rows. Init sizes the scroll to the list count. The scroll then calls
 * OnPostSetupItems to hook OnUpdateItem, which binds each visible row to its list entry. A row
 * click stores the item id for GetSelectedIapId before invoking the caller's callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class ShopIapListCtrl : ShopListCtrlBase
{
	[SerializeField]
	private ButtonCtrl			m_ButtonCommercialLaw;
	[SerializeField]
	private ButtonCtrl			m_ButtonSettlementFund;

	private int					m_PurchaseIapId;

	private System.Action		m_CallbackIapContent;

	private BaseDebug m_BaseDebug = new BaseDebug();

	public void Init(System.Action callbackIapContent, System.Action callbackCommercial, System.Action callackSettlement)
	{
		m_CallbackIapContent = callbackIapContent;
		m_SlideContentCtrls = new List<SlideContentCtrl>();

		// If either check fails, the method returns before the buttons get callbacks and before
		// the scroll is initialised. Only the empty slide list has been created at that point.
		if (SVO.shop_iap_list == null)
		{
			m_BaseDebug.Log("課金アイテムリストありません。");
			return;
		}

		if (SVO.shop_iap_list.List == null)
		{
			m_BaseDebug.Log("課金アイテムリストありません。");
			return;
		}

		m_ButtonCommercialLaw.SetOnPointerClickCallback(callbackCommercial);
		m_ButtonSettlementFund.SetOnPointerClickCallback(callackSettlement);
		m_InfiniteScroll.InitForLimited(this, m_ScrollRect, SVO.shop_iap_list.List.Count);

		// 表示条件リセット
		m_ButtonCommercialLaw.gameObject.SetActive(false);
		m_ButtonSettlementFund.gameObject.SetActive(false);

	}

	public override void UpdateList()
	{
		m_InfiniteScroll.UpdateList(this, m_ScrollRect.content, SVO.shop_iap_list.List.Count);
	}

	public override void OnPostSetupItems()
	{
		m_InfiniteScroll.onUpdateItem.AddListener(OnUpdateItem);
	}

	public override void OnUpdateItem(int itemIndex, GameObject obj)
	{
		ShopIapContentCtrl shopIapContentCtrl = obj.GetComponent<ShopIapContentCtrl>();
		
		// Pooled objects whose index falls outside the data are hidden, and their slide animation
		// is forced to finish first.
		if (itemIndex < 0 || itemIndex >= SVO.shop_iap_list.List.Count)
		{
			shopIapContentCtrl.GetSlideContent().SetForceFinish();
			obj.SetActive(false);
		}
		else
		{
			obj.SetActive(true);
			shopIapContentCtrl.Init(SVO.shop_iap_list.List[itemIndex], (iapId) =>
			{
				m_PurchaseIapId = iapId;
				if (null != m_CallbackIapContent)
					m_CallbackIapContent();
			});
		}
	}

	public int GetSelectedIapId()
	{
		return m_PurchaseIapId;
	}

	protected override void SetSlideContents()
	{
		if (null != m_SlideContentCtrls)
			m_SlideContentCtrls.Clear();

		// The list is cleared before this check, so a hidden scroll view leaves no slide contents.
		// Otherwise only the currently active rows are collected.
		if (false == m_ScrollRect.gameObject.activeSelf)
			return;

		for (int itemIndex = 0; itemIndex < m_InfiniteScroll.m_ItemList.Count; ++itemIndex)
		{
			ShopIapContentCtrl shopIapContentCtrl = m_InfiniteScroll.m_ItemList[itemIndex].GetComponent<ShopIapContentCtrl>();

			if (m_InfiniteScroll.m_ItemList[itemIndex].gameObject.activeSelf)
				m_SlideContentCtrls.Add(shopIapContentCtrl.GetSlideContent());
		}
	}

}
