/*
 * Serializable chapter row made only of strings, chapter_no and webview_url included.
 */
using System;
using UnityEngine;

[Serializable]
public class battle_chapter_mast_VO
{
	public string chapter_id;

	public string chapter_no;

	public string chapter_name;

	public string chapter_desc;

	public string webview_url;
}
