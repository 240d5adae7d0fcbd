/*
 * Holds the result of a skill accessory capacity extension: silver and gold coins before and
 * after, and the skill accessory capacity before, after and its limit. The properties have private
 * setters, so only the two constructors fill them. The parameterless constructor sets zeros, and
 * the other reads the same-named keys from a response dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillExtensionResponseVO
{
	public SkillExtensionResponseVO()
	{
		this.silver_coin_before = 0;
		this.silver_coin_after = 0;
		this.gold_coin_before = 0;
		this.gold_coin_after = 0;

		this.max_skl_accessory_cnt_before = 0;
		this.max_skl_accessory_cnt_after = 0;
		this.max_skl_accessory_cnt_limit = 0;
    }

    public SkillExtensionResponseVO(Dictionary<string, object> dict)
    {
        this.silver_coin_before = DictionaryUtil.GetInt(dict, "silver_coin_before");
        this.silver_coin_after = DictionaryUtil.GetInt(dict, "silver_coin_after");
        this.gold_coin_before = DictionaryUtil.GetInt(dict, "gold_coin_before");
        this.gold_coin_after = DictionaryUtil.GetInt(dict, "gold_coin_after");

        this.max_skl_accessory_cnt_before = DictionaryUtil.GetInt(dict, "max_skl_accessory_cnt_before");
        this.max_skl_accessory_cnt_after = DictionaryUtil.GetInt(dict, "max_skl_accessory_cnt_after");
        this.max_skl_accessory_cnt_limit = DictionaryUtil.GetInt(dict, "max_skl_accessory_cnt_limit");
    }
    public int silver_coin_before { get; private set; }
    public int silver_coin_after  { get; private set; }
	public int gold_coin_before   { get; private set; }
	public int gold_coin_after    { get; private set; }

	public int max_skl_accessory_cnt_before { get; private set; }
	public int max_skl_accessory_cnt_after  { get; private set; }
	public int max_skl_accessory_cnt_limit  { get; private set; }
}
