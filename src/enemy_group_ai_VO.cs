/*
 * Serializable group AI row with an int id, float cool times and int attacker_num and damage_wait.
 */
using System;
using UnityEngine;

[Serializable]
public class enemy_group_ai_VO
{
	public int id;

	public string description;

	public int attack_target;

	public float attack_cool_time;

	public int attacker_num;

	public float put_attack_cool_time;

	public float wait_cool_time;

	public int damage_wait;
}
