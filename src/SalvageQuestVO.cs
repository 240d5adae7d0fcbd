/*
 * Holds one salvage quest's server state: time window, bonus, clear counts, reward order and raw
 * drop rewards, plus the salvage master row that GetClientMaster attaches. GetAreaId recovers the
 * area id from the salvage id's prefix.
 */
using System;
using System.Collections.Generic;

public class SalvageQuestVO
{
	public const string FLAG_NEW = "new";
	public const string FLAG_CLEARD = "cleared";

	public SalvageQuestVO()
	{
		this.flag = string.Empty;
		this.salvage_id = string.Empty;
		this.salvage_time = 0;
		this.from_time = 0L;
		this.to_time = 0L;
		this.bonus = new QuestBonusVO();
		this.clear_cnt = 0;
		this.limit_clear_cnt = 0;
		this.reward_order = new List<string>();
		// Drop rewards stay as raw dictionaries here rather than RewardBase objects.
		this.drop_reward = new List<Dictionary<string, object>>();
		this.progress = 0;
	}

	public string flag { get; set; }

	public string salvage_id { get; set; }

  	public int salvage_time { get; set; }

	public long from_time { get; set; }

	public long to_time  { get; set; }

	public QuestBonusVO bonus { get; set; }

	public int clear_cnt { get; set; }

	public int limit_clear_cnt { get; set; }

	public List<string> reward_order { get; set; }

	public List<Dictionary<string, object>> drop_reward { get; set; }

	public int progress { get; set; }

	public battle_salvage_mast_VO m_battle_salvage_mast_VO { get; set; }

	/// <summary>
	/// salvage_idを"-"で分割して、一番最初の部分を返す
	/// </summary>
	/// <returns>The area identifier.</returns>
	public string GetAreaId()
	{
		// Text before the first hyphen, e.g. "a1-3" gives "a1"; an id with no hyphen is returned
		// whole, and the constructor's empty id gives an empty string.
		return this.salvage_id.Split('-')[0];
	}

	public void GetClientMaster()
	{
		m_battle_salvage_mast_VO = battle_salvage_mast_Proxy.Get_battle_salvage_mast_VO_From_salvage_id(this.salvage_id);
	}
}
