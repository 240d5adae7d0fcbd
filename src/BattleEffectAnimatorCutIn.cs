/*
 * Cut-in driven by an Animator. An animation event that calls OnFadeIn passes the effect to
 * whoever set OnFadeInStart, so callers can react when the fade-in begins.
 */
using UnityEngine;
using System;

/// <summary>
/// Animator で動くカットイン。フェードインの始まり（アニメイベント OnFadeIn）を知らせる。
/// </summary>
public class BattleEffectAnimatorCutIn : BattleEffectCutIn
{
	public Action<BattleEffectBase> OnFadeInStart;

	/// <summary>アニメーションイベントから呼ぶ</summary>
	public void OnFadeIn()
	{
		if (OnFadeInStart != null)
		{
			OnFadeInStart(this);
		}
	}
}
