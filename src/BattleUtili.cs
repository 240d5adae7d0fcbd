/*
 * Static helpers shared by battle code: parsing characteristic and resistance strings, ranking
 * enemies from master buffs, gathering live characters by region and picking targets, finding the
 * base position and facing signs for area checks, screen angles, damage facing, cut-ins, pitch
 * conversion and gauge splitting. Every target search starts from GetTargets, which reads the
 * player and map lists of SQ_BattleCtrl.Instance. The out sub value of GetShapeTargetPos is the
 * sign that GetShapeSign uses in its default case.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// バトルの共通処理（特性の変換、ターゲット探し、範囲の基準位置、カットイン、ゲージ）
/// </summary>
public static class BattleUtili
{
	/// <summary>FindTarget_Old の評価（これまでの score と比べて採るなら score を更新して true、false で対象外）</summary>
	public delegate bool FindTargetScore(BattleCharacterBase chara, ref float score, BattleCharacterBase currentTarget);

	/// <summary>"名前,名前" を特性のビットに。enum に無い名前は other に入れる。</summary>
	public static BattleDefine.ATTACK_CHARACTERISTIC ConvCharacteristic(string characteristic, out List<string> other)
	{
		other = new List<string>();
		BattleDefine.ATTACK_CHARACTERISTIC result = BattleDefine.ATTACK_CHARACTERISTIC.NON;
		if (StringExtension.IsNullOrNullStringOrEmpty(characteristic))
		{
			return result;
		}
		foreach (string name in characteristic.Split(','))
		{
			BattleDefine.ATTACK_CHARACTERISTIC value;
			// A name counts as a flag only if it is not a plain integer, because Enum.TryParse
			// also accepts numbers; e.g. "3" parses as an enum value but is rejected here and goes
			// to other.
			if (Enum.TryParse(name.Trim(), out value) && !int.TryParse(name, out _))
			{
				result |= value;
			}
			else if (name.Length > 0)
			{
				other.Add(name.Trim());
			}
		}
		return result;
	}

	/// <summary>"特性:値,特性:値" を辞書に</summary>
	public static void ConvResistCharacteristic(string resist, out Dictionary<string, int> result)
	{
		result = new Dictionary<string, int>();
		if (StringExtension.IsNullOrNullStringOrEmpty(resist))
		{
			return;
		}
		foreach (string entry in resist.Split(','))
		{
			// Entries with no colon or with a value that is not an integer are dropped, and a
			// repeated key keeps its last value; e.g. "A:1,A:2" gives A=2.
			string[] kv = entry.Split(':');
			int value;
			if (kv.Length >= 2 && int.TryParse(kv[1], out value))
			{
				result[kv[0]] = value;
			}
		}
	}

	/// <summary>マスターのバフに BOSS があればボス、無ければ通常</summary>
	public static BattleDefine.ENEMY_RANK GetEnemyRankCategory(string enemyId)
	{
		enemy_mast_VO vo = enemy_mast_Proxy.Get_enemy_mast_VO_From_enemy_id(enemyId);
		// A missing enemy row or an empty buff list counts as a normal enemy.
		if (vo == null || StringExtension.IsNullOrNullStringOrEmpty(vo.buff))
		{
			return BattleDefine.ENEMY_RANK.COMMON;
		}
		foreach (string entry in vo.buff.Split(','))
		{
			// Only the part before a colon is looked up, so an "id:param" entry matches on its id
			// alone.
			battle_buff_mast_VO buffVo = battle_buff_mast_Proxy.Get_buff_mast_VO_From_id(entry.Split(':')[0], false);
			if (buffVo != null && buffVo.type == (int)BattleDefine.BUFF_ID.BOSS)
			{
				return BattleDefine.ENEMY_RANK.BOSS;
			}
		}
		return BattleDefine.ENEMY_RANK.COMMON;
	}

	/// <summary>領域に入るキャラ（生きているもの）</summary>
	public static List<BattleCharacterBase> GetTargets(BattleDefine.REGION region)
	{
		List<BattleCharacterBase> list = new List<BattleCharacterBase>();
		SQ_BattleCtrl ctrl = SQ_BattleCtrl.Instance;
		// region is a bit mask, so several flags merge several lists. Only characters that are not
		// dead are returned, and the player list and its entries are also checked for null.
		if ((region & BattleDefine.REGION.PLAYER) != 0 && ctrl.FieldPlayers != null)
		{
			list.AddRange(ctrl.FieldPlayers.FindAll(x => x != null && !x.IsDead));
		}
		if ((region & BattleDefine.REGION.ENEMY) != 0)
		{
			list.AddRange(ctrl.Map.Enemies.FindAll(x => x != null && !x.IsDead));
		}
		if ((region & BattleDefine.REGION.ENEMY_GIMMICK) != 0)
		{
			list.AddRange(ctrl.Map.EnemyGimmicks.FindAll(x => !x.IsDead));
		}
		if ((region & BattleDefine.REGION.PLAYER_GIMMICK) != 0)
		{
			list.AddRange(ctrl.Map.PlayerGimmicks.FindAll(x => !x.IsDead));
		}
		return list;
	}

	/// <summary>位置から range 以内、angleOffset を中心に ±angleRange（度）の中で一番近い対象</summary>
	public static BattleCharacterBase FindTarget(Vector3 pos, float range, float angleOffset, float angleRange, BattleDefine.REGION region, bool isFlat, Func<BattleCharacterBase, bool> filter)
	{
		BattleCharacterBase result = null;
		// Distances are compared squared. min starts at range squared and shrinks to each accepted
		// distance, so the nearest candidate that passes wins, and on a tie the earlier one is
		// kept.
		float min = range * range;
		foreach (BattleCharacterBase chara in GetTargets(region))
		{
			Vector3 diff = chara.transform.position - pos;
			if (isFlat)
			{
				// Dropping height makes the range check horizontal; the angle always uses only x
				// and z.
				diff.y = 0f;
			}
			// The angle is measured in the X-Z plane from +X, and DeltaAngle wraps it to
			// -180..180; e.g. offset 170 with a target at -170 gives 20, which is inside an
			// angleRange of 30.
			float angle = Mathf.DeltaAngle(angleOffset, Mathf.Atan2(diff.z, diff.x) * Mathf.Rad2Deg);
			if (diff.sqrMagnitude > min || Mathf.Abs(angle) > angleRange || (filter != null && !filter(chara)))
			{
				continue;
			}
			min = diff.sqrMagnitude;
			result = chara;
		}
		return result;
	}

	/// <summary>評価が true だった最後の対象（score は 0 から候補をまたいで受け渡す）</summary>
	public static BattleCharacterBase FindTarget_Old(BattleDefine.REGION region, FindTargetScore func)
	{
		BattleCharacterBase result = null;
		// score starts at 0 and is passed by ref to each call, so the delegate can raise it as a
		// running best. The last candidate it accepts is returned.
		float score = 0f;
		foreach (BattleCharacterBase chara in GetTargets(region))
		{
			if (func(chara, ref score, result))
			{
				result = chara;
			}
		}
		return result;
	}

	/// <summary>compare で並べた order 番目（範囲外なら最後）の対象</summary>
	public static BattleCharacterBase FindTargetOrder(BattleDefine.REGION region, int order, int orderType, Comparison<BattleCharacterBase> compare)
	{
		List<BattleCharacterBase> list = GetTargets(region);
		if (list.Count == 0)
		{
			return null;
		}
		list.Sort(compare);
		// Clamping turns a negative order into the first target and a too-large order into the
		// last; e.g. order 5 with 3 targets returns index 2.
		return list[Mathf.Clamp(order, 0, list.Count - 1)];
	}

	public static Vector3 GetShapeTargetPos(BattleCharacterBase attacker, BattleDefine.SHAPE_TARGET shapeTarget, BattleCharacterBase target)
	{
		int sub;
		// Throws away the facing sign for callers that need only the position.
		return GetShapeTargetPos(attacker, shapeTarget, target, out sub);
	}

	/// <summary>範囲の基準位置。sub はその基準から見た向き（攻撃者から基準への左右）。</summary>
	public static Vector3 GetShapeTargetPos(BattleCharacterBase attacker, BattleDefine.SHAPE_TARGET shapeTarget, BattleCharacterBase target, out int sub)
	{
		Vector3 pos = attacker.transform.position;
		// The attacker's own move direction is the default sign, and it is kept when no basis
		// character is found.
		sub = attacker.MoveSign;
		BattleCharacterBase basis = null;
		switch (shapeTarget)
		{
			case BattleDefine.SHAPE_TARGET.TARGET:
				basis = target;
				break;
			case BattleDefine.SHAPE_TARGET.PLAYER:
			case BattleDefine.SHAPE_TARGET.PLAYER_SYMBOL:
				basis = SQ_BattleCtrl.Instance.Player;
				break;
			case BattleDefine.SHAPE_TARGET.BOSS:
			case BattleDefine.SHAPE_TARGET.ENEMY_SYMBOL:
				// Both boss modes use the first boss in the map list, and fall back to the
				// attacker's position when there is none.
				basis = SQ_BattleCtrl.Instance.Map.BossEnemies.Count > 0 ? SQ_BattleCtrl.Instance.Map.BossEnemies[0] : null;
				break;
			// MOTION_CENTER and SELF_Z0 return early, so sub stays the attacker's MoveSign.
			case BattleDefine.SHAPE_TARGET.MOTION_CENTER:
				return attacker.MotionCenterPos;
			case BattleDefine.SHAPE_TARGET.SELF_Z0:
				pos.z = 0f;
				return pos;
		}
		if (basis != null)
		{
			// sub points from the attacker toward the basis character; equal x counts as 1.
			sub = basis.transform.position.x >= attacker.transform.position.x ? 1 : -1;
			return basis.transform.position;
		}
		return pos;
	}

	public static Vector3 GetShapeTargetToTargetPos(BattleCharacterBase attacker, BattleDefine.SHAPE_TARGET_TO_TARGET shapeCheckTarget, BattleCharacterBase target)
	{
		// Any other mode, or a null target, falls back to the attacker's position.
		if (shapeCheckTarget == BattleDefine.SHAPE_TARGET_TO_TARGET.TO_TARGET && target != null)
		{
			return target.transform.position;
		}
		return attacker.transform.position;
	}

	/// <summary>範囲判定に使う向きの候補。wallReverse なら範囲が移動範囲の外に出る向きを反転する。</summary>
	public static int[] GetShapeSign(BattleCharacterBase attacker, BattleDefine.SHAPE_SIGN shapeSign, bool wallReverse, BattleShape shape, int sub, Vector3 target, Vector3 check)
	{
		int[] signs;
		switch (shapeSign)
		{
			case BattleDefine.SHAPE_SIGN.SELF_SIGN:
				signs = new int[] { attacker.MoveSign };
				break;
			case BattleDefine.SHAPE_SIGN.POS_SIGN:
				// Faces from target toward check; equal x gives 1.
				signs = new int[] { check.x >= target.x ? 1 : -1 };
				break;
			case BattleDefine.SHAPE_SIGN.SELF_FORWARD_AND_BACK:
				// Two candidates, so the area is tested both in front of and behind the attacker.
				signs = new int[] { attacker.MoveSign, -attacker.MoveSign };
				break;
			default:
				signs = new int[] { sub };
				break;
		}
		if (wallReverse)
		{
			for (int i = 0; i < signs.Length; ++i)
			{
				// A sign is flipped if moving the shape's X offset in that direction puts the
				// point outside the move area; e.g. next to the right wall, an offset of 3 with
				// sign 1 lands outside, so the sign becomes -1.
				if (!SQ_BattleCtrl.Instance.Map.IsInMoveArea(target + new Vector3(shape.OffsetX * signs[i], 0f, 0f)))
				{
					signs[i] = -signs[i];
				}
			}
		}
		return signs;
	}

	/// <summary>画面上の角度（度）。向きで左右反転し、±maxAngle に収める。</summary>
	public static float GetScreenAngle(Vector3 from, Vector3 to, int sign, float maxAngle, bool isDepthToHeight = false)
	{
		Vector3 diff = to - from;
		// With isDepthToHeight, depth is added to the vertical difference; e.g. diff y 1 and z 2
		// give 3.
		float y = isDepthToHeight ? diff.y + diff.z : diff.y;
		// Equal points return 0 directly instead of going through Atan2(0,0).
		if (diff.x == 0f && y == 0f)
		{
			return 0f;
		}
		// Multiplying x by sign mirrors the angle for the facing; e.g. diff (1,1) with sign -1
		// gives 135, which is then clamped to maxAngle.
		float angle = Mathf.Atan2(y, diff.x * sign) * Mathf.Rad2Deg;
		return Mathf.Clamp(angle, -maxAngle, maxAngle);
	}

	/// <summary>被弾時に左を向くか（攻撃者・攻撃位置の方を向く。INV は逆）</summary>
	public static bool IsDamageReturnLeft(BattleCharacterBase attacker, BattleAttackData attackData, BattleCharacterBase target)
	{
		if (attacker == null)
		{
			// With no attacker, the target keeps the facing it has now.
			return target.IsLeft;
		}
		bool left;
		// A null attackData is treated like NON and goes to the default position comparison.
		switch (attackData != null ? attackData.DamageReturn : BattleDefine.DAMAGE_RETURN_TYPE.NON)
		{
			case BattleDefine.DAMAGE_RETURN_TYPE.ATTACKER_ANGLE:
			case BattleDefine.DAMAGE_RETURN_TYPE.ATTACKER_ANGLE_INV:
				// 攻撃者の向きと向かい合う
				left = !attacker.IsLeft;
				break;
			case BattleDefine.DAMAGE_RETURN_TYPE.DAMAGE_POS_ANGLE:
			case BattleDefine.DAMAGE_RETURN_TYPE.DAMAGE_POS_ANGLE_INV:
				// Turns toward the attacker's last attack center instead of the attacker's own
				// position.
				left = attacker.LastAttackCenterPos.x < target.transform.position.x;
				break;
			default:
				// left is true when the attacker has a smaller x than the target.
				left = attacker.transform.position.x < target.transform.position.x;
				break;
		}
		// Any negative DamageReturn value inverts the facing chosen above.
		if (attackData != null && attackData.DamageReturn < 0)
		{
			left = !left;
		}
		return left;
	}

	/// <summary>カットインの表示。終わると onComplete。</summary>
	public static void ShowCutInEffect(BattleEffectCutIn cutIn, SkeletonAnimation facePrefab, Sprite faceSprite, Vector2 facePos, string formChangeName, float stopInvalidTime, bool isUI, bool isLeft, bool isVib, Action<BattleEffectBase> onComplete)
	{
		// worldPositionStays false keeps the cut-in's local layout under whichever parent is
		// chosen.
		cutIn.transform.SetParent(isUI ? SQ_BattleCtrl.Instance.UIParent : SQ_BattleCtrl.Instance.EffectParent, false);
		cutIn.Show(facePrefab, faceSprite, facePos, formChangeName, stopInvalidTime, isLeft, isVib, onComplete);
	}

	public static BattleEffectBase ShowCutInEffect(string effectId, string animeId)
	{
		// Short form that shows the cut-in on the UI layer with no completion callback.
		return ShowCutInEffect(effectId, animeId, true, null);
	}

	/// <summary>読み込み済みのカットインを出す</summary>
	public static BattleEffectBase ShowCutInEffect(string effectId, string animeId, bool isUI, Action<BattleEffectBase> onComplete)
	{
		BattleEffectBase effect = SQ_BattleCtrl.Instance.EffectManager.GetInstance(effectId);
		if (effect == null)
		{
			// Returns null without logging when the effect manager gives no instance for the id.
			return null;
		}
		effect.transform.SetParent(isUI ? SQ_BattleCtrl.Instance.UIParent : SQ_BattleCtrl.Instance.EffectParent, false);
		effect.Init(animeId, 1f, 0f, Vector3.zero, Vector3.zero, 1, BattleDefine.EFFECT_TURN_TYPE.NON, Vector3.one, Color.white, onComplete);
		return effect;
	}

	/// <summary>ピッチ（倍率）を ADX のセント値に</summary>
	public static float ToADXPitch(float pitch)
	{
		// 1200 cents per octave: pitch 2 gives 1200, 0.5 gives -1200 and 1 gives 0. A pitch of
		// zero or below returns 0 because its logarithm is undefined.
		return pitch > 0f ? 1200f * Mathf.Log(pitch, 2f) : 0f;
	}

	/// <summary>
	/// rate（0～maxCount）を、溜まった回数とゲージ（0～1）に。回数が最大ならゲージは満タン。回数が増えたら isCountChange。
	/// </summary>
	public static (float rate, int count, bool isCountChange) UpdateGauge(float rate, int oldCount, float oldFill, int maxCount)
	{
		// The whole part of rate is the count, clamped to 0..maxCount; e.g. rate 2.7 with max 3
		// gives count 2 and fill 0.7, and rate 3.4 gives count 3 and fill 1.
		int count = Mathf.Clamp(Mathf.FloorToInt(rate), 0, maxCount);
		float fill = count >= maxCount ? 1f : Mathf.Clamp01(rate - count);
		// The first tuple element is the fill, not the input rate. isCountChange is true only when
		// the count goes up, so a drop reports false.
		return (fill, count, count > oldCount);
	}
}
