/*
 * Serializable enemy definition row. Eight stats, hp, attack, defense, armor, super_armor, tech,
 * speed and luck, each have a signed _default, a signed _max and a string _growth_id;
 * damage_weight has only a default. buff_time_rate, races and hp_gauge_rate are strings, and
 * hp_gauge_num is an int.
 */
using System;
using UnityEngine;

[Serializable]
public class enemy_mast_VO
{
	public string enemy_id;

	public string enemy_name;

	public string enemy_ruby;

	public string motion_id;

	public string anime_id;

	public string skin_name;

	public string buff;

	public string buff_time_rate;

	public string races;

	public int hp_default;

	public int attack_default;

	public int defense_default;

	public int armor_default;

	public int super_armor_default;

	public int tech_default;

	public int speed_default;

	public int luck_default;

	public int damage_weight_default;

	public int hp_max;

	public int attack_max;

	public int defense_max;

	public int armor_max;

	public int super_armor_max;

	public int tech_max;

	public int speed_max;

	public int luck_max;

	public string hp_growth_id;

	public string attack_growth_id;

	public string defense_growth_id;

	public string armor_growth_id;

	public string super_armor_growth_id;

	public string tech_growth_id;

	public string speed_growth_id;

	public string luck_growth_id;

	public int hp_gauge_num;

	public string hp_gauge_rate;

	public string form_prefix;
}
