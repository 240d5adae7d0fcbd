/*
 * Shows another animation of the owner's skeleton. The first Init clones the owner's
 * SkeletonAnimation under this object; a later Init reuses that clone. The base Init then runs
 * with the owner's time scale, white colour and no turning.
 */
using UnityEngine;
using System;

/// <summary>
/// キャラのSpineアニメイベント（anime_effect）で出す、同じスケルトンの別アニメ
/// </summary>
public class BattleAnimeEffect : BattleEffectBase
{
	public void Init(BattleCharacterBase owner, SkeletonAnimation ownerAnim, string animeId, Vector3 pos, Vector3 rot, Vector3 scale, int sign, Action<BattleEffectBase> onComplete)
	{
		if (ownerAnim != null && GetComponentInChildren<SkeletonAnimation>() == null)
		{
			SkeletonAnimation anim = Instantiate(ownerAnim);
			anim.transform.SetParent(transform, false);
			anim.transform.localPosition = Vector3.zero;
		}
		Init(animeId, 1f, owner != null ? owner.GameTimeScaleSelf : 1f, 0f, pos, rot, 1, BattleDefine.EFFECT_TURN_TYPE.NON, scale, Color.white, null, false, false, onComplete);
	}
}
