/*
 * Holds the character master table in one static instance and answers lookups by character id,
 * costume id and group id, each a linear scan of its elements list. The load callback creates the
 * instance, stores the table and then rewrites each row's chara_rubi_name. mfIsLoadFinish turns
 * true once the instance exists. Every lookup reads the table through the static accessor, so
 * callers must wait for mfIsLoadFinish before querying.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class chara_mast_Proxy
{
	private static chara_mast_Proxy singletonInstance;

	public chara_mast_VOs m_chara_mast_VOs_local;

	public chara_mast_Proxy()
	{
	}

	/// <summary>
	/// Reads through singletonInstance, which stays null until the load callback runs; any read
	/// before then throws NullReferenceException.
	/// </summary>
	public static chara_mast_VOs m_chara_mast_VOs
	{
		get
		{
			return chara_mast_Proxy.singletonInstance.m_chara_mast_VOs_local;
		}
	}

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<chara_mast_VOs>("chara_mast_VOs", delegate(chara_mast_VOs aValue)
		{
			// The instance is created and given the table before UpdateVOs runs, because UpdateVOs
			// reads the rows through the static accessor that dereferences singletonInstance.
			chara_mast_Proxy.singletonInstance = new chara_mast_Proxy();
			chara_mast_Proxy.singletonInstance.m_chara_mast_VOs_local = aValue;
			chara_mast_Proxy.UpdateVOs();
		});
	}

	public static bool mfIsLoadFinish()
	{
		return chara_mast_Proxy.singletonInstance != null;
	}

	public static void Make()
	{
		if (chara_mast_Proxy.m_chara_mast_VOs == null)
		{
		}
	}

	/// <summary>
	/// Returns the first row whose chara_id equals the argument by ordinal string comparison; later
	/// duplicates are never reached, and null is returned when nothing matches.
	/// </summary>
	public static chara_mast_VO Get_chara_mast_VO_From_chara_id(string a_chara_id)
	{
		chara_mast_Proxy.Make();
		for (int i = 0; i < chara_mast_Proxy.m_chara_mast_VOs.elements.Count; i++)
		{
			if (!(chara_mast_Proxy.m_chara_mast_VOs.elements[i].chara_id != a_chara_id))
			{
				return chara_mast_Proxy.m_chara_mast_VOs.elements[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Matches with costume_id.Contains instead of equality and returns the first such row, or
	/// null.
	/// </summary>
	public static chara_mast_VO Get_chara_mast_VOd_From_cos_id(string a_costume_id)
	{
		chara_mast_Proxy.Make();
		for (int i = 0; i < chara_mast_Proxy.m_chara_mast_VOs.elements.Count; i++)
		{
			if (chara_mast_Proxy.m_chara_mast_VOs.elements[i].costume_id.Contains(a_costume_id))
			{
				return chara_mast_Proxy.m_chara_mast_VOs.elements[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Same scan as Get_chara_mast_VOd_From_cos_id but yields only the matching row's chara_id, or
	/// null.
	/// </summary>
	public static string Get_chara_id_From_cos_id(string a_costume_id)
	{
		chara_mast_Proxy.Make();
		for (int i = 0; i < chara_mast_Proxy.m_chara_mast_VOs.elements.Count; i++)
		{
			if (chara_mast_Proxy.m_chara_mast_VOs.elements[i].costume_id.Contains(a_costume_id))
			{
				return chara_mast_Proxy.m_chara_mast_VOs.elements[i].chara_id;
			}
		}
		return null;
	}

	/// <summary>
	/// Collects every row with an equal chara_group_id in table order; an unknown group gives an
	/// empty list, not null.
	/// </summary>
	public static List<chara_mast_VO> Get_chara_mast_VOs_From_chara_group_id(string a_chara_group_id)
	{
		List<chara_mast_VO> list = new List<chara_mast_VO>();
		chara_mast_Proxy.Make();
		for (int i = 0; i < chara_mast_Proxy.m_chara_mast_VOs.elements.Count; i++)
		{
			if (!(chara_mast_Proxy.m_chara_mast_VOs.elements[i].chara_group_id != a_chara_group_id))
			{
				list.Add(chara_mast_Proxy.m_chara_mast_VOs.elements[i]);
			}
		}
		return list;
	}

	public static List<string> Get_chara_ids_From_chara_group_id(string a_chara_group_id)
	{
		List<string> list = new List<string>();
		chara_mast_Proxy.Make();
		for (int i = 0; i < chara_mast_Proxy.m_chara_mast_VOs.elements.Count; i++)
		{
			if (!(chara_mast_Proxy.m_chara_mast_VOs.elements[i].chara_group_id != a_chara_group_id))
			{
				list.Add(chara_mast_Proxy.m_chara_mast_VOs.elements[i].chara_id);
			}
		}
		return list;
	}

	private static bool IsHasBuffType(string chara_id, string buffName)
	{
		chara_mast_VO chara_mast_VO = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(chara_id);
		string[] array = chara_mast_VO.buff.Split(new char[]
		{
			','
		});
		for (int i = 0; i < array.Length; i++)
		{
			string[] array2 = array[i].Split(new char[]
			{
				':'
			});
			if (array2[0] == buffName)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Example: chara_kana "abc" and chara_name "Name" give "&lt;r=abc&gt;Name&lt;/r&gt;".
	/// </summary>
	private static void UpdateVOs()
	{
		for (int i = 0; i < chara_mast_Proxy.m_chara_mast_VOs.elements.Count; i++)
		{
			// Rebuilds chara_rubi_name from chara_kana and chara_name for every row on each load,
			// overwriting whatever the table held.
			chara_mast_Proxy.m_chara_mast_VOs.elements[i].chara_rubi_name = "<r=" + chara_mast_Proxy.m_chara_mast_VOs.elements[i].chara_kana + ">" + chara_mast_Proxy.m_chara_mast_VOs.elements[i].chara_name + "</r>";
		}
	}
}
