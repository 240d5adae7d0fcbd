/*
 * Holds a charge value that ChargeMax sets to the serialized maximum, whose field default is 1.
 */
using UnityEngine;

/// <summary>
/// 守る対象のブロック型ギミック。チャージが満ちている間はブロックする。
/// </summary>
public class BattleGimmickBlock : BattleGimmick
{
	[SerializeField]
	private float m_MaxCharge = 1f;

	public float Charge { get; private set; }

	public void ChargeMax()
	{
		Charge = m_MaxCharge;
	}
}
