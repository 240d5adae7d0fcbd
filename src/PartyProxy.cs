/*
 * Sends the three party calls through one wrapper and rebuilds SVO.party_list from any answer that
 * carries a party list. On success the answer is read first, then the proxy's finish flag is set,
 * then the caller's callback runs, so the callback already sees the new list; on error only the
 * flag and the error callback run. Each API has its own BaseProxy, so their finish flags are kept
 * apart.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The parties API (PartyList, PartySetParty, SetDefault); the answers' party lists go to SVO.party_list.
/// A party is {party_no, default, leader_chara_id, sub1_chara_id, sub2_chara_id, and their *_chara_group_id}.
/// </summary>
public class PartyProxy
{
	public static BaseProxy m_List = new BaseProxy();
	public static BaseProxy m_SetParty = new BaseProxy();
	public static BaseProxy m_SetDefault = new BaseProxy();

	public static void List(Action a_callback)
	{
		// With no error callback, a failed list call only sets the finish flag.
		Call(m_List, "PartyList", new Dictionary<string, object>(), a_callback, null);
	}

	/// <summary>Saves the party's members.</summary>
	public static void SetParty(PartyVO a_PartyVO, Action a_callback, Action a_error_callback)
	{
		Dictionary<string, object> arg = new Dictionary<string, object>();
		arg.Add("party_no", a_PartyVO.party_no);
		arg.Add("leader_chara_id", a_PartyVO.leader_chara_id);
		arg.Add("sub1_chara_id", a_PartyVO.sub1_chara_id);
		arg.Add("sub2_chara_id", a_PartyVO.sub2_chara_id);
		Call(m_SetParty, "PartySetParty", arg, a_callback, a_error_callback);
	}

	/// <summary>Makes the party the default one.</summary>
	public static void SetDefault(PartyVO a_PartyVO, Action a_callback, Action a_error_callback)
	{
		Dictionary<string, object> arg = new Dictionary<string, object>();
		arg.Add("party_no", a_PartyVO.party_no);
		Call(m_SetDefault, "SetDefault", arg, a_callback, a_error_callback);
	}

	private static void Call(BaseProxy a_Proxy, string a_ApiName, Dictionary<string, object> a_arg, Action a_callback, Action a_error_callback)
	{
		a_Proxy.Call(a_ApiName, a_arg,
			(response) =>
			{
				// This runs before the callback so the callback reads the updated SVO.party_list.
				ListDeserialize(response);
				a_Proxy.m_callback_task_finish = true;
				if (a_callback != null)
				{
					a_callback();
				}
			},
			(response) =>
			{
				a_Proxy.m_callback_task_finish = true;
				if (a_error_callback != null)
				{
					a_error_callback();
				}
			});
	}

	private static void ListDeserialize(Dictionary<string, object> a_response)
	{
		// An answer without "party" leaves SVO.party_list and m_CallPartyProxyList as they were.
		if (!a_response.ContainsKey("party"))
		{
			return;
		}
		PartyListVO list = new PartyListVO();
		foreach (Dictionary<string, object> dic in DictionaryUtil.GetListDictionary(a_response, "party"))
		{
			PartyVO vo = new PartyVO();
			vo.party_no = DictionaryUtil.GetInt(dic, "party_no");
			vo.leader_chara_id = DictionaryUtil.GetString(dic, "leader_chara_id");
			vo.sub1_chara_id = DictionaryUtil.GetString(dic, "sub1_chara_id");
			vo.sub2_chara_id = DictionaryUtil.GetString(dic, "sub2_chara_id");
			vo.leader_chara_group_id = DictionaryUtil.GetString(dic, "leader_chara_group_id");
			vo.sub1_chara_group_id = DictionaryUtil.GetString(dic, "sub1_chara_group_id");
			vo.sub2_chara_group_id = DictionaryUtil.GetString(dic, "sub2_chara_group_id");
			// If several entries are marked default the last one wins; if none is,
			// default_party_no stays 0 and default_party falls back to the first party unless some
			// party has number 0.
			if (DictionaryUtil.GetBool(dic, "default", false))
			{
				list.default_party_no = vo.party_no;
			}
			list.party.Add(vo);
		}
		// Members are looked up in SVO.chara_list here, so that list has to be loaded before this
		// answer is read.
		list.SetReference();
		SVO.party_list = list;
		SVO.m_CallPartyProxyList = true;
	}
}
