/*
 * Serves enemy resistance rows by enemy id from a single instance built in the load callback,
 * which stores the table and then calls Make. mfIsLoadFinish is true once the instance exists.
 * GetOrDefault falls back to a shared row, chosen by the enemy's rank, when no row matches the id.
 */
using UnityEngine;

public class enemy_resist_mast_Proxy
{
	public enemy_resist_mast_VOs m_enemy_resist_mast_VOs_local;

	public static enemy_resist_mast_VOs m_enemy_resist_mast_VOs => singletonInstance.m_enemy_resist_mast_VOs_local;

	private static enemy_resist_mast_Proxy singletonInstance;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<enemy_resist_mast_VOs>("enemy_resist_mast_VOs", (aValue) => {
			enemy_resist_mast_Proxy.singletonInstance= new enemy_resist_mast_Proxy();
			singletonInstance.m_enemy_resist_mast_VOs_local=aValue;
			singletonInstance.Make();
		});
	}

	public static bool mfIsLoadFinish()
	{
		return singletonInstance != null;
	}

	private void Make()
	{
		if (m_enemy_resist_mast_VOs == null)
		{
		}
	}

	public static enemy_resist_mast_VO Get(string a_enemy_id) 		{
		// Matches enemy_id exactly; the first matching row wins, and null is returned if none
		// match.
		for (int i = 0; i < m_enemy_resist_mast_VOs.elements.Count; i++)
		{
			if (m_enemy_resist_mast_VOs.elements[i].enemy_id == a_enemy_id)
			{
				return m_enemy_resist_mast_VOs.elements[i];;
			}
		}
		return null;
	}
 	/// <summary>
 	/// 指定したIDから、耐性マスタを取得する。
 	/// 取得できない場合、レアリティを判別し、適当な耐性マスタを提供する。
 	/// </summary>
 	/// <param name="a_enemy_id">A enemy identifier.</param>
 	public static enemy_resist_mast_VO GetOrDefault(string a_enemy_id)
 	{
 		var r = Get(a_enemy_id);
 		if(r != null)
 		{
 			return r;
 		}
 		// No row exists for this id, so the rank category picks which shared row name to look up.
 		var rarity = BattleUtili.GetEnemyRankCategory(a_enemy_id);
 		switch(rarity)
 		{
 		case BattleDefine.ENEMY_RANK.COMMON:
 			return Get("common");
 		case BattleDefine.ENEMY_RANK.ELITE:
 			return Get("elite");
 		case BattleDefine.ENEMY_RANK.BOSS:
 			return Get("boss");
 		case BattleDefine.ENEMY_RANK.SCENARIO_BOSS:
 			return Get("scenario_boss");
 		case BattleDefine.ENEMY_RANK.NAMED_BOSS:
 			return Get("named_boss");
 		// Ranks not listed reuse the common row. Every fallback still returns null if that row is
 		// missing.
 		default:
 			return Get("common");
 		}
 	}
}
