/*
 * Holds the battle chapter table in a singleton created by the load callback and finds a chapter
 * row by chapter_id. The static property reads through singletonInstance, so Make and the lookup
 * throw NullReferenceException until the callback has run.
 */
using UnityEngine;

public class battle_chapter_mast_Proxy{
	private static battle_chapter_mast_Proxy singletonInstance;
	public static battle_chapter_mast_VOs m_battle_chapter_mast_VOs{get{return singletonInstance.m_battle_chapter_mast_VOs_local;}}
	public battle_chapter_mast_VOs m_battle_chapter_mast_VOs_local;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<battle_chapter_mast_VOs>("battle_chapter_mast_VOs", delegate(battle_chapter_mast_VOs aValue)
		{
			singletonInstance = new battle_chapter_mast_Proxy();
			singletonInstance.m_battle_chapter_mast_VOs_local = aValue;
			singletonInstance.mfDebugParamSet();
		}
		);
	}
	public static bool mfIsLoadFinish()
	{
		return singletonInstance != null;
	}	

	private void mfDebugParamSet()
	{
	}

	public static void Make()
	{
		if(m_battle_chapter_mast_VOs == null)
		{
		}
	}

	/// <summary>
	/// Linear scan that returns the first row with the chapter_id, or null when none matches.
	/// </summary>
	public static battle_chapter_mast_VO Get_battle_chapter_VO_From_id(string a_chapter_id)
	{
		Make();
		for(int tCnt = 0 ; tCnt < m_battle_chapter_mast_VOs.elements.Count ; tCnt++)
		{
			if(m_battle_chapter_mast_VOs.elements[tCnt].chapter_id == a_chapter_id) return m_battle_chapter_mast_VOs.elements[tCnt];
		}
		return null;
	}
}
