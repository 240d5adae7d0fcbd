/*
 * Wraps the enemy master table in a single instance that is created inside the load callback. That
 * instance existing is the finish signal mfIsLoadFinish checks. The static members forward to the
 * instance, so each of them throws NullReferenceException if called before loading completes.
 */
using System;
using UnityEngine;

public class enemy_mast_Proxy
{
	public enemy_mast_VOs m_enemy_mast_VOs_local;

	public static enemy_mast_VOs m_enemy_mast_VOs => singletonInstance.m_enemy_mast_VOs_local;

	private static enemy_mast_Proxy singletonInstance;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<enemy_mast_VOs>("enemy_mast_VOs", (aValue) => {
			enemy_mast_Proxy.singletonInstance= new enemy_mast_Proxy();
			singletonInstance.m_enemy_mast_VOs_local=aValue;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return singletonInstance != null;
	}

	public static void Make()
	{
		if (m_enemy_mast_VOs == null)
		{
		}
	}

	public static enemy_mast_VO Get_enemy_mast_VO_From_enemy_id(string a_enemy_id)
	{
		return singletonInstance.Get_enemy_mast_VO_From_enemy_id_local(a_enemy_id);
	}
	public enemy_mast_VO Get_enemy_mast_VO_From_enemy_id_local(string a_enemy_id)
	{
		// Returns the first row with a matching enemy_id, or null.
		for (int i = 0; i < m_enemy_mast_VOs_local.elements.Count; i++)
		{
			if (m_enemy_mast_VOs_local.elements[i].enemy_id == a_enemy_id)
			{
				return m_enemy_mast_VOs_local.elements[i];;
			}
		}
		return null;
	}
	public static bool IsGimmickId(string a_enemy_id)
	{
		// This is only a prefix test, and a null id throws.
		return a_enemy_id.StartsWith("o9");
	}
}
