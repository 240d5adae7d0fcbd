/*
 * Keeps the daily mission master table in a private field of a static instance created by the load
 * callback, and finds a mission row by its id. mfIsLoadFinish checks only that the instance
 * exists.
 */
using UnityEngine;

public class daily_mission_mast_proxy
{
	private static daily_mission_mast_proxy _instance;

	private daily_mission_mast_VOs m_dailyMissionMastVOsLocal;

	public daily_mission_mast_proxy()
	{
	}

	/// <summary>
	/// Dereferences _instance, so reading it before the load callback throws
	/// NullReferenceException.
	/// </summary>
	public static daily_mission_mast_VOs Daily_Mission_Mast_VOs
	{
		get
		{
			return daily_mission_mast_proxy._instance.m_dailyMissionMastVOsLocal;
		}
	}

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<daily_mission_mast_VOs>("daily_mission_mast_VOs", delegate(daily_mission_mast_VOs aValue)
		{
			daily_mission_mast_proxy._instance = new daily_mission_mast_proxy();
			daily_mission_mast_proxy._instance.m_dailyMissionMastVOsLocal = aValue;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return daily_mission_mast_proxy._instance != null;
	}

	public static void Make()
	{
		if (daily_mission_mast_proxy._instance != null && daily_mission_mast_proxy.Daily_Mission_Mast_VOs == null)
		{
		}
	}

	/// <summary>
	/// Returns the first row whose daily_mission_id equals the argument, or null when no row
	/// matches.
	/// </summary>
	public static daily_mission_mast_VO Get_Daily_Mission_VO_From_ID(string _daily_mission_id)
	{
		daily_mission_mast_proxy.Make();
		for (int i = 0; i < daily_mission_mast_proxy.Daily_Mission_Mast_VOs.elements.Count; i++)
		{
			if (daily_mission_mast_proxy.Daily_Mission_Mast_VOs.elements[i].daily_mission_id == _daily_mission_id)
			{
				return daily_mission_mast_proxy.Daily_Mission_Mast_VOs.elements[i];
			}
		}
		return null;
	}
}
