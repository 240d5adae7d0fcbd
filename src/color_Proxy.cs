/*
 * Loads the color master table into a private static field and exposes either the whole table or
 * the row for one chara_id.
 */
using UnityEngine;

public class color_Proxy
{
	private static color_VOs m_color_VOs = null;

	private static bool m_tIsLoadFinish;

	public color_Proxy()
	{
	}

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<color_VOs>("color_VOs", delegate(color_VOs aValue)
		{
			color_Proxy.m_color_VOs = aValue;
			color_Proxy.m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return color_Proxy.m_tIsLoadFinish;
	}

	public static void Make()
	{
		if (color_Proxy.m_color_VOs == null)
		{
		}
	}

	/// <summary>
	/// Returns the stored table object itself, which is null until the load callback has run.
	/// </summary>
	public static color_VOs Get_color_VOs()
	{
		color_Proxy.Make();
		return color_Proxy.m_color_VOs;
	}

	/// <summary>
	/// Returns the first row with an equal chara_id, or null when none matches.
	/// </summary>
	public static color_VO GetColorMasterFromID(string a_chara_id)
	{
		color_Proxy.Make();
		for (int i = 0; i < color_Proxy.m_color_VOs.elements.Count; i++)
		{
			if (!(color_Proxy.m_color_VOs.elements[i].chara_id != a_chara_id))
			{
				return color_Proxy.m_color_VOs.elements[i];
			}
		}
		return null;
	}
}
