/*
 * Passes each read, write and delete straight to Unity's PlayerPrefs, so the defaults given here
 * are what a missing key returns.
 */
using UnityEngine;

/// <summary>
/// 端末保存データ（PlayerPrefs）の窓口
/// </summary>
public static class PlayerPrefsEx
{
	public static int GetInt(string a_Key, int a_DefaultValue = 0)
	{
		return PlayerPrefs.GetInt(a_Key, a_DefaultValue);
	}

	public static void SetInt(string a_Key, int a_Value)
	{
		PlayerPrefs.SetInt(a_Key, a_Value);
	}

	public static string GetString(string a_Key, string a_DefaultValue = "")
	{
		return PlayerPrefs.GetString(a_Key, a_DefaultValue);
	}

	public static void SetString(string a_Key, string a_Value)
	{
		PlayerPrefs.SetString(a_Key, a_Value);
	}

	public static void DeleteKey(string a_Key)
	{
		PlayerPrefs.DeleteKey(a_Key);
	}

	/// <summary>
	/// Writes pending changes to disk at once rather than waiting for Unity's save on quit.
	/// </summary>
	public static void Save()
	{
		PlayerPrefs.Save();
	}
}
