/*
 * Builds one tab-separated line per event (Unix time, event name, key=value pairs) and keeps the
 * newest m_MaxLogCount of them; Awake registers the instance in SA.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 行動ログ（常駐）。イベント名と「キー, 値」の組を時刻つきでためておく
/// </summary>
public class HadoopLogManager : MonoBehaviour
{
	/// <summary>
	/// ためておく件数（超えたら古いものから捨てる）
	/// </summary>
	[SerializeField]
	private int m_MaxLogCount = 1000;

	private readonly List<string> m_Logs = new List<string>();

	private void Awake()
	{
		SA.m_HadoopLogManager = this;
	}

	/// <summary>
	/// ログを足す。a_Params は「キー, 値, キー, 値…」
	/// </summary>
	public void Add(string a_EventName, params object[] a_Params)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(TimeUtil.GetNowUnixTimeStamp()).Append('\t').Append(a_EventName);
		// An odd trailing parameter has no value and is skipped: ("a", 1, "b") writes only a=1.
		for (int i = 0; i + 1 < a_Params.Length; i += 2)
		{
			sb.Append('\t').Append(a_Params[i]).Append('=').Append(a_Params[i + 1] is IEnumerable<string> l ? string.Join(",", l) : a_Params[i + 1]);
		}
		m_Logs.Add(sb.ToString());
		if (m_Logs.Count > m_MaxLogCount)
		{
			// One removal is enough, since each Add adds exactly one line.
			m_Logs.RemoveAt(0);
		}
	}
}
