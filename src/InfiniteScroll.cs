/*
 * Recycles a fixed set of row copies over content sized for m_MaxCount rows. InitForLimited and
 * UpdateList renumber every row. Each frame, Update turns each whole row of scrolling past
 * m_DiffPreFramePosition into moving one row between the ends of m_ItemList, and SetItem places
 * that row and fires onUpdateItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 少ない数の行オブジェクトを使い回して長い一覧を見せるスクロール。
/// スクロールで画面外に出た行を反対側へ回し、その行の番号を onUpdateItem で知らせる。
/// 番号が 0～件数-1 の外になった行も知らせるので、受け取った側で隠す
/// </summary>
public class InfiniteScroll : MonoBehaviour
{
	public enum Direction
	{
		Vertical,
		Horizontal,
	}

	[Serializable]
	public class OnItemChangeEvent : UnityEvent<int, GameObject> { }

	/// <summary>
	/// 行のひな形
	/// </summary>
	[SerializeField]
	private RectTransform m_ItemBase = null;

	/// <summary>
	/// 作る行の数
	/// </summary>
	[SerializeField]
	private int m_InstantiateItemCount = 9;

	/// <summary>
	/// 並べる向き
	/// </summary>
	[SerializeField]
	private Direction m_Direction = Direction.Vertical;

	/// <summary>
	/// 1行の幅（0 ならひな形の大きさ）
	/// </summary>
	[SerializeField]
	private float m_ItemSize = 0f;

	/// <summary>
	/// 行の番号が変わったときに呼ばれる（番号, 行のオブジェクト）
	/// </summary>
	public OnItemChangeEvent onUpdateItem = new OnItemChangeEvent();

	/// <summary>
	/// 作った行（並びは画面上の順）
	/// </summary>
	[NonSerialized]
	public List<RectTransform> m_ItemList = new List<RectTransform>();

	private RectTransform m_Content;
	private Vector2 m_ItemOrigin;
	private int m_MaxCount;
	/// <summary>
	/// Data number of the row at m_ItemList[0]; the list always holds consecutive numbers starting
	/// from here.
	/// </summary>
	private int m_CurrentItemNo;
	/// <summary>
	/// Scroll offset where the first row's slot starts; it moves only in steps of the row size.
	/// </summary>
	private float m_DiffPreFramePosition;

	private float ItemSize
	{
		get
		{
			// A zero size with no template returns 0, which makes Update do nothing.
			if (m_ItemSize > 0f || m_ItemBase == null)
			{
				return m_ItemSize;
			}
			return m_Direction == Direction.Vertical ? m_ItemBase.rect.height : m_ItemBase.rect.width;
		}
	}

	// スクロールした量（先へ進むほど大きい）
	private float ScrollPosition
	{
		get
		{
			if (m_Content == null)
			{
				return 0f;
			}
			// Horizontal x is negated because the content moves left (negative x) as it scrolls
			// forward.
			return m_Direction == Direction.Vertical ? m_Content.anchoredPosition.y : -m_Content.anchoredPosition.x;
		}
	}

	/// <summary>
	/// 件数の決まった一覧として行を作る。行を作り終えたら a_Setup.OnPostSetupItems を呼び、各行の番号を知らせる
	/// </summary>
	public void InitForLimited(IInfiniteScrollSetup a_Setup, ScrollRect a_ScrollRect, int a_Count = 0)
	{
		m_Content = a_ScrollRect.content;
		m_MaxCount = a_Count;
		m_CurrentItemNo = 0;
		m_DiffPreFramePosition = 0f;

		if (m_ItemBase != null)
		{
			m_ItemOrigin = m_ItemBase.anchoredPosition;
			m_ItemBase.gameObject.SetActive(false);
			for (int i = 0; i < m_InstantiateItemCount; i++)
			{
				RectTransform item = Instantiate(m_ItemBase, m_Content, false);
				item.name = m_ItemBase.name + i;
				item.gameObject.SetActive(true);
				m_ItemList.Add(item);
			}
		}
		ResizeContent();

		// Setup runs after the rows exist but before they get numbers, so it can prepare each row
		// first.
		a_Setup.OnPostSetupItems();
		UpdateAllItems();
	}

	/// <summary>
	/// 件数を変えて全行の番号を知らせ直す。a_IsScrollTop なら先頭へ戻す
	/// </summary>
	public void UpdateList(IInfiniteScrollSetup a_Setup, RectTransform a_Content, int a_Count, bool isScrollTop = false)
	{
		m_Content = a_Content;
		m_MaxCount = a_Count;
		if (isScrollTop)
		{
			m_Content.anchoredPosition = Vector2.zero;
			m_CurrentItemNo = 0;
			m_DiffPreFramePosition = 0f;
		}
		ResizeContent();
		UpdateAllItems();
	}

	private void Update()
	{
		float size = ItemSize;
		if (m_Content == null || m_ItemList.Count == 0 || size <= 0f)
		{
			return;
		}

		// 先へ進んだぶん、先頭の行を末尾へ回す
		while (ScrollPosition - m_DiffPreFramePosition > size)
		{
			m_DiffPreFramePosition += size;
			RectTransform item = m_ItemList[0];
			m_ItemList.RemoveAt(0);
			m_ItemList.Add(item);
			// After the move the rows hold m_CurrentItemNo+1 onward, so the last row is
			// m_CurrentItemNo+Count. For example, with size 100, 9 rows and offset 250 from 0, two
			// passes number rows 9 and 10, leaving current at 2 and a remainder of 50.
			SetItem(item, m_CurrentItemNo + m_ItemList.Count);
			m_CurrentItemNo++;
		}

		// 戻ったぶん、末尾の行を先頭へ回す
		while (ScrollPosition - m_DiffPreFramePosition < 0f)
		{
			m_DiffPreFramePosition -= size;
			RectTransform item = m_ItemList[m_ItemList.Count - 1];
			m_ItemList.RemoveAt(m_ItemList.Count - 1);
			m_ItemList.Insert(0, item);
			// The number is decremented first, because the row moved to the front takes the number
			// just before the old first row.
			m_CurrentItemNo--;
			SetItem(item, m_CurrentItemNo);
		}
	}

	private void UpdateAllItems()
	{
		for (int i = 0; i < m_ItemList.Count; i++)
		{
			SetItem(m_ItemList[i], m_CurrentItemNo + i);
		}
	}

	private void SetItem(RectTransform a_Item, int a_ItemNo)
	{
		float offset = ItemSize * a_ItemNo;
		// Row n sits n sizes from the template's position: downward for vertical, to the right for
		// horizontal.
		a_Item.anchoredPosition = m_Direction == Direction.Vertical
			? m_ItemOrigin + new Vector2(0f, -offset)
			: m_ItemOrigin + new Vector2(offset, 0f);
		onUpdateItem.Invoke(a_ItemNo, a_Item.gameObject);
	}

	// 件数ぶんの長さにする
	private void ResizeContent()
	{
		if (m_Content == null)
		{
			return;
		}
		// For example, 20 rows of size 100 make the content 2000 long; the other axis is left
		// untouched.
		float length = ItemSize * m_MaxCount;
		Vector2 size = m_Content.sizeDelta;
		if (m_Direction == Direction.Vertical)
		{
			size.y = length;
		}
		else
		{
			size.x = length;
		}
		m_Content.sizeDelta = size;
	}
}
