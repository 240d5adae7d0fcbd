using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's accessories: reading them from an answer, the master's accessory as a reward, and the uqids the player
/// has already seen (kept on this device, so new ones can be marked).
/// </summary>
public class AccessoryProxy
{
	private const string KEY_KNOWN_ACCESSORY_UNIQUE_IDS = "KnownAccessoryUniqueIDs";

	/// <summary>One accessory of an answer ({accessory_uqid, accessory_id, level, limit_over, protect, get_time ...}).</summary>
	public static AccessoryVO Deserialize(Dictionary<string, object> a_dic)
	{
		AccessoryVO vo = new AccessoryVO();
		vo.accessory_uqid = DictionaryUtil.GetLong(a_dic, "accessory_uqid");
		vo.accessory_id = DictionaryUtil.GetString(a_dic, "accessory_id");
		vo.level = DictionaryUtil.GetInt(a_dic, "level");
		vo.limit_over = DictionaryUtil.GetUInt(a_dic, "limit_over");
		vo.is_protect = DictionaryUtil.GetBool(a_dic, "protect", false);
		vo.is_busy = DictionaryUtil.GetBool(a_dic, "is_busy", false);
		if (a_dic.ContainsKey("get_time"))
		{
			vo.get_time = DictionaryUtil.GetDateTimeAddMilliseconds(a_dic, "get_time");
		}
		vo.exp = DictionaryUtil.GetLong(a_dic, "exp");
		vo.exp_table = DictionaryUtil.GetListLong(a_dic, "exp_table");
		vo.GetClientMaster();
		return vo;
	}

	/// <summary>The master's accessory as a reward of a_cnt of it.</summary>
	public static AccessoryVO GetAccessoryVO(accessory_mast_VO a_accessory_mast_VO, int a_cnt)
	{
		AccessoryVO vo = new AccessoryVO(a_accessory_mast_VO.accessory_id, a_cnt);
		vo.GetClientMaster();
		return vo;
	}

	/// <summary>The uqids saved by SaveKnownAccessoryUniqueIDs (empty when none).</summary>
	public static List<long> LoadKnownAccessoryUniqueIDs()
	{
		List<long> ids = new List<long>();
		string saved = PlayerPrefs.GetString(KEY_KNOWN_ACCESSORY_UNIQUE_IDS, string.Empty);
		foreach (string id in saved.Split(','))
		{
			long value;
			if (long.TryParse(id, out value))
			{
				ids.Add(value);
			}
		}
		return ids;
	}

	public static void SaveKnownAccessoryUniqueIDs(List<long> a_ids)
	{
		PlayerPrefs.SetString(KEY_KNOWN_ACCESSORY_UNIQUE_IDS, string.Join(",", a_ids.ConvertAll(x => x.ToString()).ToArray()));
		PlayerPrefs.Save();
	}
}
