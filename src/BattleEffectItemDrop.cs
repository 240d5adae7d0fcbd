/*
 * Drop effect placed m_Distance away from the given position in the direction of angle. It plays
 * the animation named after the drop's rarity.
 */
using UnityEngine;
using System;

/// <summary>
/// 敵が落とす宝箱。倒れた位置から角度 angle の方へ跳ねて止まる。
/// </summary>
public class BattleEffectItemDrop : BattleEffectBase
{
	[SerializeField]
	private float m_Distance = 1f;

	public void Init(DropVO drop, Vector3 pos, float angle, Action<BattleEffectBase> onComplete)
	{
		// angle is measured in half turns. An angle of 0.5 gives cos about 0 and sin 1, so the
		// offset is (0, 0, m_Distance); an angle of 1 gives (-m_Distance, 0, 0).
		Vector3 offset = new Vector3(Mathf.Cos(angle * Mathf.PI), 0f, Mathf.Sin(angle * Mathf.PI)) * m_Distance;
		Init(drop != null ? drop.rarity.ToString() : null, 1f, 0f, pos + offset, Vector3.zero, 1, BattleDefine.EFFECT_TURN_TYPE.NON, Vector3.one, Color.white, onComplete);
	}
}
