/*
 * Keeps the motion table in static fields filled by the load callback and finds a motion row by
 * character id. Get_motion_VOs returns null before load; GetMotionMasterFromID then throws
 * NullReferenceException.
 */
using UnityEngine;

public class motion_Proxy
{
	private static motion_VOs m_motion_VOs = null;
	private static bool m_tIsLoadFinish;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<motion_VOs>("motion_VOs", (aValue) => {
			m_motion_VOs = aValue;
			m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return m_tIsLoadFinish;
	}

	public static void Make()
	{
		if (m_motion_VOs == null)
		{
		}
	}

	public static motion_VOs Get_motion_VOs()
	{
		motion_Proxy.Make();
		return m_motion_VOs;
	}

	/// <summary>
	/// Returns only the first row with the chara_id, or null.
	/// </summary>
	public static motion_VO GetMotionMasterFromID(string a_chara_id)
	{
		motion_Proxy.Make();
		for (int i = 0; i < m_motion_VOs.elements.Count; i++)
		{
			if (m_motion_VOs.elements[i].chara_id == a_chara_id)
			{
				return m_motion_VOs.elements[i];;
			}
		}
		return null;
	}

}
