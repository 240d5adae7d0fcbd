/*
 * Holds the result of a gacha spin as read-only values. These are the main and bonus rewards with
 * the order to show them in, the reward application, the spent currency's amounts before and
 * after, and the player's skill and equip accessory counts and limits. Nothing is derived from
 * them.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ガチャを回した結果（GachaSpin）. 本体と特典の報酬、通貨の前後、刀装品の所持数を持つ.
/// </summary>
public class GachaResultResponseVO
{
	/// <summary>
	/// Each argument is stored unchanged, so the reward lists share their contents with the caller.
	/// </summary>
	public GachaResultResponseVO(
		List<string> _reward_order,
		List<RewardBase> _gacha,
		List<RewardBase> _bonus,
		RewardApplicationResponseVO _reward_application,
		string _currency,
		int _currency_before,
		int _currency_after,
		int _curr_skl_accessory_cnt,
		int _max_skl_accessory_cnt,
		int _max_skl_accessory_cnt_limit,
		int _curr_equ_accessory_cnt,
		int _max_equ_accessory_cnt,
		int _max_equ_accessory_cnt_limit
	)
	{
		reward_order = _reward_order;
		gacha = _gacha;
		bonus = _bonus;
		reward_application = _reward_application;
		currency = _currency;
		currency_before = _currency_before;
		currency_after = _currency_after;
		// Skill and equip accessories each carry a current count, a maximum and a limit on that
		// maximum, all kept as separate values.
		curr_skl_accessory_cnt = _curr_skl_accessory_cnt;
		max_skl_accessory_cnt = _max_skl_accessory_cnt;
		max_skl_accessory_cnt_limit = _max_skl_accessory_cnt_limit;
		curr_equ_accessory_cnt = _curr_equ_accessory_cnt;
		max_equ_accessory_cnt = _max_equ_accessory_cnt;
		max_equ_accessory_cnt_limit = _max_equ_accessory_cnt_limit;
	}

	public List<string> reward_order { get; private set; }
	public List<RewardBase> gacha { get; private set; }
	public List<RewardBase> bonus { get; private set; }
	public RewardApplicationResponseVO reward_application { get; private set; }
	/// <summary>使った通貨（金のコインだけの時は空）</summary>
	public string currency { get; private set; }
	public int currency_before { get; private set; }
	public int currency_after { get; private set; }
	public int curr_skl_accessory_cnt { get; private set; }
	public int max_skl_accessory_cnt { get; private set; }
	public int max_skl_accessory_cnt_limit { get; private set; }
	public int curr_equ_accessory_cnt { get; private set; }
	public int max_equ_accessory_cnt { get; private set; }
	public int max_equ_accessory_cnt_limit { get; private set; }
}
