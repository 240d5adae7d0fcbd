/*
 * Fills the party panel: party name, total strength, leader and helper skill text, and four
 * character slots (leader, two subs, helper) through QuestPartyCharaCtrl. Make does all of this at
 * once and wires the organize button. During a slide, QuestPartyGroupCtrl splits the same work,
 * calling MakeInfo at the switch point and MakeMiniChara when the slide settles. With a quest,
 * each character id may be swapped through battle_quest_chara_set_mast_Proxy, and for the three
 * own-party slots the quest's event and limit rules set the special-effect and limit icons. Leader
 * flags on the party's characters are written as a side effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using JalbeBex;

public class QuestPartyRootCtrl : MonoBehaviour
{
	/// <summary>
	/// The member order matches the slot indexes 0 to 3 used in the switch statements. Make always
	/// fills four slots, so m_QuestPartyCharaCtrl needs at least four entries.
	/// </summary>
	private enum CharaIndex
	{
		LEADER,
		SUB1,
		SUB2,
		HELPER
	}

	[SerializeField]
	private QuestPartyCharaCtrl[] m_QuestPartyCharaCtrl;

	public RectTransform m_RectTransform;

	[SerializeField]
	private Text m_PartyName;

	[SerializeField]
	private Text m_TotalStrength;

	[SerializeField]
	private Text m_LeaderSkillName;

	[SerializeField]
	private Text m_LeaderSkillDesc;

	[SerializeField]
	private Text m_HelperSkillName;

	[SerializeField]
	private Text m_HelperSkillDesc;

	[SerializeField]
	private Transform m_HealperPrefix;

	[SerializeField]
	private Transform m_CharaParent;

	[SerializeField]
	private ButtonCtrl m_OrganizationButton;

	/// <summary>
	/// True only when every slot reports loaded; an empty array counts as loaded.
	/// </summary>
	public bool IsLoaded()
	{
		for (int i = 0; i < m_QuestPartyCharaCtrl.Length; i++)
		{
			if (!m_QuestPartyCharaCtrl[i].IsLoaded())
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Updates the text and the per-slot info only; mini characters are left to MakeMiniChara.
	/// Marks the leader with IsLeader = true and both subs with IsLeader = false on the passed
	/// party objects.
	/// </summary>
	public void MakeInfo(PartyVO a_PartyVO, HelperVO a_HelperVO)
	{
		if (a_PartyVO.leader_chara != null)
		{
			a_PartyVO.leader_chara.IsLeader = true;
		}
		if (a_PartyVO.sub1_chara != null)
		{
			a_PartyVO.sub1_chara.IsLeader = false;
		}
		if (a_PartyVO.sub2_chara != null)
		{
			a_PartyVO.sub2_chara.IsLeader = false;
		}
		if (a_PartyVO.leader_chara != null)
		{
			m_LeaderSkillName.text = a_PartyVO.leader_chara.GetLeaderSkillByCharacterRank().leader_skill_name;
			m_LeaderSkillDesc.text = a_PartyVO.leader_chara.GetLeaderSkillByCharacterRank().leader_skill_desc;
		}
		else
		{
			m_LeaderSkillName.text = string.Empty;
			m_LeaderSkillDesc.text = string.Empty;
		}
		if (a_HelperVO != null)
		{
			m_HelperSkillName.text = a_HelperVO.m_HelperChara.GetLeaderSkillByCharacterRank().leader_skill_name;
			m_HelperSkillDesc.text = a_HelperVO.m_HelperChara.GetLeaderSkillByCharacterRank().leader_skill_desc;
		}
		else
		{
			m_HelperSkillName.text = string.Empty;
			m_HelperSkillDesc.text = string.Empty;
			m_HealperPrefix.gameObject.SetActive(value: false);
		}
		// Concatenating with an empty string turns the strength into its default string form.
		m_TotalStrength.text = string.Empty + a_PartyVO.TotalStrength;
		m_PartyName.text = GetPartyName(a_PartyVO.party_no);
		CharaVO charaVO = null;
		for (int i = 0; i < m_QuestPartyCharaCtrl.Length; i++)
		{
			switch (i)
			{
			case 0:
				charaVO = a_PartyVO.leader_chara;
				break;
			case 1:
				charaVO = a_PartyVO.sub1_chara;
				break;
			case 2:
				charaVO = a_PartyVO.sub2_chara;
				break;
			case 3:
				charaVO = ((a_HelperVO != null) ? a_HelperVO.m_HelperChara : null);
				break;
			}
			m_QuestPartyCharaCtrl[i].MakeInfo(i, charaVO);
		}
	}

	/// <summary>
	/// Slots with no character are skipped, so they are left untouched here.
	/// </summary>
	public void MakeMiniChara(PartyVO a_PartyVO, HelperVO a_HelperVO, QuestVO a_QuestVO)
	{
		CharaVO charaVO = null;
		for (int i = 0; i < m_QuestPartyCharaCtrl.Length; i++)
		{
			switch (i)
			{
			case 0:
				charaVO = a_PartyVO.leader_chara;
				break;
			case 1:
				charaVO = a_PartyVO.sub1_chara;
				break;
			case 2:
				charaVO = a_PartyVO.sub2_chara;
				break;
			case 3:
				charaVO = ((a_HelperVO != null) ? a_HelperVO.m_HelperChara : null);
				break;
			}
			if (charaVO == null)
			{
				continue;
			}
			bool is_event_chara = false;
			bool flag = false;
			// By default the character's own id is used. With a quest, the master table can map it
			// to another id, and that mapped id drives the event-effect lookup, the limit check's
			// file choice and the mini-character file name.
			string text = charaVO.chara_id;
			if (a_QuestVO != null)
			{
				text = battle_quest_chara_set_mast_Proxy.GetChangeCharaId(a_QuestVO.chapter_id, a_QuestVO.quest_id, charaVO.chara_id);
				// The helper slot, index 3, never gets the event effect or the limit icon.
				if (i != 3)
				{
					event_control_mast_VO eventControlMastFromChapterId = event_control_mast_Proxy.GetEventControlMastFromChapterId(a_QuestVO.chapter_id);
					if (eventControlMastFromChapterId != null)
					{
						is_event_chara = event_special_effect_mast_Proxy.IsEventSpecialEffectMastExist(eventControlMastFromChapterId.event_id, text);
					}
					if (a_QuestVO.IsLimitQuest())
					{
						// The limit icon shows when the character's type differs from the quest's
						// required type group; for example, a type 2 character in a group-1 limit
						// quest shows it.
						flag = ((int)charaVO.m_CharacterType != a_QuestVO.m_battle_quest_mast_VO.limit_chara_type_group);
					}
				}
			}
			string minichara_filename_normal = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(text).minichara_filename_normal;
			m_QuestPartyCharaCtrl[i].MakeMiniCharaByIdAndFileName(i, text, minichara_filename_normal);
			m_QuestPartyCharaCtrl[i].SpecialEffectDisp(is_event_chara);
			m_QuestPartyCharaCtrl[i].LimitQuestIconDisp(flag);
		}
	}

	/// <summary>
	/// Nulls are kept in the list so list indexes stay aligned with the slots. Each slot's MakeInfo
	/// is called before the null check, so empty slots still receive a null character. The organize
	/// callback is registered only when the button exists.
	/// </summary>
	public void Make(PartyVO a_PartyVO, HelperVO a_HelperVO, QuestVO a_QuestVO, Action callbackOrganization)
	{
		List<CharaVO> list = new List<CharaVO>();
		if (a_PartyVO.leader_chara != null)
		{
			a_PartyVO.leader_chara.IsLeader = true;
		}
		list.Add(a_PartyVO.leader_chara);
		if (a_PartyVO.sub1_chara != null)
		{
			a_PartyVO.sub1_chara.IsLeader = false;
		}
		list.Add(a_PartyVO.sub1_chara);
		if (a_PartyVO.sub2_chara != null)
		{
			a_PartyVO.sub2_chara.IsLeader = false;
		}
		list.Add(a_PartyVO.sub2_chara);
		if (a_HelperVO != null)
		{
			list.Add(a_HelperVO.m_HelperChara);
		}
		else
		{
			list.Add(null);
		}
		if (a_PartyVO.leader_chara != null)
		{
			m_LeaderSkillName.text = a_PartyVO.leader_chara.GetLeaderSkillByCharacterRank().leader_skill_name;
			m_LeaderSkillDesc.text = a_PartyVO.leader_chara.GetLeaderSkillByCharacterRank().leader_skill_desc;
		}
		else
		{
			m_LeaderSkillName.text = string.Empty;
			m_LeaderSkillDesc.text = string.Empty;
		}
		if (a_HelperVO != null)
		{
			m_HelperSkillName.text = a_HelperVO.m_HelperChara.GetLeaderSkillByCharacterRank().leader_skill_name;
			m_HelperSkillDesc.text = a_HelperVO.m_HelperChara.GetLeaderSkillByCharacterRank().leader_skill_desc;
		}
		else
		{
			m_HelperSkillName.text = string.Empty;
			m_HelperSkillDesc.text = string.Empty;
			m_HealperPrefix.gameObject.SetActive(value: false);
		}
		m_TotalStrength.text = string.Empty + a_PartyVO.TotalStrength;
		m_PartyName.text = GetPartyName(a_PartyVO.party_no);
		for (int i = 0; i < list.Count; i++)
		{
			m_QuestPartyCharaCtrl[i].MakeInfo(i, list[i]);
			if (list[i] == null)
			{
				continue;
			}
			bool is_event_chara = false;
			bool flag = false;
			string text = list[i].chara_id;
			if (a_QuestVO != null)
			{
				text = battle_quest_chara_set_mast_Proxy.GetChangeCharaId(a_QuestVO.chapter_id, a_QuestVO.quest_id, list[i].chara_id);
				if (i != 3)
				{
					event_control_mast_VO eventControlMastFromChapterId = event_control_mast_Proxy.GetEventControlMastFromChapterId(a_QuestVO.chapter_id);
					if (eventControlMastFromChapterId != null)
					{
						is_event_chara = event_special_effect_mast_Proxy.IsEventSpecialEffectMastExist(eventControlMastFromChapterId.event_id, text);
					}
					if (a_QuestVO.IsLimitQuest())
					{
						flag = ((int)list[i].m_CharacterType != a_QuestVO.m_battle_quest_mast_VO.limit_chara_type_group);
					}
				}
			}
			string minichara_filename_normal = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(text).minichara_filename_normal;
			m_QuestPartyCharaCtrl[i].MakeMiniCharaByIdAndFileName(i, text, minichara_filename_normal);
			m_QuestPartyCharaCtrl[i].SpecialEffectDisp(is_event_chara);
			m_QuestPartyCharaCtrl[i].LimitQuestIconDisp(flag);
		}
		if (m_OrganizationButton != null)
		{
			m_OrganizationButton.SetOnPointerClickCallback(callbackOrganization);
		}
	}

	/// <summary>
	/// The number is zero-padded to two digits, so party_no 3 reads the key
	/// PARTY_SELECT_PARTY_NAME_03, and the PARTY_SELECT_PARTY_NAME_TEAM string is appended.
	/// </summary>
	private string GetPartyName(int a_Index)
	{
		string value = "PARTY_SELECT_PARTY_NAME_" + a_Index.ToString("D2");
		string text = text_mast_Proxy.Get_string(value);
		return text + text_mast_Proxy.Get_string("PARTY_SELECT_PARTY_NAME_TEAM");
	}

	private void Awake()
	{
		ScenarioTranslator.Me.TranslateGameObject(base.gameObject);
	}
}
