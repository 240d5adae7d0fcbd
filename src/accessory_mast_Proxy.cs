/*
 * Holds the accessory master table once its load callback has created the singleton and stored the
 * rows, and finds a row by accessory_id with a linear scan; mfIsLoadFinish reports whether that
 * callback has run.
 */
using UnityEngine;

public class accessory_mast_Proxy
{
	/// <summary>
	/// Reads through singletonInstance, so this property, Make and the lookup throw
	/// NullReferenceException until the load callback has run.
	/// </summary>
	public static accessory_mast_VOs m_accessory_mast_VOs{get{return singletonInstance.m_accessory_mast_VOs_local;}}
	public accessory_mast_VOs m_accessory_mast_VOs_local;
	private static accessory_mast_Proxy singletonInstance;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<accessory_mast_VOs>("accessory_mast_VOs", delegate(accessory_mast_VOs aValue)
		{
			singletonInstance = new accessory_mast_Proxy();
			singletonInstance.m_accessory_mast_VOs_local = aValue;
		}
		);
	}
	public static bool mfIsLoadFinish()
	{
		return singletonInstance != null;
	}


	public static void Make()
	{
		if(m_accessory_mast_VOs == null)
		{
		}
	}

	public static accessory_mast_VO Get_accessory_mast_VO_From_accessory_id(string a_accessory_id)
	{
		Make();
		for(int tCnt = 0 ; tCnt < m_accessory_mast_VOs.elements.Count ; tCnt++)
		{
			if(m_accessory_mast_VOs.elements[tCnt].accessory_id == a_accessory_id) return m_accessory_mast_VOs.elements[tCnt];
		}
		return null;
	}
}
