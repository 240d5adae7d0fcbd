/*
 * Serializable prize row with unsigned prize_id, rarity and weight plus item_info.
 */
using System;
using UnityEngine;

[Serializable]
public class gacha_weight_mast_VO
{
	public string gacha_weight_id;

	public uint prize_id;

	public uint rarity;

	public string item_info;

	public uint weight;
}
