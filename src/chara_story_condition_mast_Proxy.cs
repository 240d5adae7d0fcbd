/*
 * Loads the character story condition table into a public static field and finds a row by
 * scenario_id, with a flag that turns true once the callback has stored the table.
 */
using UnityEngine;

public class chara_story_condition_mast_Proxy
{
	public static chara_story_condition_mast_VOs m_chara_story_condition_mast_VOs = null;

	private static bool m_tIsLoadFinish;

	public chara_story_condition_mast_Proxy()
	{
	}

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<chara_story_condition_mast_VOs>("chara_story_condition_mast_VOs", delegate(chara_story_condition_mast_VOs aValue)
		{
			chara_story_condition_mast_Proxy.m_chara_story_condition_mast_VOs = aValue;
			chara_story_condition_mast_Proxy.m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return chara_story_condition_mast_Proxy.m_tIsLoadFinish;
	}

	public static void Make()
	{
		if (chara_story_condition_mast_Proxy.m_chara_story_condition_mast_VOs == null)
		{
		}
	}

	/// <summary>
	/// Returns one row, the first whose scenario_id equals the argument, or null when none matches;
	/// later rows with the same scenario_id are never returned.
	/// </summary>
	public static chara_story_condition_mast_VO Get_chara_story_condition_mast_VOs_From_scenario_id(string a_scenario_id)
	{
		chara_story_condition_mast_Proxy.Make();
		for (int i = 0; i < chara_story_condition_mast_Proxy.m_chara_story_condition_mast_VOs.elements.Count; i++)
		{
			if (!(chara_story_condition_mast_Proxy.m_chara_story_condition_mast_VOs.elements[i].scenario_id != a_scenario_id))
			{
				return chara_story_condition_mast_Proxy.m_chara_story_condition_mast_VOs.elements[i];
			}
		}
		return null;
	}
}
