/*
 * Holds a loaded character effect master table in a static field and finds one row by character id
 * and effect id. The class derives from MonoBehaviour but is used here only through static
 * members. The load callback stores the table before it sets the finish flag.
 */
using UnityEngine;

public class chara_effect_mast_Proxy : MonoBehaviour
{
	public static chara_effect_mast_VOs m_chara_effect_mast_VOs = null;

	private static bool m_tIsLoadFinish;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<chara_effect_mast_VOs>("chara_effect_mast_VOs", delegate(chara_effect_mast_VOs aValue)
		{
			chara_effect_mast_Proxy.m_chara_effect_mast_VOs = aValue;
			chara_effect_mast_Proxy.m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return chara_effect_mast_Proxy.m_tIsLoadFinish;
	}

	public static void Make()
	{
		if (chara_effect_mast_Proxy.m_chara_effect_mast_VOs == null)
		{
		}
	}

	/// <summary>
	/// Returns the first row whose chara_id and effect_id match, with the ids compared as long
	/// values, or null; the table must be loaded.
	/// </summary>
	public static chara_effect_mast_VO Get_chara_effect_mast_VO(string chara_id, int effect_id)
	{
		chara_effect_mast_Proxy.Make();
		for (int i = 0; i < chara_effect_mast_Proxy.m_chara_effect_mast_VOs.elements.Count; i++)
		{
			if (chara_effect_mast_Proxy.m_chara_effect_mast_VOs.elements[i].chara_id == chara_id && (long)chara_effect_mast_Proxy.m_chara_effect_mast_VOs.elements[i].effect_id == (long)effect_id)
			{
				return chara_effect_mast_Proxy.m_chara_effect_mast_VOs.elements[i];
			}
		}
		return null;
	}
}
