using UnityEngine;
using System;

/// <summary>
/// 位置の補間。Datas の位置へ順に（delay 待ってから time 秒で）動く。GroupId ごとに TweenInterface.PlayGroup で再生する。
/// </summary>
public class TweenMove : MonoBehaviour
{
	[Serializable]
	public class Data
	{
		public Vector3 pos;
		public float time;
		public float delay;
	}

	[SerializeField]
	private int m_GroupId;
	[SerializeField]
	private Data[] m_Datas = new Data[0];

	private int m_Index = -1;
	private float m_Time;
	private Vector3 m_From;
	private Action m_OnComplete;

	public int GroupId { get { return m_GroupId; } }
	public Data[] Datas { get { return m_Datas; } }

	public void Play(Action onComplete)
	{
		m_OnComplete = onComplete;
		// Next increments first, so starting from -1 begins at Datas[0]. With empty Datas,
		// onComplete runs at once.
		m_Index = -1;
		Next();
	}

	private void Next()
	{
		m_Index++;
		m_Time = 0f;
		// Each step starts from wherever the previous step ended.
		m_From = transform.localPosition;
		if (m_Index >= m_Datas.Length)
		{
			m_Index = -1;
			// The callback is cleared before it runs, so a Play called from inside it keeps its
			// new callback.
			Action onComplete = m_OnComplete;
			m_OnComplete = null;
			if (onComplete != null)
			{
				onComplete();
			}
		}
	}

	void Update()
	{
		if (m_Index >= 0)
		{
			Data data = m_Datas[m_Index];
			m_Time += Time.deltaTime;
			// A time of zero jumps once the delay has passed. Example: delay 0.5, time 2 and
			// m_Time 1.5 give rate 0.5.
			float rate = data.time > 0f ? Mathf.Clamp01((m_Time - data.delay) / data.time) : (m_Time >= data.delay ? 1f : 0f);
			transform.localPosition = Vector3.Lerp(m_From, data.pos, rate);
			if (rate < 1f)
			{
				return;
			}
			Next();
		}
	}
}
