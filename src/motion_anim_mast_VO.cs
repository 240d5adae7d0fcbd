/*
 * Row type of the motion animation table and its asset. Most entries come in groups of two
 * animation names, an effect name and a float offset for that effect; motion_anim_mast_Proxy reads
 * the first row's strings as keys and each later row's strings as that character's replacements.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// テーブルアクセス用
/// </summary>
[System.Serializable]
public class motion_anim_mast_VO
{
	/// <summary>
	/// Names the character a row maps; only its first row is used when the maps are built.
	/// </summary>
	public string chara_id;
	public string move;
	public string attack1_1;
	public string attack1_2;
	public string effect_attack1;
	/// <summary>
	/// Read only when effect_attack1 in the same row is filled; the other _offset fields follow the
	/// same rule for their own effect.
	/// </summary>
	public float effect_attack1_offset;
	public string attack2_1;
	public string attack2_2;
	public string effect_attack2;
	public float effect_attack2_offset;
	public string attack3_1;
	public string attack3_2;
	public string effect_attack3;
	public float effect_attack3_offset;
	public string attack4_1;
	public string attack4_2;
	public string effect_attack4;
	public float effect_attack4_offset;
	public string attack5_1;
	public string attack5_2;
	public string effect_attack5;
	public float effect_attack5_offset;
	public string ex_attack1_1;
	public string ex_attack1_2;
	public string effect_ex_attack1;
	public float effect_ex_attack1_offset;
	public string ex_attack2_1;
	public string ex_attack2_2;
	public string effect_ex_attack2;
	public float effect_ex_attack2_offset;
	public string attack1_charge;
	public string attack1_charge_2;
	public string effect_attack1_charge;
	public float effect_attack1_charge_offset;
	public string attack3_charge;
	public string attack3_charge_2;
	public string effect_attack3_charge;
	public float effect_attack3_charge_offset;
	public string slash_down_1;
	public string slash_down_2;
	public string effect_slash_down;
	public float effect_slash_down_offset;
	public string thrust_1;
	public string thrust_2;
	public string effect_thrust;
	public float effect_thrust_offset;
	public string skill_attack_1;
	public string skill_attack_2;
	public string effect_skill_attack;
	public float effect_skill_attack_offset;
	/// <summary>
	/// The dash group has three animation names before its effect.
	/// </summary>
	public string dash_1;
	public string dash_2;
	public string dash_attack;
	public string effect_dash_attack;
	public float effect_dash_attack_offset;
	public string upper1_1;
	public string upper1_2;
	public string effect_upper1;
	public float effect_upper1_offset;
	public string skill_magic_1;
	public string skill_magic_2;
	public string effect_skill_magic;
	public float effect_skill_magic_offset;
	/// <summary>
	/// No effect or offset goes with these three names.
	/// </summary>
	public string special_attack;
	public string thrust_3;
	public string guard;
	public string param1_1;
	public string param1_2;
	public string effect_param1;
	public float effect_param1_offset;
	public string param2_1;
	public string param2_2;
	public string effect_param2;
	public float effect_param2_offset;
}

/// <summary>
/// テーブルアクセス用
/// </summary>
public class motion_anim_mast_VOs : ScriptableObject
{
	/// <summary>
	/// Row order matters: the proxy treats elements[0] differently from every later row.
	/// </summary>
	public List<motion_anim_mast_VO> elements = new List<motion_anim_mast_VO>();
}
