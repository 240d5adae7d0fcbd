/*
 * Pools mini characters per character id. Cache stores a loaded prefab, Request hands out a pooled
 * object or a new instance, and Return parks it inactive under the manager in that id's stack. A
 * lent-object map remembers the id of each object handed out, so Return knows its stack and
 * ignores objects it never lent. OnChangeSQ returns everything, destroys the pooled objects and
 * forgets the prefabs, so Cache must be called again before the next Request. The last manager to
 * run Awake becomes Instance.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ミニキャラ（Spine）のプール。読み込んだミニキャラのプレハブをキャラIDごとに覚え、
/// Request で作って（または返されたものを使い回して）貸し、Return で受け取る。画面が変わると全部捨てる
/// </summary>
public class MiniCharaManagerCtrl : MonoBehaviour
{
	/// <summary>
	/// 今あるマネージャー（無ければ null）
	/// </summary>
	public static MiniCharaManagerCtrl Instance { get; private set; }

	private readonly Dictionary<string, GameObject> m_Prefabs = new Dictionary<string, GameObject>();
	private readonly Dictionary<string, Stack<GameObject>> m_FreeObjects = new Dictionary<string, Stack<GameObject>>();
	private readonly Dictionary<GameObject, string> m_LentObjects = new Dictionary<GameObject, string>();

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	/// <summary>
	/// 読み込んだプレハブを覚える
	/// </summary>
	public void Cache(string a_CharaId, GameObject a_Prefab)
	{
		m_Prefabs[a_CharaId] = a_Prefab;
	}

	/// <summary>
	/// そのキャラのプレハブを覚えているか
	/// </summary>
	public bool HasCached(string a_CharaId)
	{
		return m_Prefabs.ContainsKey(a_CharaId) && m_Prefabs[a_CharaId] != null;
	}

	/// <summary>
	/// ミニキャラを貸す（プレハブを覚えていなければ null）
	/// </summary>
	public GameObject Request(string a_CharaId)
	{
		GameObject obj = null;
		Stack<GameObject> free;
		if (m_FreeObjects.TryGetValue(a_CharaId, out free))
		{
			// Pooled objects destroyed elsewhere compare equal to null and are skipped until a
			// live one is found or the stack runs out.
			while (obj == null && free.Count > 0)
			{
				obj = free.Pop();
			}
		}
		if (obj == null)
		{
			if (!HasCached(a_CharaId))
			{
				return null;
			}
			// New instances are parented to the manager and keep their prefab's local transform
			// values.
			obj = Instantiate(m_Prefabs[a_CharaId], transform, false);
		}
		obj.SetActive(true);
		m_LentObjects[obj] = a_CharaId;
		return obj;
	}

	/// <summary>
	/// 借りたミニキャラを返す
	/// </summary>
	public void Return(GameObject a_Object)
	{
		string charaId;
		if (a_Object == null || !m_LentObjects.TryGetValue(a_Object, out charaId))
		{
			return;
		}
		m_LentObjects.Remove(a_Object);
		a_Object.SetActive(false);
		a_Object.transform.SetParent(transform, false);
		Stack<GameObject> free;
		if (!m_FreeObjects.TryGetValue(charaId, out free))
		{
			free = new Stack<GameObject>();
			m_FreeObjects[charaId] = free;
		}
		free.Push(a_Object);
	}

	/// <summary>
	/// 貸しているミニキャラをすべて返す
	/// </summary>
	public void ReturnAll()
	{
		// The keys are copied first because Return removes entries from m_LentObjects while the
		// loop runs.
		List<GameObject> objects = new List<GameObject>(m_LentObjects.Keys);
		for (int i = 0; i < objects.Count; i++)
		{
			if (objects[i] == null)
			{
				m_LentObjects.Remove(objects[i]);
				continue;
			}
			Return(objects[i]);
		}
	}

	/// <summary>
	/// 画面が変わったとき。貸したものを戻し、作ったものと覚えたプレハブを捨てる
	/// </summary>
	public void OnChangeSQ()
	{
		ReturnAll();
		foreach (Stack<GameObject> free in m_FreeObjects.Values)
		{
			while (free.Count > 0)
			{
				GameObject obj = free.Pop();
				if (obj != null)
				{
					Destroy(obj);
				}
			}
		}
		m_FreeObjects.Clear();
		m_Prefabs.Clear();
	}
}
