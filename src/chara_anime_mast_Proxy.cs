/*
 * Holds a loaded character animation master table in a static field. It looks up rows by character
 * id, either alone or together with a motion id. The load callback stores the table and only then
 * sets the finish flag.
 */
using System.Collections.Generic;

public class chara_anime_mast_Proxy
{
	public static chara_anime_mast_VOs m_chara_anime_mast_VOs = null;

	private static bool m_tIsLoadFinish;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<chara_anime_mast_VOs>("chara_anime_mast_VOs", delegate(chara_anime_mast_VOs aValue)
		{
			chara_anime_mast_Proxy.m_chara_anime_mast_VOs = aValue;
			chara_anime_mast_Proxy.m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return chara_anime_mast_Proxy.m_tIsLoadFinish;
	}

	public static void Make()
	{
		if (chara_anime_mast_Proxy.m_chara_anime_mast_VOs == null)
		{
		}
	}

	/// <summary>
	/// Matches chara_id and compares the row's face value with motion_id, with both widened to
	/// long. Returns the first match in table order, or null.
	/// </summary>
	public static chara_anime_mast_VO Get_chara_anim_mast_VO(string chara_id, int motion_id)
	{
		chara_anime_mast_Proxy.Make();
		for (int i = 0; i < chara_anime_mast_Proxy.m_chara_anime_mast_VOs.elements.Count; i++)
		{
			if (chara_anime_mast_Proxy.m_chara_anime_mast_VOs.elements[i].chara_id == chara_id && (long)chara_anime_mast_Proxy.m_chara_anime_mast_VOs.elements[i].face == (long)motion_id)
			{
				return chara_anime_mast_Proxy.m_chara_anime_mast_VOs.elements[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns every row for the character in table order, or an empty list when it has none; the
	/// table must be loaded first.
	/// </summary>
	public static List<chara_anime_mast_VO> Get_chara_anim_mast_VOs(string chara_id)
	{
		List<chara_anime_mast_VO> list = new List<chara_anime_mast_VO>();
		for (int i = 0; i < chara_anime_mast_Proxy.m_chara_anime_mast_VOs.elements.Count; i++)
		{
			if (chara_anime_mast_Proxy.m_chara_anime_mast_VOs.elements[i].chara_id == chara_id)
			{
				list.Add(chara_anime_mast_Proxy.m_chara_anime_mast_VOs.elements[i]);
			}
		}
		return list;
	}
}
