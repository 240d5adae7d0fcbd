/*
 * Decides which battle characters an attack shape reaches and where on each it lands, and picks
 * points relative to a shape for placement. FindNearTarget and both FindTargets overloads walk the
 * field lists held by SQ_BattleCtrl.Instance (players, enemies and map gimmicks) and filter them
 * by REGION bit flags. They then hand the geometric test to CheckInRange or to each target's
 * CheckDamageCollision. CheckInRangeWithPoint is a run of switches on the shape type; each switch
 * can reject the target, and a hit returns a contact position. GetNearPos and the GetRandomPos
 * overloads read the same shape fields but do no hit testing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// バトル当たり判定リスト
/// </summary>
public static class BattleCollisionUtil
{
	/// <summary>
	/// ターゲットを探す
	/// </summary>
	public static BattleCharacterBase FindNearTarget(BattleCharacterBase attacker, BattleShape shape, BattleDefine.REGION targetRegion, BattleCharacterBase beforeTarget)
	{
		// Stays null when nothing qualifies, and that null is returned. The 999 start value is
		// only read once a target has been chosen, so it never limits the search.
		BattleCharacterBase nearTarget = null;
		float nearDistance = 999.0f;

		// 自分
		if((targetRegion & BattleDefine.REGION.SELF) == BattleDefine.REGION.SELF)
		{
			nearTarget = attacker;
			nearDistance = 0.0f;
			return nearTarget;
		}

		// プレイヤー
		if((targetRegion & BattleDefine.REGION.PLAYER) == BattleDefine.REGION.PLAYER)
		{
			// Every candidate list uses the same rule. Distance is squared, so a target 3 units
			// away scores 9. The previous target scores -1, so while it stays in range it beats
			// any real distance. An equal distance replaces the earlier pick, so among ties the
			// last one scanned wins; players are scanned before enemies and gimmicks.
			for(int index = 0; index < SQ_BattleCtrl.Instance.FieldPlayers.Count; ++index)
			{
				BattlePlayer target = SQ_BattleCtrl.Instance.FieldPlayers[index];
				
				if(target.IsAllInvalid)continue;
			
				float distance;
				if((target == beforeTarget))
				{
					distance = -1.0f;
				}else
				{
					distance = (attacker.transform.position - target.transform.position).sqrMagnitude;
				}

				// 最近傍じゃなければ次
				if(nearTarget != null && distance > nearDistance)
				{
					continue;
				}

				// 範囲に入っていなければ次
				if(!CheckInRange(attacker, shape, target).IsHit)
				{
					continue;
				}
				
				nearTarget = target;
				nearDistance = distance;
			}
		}

		// 敵
		if((targetRegion & BattleDefine.REGION.ENEMY) == BattleDefine.REGION.ENEMY)
		{
			for(int index = 0; index < SQ_BattleCtrl.Instance.Enemies.Count; ++index)
			{
				BattleEnemy target = SQ_BattleCtrl.Instance.Enemies[index];
				
				if(target.IsAllInvalid)continue;
			
				float distance;
				if((target == beforeTarget))
				{
					distance = -1.0f;
				}else
				{
					distance = (attacker.transform.position - target.transform.position).sqrMagnitude;
				}

				// 最近傍じゃなければ次
				if(nearTarget != null && distance > nearDistance)
				{
					continue;
				}

				// 範囲に入っていなければ次
				if(!CheckInRange(attacker, shape, target).IsHit)
				{
					continue;
				}
				
				nearTarget = target;
				nearDistance = distance;
			}
		}

		// ギミックも含める
		for(int index = 0; index < SQ_BattleCtrl.Instance.Map.Gimmicks.Count; ++index)
		{
			// Gimmicks are scanned whatever the region flags are. A gimmick is considered only
			// when its own Region shares at least one bit with targetRegion.
			BattleGimmick target = SQ_BattleCtrl.Instance.Map.Gimmicks[index];

			// ギミックの種類に合わない
			if((target.Region & targetRegion) == 0) continue;
			
			if(target.IsAllInvalid)continue;
			
			float distance;
			if((target == beforeTarget))
			{
				distance = -1.0f;
			}else
			{
				distance = (attacker.transform.position - target.transform.position).sqrMagnitude;
			}

			// 最近傍じゃなければ次
			if(nearTarget != null && distance > nearDistance)
			{
				continue;
			}

			// 範囲に入っていなければ次
			if(!CheckInRange(attacker, shape, target).IsHit)
			{
				continue;
			}
			
			nearTarget = target;
			nearDistance = distance;
		}
		
		return nearTarget;
	}
	
	/// <summary>
	/// ターゲッティングをする
	/// </summary>
	public static List<FindTargetsResult> FindTargets(BattleCharacterBase attacker, BattleDefine.SHAPE_TARGET shapeTarget, BattleShape shape, BattleDefine.REGION targetRegion, FindTargetsFunction func)
	{
		// Results are written into the list that BattleFindTargetsCache supplies, and the other
		// overload clears that list first. If the property returns the same list each time, a
		// later call empties and refills a list an earlier caller still holds.
		List<FindTargetsResult> result = SQ_BattleCtrl.Instance.BattleFindTargetsCache;
		return FindTargets(attacker, shapeTarget, shape, targetRegion, func, ref result);
	}
	/// <summary>
	/// ターゲッティングをする
	/// </summary>
	public static List<FindTargetsResult> FindTargets(BattleCharacterBase attacker, BattleDefine.SHAPE_TARGET shapeTarget, BattleShape shape, BattleDefine.REGION targetRegion, FindTargetsFunction func, ref List<FindTargetsResult> list)
	{
		// The facing sign mirrors offsets and fan angles on X. The center comes from
		// BattleUtili.GetShapeTargetPos and is shared by every candidate in this call. The list is
		// cleared before filling, so no results carry over from a previous call.
		int shapeSign = attacker.MoveSign;
		Vector3 centerPos = BattleUtili.GetShapeTargetPos(attacker, shapeTarget, null);
		// リスト
		list.Clear();

		// 敵
		if((targetRegion & BattleDefine.REGION.ENEMY) == BattleDefine.REGION.ENEMY)
		{
			// Groups are visited in a fixed order (enemies, enemy gimmicks, players, player
			// gimmicks), and results appear in that order. Each flag test requires every bit of
			// that flag to be set.
			for(int iEnemy = 0; iEnemy < SQ_BattleCtrl.Instance.Enemies.Count; ++iEnemy)
			{
				BattleEnemy target = SQ_BattleCtrl.Instance.Enemies[iEnemy];
				FindTargets_One(attacker, shapeTarget, shape, targetRegion, func, ref list, shapeSign, centerPos, target);
			}
		}
		
		// 敵ギミック
		if((targetRegion & BattleDefine.REGION.ENEMY_GIMMICK) == BattleDefine.REGION.ENEMY_GIMMICK)
		{
			for(int iEnemy = 0; iEnemy < SQ_BattleCtrl.Instance.Map.EnemyGimmicks.Count; ++iEnemy)
			{
				BattleGimmick target = SQ_BattleCtrl.Instance.Map.EnemyGimmicks[iEnemy];
				FindTargets_One(attacker, shapeTarget, shape, targetRegion, func, ref list, shapeSign, centerPos, target);
			}
		}
		
		// プレイヤー
		if((targetRegion & BattleDefine.REGION.PLAYER) == BattleDefine.REGION.PLAYER
		|| (targetRegion & BattleDefine.REGION.CRTL_PLAYER_ONLY) == BattleDefine.REGION.CRTL_PLAYER_ONLY)
		{
			for(int iPlayer = 0; iPlayer < SQ_BattleCtrl.Instance.FieldPlayers.Count; ++iPlayer)
			{
				BattlePlayer target = SQ_BattleCtrl.Instance.FieldPlayers[iPlayer];
				// CRTL_PLAYER_ONLY narrows the player loop to SQ_BattleCtrl.Instance.Player, even
				// when PLAYER is also set.
				if((targetRegion & BattleDefine.REGION.CRTL_PLAYER_ONLY) == BattleDefine.REGION.CRTL_PLAYER_ONLY
				&& target != SQ_BattleCtrl.Instance.Player)
				{
					continue;
				}
				
				FindTargets_One(attacker, shapeTarget, shape, targetRegion, func, ref list, shapeSign, centerPos, target);
			}
		}		
		
		// プレイヤーギミック
		if((targetRegion & BattleDefine.REGION.PLAYER_GIMMICK) == BattleDefine.REGION.PLAYER_GIMMICK)
		{
			for(int iPlayer = 0; iPlayer < SQ_BattleCtrl.Instance.Map.PlayerGimmicks.Count; ++iPlayer)
			{
				BattleGimmick target = SQ_BattleCtrl.Instance.Map.PlayerGimmicks[iPlayer];
				FindTargets_One(attacker, shapeTarget, shape, targetRegion, func, ref list, shapeSign, centerPos, target);
			}
		}
		
		// =============================================
		// 以下は、特殊処理one shotする
		// =============================================
		
		// 自分の影専用
		if((targetRegion & BattleDefine.REGION.MY_PET) == BattleDefine.REGION.MY_PET)
		{
			// The shadow is added directly at its own position, with no predicate, no NOT_* filter
			// and no range test. The Exists check keeps it from being listed twice.
			BattlePlayer player = attacker as BattlePlayer;
			if(player != null && player.ShadowAvater != null
			&& !list.Exists(x => x.Target == player.ShadowAvater.ShadowPlayer))
			{
				list.Add(new FindTargetsResult(player.ShadowAvater.ShadowPlayer, player.ShadowAvater.ShadowPlayer.transform.position));
			}
		}
		
		// 自分専用
		if((targetRegion & BattleDefine.REGION.SELF) == BattleDefine.REGION.SELF
		&& !list.Exists(x => x.Target == attacker))
		{
			// The attacker is likewise added without the predicate or a range test, unless an
			// earlier loop already listed it.
			list.Add(new FindTargetsResult(attacker, attacker.transform.position));
		}


		// ホーミングターゲット
		if((targetRegion & BattleDefine.REGION.ONLY_HOMING_TARGET) == BattleDefine.REGION.ONLY_HOMING_TARGET
		&& attacker.HomingTarget != null)
		{
			// The homing target passes through the same filters and range test as the loops above.
			FindTargets_One(attacker, shapeTarget, shape, targetRegion, func, ref list, shapeSign, centerPos, attacker.HomingTarget);
		}
		
		// 回復対象専用(射程はこちらにあわせる)
		if((targetRegion & BattleDefine.REGION.AI_HEAL_TARGET) == BattleDefine.REGION.AI_HEAL_TARGET)
		{
			BattleEnemy enemy = attacker as BattleEnemy;
			if(enemy != null && enemy.TargetCharacter != null
			// 敵を対象としたものです
			&& (enemy.TargetCharacter.Region & BattleDefine.REGION.ENEMY) == BattleDefine.REGION.ENEMY)
			{
				// Only an enemy attacker whose TargetCharacter carries the ENEMY region gets here.
				// The hit test uses this call's shape and center, but the predicate and NOT_*
				// filters are not applied.
				BattleCollisionUtil.CheckInRangeResult result = enemy.TargetCharacter.CheckDamageCollision(attacker, shape, centerPos, shapeSign);
				if(result.IsHit)
				{
					list.Add(new FindTargetsResult(enemy.TargetCharacter, result.Pos));
				}
			}
		}
		
		// 親の攻撃対象専用(射程は特に見ない)
		if((targetRegion & BattleDefine.REGION.PARENT_HIT_TARGET) == BattleDefine.REGION.PARENT_HIT_TARGET)
		{
			// Candidates come from the root parent's attack collider hit list. Null entries and
			// characters already listed are skipped, and FindTargets_One still applies its filters
			// and range test.
			List<BattleCharacterBase> hitList = attacker.RootParent.AttackCollider.HitList;
			
			// 攻撃判定リストから調べる
			for(int iToken = 0; iToken < hitList.Count; ++iToken)
			{
				BattleCharacterBase target = hitList[iToken];
				
				if(target == null)continue;
				
				// 既にリストにあれば次
				bool isOverlap = false;
				for(int i = 0; i < list.Count; ++i)
				{
					if(list[i].Target == target)
					{
						isOverlap = true;
						break;
					}
				}
				if(isOverlap)continue;
					
				FindTargets_One(attacker, shapeTarget, shape, targetRegion, func, ref list, shapeSign, centerPos, target);
			}
		}
		
		return list;
	}
	
	/// <summary>
	/// 一体分のターゲット判定
	/// </summary>
	private static void FindTargets_One(BattleCharacterBase attacker, BattleDefine.SHAPE_TARGET shapeTarget, BattleShape shape, BattleDefine.REGION targetRegion, FindTargetsFunction func, ref List<FindTargetsResult> list, int shapeSign, Vector3 centerPos, BattleCharacterBase target)
	{
		// 自分じゃない
		if((targetRegion & BattleDefine.REGION.NOT_SELF) == BattleDefine.REGION.NOT_SELF
		  && target == attacker)
		{
			return;
		}
		
		// 捕まってない
		if((targetRegion & BattleDefine.REGION.NOT_THROWN) == BattleDefine.REGION.NOT_THROWN
		  && target.IsThrown)
		{
			return;
		}
		
		// 親じゃない
		if((targetRegion & BattleDefine.REGION.NOT_PARENT) == BattleDefine.REGION.NOT_PARENT
		  && target == attacker.RootParent)
		{
			return;
		}		
		
		// 死んでいない等
		if(!func(target))
		{
			return;
		}
		
		// The flag checks and the caller's predicate run first, so CheckDamageCollision is called
		// only for survivors. The stored position is its hit position, not the target's origin.
		BattleCollisionUtil.CheckInRangeResult result = target.CheckDamageCollision(attacker, shape, centerPos, shapeSign);
		if(!result.IsHit)
		{
			return;
		}
			
		// リストに追加
		list.Add(new FindTargetsResult(target, result.Pos));
	}
		
	/// <summary>
	/// ターゲットのターゲッティング幅に収まっているか、あたり判定
	/// </summary>
	public static CheckInRangeResult CheckInRange(BattleCharacterBase attacker, BattleShape shape, BattleCharacterBase target)
	{
		// Builds every input from the two characters: the attacker's position as center, its
		// MoveSign, its LastAttackCenterPos for line shapes, and the target's damage body size and
		// height.
		int shapeSign = attacker.MoveSign;
		Vector3 centerPos = attacker.transform.position; // ターゲッティングは、必ず場所は一つなので、attakckerのセンターでいいのです
		return BattleCollisionUtil.CheckInRangeWithPoint(attacker, target.transform.position, target.DamageBodySize, target.DamageBodyHeight, shape, centerPos, attacker.LastAttackCenterPos, shapeSign);
	}

	/// <summary>
	/// ターゲットのターゲッティング幅に収まっているか、あたり判定
	/// </summary>
	public static CheckInRangeResult CheckInRangeWithPoint(BattleCharacterBase attacker, Vector3 targetPos, float targetSize, float targetHeight, BattleShape shape, Vector3 centerPos, Vector3 lastAttackCenterPos, int shapeSign)
	{
		// Only LINE_TO_MOVE_3D fills this during the tests; every other hit gets its position from
		// the fallback at the end. The switches below can only reject, so a shape type none of
		// them lists always counts as a hit.
		Vector3? retPos = null;
		switch(shape.ShapeType)
		{
			case BattleDefine.ATTACK_SHAPE.CIRCLE: // 中心地点に円
			case BattleDefine.ATTACK_SHAPE.TARGET_DOUGHNUT: // ターゲット位置に 中ぬき円 センター移動Z位置は考えない
			case BattleDefine.ATTACK_SHAPE.TARGET_CIRCLE: // ターゲット位置に円 センター移動Z位置は考えない
			case BattleDefine.ATTACK_SHAPE.FAN: // 扇形
			case BattleDefine.ATTACK_SHAPE.FAN_INPUT_AGNLE3D: // 扇形 3次元化入力型
				{
					// Round shapes are tested as a box with half sizes Size, Height and SizeZ
					// whose edges are rounded by radius r, the smallest of the three. Each axis of
					// the offset to the raised target point is reduced by that axis's excess over
					// r and clamped at zero. The remaining distance must be within r plus
					// targetSize. Example: Size 4, SizeZ 2, Height 3 gives r 2; a target 5 away on
					// X leaves 3 and misses with size 0.5 (limit 2.5), while a target 4.4 away
					// leaves 2.4 and hits.
					Vector3 attackCenter = centerPos + new Vector3(shape.OffsetX * shapeSign, shape.OffsetY, shape.OffsetZ);
					Vector3 diffPos = targetPos + new Vector3(0.0f, targetHeight, 0.0f) - attackCenter;
	
					float shapeInnerHeight   = Mathf.Min(Mathf.Min(shape.SizeZ, shape.Size), shape.Height);
	
					diffPos.x = Mathf.Abs(diffPos.x) - (shape.Size   - shapeInnerHeight);
					diffPos.x = Mathf.Max(diffPos.x, 0);
	
					// On Y the target's height above its radius is also subtracted, so a tall body
					// reaches further vertically.
					diffPos.y = Mathf.Abs(diffPos.y) - (shape.Height - shapeInnerHeight) - (targetHeight - targetSize);
					diffPos.y = Mathf.Max(diffPos.y, 0);
	
					diffPos.z = Mathf.Abs(diffPos.z) - (shape.SizeZ  - shapeInnerHeight);
					diffPos.z = Mathf.Max(diffPos.z, 0);
	
	
					// 判定外/内
					float dist = diffPos.magnitude;
	
					if(dist > shapeInnerHeight + targetSize)
					{
						return new CheckInRangeResult(false);
					}else
					{
						// This is the hollow center: a target whose distance plus size is still
						// inside InnerSize is rejected. With InnerSize 0 this never triggers.
						if(dist + targetSize < shape.InnerSize)
						{
							return new CheckInRangeResult(false);
						}
					}
				}
				break;
		}
		
		// 判定ありにする種類
		switch(shape.ShapeType)
		{
			// 3D化した場合の判定
			case BattleDefine.ATTACK_SHAPE.FAN: // 扇形
			case BattleDefine.ATTACK_SHAPE.FAN_INPUT_AGNLE3D: // 扇形 3次元化入力型
				{
					// Fans have already passed the rounded box test and must also pass this one,
					// which uses the raw center with no offset or height. Atan2 of Z against the
					// sign-mirrored X gives degrees, where 0 points along the facing. Subtracting
					// AngleOffset and wrapping into -180..180 gives the target's deviation from
					// the fan's middle.
					Vector3 diffPos = targetPos - centerPos;
					float sinPos = Mathf.Atan2(diffPos.z, shapeSign * diffPos.x) * (180f / Mathf.PI);
	
					// ターゲットの角度 - 攻撃角度
					float vi = sinPos - shape.AngleOffset;
	
					// 範囲角度計算(-180 ~180)
					for(; vi > 180.0f;  vi -= 360.0f){}
					for(; vi < -180.0f; vi += 360.0f){}
					// Outside the half-angle, a target more than 90 degrees off is rejected.
					// Otherwise its sideways distance from the edge ray, sin(excess) times
					// horizontal distance, must not exceed targetSize. Example: AngleRange 30,
					// deviation 40, distance 5 gives about 0.87, so a size 0.5 target misses and a
					// size 1 target hits.
					if(Mathf.Abs(vi) > shape.AngleRange)
					{
						if(Mathf.Abs(vi) > 90)
						{
							return new CheckInRangeResult(false);
						}
						else
						{
							diffPos.y = 0;
							float size = Mathf.Sin((Mathf.Abs(vi) - shape.AngleRange) * Mathf.Deg2Rad) * diffPos.magnitude;
							if(targetSize < size)
							{
								return new CheckInRangeResult(false);
							}
						}
					}
				}
				break;
		}
		switch(shape.ShapeType)
		{
			case BattleDefine.ATTACK_SHAPE.FRONT_RECT: // 前方四角
			case BattleDefine.ATTACK_SHAPE.TARGET_FRONT_RECT: // ターゲット前方四角
				{
					// Width, Height and Depth are half sizes around the offset center. The box
					// grows by the target's size on X and Z and by its height on Y.
					Vector3 attackCenter = centerPos + new Vector3(shape.OffsetX * shapeSign, shape.OffsetY, shape.OffsetZ);
					Vector3 diffPos = targetPos + new Vector3(0.0f, targetHeight, 0.0f) - attackCenter;
	
					// 四角判定
					if(Mathf.Abs(diffPos.x) > (shape.Width  + targetSize) ||
					   Mathf.Abs(diffPos.y) > (shape.Height + targetHeight) ||
					   Mathf.Abs(diffPos.z) > (shape.Depth  + targetSize))
					{
						return new CheckInRangeResult(false);
					}
				}
				break;
			case BattleDefine.ATTACK_SHAPE.ABS_RECT: // Offsetを絶対位置にした場合
				{
					// ABS_RECT ignores centerPos and the facing sign: the offset is a fixed world
					// position, and the sizes are full widths, hence the halving.
					Vector3 targetCenter = targetPos + new Vector3(0.0f, targetHeight, 0.0f) - new Vector3(shape.OffsetX, shape.OffsetY, shape.OffsetZ);
					
					// 四角判定
					if(Mathf.Abs(targetCenter.x) > ((shape.Width  / 2f) + targetSize) ||
					   Mathf.Abs(targetCenter.y) > ((shape.Height / 2f) + targetHeight) ||
					   Mathf.Abs(targetCenter.z) > ((shape.Depth  / 2f) + targetSize))
					{
						return new CheckInRangeResult(false);
					}
				}
				break;
		}
		
		switch(shape.ShapeType)
		{
			case BattleDefine.ATTACK_SHAPE.LINE_TO_MOVE_3D: // 動いた分を線とする（自分の軸にあわせて）
				{
					// The swept segment runs from lastAttackCenterPos to the current center, both
					// shifted by the mirrored offset. Projecting the raised target point onto it
					// gives t. At or below 0 the start point is used, at or above 1 the end point,
					// and in between the nearest point on the segment. If the attacker has not
					// moved, v2 is zero, t is NaN, both comparisons fail and the end point is
					// used.
					Vector3 shapeOffset = new Vector3(shape.OffsetX * shapeSign, shape.OffsetY, shape.OffsetZ);
					Vector3 lastPos = lastAttackCenterPos + shapeOffset;
					Vector3 p0 = lastPos;
					Vector3 p1 = centerPos + shapeOffset;
					Vector3 p = targetPos + new Vector3(0.0f, targetHeight, 0.0f);
					
					Vector3 v = p - p0;
					Vector3 v2 = p1 - p0;
					float t = Vector3.Dot(v, v2) / v2.sqrMagnitude;
					
					Vector3 diffPos;
					Vector3 nearPos;
					if(t <= 0.0f)
					{
						// 前
						diffPos = v;
						nearPos = p0;
					}else if(t < 1)
					{
						// 中
						nearPos = p0 + v2 * t;
						diffPos = p - nearPos;
					}else
					{
						// 後ろ
						nearPos = p1;
						diffPos = p - p1;
					}
					
					// A Width/Height/Depth half-size box around the nearest point is taken off
					// each axis; Y also loses the target's height above its radius. What remains
					// must be within targetSize.
					diffPos.x = Mathf.Max(0,  Mathf.Abs(diffPos.x) - shape.Width);
		            diffPos.y = Mathf.Max(0,  Mathf.Abs(diffPos.y) - shape.Height - (targetHeight - targetSize));
		            diffPos.z = Mathf.Max(0,  Mathf.Abs(diffPos.z) - shape.Depth);
		            
		            if(diffPos.magnitude - targetSize > 0)
					{
						return new CheckInRangeResult(false);
					}
					
					// 衝突位置
					Vector3 center1 = p;    
					Vector3 center2 = nearPos;

					// Per axis, the hit position is the middle of the overlap between the box
					// around the nearest point and the target's box.
					retPos = new Vector3(
					                     (Mathf.Min(center2.x+shape.Width, center1.x+targetSize) + Mathf.Max(center2.x-shape.Width, center1.x-targetSize))/2,
					                     (Mathf.Min(center2.y+shape.Height, center1.y+targetHeight) + Mathf.Max(center2.y-shape.Height, center1.y-targetHeight))/2,
					                     (Mathf.Min(center2.z+shape.Depth, center1.z+targetSize) + Mathf.Max(center2.z-shape.Depth, center1.z-targetSize))/2
					                    );
				}
				break;
		}
		
		if (retPos == null)
		{
			// Every other hit, round shapes included, reports the middle of the overlap between a
			// Width/Height/Depth box at the offset center and the target's box. Example on X:
			// center 0 with Width 2 spans -2..2, and a target at 3 with size 0.5 spans 2.5..3.5,
			// giving (2 + 2.5) / 2 = 2.25.
			Vector3 attackCenter = centerPos + new Vector3(shape.OffsetX * shapeSign, shape.OffsetY, shape.OffsetZ);
			Vector3 targetCenter = targetPos + new Vector3(0.0f, targetHeight, 0.0f);

			retPos = new Vector3(
			                     (Mathf.Min(attackCenter.x+shape.Width, targetCenter.x+targetSize) + Mathf.Max(attackCenter.x-shape.Width, targetCenter.x-targetSize))/2,
			                     (Mathf.Min(attackCenter.y+shape.Height, targetCenter.y+targetHeight) + Mathf.Max(attackCenter.y-shape.Height, targetCenter.y-targetHeight))/2,
			                     (Mathf.Min(attackCenter.z+shape.Depth, targetCenter.z+targetSize) + Mathf.Max(attackCenter.z-shape.Depth, targetCenter.z-targetSize))/2
			                    );
		}
		
		return new CheckInRangeResult(true, retPos.Value);
	}
	
	/// <summary>
	/// 近い場所を探す
	/// </summary>
	/// <param name="targetPos">ターゲット本身の位置</param>
	public static Vector3 GetNearPos(Vector3 attackerPos, BattleShape shape, Vector3 targetPos)
	{
		switch(shape.ShapeType)
		{
		case BattleDefine.ATTACK_SHAPE.TARGET_DOUGHNUT: // ターゲット位置に 中ぬき円 センター移動Z位置は考えない
			{
				Vector3 diffVec = targetPos - attackerPos;
				// Inside the hollow radius, the result is the target mirrored through the
				// attacker, which points away from it. Otherwise it is the target position itself.
				if(diffVec.sqrMagnitude < shape.InnerSize * shape.InnerSize)
				{
					// ターゲットが中心と重なっていたら、中心座標に移動させない
					return attackerPos - diffVec;
				}else
				{
					return targetPos;
				}
			}
		case BattleDefine.ATTACK_SHAPE.FAN: // 扇形
			{
				Rect moveArea = SQ_BattleCtrl.Instance.Map.MoveArea;
				// && binds tighter than ||, so this reads as (attacker at or left of the target
				// and xMin below target minus OffsetX) or (xMax below target plus OffsetX). When
				// true, the point lies half the fan size left of the target; otherwise it lies to
				// the right.
				if(attackerPos.x <= targetPos.x &&
				   moveArea.xMin < targetPos.x - shape.OffsetX ||
				   moveArea.xMax < targetPos.x + shape.OffsetX)
				{
				// 左から来る場合は、左から近づかないと迎撃扇形状態になる
					return targetPos + new Vector3(-shape.Size / 2, 0, 0);
				}else
				{
					return targetPos + new Vector3(shape.Size / 2, 0, 0);
				}
			}
		default:
			// The sign is -1 when the attacker is at or left of the target, so with a positive
			// OffsetX the first candidate is on the attacker's side. Example: attacker 0, target
			// 5, OffsetX 2 tries 3, then 7, and returns 3 if neither is inside the move area and
			// out of walls.
			int shapeSign = attackerPos.x <= targetPos.x ? -1 : 1;
			{
				if(SQ_BattleCtrl.Instance.Map.IsInMoveAreaAndOutWall(targetPos + new Vector3(shape.OffsetX * shapeSign, 0, 0), 0))
				{
					return targetPos + new Vector3(shape.OffsetX * shapeSign, 0, 0);
				}else if(SQ_BattleCtrl.Instance.Map.IsInMoveAreaAndOutWall(targetPos + new Vector3(-shape.OffsetX * shapeSign, 0, 0), 0))
				{
					return targetPos + new Vector3(-shape.OffsetX * shapeSign, 0, 0);
				}else
				{
					// 中ぬき or 壁の外にぶっとんでいる
					return targetPos + new Vector3(shape.OffsetX * shapeSign, 0, 0);
				}
			}
		}
	}
	
	/// <summary>
	/// ランダムな位置を取得する（現状、指定したターゲットに攻撃を当てる前提）
	/// </summary>
	public static Vector3 GetRandomPos(BattleCharacterBase attacker, BattleShape shape, BattleCharacterBase target)
	{
		// Target-centered shapes randomize around the target, using its facing. With a null target
		// they fall out of the switch, and the attacker's position is returned without
		// randomizing.
		switch(shape.ShapeType)
		{
			case BattleDefine.ATTACK_SHAPE.CIRCLE: // 中心地点に円
				return GetRandomPos(attacker.transform.position, shape, attacker.MoveSign);
			case BattleDefine.ATTACK_SHAPE.TARGET_DOUGHNUT: // ターゲット位置に 中ぬき円 センター移動Z位置は考えない
			case BattleDefine.ATTACK_SHAPE.TARGET_CIRCLE: // ターゲット位置に円 センター移動Z位置は考えない
			case BattleDefine.ATTACK_SHAPE.TARGET_FRONT_RECT: // ターゲット前方四角
				if(target != null)return GetRandomPos(target.transform.position, shape, target.MoveSign);
				break;
			case BattleDefine.ATTACK_SHAPE.ABS_RECT:
			default:
				return GetRandomPos(attacker.transform.position, shape, attacker.MoveSign);
		}
		
		return attacker.transform.position;
	}
	
	/// <summary>
	/// ランダムな位置を取得する
	/// </summary>
	public static Vector3 GetRandomPos(Vector3 centerPos, BattleShape shape, int shapeSign)
	{
		switch(shape.ShapeType)
		{
			case BattleDefine.ATTACK_SHAPE.CIRCLE: // 中心地点に円
			{
				// The radius is drawn between InnerSize and Size and the angle over a full turn on
				// the XZ plane. Only the mirrored X offset is applied, and Y is forced to 0.
				float radius = UnityEngine.Random.Range(shape.InnerSize, shape.Size);
				float angle = UnityEngine.Random.Range(0.0f, 2 * Mathf.PI);
				Vector3 pos = centerPos + new Vector3(shape.OffsetX * shapeSign, 0.0f, 0.0f);
				Vector3 ret = pos + new Vector3(Mathf.Cos(angle), 0.0f, Mathf.Sin(angle)) * radius;
				ret.y = 0; // 地表
				return ret;
			}
			case BattleDefine.ATTACK_SHAPE.TARGET_DOUGHNUT: // ターゲット位置に 中ぬき円 センター移動Z位置は考えない
			{
				float radius = UnityEngine.Random.Range(shape.InnerSize, shape.Size);
				float angle = UnityEngine.Random.Range(0.0f, 2 * Mathf.PI);
				// Same as the circle, but centered exactly on centerPos with no offset.
				Vector3 ret = centerPos + new Vector3(Mathf.Cos(angle), 0.0f, Mathf.Sin(angle)) * radius;
				ret.y = 0; // 地表
				return ret;
			}
			case BattleDefine.ATTACK_SHAPE.TARGET_CIRCLE: // ターゲット位置に円 センター移動Z位置は考えない
			{
				float radius = UnityEngine.Random.Range(shape.InnerSize, shape.Size);
				float angle = UnityEngine.Random.Range(0.0f, 2 * Mathf.PI);
				Vector3 pos = centerPos + new Vector3(shape.OffsetX * shapeSign, 0.0f, 0.0f);
				Vector3 ret = pos + new Vector3(Mathf.Cos(angle), 0.0f, Mathf.Sin(angle)) * radius;
				ret.y = 0; // 地表
				return ret;
			}
			case BattleDefine.ATTACK_SHAPE.ABS_RECT:
			{
				// This ignores centerPos, using full widths around the fixed offset as the
				// ABS_RECT hit test does.
				float tx = UnityEngine.Random.Range(-shape.Width / 2.0f, shape.Width / 2.0f);
				float tz = UnityEngine.Random.Range(-shape.Depth / 2.0f, shape.Depth / 2.0f);
				return new Vector3(tx + shape.OffsetX, 0, tz + shape.OffsetZ);
			}
			case BattleDefine.ATTACK_SHAPE.FRONT_RECT: // 前方四角
			case BattleDefine.ATTACK_SHAPE.TARGET_FRONT_RECT: // ターゲット前方四角
			{
				// Half sizes are used, and the facing sign flips both the random X and the offset.
				float tx = UnityEngine.Random.Range(-shape.Width, shape.Width);
				float tz = UnityEngine.Random.Range(-shape.Depth, shape.Depth);
				return centerPos + new Vector3((tx + shape.OffsetX) * shapeSign, 0, tz + shape.OffsetZ);
			}
			default:
			{
				return centerPos;
			}
		}
	}
	
	/// <summary>
	/// 範囲チェック結果
	/// </summary>
	public struct CheckInRangeResult
	{
		/// <summary>
		/// The one-argument constructor pairs a miss with Pos zero, so Pos is meaningful only on a
		/// hit.
		/// </summary>
		public bool IsHit;
		public Vector3 Pos;
		
		public CheckInRangeResult(bool isHit)
		{
			this.IsHit = isHit;
			this.Pos = Vector3.zero;
		}
		
		public CheckInRangeResult(bool isHit, Vector3 pos)
		{
			this.IsHit = isHit;
			this.Pos = pos;
		}
	}
	
	/// <summary>
	/// 結果
	/// </summary>
	public struct FindTargetsResult
	{
		/// <summary>
		/// Pos is the hit position computed for Target, or the character's own position for the
		/// SELF and MY_PET additions.
		/// </summary>
		public BattleCharacterBase Target;
		public Vector3 Pos;
		public FindTargetsResult(BattleCharacterBase Target, Vector3 Pos)
		{
			this.Target = Target;
			this.Pos = Pos;
		}
	}
	
	/// <summary>
	/// ターゲットを検索するデリゲート
	/// </summary>
	public delegate bool FindTargetsFunction(BattleCharacterBase enemy);
}
