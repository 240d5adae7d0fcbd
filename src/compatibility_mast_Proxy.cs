/*
 * Loads the compatibility table and rebuilds from it a two-level dictionary keyed by
 * attack_element and then target_race that holds each bonus. The load callback builds the
 * dictionary before setting the finish flag, so a true mfIsLoadFinish means lookups see the full
 * table.
 */
using System.Collections.Generic;
using UnityEngine;

public class compatibility_mast_Proxy
{
	private static compatibility_mast_VOs m_compatibility_mast_VOs = null;

	private static bool m_tIsLoadFinish = false;

	private static Dictionary<string, Dictionary<string, float>> m_CompatibilityTable = new Dictionary<string, Dictionary<string, float>>();

	public compatibility_mast_Proxy()
	{
	}

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<compatibility_mast_VOs>("compatibility_mast_VOs", delegate(compatibility_mast_VOs aValue)
		{
			compatibility_mast_Proxy.m_compatibility_mast_VOs = aValue;
			compatibility_mast_Proxy.CreateCompatibilityTable();
			compatibility_mast_Proxy.m_tIsLoadFinish = true;
		});
	}

	/// <summary>
	/// Clears first so a repeated load leaves no entries from the earlier table. Rows (fire, beast,
	/// 1.5) and (fire, undead, 2) give {fire: {beast: 1.5, undead: 2}}; a repeated attack_element
	/// and target_race pair keeps the later row's bonus.
	/// </summary>
	private static void CreateCompatibilityTable()
	{
		compatibility_mast_Proxy.m_CompatibilityTable.Clear();
		for (int i = 0; i < compatibility_mast_Proxy.m_compatibility_mast_VOs.elements.Count; i++)
		{
			compatibility_mast_VO compatibility_mast_VO = compatibility_mast_Proxy.m_compatibility_mast_VOs.elements[i];
			Dictionary<string, float> dictionary;
			if (!compatibility_mast_Proxy.m_CompatibilityTable.TryGetValue(compatibility_mast_VO.attack_element, out dictionary))
			{
				dictionary = new Dictionary<string, float>();
				compatibility_mast_Proxy.m_CompatibilityTable[compatibility_mast_VO.attack_element] = dictionary;
			}
			dictionary[compatibility_mast_VO.target_race] = compatibility_mast_VO.bonus;
		}
	}

	public static bool mfIsLoadFinish()
	{
		return compatibility_mast_Proxy.m_tIsLoadFinish;
	}

	public static void Make()
	{
		if (compatibility_mast_Proxy.m_compatibility_mast_VOs == null)
		{
		}
	}

	/// <summary>
	/// Returns the inner dictionary held in the table, not a copy, so changes made by the caller
	/// alter later lookups; an unknown attack element gives null.
	/// </summary>
	public static Dictionary<string, float> GetRaceBonusList(string attackElement)
	{
		compatibility_mast_Proxy.Make();
		Dictionary<string, float> result;
		if (compatibility_mast_Proxy.m_CompatibilityTable.TryGetValue(attackElement, out result))
		{
			return result;
		}
		return null;
	}
}
