/*
 * Buff effect that follows its owner's time speed: after each base Update it copies the owner's
 * GameTimeScaleSelf into TimeScale.
 */
using UnityEngine;
using System;

/// <summary>
/// バフの持ち主に付いて回るエフェクト
/// </summary>
public class BattleEffectBuff : BattleEffectBase
{
	public BattleCharacterBase Owner { get; private set; }

	public void Init(BattleCharacterBase owner, string animeId, float animeSpeed, float animeOffsetTime, Vector3 pos, Vector3 angle, int sign, BattleDefine.EFFECT_TURN_TYPE turnType, Vector3 scale, Color color, BattleCharacterBase battleParent, bool destroyWithParent, Action<BattleEffectBase> onComplete)
	{
		Owner = owner;
		// The parent link follows destroyWithParent. Ending on non-attack modes is always off for
		// this effect.
		Init(animeId, animeSpeed, 1f, animeOffsetTime, pos, angle, sign, turnType, scale, color, battleParent, destroyWithParent, false, onComplete);
	}

	protected override void Update()
	{
		base.Update();
		if (!IsEnd && Owner != null)
		{
			// Copied after base.Update has already run, so the new scale takes effect from the
			// next frame.
			TimeScale = Owner.GameTimeScaleSelf;
		}
	}
}
