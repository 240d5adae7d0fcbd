/*
 * Serves rows of a loaded quest master table keyed by chapter id and quest id, and derives a
 * quest's chapter and its position within that chapter. The ResourceUtil.LoadExcelMasterAny
 * callback creates the single instance and stores the table on it, and mfIsLoadFinish reports
 * whether that instance exists. The static lookups read the table through the
 * m_battle_quest_mast_VOs getter, so loading must have finished first. Each search is a linear
 * scan in table order where the first match wins.
 */
using System.Collections.Generic;

public class battle_quest_mast_Proxy
{
	/// <summary>
	/// Single-letter battle type codes; the lookups in this class do not compare against them.
	/// </summary>
	public const string BATTLE_TYPE_ONLY_SCENARIO = "S";

	public const string BATTLE_TYPE_EXIST_BOSS = "B";

	public const string BATTLE_TYPE_DEFENSE = "G";

	public const string BATTLE_TYPE_NORMAL = "N";

	public const string BATTLE_TYPE_ETC = "O";

	private static battle_quest_mast_Proxy singletonInstance;

	public battle_quest_mast_VOs m_battle_quest_mast_VOs_local;

	public static battle_quest_mast_VOs m_battle_quest_mast_VOs
	{
		get
		{
			return battle_quest_mast_Proxy.singletonInstance.m_battle_quest_mast_VOs_local;
		}
	}

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<battle_quest_mast_VOs>("battle_quest_mast_VOs", delegate(battle_quest_mast_VOs aValue)
		{
			battle_quest_mast_Proxy.singletonInstance = new battle_quest_mast_Proxy();
			battle_quest_mast_Proxy.singletonInstance.m_battle_quest_mast_VOs_local = aValue;
			battle_quest_mast_Proxy.singletonInstance.mfDebugParamSet();
		});
	}

	public static bool mfIsLoadFinish()
	{
		return battle_quest_mast_Proxy.singletonInstance != null;
	}

	private void mfDebugParamSet()
	{
	}

	public static void Make()
	{
		if (battle_quest_mast_Proxy.singletonInstance != null && battle_quest_mast_Proxy.m_battle_quest_mast_VOs == null)
		{
		}
	}

	public static battle_quest_mast_VO Get_battle_quest_VO_From_id(string a_chapter_id, string a_quest_id)
	{
		battle_quest_mast_Proxy.Make();
		return battle_quest_mast_Proxy.singletonInstance.Get_battle_quest_VO_From_id_local(a_chapter_id, a_quest_id);
	}

	/// <summary>
	/// Both ids must match, so the same quest id under two chapters resolves to different rows;
	/// returns null when no row has the pair.
	/// </summary>
	public battle_quest_mast_VO Get_battle_quest_VO_From_id_local(string a_chapter_id, string a_quest_id)
	{
		for (int i = 0; i < this.m_battle_quest_mast_VOs_local.elements.Count; i++)
		{
			if (this.m_battle_quest_mast_VOs_local.elements[i].chapter_id == a_chapter_id && this.m_battle_quest_mast_VOs_local.elements[i].quest_id == a_quest_id)
			{
				return this.m_battle_quest_mast_VOs_local.elements[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first row whose tutorial_progress equals progress, or null. Passing 0 returns
	/// the first row with tutorial_progress 0, which Get_battle_quest_VOs_From_tutorial_progress
	/// excludes.
	/// </summary>
	public static battle_quest_mast_VO Get_battle_quest_VO_From_tutorial_progress(int progress)
	{
		battle_quest_mast_Proxy.Make();
		for (int i = 0; i < battle_quest_mast_Proxy.m_battle_quest_mast_VOs.elements.Count; i++)
		{
			if (battle_quest_mast_Proxy.m_battle_quest_mast_VOs.elements[i].tutorial_progress == progress)
			{
				return battle_quest_mast_Proxy.m_battle_quest_mast_VOs.elements[i];
			}
		}
		return null;
	}

	public static List<battle_quest_mast_VO> Get_battle_quest_VO_list_From_id(string a_chapter_id)
	{
		battle_quest_mast_Proxy.Make();
		List<battle_quest_mast_VO> list = new List<battle_quest_mast_VO>();
		for (int i = 0; i < battle_quest_mast_Proxy.m_battle_quest_mast_VOs.elements.Count; i++)
		{
			if (battle_quest_mast_Proxy.m_battle_quest_mast_VOs.elements[i].chapter_id == a_chapter_id)
			{
				list.Add(battle_quest_mast_Proxy.m_battle_quest_mast_VOs.elements[i]);
			}
		}
		return list;
	}

	/// <summary>
	/// Keeps every row whose tutorial_progress is nonzero, in table order, so negative values are
	/// included too.
	/// </summary>
	public static List<battle_quest_mast_VO> Get_battle_quest_VOs_From_tutorial_progress()
	{
		battle_quest_mast_Proxy.Make();
		List<battle_quest_mast_VO> list = new List<battle_quest_mast_VO>();
		for (int i = 0; i < battle_quest_mast_Proxy.m_battle_quest_mast_VOs.elements.Count; i++)
		{
			if (battle_quest_mast_Proxy.m_battle_quest_mast_VOs.elements[i].tutorial_progress != 0)
			{
				list.Add(battle_quest_mast_Proxy.m_battle_quest_mast_VOs.elements[i]);
			}
		}
		return list;
	}

	/// <summary>
	/// Returns the chapter of the first row with this quest id, or string.Empty when no row has it.
	/// </summary>
	public static string Get_chapter_id_From_quest_id(string a_quest_id)
	{
		battle_quest_mast_Proxy.Make();
		for (int i = 0; i < battle_quest_mast_Proxy.m_battle_quest_mast_VOs.elements.Count; i++)
		{
			if (battle_quest_mast_Proxy.m_battle_quest_mast_VOs.elements[i].quest_id == a_quest_id)
			{
				return battle_quest_mast_Proxy.m_battle_quest_mast_VOs.elements[i].chapter_id;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Returns the zero-based position of the quest among its chapter's rows in table order.
	/// Example: if the chapter's rows appear as q1, q2, q3, then q3 gives 2. The result is 0 both
	/// for a chapter's first quest and for a quest id that is not in the table, so 0 alone does not
	/// prove a match.
	/// </summary>
	public static int Get_quest_number_From_quest_id(string a_quest_id)
	{
		battle_quest_mast_Proxy.Make();
		string a_chapter_id = battle_quest_mast_Proxy.Get_chapter_id_From_quest_id(a_quest_id);
		List<battle_quest_mast_VO> list = new List<battle_quest_mast_VO>();
		for (int i = 0; i < battle_quest_mast_Proxy.m_battle_quest_mast_VOs.elements.Count; i++)
		{
			if (battle_quest_mast_Proxy.m_battle_quest_mast_VOs.elements[i].chapter_id == a_chapter_id)
			{
				list.Add(battle_quest_mast_Proxy.m_battle_quest_mast_VOs.elements[i]);
			}
		}
		for (int j = 0; j < list.Count; j++)
		{
			if (list[j].quest_id == a_quest_id)
			{
				return j;
			}
		}
		return 0;
	}
}
