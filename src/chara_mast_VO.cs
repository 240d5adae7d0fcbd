/*
 * Serializable character definition row: identity and text strings, unsigned element_type, rarity
 * and level fields, then six stats, hp, attack, defense, tech, speed and luck, each given as a
 * signed _default, a signed _max and a string _growth_id. These parallel sets mean a new stat
 * needs all three fields; damage_weight has only a default. expression is a List<int>.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class chara_mast_VO
{
	public string chara_group_id;

	public string chara_id;

	public string chara_name;

	public string chara_kana;

	public string chara_rubi_name;

	public string chara_desc;

	public string chara_type;

	public uint element_type;

	public uint rarity;

	public uint lv_default;

	public uint lv_per_maxlimit;

	public string buff;

	public string birthday;

	public string cv;

	public string illustrator;

	public string sword_hamon;

	public string accessory_default_id;

	public int hp_default;

	public int attack_default;

	public int defense_default;

	public int tech_default;

	public int speed_default;

	public int luck_default;

	public int damage_weight_default;

	public int hp_max;

	public int attack_max;

	public int defense_max;

	public int tech_max;

	public int speed_max;

	public int luck_max;

	public string hp_growth_id;

	public string attack_growth_id;

	public string defense_growth_id;

	public string tech_growth_id;

	public string speed_growth_id;

	public string luck_growth_id;

	public string minichara_filename_normal;

	public string minichara_skinname_normal;

	public string default_bg;

	public string costume_id;

	public List<int> expression;

	public string trust_table_type;
}
