/*
 * Serializable row pairing a rarity and limit_over_count with an unsigned rebirth_cost.
 */
using System;
using UnityEngine;

[Serializable]
public class accessory_rebirth_cost_mast_VO
{
	public uint rarity;

	public uint limit_over_count;

	public uint rebirth_cost;
}
