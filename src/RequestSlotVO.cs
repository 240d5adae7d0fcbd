/// <summary>
/// Describes one request slot as sent by the server: its status, the request and character assigned
/// to it, a from/to time window, return fees, progress and the rank that unlocks it. status is
/// meant to hold one of the four STATUS_ strings; the constructor starts it empty, which matches
/// none of them.
/// </summary>
public class RequestSlotVO
{
	public static string STATUS_COMPLETED = "completed";
	public static string STATUS_REQUESTING = "requesting";
	public static string STATUS_EMPTY = "empty";
	public static string STATUS_UNRELEASED = "unreleased";

	public RequestSlotVO()
	{
		this.slot_no = 0;
		this.status = string.Empty;
		this.request_no = 0;
		this.request_type_id = string.Empty;
		this.request_id = string.Empty;
		this.chara_id = string.Empty;
		this.chara_level = 0;
		this.chara_trust_level = 0;
		this.from_time = 0L;
		this.to_time = 0L;
		this.scenario_id = string.Empty;
		// Null fees mean no value was supplied, unlike the zero defaults the counters get.
		this.return_fee_gold_coin = null;
		this.return_fee_silver_coin = null;
		this.clear_cnt = 0;
		this.progress = 0;
		this.release_rank = 0;
		// Stays null until a proposal number is assigned.
		this.request_proposal_no = null;
	}

	public int slot_no { get; set; }

	public string status { get; set; }

	public long request_no { get; set; }

	public string request_type_id { get; set; }

	public string request_id { get; set; }

	public string chara_id { get; set; }

	public string chara_group_id { get; set; }

	public int chara_level { get; set; }

	public int chara_trust_level { get; set; }

	public long from_time { get; set; }

	public long to_time { get; set; }

	public string scenario_id { get; set; }

	public int? return_fee_gold_coin { get; set; }
	public int? return_fee_silver_coin { get; set; }

	public int clear_cnt { get; set; }
	public int progress { get; set; }

	public int release_rank { get; set; }

	public long? request_proposal_no { get; set; }
}
