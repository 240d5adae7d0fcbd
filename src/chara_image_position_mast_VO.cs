/*
 * Serializable layout row for one chara_id; its positions are List<int> or List<float> of unfixed
 * length, alongside float scales and a float mini_chara_position_y.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class chara_image_position_mast_VO
{
	public string chara_id;

	public List<int> emote_position;

	public float emote_scale;

	public List<float> face_position_pacentage;

	public List<int> adv_emote_position;

	public float adv_emote_scale;

	public List<int> battle_cutin_position;

	public List<int> stare_position;

	public List<int> favorite_position;

	public float mini_chara_position_y;
}
