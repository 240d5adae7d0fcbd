using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The requests API as the my page uses it: RequestCheck (the state of the request slots, into SVO.request_slots) and
/// RequestProposal (a request a character proposes, into SVO.request_proposal); and the numbers of the finished requests
/// whose scene has been played, kept on this device.
/// </summary>
public class RequestProxy
{
	private const string KEY_RENDITION_PLAYED_REQUEST_NOS = "RenditionPlayedRequestNOs";

	public static BaseProxy m_Check = new BaseProxy();
	public static BaseProxy m_Proposal = new BaseProxy();

	public static void Check()
	{
		m_Check.Call("RequestCheck", new Dictionary<string, object>(),
			(response) =>
			{
				List<RequestSlotVO> slots = new List<RequestSlotVO>();
				foreach (Dictionary<string, object> dic in DictionaryUtil.GetListDictionary(response, "slot"))
				{
					slots.Add(DeserializeSlot(dic));
				}
				SVO.request_slots = slots;
				m_Check.m_callback_task_finish = true;
			},
			(response) =>
			{
				m_Check.m_callback_task_finish = true;
			});
	}

	public static void Proposal()
	{
		m_Proposal.Call("RequestProposal", new Dictionary<string, object>(),
			(response) =>
			{
				List<Dictionary<string, object>> requests = DictionaryUtil.GetListDictionary(response, "request");
				SVO.request_proposal = requests.Count > 0 && requests[0] != null ? new RequestProposalVO(requests[0]) : null;
				m_Proposal.m_callback_task_finish = true;
			},
			(response) =>
			{
				m_Proposal.m_callback_task_finish = true;
			});
	}

	private static RequestSlotVO DeserializeSlot(Dictionary<string, object> a_dic)
	{
		RequestSlotVO vo = new RequestSlotVO();
		vo.slot_no = DictionaryUtil.GetInt(a_dic, "slot_no");
		vo.status = DictionaryUtil.GetString(a_dic, "status");
		vo.request_no = DictionaryUtil.GetLong(a_dic, "request_no");
		vo.request_type_id = DictionaryUtil.GetString(a_dic, "request_type_id");
		vo.request_id = DictionaryUtil.GetString(a_dic, "request_id");
		vo.chara_id = DictionaryUtil.GetString(a_dic, "chara_id");
		vo.chara_group_id = DictionaryUtil.GetString(a_dic, "chara_group_id");
		vo.chara_level = DictionaryUtil.GetInt(a_dic, "chara_level");
		vo.chara_trust_level = DictionaryUtil.GetInt(a_dic, "chara_trust_level");
		vo.from_time = DictionaryUtil.GetLong(a_dic, "from_time");
		vo.to_time = DictionaryUtil.GetLong(a_dic, "to_time");
		vo.scenario_id = DictionaryUtil.GetString(a_dic, "scenario_id");
		vo.clear_cnt = DictionaryUtil.GetInt(a_dic, "clear_cnt");
		vo.progress = DictionaryUtil.GetInt(a_dic, "progress");
		vo.release_rank = DictionaryUtil.GetInt(a_dic, "release_rank");
		return vo;
	}

	/// <summary>The request numbers whose finishing scene has been played (empty when none saved).</summary>
	public static List<long> Load_RenditionPlayedRequestNOs()
	{
		List<long> nos = new List<long>();
		foreach (string no in PlayerPrefs.GetString(KEY_RENDITION_PLAYED_REQUEST_NOS, string.Empty).Split(','))
		{
			long value;
			if (long.TryParse(no, out value))
			{
				nos.Add(value);
			}
		}
		return nos;
	}

	public static void Save_RenditionPlayedRequestNOs(List<long> a_nos)
	{
		PlayerPrefs.SetString(KEY_RENDITION_PLAYED_REQUEST_NOS, string.Join(",", a_nos.ConvertAll(x => x.ToString()).ToArray()));
		PlayerPrefs.Save();
	}
}
