/*
 * Keeps the attack table in static fields filled by the load callback, which stores the table
 * before setting the finish flag. Get_attack_VOs returns null before load, while
 * GetAttackMasterFromID then throws NullReferenceException.
 */
using UnityEngine;

public class attack_Proxy{
	private static attack_VOs m_attack_VOs = null;
	private static bool m_tIsLoadFinish = false;
	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<attack_VOs>("attack_VOs", delegate(attack_VOs aValue)
		{
			m_attack_VOs = aValue;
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
		if(m_attack_VOs == null)
		{
		}
	}
	public static attack_VOs Get_attack_VOs()
	{
		Make();
		return m_attack_VOs;
	}

	/// <summary>
	/// Returns the first row for the character id, or null.
	/// </summary>
	public static attack_VO GetAttackMasterFromID(string a_chara_id)
	{
		Make();
		for(int tCnt = 0 ; tCnt < m_attack_VOs.elements.Count ; tCnt++)
		{
			if(m_attack_VOs.elements[tCnt].chara_id == a_chara_id)
				return m_attack_VOs.elements[tCnt];
		}
		return null;
	}
}
