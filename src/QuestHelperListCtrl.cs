using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// List of helpers (SVO.helper_list) offered for a quest, each row showing the helper's favourite of the chosen
/// tab. A tab change slides the rows out, refills them and slides them back in.
/// </summary>
public class QuestHelperListCtrl : QuestBaseListCtrl
{
	[SerializeField]
	private GameObject m_HelperPrefab;

	public Image m_TopMask;

	private readonly List<QuestHelperCtrl> m_HelperCtrls = new List<QuestHelperCtrl>();
	private Action<HelperVO> m_OnHelperClickCallback;
	private Action<HelperVO> m_OnHelperDetailCallback;
	private QuestVO m_QuestVO;

	public void SetOnHelperClickCallback(Action<HelperVO> a_Callback)
	{
		m_OnHelperClickCallback = a_Callback;
	}

	public void SetOnHelperDetailCallback(Action<HelperVO> a_Callback)
	{
		m_OnHelperDetailCallback = a_Callback;
	}

	public void Init(QuestVO a_QuestVO)
	{
		m_QuestVO = a_QuestVO;
	}

	/// <summary>
	/// Makes one row a helper, showing each helper's favourite of slot a_Tab.
	/// </summary>
	public void UpdateList(FavoriteCharaIndex a_Tab)
	{
		Transform parent = m_ScrollRect != null ? m_ScrollRect.content : transform;
		for (int i = 0; i < SVO.helper_list.Count; i++)
		{
			if (i >= m_HelperCtrls.Count)
			{
				m_HelperCtrls.Add(PrefabHolder.InstantiatePrefabTo<QuestHelperCtrl>(m_HelperPrefab, parent));
			}
			QuestHelperCtrl ctrl = m_HelperCtrls[i];
			ctrl.gameObject.SetActive(true);
			ctrl.SetOnHelperClickCallback(m_OnHelperClickCallback);
			ctrl.SetOnClickHelperDetaolCallback(m_OnHelperDetailCallback);
			ctrl.Make(SVO.helper_list[i], m_QuestVO);
			ctrl.SetFavoriteChara(a_Tab);
		}
		for (int i = SVO.helper_list.Count; i < m_HelperCtrls.Count; i++)
		{
			m_HelperCtrls[i].gameObject.SetActive(false);
		}
		if (m_NotExistListText != null)
		{
			m_NotExistListText.SetActive(SVO.helper_list.Count == 0);
		}
	}

	protected override void SetSlideContents()
	{
		m_SlideContents.Clear();
		foreach (QuestHelperCtrl ctrl in m_HelperCtrls)
		{
			SlideContentCtrl slide = ctrl.gameObject.activeSelf ? ctrl.GetSlideContent() : null;
			if (slide != null)
			{
				m_SlideContents.Add(slide);
			}
		}
	}

	public void ListSlideOut()
	{
		SetSlideContents();
		for (int i = 0; i < m_SlideContents.Count; i++)
		{
			m_SlideContents[i].SlideOutSetUp(i);
		}
		OnStartSlide();
	}

	public void ListSlideIn()
	{
		SlideInSetUp();
		OnStartSlide();
	}

	public bool IsListSlideOut()
	{
		return IsCompleteSlide();
	}

	public bool IsListSlideIn()
	{
		return IsCompleteSlide();
	}
}
