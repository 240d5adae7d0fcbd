/*
 * Unity ScriptableObject asset whose elements list holds accessory_mast_VO rows, empty at
 * creation.
 */
using System.Collections.Generic;
using UnityEngine;

public class accessory_mast_VOs : ScriptableObject
{
	public List<accessory_mast_VO> elements = new List<accessory_mast_VO>();
}
