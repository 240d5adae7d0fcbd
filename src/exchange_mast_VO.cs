/*
 * Serializable exchange goods row; stock_num is a signed int, featured_flg and event_flg are
 * bools, and the exchangeable time bounds are kept as strings.
 */
using System;
using UnityEngine;

[Serializable]
public class exchange_mast_VO
{
	public string id;

	public string goods_info;

	public string icon;

	public string name;

	public string description;

	public string goods_type;

	public string item_info;

	public int stock_num;

	public bool featured_flg;

	public bool event_flg;

	public string exchangeable_from_time;

	public string exchangeable_to_time;
}
