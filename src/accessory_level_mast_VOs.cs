/*
 * ScriptableObject asset that stores a list of accessory level rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class accessory_level_mast_VOs : ScriptableObject {
	public List<accessory_level_mast_VO> elements = new List<accessory_level_mast_VO>();
}
