/*
 * Stores the soul master table in a static instance once loaded and finds a row by soul_type. The
 * static lookup forwards to an instance method on that instance, so it throws
 * NullReferenceException if called before the load callback has run.
 */
using UnityEngine;

public class chara_soul_mast_Proxy
{
	private static chara_soul_mast_Proxy singletonInstance;

	public chara_soul_mast_VOs m_chara_soul_mast_VOs_local;

	public chara_soul_mast_Proxy()
	{
	}

	public static chara_soul_mast_VOs m_chara_soul_mast_VOs
	{
		get
		{
			return chara_soul_mast_Proxy.singletonInstance.m_chara_soul_mast_VOs_local;
		}
	}

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<chara_soul_mast_VOs>("chara_soul_mast_VOs", delegate(chara_soul_mast_VOs aValue)
		{
			chara_soul_mast_Proxy.singletonInstance = new chara_soul_mast_Proxy();
			chara_soul_mast_Proxy.singletonInstance.m_chara_soul_mast_VOs_local = aValue;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return chara_soul_mast_Proxy.singletonInstance != null;
	}

	public static void Make()
	{
		if (chara_soul_mast_Proxy.m_chara_soul_mast_VOs == null)
		{
		}
	}

	public static chara_soul_mast_VO Get_chara_soul_mast_VO_From_soul_type(string a_soul_type)
	{
		chara_soul_mast_Proxy.Make();
		return chara_soul_mast_Proxy.singletonInstance.Get_chara_soul_mast_VO_From_soul_type_local(a_soul_type);
	}

	/// <summary>
	/// Scans this instance's own table and returns the first row whose soul_type equals the
	/// argument, or null; it does not touch the static instance.
	/// </summary>
	public chara_soul_mast_VO Get_chara_soul_mast_VO_From_soul_type_local(string a_soul_type)
	{
		for (int i = 0; i < this.m_chara_soul_mast_VOs_local.elements.Count; i++)
		{
			if (!(this.m_chara_soul_mast_VOs_local.elements[i].soul_type != a_soul_type))
			{
				return this.m_chara_soul_mast_VOs_local.elements[i];
			}
		}
		return null;
	}
}
