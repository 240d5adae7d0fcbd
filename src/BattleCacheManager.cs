/*
 * Stores objects by string key with a CACHE_FLAG and drops them in bulk around a preload. Init
 * must run first, since every other method reads the map it creates. StartPreLoad turns every
 * STAGE entry into CACHE, and EndPreLoad removes every entry still flagged CACHE. An entry
 * survives if SetFlag moved it to a numerically lower flag in between, or if it never held STAGE
 * or CACHE.
 */
using System.Collections.Generic;

/// <summary>
/// キャッシュ管理クラス
/// </summary>
public class BattleCacheManager
{
	/// <summary>
	/// オブジェクトリスト
	/// </summary>
	private Dictionary<string, KeyValuePair<BattleDefine.CACHE_FLAG, object>> m_ObjectMap;

	protected BaseDebug m_BaseDebug = new BaseDebug();

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public BattleCacheManager()
	{
	}

	/// <summary>
	/// Init
	/// </summary>
	public void Init()
	{
		// Repeated calls keep existing entries.
		if (m_ObjectMap == null)
		{
			m_ObjectMap = new Dictionary<string, KeyValuePair<BattleDefine.CACHE_FLAG, object>>();
		}
	}
	
	/// <summary>
	/// 以前から残してあるAssetBundleは全削除
	/// </summary>
	public void StartPreLoad()
	{
		List<string> list = new List<string>();
		SetCacheFlag(m_ObjectMap, ref list);
	}
	
	/// <summary>
	/// 最後に呼び出してね
	/// キャッシュしない設定のものを削除
	/// </summary>
	public void EndPreLoad()
	{
		List<string> list = new List<string>();
		// Keys are collected first because removing from a Dictionary while enumerating its keys
		// invalidates the enumerator.
		GetRemoveList(m_ObjectMap, ref list);
		for (int i = 0; i < list.Count; ++i)
		{
			m_ObjectMap.Remove(list[i]);
		}
	}

	/// <summary>
	/// キャッシュに追加
	/// </summary>
	public void Add(string key, BattleDefine.CACHE_FLAG flag, object obj)
	{
		// Dictionary.Add throws on a key already present.
		m_ObjectMap.Add(key, new KeyValuePair<BattleDefine.CACHE_FLAG, object>(flag, obj));
	}

	/// <summary>
	/// キャッシュからオブジェクトを取得
	/// </summary>
	public object Get(string key)
	{
		// Returns null for a missing key, which cannot be told apart from a stored null.
		if (!m_ObjectMap.ContainsKey(key)) { return null; }
		
		return m_ObjectMap[key].Value;
	}

	/// <summary>
	/// キャッシュフラグ取得
	/// </summary>
	/// <param name="key"></param>
	/// <returns></returns>
	public BattleDefine.CACHE_FLAG GetCacheFlag(string key)
	{
		if (m_ObjectMap.ContainsKey(key))
		{
			return m_ObjectMap[key].Key;
		}
		return BattleDefine.CACHE_FLAG.NON;
	}

	/// <summary>
	/// フラグを変更する
	/// </summary>
	/// <param name="flag"></param>
	public void SetFlag(string key, BattleDefine.CACHE_FLAG flag)
	{
		if (m_ObjectMap.ContainsKey(key))
		{
			// Replaces the flag only with a numerically lower one; equal or higher flags and
			// missing keys are left as they are.
			if ((int)m_ObjectMap[key].Key > (int)flag)
			{
				m_ObjectMap[key] = new KeyValuePair<BattleDefine.CACHE_FLAG, object>(flag, m_ObjectMap[key].Value);
			}
		}
	}

	/// <summary>
	/// STAGE指定のやつをキャッシュ指定にする
	/// </summary>
	/// <param name="map"></param>
	private static void SetCacheFlag<T>(Dictionary<string, KeyValuePair<BattleDefine.CACHE_FLAG, T>> map, ref List<string> list)
	{
		list.Clear();
		var keysEnum = map.Keys.GetEnumerator();
		while (keysEnum.MoveNext())
		{
			if (map[keysEnum.Current].Key == BattleDefine.CACHE_FLAG.STAGE)
			{
				list.Add(keysEnum.Current);
			}
		}

		// Values are rewritten after the scan, since changing entries during key enumeration
		// invalidates the enumerator.
		for (int i = 0; i < list.Count; ++i)
		{
			map[list[i]] = new KeyValuePair<BattleDefine.CACHE_FLAG, T>(BattleDefine.CACHE_FLAG.CACHE, map[list[i]].Value);
		}
	}

	/// <summary>
	/// 削除用のをリストアップ
	/// </summary>
	/// <param name="map"></param>
	private static void GetRemoveList<T>(Dictionary<string, KeyValuePair<BattleDefine.CACHE_FLAG, T>> map, ref List<string> list)
	{
		list.Clear();
		var keysEnum = map.Keys.GetEnumerator();
		while (keysEnum.MoveNext())
		{
			if (map[keysEnum.Current].Key == BattleDefine.CACHE_FLAG.CACHE)
			{
				list.Add(keysEnum.Current);
			}
		}
	}
}
