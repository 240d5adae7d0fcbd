/*
 * Loads the special skill level master table into a public static field and finds the row for a
 * character id. The table is held directly, and a separate flag reports completion; the flag is
 * set only after the field is assigned, so a true mfIsLoadFinish means the table is present.
 */
using UnityEngine;

public class chara_special_skill_level_mast_Proxy
{
	public static chara_special_skill_level_mast_VOs m_chara_special_skill_level_mast_VOs = null;

	private static bool m_tIsLoadFinish;

	public chara_special_skill_level_mast_Proxy()
	{
	}

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<chara_special_skill_level_mast_VOs>("chara_special_skill_level_mast_VOs", delegate(chara_special_skill_level_mast_VOs aValue)
		{
			chara_special_skill_level_mast_Proxy.m_chara_special_skill_level_mast_VOs = aValue;
			chara_special_skill_level_mast_Proxy.m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return chara_special_skill_level_mast_Proxy.m_tIsLoadFinish;
	}

	public static void Make()
	{
		if (chara_special_skill_level_mast_Proxy.m_chara_special_skill_level_mast_VOs == null)
		{
		}
	}

	/// <summary>
	/// Returns the first row whose chara_id equals the argument, or null; before loading the static
	/// field is null and the loop throws NullReferenceException.
	/// </summary>
	public static chara_special_skill_level_mast_VO Get_chara_special_skill_level_mast_VO_From_chara_id(string a_chara_id)
	{
		chara_special_skill_level_mast_Proxy.Make();
		for (int i = 0; i < chara_special_skill_level_mast_Proxy.m_chara_special_skill_level_mast_VOs.elements.Count; i++)
		{
			if (!(chara_special_skill_level_mast_Proxy.m_chara_special_skill_level_mast_VOs.elements[i].chara_id != a_chara_id))
			{
				return chara_special_skill_level_mast_Proxy.m_chara_special_skill_level_mast_VOs.elements[i];
			}
		}
		return null;
	}
}
