/*
 * Row type of the tutorial party table, its asset, and extension methods that turn one character's
 * three accessory columns into slot pairs. A row names a stage and up to four characters, each
 * with a level and three accessory id and level pairs. CreateChara1Slots to CreateChara4Slots
 * differ only in which character's columns they read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// テーブルアクセス用
/// </summary>
[System.Serializable]
public class tutorial_party_mast_VO
{
	/// <summary>
	/// Matches the key that tutorial_party_mast_Proxy.GetTutorialPartyByStageId searches for.
	/// </summary>
	public string stage_id;
	/// <summary>
	/// Each character block is an id, a level, then three accessory id and level pairs; the slot
	/// methods below read only the accessory pairs.
	/// </summary>
	public string chara1_id;
	public int chara1_lv;
	public string chara1_acce1_id;
	public int chara1_acce1_lv;
	public string chara1_acce2_id;
	public int chara1_acce2_lv;
	public string chara1_acce3_id;
	public int chara1_acce3_lv;
	public string chara2_id;
	public int chara2_lv;
	public string chara2_acce1_id;
	public int chara2_acce1_lv;
	public string chara2_acce2_id;
	public int chara2_acce2_lv;
	public string chara2_acce3_id;
	public int chara2_acce3_lv;
	public string chara3_id;
	public int chara3_lv;
	public string chara3_acce1_id;
	public int chara3_acce1_lv;
	public string chara3_acce2_id;
	public int chara3_acce2_lv;
	public string chara3_acce3_id;
	public int chara3_acce3_lv;
	public string chara4_id;
	public int chara4_lv;
	public string chara4_acce1_id;
	public int chara4_acce1_lv;
	public string chara4_acce2_id;
	public int chara4_acce2_lv;
	public string chara4_acce3_id;
	public int chara4_acce3_lv;
}

/// <summary>
/// テーブルアクセス用
/// </summary>
public class tutorial_party_mast_VOs : ScriptableObject
{
	public List<tutorial_party_mast_VO> elements = new List<tutorial_party_mast_VO>();
}

/// <summary>
/// All four methods throw NullReferenceException on a null row, so check the result of
/// GetTutorialPartyByStageId, which is null for an unknown stage.
/// </summary>
public static class tutorial_party_mast_VO_Extension
{
	/// <summary>
	/// Returns three pairs in the order acce1, acce2, acce3. An empty slot becomes (string.Empty,
	/// 1) and its level column is ignored: ids "a", empty, "b" with levels 5, 7, 2 give ("a", 5),
	/// ("", 1), ("b", 2).
	/// </summary>
	public static List<KeyValuePair<string, int>> CreateChara1Slots(this tutorial_party_mast_VO vo)
	{
		List<KeyValuePair<string, int>> listRes = new List<KeyValuePair<string, int>>();

		// A slot counts as empty when IsNullOrNullStringOrEmpty returns true for its id.
		if (!vo.chara1_acce1_id.IsNullOrNullStringOrEmpty())
			listRes.Add(new KeyValuePair<string, int>(vo.chara1_acce1_id, vo.chara1_acce1_lv));
		else
			listRes.Add(new KeyValuePair<string, int>(string.Empty, 1));

		if (!vo.chara1_acce2_id.IsNullOrNullStringOrEmpty())
			listRes.Add(new KeyValuePair<string, int>(vo.chara1_acce2_id, vo.chara1_acce2_lv));
		else
			listRes.Add(new KeyValuePair<string, int>(string.Empty, 1));

		if (!vo.chara1_acce3_id.IsNullOrNullStringOrEmpty())
			listRes.Add(new KeyValuePair<string, int>(vo.chara1_acce3_id, vo.chara1_acce3_lv));
		else
			listRes.Add(new KeyValuePair<string, int>(string.Empty, 1));

		return listRes;
	}

	/// <summary>
	/// Same shape and rules as CreateChara1Slots, for the chara2 columns.
	/// </summary>
	public static List<KeyValuePair<string, int>> CreateChara2Slots(this tutorial_party_mast_VO vo)
	{
		List<KeyValuePair<string, int>> listRes = new List<KeyValuePair<string, int>>();

		if (!vo.chara2_acce1_id.IsNullOrNullStringOrEmpty())
			listRes.Add(new KeyValuePair<string, int>(vo.chara2_acce1_id, vo.chara2_acce1_lv));
		else
			listRes.Add(new KeyValuePair<string, int>(string.Empty, 1));

		if (!vo.chara2_acce2_id.IsNullOrNullStringOrEmpty())
			listRes.Add(new KeyValuePair<string, int>(vo.chara2_acce2_id, vo.chara2_acce2_lv));
		else
			listRes.Add(new KeyValuePair<string, int>(string.Empty, 1));

		if (!vo.chara2_acce3_id.IsNullOrNullStringOrEmpty())
			listRes.Add(new KeyValuePair<string, int>(vo.chara2_acce3_id, vo.chara2_acce3_lv));
		else
			listRes.Add(new KeyValuePair<string, int>(string.Empty, 1));

		return listRes;
	}
	
	/// <summary>
	/// Same as above for the chara3 columns.
	/// </summary>
	public static List<KeyValuePair<string, int>> CreateChara3Slots(this tutorial_party_mast_VO vo)
	{
		List<KeyValuePair<string, int>> listRes = new List<KeyValuePair<string, int>>();

		if (!vo.chara3_acce1_id.IsNullOrNullStringOrEmpty())
			listRes.Add(new KeyValuePair<string, int>(vo.chara3_acce1_id, vo.chara3_acce1_lv));
		else
			listRes.Add(new KeyValuePair<string, int>(string.Empty, 1));

		if (!vo.chara3_acce2_id.IsNullOrNullStringOrEmpty())
			listRes.Add(new KeyValuePair<string, int>(vo.chara3_acce2_id, vo.chara3_acce2_lv));
		else
			listRes.Add(new KeyValuePair<string, int>(string.Empty, 1));

		if (!vo.chara3_acce3_id.IsNullOrNullStringOrEmpty())
			listRes.Add(new KeyValuePair<string, int>(vo.chara3_acce3_id, vo.chara3_acce3_lv));
		else
			listRes.Add(new KeyValuePair<string, int>(string.Empty, 1));

		return listRes;
	}
	
	/// <summary>
	/// Same as above for the chara4 columns; the list holds three entries, so callers can index
	/// slots 0 to 2.
	/// </summary>
	public static List<KeyValuePair<string, int>> CreateChara4Slots(this tutorial_party_mast_VO vo)
	{
		List<KeyValuePair<string, int>> listRes = new List<KeyValuePair<string, int>>();

		if (!vo.chara4_acce1_id.IsNullOrNullStringOrEmpty())
			listRes.Add(new KeyValuePair<string, int>(vo.chara4_acce1_id, vo.chara4_acce1_lv));
		else
			listRes.Add(new KeyValuePair<string, int>(string.Empty, 1));

		if (!vo.chara4_acce2_id.IsNullOrNullStringOrEmpty())
			listRes.Add(new KeyValuePair<string, int>(vo.chara4_acce2_id, vo.chara4_acce2_lv));
		else
			listRes.Add(new KeyValuePair<string, int>(string.Empty, 1));

		if (!vo.chara4_acce3_id.IsNullOrNullStringOrEmpty())
			listRes.Add(new KeyValuePair<string, int>(vo.chara4_acce3_id, vo.chara4_acce3_lv));
		else
			listRes.Add(new KeyValuePair<string, int>(string.Empty, 1));

		return listRes;
	}
}
