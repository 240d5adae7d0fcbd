/// <summary>
/// Holds a loaded mission master table in a static field and looks up rows by mission type id. The
/// load callback stores the table before it sets the finish flag, so once mfIsLoadFinish returns
/// true the table is present.
/// </summary>
public class battle_quest_mission_mast_Proxy
{
	public static battle_quest_mission_mast_VOs m_battle_quest_mission_mast_VOs = null;

	private static bool m_tIsLoadFinish;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<battle_quest_mission_mast_VOs>("battle_quest_mission_mast_VOs", delegate(battle_quest_mission_mast_VOs aValue)
		{
			battle_quest_mission_mast_Proxy.m_battle_quest_mission_mast_VOs = aValue;
			battle_quest_mission_mast_Proxy.m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return battle_quest_mission_mast_Proxy.m_tIsLoadFinish;
	}

	public static void Make()
	{
		if (battle_quest_mission_mast_Proxy.m_battle_quest_mission_mast_VOs == null)
		{
		}
	}

	/// <summary>
	/// Scans in table order and returns the first row with this mission_type_id, or null; throws
	/// NullReferenceException if called before loading stored the table.
	/// </summary>
	public static battle_quest_mission_mast_VO Get_VO_From_id(string a_mission_type_id)
	{
		battle_quest_mission_mast_Proxy.Make();
		for (int i = 0; i < battle_quest_mission_mast_Proxy.m_battle_quest_mission_mast_VOs.elements.Count; i++)
		{
			if (battle_quest_mission_mast_Proxy.m_battle_quest_mission_mast_VOs.elements[i].mission_type_id == a_mission_type_id)
			{
				return battle_quest_mission_mast_Proxy.m_battle_quest_mission_mast_VOs.elements[i];
			}
		}
		return null;
	}
}
