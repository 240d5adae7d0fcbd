/*
 * Orders homing candidates as a comparison delegate: targets inside the move or attack shape
 * first, then the previous target, then the rest by distance to the attacker.
 */
using UnityEngine;

/// <summary>
/// ホーミング先の並べ方。移動範囲に入っている相手、前回の相手、近い相手の順。
/// </summary>
public class BattleFindTargetSort
{
	private BattleCharacterBase m_Attacker;
	private BattleMoveData m_MoveData;
	private BattleAttackData m_AttackData;
	private BattleCharacterBase m_LastTarget;

	public BattleFindTargetSort(BattleCharacterBase attacker, BattleMoveData moveData, BattleAttackData attackData, BattleCharacterBase lastTarget)
	{
		m_Attacker = attacker;
		m_MoveData = moveData;
		m_AttackData = attackData;
		m_LastTarget = lastTarget;
	}

	private bool IsInRange(BattleCharacterBase target)
	{
		// Move shape first, then attack shape; with no shape at all every target counts as in
		// range.
		BattleShape shape = m_MoveData != null && m_MoveData.Shape != null ? m_MoveData.Shape : (m_AttackData != null ? m_AttackData.Shape : null);
		return shape == null || BattleCollisionUtil.CheckInRange(m_Attacker, shape, target).IsHit;
	}

	public int HomingCompare(BattleCharacterBase a, BattleCharacterBase b)
	{
		if (a == b)
		{
			return 0;
		}
		// Operands are reversed so in-range targets sort first: a in range and b not gives
		// false.CompareTo(true) = -1.
		int range = IsInRange(b).CompareTo(IsInRange(a));
		if (range != 0)
		{
			return range;
		}
		if (a == m_LastTarget || b == m_LastTarget)
		{
			return a == m_LastTarget ? -1 : 1;
		}
		Vector3 pos = m_Attacker.transform.position;
		return (a.transform.position - pos).sqrMagnitude.CompareTo((b.transform.position - pos).sqrMagnitude);
	}
}
