/*
 * Runs the regular item tab of the shop, showing either SVO.shop_item_list for NORMAL or
 * SVO.happy_item_list for any other type. The chosen list is held in m_cur_item_list. ChangeList
 * must run before UpdateList or OnUpdateItem, since both read that field. An empty-list object
 * replaces the scroll when there are no items. A row click records the row and its item;
 * UpdateSelectedContent refreshes that row's stock. SetSelectedItemVOForJump triggers a click on
 * the first active row that holds an extension item of the requested kind.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ShopItemListCtrl : ShopListCtrlBase
{
	[SerializeField]
	private GameObject			m_ObjectEmptyList;
	[SerializeField]
	private GameObject			m_ObjectScrollbar;

	[SerializeField]
	private Text				m_TextEmptyList;

	//-----

	private System.Action		m_CallbackContent;

	private ShopItemListVO.ShopItemVO	m_SelectedItemVO;
	private ShopItemContentCtrl	m_SelectedContentCtrl;

	private ShopItemListVO		m_cur_item_list;

	public void Init(System.Action callbackContent)
	{
		m_CallbackContent = callbackContent;
		m_SlideContentCtrls = new List<SlideContentCtrl>();

		m_TextEmptyList.text = text_mast_Proxy.Get_string("SHOP_ITEM_NO_LIST");

	}

	public void ChangeList(ShopItemType type)
	{
		if (type == ShopItemType.NORMAL)
		{
			m_cur_item_list = SVO.shop_item_list;
		}
		else
		{
			m_cur_item_list = SVO.happy_item_list;
		}

		// A null list shows the empty view and returns without initialising the scroll.
		if (m_cur_item_list.List == null)
		{
			m_ObjectEmptyList.gameObject.SetActive(true);
			m_InfiniteScroll.gameObject.SetActive(false);
			return;
		}

		// With zero items, the empty view is shown and the scroll hidden, but the scroll is still
		// initialised with a count of 0.
		m_ObjectEmptyList.gameObject.SetActive(m_cur_item_list.List.Count == 0);
		m_InfiniteScroll.gameObject.SetActive(m_cur_item_list.List.Count != 0);
		m_InfiniteScroll.InitForLimited(this, m_ScrollRect, m_cur_item_list.List.Count);
	}

	public override void UpdateList()
	{
		if (m_cur_item_list.List == null)
		{
			m_ObjectEmptyList.gameObject.SetActive(true);
			m_InfiniteScroll.gameObject.SetActive(false);
			return;
		}

		m_ObjectEmptyList.gameObject.SetActive(m_cur_item_list.List.Count == 0);
		m_InfiniteScroll.gameObject.SetActive(m_cur_item_list.List.Count != 0);
		m_InfiniteScroll.UpdateList(this, m_ScrollRect.content, m_cur_item_list.List.Count);
	}

	public void UpdateSelectedContent()
	{
		// This needs a prior row click, because m_SelectedContentCtrl is only set in the row
		// callback.
		m_SelectedContentCtrl.UpdateStock();

	}

	public override void OnPostSetupItems()
	{
		m_InfiniteScroll.onUpdateItem.AddListener(OnUpdateItem);
	}

	public override void OnUpdateItem(int itemIndex, GameObject obj)
	{
		ShopItemContentCtrl shopItemContentCtrl = obj.GetComponent<ShopItemContentCtrl>();

		// Pooled objects past the data range finish their slide animation and are hidden.
		if (itemIndex < 0 || itemIndex >= m_cur_item_list.List.Count)
		{
			shopItemContentCtrl.GetSlideContent().SetForceFinish();
			obj.SetActive(false);
		}
		else
		{
			obj.SetActive(true);
			shopItemContentCtrl.Init(m_cur_item_list.List[itemIndex], (content, selectedItemVO) =>
			{
				// The row object itself is kept alongside its item so UpdateSelectedContent can
				// refresh its stock display.
				m_SelectedContentCtrl = content;
				m_SelectedItemVO = selectedItemVO;
				if (null != m_CallbackContent)
					m_CallbackContent();
			});
		}
	}

	public ShopItemListVO.ShopItemVO GetSelectedItemVO()
	{
		return m_SelectedItemVO;
	}

	public bool SetSelectedItemVOForJump(bool isEquipExtension) {
		// Only active pooled rows are searched, so the search covers rows the scroll currently has
		// bound, not the whole list.
		for (int itemIndex = 0; itemIndex < m_InfiniteScroll.m_ItemList.Count; ++itemIndex) {
			if (!m_InfiniteScroll.m_ItemList[itemIndex].gameObject.activeSelf)
				continue;
			ShopItemContentCtrl shopItemContentCtrl = m_InfiniteScroll.m_ItemList[itemIndex].GetComponent<ShopItemContentCtrl>();
			string targetGoodsId = shopItemContentCtrl.GetShopItemVO().goods_id;
			string item_info = shop_mast_Proxy.GetItemMasterFromGoodsId (targetGoodsId).item_info;
			// The field after the first ':' in the shop master's item_info is taken as the item
			// id; for example, "x:y" gives "y".
			string[] itemInfos = item_info.Split (new char[] { ':' });
			string itemId = itemInfos [1];

			if (isEquipExtension && item_mast_Proxy.IsEquipExtensionItem(itemId)) {
				// This goes through the row's own click path, so the selection, the caller's
				// callback and the click sound all happen as for a tap.
				shopItemContentCtrl.OnClickContent ();
				return true;
			} else if (!isEquipExtension && item_mast_Proxy.IsSkillExtensionItem(itemId)) {
				shopItemContentCtrl.OnClickContent ();
				return true;
			}
		}

		// Returns false when no active row holds a matching extension item.
		return false;
	}

	protected override void SetSlideContents()
	{
		if (null != m_SlideContentCtrls)
			m_SlideContentCtrls.Clear();

		// The slide list is cleared first, so a hidden scroll view leaves it empty. Otherwise only
		// active rows are added.
		if (false == m_ScrollRect.gameObject.activeSelf)
			return;

		for (int itemIndex = 0; itemIndex < m_InfiniteScroll.m_ItemList.Count; ++itemIndex)
		{
			ShopItemContentCtrl shopItemContentCtrl = m_InfiniteScroll.m_ItemList[itemIndex].GetComponent<ShopItemContentCtrl>();

			if (m_InfiniteScroll.m_ItemList[itemIndex].gameObject.activeSelf)
				m_SlideContentCtrls.Add(shopItemContentCtrl.GetSlideContent());
		}
	}
}
