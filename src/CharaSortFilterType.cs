/*
 * Pairs a sort or filter id, empty by default, with a list of type strings that starts empty.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// キャラ ソート/フィルターのタイプVO
/// </summary>
public class CharaSortFilterType
{
	public string id;

	public List<string> types;

	public CharaSortFilterType(string a_id = "")
	{
		id = a_id;
		types = new List<string>();
	}
}
