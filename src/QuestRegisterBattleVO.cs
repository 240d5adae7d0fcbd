using System.Collections.Generic;

/// <summary>
/// What the battle hands to QuestResult: the result (clear, failure, abort), missions cleared, continues, enemies beaten,
/// the party and its HP, MVP, clear time and rank, combo, damage, score, the wave reached, auto mode use, and the drops.
/// </summary>
public class QuestRegisterBattleVO
{
	public QuestRegisterBattleVO(List<bool> a_MissionClear, List<Dictionary<string, object>> a_Party, string a_QuestResult, int a_QuestContinue,
	                             List<Dictionary<string, object>> a_Enemy, string a_MvpCharaId, long a_ClearTime,
	                             int a_ClearRank, int a_MaxCombo, float a_GaveDamage, float a_ReceiveDamage, int a_Score,
	                             bool a_IsUseAutoMode, int a_CurrentAutoMode,
	                             Dictionary<string, int> a_PartyRestHP, Dictionary<string, int> a_PartyUseCount, Dictionary<string, int> a_PartyMaxHP,
	                             List<DropVO> a_Drop)
	{
		m_MissionClear = a_MissionClear;
		m_Party = a_Party;
		m_QuestResult = a_QuestResult;
		m_QuestContinue = a_QuestContinue;
		m_Enemy = a_Enemy;
		m_MvpCharaId = a_MvpCharaId;
		m_ClearTime = a_ClearTime;
		m_ClearRank = a_ClearRank;
		m_MaxCombo = a_MaxCombo;
		m_GaveDamage = a_GaveDamage;
		m_ReceiveDamage = a_ReceiveDamage;
		m_Score = a_Score;
		m_IsUseAutoMode = a_IsUseAutoMode;
		m_CurrentAutoMode = a_CurrentAutoMode;
		m_PartyRestHP = a_PartyRestHP;
		m_PartyUseCount = a_PartyUseCount;
		m_PartyMaxHP = a_PartyMaxHP;
		// Without drops of its own the battle carries the boxes QuestStart drew.
		m_Drop = a_Drop ?? (SVO.m_QuestStartResponseVO != null && SVO.m_QuestStartResponseVO.drop != null
			? new List<DropVO>(SVO.m_QuestStartResponseVO.drop) : new List<DropVO>());
	}

	public List<bool> m_MissionClear;
	public List<Dictionary<string, object>> m_Party;
	public string m_QuestResult;
	public int m_QuestContinue;
	public List<Dictionary<string, object>> m_Enemy;
	public string m_MvpCharaId;
	public long m_ClearTime;
	public int m_ClearRank;
	public int m_MaxCombo;
	public float m_GaveDamage;
	public float m_ReceiveDamage;
	public int m_Score;
	public int m_ReachWaveNum;
	public bool m_IsUseAutoMode;
	public int m_CurrentAutoMode;
	public int m_UseSwitchButtonCount;
	public int m_TotalDamageCount;
	public Dictionary<string, int> m_PartyRestHP;
	public Dictionary<string, int> m_PartyUseCount;
	public Dictionary<string, int> m_PartyMaxHP;
	public Dictionary<string, int> m_PartyCharaForm;
	public List<DropVO> m_Drop;

	/// <summary>Adds a member of the party to what QuestResult is told ({chara_id, form}); a member added again (the battle's
	/// end after its start) replaces its entry.</summary>
	public void AddParty(string a_chara_id, int a_form)
	{
		if (m_Party == null)
		{
			m_Party = new List<Dictionary<string, object>>();
		}
		m_Party.RemoveAll(x => (string)x["chara_id"] == a_chara_id);
		m_Party.Add(new Dictionary<string, object> { { "chara_id", a_chara_id }, { "form", a_form } });
	}

	/// <summary>The party's max HP together.</summary>
	public int GetTotalMaxHp()
	{
		int total = 0;
		if (m_PartyMaxHP != null)
		{
			foreach (int hp in m_PartyMaxHP.Values)
			{
				total += hp;
			}
		}
		return total;
	}
}
