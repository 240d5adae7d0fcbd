/*
 * ScriptableObject asset whose elements list holds chara_touch_rect_mast_VO rows, initially empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class chara_touch_rect_mast_VOs : ScriptableObject
{
	public List<chara_touch_rect_mast_VO> elements = new List<chara_touch_rect_mast_VO>();
}
