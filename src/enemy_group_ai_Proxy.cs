/*
 * Keeps the enemy group AI master table and finds a row by its integer id. The table field is
 * public, so other code can read or replace it directly. Queries assume the load callback has
 * already filled it.
 */
using UnityEngine;

public class enemy_group_ai_Proxy
{
	public static enemy_group_ai_VOs m_enemy_group_ai_VOs = null;
	private static bool m_tIsLoadFinish;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<enemy_group_ai_VOs>("enemy_group_ai_VOs", (aValue) => {
			enemy_group_ai_Proxy.m_enemy_group_ai_VOs = aValue;
			enemy_group_ai_Proxy.m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return m_tIsLoadFinish;
	}

	public static void Make()
	{
		if (m_enemy_group_ai_VOs == null)
		{
		}
	}

	public static enemy_group_ai_VOs Get_enemy_group_ai_VOs()
	{
		enemy_group_ai_Proxy.Make();
		return m_enemy_group_ai_VOs;
	}

	public static enemy_group_ai_VO GetEnemyAiMasterFromID(int a_id)
	{
		enemy_group_ai_Proxy.Make();
		// Compares int ids and returns the first match in list order, or null if there is none.
		for (int i = 0; i < m_enemy_group_ai_VOs.elements.Count; i++)
		{
			if (m_enemy_group_ai_VOs.elements[i].id == a_id)
			{
				return m_enemy_group_ai_VOs.elements[i];;
			}
		}
		return null;
	}

}
