/*
 * Keeps the gacha master table and finds a row by gacha_id, once the load callback has stored the
 * table and set the flag mfIsLoadFinish returns.
 */
using UnityEngine;

public class gacha_mast_Proxy
{
	private static gacha_mast_VOs m_gacha_mast_VOs = null;
	private static bool m_tIsLoadFinish;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<gacha_mast_VOs>("gacha_mast_VOs", (aValue) => {
			m_gacha_mast_VOs = aValue;
			m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return m_tIsLoadFinish;
	}

	public static void Make()
	{
		if (m_gacha_mast_VOs == null)
		{
		}
	}

	public static gacha_mast_VOs Get_gacha_mast_VOs()
	{
		gacha_mast_Proxy.Make();
		return m_gacha_mast_VOs;
	}

	public static gacha_mast_VO GetGachaMasterFromID(string a_GachaId)
	{
		gacha_mast_Proxy.Make();
		// Returns the first row whose gacha_id equals the argument, or null.
		for (int i = 0; i < m_gacha_mast_VOs.elements.Count; i++)
		{
			if (m_gacha_mast_VOs.elements[i].gacha_id == a_GachaId)
			{
				return m_gacha_mast_VOs.elements[i];;
			}
		}
		return null;
	}

}
