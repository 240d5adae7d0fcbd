/*
 * Wraps each requests API in its own static BaseProxy and writes the parsed answer into SVO or
 * m_PickupResult. Check and Proposal parse their own answers. The slot-changing calls go through
 * CallSlots, which replaces the slot list, syncs the player's data from the answer, runs any extra
 * parsing, and only then marks the proxy finished. Every call marks its proxy finished on failure
 * too, and leaves the stored data as it was. The played-scene request numbers are stored as a
 * comma-separated string in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The requests API: RequestCheck (the state of the request slots, into SVO.request_slots) and RequestProposal (a request
/// a character proposes, into SVO.request_proposal) as the my page uses them; RequestList (the request types, into
/// SVO.request_types, and the slots), RequestStart, RequestTimeReduction, RequestAbort and RequestPickup (the outcome,
/// into m_PickupResult) as the request screen uses them, each answering the slots as they then are; and the numbers of
/// the finished requests whose scene has been played, kept on this device.
/// </summary>
public class RequestProxy
{
	/// <summary>
	/// The PlayerPrefs key of the comma-separated request numbers.
	/// </summary>
	private const string KEY_RENDITION_PLAYED_REQUEST_NOS = "RenditionPlayedRequestNOs";

	/// <summary>
	/// One proxy per API, so each call's finish flag is tracked on its own.
	/// </summary>
	public static BaseProxy m_Check = new BaseProxy();
	public static BaseProxy m_Proposal = new BaseProxy();
	public static BaseProxy m_List = new BaseProxy();
	public static BaseProxy m_Start = new BaseProxy();
	public static BaseProxy m_TimeReduction = new BaseProxy();
	public static BaseProxy m_Abort = new BaseProxy();
	public static BaseProxy m_Pickup = new BaseProxy();

	/// <summary>
	/// Replaced by each successful Pickup, and kept as it was after a failure.
	/// </summary>
	public static RequestResultVO m_PickupResult = new RequestResultVO();

	public static void Check()
	{
		m_Check.Call("RequestCheck", new Dictionary<string, object>(),
			(response) =>
			{
				// A new list replaces SVO.request_slots as a whole, so slots missing from the
				// answer are gone.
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
				// Failure only ends the task; SVO.request_slots keeps its previous value.
				m_Check.m_callback_task_finish = true;
			});
	}

	public static void Proposal()
	{
		m_Proposal.Call("RequestProposal", new Dictionary<string, object>(),
			(response) =>
			{
				List<Dictionary<string, object>> requests = DictionaryUtil.GetListDictionary(response, "request");
				// Only the first proposed request is kept; an empty list or a null first entry
				// sets the proposal to null.
				SVO.request_proposal = requests.Count > 0 && requests[0] != null ? new RequestProposalVO(requests[0]) : null;
				m_Proposal.m_callback_task_finish = true;
			},
			(response) =>
			{
				m_Proposal.m_callback_task_finish = true;
			});
	}

	public static void List()
	{
		CallSlots(m_List, "RequestList", new Dictionary<string, object>(), (response) =>
		{
			List<RequestTypeVO> types = new List<RequestTypeVO>();
			foreach (Dictionary<string, object> dic in DictionaryUtil.GetListDictionary(response, "request"))
			{
				RequestTypeVO type = new RequestTypeVO();
				type.request_type_id = DictionaryUtil.GetString(dic, "request_type_id");
				// Each type fills the rest of its data from the client master by its id.
				type.GetClientMaster();
				types.Add(type);
			}
			SVO.request_types = types;
		});
	}

	/// <summary>Starts a request of the type in the (empty) slot.</summary>
	public static void Start(int a_slot_no, string a_request_type_id)
	{
		// The slot number is sent together with the type id.
		CallSlots(m_Start, "RequestStart", new Dictionary<string, object> { { "slot_no", a_slot_no }, { Constant.Param.REQUEST_TYPE_ID, a_request_type_id } }, null);
	}

	/// <summary>Ends the request's time at once, paying its return fee in gold (else silver) coins.</summary>
	public static void TimeReduction(long a_request_no, bool a_IsGold)
	{
		// The currency is sent as G for gold or S for silver.
		CallSlots(m_TimeReduction, "RequestTimeReduction", new Dictionary<string, object> { { "request_no", a_request_no }, { "currency", a_IsGold ? "G" : "S" } }, null);
	}

	public static void Abort(long a_request_no)
	{
		CallSlots(m_Abort, "RequestAbort", new Dictionary<string, object> { { "request_no", a_request_no } }, null);
	}

	/// <summary>Takes the outcome of a completed request.</summary>
	public static void Pickup(long a_request_no)
	{
		CallSlots(m_Pickup, "RequestPickup", new Dictionary<string, object> { { "request_no", a_request_no } }, (response) =>
		{
			// Runs before CallSlots sets the finish flag, so once a successful call shows
			// finished, the new result is already here.
			m_PickupResult = DeserializeResult(response);
		});
	}

	/// <summary>A call whose answer carries the slots (into SVO.request_slots) and the player's coins and items after it.</summary>
	private static void CallSlots(BaseProxy a_Proxy, string a_ApiName, Dictionary<string, object> a_Arg, System.Action<Dictionary<string, object>> a_Deserialize)
	{
		a_Proxy.Call(a_ApiName, a_Arg,
			(response) =>
			{
				// The order is slots, then the player's data, then the call's own parsing, and the
				// finish flag last.
				List<RequestSlotVO> slots = new List<RequestSlotVO>();
				foreach (Dictionary<string, object> dic in DictionaryUtil.GetListDictionary(response, "slot"))
				{
					slots.Add(DeserializeSlot(dic));
				}
				SVO.request_slots = slots;
				ItemBoxProxy.SyncUserdataFromReward(response);
				if (a_Deserialize != null)
				{
					a_Deserialize(response);
				}
				a_Proxy.m_callback_task_finish = true;
			},
			(response) =>
			{
				// On failure none of the success steps run.
				a_Proxy.m_callback_task_finish = true;
			});
	}

	private static RequestResultVO DeserializeResult(Dictionary<string, object> a_dic)
	{
		RequestResultVO vo = new RequestResultVO();
		vo.success_degree = DictionaryUtil.GetString(a_dic, "success_degree");
		vo.progress_before = DictionaryUtil.GetInt(a_dic, "progress_before");
		vo.progress_after = DictionaryUtil.GetInt(a_dic, "progress_after");
		vo.gold_coin_before = DictionaryUtil.GetInt(a_dic, "gold_coin_before");
		vo.gold_coin_after = DictionaryUtil.GetInt(a_dic, "gold_coin_after");
		vo.silver_coin_before = DictionaryUtil.GetInt(a_dic, "silver_coin_before");
		vo.silver_coin_after = DictionaryUtil.GetInt(a_dic, "silver_coin_after");
		vo.copper_coin_before = DictionaryUtil.GetInt(a_dic, "copper_coin_before");
		vo.copper_coin_after = DictionaryUtil.GetInt(a_dic, "copper_coin_after");
		vo.trust_up_event = DictionaryUtil.GetBool(a_dic, "trust_up_event", false);
		vo.scenario_id = DictionaryUtil.GetString(a_dic, "scenario_id");
		vo.reward_order = DictionaryUtil.GetListString(a_dic, "reward_order");
		vo.pickup_reward = ItemBoxProxy.DeserializeRewardList(DictionaryUtil.GetListDictionary(a_dic, "pickup_reward"));
		vo.trust_level_up_reward = ItemBoxProxy.DeserializeRewardList(DictionaryUtil.GetListDictionary(a_dic, "trust_level_up_reward"));
		// grown_chara is built only when the answer carries it; otherwise the field keeps its
		// default.
		Dictionary<string, object> chara = DictionaryUtil.GetDictionary(a_dic, "grown_chara");
		if (chara != null)
		{
			vo.grown_chara = new CharaGrowthPatternResponseVO(DictionaryUtil.GetString(chara, "chara_id"), DictionaryUtil.GetString(chara, "chara_group_id"),
				a_trust_level_before: DictionaryUtil.GetInt(chara, "trust_level_before"), a_trust_level_after: DictionaryUtil.GetInt(chara, "trust_level_after"),
				a_trust_exp_before: DictionaryUtil.GetLong(chara, "trust_exp_before"), a_trust_exp_after: DictionaryUtil.GetLong(chara, "trust_exp_after"),
				a_trust_exp_table: DictionaryUtil.GetListLong(chara, "trust_exp_table"));
		}
		vo.chara_story_open = DictionaryUtil.GetListDictionary(a_dic, "chara_story_open");
		vo.cleared_request_type_id = DictionaryUtil.GetString(a_dic, "cleared_request_type_id");
		vo.cleared_request_id = DictionaryUtil.GetString(a_dic, "cleared_request_id");
		return vo;
	}

	/// <summary>
	/// The return fees go through GetFee, so an absent fee stays null rather than 0.
	/// </summary>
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
		vo.return_fee_gold_coin = GetFee(a_dic, "return_fee_gold_coin");
		vo.return_fee_silver_coin = GetFee(a_dic, "return_fee_silver_coin");
		vo.clear_cnt = DictionaryUtil.GetInt(a_dic, "clear_cnt");
		vo.progress = DictionaryUtil.GetInt(a_dic, "progress");
		vo.release_rank = DictionaryUtil.GetInt(a_dic, "release_rank");
		return vo;
	}

	/// <summary>A return fee, or null when the server sends none.</summary>
	private static int? GetFee(Dictionary<string, object> a_dic, string a_key)
	{
		object fee;
		// A missing key or a null value gives null; any other value goes through Convert.ToInt32.
		return a_dic.TryGetValue(a_key, out fee) && fee != null ? (int?)System.Convert.ToInt32(fee) : null;
	}

	/// <summary>The request numbers whose finishing scene has been played (empty when none saved).</summary>
	public static List<long> Load_RenditionPlayedRequestNOs()
	{
		List<long> nos = new List<long>();
		// A missing entry splits into one empty piece that fails to parse, giving an empty list.
		// Pieces that are not numbers are skipped as well.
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
		// A list of 12 and 34 is saved as "12,34". An empty list saves an empty string, which
		// loads back as an empty list. PlayerPrefs.Save writes the value out at once.
		PlayerPrefs.SetString(KEY_RENDITION_PLAYED_REQUEST_NOS, string.Join(",", a_nos.ConvertAll(x => x.ToString()).ToArray()));
		PlayerPrefs.Save();
	}
}
