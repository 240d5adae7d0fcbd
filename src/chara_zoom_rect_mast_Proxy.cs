/*
 * Loads the character zoom area table into a public static field and returns a character's rows
 * sorted by area_no, with a flag that turns true once the callback has stored the table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class chara_zoom_rect_mast_Proxy
{
	public static chara_zoom_rect_mast_VOs m_chara_zoom_rect_mast_VOs = null;

	private static bool m_tIsLoadFinish;

	public chara_zoom_rect_mast_Proxy()
	{
	}

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<chara_zoom_rect_mast_VOs>("chara_zoom_rect_mast_VOs", delegate(chara_zoom_rect_mast_VOs aValue)
		{
			chara_zoom_rect_mast_Proxy.m_chara_zoom_rect_mast_VOs = aValue;
			chara_zoom_rect_mast_Proxy.m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return chara_zoom_rect_mast_Proxy.m_tIsLoadFinish;
	}

	public static void Make()
	{
		if (chara_zoom_rect_mast_Proxy.m_chara_zoom_rect_mast_VOs == null)
		{
		}
	}

	/// <summary>
	/// Builds a new list on each call from the rows with an equal chara_id, then sorts it ascending
	/// by area_no; no match gives an empty list. List.Sort is not stable, so rows with equal
	/// area_no have no fixed relative order.
	/// </summary>
	public static List<chara_zoom_rect_mast_VO> Get_chara_zoom_rect_mast_VOs_From_chara_id(string a_chara_id)
	{
		chara_zoom_rect_mast_Proxy.Make();
		List<chara_zoom_rect_mast_VO> list = new List<chara_zoom_rect_mast_VO>();
		for (int i = 0; i < chara_zoom_rect_mast_Proxy.m_chara_zoom_rect_mast_VOs.elements.Count; i++)
		{
			if (!(chara_zoom_rect_mast_Proxy.m_chara_zoom_rect_mast_VOs.elements[i].chara_id != a_chara_id))
			{
				list.Add(chara_zoom_rect_mast_Proxy.m_chara_zoom_rect_mast_VOs.elements[i]);
			}
		}
		list.Sort(new Comparison<chara_zoom_rect_mast_VO>(chara_zoom_rect_mast_Proxy.AscendingSortByAreaNo));
		return list;
	}

	/// <summary>
	/// Example: area_no 1 compared with 4 gives -1, putting 1 first.
	/// </summary>
	private static int AscendingSortByAreaNo(chara_zoom_rect_mast_VO a, chara_zoom_rect_mast_VO b)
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
