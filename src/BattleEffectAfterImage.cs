/*
 * Bare effect variant whose Init only resets the end state and stores the completion callback; it
 * sets no placement or animation.
 */
using System;

/// <summary>
/// 持ち主の残像（バフのエフェクト）
/// </summary>
public class BattleEffectAfterImage : BattleEffectBase
{
	public void Init(BattleCharacterBase owner, Action<BattleEffectBase> onComplete)
	{
		Init(onComplete);
	}
}
