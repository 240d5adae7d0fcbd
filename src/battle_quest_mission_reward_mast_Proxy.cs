/*
 * Holds a loaded mission reward master table in a static field and returns the reward rows for one
 * chapter, quest and difficulty. The load callback stores the table, runs mfDebugParamSet, and
 * only then sets the finish flag. So mfIsLoadFinish returns true only after those steps are done.
 */
using System.Collections.Generic;

public class battle_quest_mission_reward_mast_Proxy
{
	public static battle_quest_mission_reward_mast_VOs m_battle_quest_mission_reward_mast_VOs = null;

	private static bool m_tIsLoadFinish;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<battle_quest_mission_reward_mast_VOs>("battle_quest_mission_reward_mast_VOs", delegate(battle_quest_mission_reward_mast_VOs aValue)
		{
			battle_quest_mission_reward_mast_Proxy.m_battle_quest_mission_reward_mast_VOs = aValue;
			battle_quest_mission_reward_mast_Proxy.mfDebugParamSet();
			battle_quest_mission_reward_mast_Proxy.m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return battle_quest_mission_reward_mast_Proxy.m_tIsLoadFinish;
	}

	private static void mfDebugParamSet()
	{
	}

	public static void Make()
	{
		if (battle_quest_mission_reward_mast_Proxy.m_battle_quest_mission_reward_mast_VOs == null)
		{
		}
	}

	/// <summary>
	/// Gathers every row whose chapter_id, quest_id and dificality all match, keeping table order,
	/// so one difficulty can yield several reward rows. Returns an empty list, not null, when none
	/// match. The table must already be loaded, because the loop dereferences the static field.
	/// </summary>
	public static List<battle_quest_mission_reward_mast_VO> Get_VO_list_From_id(string a_chapter_id, string a_quest_id, int a_dificality)
	{
		battle_quest_mission_reward_mast_Proxy.Make();
		List<battle_quest_mission_reward_mast_VO> list = new List<battle_quest_mission_reward_mast_VO>();
		for (int i = 0; i < battle_quest_mission_reward_mast_Proxy.m_battle_quest_mission_reward_mast_VOs.elements.Count; i++)
		{
			if (battle_quest_mission_reward_mast_Proxy.m_battle_quest_mission_reward_mast_VOs.elements[i].chapter_id == a_chapter_id && battle_quest_mission_reward_mast_Proxy.m_battle_quest_mission_reward_mast_VOs.elements[i].quest_id == a_quest_id && battle_quest_mission_reward_mast_Proxy.m_battle_quest_mission_reward_mast_VOs.elements[i].dificality == a_dificality)
			{
				list.Add(battle_quest_mission_reward_mast_Proxy.m_battle_quest_mission_reward_mast_VOs.elements[i]);
			}
		}
		return list;
	}
}
