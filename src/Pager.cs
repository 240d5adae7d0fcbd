/*
 * Shows one dot per page and lights the dot at the current index. Init builds the dots and has to
 * run before paging; SetPageDisplayFromIndex then moves the light, and the page-change SE plays
 * only when the index actually changes from a page already shown and the SE flag is on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ページ送りの点表示。ページ数ぶん点を並べ、今のページの点だけを点灯させる
/// </summary>
public class Pager : MonoBehaviour
{
	/// <summary>
	/// 点のひな形
	/// </summary>
	[SerializeField]
	private GameObject m_PagePrefab = null;

	/// <summary>
	/// 点を並べる親
	/// </summary>
	[SerializeField]
	private Transform m_PageParent = null;

	/// <summary>
	/// The lit dot's sprite; every other dot gets m_OffSprite.
	/// </summary>
	[SerializeField]
	private Sprite m_OnSprite = null;

	[SerializeField]
	private Sprite m_OffSprite = null;

	private List<Image> m_Pages = new List<Image>();
	/// <summary>
	/// -1 means no page has been shown yet, which is what keeps the first SetPage silent.
	/// </summary>
	private int m_CurrentIndex = -1;
	private bool m_IsPlaySE = true;

	/// <summary>
	/// 今のページ
	/// </summary>
	public int currentIndex
	{
		get { return m_CurrentIndex; }
	}

	/// <summary>
	/// ページ数ぶん点を作り、a_CurrentIndex を点灯させる
	/// </summary>
	public void Init(int a_PageCount, int a_CurrentIndex = 0)
	{
		Reset();
		Transform parent = m_PageParent != null ? m_PageParent : transform;
		for (int i = 0; i < a_PageCount; i++)
		{
			// With no prefab, a bare object with an Image is made, so each dot still has an Image
			// to take a sprite.
			GameObject page = m_PagePrefab != null ? Instantiate(m_PagePrefab, parent, false) : new GameObject("Page" + i, typeof(RectTransform), typeof(Image));
			page.transform.SetParent(parent, false);
			page.SetActive(true);
			m_Pages.Add(page.GetComponent<Image>());
		}
		// Reset left the index at -1, so this repaints unless a_CurrentIndex is -1, and the SE is
		// off here. An index outside the dots leaves every dot unlit.
		SetPage(a_CurrentIndex, false);
	}

	/// <summary>
	/// 点をすべて消す
	/// </summary>
	public void Reset()
	{
		for (int i = 0; i < m_Pages.Count; i++)
		{
			if (m_Pages[i] != null)
			{
				Destroy(m_Pages[i].gameObject);
			}
		}
		m_Pages.Clear();
		m_CurrentIndex = -1;
	}

	/// <summary>
	/// ページが変わったときにSEを鳴らすか
	/// </summary>
	public void SetPlaySEFlag(bool a_IsPlaySE)
	{
		m_IsPlaySE = a_IsPlaySE;
	}

	/// <summary>
	/// 今のページを変える（変わったときだけSEを鳴らす）
	/// </summary>
	public void SetPageDisplayFromIndex(int a_Index)
	{
		SetPage(a_Index, m_IsPlaySE);
	}

	private void SetPage(int a_Index, bool a_IsPlaySE)
	{
		if (a_Index == m_CurrentIndex)
		{
			return;
		}
		if (a_IsPlaySE && m_CurrentIndex >= 0)
		{
			SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_PAGE_CHANGE);
		}
		m_CurrentIndex = a_Index;
		for (int i = 0; i < m_Pages.Count; i++)
		{
			if (m_Pages[i] != null)
			{
				m_Pages[i].sprite = i == a_Index ? m_OnSprite : m_OffSprite;
			}
		}
	}
}
