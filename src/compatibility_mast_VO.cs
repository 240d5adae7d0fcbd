/*
 * Serializable row giving a float bonus for an attack_element and target_race string pair.
 */
using System;
using UnityEngine;

[Serializable]
public class compatibility_mast_VO
{
	public string attack_element;

	public string target_race;

	public float bonus;
}
