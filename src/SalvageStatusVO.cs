/*
 * Holds one salvage run's status: its number and id, the character sent with its level and trust
 * level, the from and to times, and the return fee.
 */
using UnityEngine;

public class SalvageStatusVO
{
	public SalvageStatusVO()
	{
		salvage_no = string.Empty;
		salvage_id = string.Empty;
		chara_id = string.Empty;
		chara_level = 0;
		chara_trust_level = 0;
		from_time = 0;
		to_time = 0;
		return_fee = 0;
	}

	public string salvage_no { get; set; }
	public string salvage_id { get; set; }
	public string chara_id { get; set; }
	public int chara_level { get; set; }
	public int chara_trust_level { get; set; }
	public long from_time { get; set; }
	public long to_time { get; set; }
	public int return_fee { get; set; }

	/// <summary>
	/// Returns the part of salvage_id before the first '-', e.g. "3-12" gives "3"; an id with no
	/// '-' is returned whole.
	/// </summary>
	public string GetAreaId(){
		string[] idInfo = salvage_id.Split (new char[]{'-'});
		return idInfo[0];
	}
}
