/*
 * Serializable emote row: unsigned face and emote_type plus face, sub-face and voice strings.
 */
using System;
using UnityEngine;

[Serializable]
public class chara_emote_mast_VO
{
	public string chara_id;

	public uint face;

	public uint emote_type;

	public string name;

	public string face_name;

	public string sub_face_name;

	public string voice_no;
}
