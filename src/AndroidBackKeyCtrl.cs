/*
 * Keeps a stack of back-key callbacks, each tagged with the number of loaded scenes at push time.
 * Update checks Escape every frame and calls only the top callback. The callback is not removed
 * when it runs, so whoever pushed it must pop it. CallbackCleanupByAdditiveSceneCount lets a
 * closing additive scene drop its entries in one call. Awake stores the instance in
 * SA.m_AndroidBackKeyCtrl.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Android の戻るキー（常駐）。画面やダイアログが積んだコールバックのうち、一番上のものを戻るキーで呼ぶ。
/// 積んだときのシーン数を覚えておき、加算シーンを閉じるときにそのシーンの分を取り除ける
/// </summary>
public class AndroidBackKeyCtrl : MonoBehaviour
{
	private class Entry
	{
		public Action m_Callback;
		/// <summary>
		/// SceneManager.sceneCount at push time; only CallbackCleanupByAdditiveSceneCount reads it.
		/// </summary>
		public int m_SceneCount;
	}

	private readonly List<Entry> m_Callbacks = new List<Entry>();

	private void Awake()
	{
		SA.m_AndroidBackKeyCtrl = this;
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnBackKey();
		}
	}

	/// <summary>
	/// 戻るキーが押されたとき一番上のコールバックを呼ぶ（取り除くのは積んだ側）
	/// </summary>
	private void OnBackKey()
	{
		if (m_Callbacks.Count == 0)
		{
			return;
		}
		Action callback = m_Callbacks[m_Callbacks.Count - 1].m_Callback;
		// A null callback from PushDummyCallback sits on top and swallows the key.
		if (callback != null)
		{
			callback();
		}
	}

	public void PushBackKeyCallback(Action a_Callback)
	{
		m_Callbacks.Add(new Entry { m_Callback = a_Callback, m_SceneCount = SceneManager.sceneCount });
	}

	/// <summary>
	/// 何もしないコールバックを積む（下の画面に戻るキーを届かせない）
	/// </summary>
	public void PushDummyCallback()
	{
		PushBackKeyCallback(null);
	}

	public void PopBackKeyCallback()
	{
		if (m_Callbacks.Count > 0)
		{
			m_Callbacks.RemoveAt(m_Callbacks.Count - 1);
		}
	}

	public void ClearBackKeyCallback()
	{
		m_Callbacks.Clear();
	}

	/// <summary>
	/// 今のシーン数以上のときに積まれたもの（閉じようとしている加算シーンの分）を取り除く
	/// </summary>
	public void CallbackCleanupByAdditiveSceneCount()
	{
		int sceneCount = SceneManager.sceneCount;
		// Example: the base scene alone gives a count of 1, and an additive scene makes it 2.
		// Called before unloading, this removes the entries tagged 2. Entries tagged 1 stay
		// because of the > 1 test.
		m_Callbacks.RemoveAll(x => x.m_SceneCount >= sceneCount && x.m_SceneCount > 1);
	}
}
