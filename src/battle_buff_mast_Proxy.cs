/*
 * Keeps the battle buff table in static fields filled by the load callback and finds a buff row by
 * id; the table field is public and starts null.
 */
using UnityEngine;

public class battle_buff_mast_Proxy{
	public static battle_buff_mast_VOs m_battle_buff_mast_VOs = null;
	private static bool m_tIsLoadFinish = false;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<battle_buff_mast_VOs>("battle_buff_mast_VOs", delegate(battle_buff_mast_VOs aValue)
		{
			m_battle_buff_mast_VOs = aValue;
			m_tIsLoadFinish = true;
		}
		);
	}

	public static bool mfIsLoadFinish()
	{
		return m_tIsLoadFinish;
	}

	public static void Make()
	{
		if(m_battle_buff_mast_VOs == null)
		{
		}
	}

	/// <summary>
	/// Returns the first row whose id matches, or null; the scan throws NullReferenceException if
	/// the table is not loaded.
	/// </summary>
	public static battle_buff_mast_VO Get_buff_mast_VO_From_id(string a_buff_id , bool assert =false)
	{
		Make();
		for(int tCnt = 0 ; tCnt < m_battle_buff_mast_VOs.elements.Count ; tCnt++)
		{
			if(m_battle_buff_mast_VOs.elements[tCnt].id == a_buff_id) return m_battle_buff_mast_VOs.elements[tCnt];
		}
		return null;
	}
}
