/*
 * Serializable gift row for a chara_id and item_id holding three reaction sets, gift, bunish and
 * return, each made of face, voice and message strings.
 */
using System;
using UnityEngine;

[Serializable]
public class chara_gift_mast_VO
{
	public string chara_id;

	public string item_id;

	public string gift_reaction_face;

	public string gift_reaction_voice;

	public string gift_reaction_message;

	public string bunish_reaction_face;

	public string bunish_reaction_voice;

	public string bunish_reaction_message;

	public string return_reaction_face;

	public string return_reaction_voice;

	public string return_reaction_message;
}
