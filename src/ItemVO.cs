using System.Collections.Generic;

/// <summary>
/// One kind of item the player has (ItemList's item[]): the id, its kind on the server (quest_key, gift, material...),
/// its parameter and how many; with its master row.
/// </summary>
public class ItemVO
{
	/// <summary>An item of the master with none owned yet.</summary>
	public ItemVO(item_mast_VO a_item_mast_VO)
	{
		item_id = a_item_mast_VO.item_id;
		item_type = a_item_mast_VO.item_type;
		m_item_mast_VO = a_item_mast_VO;
	}

	public ItemVO(Dictionary<string, object> a_dic)
	{
		item_id = DictionaryUtil.GetString(a_dic, "item_id");
		item_type = DictionaryUtil.GetString(a_dic, "item_type");
		param = DictionaryUtil.GetInt(a_dic, "param");
		cnt = DictionaryUtil.GetInt(a_dic, "cnt");
		m_item_mast_VO = item_mast_Proxy.mfIsLoadFinish() ? item_mast_Proxy.GetItemMasterFromID(item_id) : null;
	}

	public string item_id { get; set; }
	public string item_type { get; set; }
	public int param { get; set; }
	public int cnt { get; set; }
	public item_mast_VO m_item_mast_VO { get; set; }

	public void SetCount(int a_cnt)
	{
		cnt = a_cnt;
	}

	public void SetParam(int a_param)
	{
		param = a_param;
	}
}
