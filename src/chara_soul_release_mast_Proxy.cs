/*
 * Stores the soul release master table in a static instance once ResourceUtil.LoadExcelMasterAny
 * calls back, and finds a row by soul_id. mfIsLoadFinish tests only that the instance exists; the
 * static lookup forwards to the instance method, so calling it earlier throws
 * NullReferenceException.
 */
using UnityEngine;

public class chara_soul_release_mast_Proxy
{
	private static chara_soul_release_mast_Proxy singletonInstance;

	public chara_soul_release_mast_VOs m_chara_soul_release_mast_VOs_local;

	public chara_soul_release_mast_Proxy()
	{
	}

	public static chara_soul_release_mast_VOs m_chara_soul_release_mast_VOs
	{
		get
		{
			return chara_soul_release_mast_Proxy.singletonInstance.m_chara_soul_release_mast_VOs_local;
		}
	}

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<chara_soul_release_mast_VOs>("chara_soul_release_mast_VOs", delegate(chara_soul_release_mast_VOs aValue)
		{
			chara_soul_release_mast_Proxy.singletonInstance = new chara_soul_release_mast_Proxy();
			chara_soul_release_mast_Proxy.singletonInstance.m_chara_soul_release_mast_VOs_local = aValue;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return chara_soul_release_mast_Proxy.singletonInstance != null;
	}

	public static void Make()
	{
		if (chara_soul_release_mast_Proxy.m_chara_soul_release_mast_VOs == null)
		{
		}
	}

	/// <summary>
	/// Delegates to the loaded instance; on several rows with the same soul_id the first in table
	/// order wins, and an unknown id returns null.
	/// </summary>
	public static chara_soul_release_mast_VO Get_chara_soul_release_mast_VO_From_soul_id(string a_soul_id)
	{
		chara_soul_release_mast_Proxy.Make();
		return chara_soul_release_mast_Proxy.singletonInstance.Get_chara_soul_release_mast_VO_From_soul_id_local(a_soul_id);
	}

	/// <summary>
	/// Ordinal string equality on soul_id; a null argument matches only rows whose soul_id is also
	/// null.
	/// </summary>
	public chara_soul_release_mast_VO Get_chara_soul_release_mast_VO_From_soul_id_local(string a_soul_id)
	{
		for (int i = 0; i < this.m_chara_soul_release_mast_VOs_local.elements.Count; i++)
		{
			if (!(this.m_chara_soul_release_mast_VOs_local.elements[i].soul_id != a_soul_id))
			{
				return this.m_chara_soul_release_mast_VOs_local.elements[i];
			}
		}
		return null;
	}
}
