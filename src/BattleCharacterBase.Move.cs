/*
 * Drives a battle character's movement each frame. Starting a move records a start position, an
 * optional end position, a start time and an acceleration curve; for Bezier moves it also builds a
 * list of control points from the move data that follows. UpdateMove asks GetSpeed for a velocity
 * chosen by the current move type, lets speed and wall checks correct it, and places the character
 * through SetPos. When a check pushes the character aside, SetPos shifts the stored start, end and
 * Bezier points by the same horizontal offset so the path keeps its shape. EndMoveData snaps or
 * resets that state when a move finishes.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class BattleCharacterBase : MonoBehaviour {

	/// <summary>
	/// 移動開始＆ベジェ
	/// </summary>
	/// <param name="data"></param>
	/// <param name="moveEndTime"></param>
	private void StartMoveData_Bezier(BattleMoveData data, float moveEndTime, float accele, float step) {

		Vector3 homingMoveEndPos;

		// The homing end point is chosen first because BEZIER_END_POS points below are offsets
		// from it.
		if (data.MoveType == BattleDefine.BattleMoveType.BEZIER_START_TO_LOCK_ANGLE_TARGET_GROUND) {
			if(m_HomingTarget != null) {
				homingMoveEndPos = m_HomingTarget.transform.position;
			} else {
				// Without a target, the ground variant ends at the current position plus the
				// active BattleMoveData's XYZ offset.
				homingMoveEndPos = transform.position + BattleMoveData.XYZ;
			}
		} else if (data.MoveType == BattleDefine.BattleMoveType.BEZIER_START_ACCELE_TO_LOCK_ANGLE_TARGET_CENTER && m_HomingTarget != null) {
			homingMoveEndPos = m_HomingTarget.transform.position + Vector3.up * m_HomingTarget.BodyHeight;
		} else {
			// Reached by every other Bezier type, and by the target-centre type when there is no
			// target; the fallback offset uses X mirrored by MoveSign and no height.
			homingMoveEndPos = GetHomingPos(m_HomingTarget, BattleMoveData, GetAttackData(BattleMotionData.Id), new Vector3(BattleMoveData.X * MoveSign, 0f));
		}

		// The curve runs over moveEndTime minus m_MoveStartTime, so m_MoveStartTime must already
		// hold this move's start; GetSpeed reads its CurrentRate as the Bezier parameter.
		m_MoveAccele.Init(accele, step, moveEndTime - m_MoveStartTime, BattleAcceleFlip.ACCELE_TYPE.LINEAR);

		// The list is reused across moves; point 0 is always the start position.
		if(m_BezierPoints == null) {
			m_BezierPoints = new List<Vector3>();
		} else {
			m_BezierPoints.Clear();
		}
		m_BezierPoints.Add(m_MoveStartPos);
		
		// Walks the chained move data until GetNextMove returns null; only the five Bezier point
		// types add a point, and other types are skipped without ending the walk.
		for(BattleMoveData nextData = GetNextMove (data); nextData != null; nextData = GetNextMove(nextData)) {
			switch(nextData.MoveType) {
			case BattleDefine.BattleMoveType.BEZIER_MOTION_CENTER:
				// X is multiplied by MoveSign here and in most cases below so the offset mirrors
				// with the character's facing.
				m_BezierPoints.Add(m_MotionCenterPos + new Vector3(nextData.X * MoveSign, nextData.Y, nextData.Z));
				break;
			case BattleDefine.BattleMoveType.BEZIER_END_POS:
				m_BezierPoints.Add(homingMoveEndPos + new Vector3(nextData.X * MoveSign, nextData.Y, nextData.Z));
				break;
			case BattleDefine.BattleMoveType.BEZIER_END_POS_MAP_CENTER:
				// The map's MoveArea is a 2D rect whose y axis stands for world z, so center.y
				// becomes the z coordinate.
				Vector2 center = SQ_BattleCtrl.Instance.Map.MoveArea.center;
				m_BezierPoints.Add(new Vector3(center.x + nextData.X, nextData.Y, center.y + nextData.Z));
				break;
			case BattleDefine.BattleMoveType.BEZIER_END_POS_MAP_CENTER_SIGN:
				Vector2 center2 = SQ_BattleCtrl.Instance.Map.MoveArea.center;
				m_BezierPoints.Add(new Vector3(center2.x + nextData.X * MoveSign, nextData.Y, center2.y + nextData.Z));
				break;
			case BattleDefine.BattleMoveType.BEZIER_END_POS_CAMERA_X_CENTER_SIGN:
				// Takes the camera's x and the character's own z, so the point follows the screen
				// centre horizontally only.
				Vector3 cameraPos = new Vector3(SQ_BattleCtrl.Instance.BattleCamera.transform.position.x, 0f, transform.position.z);
				m_BezierPoints.Add(new Vector3(cameraPos.x + nextData.X * MoveSign, nextData.Y, cameraPos.z + nextData.Z));
				break;
			}
		}

		//ベジェ角度制限
		if (data.MoveType == BattleDefine.BattleMoveType.BEZIER_START_ACCELE_TO_LOCK_ANGLE_TARGET_CENTER) {
			// Only the target-centre variant constrains its points through SetBezierPosLimitAngle,
			// passing 155.
			SetBezierPosLimitAngle(ref m_BezierPoints, 155f);
		}

		// The last point is the destination; if no following data added a point, the end equals
		// the start.
		m_MoveEndPos = m_BezierPoints[m_BezierPoints.Count -1];
	}



	/// <summary>
	/// 移動終了
	/// </summary>
	/// <param name="oldMoveData"></param>
	/// <param name="isTimeOut">時間が来たら分、地面に当たったので強制終了は false</param>
	/// <returns>移動位置を修正したらtrue</returns>
	protected virtual bool EndMoveData(BattleMoveData oldMoveData, bool isTimeOut) {
		// Returned to the caller: true only when the character was snapped to its planned end
		// position.
		bool isMoveEndPosFix = false;

		// m_MoveEndPos is nullable and is set only by moves that head for a position.
		if (m_MoveEndPos != null) {
			if (isTimeOut) {
				// On a normal timeout the character lands exactly on the planned end so rounding
				// in the per-frame steps does not accumulate.
				transform.position = m_MoveEndPos.Value;
				// The next move's timing then starts where this one ended instead of at the
				// current frame time.
				m_MoveStartTime = oldMoveData.GetEndTime(m_DamageTime, m_DamageTimeRevGround, m_DamageTimeRevAir, m_DamageTimeRevUpper, m_MoveStartTime, this);
				isMoveEndPosFix = true;
			} else {
				// A forced end, such as hitting the ground, resets the start time to zero.
				m_MoveStartTime = 0f;
			}
			// Clearing the end position stops SetPos from shifting path points after the move.
			m_MoveEndPos = null;
		}

		if (m_BattleMoveData != null && m_BattleMoveData!= null) {
			// Bone-attached moves may have lifted the root and offset the animation parent, so
			// both are restored here.
			if (m_BattleMoveData.MoveType == BattleDefine.BattleMoveType.ATTACH_POSITION_BONE) {
				//y座標を補正
				transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
				//アニメーション重心をもとに戻す
				if(m_AnimParent != null) {
					// Returns the animation parent to the root so the model no longer carries the
					// bone offset.
					m_AnimParent.transform.localPosition = Vector3.zero;
				}
			} else if (m_BattleMoveData.MoveType == BattleDefine.BattleMoveType.ATTACH_POSITION_BONE_END_Y) {
				// On timeout the height comes from the move data's Y; on a ground hit the height
				// is left as it is.
				if (isTimeOut) {
					//y座標を指定
					transform.position = new Vector3(transform.position.x, m_BattleMoveData.Y, transform.position.z);
				} else {
					// 地面にあたったらきまぐれの場合の移動はない
				}
				//アニメーション重心をもとに戻す
				if(m_AnimParent != null) {
					// The animation parent is reset in both branches.
					m_AnimParent.transform.localPosition = Vector3.zero;
				}
			}
		}

		// After a bone-trace move is cut short, leftover speed is capped at 8. For example
		// (12,0,16) has magnitude 20 and becomes (4.8,0,6.4).
		if(!isTimeOut && oldMoveData != null && oldMoveData.IsBoneTrace && m_Speed.magnitude > 8f ) {
			m_Speed = m_Speed.normalized * 8f;
		}

		// Clears the active move so UpdateMove stops computing move speed until a new move is set.
		m_BattleMoveData = null;

		return isMoveEndPosFix;
	}


	/// <summary>
	/// スピードベクトル計算
	/// </summary>

	private void UpdateMove(float deltaTime) {

		// With no active move both positions stay at the current position, so only a wall push can
		// move the character.
		Vector3 nextPos = transform.position;
		// noCheckPos is where the raw speed would lead; comparing it with the corrected position
		// measures how far the checks pushed.
		Vector3 noCheckPos = transform.position;

		bool isReCalucurate = false;

		if (BattleMoveData != null) {
			// The acceleration curve advances before GetSpeed so CurrentRate matches this frame.
			m_MoveAccele.Update(deltaTime);
			m_Speed = GetSpeed(BattleMoveData.MoveType, BattleMoveData.MoveParam, m_ModeTime, deltaTime);
			noCheckPos = transform.position + m_Speed * deltaTime;
			// m_Speed is both input and output; the check may replace it and reports whether it
			// changed.
			isReCalucurate = CheckUpdateSpdVector(m_Speed, out m_Speed);
			nextPos = transform.position + m_Speed * deltaTime;
		}

		if(BodyCollider != null) {
			// The wall test can move nextPos again; either correction marks the frame as
			// recalculated.
			isReCalucurate |= BodyCollider.UpdateWallHit(transform.position, nextPos, out nextPos, true);
		}

		if (!isReCalucurate) {
			// Without correction nothing is shifted, so the planned path stays fixed in world
			// space.
			SetPos(nextPos, Vector3.zero);
		} else {
			// Example: raw x 5.0, corrected x 4.6 gives a shift of -0.4 on x, applied to the
			// start, end and Bezier points.
			Vector3 moveVec = nextPos - noCheckPos;
			// Height is dropped so vertical corrections do not lift or lower the planned path.
			moveVec.y = 0f;
			SetPos(nextPos, moveVec);
		}

		//回転までに移動判定がある場合、左右反転はここで

		if (CheckUpdateRetrun()) {
			// Facing is flipped only after the position is set, so this frame's movement used the
			// old facing.
			IsLeft = !IsLeft;
		}
	}



	/// <summary>
	/// 速度算出
	/// </summary>
	/// <param name="data"></param>
	/// <param name="deltaTime"></param>
	/// <returns></returns>
	Vector3 GetSpeed(BattleDefine.BattleMoveType type, string param, float modeTime, float DeltTime) {
		// Computed for every type, though only the time-based cases read it; GetEndTime also
		// depends on the damage timing fields.
		float endTime = BattleMoveData.GetEndTime(m_DamageTime, m_DamageTimeRevGround, m_DamageTimeRevAir, m_DamageTimeRevUpper, m_MoveStartTime, this);

		Vector3 spd;

		// The result is a velocity per second; UpdateMove multiplies it by the frame's delta time.
		switch (type) {
		// BattleMoveDataのスピードベクトル（加算するかどうかはxyzで変更）
		case BattleDefine.BattleMoveType.SPEED:
			// A constant velocity that replaces the previous speed.
			spd = new Vector3(BattleMoveData.X * MoveSign, BattleMoveData.Y, BattleMoveData.Z);
			break;
		// BattleMoveDataのスピードベクトル（加算するかどうかはxyzで変更）
		case BattleDefine.BattleMoveType.ADD:
			// The data acts as an acceleration added to the previous speed, scaled by delta time.
			spd = m_Speed + new Vector3(BattleMoveData.X * MoveSign, BattleMoveData.Y, BattleMoveData.Z) * DeltTime;
			break;
		// BattleMoveDataのスピードベクトル（乗算するかどうかはxyzで変更。１に近づけると社会摩擦っぽい動きになる）
		case BattleDefine.BattleMoveType.MUL:
			spd = m_Speed;
			// Per-axis decay tuned to 30 steps per second, so it does not depend on frame rate:
			// with X = 0.9 one second multiplies x speed by 0.9^30, about 0.042.
			spd.x *= Mathf.Pow(BattleMoveData.X, DeltTime * 30f);
			spd.y *= Mathf.Pow(BattleMoveData.Y, DeltTime * 30f);
			spd.z *= Mathf.Pow(BattleMoveData.Z, DeltTime * 30f);
			break;
		// 敵のいた場所までワープ直線移動
		// 敵の場所までワープ直線移動
		// BattleMoveDataからスピード指定（atklv3のターゲットが次にいた場所に真っ直ぐ移動するために使用）
		// 自分の位置を基準に、敵またはベクトルの方向に移動
		// 元いたモーションの位置から定位置まで移動（ヒップドロップ専用）
		// X手に現在のモーションのMoveParamで指定された位置情報から、定位置まで移動
		// X手に使っているダイダロスの位置が、現在ダイダロスが持っているモーションのセンサーノード位置情報から、定位置まで移動
		// 第１ポイントまで移動して止まる
		// 移動を開始した場合、指定の時間で必ず指定の目的地レウ移動する

		case BattleDefine.BattleMoveType.ENEMY_WARP_CURRENT_POS:
		case BattleDefine.BattleMoveType.ENEMY_WARP_POS:
		case BattleDefine.BattleMoveType.SPEED_TO_LOCK_ANGLE:
		case BattleDefine.BattleMoveType.MOVE_TO_MOTION_CENTER:
		case BattleDefine.BattleMoveType.MOVE_TO_MOTION_CENTER_GROUND:
		case BattleDefine.BattleMoveType.DRAGOON_JUMP_WARP:
		case BattleDefine.BattleMoveType.DRAGOON_JUMP_HOMING:
		case BattleDefine.BattleMoveType.MOVE_TO_CAMERA_X_CENTER:
			// Zero delta time yields no speed rather than a division by zero.
			if (DeltTime > 0f) {
				float rate = 0f;
				// rate is the elapsed share of the move's duration; a zero or negative duration
				// counts as finished.
				if (endTime - m_MoveStartTime > 0f) {
					rate = (modeTime - m_MoveStartTime) / (endTime - m_MoveStartTime);
				} else {
					rate = 1f;
				}
				if (rate >= 1f) {
					// Once finished, the speed is set to land exactly on the end position this
					// frame, or to zero when there is none.
					if(m_MoveEndPos != null) {
						spd = (m_MoveEndPos.Value - transform.position) / DeltTime;
					} else {
						spd = Vector3.zero;
					}
				} else {
					// Linear interpolation, which needs an end position. Example: start x 0, end x
					// 10, rate 0.25 gives x 2.5; from x 2.3 with delta 0.02 the speed is 10.
					Vector3 nextPos = (m_MoveEndPos.Value - m_MoveStartPos) * rate + m_MoveStartPos;
					spd = (nextPos - transform.position) / DeltTime;
				}
			} else {
				spd = Vector3.zero;
			}
			break;
		// 第２引数秒数以内に到着する暗算で滑らかに移動（使用Atkrevデータの終了時間までに移動完了する）
		// 第２引数秒数以内に第３引数の高さ以上になる計算で滑らかに移動（大体二次関数の計算）
		// 上に上がる奇数以内に到着する形状を二次方程式で求めて、その形状にそって滑らかに移動（大体２次曲線）
		// 上に上がる奇数以内に到着する形状を二次方程式で求めて、その形状にそって滑らかに移動（大体２次曲線）
		// 移動に将之を使わない。プレイヤーの初期位置を目標地点にして滑らかに移動（レッアインのダウンから開始使用。tagBattleDefine.BattleMoveType.JUMP_TO_INITIAL_POS_PLAYER_CENTERと同義）
		// 移動に将之を使わない。ダメージの移動位置を目標地点にして滑らかに移動（BlockとGaurdが対象）
		// 移動に将之を使わない。敵の場所を目標地点にして滑らかに移動（ダメージモーション使用。tagBattleDefine.BattleMoveType.ACCELE_TO_LOCK_ANGLE_LIMITと同義）
		// 第２引数秒数以内に到着する暗算で滑らかに移動（使用Atkrevデータの終了時間までに移動完了する）
		// 第２引数秒数以内に第３引数の高さ以上になる計算で滑らかに移動（大体二次関数の計算）

		case BattleDefine.BattleMoveType.ACCELE_TO:
		case BattleDefine.BattleMoveType.ACCELE_TO_MID:
		case BattleDefine.BattleMoveType.ACCELE_TO_LOW:
		case BattleDefine.BattleMoveType.ACCELE_TO_PARAM:
		case BattleDefine.BattleMoveType.MUL_STICK_ACCELE:
		case BattleDefine.BattleMoveType.MUL_STICK_ACCELE_AND_HOMING:
		case BattleDefine.BattleMoveType.MUL_FLICK_ACCELE_TO:
		case BattleDefine.BattleMoveType.MUL_FLICK_ACCELE_TO_MID:
		case BattleDefine.BattleMoveType.MUL_FLICK_ACCELE_TO_LOW:
		case BattleDefine.BattleMoveType.ACCELE_TO_LOCK_STICK_ANGLE_LIMIT:
		case BattleDefine.BattleMoveType.ACCELE_TO_LOCK_TARGET:
		case BattleDefine.BattleMoveType.ACCELE_TO_LOCK_ANGLE:
		case BattleDefine.BattleMoveType.ACCELE_TO_LOCK_ANGLE_LIMIT:
		case BattleDefine.BattleMoveType.ACCELE_TO_LOCK_ANGLE_BULLET_ROT_BOW:
		case BattleDefine.BattleMoveType.ACCELE_TO_LOCK_ANGLE_BULLET_BOW:
		case BattleDefine.BattleMoveType.MUL_DAMAGE_ACCELE_TO:
		case BattleDefine.BattleMoveType.MUL_DAMAGE_ACCELE_TO_MID:
		case BattleDefine.BattleMoveType.MUL_DAMAGE_ACCELE_TO_LOW:
		case BattleDefine.BattleMoveType.ACCELE_TO_LOCK_ANGLE_LIMIT_NO_ZERO:
		case BattleDefine.BattleMoveType.ACCELE_TO_LOCK_ANGLE_TSUDA:
		case BattleDefine.BattleMoveType.ACCELE_TO_LOCK_ANGLE_KITSUNE:
		case BattleDefine.BattleMoveType.ACCELE_TO_LOCK_ANGLE_BULLET_ROT:
		case BattleDefine.BattleMoveType.ACCELE_TO_LOCK_ANGLE_BULLET:
		case BattleDefine.BattleMoveType.ACCELE_TO_MOTION_CENTER_BOW:
		case BattleDefine.BattleMoveType.ACCELE_TO_BULLET:
			//スムーズに移動する
			if (DeltTime > 0f) {
				// Same position targeting as the case above, but the progress comes from the
				// acceleration curve, so the pace can ease instead of staying constant.
				float rate = m_MoveAccele.CurrentRate;
				if (rate >= 1f) {
					spd = (m_MoveEndPos.Value - transform.position) / DeltTime;
				} else {
					Vector3 nextPos = (m_MoveEndPos.Value - m_MoveStartPos) * rate + m_MoveStartPos;
					spd = (nextPos - transform.position) / DeltTime;
				}
			} else if(modeTime <= 0f && DeltTime <= 0f) {
				spd = (m_MoveEndPos.Value - transform.position).normalized;
			} else {
				spd = Vector3.zero;
			}
			break;
		// 上に上がる奇数以内に到着する形状を二次方程式で求めて、その形状にそって滑らかに移動（大体２次曲線）
		// m_MoveEndPosのタイミングで停止する。
		case BattleDefine.BattleMoveType.JUMP_TO_GROUND:
		case BattleDefine.BattleMoveType.JUMP_TO_FIELD_GROUND:
		case BattleDefine.BattleMoveType.JUMP_TO_MUL_STICK_GROUND:
		case BattleDefine.BattleMoveType.JUMP_TO_INITIAL_POS:
		case BattleDefine.BattleMoveType.JUMP_TO_FORMATION_BASE_POS:
		case BattleDefine.BattleMoveType.JUMP_TO_LOCK_TARGET:
		case BattleDefine.BattleMoveType.AIR_DAMAGE:
		case BattleDefine.BattleMoveType.AIR_DAMAGE_MUL_DAMAGE:
		case BattleDefine.BattleMoveType.JUMP_TO_FIND_TARGET_AREA:
		case BattleDefine.BattleMoveType.JUMP_TO_FIND_TARGET_AREA_GROUND:
			if(DeltTime > 0f) {
				float rate = 1f;
				if(endTime - m_MoveStartTime > 0f) {
					rate = (modeTime - m_MoveStartTime) / (endTime - m_MoveStartTime);
				} else {
					rate = 1f;
				}
				if (DeltTime <= 0f) {
					spd = Vector2.zero;
				} else if (rate >= 1f) {
					spd = (m_MoveEndPos.Value - transform.position) / DeltTime;
				} else {
					// x and z move linearly; only y follows the arc computed below.
					Vector3 nextPos = (m_MoveEndPos.Value - m_MoveStartPos) * rate + m_MoveStartPos;

					float height = m_MoveHeight;					// 山の部分の高さ
					float stPosY = m_MoveStartPos.y;	// 開始地点
					float endPosY = m_MoveEndPos.Value.y;	// 終了地点

					float b;	// y = (xの２次式)のxの係数
					// The arc is y = b·r + a/2·r² + start, and a = 2(end − start − b) makes y
					// reach end at r = 1 whatever b is. If the peak equals the start height, b
					// becomes 0.
					if (height - stPosY == 0f) {
						// レウ線型
						b = 2f * (height - m_MoveStartPos.y);
					} else if((stPosY - endPosY) / (height - stPosY) < 0f) {
						b = 2f * (height - m_MoveStartPos.y);
					} else {
						// Otherwise b is chosen so the arc's top equals the peak height. Example:
						// start 0, end 0, peak 2 gives b = 8 and a = −16, so y = 8r − 8r², which
						// peaks at 2 when r = 0.5.
						b = 2f * (height - m_MoveStartPos.y) + (height - stPosY) * Mathf.Sqrt(16f + 16f * (stPosY - endPosY) / (height - stPosY)) / 2f;
					}

					float a = 2f * (endPosY - stPosY - b);

					nextPos.y = b * rate + a / 2f * rate * rate + m_MoveStartPos.y;

					spd = (nextPos - transform.position) / DeltTime;
				}
			} else {
				spd = Vector3.zero;
			}
			break;
		// スティックの値が速度
		case BattleDefine.BattleMoveType.MUL_STICK:
			Vector2 stickInput = m_Input.StickInput;
			// Raw stick values set the speed, with stick y mapped to world z; facing is not
			// applied.
			spd = new Vector3(stickInput.x * BattleMoveData.X, 0f, stickInput.y * BattleMoveData.Z);
			break;
		// スティックの方向ベタル×スピード
		case BattleDefine.BattleMoveType.MUL_STICK_SPEED:
		case BattleDefine.BattleMoveType.MUL_ANALOG_STICK_SPEED:
			Vector2 spdStickInput = m_Input.StickInput;
			// Stick components that push into a wall touched last frame shrink to ±0.01 before
			// normalizing, so the free axis takes almost all the speed: (0.7,0.7) against a right
			// wall becomes about (0.014,1.0).
			if(IsOldTopWall && spdStickInput.y > 0f) {
				spdStickInput.y = 0.01f;
			} else if (IsOldBottomWall && spdStickInput.y < 0f) {
				spdStickInput.y = -0.01f;
			}
			if (IsOldLeftWall && spdStickInput.x < 0f) {
				spdStickInput.x = -0.01f;
			} else if (IsOldRightWall && spdStickInput.x > 0f) {
				spdStickInput.x = 0.01f;
			}
			// Normalizing makes the speed independent of how far the stick is tilted; a zero stick
			// stays zero.
			spdStickInput = spdStickInput.normalized;
			if (type == BattleDefine.BattleMoveType.MUL_STICK_SPEED) {
				// The digital variant always uses the full Spd × 0.04, while the analog variant
				// also scales by the tilt.
				spdStickInput *= Spd * 0.04f;
			} else {
				spdStickInput *= Spd * 0.04f * m_Input.StickInput.magnitude;
			}
			spd = new Vector3(spdStickInput.x * BattleMoveData.X, 0f, spdStickInput.y * BattleMoveData.Z);
			break;
		// フリックの定位
		case BattleDefine.BattleMoveType.MUL_FLICK:
			Vector2 flickInput = m_Input.FlickInput;
			// Flick input is used like the stick in MUL_STICK, scaled by X and Z.
			spd = new Vector3(flickInput.x * BattleMoveData.X, 0f, flickInput.y * BattleMoveData.Z);
			break;
		// ダメージを受けた方角＋BattleMoveDataのスピードベクトル
		case BattleDefine.BattleMoveType.MUL_DAMAGE:
			// Missing damage data gives zero speed; the error is logged only outside co-op and for
			// characters that are not shadow avatars.
			if (m_DamageData == null) {
				if (SVO.battle_coop_party == null && CharacterType != CHARACTER_TYPE.SHADOW_AVATER) {
					m_BaseDebug.LogError("ダメージ情報が無いのに MUL_DAMAGE");
				}
				spd = Vector3.zero;
			} else {
				// Damage movement per axis times the data factors and DamageMoveWeight, with x
				// mirrored by MoveSign.
				spd = new Vector3(BattleMoveData.X * m_DamageMove.x * MoveSign * DamageMoveWeight, BattleMoveData.Y * m_DamageMove.y * DamageMoveWeight, BattleMoveData.Z * m_DamageMove.z * DamageMoveWeight);
			}
			break;
		// ダメージを受けた方角＋BattleMoveDataのスピードベクトル
		case BattleDefine.BattleMoveType.MUL_DAMAGE_NO_WEIGHT:
			if (m_DamageData == null) {
				if (SVO.battle_coop_party == null && CharacterType != CHARACTER_TYPE.SHADOW_AVATER) {
					m_BaseDebug.LogError("ダメージ情報が無いのに MUL_DAMAGE");
				}
				spd = Vector3.zero;
			} else {
				// Same as MUL_DAMAGE without DamageMoveWeight.
				spd = new Vector3(BattleMoveData.X * m_DamageMove.x * MoveSign, BattleMoveData.Y * m_DamageMove.y, BattleMoveData.Z * m_DamageMove.z);
			}
			break;
		// ダメージを受けたベクトル＋BattleMoveDataのスピードベクトル
		case BattleDefine.BattleMoveType.MUL_DAMAGE_POS_VECTOR:
			// Scaled by the damage direction vector instead of MoveSign, so facing is not applied
			// here.
			spd = new Vector3(BattleMoveData.X * m_DamageMove.x * m_DamageVector.x, BattleMoveData.Y * m_DamageMove.y * m_DamageVector.y, BattleMoveData.Z * m_DamageMove.z * m_DamageVector.z);
			break;
		// BattleMoveDataからボーン情報でアッチ
		case BattleDefine.BattleMoveType.ATTACH_PARENT_BONE:
			// The bone source is the parent object's character, falling back to m_ThrowParent when
			// the parent has no such component.
			BattleCharacterBase parent = transform.parent.GetComponent<BattleCharacterBase>();
			if (parent == null && m_ThrowParent != null) {
				parent = m_ThrowParent;
			}
			// param names the bone and XYZ is the offset; GetAndUpdateSpeedBonePos turns the bone
			// position into this frame's speed.
			spd = GetAndUpdateSpeedBonePos(DeltTime, parent.Anim, param, BattleMoveData.XYZ);
			break;
		// BattleMoveDataからボーン情報でアッチ
		case BattleDefine.BattleMoveType.ATTACH_POSITION_BONE:
			spd = GetAndUpdateSpeedBonePos(DeltTime, Anim, param, BattleMoveData.XYZ);
			break;
		// BattleMoveDataからボーン情報でアッチ（赤いバラが上手くいってないのでパラメータ要調整）
		case BattleDefine.BattleMoveType.ATTACH_POSITION_BONE_END_Y:
			// Same as ATTACH_POSITION_BONE but with no offset; EndMoveData sets the height
			// separately.
			spd = GetAndUpdateSpeedBonePos(DeltTime, Anim, param, Vector3.zero);
			break;
		// ボーン情報でアッチ
		case BattleDefine.BattleMoveType.ATTACH_BULLET_BONE:
			// Uses the most recently added bullet whose name matches string parameter 0, with the
			// bone name taken from parameter 1; if none matches, the speed is zero.
			BattleBullet bullet = BulletList.FindLast(x => x.CharaName == BattleMoveData.TryGetStringParam(0, string.Empty));
			if(bullet != null) {
				spd = GetAndUpdateSpeedBonePos(DeltTime, bullet.Anim, BattleMoveData.TryGetStringParam(1, string.Empty), BattleMoveData.XYZ);
			} else {
				spd = Vector3.zero;
			}
			break;
		//==================
		// ベジェ曲線
		//==================
		// ロックオン済みの角度、ベジェ
		case BattleDefine.BattleMoveType.BEZIER_START_TO_LOCK_ANGLE:
		case BattleDefine.BattleMoveType.BEZIER_START_TO_LOCK_ANGLE_TARGET_GROUND:
		case BattleDefine.BattleMoveType.BEZIER_START_ACCELE_TO_LOCK_ANGLE:
		case BattleDefine.BattleMoveType.BEZIER_START_ACCELE_TO_LOCK_ANGLE_MID:
		case BattleDefine.BattleMoveType.BEZIER_START_ACCELE_TO_LOCK_ANGLE_LOW:
		case BattleDefine.BattleMoveType.BEZIER_START_ACCELE_TO_LOCK_ANGLE_TARGET_CENTER:
		case BattleDefine.BattleMoveType.BEZIER_START_ACCELE_TO_LOCK_ANGLE_PARAM:
		case BattleDefine.BattleMoveType.BEZIER_MOTION_CENTER:
		case BattleDefine.BattleMoveType.BEZIER_END_POS:
			// The target-centre variant keeps re-aiming at the target's body height each frame by
			// replacing the last control point and the end position.
			if (type == BattleDefine.BattleMoveType.BEZIER_START_ACCELE_TO_LOCK_ANGLE_TARGET_CENTER && m_HomingTarget != null) {
				m_MoveEndPos = m_HomingTarget.transform.position + Vector3.up * m_HomingTarget.BodyHeight;
				m_BezierPoints[m_BezierPoints.Count - 1] = m_MoveEndPos.Value;
			}
			if (DeltTime > 0f) {
				float rate = m_MoveAccele.CurrentRate;
				if (rate >= 1f) {
					spd = (m_MoveEndPos.Value - transform.position) / DeltTime;
				} else {
					// The acceleration curve's rate is the Bezier parameter over all points, from
					// start to end.
					Vector3 nextPos = GetBezierPoint(rate, m_BezierPoints.ToArray());
					spd = nextPos - transform.position;
					spd /= DeltTime;
				}
			} else if(modeTime <= 0f && DeltTime <= 0f) {
				// Before the first frame the heading is the direction from the start to the first
				// control point; this needs at least two points.
				spd = (m_BezierPoints[1] - m_BezierPoints[0]).normalized;
			} else {
				spd = Vector3.zero;
			}
			break;
		case BattleDefine.BattleMoveType.BOOMERANG_TO_LOCK_TARGET:
			if (DeltTime > 0f) {
				// Two linear legs: start to mid during the first half of the rate, then mid to
				// end. At rate 0.75 the target is halfway between mid and end.
				float rate = m_MoveAccele.CurrentRate;
				if (rate >= 1f) {
					spd = (m_MoveEndPos.Value - transform.position) / DeltTime;
				} else if(rate >= 0.5f) {
					Vector3 newMidPos = (m_MoveEndPos.Value - m_MoveMidPos) * ((rate - 0.5f) * 2f) + m_MoveMidPos;
					spd = (newMidPos - transform.position) / DeltTime;
				} else {
					Vector3 nextPos = (m_MoveMidPos - m_MoveStartPos) * (rate * 2f) + m_MoveStartPos;
					spd = (nextPos - transform.position) / DeltTime;
				}
			} else if (modeTime <= 0f && DeltTime <= 0f) {
				spd = (m_MoveEndPos.Value - transform.position).normalized;
			} else {
				spd = Vector3.zero;
			}
			break;
		case BattleDefine.BattleMoveType.SPEED_TO_CURRENT_LOCK_ANGLE:
			if(m_HomingTarget != null) {
				// Aims at the target's body centre each frame, with each axis's speed set by X, Y
				// and Z.
				Vector3 targetVec = (m_HomingTarget.transform.position + Vector3.up * m_HomingTarget.BodyHeight) - transform.position;
				Vector3 targetVecNor = targetVec.normalized;
				spd = new Vector3(BattleMoveData.X * targetVecNor.x, BattleMoveData.Y * targetVecNor.y, BattleMoveData.Z * targetVecNor.z);
				// 即座に到着しそうなら戻す
				if((spd.x / (targetVec.x / DeltTime) > 1f)) {
					spd.x = targetVec.x / DeltTime;
				}
				if((spd.y / (targetVec.y / DeltTime) > 1f)) {
					spd.y = targetVec.y / DeltTime;
				}
				if((spd.z / (targetVec.z / DeltTime) > 1f)) {
					spd.z = targetVec.z / DeltTime;
				}
			} else {
				spd = Vector3.zero;
			}
			break;
		case BattleDefine.BattleMoveType.SPEED_TO_CURRENT_LOCK_LIMIT_ANGLE:
			// A zero speed is replaced by a unit vector along the facing so the turn has a start
			// direction.
			Vector3 twoParamSpeed = m_Speed;
			if(m_Speed == Vector3.zero) {
				twoParamSpeed = Vector3.right * MoveSign;
			}
			if(m_HomingTarget != null) {
				Vector3 newTargetVec = (m_HomingTarget.transform.position + Vector3.up * m_HomingTarget.BodyHeight) - transform.position;
				if (newTargetVec == Vector3.zero) {
					newTargetVec = Vector3.right * MoveSign;
				}
				float targetAngle = Vector3.Angle(newTargetVec, m_Speed);
				// The turn limit is parameter 0 (default 3) × 30 in degrees per second; with
				// GameDeltaTime 1/30 the default allows 3 degrees per frame.
				float limit = BattleMoveData.TryGetFloatParam(0, 3f) * 30f;
				Vector3 limitVec;
				if (targetAngle < limit * GameDeltaTime) {
					limitVec = newTargetVec.normalized;
				} else {
					// When the angle is larger than one frame's allowance, it turns only part of
					// the way: a 30 degree gap with a 3 degree allowance slerps 0.1 of the way.
					limitVec = Vector3.Slerp(twoParamSpeed.normalized, newTargetVec.normalized, (limit * GameDeltaTime / targetAngle));
				}
				spd = new Vector3(BattleMoveData.X * limitVec.x, BattleMoveData.Y * limitVec.y, BattleMoveData.Z * limitVec.z);
			} else {
				// Without a target the character keeps its current direction, unchanged by the X,
				// Y and Z factors.
				spd = twoParamSpeed;
			}
			break;
		case BattleDefine.BattleMoveType.KARENENASHI_JUMP:
			Vector3 myPosJump = transform.position;
			Vector3 targetPosJump;
			if (m_HomingTarget != null) {
				targetPosJump = m_HomingTarget.transform.position;
			} else {
				targetPosJump = transform.position;
			}
			// Speed grows with distance: direction × data factors × distance × 0.5. With distance
			// 4 and X = 1 straight ahead, x speed is 2; with no target the direction is zero.
			Vector3 vecdJump = Vector3.Normalize(targetPosJump - myPosJump);
			float dJump = Vector3.Distance(targetPosJump, myPosJump);
			spd = new Vector3(vecdJump.x * BattleMoveData.X, vecdJump.y * BattleMoveData.Y, vecdJump.z * BattleMoveData.Z) * dJump * 0.5f;
			// ひたすらはねるので、張り付かないように戻す
			if (dJump < spd.magnitude * DeltTime) {
				spd = Vector3.zero;
			}
			break;
		case BattleDefine.BattleMoveType.KARENENASHI_FALL:
			// Squared lengths are compared, which gives the same order as real distances without
			// square roots.
			float startLength = (m_MoveStartPos - transform.position).sqrMagnitude;
			float endLength = (m_MoveStartPos - m_MoveEndPos.Value).sqrMagnitude;	// m_MoveEndPosにm_MovePosを代入してある。
			// The incoming speed is kept until the character is as far from the start as the end
			// is, then it stops.
			if (startLength < endLength) {
				spd = m_Speed;
			} else {
				spd = Vector3.zero;
			}
			break;
		case BattleDefine.BattleMoveType.AYAKO_ACCELE:
			spd = m_Speed;
			// Parameter 0 is the top speed and parameter 1 the time to reach it, so max 20 over
			// 0.5 gives an acceleration of 40.
			float maxMagnitudeA = BattleMoveData.MoveParamCtrl.ParamFloatList[0];
			float accele1A = maxMagnitudeA / BattleMoveData.MoveParamCtrl.ParamFloatList[1];
			Vector3 firstSpeedA = new Vector3(BattleMoveData.X * MoveSign, BattleMoveData.Y, BattleMoveData.Z);
			// 最初の性さーどを不可下回っていたら付け足す
			if(spd.sqrMagnitude <= firstSpeedA.sqrMagnitude) {
				spd = firstSpeedA; 
			}
			// 加速してしたらご
			spd *= (spd.magnitude + accele1A * DeltTime) / spd.magnitude;
			// 上限値を超えたら
			if(spd.sqrMagnitude >= maxMagnitudeA * maxMagnitudeA) {
				spd = spd.normalized * maxMagnitudeA;
			}
			break;
		case BattleDefine.BattleMoveType.AYAKO_ACCELE2:
			spd = m_Speed;
			float maxMagnitude = BattleMoveData.MoveParamCtrl.ParamFloatList[0];
			float accele1 = maxMagnitude / BattleMoveData.MoveParamCtrl.ParamFloatList[1];
			// The cap is checked before accelerating, so one frame's result may pass the maximum
			// until the next frame clamps it.
			if(spd.sqrMagnitude > maxMagnitude * maxMagnitude) {
				spd = spd.normalized * maxMagnitude;
			} else {
				float nowSpd = spd.magnitude;
				// Speeds of 0.1 or less are not accelerated, so a character that is almost stopped
				// stays that way.
				if (nowSpd > 0.1f) {
					spd *= (spd.magnitude + accele1 * DeltTime) / spd.magnitude;
				}
			}
			break;
		// ひとえ専用の「ひとえのふり向き」を再現する移動
		case BattleDefine.BattleMoveType.MOVE_TO_THROW_PARENT:
			if(DeltTime > 0f) {
				float rate = 0f;
				if (endTime - m_MoveStartTime > 0f) {
					rate = (modeTime - m_MoveStartTime) / (endTime - m_MoveStartTime);
				} else {
					rate = 1f;
				}
				// XYZ is a local offset on the throw parent; each frame closes the share rate of
				// the remaining gap, and closes it fully at rate 1.
				Vector3 endPos = (m_ThrowParent.transform.TransformPoint(BattleMoveData.XYZ) - transform.position) * rate;
				spd = endPos / DeltTime;
			} else {
				spd = Vector3.zero;
			}
			break;
		// 画面（横面かMoveAreaか壁予定）で跳ね返る（デバッグ使用の動き）
		case BattleDefine.BattleMoveType.BOUND_IN_SCREEN:
			// Each axis flips only while moving toward its bound, so the character cannot flip
			// back and forth while still outside it.
			if(m_Speed.y < 0f) {
				if(transform.position.y <= 0f) {
					m_Speed.y = -m_Speed.y;
				}
			} else if(m_Speed.y > 0f) {
				if(transform.position.y >= 3f) {
					m_Speed.y = -m_Speed.y;
				}
			}
			// Depth bounces use the MoveArea rect's y range as world z.
			Rect moveArea = SQ_BattleCtrl.Instance.Map.MoveArea;
			if(m_Speed.z < 0f) {
				if (transform.position.z <= moveArea.yMin) {
					m_Speed.z = -m_Speed.z;
				}
			} else if(m_Speed.z > 0f) {
				if(transform.position.z >= moveArea.yMax) {
					m_Speed.z = -m_Speed.z;
				}
			}
			if(m_Speed.x < 0f) {
				if(transform.position.x <= moveArea.xMin) {
					m_Speed.x = -m_Speed.x;
				}
			} else if(m_Speed.x > 0f) {
				if(transform.position.x >= moveArea.xMax) {
					m_Speed.x = -m_Speed.x;
				}
			}
			// A second x test bounces at the camera's screen edges, so it applies whichever limit
			// is met first.
			if(m_Speed.x < 0f) {
				if(transform.position.x <= SQ_BattleCtrl.Instance.BattleCamera.GetScreenSide(-4f)) {
					m_Speed.x = -m_Speed.x;
				}
			} else if(m_Speed.x > 0f) {
				if(transform.position.x >= SQ_BattleCtrl.Instance.BattleCamera.GetScreenSide(4f)) {
					m_Speed.x = -m_Speed.x;
				}
			}
			// This case changes m_Speed itself as well as returning it.
			spd = m_Speed;
			break;
		default:
			// Unhandled move types produce no movement.
			spd = Vector3.zero;
			break;
		}
		return spd;

	}


	/// <summary>
	/// Places the character and shifts a planned path by moveVec; a zero moveVec only sets the
	/// position. Path points shift only while an end position exists, the bone animation centre
	/// always shifts, and the nav mesh agent is told the new position.
	/// </summary>
	public void SetPos(Vector3 pos, Vector3 moveVec) {
		transform.position = pos;
		if (m_MoveEndPos != null) {
			m_MoveEndPos = m_MoveEndPos.Value + moveVec;
			m_MoveStartPos += moveVec;
			if (m_BezierPoints != null) {
				for (int i = 0; i < m_BezierPoints.Count; i++) {
					m_BezierPoints[i] += moveVec;
				}
			}
		}
		m_BoneMoveAnimCenterPos += moveVec;
		if (m_NavMesh != null) {
			m_NavMesh.SetNextPos(pos);
		}
	}

	private Vector3 GetHomingPos(BattleCharacterBase target, BattleMoveData data, BattleAttackData attackData, Vector3 notTargetOffset, bool isOverRun = false) {
		// Passes the move data's own XYZ as the offset to the fuller overload.
		return GetHomingPos(target, data, data.XYZ, attackData, notTargetOffset, isOverRun);
	}
}
