/*
 * Serializable zoom area row with the chara_touch_rect_mast_VO fields plus a point_center
 * List<int>.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class chara_zoom_rect_mast_VO
{
	public string chara_id;

	public uint area_no;

	public List<int> area_rect;

	public List<int> point_center;

	public List<string> voice_id;
}
