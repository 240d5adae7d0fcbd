/*
 * Adds a named-argument Set overload for CharacterBaseInitArg. Because it extends the struct by
 * ref, it writes into the caller's variable and not into a copy.
 */
using System;
using UnityEngine;

/// <summary>
/// 敵の初期化で使う、名前付き引数の CharacterBaseInitArg.Set（ボイス無し、向きのオフセットは既定）
/// </summary>
public static class CharacterBaseInitArgExtension
{
	public static void Set(this ref CharacterBaseInitArg arg,
		BattleCharacterBase.CHARACTER_TYPE type,
		BattleDefine.REGION region,
		ushort unitId,
		string name,
		int battleLevel,
		BattleStatus baseCharaStatus,
		BattleBuff buffInfo,
		IBattleInput battleInput,
		GameObject image,
		string skinName,
		string[] motionIdArray,
		BattleDefine.ANIM_DIR_MODE_OFFSET[] animDirModeOffset,
		float bodySize,
		float bodyHeight,
		float hitSize,
		float weight,
		float adhesion,
		float shadowSize,
		float damageWeight,
		Action<BattleCharacterBase> onDeadEndEvent)
	{
		// Forwards to the struct's own Set in place, with null in the direction-offset position.
		arg.Set(type, region, unitId, name, battleLevel, baseCharaStatus, buffInfo, battleInput, image, skinName, motionIdArray, null,
			hitSize, bodyHeight, bodySize, weight, adhesion, shadowSize, damageWeight, onDeadEndEvent);
	}
}
