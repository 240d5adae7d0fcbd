/*
 * Keeps the enemy AI master table in static fields and finds a row by enemy id. The load callback
 * fills the table before it sets the flag, so once mfIsLoadFinish is true the lookup can read
 * elements.
 */
using UnityEngine;

public class enemy_ai_Proxy
{
	private static enemy_ai_VOs m_enemy_ai_VOs = null;
	private static bool m_tIsLoadFinish;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<enemy_ai_VOs>("enemy_ai_VOs", (aValue) => {
			m_enemy_ai_VOs = aValue;
			m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return m_tIsLoadFinish;
	}

	public static void Make()
	{
		if (m_enemy_ai_VOs == null)
		{
		}
	}

	public static enemy_ai_VOs Get_enemy_ai_VOs()
	{
		enemy_ai_Proxy.Make();
		return m_enemy_ai_VOs;
	}

	public static enemy_ai_VO GetEnemyAiMasterFromID(string a_enemy_id)
	{
		enemy_ai_Proxy.Make();
		// The first row whose enemy_id equals the argument is returned; null is returned when no
		// row matches.
		for (int i = 0; i < m_enemy_ai_VOs.elements.Count; i++)
		{
			if (m_enemy_ai_VOs.elements[i].enemy_id == a_enemy_id)
			{
				return m_enemy_ai_VOs.elements[i];;
			}
		}
		return null;
	}

}
