/*
 * Keeps the gacha group master table and finds a row by gacha_group_id. The load callback stores
 * the table before setting the flag mfIsLoadFinish returns, and the lookup needs the table in
 * place.
 */
using UnityEngine;

public class gacha_group_mast_proxy
{
	private static gacha_group_mast_VOs m_gacha_group_mast_VOs = null;
	private static bool m_tIsLoadFinish;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<gacha_group_mast_VOs>("gacha_group_mast_VOs", (aValue) => {
			m_gacha_group_mast_VOs = aValue;
			m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return m_tIsLoadFinish;
	}

	public static void Make()
	{
		if (m_gacha_group_mast_VOs == null)
		{
		}
	}

	public static gacha_group_mast_VOs Get_gacha_group_mast_VOs()
	{
		gacha_group_mast_proxy.Make();
		return m_gacha_group_mast_VOs;
	}

	public static gacha_group_mast_VO GetGachaGroupMasterFromID(string a_GachaGroupId)
	{
		gacha_group_mast_proxy.Make();
		// Uses an exact string match; the first matching row wins, and null is returned if none
		// match.
		for (int i = 0; i < m_gacha_group_mast_VOs.elements.Count; i++)
		{
			if (m_gacha_group_mast_VOs.elements[i].gacha_group_id == a_GachaGroupId)
			{
				return m_gacha_group_mast_VOs.elements[i];;
			}
		}
		return null;
	}

}
