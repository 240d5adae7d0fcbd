/*
 * Instantiates a prefab under a parent and returns the asked-for component. Prefabs given by
 * Resources path are loaded once and kept in a static map for the rest of the run.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// プレハブから作ってコンポーネントを返す。パスで渡したプレハブは読み込んだものを覚えておく
/// </summary>
public static class PrefabHolder
{
	private static readonly Dictionary<string, GameObject> m_Prefabs = new Dictionary<string, GameObject>();

	/// <summary>
	/// プレハブを a_Parent の下に作り、T を返す
	/// </summary>
	public static T InstantiatePrefabTo<T>(GameObject a_Prefab, Transform a_Parent) where T : Component
	{
		// Passing false keeps the prefab's local position, rotation and scale under the new
		// parent.
		GameObject obj = Object.Instantiate(a_Prefab, a_Parent, false);
		// Returns null when the new object has no T, though the instance is still created.
		return obj.GetComponent<T>();
	}

	/// <summary>
	/// Resources のパスのプレハブを a_Parent の下に作り、T を返す
	/// </summary>
	public static T InstantiatePrefabTo<T>(string a_Path, Transform a_Parent) where T : Component
	{
		GameObject prefab;
		// The null check also reloads an entry whose prefab was destroyed, or whose earlier load
		// found nothing.
		if (!m_Prefabs.TryGetValue(a_Path, out prefab) || prefab == null)
		{
			prefab = Resources.Load<GameObject>(a_Path);
			m_Prefabs[a_Path] = prefab;
		}
		return InstantiatePrefabTo<T>(prefab, a_Parent);
	}
}
