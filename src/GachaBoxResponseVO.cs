/*
 * Wraps a box gacha's contents, listed both by item and by rarity, and totals how many remain
 * across both lists.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ボックスガチャの中身（GachaBoxCheck）. アイテム別とレア度別の中身を持つ.
/// </summary>
public class GachaBoxResponseVO
{
	public GachaBoxResponseVO(string _gacha_control_id, List<GachaBoxItemVO> _item, List<GachaBoxItemVO> _rarity, bool _is_reset)
	{
		gacha_control_id = _gacha_control_id;
		item = _item;
		rarity = _rarity;
		is_reset = _is_reset;
	}

	public string gacha_control_id { get; private set; }
	public List<GachaBoxItemVO> item { get; private set; }
	public List<GachaBoxItemVO> rarity { get; private set; }
	/// <summary>リセット後の中身か</summary>
	public bool is_reset { get; private set; }

	/// <summary>箱に残っている数（アイテム別とレア度別の残りの合計）</summary>
	public int remain_cnt
	{
		get
		{
			// Adds every remain_cnt from item, then from rarity: item counts 3 and 2 plus a rarity
			// count of 4 give 9. Both lists must be non-null, or the getter throws.
			int count = 0;
			for (int i = 0; i < item.Count; i++) count += item[i].remain_cnt;
			for (int i = 0; i < rarity.Count; i++) count += rarity[i].remain_cnt;
			return count;
		}
	}
}
