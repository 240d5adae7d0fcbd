/*
 * ScriptableObject asset keeping chara_image_position_mast_VO rows in elements, starting empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class chara_image_position_mast_VOs : ScriptableObject
{
	public List<chara_image_position_mast_VO> elements = new List<chara_image_position_mast_VO>();
}
