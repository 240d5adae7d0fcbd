/*
 * Serializable voice row per chara_id and voice_id; emotion is signed, its other numbers unsigned.
 */
using System;
using UnityEngine;

[Serializable]
public class chara_voice_mast_VO
{
	public string chara_id;

	public string voice_id;

	public uint trust_level;

	public uint no;

	public string message;

	public int emotion;

	public uint emote_id;

	public uint apple_flg;
}
