/*
 * Serves rows of a loaded difficulty master table, looked up by chapter id, quest id and
 * difficulty number. mfLoadAsync passes the table name to ResourceUtil.LoadExcelMasterAny. Its
 * callback creates the single instance and stores the loaded table on it, so a non-null instance
 * is the load-finished signal. Lookups scan the rows in table order. They must run only after
 * mfIsLoadFinish returns true, because before that the instance is null.
 */
using System.Collections.Generic;

public class battle_quest_dificality_mast_Proxy
{
	private static battle_quest_dificality_mast_Proxy singletonInstance;

	public battle_quest_dificality_mast_VOs m_battle_quest_dificality_VOs_local;

	/// <summary>
	/// Reads through the single instance, so before the load callback runs this getter throws
	/// NullReferenceException.
	/// </summary>
	public static battle_quest_dificality_mast_VOs m_battle_quest_dificality_VOs
	{
		get
		{
			return singletonInstance.m_battle_quest_dificality_VOs_local;
		}
	}

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<battle_quest_dificality_mast_VOs>("battle_quest_dificality_mast_VOs", delegate(battle_quest_dificality_mast_VOs aValue)
		{
			battle_quest_dificality_mast_Proxy.singletonInstance = new battle_quest_dificality_mast_Proxy();
			battle_quest_dificality_mast_Proxy.singletonInstance.m_battle_quest_dificality_VOs_local = aValue;
			battle_quest_dificality_mast_Proxy.singletonInstance.mfDebugParamSet();
		});
	}

	public static bool mfIsLoadFinish()
	{
		return battle_quest_dificality_mast_Proxy.singletonInstance != null;
	}

	private void mfDebugParamSet()
	{
	}

	public static void Make()
	{
		if (battle_quest_dificality_mast_Proxy.singletonInstance != null && battle_quest_dificality_mast_Proxy.m_battle_quest_dificality_VOs == null)
		{
		}
	}

	public static battle_quest_dificality_mast_VO Get_battle_quest_dificality_VO_From_id(string a_area_id, string a_quest_id, int dificality)
	{
		battle_quest_dificality_mast_Proxy.Make();
		return battle_quest_dificality_mast_Proxy.singletonInstance.Get_battle_quest_dificality_VO_From_id_local(a_area_id, a_quest_id, dificality);
	}

	/// <summary>
	/// Returns the first row whose chapter_id, quest_id and dificality all match, or null when none
	/// does; a_area_id is compared against chapter_id.
	/// </summary>
	public battle_quest_dificality_mast_VO Get_battle_quest_dificality_VO_From_id_local(string a_area_id, string a_quest_id, int dificality)
	{
		for (int i = 0; i < this.m_battle_quest_dificality_VOs_local.elements.Count; i++)
		{
			if (this.m_battle_quest_dificality_VOs_local.elements[i].chapter_id == a_area_id && this.m_battle_quest_dificality_VOs_local.elements[i].quest_id == a_quest_id && this.m_battle_quest_dificality_VOs_local.elements[i].dificality == dificality)
			{
				return this.m_battle_quest_dificality_VOs_local.elements[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Collects every row for this chapter and quest whatever its difficulty, in table order;
	/// returns an empty list, not null, when nothing matches.
	/// </summary>
	public static List<battle_quest_dificality_mast_VO> Get_battle_quest_dificality_VOs(string a_area_id, string a_quest_id)
	{
		List<battle_quest_dificality_mast_VO> list = new List<battle_quest_dificality_mast_VO>();
		for (int i = 0; i < battle_quest_dificality_mast_Proxy.m_battle_quest_dificality_VOs.elements.Count; i++)
		{
			if (battle_quest_dificality_mast_Proxy.m_battle_quest_dificality_VOs.elements[i].chapter_id == a_area_id && battle_quest_dificality_mast_Proxy.m_battle_quest_dificality_VOs.elements[i].quest_id == a_quest_id)
			{
				list.Add(battle_quest_dificality_mast_Proxy.m_battle_quest_dificality_VOs.elements[i]);
			}
		}
		return list;
	}
}
