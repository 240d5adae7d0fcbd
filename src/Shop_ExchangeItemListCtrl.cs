/*
 * Builds the exchange list from SVO.m_ExchangerList, filtered by reward category and by whether
 * only exchangeable entries are shown. When an entry is tapped it is recorded, then the stored
 * callback runs. Init records which entries are new and the base position, then builds the list;
 * UpdateListItem rebuilds it when the filters change. The caller drives the slide-in by feeding
 * elapsed time to SetTime and checking IsCompleteSlide.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 交換所の交換品一覧. SVO.m_ExchangerList を報酬カテゴリと表示種類で絞って並べ、押された交換品を m_SelectedExchangerVO に持つ.
/// 開く時は SetTime で渡された時間で横から滑り込む.
/// </summary>
public class Shop_ExchangeItemListCtrl : BaseUI
{
	[SerializeField]
	private GameObject m_ItemPrefab;

	[SerializeField]
	private Transform m_ContentRoot;

	/// <summary>滑り込みの時間（秒）</summary>
	[SerializeField]
	private float m_SlideTime = 0.3f;

	/// <summary>滑り込みの距離</summary>
	[SerializeField]
	private float m_SlideDistance = 600f;

	private readonly List<Shop_ExchangerItem> m_Items = new List<Shop_ExchangerItem>();
	private readonly List<string> m_NewIds = new List<string>();
	/// <summary>
	/// Consume-item IDs that put an entry in the Special category.
	/// </summary>
	private List<string> m_SupriseTicketIdList = new List<string>();
	private Action m_OnItemClick;
	private float m_Time;
	private Vector3 m_BasePosition;

	/// <summary>選んだ交換品</summary>
	public ExchangerVO m_SelectedExchangerVO;

	public bool isInitListComplete { get; private set; }

	/// <summary>開閉の動きが終わって止まっているか</summary>
	public bool isAnimationCompleted { get { return !IsAnimate(); } }

	public void SetActive(bool a_IsActive)
	{
		gameObject.SetActive(a_IsActive);
	}

	public void Init(Action a_OnItemClick, ExchangerType a_ExchangerType, ExchangerDisplayType a_DisplayType, List<string> a_SupriseTicketIdList)
	{
		m_OnItemClick = a_OnItemClick;
		m_SupriseTicketIdList = a_SupriseTicketIdList ?? new List<string>();
		m_BasePosition = transform.localPosition;

		// 保存済みの ID に無い交換品が新着. 見たものは保存する
		List<string> knownIds = ExchangerProxy.LoadNewItemIds();
		List<string> allIds = new List<string>();
		m_NewIds.Clear();
		for (int i = 0; i < SVO.m_ExchangerList.Count; i++)
		{
			string id = SVO.m_ExchangerList[i].exchange_id;
			allIds.Add(id);
			if (!knownIds.Contains(id)) m_NewIds.Add(id);
		}
		// Because every current ID is saved, an entry counts as new only on the first Init that
		// sees it; m_NewIds keeps that result for this list.
		ExchangerProxy.SaveNewItemIds(allIds);

		UpdateListItem(a_ExchangerType, a_DisplayType);
		isInitListComplete = true;
	}

	/// <summary>絞り込みを変えて並べ直す</summary>
	public void UpdateListItem(ExchangerType a_ExchangerType, ExchangerDisplayType a_DisplayType)
	{
		// Earlier items are destroyed and forgotten first, so each call rebuilds the list in full.
		for (int i = 0; i < m_Items.Count; i++) Destroy(m_Items[i].gameObject);
		m_Items.Clear();
		for (int i = 0; i < SVO.m_ExchangerList.Count; i++)
		{
			ExchangerVO vo = SVO.m_ExchangerList[i];
			if (!IsMatchType(vo, a_ExchangerType)) continue;
			bool isExchangable = IsExchangable(vo);
			// In show-all mode, entries that cannot be exchanged stay in the list and are flagged
			// through SetInformation's third argument.
			if (a_DisplayType == ExchangerDisplayType.Exchangable && !isExchangable) continue;

			var item = PrefabHolder.InstantiatePrefabTo<Shop_ExchangerItem>(m_ItemPrefab, m_ContentRoot);
			item.SetInformation(vo, m_NewIds.Contains(vo.exchange_id), !isExchangable);
			// vo is declared inside the loop, so each callback captures its own entry rather than
			// the last one.
			if (item.buttonCtrl != null) item.buttonCtrl.SetOnPointerClickCallback(() => OnClickItem(vo));
			m_Items.Add(item);
		}
	}

	/// <summary>開いてからの時間. 滑り込みの位置を決める</summary>
	public void SetTime(float a_Time)
	{
		m_Time = a_Time;
		// With m_SlideTime 0.3 and distance 600, a time of 0.15 gives a rate of 0.5 and puts the
		// list 300 to the right of its base; 0.3 or more rests it at the base.
		float rate = m_SlideTime <= 0f ? 1f : Mathf.Clamp01(a_Time / m_SlideTime);
		transform.localPosition = m_BasePosition + new Vector3((1f - rate) * m_SlideDistance, 0f, 0f);
	}

	public bool IsCompleteSlide()
	{
		// True once SetTime has passed the slide time; before any SetTime m_Time is 0, so it is
		// true then only if the slide time is 0 or less.
		return m_Time >= m_SlideTime;
	}

	public bool IsExistNewItems()
	{
		return m_NewIds.Count > 0;
	}

	/// <summary>選んだ交換品がキャラか</summary>
	public bool IsTypeCharacter()
	{
		return m_SelectedExchangerVO != null && m_SelectedExchangerVO.goods_type == ExchangerVO.GoodsType.cha;
	}

	public string GetSelectItemName()
	{
		return m_SelectedExchangerVO == null ? string.Empty : Shop_ExchangerItem.GetGoodsName(m_SelectedExchangerVO);
	}

	private void OnClickItem(ExchangerVO a_ExchangerVO)
	{
		m_SelectedExchangerVO = a_ExchangerVO;
		if (m_OnItemClick != null) m_OnItemClick();
	}

	/// <summary>報酬カテゴリに入る交換品か</summary>
	private bool IsMatchType(ExchangerVO a_ExchangerVO, ExchangerType a_ExchangerType)
	{
		switch (a_ExchangerType)
		{
			case ExchangerType.Event: return a_ExchangerVO.goods_type == ExchangerVO.GoodsType.eve;
			case ExchangerType.Character: return a_ExchangerVO.goods_type == ExchangerVO.GoodsType.cha;
			// Skill and accessory goods share one category.
			case ExchangerType.SkillAndEquip: return a_ExchangerVO.goods_type == ExchangerVO.GoodsType.ski || a_ExchangerVO.goods_type == ExchangerVO.GoodsType.acc;
			case ExchangerType.Gift: return a_ExchangerVO.goods_type == ExchangerVO.GoodsType.gft;
			case ExchangerType.Background: return a_ExchangerVO.goods_type == ExchangerVO.GoodsType.bg;
			case ExchangerType.Special: return IsUseSupriseTicket(a_ExchangerVO);
			// Every other category value shows the oth goods.
			default: return a_ExchangerVO.goods_type == ExchangerVO.GoodsType.oth;
		}
	}

	private bool IsUseSupriseTicket(ExchangerVO a_ExchangerVO)
	{
		for (int i = 0; i < m_SupriseTicketIdList.Count; i++)
		{
			// A text match: the ticket ID only has to appear somewhere in consume_item_info.
			if (a_ExchangerVO.consume_item_info.Contains(m_SupriseTicketIdList[i])) return true;
		}
		return false;
	}

	/// <summary>残り回数があり、素材（種別:ID:数）が一回分そろっているか</summary>
	public static bool IsExchangable(ExchangerVO a_ExchangerVO)
	{
		// Stock 3 with 1 exchange this term leaves 2, so the check goes on; stock equal to the
		// times used leaves 0 and fails.
		if (a_ExchangerVO.stock_num_per_term - a_ExchangerVO.term_times <= 0) return false;
		string[] materials = a_ExchangerVO.consume_item_info.Split(';');
		for (int i = 0; i < materials.Length; i++)
		{
			string[] material = materials[i].Split(':');
			// Pieces with fewer than three parts, such as the empty piece after a trailing ';',
			// are skipped.
			if (material.Length < 3) continue;
			ItemVO itemVO = SVO.item_list.GetItemVoFromId(material[1]);
			// A material "x:500:10" fails when item 500 is missing or fewer than 10 are held;
			// int.Parse throws on a non-numeric count.
			if (itemVO == null || itemVO.cnt < int.Parse(material[2])) return false;
		}
		return true;
	}
}
