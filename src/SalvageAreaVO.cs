/*
 * Holds one salvage area's state along with its salvage quests, attaches the area master row by
 * area_id, and finds a quest within the area by salvage_id.
 */
using System.Collections.Generic;

public class SalvageAreaVO
{
	public const string FLAG_NEW = "new";
	public const string FLAG_CLEARD = "cleared";

	public SalvageAreaVO()
	{
		this.remain_salvage = 0;
		this.flag = string.Empty;
		this.area_id = string.Empty;
		this.salvage = new List<SalvageQuestVO>();
	}

	//残り回収可能時間
	public int remain_salvage { get; set; }

	public string flag { get; set; }

	public string area_id { get; set; }

	public List<SalvageQuestVO> salvage { get; set; }

	public battle_salvage_area_mast_VO m_battle_salvage_area_mast_VO { get; set; }

	public void GetClientMaster()
	{
		m_battle_salvage_area_mast_VO = battle_salvage_area_mast_Proxy.Get_battle_salvage_area_mast_VO_From_area_id(this.area_id);
	}

	public SalvageQuestVO GetSalvageQuestBySalvageId(string salvage_id)
	{
		// Linear scan that returns the first quest with an equal id, or null when none matches.
		for(int i=0; i<salvage.Count; i++)
		{
			if(salvage[i].salvage_id == salvage_id)
			{
				return salvage[i];
			}
		}
		return null;
	}
}
