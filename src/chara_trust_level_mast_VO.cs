/*
 * Serializable row for one unsigned trust_level with three string fields.
 */
using System;
using UnityEngine;

[Serializable]
public class chara_trust_level_mast_VO
{
	public uint trust_level;

	public string incentive_type;

	public string message;

	public string table_type;
}
