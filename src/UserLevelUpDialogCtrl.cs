using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Player rank-up dialog of the quest result: Setup shows the rank before and after the battle.
/// </summary>
public class UserLevelUpDialogCtrl : StandardDialogCtrl
{
	[SerializeField] private Text m_RankBeforeText;
	[SerializeField] private Text m_RankAfterText;

	public void Setup()
	{
		if (m_RankBeforeText != null) m_RankBeforeText.text = SVO.m_QuestRegisterResponseVO.rank_before.ToString();
		if (m_RankAfterText != null) m_RankAfterText.text = SVO.m_QuestRegisterResponseVO.rank_after.ToString();
	}
}
