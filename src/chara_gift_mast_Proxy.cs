/*
 * Holds a loaded character gift master table and finds the row for a character and item pair. When
 * no such row exists, it falls back to that character's row whose item_id is "ETC". The load
 * callback stores the table before it sets the finish flag.
 */
using UnityEngine;

public class chara_gift_mast_Proxy
{
	public static chara_gift_mast_VOs m_chara_gift_mast_VOs = null;

	private static bool m_tIsLoadFinish;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<chara_gift_mast_VOs>("chara_gift_mast_VOs", delegate(chara_gift_mast_VOs aValue)
		{
			chara_gift_mast_Proxy.m_chara_gift_mast_VOs = aValue;
			chara_gift_mast_Proxy.m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return chara_gift_mast_Proxy.m_tIsLoadFinish;
	}

	public static void Make()
	{
		if (chara_gift_mast_Proxy.m_chara_gift_mast_VOs == null)
		{
		}
	}

	public static chara_gift_mast_VO Get_chara_gift_mast_VO(string chara_id, string item_id)
	{
		chara_gift_mast_Proxy.Make();
		int i = 0;
		while (i < chara_gift_mast_Proxy.m_chara_gift_mast_VOs.elements.Count)
		{
			if (chara_gift_mast_Proxy.m_chara_gift_mast_VOs.elements[i].chara_id == chara_id && chara_gift_mast_Proxy.m_chara_gift_mast_VOs.elements[i].item_id == item_id)
			{
				return chara_gift_mast_Proxy.m_chara_gift_mast_VOs.elements[i];
			}
			i++;
		}
		// Reached only when no exact pair exists: logs the keys and the row count, then searches
		// again for the character's "ETC" row. Example: for character A and an item with no row of
		// its own, A's "ETC" row is returned, and the result is null only if A has no such row.
		Debug.LogWarning("NOT ELEMENT!");
		Debug.LogWarning("charaID:" + chara_id);
		Debug.LogWarning("item_id:" + item_id);
		Debug.LogWarning("ElementCount:" + chara_gift_mast_Proxy.m_chara_gift_mast_VOs.elements.Count);
		i = 0;
		while (i < chara_gift_mast_Proxy.m_chara_gift_mast_VOs.elements.Count)
		{
			if (chara_gift_mast_Proxy.m_chara_gift_mast_VOs.elements[i].item_id == "ETC" && chara_gift_mast_Proxy.m_chara_gift_mast_VOs.elements[i].chara_id == chara_id)
			{
				return chara_gift_mast_Proxy.m_chara_gift_mast_VOs.elements[i];
			}
			i++;
		}
		return null;
	}
}
