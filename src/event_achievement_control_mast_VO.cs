/*
 * Serializable row of an event_achievement_control_id and title, both strings.
 */
using System;
using UnityEngine;

[Serializable]
public class event_achievement_control_mast_VO
{
	public string event_achievement_control_id;

	public string title;
}
