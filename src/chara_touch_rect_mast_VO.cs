/*
 * Serializable touch area row; area_rect and voice_id are lists of unfixed length.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class chara_touch_rect_mast_VO
{
	public string chara_id;

	public uint area_no;

	public List<int> area_rect;

	public List<string> voice_id;
}
