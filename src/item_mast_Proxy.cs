/*
 * Keeps the item master table in static fields set by the load callback and answers lookups on it:
 * a row or name by item_id, all rows of an item_type, and whether an id is of the "spw" or "spe"
 * type. Every lookup is a linear scan of the rows. Get_item_mast_VOs returns null before load,
 * while the other lookups throw NullReferenceException.
 */
using System.Collections.Generic;
using UnityEngine;

public class item_mast_Proxy
{
	private static item_mast_VOs m_item_mast_VOs = null;
	private static bool m_tIsLoadFinish;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<item_mast_VOs>("item_mast_VOs", (aValue) => {
			m_item_mast_VOs = aValue;
			m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return m_tIsLoadFinish;
	}

	/// <summary>
	/// Leaves all state unchanged, so the calls to it below neither load nor check anything.
	/// </summary>
	public static void Make()
	{
		if (m_item_mast_VOs == null)
		{
		}
	}

	public static item_mast_VOs Get_item_mast_VOs()
	{
		item_mast_Proxy.Make();
		return m_item_mast_VOs;
	}

	public static item_mast_VO GetItemMasterFromID(string a_ItemId)
	{
		item_mast_Proxy.Make();
		for (int i = 0; i < m_item_mast_VOs.elements.Count; i++)
		{
			if (m_item_mast_VOs.elements[i].item_id == a_ItemId)
			{
				return m_item_mast_VOs.elements[i];;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns null both for an unknown id and for a row whose name is null.
	/// </summary>
	public static string GetItemNameFromID(string a_ItemId)
	{
		item_mast_Proxy.Make();
		for (int i = 0; i < m_item_mast_VOs.elements.Count; i++)
		{
			if (m_item_mast_VOs.elements[i].item_id == a_ItemId)
			{
				return m_item_mast_VOs.elements[i].name;
			}
		}
		return null;
	}
    /// <summary>
    /// 指定アイテムのリストをアイテムマスタから取得します
    /// </summary>
    /// <param name="itemType">アイテムタイプ一覧</param>
    public static List<item_mast_VO> GetItemsByItemType(string itemType)
    {
        // The result is a new list on each call, empty when no row has the type.
        item_mast_Proxy.Make();
        List<item_mast_VO> l_MastList = new List<item_mast_VO>();
        for (int i = 0; i < m_item_mast_VOs.elements.Count; i++)
        {
            if (m_item_mast_VOs.elements[i].item_type == itemType)
            {
                l_MastList.Add(m_item_mast_VOs.elements[i]);
            }
        }
        return l_MastList;
    }

    /// <summary>
    /// 渡されたIDがスキル拡張アイテムかどうか
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public static bool IsSkillExtensionItem(string itemId)
    {
        item_mast_Proxy.Make();
        for (int i = 0; i < m_item_mast_VOs.elements.Count; i++)
        {
            if (m_item_mast_VOs.elements[i].item_id == itemId)
            {
                // The scan does not stop at a matching id with another type, so if ids repeat, any
                // row of that id with "spw" makes the result true.
                if (m_item_mast_VOs.elements[i].item_type == "spw")
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 渡されたIDが装備拡張アイテムかどうか
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public static bool IsEquipExtensionItem(string itemId)
    {
        item_mast_Proxy.Make();
        for (int i = 0; i < m_item_mast_VOs.elements.Count; i++)
        {
            if (m_item_mast_VOs.elements[i].item_id == itemId)
            {
                if (m_item_mast_VOs.elements[i].item_type == "spe")
                {
                    return true;
                }
            }
        }
        return false;
    }
}
