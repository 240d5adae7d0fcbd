/*
 * Stores the soul sheet master table in a static instance and answers two queries: the single row
 * for a character and sheet number, and all rows for a character. The instance is created in the
 * load callback, which is also what mfIsLoadFinish checks, and both queries read through it, so
 * they must run only after loading.
 */
using System.Collections.Generic;
using UnityEngine;

public class chara_soul_sheet_mast_Proxy
{
	private static chara_soul_sheet_mast_Proxy singletonInstance;

	public chara_soul_sheet_mast_VOs m_chara_soul_sheet_mast_VOs_local;

	public chara_soul_sheet_mast_Proxy()
	{
	}

	public static chara_soul_sheet_mast_VOs m_chara_soul_sheet_mast_VOs
	{
		get
		{
			return chara_soul_sheet_mast_Proxy.singletonInstance.m_chara_soul_sheet_mast_VOs_local;
		}
	}

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<chara_soul_sheet_mast_VOs>("chara_soul_sheet_mast_VOs", delegate(chara_soul_sheet_mast_VOs aValue)
		{
			chara_soul_sheet_mast_Proxy.singletonInstance = new chara_soul_sheet_mast_Proxy();
			chara_soul_sheet_mast_Proxy.singletonInstance.m_chara_soul_sheet_mast_VOs_local = aValue;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return chara_soul_sheet_mast_Proxy.singletonInstance != null;
	}

	public static void Make()
	{
		if (chara_soul_sheet_mast_Proxy.m_chara_soul_sheet_mast_VOs == null)
		{
		}
	}

	/// <summary>
	/// Needs both chara_id and sheet_id to match; sheet_id and the argument are widened to long
	/// before comparing. The first matching row is returned, or null when none matches.
	/// </summary>
	public static chara_soul_sheet_mast_VO Get_chara_soul_sheet_mast_VO(string a_chara_id, int a_sheet_id)
	{
		chara_soul_sheet_mast_Proxy.Make();
		for (int i = 0; i < chara_soul_sheet_mast_Proxy.m_chara_soul_sheet_mast_VOs.elements.Count; i++)
		{
			if (!(chara_soul_sheet_mast_Proxy.m_chara_soul_sheet_mast_VOs.elements[i].chara_id != a_chara_id) && (long)((ulong)chara_soul_sheet_mast_Proxy.m_chara_soul_sheet_mast_VOs.elements[i].sheet_id) == (long)a_sheet_id)
			{
				return chara_soul_sheet_mast_Proxy.m_chara_soul_sheet_mast_VOs.elements[i];
			}
		}
		return null;
	}

	public static List<chara_soul_sheet_mast_VO> Get_chara_soul_sheet_mast_VOs(string a_chara_id)
	{
		chara_soul_sheet_mast_Proxy.Make();
		return chara_soul_sheet_mast_Proxy.singletonInstance.Get_chara_soul_sheet_mast_VOs_local(a_chara_id);
	}

	/// <summary>
	/// Gathers all rows for the character in table order without sorting; no match gives an empty
	/// list.
	/// </summary>
	public List<chara_soul_sheet_mast_VO> Get_chara_soul_sheet_mast_VOs_local(string a_chara_id)
	{
		List<chara_soul_sheet_mast_VO> list = new List<chara_soul_sheet_mast_VO>();
		for (int i = 0; i < this.m_chara_soul_sheet_mast_VOs_local.elements.Count; i++)
		{
			if (!(this.m_chara_soul_sheet_mast_VOs_local.elements[i].chara_id != a_chara_id))
			{
				list.Add(this.m_chara_soul_sheet_mast_VOs_local.elements[i]);
			}
		}
		return list;
	}
}
