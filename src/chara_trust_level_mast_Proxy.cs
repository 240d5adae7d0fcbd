/*
 * Loads the trust level master table into a public static field and finds the row for a given
 * trust level and table type, with a flag that turns true after the callback stores the table.
 */
using UnityEngine;

public class chara_trust_level_mast_Proxy
{
	public static chara_trust_level_mast_VOs m_chara_trust_level_mast_VOs = null;

	private static bool m_tIsLoadFinish;

	public chara_trust_level_mast_Proxy()
	{
	}

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<chara_trust_level_mast_VOs>("chara_trust_level_mast_VOs", delegate(chara_trust_level_mast_VOs aValue)
		{
			chara_trust_level_mast_Proxy.m_chara_trust_level_mast_VOs = aValue;
			chara_trust_level_mast_Proxy.m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return chara_trust_level_mast_Proxy.m_tIsLoadFinish;
	}

	public static void Make()
	{
		if (chara_trust_level_mast_Proxy.m_chara_trust_level_mast_VOs == null)
		{
		}
	}

	/// <summary>
	/// Both trust_level and table_type must match; trust_level and level are widened to long before
	/// comparison. The first match is returned, null otherwise, so level 3 with table_type "A"
	/// picks the first row holding 3 and "A".
	/// </summary>
	public static chara_trust_level_mast_VO Get_chara_trust_level_mast_VOs_From_TrustLevel(int level, string table_type)
	{
		chara_trust_level_mast_Proxy.Make();
		for (int i = 0; i < chara_trust_level_mast_Proxy.m_chara_trust_level_mast_VOs.elements.Count; i++)
		{
			if ((long)((ulong)chara_trust_level_mast_Proxy.m_chara_trust_level_mast_VOs.elements[i].trust_level) == (long)level && chara_trust_level_mast_Proxy.m_chara_trust_level_mast_VOs.elements[i].table_type == table_type)
			{
				return chara_trust_level_mast_Proxy.m_chara_trust_level_mast_VOs.elements[i];
			}
		}
		return null;
	}
}
