using System.Collections.Generic;

/// <summary>
/// DictionaryUtil's readers of a decoded server answer, as extension methods.
/// </summary>
public static class DictionaryExtension
{
	public static string GetString(this Dictionary<string, object> dic, string key)
	{
		return DictionaryUtil.GetString(dic, key);
	}

	public static int GetInt(this Dictionary<string, object> dic, string key)
	{
		return DictionaryUtil.GetInt(dic, key);
	}

	public static Dictionary<string, object> GetDictionary(this Dictionary<string, object> dic, string key)
	{
		return DictionaryUtil.GetDictionary(dic, key);
	}
}
