/*
 * Reads one prize of a gacha history record out of a parsed key-value response into read-only
 * properties, fetching each value through DictionaryUtil by its fixed key name.
 */
using System.Collections.Generic;

/// <summary>
/// ガチャ履歴の当たり一つ（prize_list の一件）.
/// </summary>
public class GachaHistoryPrizeVO
{
	public GachaHistoryPrizeVO(Dictionary<string, object> a_prize)
	{
		prize_item_info = DictionaryUtil.GetString(a_prize, "prize_item_info");
		prize_id = DictionaryUtil.GetLong(a_prize, "prize_id");
		prize_item_name = DictionaryUtil.GetString(a_prize, "prize_item_name");
		seq = DictionaryUtil.GetInt(a_prize, "seq");
	}

	/// <summary>"A:刀装品ID:数" など</summary>
	public string prize_item_info { get; private set; }
	public long prize_id { get; private set; }
	public string prize_item_name { get; private set; }
	public int seq { get; private set; }
}
