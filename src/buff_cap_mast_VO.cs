/*
 * Serializable row pairing an int buff_type with a float cap.
 */
using System;
using UnityEngine;

[Serializable]
public class buff_cap_mast_VO
{
	public int buff_type;

	public float cap;
}
