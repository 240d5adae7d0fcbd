/*
 * Keeps the character sort table in a static instance created by the load callback, and maps a
 * chara_type string either to a CharacterType value or to its description text. Both lookups scan
 * for the first row whose chara_type equals the argument and read the table through the static
 * accessor, so they need the load callback to have run.
 */
using System;

public class chara_sort_mast_Proxy
{
	private static chara_sort_mast_Proxy singletonInstance;

	public chara_sort_mast_VOs m_chara_sort_mast_VOs_local;

	public chara_sort_mast_Proxy()
	{
	}

	public static chara_sort_mast_VOs m_chara_sort_mast_VOs
	{
		get
		{
			return chara_sort_mast_Proxy.singletonInstance.m_chara_sort_mast_VOs_local;
		}
	}

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<chara_sort_mast_VOs>("chara_sort_mast_VOs", delegate(chara_sort_mast_VOs aValue)
		{
			chara_sort_mast_Proxy.singletonInstance = new chara_sort_mast_Proxy();
			chara_sort_mast_Proxy.singletonInstance.m_chara_sort_mast_VOs_local = aValue;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return chara_sort_mast_Proxy.singletonInstance != null;
	}

	public static void Make()
	{
		if (chara_sort_mast_Proxy.m_chara_sort_mast_VOs == null)
		{
		}
	}

	/// <summary>
	/// Takes the two characters at index 1 and 2 and parses them as an integer: "A05" gives "05",
	/// then 5, cast to CharacterType. Non-numeric text gives UNDEFINED; a string shorter than three
	/// characters makes Substring throw ArgumentOutOfRangeException. The cast does not check that
	/// the number is a defined enum value.
	/// </summary>
	private static CharacterType _parse_chara_sort_id(string _charaType)
	{
		string s = _charaType.Substring(1, 2);
		int num;
		if (int.TryParse(s, out num))
		{
			return (CharacterType)num;
		}
		return CharacterType.UNDEFINED;
	}

	public static CharacterType GetMainTypeFromCharaType(string _charaType)
	{
		for (int i = 0; i < chara_sort_mast_Proxy.m_chara_sort_mast_VOs.elements.Count; i++)
		{
			if (chara_sort_mast_Proxy.m_chara_sort_mast_VOs.elements[i].chara_type.Equals(_charaType))
			{
				return chara_sort_mast_Proxy._parse_chara_sort_id(chara_sort_mast_Proxy.m_chara_sort_mast_VOs.elements[i].chara_sort_id);
			}
		}
		return CharacterType.UNDEFINED;
	}

	/// <summary>
	/// Returns string.Empty, not null, when no row matches.
	/// </summary>
	public static string GetTypeNameByID(string _charaType)
	{
		for (int i = 0; i < chara_sort_mast_Proxy.m_chara_sort_mast_VOs.elements.Count; i++)
		{
			if (chara_sort_mast_Proxy.m_chara_sort_mast_VOs.elements[i].chara_type.Equals(_charaType))
			{
				return chara_sort_mast_Proxy.m_chara_sort_mast_VOs.elements[i].description;
			}
		}
		return string.Empty;
	}
}
