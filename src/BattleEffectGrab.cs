/*
 * Grab guide tied to a target. It is created without a completion callback, so ending destroys it,
 * and it ends once the target is gone or dead.
 */
using UnityEngine;

/// <summary>
/// 投げられる相手に出す掴みガイド
/// </summary>
public class BattleEffectGrab : BattleEffectBase
{
	public BattleCharacterBase Target { get; private set; }

	public void Init(BattleCharacterBase target, Vector3 pos, Vector3 angle, Vector3 scale)
	{
		Init(null, 1f, 0f, pos, angle, 1, BattleDefine.EFFECT_TURN_TYPE.NON, scale, Color.white, null);
		Target = target;
	}

	protected override void Update()
	{
		base.Update();
		if (!IsEnd && (Target == null || Target.IsDead))
		{
			SetEnd();
		}
	}
}
