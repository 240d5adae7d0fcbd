/*
 * Serializable soul row with a float value and unsigned set among string fields.
 */
using System;
using UnityEngine;

[Serializable]
public class chara_soul_mast_VO
{
	public string soul_type;

	public string name;

	public string effect;

	public float value;

	public string desc;

	public string type;

	public uint set;

	public string remarks;
}
