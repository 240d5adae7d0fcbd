/*
 * Holds the accessory rebirth cost table and gives the rebirth cost for a rarity and limit-over
 * count pair. The load callback creates the singleton and stores the rows; isExist and
 * mfIsLoadFinish both report whether it has run.
 */
using UnityEngine;

public class accessory_rebirth_cost_mast_Proxy
{
	private static accessory_rebirth_cost_mast_Proxy m_singletonInstance;

	private accessory_rebirth_cost_mast_VOs m_accessory_rebirth_cost_mast_VOs_local;

	public static bool isExist(){return (m_singletonInstance != null) ? true : false;}
	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<accessory_rebirth_cost_mast_VOs>("accessory_rebirth_cost_mast_VOs", delegate(accessory_rebirth_cost_mast_VOs aValue)
		{
			m_singletonInstance = new accessory_rebirth_cost_mast_Proxy();
			m_singletonInstance.m_accessory_rebirth_cost_mast_VOs_local = aValue;
		}
		);
	}

	// ロード完了していたらtrueが返る
	public static bool mfIsLoadFinish()
	{
		return m_singletonInstance != null;
	}


	/// <summary>
	/// Only logs an error when the table is missing; it loads nothing, and GetCost does not call
	/// it.
	/// </summary>
	public static void Make()
	{
		if(m_singletonInstance == null)
		{
			BaseDebug baseDebug = new BaseDebug();
			baseDebug.LogError("ExcelMaster Not Loaded!![accessory_rebirth_cost_mast_VOs]");
		}
	}

	/// <summary>
	/// Dereferences the singleton directly, so calling it before load throws
	/// NullReferenceException.
	/// </summary>
	public static long GetCost(uint _rarity, uint _limitOverCount)
	{
		return m_singletonInstance._getCostLocal(_rarity, _limitOverCount);
	}

	private long _getCostLocal(uint _rarity, uint _limitOverCount)
	{
		for(var index = 0 ; index < m_accessory_rebirth_cost_mast_VOs_local.elements.Count; index++)
		{
			if(m_accessory_rebirth_cost_mast_VOs_local.elements[index].rarity == _rarity 
				&& m_accessory_rebirth_cost_mast_VOs_local.elements[index].limit_over_count == _limitOverCount)
			{
				return m_accessory_rebirth_cost_mast_VOs_local.elements[index].rebirth_cost;
			}
		}
		// Reached when no row has both values equal; the error is logged and -1 is returned, which
		// callers must tell apart from a real cost.
		BaseDebug baseDebug = new BaseDebug();
		baseDebug.LogError("data not found: rarity:" + _rarity + ", limit over:" + _limitOverCount);
		return -1;
	}
}
