/*
 * ScriptableObject asset whose elements list holds accessory_rebirth_cost_mast_VO rows, initially
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class accessory_rebirth_cost_mast_VOs : ScriptableObject
{
	public List<accessory_rebirth_cost_mast_VO> elements = new List<accessory_rebirth_cost_mast_VO>();
}
