/*
 * Keeps the gacha control master table and resolves a gacha_control_id either to its row or to its
 * name. Lookups assume the load callback has stored the table, which mfIsLoadFinish reports.
 */
using UnityEngine;

public class gacha_control_mast_Proxy
{
	private static gacha_control_mast_VOs m_gacha_control_mast_VOs = null;
	private static bool m_tIsLoadFinish;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<gacha_control_mast_VOs>("gacha_control_mast_VOs", (aValue) => {
			m_gacha_control_mast_VOs = aValue;
			m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return m_tIsLoadFinish;
	}

	public static void Make()
	{
		if (m_gacha_control_mast_VOs == null)
		{
		}
	}

	public static gacha_control_mast_VOs Get_gacha_control_mast_VOs()
	{
		gacha_control_mast_Proxy.Make();
		return m_gacha_control_mast_VOs;
	}

	public static gacha_control_mast_VO GetGachaControlMasterFromID(string a_GachaGroupId)
	{
		gacha_control_mast_Proxy.Make();
		for (int i = 0; i < m_gacha_control_mast_VOs.elements.Count; i++)
		{
			// The argument is compared with gacha_control_id; the first match wins, or null is
			// returned.
			if (m_gacha_control_mast_VOs.elements[i].gacha_control_id == a_GachaGroupId)
			{
				return m_gacha_control_mast_VOs.elements[i];;
			}
		}
		return null;
	}

	public static string GetGachaNameFromID(string a_GachaControlId)
	{
		gacha_control_mast_Proxy.Make();
		for (int i = 0; i < m_gacha_control_mast_VOs.elements.Count; i++)
		{
			if (m_gacha_control_mast_VOs.elements[i].gacha_control_id == a_GachaControlId)
			{
				// Returns the name of the first matching row. A null result means either no row
				// matched or that row's name is null.
				return m_gacha_control_mast_VOs.elements[i].name;
			}
		}
		return null;
	}

}
