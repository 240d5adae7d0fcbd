using System;
using System.Collections.Generic;

/// <summary>
/// The present box API (GetPresentList, ReceivePresent, GetReceiveHistoryList), and the readers of what an answer says the player got
/// (accessory_got, chara_got, item_got, chara_story_open), which bring SVO's lists up to date.
/// </summary>
public class PresentBoxProxy
{
	/// <summary>How many gifts one "receive all" takes at most.</summary>
	public const int RECEIVE_ALL_MAX_NUM = 100;

	public static BaseProxy m_GetPresentList = new BaseProxy();
	public static BaseProxy m_ReceivePresent = new BaseProxy();
	public static BaseProxy m_GetReceiveHistoryList = new BaseProxy();

	/// <summary>
	/// Fetches the gifts into a_PresentList (a page of a_limit gifts from a_offset; -1: all of them).
	/// </summary>
	public static void GetPresentList_Call(PresentListVO a_PresentList, int a_offset, int a_limit)
	{
		Dictionary<string, object> arg = new Dictionary<string, object>();
		if (a_offset >= 0)
		{
			arg.Add("offset", a_offset);
		}
		if (a_limit >= 0)
		{
			arg.Add("limit", a_limit);
		}
		m_GetPresentList.Call("GetPresentList", arg,
			(response) =>
			{
				a_PresentList.presents.Clear();
				foreach (Dictionary<string, object> present in DictionaryUtil.GetListDictionary(response, "present"))
				{
					a_PresentList.presents.Add(DeserializePresent(present));
				}
				a_PresentList.total_count = response.ContainsKey("present_cnt") ? DictionaryUtil.GetInt(response, "present_cnt") : a_PresentList.presents.Count;
				SVO.user_data.present_cnt = a_PresentList.total_count;
				SVO.m_PresentList = a_PresentList;
				m_GetPresentList.m_callback_task_finish = true;
			},
			(response) =>
			{
				m_GetPresentList.m_callback_task_finish = true;
			});
	}

	/// <summary>Takes the gifts out of the box; what they give is added to the player's lists.</summary>
	public static void ReceivePresent_Call(List<long> a_present_ids, Action<List<RewardBase>> a_callback)
	{
		Dictionary<string, object> arg = new Dictionary<string, object>();
		arg.Add("present_id", a_present_ids);
		m_ReceivePresent.Call("ReceivePresent", arg,
			(response) =>
			{
				ItemBoxProxy.SyncUserdataFromReward(response);
				// The answer carries the whole item list after the gifts.
				if (response.ContainsKey("item") && response["item"] is System.Collections.IList)
				{
					ItemBoxProxy.ListDeserialize(response);
				}
				AccessoryListDeserialize(response);
				CharaListDeserialize(response);
				ItemListDeserialize(response);
				CharaStoryListDeserialize(response);
				if (response.ContainsKey("present_cnt"))
				{
					SVO.user_data.present_cnt = DictionaryUtil.GetInt(response, "present_cnt");
				}
				m_ReceivePresent.m_callback_task_finish = true;
				if (a_callback != null)
				{
					a_callback(ItemBoxProxy.DeserializeRewardList(DictionaryUtil.GetListDictionary(response, "received")));
				}
			},
			(response) =>
			{
				m_ReceivePresent.m_callback_task_finish = true;
			});
	}

	/// <summary>
	/// Fetches the gifts received into a_PresentList, each with the time it was received.
	/// </summary>
	public static void GetReceiveHistoryList_Call(PresentListVO a_PresentList)
	{
		m_GetReceiveHistoryList.Call("GetReceiveHistoryList", new Dictionary<string, object>(),
			(response) =>
			{
				a_PresentList.presents.Clear();
				foreach (Dictionary<string, object> present in DictionaryUtil.GetListDictionary(response, "present"))
				{
					a_PresentList.presents.Add(DeserializePresent(present));
				}
				a_PresentList.total_count = a_PresentList.presents.Count;
				m_GetReceiveHistoryList.m_callback_task_finish = true;
			},
			(response) =>
			{
				m_GetReceiveHistoryList.m_callback_task_finish = true;
			});
	}

	private static PresentVO DeserializePresent(Dictionary<string, object> a_dic)
	{
		PresentVO vo = new PresentVO();
		vo.present_id = DictionaryUtil.GetLong(a_dic, "present_id");
		vo.message = DictionaryUtil.GetString(a_dic, "reason");
		vo.expire_time = DictionaryUtil.GetLong(a_dic, "expire_time");
		vo.open_time = DictionaryUtil.GetLong(a_dic, "receive_dt");
		vo.present = ItemBoxProxy.DeserializeRewardList(new List<Dictionary<string, object>> { a_dic }, false, false, true);
		return vo;
	}

	/// <summary>The accessories got are added to SVO.accessory_list (and to a_GotList when given).</summary>
	public static void AccessoryListDeserialize(Dictionary<string, object> a_response, List<AccessoryVO> a_GotList = null)
	{
		foreach (Dictionary<string, object> dic in DictionaryUtil.GetListDictionary(a_response, "accessory_got"))
		{
			AccessoryVO vo = AccessoryProxy.Deserialize(dic);
			if (SVO.accessory_list.GetAccessoryVOByUqid(vo.accessory_uqid) == null)
			{
				SVO.accessory_list.accessory.Add(vo);
			}
			if (a_GotList != null)
			{
				a_GotList.Add(vo);
			}
		}
	}

	/// <summary>The characters got that the player did not have are added to SVO.chara_list.</summary>
	public static void CharaListDeserialize(Dictionary<string, object> a_response)
	{
		foreach (Dictionary<string, object> dic in DictionaryUtil.GetListDictionary(a_response, "chara_got"))
		{
			CharaVO vo = CharaProxy.ListDeserialize_chara(dic);
			if (!CharaProxy.IsSameCharaInList(vo.chara_id))
			{
				SVO.chara_list.chara.Add(vo);
			}
		}
	}

	/// <summary>The items got are added to the counts of SVO.item_list.</summary>
	public static void ItemListDeserialize(Dictionary<string, object> a_response)
	{
		foreach (Dictionary<string, object> dic in DictionaryUtil.GetListDictionary(a_response, "item_got"))
		{
			ItemVO got = new ItemVO(dic);
			ItemVO own = SVO.item_list.GetItemVoFromId(got.item_id);
			if (own == null)
			{
				SVO.item_list.items.Add(got);
			}
			else
			{
				own.cnt += got.cnt;
			}
		}
	}

	/// <summary>The stories opened ({chara_id, scenario_id, type: main|sub|cos}) are opened in the characters of SVO.chara_list.</summary>
	public static void CharaStoryListDeserialize(Dictionary<string, object> a_response)
	{
		CharaStoryListDeserialize(DictionaryUtil.GetListDictionary(a_response, "chara_story_open"));
	}

	/// <summary>The stories of the list are opened in the characters of SVO.chara_list.</summary>
	public static void CharaStoryListDeserialize(List<Dictionary<string, object>> a_chara_story_open)
	{
		foreach (Dictionary<string, object> dic in a_chara_story_open)
		{
			if (dic == null)
			{
				continue;
			}
			CharaVO chara = SVO.chara_list.GetCharaVOByCharaId(DictionaryUtil.GetString(dic, "chara_id"));
			if (chara == null)
			{
				continue;
			}
			string scenario_id = DictionaryUtil.GetString(dic, "scenario_id");
			string type = DictionaryUtil.GetString(dic, "type");
			List<CharaStoryVO> stories = type == CharaStoryVO.SCENARIO_TYPE_SUB ? chara.chara_story.sub
				: type == CharaStoryVO.SCENARIO_TYPE_COSTUME ? chara.chara_story.costume : chara.chara_story.main;
			CharaStoryVO story = stories.Find(x => x.scenario_id == scenario_id);
			if (story != null)
			{
				story.open = true;
			}
			else
			{
				stories.Add(CharaProxy.ListDeserialize_CharaStory(dic, true));
			}
		}
	}
}
