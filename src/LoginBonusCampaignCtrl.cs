/*
 * Adds one icon from the prefab per reward under the parent and keeps them in a list, so
 * EnabledIcons shows or hides all of them at once. Each InitIcons call appends a further icon
 * rather than replacing one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ログインボーナスのキャンペーン（復帰・追加報酬）のアイコン群。InitIcons で1つずつ並べ、EnabledIcons で表示を切り替える
/// </summary>
public class LoginBonusCampaignCtrl : MonoBehaviour
{
	[SerializeField]
	private LoginBonusIcon m_IconPrefab;
	[SerializeField]
	private Transform m_IconParent;

	private List<LoginBonusIcon> m_Icons = new List<LoginBonusIcon>();

	public void InitIcons(RewardBase a_Reward)
	{
		// A reward with no count is shown as 1.
		AddIcon(a_Reward.m_RewardId, a_Reward.m_RewardCount ?? 1, a_Reward.m_RewardGroup);
	}

	public void InitIcons(loginBonusRewardItemVO a_Reward)
	{
		AddIcon(a_Reward.id, a_Reward.cnt, (int)OutGameUtility.GetIconType(a_Reward.id));
	}

	public void EnabledIcons(bool a_Enabled)
	{
		for (int i = 0; i < m_Icons.Count; i++)
		{
			m_Icons[i].gameObject.SetActive(a_Enabled);
		}
	}

	private void AddIcon(string a_Id, int a_Count, int a_IconType)
	{
		LoginBonusIcon icon = Instantiate(m_IconPrefab, m_IconParent);
		icon.MakeItem(a_Id, a_Count, a_IconType);
		// Every new icon starts unmarked, and its day text is its place in the list: the third
		// icon added shows 3.
		icon.EnabledTookItem(false, m_Icons.Count + 1);
		m_Icons.Add(icon);
	}
}
