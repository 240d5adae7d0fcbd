/*
 * Deals each queued hit in m_HitCount parts spaced m_DelayTime apart, without camera shake, and
 * reports each part to the parent collider through OnDamage.
 */
using System.Collections.Generic;

public class BattleDelayAttackEntry
{
	private List<HitData> m_HitDatas;
	private BattleAttackCollider m_Parent;

	//--------------------------------------------------
	
	public static float GetDamageRate(int hitNum, int currentNum)
	{
		// Update passes counts from 1, so each part gets 1/(hitNum+2). Example: 3 parts give 0.2
		// each.
		return ((currentNum == 0) ? 2 : 1) / ((float)hitNum + 2);
	}

	public void Init(BattleAttackCollider parent)
	{
		m_HitDatas = new List<HitData>();
		m_Parent = parent;
	}

	public void HitEntry(HitData hitData)
	{
		m_HitDatas.Add(hitData);
	}

	public void Update(float deltTime)
	{
		for (int i = 0; i < m_HitDatas.Count; )
		{
			// Parts due are floor(elapsed / delay) before and after adding deltTime, capped at
			// m_HitCount, so a long frame deals several parts. A finished entry is removed, and
			// the index advances only when nothing was removed.
			int befDamageCount = (int)(m_HitDatas[i].m_DelayTimeCount / m_HitDatas[i].m_DelayTime);
			m_HitDatas[i].m_DelayTimeCount += deltTime;
			int currentDamageCount = (int)(m_HitDatas[i].m_DelayTimeCount / m_HitDatas[i].m_DelayTime);

			currentDamageCount = UnityEngine.Mathf.Min(currentDamageCount, m_HitDatas[i].m_HitCount);

			while (currentDamageCount > befDamageCount)
			{
				m_HitDatas[i].m_DamageArg.DamageRate = GetDamageRate(m_HitDatas[i].m_HitCount, (befDamageCount + 1));
				m_HitDatas[i].m_DamageArg.IsCameraVib = false;

				BattleDamageUtili.DamageResult result = m_HitDatas[i].m_Target.Damage(m_HitDatas[i].m_DamageArg);
				m_Parent.OnDamage(m_HitDatas[i].m_Target, result);

				befDamageCount++;
			}

			if (currentDamageCount >= m_HitDatas[i].m_HitCount)
			{
				m_HitDatas.Remove(m_HitDatas[i]);
			}
			else
			{
				i++;
			}
		}
	}

	/// <summary>
	/// ダメージは攻撃発生からm_DelayTimeの間隔で
	/// m_HitCount回に分割して入る
	/// </summary>
	public class HitData
	{
		public BattleCharacterBase m_Target;
		public BattleCharacterBase.DamageArg m_DamageArg;
		public int m_HitCount;
		public float m_DelayTime;
		public float m_DelayTimeCount;
	}
}
