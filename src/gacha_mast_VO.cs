/*
 * Serializable gacha row naming gacha_weight_id and first_gacha_weight_id strings.
 */
using System;
using UnityEngine;

[Serializable]
public class gacha_mast_VO
{
	public string gacha_id;

	public string name;

	public string desc;

	public string gacha_weight_id;

	public string first_gacha_weight_id;
}
