/*
 * ScriptableObject asset keeping chara_zoom_rect_mast_VO rows in elements, starting empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class chara_zoom_rect_mast_VOs : ScriptableObject
{
	public List<chara_zoom_rect_mast_VO> elements = new List<chara_zoom_rect_mast_VO>();
}
