using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the player has been seen to get (reward ids), kept on this device so a reward shows as new only the first time.
/// </summary>
public static class LocalDataManager
{
	private const string KEY_GOT_USER_REWARD_LIST = "GotUserRewardList";

	/// <summary>The ids saved so far (empty when none).</summary>
	public static List<string> LoadGotUserRewardList()
	{
		string saved = PlayerPrefs.GetString(KEY_GOT_USER_REWARD_LIST, string.Empty);
		return saved.Length == 0 ? new List<string>() : new List<string>(saved.Split(','));
	}

	/// <summary>Adds the id (once) and saves the list.</summary>
	public static void SaveGotUserRewardList(string id)
	{
		List<string> list = LoadGotUserRewardList();
		if (list.Contains(id))
		{
			return;
		}
		list.Add(id);
		PlayerPrefs.SetString(KEY_GOT_USER_REWARD_LIST, string.Join(",", list.ToArray()));
		PlayerPrefs.Save();
	}
}
