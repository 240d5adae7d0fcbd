/*
 * Holds per-quest character settings: for a chapter and quest it lists the rows, and it maps a
 * base character id to its replacement id. The load callback creates the singleton, stores the
 * rows and then calls the instance Make. Neither lookup calls Make; both read through the
 * singleton and throw NullReferenceException before load.
 */
using UnityEngine;
using System.Collections.Generic;

public class battle_quest_chara_set_mast_Proxy{
	private static battle_quest_chara_set_mast_Proxy singletonInstance;
	public static battle_quest_chara_set_mast_VOs m_battle_quest_chara_set_mast_VOs{get{return singletonInstance.m_battle_quest_chara_set_mast_VOs_local;}}
	public battle_quest_chara_set_mast_VOs m_battle_quest_chara_set_mast_VOs_local;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<battle_quest_chara_set_mast_VOs>("battle_quest_chara_set_mast_VOs", delegate(battle_quest_chara_set_mast_VOs aValue)
		{
			singletonInstance = new battle_quest_chara_set_mast_Proxy();
			singletonInstance.m_battle_quest_chara_set_mast_VOs_local = aValue;
			// The singleton is assigned first because Make reads the static property, which goes
			// through singletonInstance.
			singletonInstance.Make();
		}
		);
	}
	public static bool mfIsLoadFinish()
	{
		return singletonInstance != null;
	}	
	private void Make()
	{
		if(m_battle_quest_chara_set_mast_VOs == null)
		{

		}
	}
	/// <summary>
	/// Returns a new list of every row matching both ids, in table order, empty when none match.
	/// </summary>
	public static List<battle_quest_chara_set_mast_VO> Get(string chapter_id, string quest_id)
	{
		List<battle_quest_chara_set_mast_VO> retVOs = new List<battle_quest_chara_set_mast_VO>();
		for(int tCnt = 0 ; tCnt < m_battle_quest_chara_set_mast_VOs.elements.Count ; tCnt++)
		{
			if(m_battle_quest_chara_set_mast_VOs.elements[tCnt].chapter_id == chapter_id 
				&& m_battle_quest_chara_set_mast_VOs.elements[tCnt].quest_id == quest_id)
			{
				retVOs.Add( m_battle_quest_chara_set_mast_VOs.elements[tCnt]);
			}
		}
		return retVOs;
	}
	/// <summary>
	/// Uses the first row matching chapter, quest and base id; with no match the given chara_id
	/// comes back unchanged, so ("1", "2", "c") with no such row returns "c".
	/// </summary>
	public static  string GetChangeCharaId(string chapter_id, string quest_id, string chara_id)
	{
		for(int tCnt = 0 ; tCnt < m_battle_quest_chara_set_mast_VOs.elements.Count ; tCnt++)
		{
			if(m_battle_quest_chara_set_mast_VOs.elements[tCnt].chapter_id == chapter_id 
			   && m_battle_quest_chara_set_mast_VOs.elements[tCnt].quest_id == quest_id
			   && m_battle_quest_chara_set_mast_VOs.elements[tCnt].base_chara_id == chara_id)
			{
				return m_battle_quest_chara_set_mast_VOs.elements[tCnt].replace_chara_id;
			}
		}
		return chara_id;
	}
}
