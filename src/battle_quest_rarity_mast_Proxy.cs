/*
 * Serves rows of a loaded rarity master table, each identified by chapter, quest, difficulty and
 * rarity. As in the singleton-style proxies, the load callback creates the instance and stores the
 * table on it, and mfIsLoadFinish checks that the instance exists. Each static method forwards to
 * an instance method that scans the rows in table order. Calls made before loading completes
 * therefore throw NullReferenceException on the null instance.
 */
using System.Collections.Generic;

public class battle_quest_rarity_mast_Proxy
{
	private static battle_quest_rarity_mast_Proxy singletonInstance;

	public battle_quest_rarity_mast_VOs m_battle_quest_rarity_VOs_local;

	/// <summary>
	/// Static view of the instance's table; it dereferences the instance, so it is usable only
	/// after load.
	/// </summary>
	public static battle_quest_rarity_mast_VOs m_battle_quest_rarity_VOs
	{
		get
		{
			return battle_quest_rarity_mast_Proxy.singletonInstance.m_battle_quest_rarity_VOs_local;
		}
	}

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<battle_quest_rarity_mast_VOs>("battle_quest_rarity_mast_VOs", delegate(battle_quest_rarity_mast_VOs aValue)
		{
			battle_quest_rarity_mast_Proxy.singletonInstance = new battle_quest_rarity_mast_Proxy();
			battle_quest_rarity_mast_Proxy.singletonInstance.m_battle_quest_rarity_VOs_local = aValue;
			battle_quest_rarity_mast_Proxy.singletonInstance.mfDebugParamSet();
		});
	}

	public static bool mfIsLoadFinish()
	{
		return battle_quest_rarity_mast_Proxy.singletonInstance != null;
	}

	private void mfDebugParamSet()
	{
	}

	public static void Make()
	{
		if (battle_quest_rarity_mast_Proxy.singletonInstance != null && battle_quest_rarity_mast_Proxy.m_battle_quest_rarity_VOs == null)
		{
		}
	}

	public static battle_quest_rarity_mast_VO Get_battle_quest_rarity_VO_From_id(string chapter_id, string quest_id, int dificality, int rarity)
	{
		battle_quest_rarity_mast_Proxy.Make();
		return battle_quest_rarity_mast_Proxy.singletonInstance.Get_battle_quest_rarity_VO_From_id_local(chapter_id, quest_id, dificality, rarity);
	}

	/// <summary>
	/// Returns the first row matching all four keys, or null when no row does.
	/// </summary>
	public battle_quest_rarity_mast_VO Get_battle_quest_rarity_VO_From_id_local(string chapter_id, string quest_id, int dificality, int rarity)
	{
		for (int i = 0; i < this.m_battle_quest_rarity_VOs_local.elements.Count; i++)
		{
			if (this.m_battle_quest_rarity_VOs_local.elements[i].chapter_id == chapter_id && this.m_battle_quest_rarity_VOs_local.elements[i].quest_id == quest_id && this.m_battle_quest_rarity_VOs_local.elements[i].dificality == dificality && this.m_battle_quest_rarity_VOs_local.elements[i].rarity == rarity)
			{
				return this.m_battle_quest_rarity_VOs_local.elements[i];
			}
		}
		return null;
	}

	public static List<int> Get_battle_quest_rarity_List_From_id(string chapter_id, string quest_id, int dificality)
	{
		battle_quest_rarity_mast_Proxy.Make();
		return battle_quest_rarity_mast_Proxy.singletonInstance.Get_battle_quest_rarity_List_From_id_local(chapter_id, quest_id, dificality);
	}

	/// <summary>
	/// Lists the rarity value of each row matching chapter, quest and difficulty, in table order.
	/// Example: rows with rarities 3, 1, 3 under that key yield [3, 1, 3], keeping duplicates
	/// without sorting. No match gives an empty list.
	/// </summary>
	public List<int> Get_battle_quest_rarity_List_From_id_local(string chapter_id, string quest_id, int dificality)
	{
		List<int> list = new List<int>();
		for (int i = 0; i < this.m_battle_quest_rarity_VOs_local.elements.Count; i++)
		{
			if (this.m_battle_quest_rarity_VOs_local.elements[i].chapter_id == chapter_id && this.m_battle_quest_rarity_VOs_local.elements[i].quest_id == quest_id && this.m_battle_quest_rarity_VOs_local.elements[i].dificality == dificality)
			{
				list.Add(this.m_battle_quest_rarity_VOs_local.elements[i].rarity);
			}
		}
		return list;
	}
}
