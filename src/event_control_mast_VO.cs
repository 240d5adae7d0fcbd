/*
 * Serializable event row; all six fields, chapter_id and gacha_control_id included, are strings.
 */
using System;
using UnityEngine;

[Serializable]
public class event_control_mast_VO
{
	public string event_id;

	public string chapter_id;

	public string event_type;

	public string webview_url;

	public string gacha_control_id;

	public string event_name;
}
