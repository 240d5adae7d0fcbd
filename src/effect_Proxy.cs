/*
 * Keeps the effect master table in static fields and finds rows by character id. The callback
 * given to ResourceUtil.LoadExcelMasterAny stores the table and then sets the flag that
 * mfIsLoadFinish reports, so query only after that flag is true.
 */
using UnityEngine;

public class effect_Proxy
{
	private static effect_VOs m_effect_VOs = null;
	private static bool m_tIsLoadFinish;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<effect_VOs>("effect_VOs", (aValue) => {
			effect_Proxy.m_effect_VOs = aValue;
			effect_Proxy.m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return m_tIsLoadFinish;
	}

	public static void Make()
	{
		if (m_effect_VOs == null)
		{
		}
	}

	public static effect_VOs Get_effect_VOs()
	{
		effect_Proxy.Make();
		return m_effect_VOs;
	}

	public static effect_VO GetEffectMasterFromID(string a_chara_id)
	{
		effect_Proxy.Make();
		// Scans in list order: the first row with a matching chara_id wins, and null is returned
		// if none match.
		for (int i = 0; i < m_effect_VOs.elements.Count; i++)
		{
			if (m_effect_VOs.elements[i].chara_id == a_chara_id)
			{
				return m_effect_VOs.elements[i];;
			}
		}
		return null;
	}

}
