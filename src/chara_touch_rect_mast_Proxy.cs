/*
 * Loads the character touch area table into a public static field and returns a character's rows
 * ordered by area_no. Each call filters the whole table into a new list and sorts it, so callers
 * get their own list while the row objects are shared with the table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class chara_touch_rect_mast_Proxy
{
	public static chara_touch_rect_mast_VOs m_chara_touch_rect_mast_VOs = null;

	private static bool m_tIsLoadFinish;

	public chara_touch_rect_mast_Proxy()
	{
	}

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<chara_touch_rect_mast_VOs>("chara_touch_rect_mast_VOs", delegate(chara_touch_rect_mast_VOs aValue)
		{
			chara_touch_rect_mast_Proxy.m_chara_touch_rect_mast_VOs = aValue;
			chara_touch_rect_mast_Proxy.m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return chara_touch_rect_mast_Proxy.m_tIsLoadFinish;
	}

	public static void Make()
	{
		if (chara_touch_rect_mast_Proxy.m_chara_touch_rect_mast_VOs == null)
		{
		}
	}

	public static List<chara_touch_rect_mast_VO> Get_chara_touch_rect_mast_VOs_From_chara_id(string a_chara_id)
	{
		chara_touch_rect_mast_Proxy.Make();
		List<chara_touch_rect_mast_VO> list = new List<chara_touch_rect_mast_VO>();
		for (int i = 0; i < chara_touch_rect_mast_Proxy.m_chara_touch_rect_mast_VOs.elements.Count; i++)
		{
			if (!(chara_touch_rect_mast_Proxy.m_chara_touch_rect_mast_VOs.elements[i].chara_id != a_chara_id))
			{
				list.Add(chara_touch_rect_mast_Proxy.m_chara_touch_rect_mast_VOs.elements[i]);
			}
		}
		// List.Sort is not stable, so rows sharing an area_no may come back in any order relative
		// to each other.
		list.Sort(new Comparison<chara_touch_rect_mast_VO>(chara_touch_rect_mast_Proxy.AscendingSortByAreaNo));
		return list;
	}

	/// <summary>
	/// Comparer for ascending area_no: a row with area_no 2 sorts before one with 5; equal numbers
	/// give 0.
	/// </summary>
	private static int AscendingSortByAreaNo(chara_touch_rect_mast_VO a, chara_touch_rect_mast_VO b)
	{
		if (a.area_no > b.area_no)
		{
			return 1;
		}
		if (a.area_no < b.area_no)
		{
			return -1;
		}
		return 0;
	}
}
