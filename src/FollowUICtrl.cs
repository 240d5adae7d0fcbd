using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The follow screen's UI: a tab a list (the players the player follows, its followers, a search by user id),
/// the rows of the list shown (FollowContentCtrl, made from the row prefab), the search field and the sort button.
/// </summary>
public class FollowUICtrl : MonoBehaviour
{
	public enum FollowViewType
	{
		NowChatting,
		Follower,
		Search,
		Max,
	}

	[SerializeField] private ButtonCtrl[] m_TabButtons = new ButtonCtrl[(int)FollowViewType.Max];
	[SerializeField] private GameObject m_ContentPrefab;
	[SerializeField] private Transform m_ListRoot;
	[SerializeField] private GameObject m_NothingObject;
	[SerializeField] private Text m_CountText;
	[SerializeField] private InputField m_SearchInput;
	[SerializeField] private ButtonCtrl m_SearchButton;
	[SerializeField] private ButtonCtrl m_SortButton;

	private readonly List<FollowContentCtrl> m_Contents = new List<FollowContentCtrl>();

	public FollowViewType viewType { get; private set; }
	public ButtonCtrl searchButton { get { return m_SearchButton; } }
	public ButtonCtrl sortButton { get { return m_SortButton; } }
	public string searchText { get { return m_SearchInput != null ? m_SearchInput.text : string.Empty; } }

	public void SetTabCallback(Action<FollowViewType> a_Callback)
	{
		for (int i = 0; i < m_TabButtons.Length; i++)
		{
			FollowViewType type = (FollowViewType)i;
			if (m_TabButtons[i] != null) m_TabButtons[i].SetOnPointerClickCallback(() => a_Callback(type));
		}
	}

	public void SetViewType(FollowViewType a_ViewType)
	{
		viewType = a_ViewType;
		for (int i = 0; i < m_TabButtons.Length; i++)
		{
			if (m_TabButtons[i] != null) m_TabButtons[i].SetInteractive(i != (int)a_ViewType);
		}
		if (m_SearchInput != null) m_SearchInput.gameObject.SetActive(a_ViewType == FollowViewType.Search);
		if (m_SearchButton != null) m_SearchButton.gameObject.SetActive(a_ViewType == FollowViewType.Search);
	}

	/// <summary>
	/// Shows one row a player, in the order given; a_CountText is the count shown beside the list.
	/// </summary>
	public void ShowList(List<FollowDataVO> a_List, string a_CountText, Action<long> a_OnClick)
	{
		for (int i = 0; i < a_List.Count; i++)
		{
			if (i >= m_Contents.Count)
			{
				m_Contents.Add(PrefabHolder.InstantiatePrefabTo<FollowContentCtrl>(m_ContentPrefab, m_ListRoot != null ? m_ListRoot : transform));
			}
			m_Contents[i].gameObject.SetActive(true);
			m_Contents[i].UpdateInfo(viewType, a_List[i], a_OnClick);
		}
		for (int i = a_List.Count; i < m_Contents.Count; i++)
		{
			m_Contents[i].gameObject.SetActive(false);
		}
		if (m_NothingObject != null) m_NothingObject.SetActive(a_List.Count == 0);
		if (m_CountText != null) m_CountText.text = a_CountText;
	}
}
