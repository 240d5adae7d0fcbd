using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 持ち主の残像。一定間隔で持ち主の位置を残し、古いものから消す。
/// </summary>
public class BattleEffectAfterImage : BattleEffectBase
{
	[SerializeField]
	private float m_Interval = 0.05f;
	[SerializeField]
	private int m_Num = 4;

	private BattleCharacterBase m_Owner;
	private float m_Time;

	public List<Vector3> Positions { get; private set; }

	public void Init(BattleCharacterBase owner, Action<BattleEffectBase> onComplete)
	{
		Init(onComplete);
		m_Owner = owner;
		Positions = new List<Vector3>();
	}

	protected override void Update()
	{
		base.Update();
		if (IsEnd || m_Owner == null)
		{
			return;
		}
		m_Time += Time.deltaTime * TimeScale;
		if (m_Time >= m_Interval)
		{
			m_Time = 0f;
			Positions.Add(m_Owner.transform.position);
			if (Positions.Count > m_Num)
			{
				Positions.RemoveAt(0);
			}
		}
	}
}
