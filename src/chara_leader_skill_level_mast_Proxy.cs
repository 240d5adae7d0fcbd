/*
 * Holds a loaded leader skill level master table in a static field and returns all level rows of
 * one character. The load callback stores the table before it sets the finish flag that
 * mfIsLoadFinish reports.
 */
using System.Collections.Generic;

public class chara_leader_skill_level_mast_Proxy
{
	public static chara_leader_skill_level_mast_VOs m_chara_leader_skill_level_mast_VOs = null;

	private static bool m_tIsLoadFinish;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<chara_leader_skill_level_mast_VOs>("chara_leader_skill_level_mast_VOs", delegate(chara_leader_skill_level_mast_VOs aValue)
		{
			chara_leader_skill_level_mast_Proxy.m_chara_leader_skill_level_mast_VOs = aValue;
			chara_leader_skill_level_mast_Proxy.m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return chara_leader_skill_level_mast_Proxy.m_tIsLoadFinish;
	}

	public static void Make()
	{
		if (chara_leader_skill_level_mast_Proxy.m_chara_leader_skill_level_mast_VOs == null)
		{
		}
	}

	/// <summary>
	/// Collects every row with this chara_id in table order, without sorting or removing
	/// duplicates. Returns an empty list when none match, and throws NullReferenceException if
	/// called before the table is loaded.
	/// </summary>
	public static List<chara_leader_skill_level_mast_VO> Get_chara_leader_skill_level_mast_VOs_From_chara_id(string a_chara_id)
	{
		chara_leader_skill_level_mast_Proxy.Make();
		List<chara_leader_skill_level_mast_VO> list = new List<chara_leader_skill_level_mast_VO>();
		for (int i = 0; i < chara_leader_skill_level_mast_Proxy.m_chara_leader_skill_level_mast_VOs.elements.Count; i++)
		{
			if (chara_leader_skill_level_mast_Proxy.m_chara_leader_skill_level_mast_VOs.elements[i].chara_id == a_chara_id)
			{
				list.Add(chara_leader_skill_level_mast_Proxy.m_chara_leader_skill_level_mast_VOs.elements[i]);
			}
		}
		return list;
	}
}
