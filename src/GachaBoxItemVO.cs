/*
 * Holds one item from a box gacha's contents as read-only values set once in the constructor. It
 * derives a single reward ID from whichever field matches the item's reward type.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ボックスガチャの中身一つ（GachaBoxCheck の item / rarity の一件）.
/// </summary>
public class GachaBoxItemVO
{
	public GachaBoxItemVO(string _reward_type, int _include_cnt, int _remain_cnt, string _chara_id, string _accessory_id, string _item_info, int _accessory_rarity)
	{
		reward_type = _reward_type;
		include_cnt = _include_cnt;
		remain_cnt = _remain_cnt;
		chara_id = _chara_id;
		accessory_id = _accessory_id;
		item_info = _item_info;
		accessory_rarity = _accessory_rarity;
	}

	public string reward_type { get; private set; }
	public int include_cnt { get; private set; }
	public int remain_cnt { get; private set; }
	public string chara_id { get; private set; }
	public string accessory_id { get; private set; }
	/// <summary>"I:アイテムID:数" / 通貨は "C:数"</summary>
	public string item_info { get; private set; }
	public int accessory_rarity { get; private set; }

	/// <summary>報酬の ID（キャラ・刀装品はその ID、アイテムは item_info の二つ目）</summary>
	public string m_RewardId
	{
		get
		{
			// Picks the ID by reward_type. For "item", an item_info of "I:501:3" splits into three
			// parts and yields "501"; a string with no colon comes back whole. An unknown type
			// returns the type string itself.
			switch (reward_type)
			{
				case "chara": return chara_id;
				case "accessory": return accessory_id;
				case "item":
					string[] info = item_info.Split(':');
					return info.Length > 1 ? info[1] : item_info;
				default: return reward_type;
			}
		}
	}
}
