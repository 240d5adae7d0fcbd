/*
 * Loads the character voice table into a public static field and picks voice rows for a character
 * by voice id and trust level. Each query filters rows by chara_id, then by membership in the
 * given voice id list, and drops rows for which CheckAppleFlag returns true. The single-row query
 * then takes the highest trust level at or below the given one from a descending sort, and the
 * list query returns every row at that level. The array overloads copy the ids into a List and
 * forward to the List versions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class chara_voice_mast_Proxy
{
	public static chara_voice_mast_VOs m_chara_voice_mast_VOs = null;

	private static bool m_tIsLoadFinish;

	public chara_voice_mast_Proxy()
	{
	}

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<chara_voice_mast_VOs>("chara_voice_mast_VOs", delegate(chara_voice_mast_VOs aValue)
		{
			chara_voice_mast_Proxy.m_chara_voice_mast_VOs = aValue;
			chara_voice_mast_Proxy.m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return chara_voice_mast_Proxy.m_tIsLoadFinish;
	}

	public static void Make()
	{
		if (chara_voice_mast_Proxy.m_chara_voice_mast_VOs == null)
		{
		}
	}

	/// <summary>
	/// Returns all rows for the character in table order, without the voice id or flag filters.
	/// </summary>
	public static List<chara_voice_mast_VO> Get_chara_voice_mast_VOs_From_chara_id(string a_chara_id)
	{
		chara_voice_mast_Proxy.Make();
		List<chara_voice_mast_VO> list = new List<chara_voice_mast_VO>();
		for (int i = 0; i < chara_voice_mast_Proxy.m_chara_voice_mast_VOs.elements.Count; i++)
		{
			if (!(chara_voice_mast_Proxy.m_chara_voice_mast_VOs.elements[i].chara_id != a_chara_id))
			{
				list.Add(chara_voice_mast_Proxy.m_chara_voice_mast_VOs.elements[i]);
			}
		}
		return list;
	}

	public static chara_voice_mast_VO Get_chara_voice_mast_VO_From_TrustLevel(string a_chara_id, int a_trust_lv, string[] a_voice_ids)
	{
		List<string> list = new List<string>();
		// AddRange throws ArgumentNullException when a_voice_ids is null.
		list.AddRange(a_voice_ids);
		return chara_voice_mast_Proxy.Get_chara_voice_mast_VO_From_TrustLevel(a_chara_id, a_trust_lv, list);
	}

	public static chara_voice_mast_VO Get_chara_voice_mast_VO_From_TrustLevel(string a_chara_id, int a_trust_lv, List<string> a_voice_ids)
	{
		chara_voice_mast_Proxy.Make();
		List<chara_voice_mast_VO> list = new List<chara_voice_mast_VO>();
		for (int i = 0; i < chara_voice_mast_Proxy.m_chara_voice_mast_VOs.elements.Count; i++)
		{
			if (!(chara_voice_mast_Proxy.m_chara_voice_mast_VOs.elements[i].chara_id != a_chara_id))
			{
				if (a_voice_ids.Contains(chara_voice_mast_Proxy.m_chara_voice_mast_VOs.elements[i].voice_id))
				{
					if (!chara_voice_mast_Proxy.CheckAppleFlag(chara_voice_mast_Proxy.m_chara_voice_mast_VOs.elements[i]))
					{
						list.Add(chara_voice_mast_Proxy.m_chara_voice_mast_VOs.elements[i]);
					}
				}
			}
		}
		// After sorting from highest to lowest trust_level, the first row at or below a_trust_lv
		// is the highest eligible one: levels [5,3,1] with a_trust_lv 4 give the row at 3.
		list.Sort(new Comparison<chara_voice_mast_VO>(chara_voice_mast_Proxy.DecendingSortByTrustLevel));
		// If no row is at or below a_trust_lv, index stays 0 and the highest-level row is
		// returned. With no candidates at all, null is returned.
		if (list.Count == 0)
		{
			return null;
		}
		int index = 0;
		for (int j = 0; j < list.Count; j++)
		{
			if ((long)((ulong)list[j].trust_level) <= (long)a_trust_lv)
			{
				index = j;
				break;
			}
		}
		return list[index];
	}

	public static List<chara_voice_mast_VO> Get_chara_voice_mast_VOs_From_TrustLevel(string a_chara_id, int a_trust_lv, string[] a_voice_ids)
	{
		List<string> list = new List<string>();
		list.AddRange(a_voice_ids);
		return chara_voice_mast_Proxy.Get_chara_voice_mast_VOs_From_TrustLevel(a_chara_id, a_trust_lv, list);
	}

	public static List<chara_voice_mast_VO> Get_chara_voice_mast_VOs_From_TrustLevel(string a_chara_id, int a_trust_lv, List<string> a_voice_ids)
	{
		chara_voice_mast_Proxy.Make();
		// list holds each distinct trust_level among the kept rows; list2 holds the kept rows
		// themselves.
		List<uint> list = new List<uint>();
		List<chara_voice_mast_VO> list2 = new List<chara_voice_mast_VO>();
		for (int i = 0; i < chara_voice_mast_Proxy.m_chara_voice_mast_VOs.elements.Count; i++)
		{
			if (!(chara_voice_mast_Proxy.m_chara_voice_mast_VOs.elements[i].chara_id != a_chara_id))
			{
				if (a_voice_ids.Contains(chara_voice_mast_Proxy.m_chara_voice_mast_VOs.elements[i].voice_id))
				{
					if (!chara_voice_mast_Proxy.CheckAppleFlag(chara_voice_mast_Proxy.m_chara_voice_mast_VOs.elements[i]))
					{
						list2.Add(chara_voice_mast_Proxy.m_chara_voice_mast_VOs.elements[i]);
						if (!list.Contains(chara_voice_mast_Proxy.m_chara_voice_mast_VOs.elements[i].trust_level))
						{
							list.Add(chara_voice_mast_Proxy.m_chara_voice_mast_VOs.elements[i].trust_level);
						}
					}
				}
			}
		}
		List<chara_voice_mast_VO> list3 = new List<chara_voice_mast_VO>();
		// The chosen level is the highest collected level not above a_trust_lv, whatever the
		// table order. With levels [3,1] and a_trust_lv 5 it ends as 3. If
		// none qualify it stays 0.
		int num = 0;
		for (int j = 0; j < list.Count; j++)
		{
			if ((int)list[j] <= a_trust_lv && (int)list[j] > num)
			{
				num = (int)list[j];
			}
		}
		// Keeps every candidate at the chosen level, so several voices sharing that level are all
		// returned. If the level stayed 0, only rows with trust_level 0 are returned, or an empty
		// list if there are none.
		for (int k = 0; k < list2.Count; k++)
		{
			if ((long)((ulong)list2[k].trust_level) == (long)num)
			{
				list3.Add(list2[k]);
			}
		}
		return list3;
	}

	/// <summary>
	/// Orders higher trust_level first: 5 before 3; equal levels compare as 0.
	/// </summary>
	private static int DecendingSortByTrustLevel(chara_voice_mast_VO a, chara_voice_mast_VO b)
	{
		if (a.trust_level < b.trust_level)
		{
			return 1;
		}
		if (a.trust_level > b.trust_level)
		{
			return -1;
		}
		return 0;
	}

	/// <summary>
	/// Returns true only when the row's apple_flg is 0 and SVO.common_defines.apple_flag is true;
	/// callers skip rows where this is true, so with that setting false every row passes.
	/// </summary>
	private static bool CheckAppleFlag(chara_voice_mast_VO a_mast)
	{
		bool apple_flag = true;
		return a_mast.apple_flg == 0u && SVO.common_defines.apple_flag == apple_flag;
	}
}
