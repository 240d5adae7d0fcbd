using System;
using System.Collections.Generic;

/// <summary>
/// The item box API (ItemList) and the readers of the reward lists that many answers carry.
/// A reward is {reward_type: item|chara|accessory|gold_coin|silver_coin|copper_coin|soul, and the fields of its kind}.
/// </summary>
public class ItemBoxProxy
{
	public static BaseProxy m_List = new BaseProxy();

	/// <summary>Fetches the player's items into SVO.item_list.</summary>
	public static void List(Action callback = null)
	{
		m_List.Call("ItemList", new Dictionary<string, object>(),
			(response) =>
			{
				ListDeserialize(response);
				m_List.m_callback_task_finish = true;
				if (callback != null)
				{
					callback();
				}
			},
			(response) =>
			{
				m_List.m_callback_task_finish = true;
			});
	}

	public static BaseProxy m_Questkey = new BaseProxy();

	/// <summary>Uses one act point item: SVO.user_data's quest_key becomes the answer's, questkeyResult the item's counts.</summary>
	public static BaseProxy Questkey(string a_item_id)
	{
		m_Questkey.Call("ItemboxQuestkey", new Dictionary<string, object> { { "item_id", a_item_id } },
			(response) =>
			{
				SVO.user_data.quest_key = MemberProxy.DeserializeMandateVO(DictionaryUtil.GetDictionary(response, "quest_key"));
				SVO.user_data.quest_key.AddRecoverPushNotification("ID_ACTION_RECOVER");
				Dictionary<string, object> item = DictionaryUtil.GetDictionary(response, "item");
				SVO.user_data.questkeyResult = new ItemResultVO { itemId = DictionaryUtil.GetString(item, "item_id"),
					cntAfter = DictionaryUtil.GetInt(item, "cnt_after") };
				SVO.item_list.GetItemVoFromId(SVO.user_data.questkeyResult.itemId)?.SetCount(SVO.user_data.questkeyResult.cntAfter);
				m_Questkey.m_callback_task_finish = true;
			},
			(response) =>
			{
				m_Questkey.m_callback_task_finish = true;
			});
		return m_Questkey;
	}

	/// <summary>The answer's item list becomes SVO.item_list (no list: unchanged).</summary>
	public static void ListDeserialize(Dictionary<string, object> a_response)
	{
		if (!a_response.ContainsKey("item"))
		{
			return;
		}
		ItemListVO list = new ItemListVO();
		foreach (Dictionary<string, object> item in DictionaryUtil.GetListDictionary(a_response, "item"))
		{
			list.items.Add(new ItemVO(item));
		}
		SVO.item_list = list;
	}

	/// <summary>The master's item with a count: a_cnt when given, else how many the player has.</summary>
	public static ItemVO GetItemVo(item_mast_VO a_item_mast_VO, int? a_cnt = null)
	{
		ItemVO vo = new ItemVO(a_item_mast_VO);
		if (a_cnt.HasValue)
		{
			vo.cnt = a_cnt.Value;
		}
		else
		{
			ItemVO own = SVO.item_list.GetItemVoFromId(a_item_mast_VO.item_id);
			vo.cnt = own != null ? own.cnt : 0;
		}
		return vo;
	}

	/// <summary>The player's item of that id; an item they have none of comes with count 0.</summary>
	public static ItemVO GetItemVoInfo(string a_item_id)
	{
		ItemVO own = SVO.item_list.GetItemVoFromId(a_item_id);
		if (own != null)
		{
			return own;
		}
		item_mast_VO mast = item_mast_Proxy.GetItemMasterFromID(a_item_id);
		return mast != null ? new ItemVO(mast) : null;
	}

	/// <summary>
	/// Brings the player's coins and items up to what the answer says they are now (gold/silver/copper_coin_after, and
	/// item entries with cnt_after or a full item list).
	/// </summary>
	public static void SyncUserdataFromReward(Dictionary<string, object> a_response)
	{
		if (a_response == null)
		{
			return;
		}
		if (a_response.ContainsKey("gold_coin_after"))
		{
			SVO.user_data.gold_coin = DictionaryUtil.GetInt(a_response, "gold_coin_after");
		}
		if (a_response.ContainsKey("silver_coin_after"))
		{
			SVO.user_data.silver_coin = DictionaryUtil.GetInt(a_response, "silver_coin_after");
		}
		if (a_response.ContainsKey("copper_coin_after"))
		{
			SVO.user_data.copper_coin = DictionaryUtil.GetLong(a_response, "copper_coin_after");
		}
		foreach (Dictionary<string, object> item in DictionaryUtil.GetListDictionary(a_response, "item"))
		{
			if (item == null || !item.ContainsKey("cnt_after"))
			{
				continue;
			}
			string item_id = DictionaryUtil.GetString(item, "item_id");
			ItemVO own = SVO.item_list.GetItemVoFromId(item_id);
			if (own == null)
			{
				own = new ItemVO(item);
				SVO.item_list.items.Add(own);
			}
			own.cnt = DictionaryUtil.GetInt(item, "cnt_after");
		}
	}

	/// <summary>
	/// The rewards of a list, in order.
	/// a_IsBox: they came out of treasure boxes, so each keeps its box's rarity and chest id.
	/// a_IsGroupSameAccessory: a run of rewards of the same accessory is one reward with their count.
	/// a_IsPresent: they all went to the present box.
	/// </summary>
	public static List<RewardBase> DeserializeRewardList(List<Dictionary<string, object>> a_list, bool a_IsBox = false, bool a_IsGroupSameAccessory = false, bool a_IsPresent = false)
	{
		List<RewardBase> rewards = new List<RewardBase>();
		if (a_list == null)
		{
			return rewards;
		}
		for (int i = 0; i < a_list.Count; i++)
		{
			Dictionary<string, object> dic = a_list[i];
			if (dic == null)
			{
				continue;
			}
			int cnt = 1;
			if (a_IsGroupSameAccessory && DictionaryUtil.GetString(dic, "reward_type") == OutGameConst.rewardtype_accessory)
			{
				string accessory_id = DictionaryUtil.GetString(dic, "accessory_id");
				while (i + 1 < a_list.Count && a_list[i + 1] != null
					&& DictionaryUtil.GetString(a_list[i + 1], "reward_type") == OutGameConst.rewardtype_accessory
					&& DictionaryUtil.GetString(a_list[i + 1], "accessory_id") == accessory_id)
				{
					cnt++;
					i++;
				}
			}
			RewardBase reward = Deserialize(dic, cnt, a_IsBox, a_IsPresent);
			if (reward != null)
			{
				rewards.Add(reward);
			}
		}
		return rewards;
	}

	/// <summary>One reward; an accessory reward counts a_cnt of it. Null for an unknown kind.</summary>
	public static RewardBase DeserializeReward(Dictionary<string, object> a_dic, int a_cnt)
	{
		return Deserialize(a_dic, a_cnt, true, false);
	}

	private static RewardBase Deserialize(Dictionary<string, object> a_dic, int a_accessory_cnt, bool a_IsBox, bool a_IsPresent)
	{
		string reward_type = DictionaryUtil.GetString(a_dic, "reward_type");
		bool present = a_IsPresent || DictionaryUtil.GetBool(a_dic, "present", false);
		int box_rarity = a_IsBox ? DictionaryUtil.GetInt(a_dic, "box_rarity") : 0;
		string chest_id = a_IsBox ? DictionaryUtil.GetString(a_dic, "chest_id") : string.Empty;
		switch (reward_type)
		{
			case OutGameConst.rewardtype_item:
				return new ItemRewardVO(reward_type, present, box_rarity, chest_id,
					DictionaryUtil.GetString(a_dic, "item_id"),
					DictionaryUtil.GetString(a_dic, "item_type"),
					DictionaryUtil.GetInt(a_dic, "param"),
					DictionaryUtil.GetInt(a_dic, "cnt"));
			case OutGameConst.rewardtype_accessory:
				return new AccessoryRewardVO(reward_type, present, box_rarity, chest_id,
					DictionaryUtil.GetString(a_dic, "accessory_id"),
					a_accessory_cnt);
			case OutGameConst.rewardtype_chara:
				return new CharaRewardVO(reward_type, present, box_rarity, chest_id,
					DictionaryUtil.GetString(a_dic, "chara_id"),
					DictionaryUtil.GetString(a_dic, "got_method"),
					DictionaryUtil.GetInt(a_dic, "soul"),
					DictionaryUtil.GetInt(a_dic, "chara_rank_before"),
					DictionaryUtil.GetInt(a_dic, "chara_rank_after"),
					DictionaryUtil.GetListLong(a_dic, "chara_rank_exp_table"),
					DictionaryUtil.GetLong(a_dic, "chara_rank_exp_before"),
					DictionaryUtil.GetLong(a_dic, "chara_rank_exp_after"));
			case OutGameConst.rewardtype_gold_coin:
				return new GoldCoinRewardVO(reward_type, present, box_rarity, chest_id, DictionaryUtil.GetInt(a_dic, OutGameConst.rewardtype_gold_coin));
			case OutGameConst.rewardtype_silver_coin:
				return new SilverCoinRewardVO(reward_type, present, box_rarity, chest_id, DictionaryUtil.GetInt(a_dic, OutGameConst.rewardtype_silver_coin));
			case OutGameConst.rewardtype_copper_coin:
				return new CopperCoinRewardVO(reward_type, present, box_rarity, chest_id, DictionaryUtil.GetInt(a_dic, OutGameConst.rewardtype_copper_coin));
			case OutGameConst.rewardtype_soul:
				return new SoulRewardVO(reward_type, present, box_rarity, DictionaryUtil.GetInt(a_dic, OutGameConst.rewardtype_soul));
		}
		return null;
	}
}
