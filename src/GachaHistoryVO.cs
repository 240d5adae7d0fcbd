/*
 * Holds one record of the player's gacha history as read-only values passed to the constructor. It
 * covers when it was drawn, in which gacha control and step, what was spent, how many times it was
 * drawn and which prizes it gave.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ガチャ履歴一件（GachaHistory の gacha_history）.
/// </summary>
public class GachaHistoryVO
{
	/// <summary>
	/// Takes an already-built prize list and keeps it by reference. step_no arrives here as an
	/// unsigned value, while GachaGroupVO keeps its step number as an int.
	/// </summary>
	public GachaHistoryVO(long _regdt, string _consume_item_info, string _gacha_name, string _gacha_id, long _id, string _gacha_control_id,
		uint _step_no, string _gacha_weight_id_1, string _gacha_weight_id_n, int _gacha_times, List<GachaHistoryPrizeVO> _prize_list)
	{
		regdt = _regdt;
		consume_item_info = _consume_item_info;
		gacha_name = _gacha_name;
		gacha_id = _gacha_id;
		id = _id;
		gacha_control_id = _gacha_control_id;
		step_no = _step_no;
		gacha_weight_id_1 = _gacha_weight_id_1;
		gacha_weight_id_n = _gacha_weight_id_n;
		gacha_times = _gacha_times;
		prize_list = _prize_list;
	}

	public long regdt { get; private set; }
	public string consume_item_info { get; private set; }
	public string gacha_name { get; private set; }
	public string gacha_id { get; private set; }
	public long id { get; private set; }
	public string gacha_control_id { get; private set; }
	public uint step_no { get; private set; }
	public string gacha_weight_id_1 { get; private set; }
	public string gacha_weight_id_n { get; private set; }
	public int gacha_times { get; private set; }
	public List<GachaHistoryPrizeVO> prize_list { get; private set; }
}
