using System;
using UnityEngine;

/// <summary>
/// Tabs of the helper list, one a favourite slot (FavoriteCharaIndex order). A tap reports its slot; the
/// selected tab cannot be tapped again.
/// </summary>
public class QuestHelperTabCtrl : MonoBehaviour
{
	[SerializeField]
	private ButtonCtrl[] m_TabButtons = new ButtonCtrl[(int)FavoriteCharaIndex.MAX];

	private Action<FavoriteCharaIndex> m_OnClickTabContentCallback;

	private void Awake()
	{
		for (int i = 0; i < m_TabButtons.Length; i++)
		{
			if (m_TabButtons[i] == null)
			{
				continue;
			}
			FavoriteCharaIndex index = (FavoriteCharaIndex)i;
			m_TabButtons[i].SetOnPointerClickCallback(() => OnClickTab(index));
		}
	}

	public void SetOnClickTabContentCallback(Action<FavoriteCharaIndex> a_Callback)
	{
		m_OnClickTabContentCallback = a_Callback;
	}

	public void SetSelectTab(FavoriteCharaIndex a_Index)
	{
		for (int i = 0; i < m_TabButtons.Length; i++)
		{
			if (m_TabButtons[i] != null)
			{
				m_TabButtons[i].SetInteractive(i != (int)a_Index);
			}
		}
	}

	private void OnClickTab(FavoriteCharaIndex a_Index)
	{
		if (m_OnClickTabContentCallback != null)
		{
			m_OnClickTabContentCallback(a_Index);
		}
	}
}
