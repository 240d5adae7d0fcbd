/*
 * Lends icons from a stack of inactive free icons and creates new ones from the prefab when the
 * stack is empty. Each lent icon is recorded with the screen (SQ) that was current when it was
 * lent. Return puts an icon back, inactive, under the pool's own transform, and ReturnAll takes
 * back everything lent on one screen. Outside battle a coroutine fills the pool up to its size a
 * few icons per frame, and lent icons count toward that size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アイテムアイコンのプール（常駐）。Request で貸し、Return か画面の切り替え（ReturnAll）で戻す。
/// バトル以外の画面では空いているアイコンを少しずつ作りためておく
/// </summary>
public class cItemIconPoolManager : MonoBehaviour
{
	/// <summary>
	/// アイコンのひな形
	/// </summary>
	[SerializeField]
	private cItemIconController m_IconPrefab = null;

	/// <summary>
	/// 作りためておく数
	/// </summary>
	[SerializeField]
	private int m_PoolSize = 30;

	/// <summary>
	/// 1フレームで作る数
	/// </summary>
	[SerializeField]
	private int m_CreateCountPerFrame = 5;

	/// <summary>
	/// Inactive icons ready to lend, parented to the pool.
	/// </summary>
	private readonly Stack<cItemIconController> m_FreeIcons = new Stack<cItemIconController>();
	/// <summary>
	/// Lent icons mapped to the SQ that was current when each was lent, or NONE when there is no
	/// SQManager.
	/// </summary>
	private readonly Dictionary<cItemIconController, SQManager.SQ> m_LentIcons = new Dictionary<cItemIconController, SQManager.SQ>();
	private Coroutine m_CreateCoroutine;

	private void Awake()
	{
		SA.m_ItemIconPoolCtrl = this;
	}

	/// <summary>
	/// 画面が切り替わったときの準備。バトルでは作りためを止めて空きを捨て、それ以外では作りためる
	/// </summary>
	public void Init(bool a_IsBattle)
	{
		// Any fill left from the previous screen is stopped first, so two fill coroutines never
		// run at once.
		if (m_CreateCoroutine != null)
		{
			StopCoroutine(m_CreateCoroutine);
			m_CreateCoroutine = null;
		}
		if (a_IsBattle)
		{
			// Entering battle destroys only the free icons; lent icons stay lent.
			while (m_FreeIcons.Count > 0)
			{
				cItemIconController icon = m_FreeIcons.Pop();
				if (icon != null)
				{
					Destroy(icon.gameObject);
				}
			}
			return;
		}
		m_CreateCoroutine = StartCoroutine(CoCreateIcons());
	}

	/// <summary>
	/// アイコンを借りる（ひな形が無く空きも無ければ null）
	/// </summary>
	public cItemIconController Request(Transform a_Parent)
	{
		cItemIconController icon = null;
		// Skips entries that compare equal to null because their object was destroyed.
		while (icon == null && m_FreeIcons.Count > 0)
		{
			icon = m_FreeIcons.Pop();
		}
		if (icon == null)
		{
			icon = CreateIcon();
		}
		if (icon == null)
		{
			return null;
		}
		icon.transform.SetParent(a_Parent, false);
		icon.gameObject.SetActive(true);
		// Overwrites any earlier record; this SQ decides which ReturnAll call takes the icon back.
		m_LentIcons[icon] = SA.m_SQManager != null ? SA.m_SQManager.GetCurrentSQ() : SQManager.SQ.NONE;
		return icon;
	}

	/// <summary>
	/// アイコンを返す
	/// </summary>
	public void Return(cItemIconController a_Icon)
	{
		// Remove also checks that the icon is lent, so a second return, or returning an icon that
		// is not lent, does nothing.
		if (a_Icon == null || !m_LentIcons.Remove(a_Icon))
		{
			return;
		}
		a_Icon.gameObject.SetActive(false);
		a_Icon.transform.SetParent(transform, false);
		m_FreeIcons.Push(a_Icon);
	}

	/// <summary>
	/// その画面で貸したアイコンをすべて返す
	/// </summary>
	public void ReturnAll(SQManager.SQ a_SQ)
	{
		// The icons are collected first because Return removes entries from m_LentIcons, which
		// cannot change while it is being enumerated.
		List<cItemIconController> icons = new List<cItemIconController>();
		foreach (KeyValuePair<cItemIconController, SQManager.SQ> pair in m_LentIcons)
		{
			if (pair.Value == a_SQ)
			{
				icons.Add(pair.Key);
			}
		}
		for (int i = 0; i < icons.Count; i++)
		{
			if (icons[i] == null)
			{
				// 画面と一緒に壊されたものは貸し出しの記録だけ消す
				m_LentIcons.Remove(icons[i]);
				continue;
			}
			Return(icons[i]);
		}
	}

	private IEnumerator CoCreateIcons()
	{
		// Lent icons count toward m_PoolSize: with a size of 30 and 10 lent, filling stops at 20
		// free icons, which takes four frames at 5 per frame.
		while (m_IconPrefab != null && m_FreeIcons.Count + m_LentIcons.Count < m_PoolSize)
		{
			for (int i = 0; i < m_CreateCountPerFrame && m_FreeIcons.Count + m_LentIcons.Count < m_PoolSize; i++)
			{
				cItemIconController icon = CreateIcon();
				icon.gameObject.SetActive(false);
				m_FreeIcons.Push(icon);
			}
			yield return null;
		}
		// Cleared so that Init can tell no fill is running.
		m_CreateCoroutine = null;
	}

	private cItemIconController CreateIcon()
	{
		if (m_IconPrefab == null)
		{
			return null;
		}
		return Instantiate(m_IconPrefab, transform, false);
	}
}
