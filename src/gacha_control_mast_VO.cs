/*
 * Serializable gacha control row; term_display and gacha_help are unsigned ints.
 */
using System;
using UnityEngine;

[Serializable]
public class gacha_control_mast_VO
{
	public string gacha_control_id;

	public string name;

	public uint term_display;

	public uint gacha_help;

	public string gacha_group_id;
}
