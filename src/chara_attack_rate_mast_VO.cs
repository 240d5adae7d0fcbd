/*
 * Serializable row of four signed int attack rates for one chara_id.
 */
using System;
using UnityEngine;

[Serializable]
public class chara_attack_rate_mast_VO
{
	public string chara_id;

	public int common_attack_rate;

	public int skill_attack_rate;

	public int spe_skill_attack_rate;

	public int throw_attack_rate;
}
