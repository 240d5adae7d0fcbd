using System.Collections.Generic;

/// <summary>
/// The player's items (ItemBoxProxy.List, GetUserData's item list).
/// </summary>
public class ItemListVO
{
	public List<ItemVO> items = new List<ItemVO>();

	/// <summary>The item of that id the player has, or null.</summary>
	public ItemVO GetItemVoFromId(string a_item_id)
	{
		return items.Find(x => x.item_id == a_item_id);
	}

	/// <summary>The ids of the surprise tickets (master item_type "spt") the player has.</summary>
	public List<string> GetSupriseTicketIdList()
	{
		List<string> ids = new List<string>();
		foreach (ItemVO item in items)
		{
			if (item.cnt > 0 && item.m_item_mast_VO != null && item.m_item_mast_VO.item_type == "spt")
			{
				ids.Add(item.item_id);
			}
		}
		return ids;
	}
}
