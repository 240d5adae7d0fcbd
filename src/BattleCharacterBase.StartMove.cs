/*
 * Starts a new move for a battle character from a BattleMoveData record. It first settles the
 * start time, start position and facing. It then picks a homing target from the move's shape, and
 * computes the move's end point and, for jumps, its peak height. It finally sets the speed,
 * applies fixed-destination moves at once when they take no time, and may flip facing again from
 * the resulting speed or a target. Later per-frame code reads the shared fields set here
 * (m_MoveEndPos, m_MoveHeight, m_MoveMidPos, m_MoveAccele, m_Speed, m_HomingTarget), so their
 * values must be ready before this method returns.
 */
using System;
using UnityEngine;

//////////////////////////////////////////////////////////
/// <summary>
/// バトルに出るキャラクター（プレイヤー、エネミー、障害物、弾など）の基底クラス
/// </summary>
public partial class BattleCharacterBase : MonoBehaviour
{
	/////////////////////////////////////////////////////////
	//基本状態管理系
	////////////////////////////////////////////////////////
	
	// 移動の開始
	virtual protected void StartMoveData( BattleMoveData data, bool hasPrevMoveTime )
	{
		// Shadow-avatar characters return before anything is stored, so their move fields keep the
		// values from the previous move.
		if (CharacterType == CHARACTER_TYPE.SHADOW_AVATER) {
			return;
		}

		// The move record is stored first because the BattleMoveData property, GetEndTime and the
		// helpers called below read the character's state rather than the data parameter.
		m_BattleMoveData = data;

		// When the previous move's time carries over, m_MoveStartTime keeps its value. This shifts
		// moveEndTime - m_MoveStartTime, which is the duration every accelerator Init below
		// receives.
		if (hasPrevMoveTime)
		{
			// 前モーションとの continue
		}
		else
		{
			// Reset to 0 before GetEndTime runs, because the end time is computed with
			// m_MoveStartTime as an argument.
			m_MoveStartTime = 0;
		}

		// Clears any bone attachment from the previous move at every move start.
		m_AttachParentBone = null;
		
		// 終了タイミング
		float moveEndTime = BattleMoveData.GetEndTime(m_DamageTime,m_DamageTimeRevGround,m_DamageTimeRevAir,m_DamageTimeRevUpper,
		                                              m_MoveStartTime,this);
		
		// 開始位置と、向
		m_MoveStartPos = this.transform.position;
		// Facing is settled here, before any X offset multiplied by MoveSign is computed below, so
		// those offsets use the facing chosen in this switch.
		switch (BattleMoveData.Return)
		{
		// START_TARGET_AND_STICK turns toward the stick here and may turn again toward the homing
		// target in the return switch at the end of the method.
		case BattleDefine.RETURN_TYPE.START_STICK_ONLY:
		case BattleDefine.RETURN_TYPE.START_TARGET_AND_STICK:
			// その場でスティック方向に向く
			if (MoveSign * m_Input.StickInput.x < 0.0f)	//反対を向いたら、反転
			{
				// Turning only flips IsLeft; the start position captured above is unchanged.
				IsLeft = !IsLeft;
			}
			break;
			
		// Same rule as the stick case, but driven by the flick input, so a flick made earlier can
		// decide the facing.
		case BattleDefine.RETURN_TYPE.START_FLICK_ONLY:
			// その場でフリック方向に向く
			if (MoveSign * m_Input.FlickInput.x < 0.0f)	//反対を向いたら、反転
			{
				IsLeft = !IsLeft;
			}
			break;
			
		// Flips unconditionally, regardless of input or surroundings.
		case BattleDefine.RETURN_TYPE.FORCE_RETURN:
			// 反転する
			IsLeft = !IsLeft;
			break;

		// The nine BACK_WALL_RETURN values share one test and differ only in how far behind the
		// character it looks.
		case BattleDefine.RETURN_TYPE.BACK_WALL_RETURN_1:
		case BattleDefine.RETURN_TYPE.BACK_WALL_RETURN_2:
		case BattleDefine.RETURN_TYPE.BACK_WALL_RETURN_3:
		case BattleDefine.RETURN_TYPE.BACK_WALL_RETURN_4:
		case BattleDefine.RETURN_TYPE.BACK_WALL_RETURN_5:
		case BattleDefine.RETURN_TYPE.BACK_WALL_RETURN_6:
		case BattleDefine.RETURN_TYPE.BACK_WALL_RETURN_7:
		case BattleDefine.RETURN_TYPE.BACK_WALL_RETURN_8:
		case BattleDefine.RETURN_TYPE.BACK_WALL_RETURN_9:
			// X キャラクタ幅分 見る
			int charaWidth = (((int)BattleMoveData.Return - 1001) + 1);
			Rect moveArea = SQ_BattleCtrl.Instance.Map.MoveArea;
			Vector3 pos = this.transform.position;
			// The probe point is the X position stepped back by the width against facing; with x =
			// 10, width 3 and MoveSign 1 it is 7, and if MoveArea.xMin is 8 that lies outside, so
			// the character turns.
			float posZ = pos.x - (charaWidth * MoveSign);
			// Only X is tested against the map's move area, so there is no check of depth here.
			if (posZ < moveArea.xMin || posZ > moveArea.xMax)
			{
				// 壁外 なら 反転
				IsLeft = !IsLeft;
			}
			break;
		}
		
		// 無敵解除
		if (m_BodyCollider != null) {
			// The body collider is switched off for wall-through moves and back on otherwise, on
			// every move start.
			m_BodyCollider.enabled = !IsWallThrough;
		}
		
		// With no shape, m_HomingTarget is left as it was from the previous move and is not
		// searched again.
		if (BattleMoveData.Shape != null) {
			BattleShape shape = BattleMoveData.Shape;
			bool findTarget = true;
			// For the input fan, the angle comes from the stick with X mirrored by MoveSign, so
			// pushing forward gives 0 degrees and pushing straight up (0,1) gives 90.
			if (shape.ShapeType == BattleDefine.ATTACK_SHAPE.FAN_INPUT_AGNLE3D) {
				if (m_Input.IsStickInput == true) {
					shape.AngleOffset = (Mathf.Atan2(m_Input.StickInput.y, MoveSign * m_Input.StickInput.x)) * Mathf.Rad2Deg;
					shape.AngleRange = m_BattleMoveData.move_VO.size_x;
				} else {
					// With no stick input the fan is centred forward and spans 180 degrees.
					shape.AngleOffset = 0;
					shape.AngleRange = 180;
				}
			} else if (shape.ShapeType == BattleDefine.ATTACK_SHAPE.EXTERN || shape.ShapeType == BattleDefine.ATTACK_SHAPE.EXTERN_OFFSET_POS) {
				// External shapes take the first entry of the character's own attack hit list
				// instead of searching, and clear the target when that list is empty.
				findTarget = false;
				if (AttackCollider.HitList.Count > 0) {
					m_HomingTarget = AttackCollider.HitList[0];
				} else {
					m_HomingTarget = null;
				}
			} else if (shape.ShapeType == BattleDefine.ATTACK_SHAPE.ATTACKER_EXTERN) {
				// Same as the external case, but it reads the hit list of RootParent's attack
				// collider.
				findTarget = false;
				if (RootParent.AttackCollider.HitList.Count > 0) {
					m_HomingTarget = RootParent.AttackCollider.HitList[0];
				} else {
					m_HomingTarget = null;
				}
			}
			if (findTarget == true) {
				
				// All other shapes run a search over TargetRegion, ordered by the move's target
				// order and compared with HomingCompare. The last target is passed in so the
				// comparison can take it into account.
				BattleAttackData attackData = GetAttackData(m_BattleMotionData.AttackId);
				BattleFindTargetSort targetSort = new BattleFindTargetSort(this, BattleMoveData, attackData, m_LastTarget);
				m_HomingTarget = BattleUtili.FindTargetOrder(TargetRegion, data.TargetOrder, data.TargetOrderType, targetSort.HomingCompare);	
			}
			
		}
		
		// 移動の初期化
		switch (BattleMoveData.MoveType)
		{
		// The end point is an offset from the start with X mirrored by facing. The three ACCELE_TO
		// variants differ only in the first accelerator value: 0.5, 0.7 or 0.95.
		case BattleDefine.BattleMoveType.ACCELE_TO:
			m_MoveEndPos = m_MoveStartPos
				+ new Vector3(BattleMoveData.X * MoveSign, BattleMoveData.Y, BattleMoveData.Z);
			// Every accelerator Init in this method takes the move's duration as moveEndTime -
			// m_MoveStartTime.
			m_MoveAccele.Init(0.5f,1.0f/16.0f, moveEndTime - m_MoveStartTime, BattleAcceleFlip.ACCELE_TYPE.LINEAR);
			break;
		case BattleDefine.BattleMoveType.ACCELE_TO_MID:
			m_MoveEndPos = m_MoveStartPos
				+ new Vector3(BattleMoveData.X * MoveSign, BattleMoveData.Y, BattleMoveData.Z);
			m_MoveAccele.Init(0.7f,1.0f/16.0f, moveEndTime - m_MoveStartTime, BattleAcceleFlip.ACCELE_TYPE.LINEAR);
			break;
		case BattleDefine.BattleMoveType.ACCELE_TO_LOW:
			m_MoveEndPos = m_MoveStartPos
				+ new Vector3(BattleMoveData.X * MoveSign, BattleMoveData.Y, BattleMoveData.Z);
			m_MoveAccele.Init(0.95f,1.0f/16.0f, moveEndTime - m_MoveStartTime, BattleAcceleFlip.ACCELE_TYPE.LINEAR);
			break;
		// The first accelerator value comes from float parameter 0 and defaults to 1 when that
		// parameter is absent.
		case BattleDefine.BattleMoveType.ACCELE_TO_PARAM:
			m_MoveEndPos = m_MoveStartPos
				+ new Vector3(BattleMoveData.X * MoveSign, BattleMoveData.Y, BattleMoveData.Z);
			m_MoveAccele.Init(BattleMoveData.MoveParamCtrl.TryGetFloatParam(0, 1f),
			                       1.0f/16.0f, moveEndTime - m_MoveStartTime, BattleAcceleFlip.ACCELE_TYPE.LINEAR);
			break;
		// With a shape, the end point is a random position inside it; without one, it is a fixed
		// offset on the y = 0 plane. The jump peak is the start height plus Y.
		case BattleDefine.BattleMoveType.JUMP_TO_FIND_TARGET_AREA:
			// エリア内
			if (BattleMoveData.Shape != null) {
				m_MoveEndPos = BattleCollisionUtil.GetRandomPos(m_MoveStartPos, BattleMoveData.Shape, MoveSign);
			} else {
				m_MoveEndPos = new Vector3(m_MoveStartPos.x, 0, m_MoveStartPos.z)
				+ new Vector3(BattleMoveData.X * MoveSign, 0, BattleMoveData.Z);
			}
			m_MoveHeight = m_MoveStartPos.y + BattleMoveData.Y;
			break;
		case BattleDefine.BattleMoveType.JUMP_TO_FIND_TARGET_AREA_GROUND:
			if (BattleMoveData.Shape != null) {
				m_MoveEndPos = BattleCollisionUtil.GetRandomPos(m_MoveStartPos, BattleMoveData.Shape, MoveSign);
			} else {
				m_MoveEndPos = new Vector3(m_MoveStartPos.x, 0, m_MoveStartPos.z)
				+ new Vector3(BattleMoveData.X * MoveSign, 0, BattleMoveData.Z);
			}
			
			// Unlike the non-ground variant, the end point is forced onto y = 0 even when the
			// random position from the shape has height.
			m_MoveEndPos = new Vector3(m_MoveEndPos.Value.x, 0, m_MoveEndPos.Value.z);
			m_MoveHeight = m_MoveStartPos.y + BattleMoveData.Y;
			break;
		// Measured from m_MotionCenterPos rather than from the current position, so a motion
		// centre set by an earlier move anchors the destination.
		case BattleDefine.BattleMoveType.MOVE_TO_MOTION_CENTER:
			// モーション中心から
			m_MoveEndPos = m_MotionCenterPos
				+ new Vector3(BattleMoveData.X * MoveSign, BattleMoveData.Y, BattleMoveData.Z);
			break;
		// The centre's height is dropped but Y is still added, so the destination height equals Y.
		case BattleDefine.BattleMoveType.MOVE_TO_MOTION_CENTER_GROUND:
			// 地面 モーション中心から
			m_MoveEndPos = new Vector3(m_MotionCenterPos.x, 0, m_MotionCenterPos.z)
				+ new Vector3(BattleMoveData.X * MoveSign, BattleMoveData.Y, BattleMoveData.Z);
			break;
		case BattleDefine.BattleMoveType.ACCELE_TO_MOTION_CENTER_BOW:
			{
				// モーション中心から
				Vector3 bowVec = GetBattleMoveDataVec(BattleMoveData);
				m_MoveEndPos = m_MotionCenterPos
					+ new Vector3(bowVec.x * MoveSign, bowVec.y, bowVec.z);

				m_MoveAccele.Init(0.95f,1.0f/16.0f, moveEndTime - m_MoveStartTime, BattleAcceleFlip.ACCELE_TYPE.LINEAR);
			}
			break;
		// The Rect's y axis maps to world Z. X is not mirrored here, so the offset lands on the
		// same side whichever way the character faces.
		case BattleDefine.BattleMoveType.MOVE_TO_MAP_CENTER:
			// マップ中心
			Vector2 pos = SQ_BattleCtrl.Instance.Map.MoveArea.center;
			m_MoveEndPos
				= new Vector3(BattleMoveData.X + pos.x, BattleMoveData.Y, BattleMoveData.Z + pos.y);
			break;
		case BattleDefine.BattleMoveType.MOVE_TO_MAP_Z_CENTER:
			// マップ中心
			Rect mapArea = SQ_BattleCtrl.Instance.Map.MoveArea;
			BattleCamera battleCamera = SQ_BattleCtrl.Instance.BattleCamera;
			float posX = transform.position.x;
			// X is clamped into the map minus the camera's limit offsets; for example, with xMin 0
			// and a left offset of 2, a character at x = 1 is moved to 2.
			posX = Mathf.Max(posX, mapArea.xMin	+ battleCamera.LimitOffsetTopLeft.x);
			posX = Mathf.Min(posX,  mapArea.xMax- battleCamera.LimitOffsetButtomRight.x);
			// Z becomes the midpoint of the move area's y range, and height starts from 0 before
			// the offset is added.
			m_MoveEndPos = new Vector3(posX,0f,(mapArea.yMin+mapArea.yMax)*0.5f);
			m_MoveEndPos = m_MoveEndPos + new Vector3(BattleMoveData.X * MoveSign, BattleMoveData.Y, BattleMoveData.Z);
			break;
		case BattleDefine.BattleMoveType.MOVE_TO_SET_POS:
			// TempPos must be set before this move starts; the offset is added without mirroring.
			m_MoveEndPos = TempPos+ BattleMoveData.XYZ;
			break;
		case BattleDefine.BattleMoveType.MOVE_TO_MAP_CENTER_SIGN:
			// マップ中心
			Vector2 pos2 = SQ_BattleCtrl.Instance.Map.MoveArea.center;
			m_MoveEndPos
				= new Vector3(BattleMoveData.X * MoveSign + pos2.x, BattleMoveData.Y, BattleMoveData.Z + pos2.y);
			break;
		case BattleDefine.BattleMoveType.MOVE_TO_CURRENT_X_MAP_Z_CENTER:
			// 現在値 X + マップ中心Z
			Vector2 pos3 = SQ_BattleCtrl.Instance.Map.MoveArea.center;
			// Keeps the current X, adds the mirrored offset, and snaps Z to the map centre plus Z.
			m_MoveEndPos
				= new Vector3(transform.position.x + BattleMoveData.X * MoveSign, BattleMoveData.Y, BattleMoveData.Z + pos3.y);
			break;
		case BattleDefine.BattleMoveType.MOVE_TO_CAMERA_X_CENTER:
			// カメラ中心 X
			m_MoveEndPos = new Vector3(SQ_BattleCtrl.Instance.BattleCamera.transform.position.x, 0, transform.position.z);
			m_MoveEndPos = m_MoveEndPos + new Vector3(BattleMoveData.X * MoveSign, BattleMoveData.Y, BattleMoveData.Z);
			break;
		//////////////////////////////////////////////////
		// Heightを使うもの
		//////////////////////////////////////////////////
		case BattleDefine.BattleMoveType.JUMP_TO_GROUND:
			// 地面
			m_MoveEndPos = m_MoveStartPos
				+ new Vector3(BattleMoveData.X * MoveSign, BattleMoveData.Y, BattleMoveData.Z);
			m_MoveEndPos = new Vector3(m_MoveEndPos.Value.x, 0, m_MoveEndPos.Value.z);
			m_MoveHeight = m_MoveStartPos.y + BattleMoveData.Y;
			break;
		case BattleDefine.BattleMoveType.JUMP_TO_FIELD_GROUND:
			// 地面 フィールドから
			m_MoveEndPos = new Vector3(BattleMoveData.X, 0, BattleMoveData.Z);
			m_MoveHeight = m_MoveStartPos.y + BattleMoveData.Y;
			break;
		case BattleDefine.BattleMoveType.JUMP_TO_MUL_STICK_GROUND:
			// 地面
			m_MoveEndPos = m_MoveStartPos
				+ new Vector3(BattleMoveData.X * m_Input.StickInput.x, BattleMoveData.Y, BattleMoveData.Z * m_Input.StickInput.y);
			m_MoveEndPos = new Vector3(m_MoveEndPos.Value.x, 0, m_MoveEndPos.Value.z);
			m_MoveHeight = m_MoveStartPos.y + BattleMoveData.Y;
			break;
		case BattleDefine.BattleMoveType.ENEMY_WARP_CURRENT_POS:
		case BattleDefine.BattleMoveType.ENEMY_WARP_POS:
			// Only enemies have a warp target. Other characters only log an error and keep
			// whatever m_MoveEndPos held before.
			if (this is BattleEnemy) {
				// エネミーのワープポス
				Vector3 v = (this as BattleEnemy).MoveTargetPos;
				m_MoveEndPos = new Vector3(v.x, v.y, v.z);
			} else {
				m_BaseDebug.LogError("エネミー以外は未対応");
			}
			break;
		case BattleDefine.BattleMoveType.JUMP_TO_INITIAL_POS:
			// Only players have an initial stage position; other characters log an error and keep
			// their earlier end point and height.
			if (this is BattlePlayer) {
				Vector3 initialPos = (this as BattlePlayer).InitialStagePos;
				m_MoveEndPos = new Vector3(initialPos.x, initialPos.y, initialPos.z);
				m_MoveHeight = m_MoveStartPos.y + BattleMoveData.Y;
			} else {
				m_BaseDebug.LogError("プレイヤー以外は未対応");
			}
			break;
		case BattleDefine.BattleMoveType.JUMP_TO_FORMATION_BASE_POS:
			Vector3 basePos = Vector3.zero;
			// Bullets jump to their root parent's formation base rather than their own.
			if (this is BattleBullet) {
				basePos = (this as BattleBullet).RootParent.FormationBasePos;
			} else {
				basePos = FormationBasePos;
			}
			m_MoveEndPos = new Vector3(basePos.x,0,basePos.z);
			m_MoveHeight = m_MoveStartPos.y + BattleMoveData.Y;
			break;				
		case BattleDefine.BattleMoveType.MUL_STICK_ACCELE:
			// 真っ直ぐ・先行入力無し
			m_MoveEndPos = m_MoveStartPos
				+ new Vector3(BattleMoveData.X * m_Input.StickInput.x, BattleMoveData.Y, BattleMoveData.Z * m_Input.StickInput.y);
			m_MoveAccele.Init(0.6f, 20f/600f, moveEndTime - m_MoveStartTime, BattleAcceleFlip.ACCELE_TYPE.LINEAR);
			break;
		case BattleDefine.BattleMoveType.MUL_STICK_ACCELE_AND_HOMING:
			// スティックが効かない場合にターゲットを見る
			if (m_Input.IsStickInput == true) {
				m_MoveEndPos = m_MoveStartPos
				+ new Vector3(BattleMoveData.X * m_Input.StickInput.x, BattleMoveData.Y, BattleMoveData.Z * m_Input.StickInput.y);
			} else {
				m_MoveEndPos = GetHomingPos(m_HomingTarget, BattleMoveData, m_BattleAttack.GetEnableAttackData(BattleMoveData.Id), Vector3.zero, false);
			}
			m_MoveAccele.Init(0.6f, 20f/600f, moveEndTime - m_MoveStartTime, BattleAcceleFlip.ACCELE_TYPE.LINEAR);
			break;

		case BattleDefine.BattleMoveType.MUL_FLICK_ACCELE_TO:
		case BattleDefine.BattleMoveType.MUL_FLICK_ACCELE_TO_MID:
		case BattleDefine.BattleMoveType.MUL_FLICK_ACCELE_TO_LOW:
			{
				// 真っすぐ・先行入力あり
				float buffSum = Buff.GetBuffParamSum(BattleDefine.BUFF_ID.DASH_CANCEL);
				m_MoveEndPos = m_MoveStartPos
					+ new Vector3(BattleMoveData.X * m_Input.FlickInput.x * buffSum, BattleMoveData.Y, BattleMoveData.Z * m_Input.FlickInput.y * buffSum);
				// The three flick variants share one end point and differ only in the accelerator
				// value, which follows the same 0.5, 0.7, 0.95 pattern as ACCELE_TO.
				if (BattleMoveData.MoveType == BattleDefine.BattleMoveType.MUL_FLICK_ACCELE_TO)
				{
					m_MoveAccele.Init(0.5f,1.0f/16.0f, moveEndTime - m_MoveStartTime, BattleAcceleFlip.ACCELE_TYPE.LINEAR);
				}
				else if (BattleMoveData.MoveType == BattleDefine.BattleMoveType.MUL_FLICK_ACCELE_TO_MID)
				{
					m_MoveAccele.Init(0.7f,1.0f/16.0f, moveEndTime - m_MoveStartTime, BattleAcceleFlip.ACCELE_TYPE.LINEAR);
				}
				else if (BattleMoveData.MoveType == BattleDefine.BattleMoveType.MUL_FLICK_ACCELE_TO_LOW)
				{
					m_MoveAccele.Init(0.95f,1.0f/16.0f, moveEndTime - m_MoveStartTime, BattleAcceleFlip.ACCELE_TYPE.LINEAR);
				}
			}
			break;
		case BattleDefine.BattleMoveType.ACCELE_TO_LOCK_STICK_ANGLE_LIMIT:
			// The stick-scaled X, Y, Z vector is passed to GetHomingPos as its offset, so stick
			// input adjusts the locked destination.
			m_MoveEndPos = GetHomingPos(m_HomingTarget, BattleMoveData, m_BattleAttack.GetEnableAttackData(BattleMoveData.Id), new Vector3(BattleMoveData.X * m_Input.StickInput.x, BattleMoveData.Y, BattleMoveData.Z * m_Input.StickInput.y), false);
     		m_MoveAccele.Init(0.5f,1.0f/16.0f, moveEndTime - m_MoveStartTime, BattleAcceleFlip.ACCELE_TYPE.LINEAR);
			break;
		case BattleDefine.BattleMoveType.ACCELE_TO_LOCK_TARGET:
			{
				// AutoOffset applies only when MoveParam is exactly that text.
				bool IsAutoOffset = !BattleMoveData.MoveParam.IsNullOrNullStringOrEmpty() && BattleMoveData.MoveParam == "AutoOffset";
				if (m_HomingTarget != null) {
					// The target's XZ is used with height 0, so the stop point is on the ground
					// under the target.
					m_MoveEndPos = new Vector3(m_HomingTarget.transform.position.x, 0, m_HomingTarget.transform.position.z);
					if (IsAutoOffset) {
						float offsetSize = 0;
						if (m_HomingTarget.BodyCollider != null) {
							// Half the target's body size, signed by facing, keeps the character
							// at the target's edge; the collider's size is used when there is one,
							// otherwise DamageBodySize.
							offsetSize = m_HomingTarget.BodyCollider.BodySize / 2f * MoveSign;
						} else {
							offsetSize= m_HomingTarget.DamageBodySize / 2f * MoveSign;
						}
						// A positive X flips the edge to the far side. With the target at x = 10,
						// size 2 and MoveSign 1: for X = 0 the end is 9; for X = 1 it becomes 11,
						// then 12 after the X offset below.
						if (BattleMoveData.X > 0) {
							offsetSize *= -1;
						}
						m_MoveEndPos = new Vector3(m_HomingTarget.transform.position.x- offsetSize, 0, m_HomingTarget.transform.position.z);
					}
					m_MoveEndPos = m_MoveEndPos + new Vector3(BattleMoveData.X * MoveSign, BattleMoveData.Y, BattleMoveData.Z);
				} else {
					// Without a target the move ends where it started, so the accelerator runs
					// over a zero distance.
					m_MoveEndPos = m_MoveStartPos;
				}	
				m_MoveAccele.Init(0.5f,1.0f/16.0f, moveEndTime - m_MoveStartTime, BattleAcceleFlip.ACCELE_TYPE.LINEAR);					
			}
			break;
		case BattleDefine.BattleMoveType.ACCELE_TO_LOCK_ANGLE:
			// ロックする角度(ターゲットのXのオフセットは無視)
			m_MoveEndPos = GetHomingPos(m_HomingTarget, BattleMoveData, null, Vector3.zero, true);
			m_MoveAccele.Init(0.5f,1.0f/16.0f, moveEndTime - m_MoveStartTime, BattleAcceleFlip.ACCELE_TYPE.LINEAR);
			break;
		case BattleDefine.BattleMoveType.SPEED_TO_LOCK_ANGLE:
			// No accelerator is initialised here; this type gets its speed and tilt in the speed
			// switch below.
			m_MoveEndPos = GetHomingPos(m_HomingTarget, BattleMoveData, GetAttackData(BattleMotionData.Id), new Vector3(BattleMoveData.X * MoveSign, 0), true);
			break;

		case BattleDefine.BattleMoveType.ACCELE_TO_BULLET:
			{
				// バレットの位置をみて行動する
				BattleBullet bulletObj = null;
				
				// The last bullet in m_BulletList whose CharaName equals string parameter 0 is
				// used, because the loop does not stop at the first match.
				if (m_BulletList != null) {
					string param = BattleMoveData.TryGetStringParam(0, null);
					if (param != null) {
 						for(int i = 0; i < m_BulletList.Count; i++) {
							if (m_BulletList[i].CharaName == param) {
								bulletObj =  m_BulletList[i];
							}
						}
					}
				}

				if (bulletObj != null) {
					Vector3 offset = BattleMoveData.XYZ;
					offset.x *= MoveSign;
					// A bullet that is still moving is targeted at its planned end point;
					// otherwise at its current position. In both cases the offset's X is mirrored
					// by facing.
					if (bulletObj.MoveEndPos != null) {
						m_MoveEndPos = bulletObj.MoveEndPos.Value + offset;
					} else {
						m_MoveEndPos = bulletObj.transform.position + offset;
					}
				} else {
					// Without a matching bullet, float parameter 1 gives a forward step along X
					// from the current position.
					m_MoveEndPos = transform.position + new Vector3(BattleMoveData.TryGetFloatParam(1, 0f) * MoveSign,0);
				}
				
				m_MoveAccele.Init(BattleMoveData.TryGetFloatParam(0, 1/2f),1.0f/16.0f, moveEndTime - m_MoveStartTime, BattleAcceleFlip.ACCELE_TYPE.LINEAR);
			}
			break;
		
		case BattleDefine.BattleMoveType.ACCELE_TO_LOCK_ANGLE_BULLET_ROT:
		case BattleDefine.BattleMoveType.ACCELE_TO_LOCK_ANGLE_BULLET:
			m_MoveEndPos = GetHomingPos(m_HomingTarget, this.BattleMoveData, GetAttackData(this.BattleMotionData.Id), new Vector3(BattleMoveData.X * MoveSign, 0), true);
			m_MoveAccele.Init(0.5f,1.0f/16.0f, moveEndTime - m_MoveStartTime, BattleAcceleFlip.ACCELE_TYPE.LINEAR);
			break;
		case BattleDefine.BattleMoveType.ACCELE_TO_LOCK_ANGLE_BULLET_ROT_BOW:
		case BattleDefine.BattleMoveType.ACCELE_TO_LOCK_ANGLE_BULLET_BOW:{
				// The bow variants pass the vector from GetBattleMoveDataVec to the GetHomingPos
				// overload that takes an extra vector, and use its X for the offset.
				Vector3 bowVec = GetBattleMoveDataVec(this.BattleMoveData);
				m_MoveEndPos = GetHomingPos(m_HomingTarget, this.BattleMoveData, bowVec, GetAttackData(this.BattleMotionData.Id), new Vector3(bowVec.x * MoveSign, 0), true);
				m_MoveAccele.Init(BattleMoveData.TryGetFloatParam(0, 0.5f),
				                  1.0f/16.0f,
				                  moveEndTime - m_MoveStartTime, BattleAcceleFlip.ACCELE_TYPE.LINEAR);
			}
			break;
		case BattleDefine.BattleMoveType.JUMP_TO_LOCK_TARGET:
			{
				// ロックしたターゲットに飛ぶ(ターゲット位置から決まる高さのXZオフセットを付ける)
				float heightOffset = BattleMoveData.Y;
				if (m_HomingTarget != null) {
					// 高さ、位置調整
					Vector3 posOffset = Vector3.zero;
					float tempFloat = 0;
					if (!BattleMoveData.MoveParam.IsNullOrNullStringOrEmpty()) {
						// A numeric MoveParam, parsed with the invariant culture, raises the
						// landing point by that amount above the target.
						if (float.TryParse(BattleMoveData.MoveParam, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out tempFloat)) {
							posOffset.y = tempFloat;
						}
						// AutoOffset replaces any parsed value with a mirrored X and Z offset. It
						// also adds the target's body height to the peak, capped at 4; for
						// example, Y 1.5 with height 3 gives 4.
						if (BattleMoveData.MoveParam == "AutoOffset") {
							posOffset = new Vector3(
								BattleMoveData.X * MoveSign,
								0,
								BattleMoveData.Z);
							heightOffset += m_HomingTarget.BodyHeight;
							heightOffset = Mathf.Min(4f,heightOffset);
						}
					}

					if (BattleMoveData.MoveParam == "AutoOffset") {
						m_MoveEndPos = new Vector3(
							m_HomingTarget.transform.position.x + posOffset.x,
							0,
							m_HomingTarget.transform.position.z + posOffset.z);
					} else {
						// Without AutoOffset the landing point keeps the target's own height plus
						// any parsed offset.
						m_MoveEndPos = m_HomingTarget.transform.position + posOffset;
					}
				} else { // ターゲットがいない時は、ちょっと進む
					// With no target the character hops 1 unit forward from the start.
					m_MoveEndPos = m_MoveStartPos + new Vector3(1f * MoveSign, 0, 0);
				}

				m_MoveHeight = m_MoveStartPos.y + heightOffset;
			}
			break;
		case BattleDefine.BattleMoveType.ACCELE_TO_LOCK_ANGLE_LIMIT:
			// ロックしたターゲットに飛ぶ
			if (m_HomingTarget != null) {
				// Without a target this type stays at its start rather than calling GetHomingPos.
				m_MoveEndPos = GetHomingPos(m_HomingTarget, BattleMoveData, m_BattleAttack.GetEnableAttackData(BattleMoveData.Id), Vector3.zero, false);
			} else { 
				m_MoveEndPos = m_MoveStartPos;
			}
     		m_MoveAccele.Init(0.5f,1.0f/16.0f, moveEndTime - m_MoveStartTime, BattleAcceleFlip.ACCELE_TYPE.LINEAR);
			break;
		case BattleDefine.BattleMoveType.ACCELE_TO_LOCK_ANGLE_LIMIT_NO_ZERO:
			// ロックしたターゲットに飛ぶ(ゼロでない入力の場合は、無視)
			m_MoveEndPos = GetHomingPos(m_HomingTarget, BattleMoveData, GetAttackData(this.BattleMotionData.Id), new Vector3(BattleMoveData.X * MoveSign, 0), false);
			m_MoveAccele.Init(BattleMoveData.TryGetFloatParam(0, 0.5f),
			                  1.0f/16.0f,
			                  moveEndTime - m_MoveStartTime, BattleAcceleFlip.ACCELE_TYPE.LINEAR);
			break;
		case BattleDefine.BattleMoveType.ACCELE_TO_LOCK_ANGLE_TSUDA:
     		// This type and the next share a destination computed with the same fixed vector and
     		// differ only in the accelerator value, 0.5 or 1.5.
     		m_MoveEndPos = GetHomingPos(m_HomingTarget, BattleMoveData, new Vector3(999,0,999), GetAttackData(this.BattleMotionData.Id), new Vector3(BattleMoveData.X * MoveSign, 0), false);
     		m_MoveAccele.Init(0.5f, 1.0f/16.0f, moveEndTime - m_MoveStartTime, BattleAcceleFlip.ACCELE_TYPE.LINEAR);
			break;
		case BattleDefine.BattleMoveType.ACCELE_TO_LOCK_ANGLE_KITSUNE:
     		m_MoveEndPos = GetHomingPos(m_HomingTarget, BattleMoveData, new Vector3(999,0,999), GetAttackData(this.BattleMotionData.Id), new Vector3(BattleMoveData.X * MoveSign, 0), false);
     		m_MoveAccele.Init(1.5f, 1.0f/16.0f, moveEndTime - m_MoveStartTime, BattleAcceleFlip.ACCELE_TYPE.LINEAR);
			break;
		case BattleDefine.BattleMoveType.MUL_DAMAGE_ACCELE_TO:
			// ダメージベクトルを加える
			m_MoveEndPos = m_MoveStartPos
				+ new Vector3(BattleMoveData.X * MoveSign * m_DamageMove.x * DamageMoveWeight, BattleMoveData.Y * m_DamageMove.y * DamageMoveWeight, BattleMoveData.Z * m_DamageMove.z * DamageMoveWeight);
			m_MoveAccele.Init(0.5f,1.0f/16.0f, moveEndTime - m_MoveStartTime, BattleAcceleFlip.ACCELE_TYPE.LINEAR);
			break;
		case BattleDefine.BattleMoveType.MUL_DAMAGE_ACCELE_TO_MID:
			// ダメージベクトルを加える
			m_MoveEndPos = m_MoveStartPos
				+ new Vector3(BattleMoveData.X * MoveSign * m_DamageMove.x * DamageMoveWeight, BattleMoveData.Y * m_DamageMove.y * DamageMoveWeight, BattleMoveData.Z * m_DamageMove.z * DamageMoveWeight);
			m_MoveAccele.Init(0.7f,1.0f/16.0f, moveEndTime - m_MoveStartTime, BattleAcceleFlip.ACCELE_TYPE.LINEAR);
			break;
		case BattleDefine.BattleMoveType.MUL_DAMAGE_ACCELE_TO_LOW:
			// ダメージベクトルを加える
			m_MoveEndPos = m_MoveStartPos
				+ new Vector3(BattleMoveData.X * MoveSign * m_DamageMove.x * DamageMoveWeight, BattleMoveData.Y * m_DamageMove.y * DamageMoveWeight, BattleMoveData.Z * m_DamageMove.z * DamageMoveWeight);
			m_MoveAccele.Init(0.95f,1.0f/16.0f, moveEndTime - m_MoveStartTime, BattleAcceleFlip.ACCELE_TYPE.LINEAR);
			break;
		case BattleDefine.BattleMoveType.AIR_DAMAGE:
			// ダメージベクトルを加える、空中ダメージは最大の位置に行くと移動を終了する
			m_MoveEndPos = m_MoveStartPos
				+ new Vector3(BattleMoveData.X * MoveSign * DamageMoveWeight, 0, BattleMoveData.Z * DamageMoveWeight);
			m_MoveEndPos = new Vector3(m_MoveEndPos.Value.x, 0, m_MoveEndPos.Value.z);
			
			// The rise shrinks with time in damage and with start height. For example, total time
			// 2, start height 1 and weight 1 give (8 - 4) / 8 = 0.5; once time + 2 × height
			// reaches 8 the rate is 0 and there is no rise.
			float rate = Mathf.Max((8f - (m_DamageTotalTime + m_MoveStartPos.y * 2f)) / 8f, 0f) * DamageMoveWeight;
			// When there is no damage vector, only a quarter of Y is used; for example, Y 4 at
			// rate 0.5 rises 0.5 instead of 2.
			if (m_DamageMove == Vector3.zero) {
				m_MoveHeight = m_MoveStartPos.y + BattleMoveData.Y / 4f * rate;
			} else {
				m_MoveHeight = m_MoveStartPos.y + BattleMoveData.Y * rate;
			}
			break;
		case BattleDefine.BattleMoveType.AIR_DAMAGE_MUL_DAMAGE:
			// ダメージベクトルを加える、空中ダメージは最大の位置に行くと移動を終了する(Y軸も)
			m_MoveEndPos = m_MoveStartPos
				+ new Vector3(BattleMoveData.X * MoveSign * m_DamageMove.x * DamageMoveWeight, 0, BattleMoveData.Z * m_DamageMove.z * DamageMoveWeight);
			m_MoveEndPos = new Vector3(m_MoveEndPos.Value.x, 0, m_MoveEndPos.Value.z);
			float rate2 = Mathf.Max((8f - (m_DamageTotalTime + m_MoveStartPos.y * 2f)) / 8f, 0f) * DamageMoveWeight;
			// Like AIR_DAMAGE, but X, Z and the rise are also scaled by the damage vector's
			// components.
			float addHeight = BattleMoveData.Y * m_DamageMove.y;
			m_MoveHeight = m_MoveStartPos.y + addHeight * rate2;
			break;

		case BattleDefine.BattleMoveType.BEZIER_START_TO_LOCK_ANGLE:
		case BattleDefine.BattleMoveType.BEZIER_START_TO_LOCK_ANGLE_TARGET_GROUND:
			{
				// ターゲットを見てベジエ移動
				StartMoveData_Bezier(data, moveEndTime, 1f, 1f);
			}
			break;
		case BattleDefine.BattleMoveType.BEZIER_START_ACCELE_TO_LOCK_ANGLE:
		case BattleDefine.BattleMoveType.BEZIER_START_ACCELE_TO_LOCK_ANGLE_TARGET_CENTER:
			{
				// ターゲットを見てベジエ移動
				StartMoveData_Bezier(data, moveEndTime, 2f, 1.0f/16.0f);
			}
			break;
		case BattleDefine.BattleMoveType.BEZIER_START_ACCELE_TO_LOCK_ANGLE_MID:
			{
				StartMoveData_Bezier(data, moveEndTime, 1.4285714285714286f, 1.0f/16.0f);
			}
			break;
		case BattleDefine.BattleMoveType.BEZIER_START_ACCELE_TO_LOCK_ANGLE_LOW:
			{
				StartMoveData_Bezier(data, moveEndTime, 1.0526315789473684f, 1.0f/16.0f);
			}
			break;
		case 				BattleDefine.BattleMoveType.BEZIER_START_ACCELE_TO_LOCK_ANGLE_PARAM:
			{
				StartMoveData_Bezier(data, moveEndTime, 1f/BattleMoveData.MoveParamCtrl.TryGetFloatParam(0, 1f), 1.0f/16.0f);
			}
			break;
		// These Bezier types set nothing here and are also skipped by the speed switch, so m_Speed
		// keeps its previous value.
		case BattleDefine.BattleMoveType.BEZIER_MOTION_CENTER:
			break;
		case BattleDefine.BattleMoveType.BEZIER_END_POS:
			break;
		case BattleDefine.BattleMoveType.BEZIER_END_POS_MAP_CENTER:
			break;
		case BattleDefine.BattleMoveType.BEZIER_END_POS_MAP_CENTER_SIGN:
			break;
		case BattleDefine.BattleMoveType.BEZIER_END_POS_CAMERA_X_CENTER_SIGN:
			break;

		case BattleDefine.BattleMoveType.BOOMERANG_TO_LOCK_TARGET:
			// ブーメラン
			m_MoveEndPos = m_MoveStartPos;
			m_MoveMidPos = GetHomingPos(m_HomingTarget, BattleMoveData, new Vector3(999,0,999), GetAttackData(this.BattleMotionData.Id),new Vector3(BattleMoveData.X * MoveSign, 0, BattleMoveData.Z), false);
     		m_MoveAccele.Init(0.5f,1.0f/16.0f, moveEndTime - m_MoveStartTime, BattleAcceleFlip.ACCELE_TYPE.INOUT);
			break;
		case BattleDefine.BattleMoveType.KARENENASHI_FALL:
			Vector3 startPos = this.transform.position;
			Vector3 targetPos;
			if (m_HomingTarget != null) {
				targetPos = m_HomingTarget.GetHomingTargetPos(this.transform.position, 0);
			} else {
				targetPos = this.transform.position;
			}
			
			// m_Speed here still holds the previous move's speed, because speed is recomputed only
			// after this switch.
			Vector3 moveSpeed = this.m_Speed * (moveEndTime - m_MoveStartTime);
	
			float tempLengthSq = (targetPos - startPos).sqrMagnitude;
			
			float speedSq = moveSpeed.sqrMagnitude;
			// The planned travel is shortened to the distance to the target but keeps the speed's
			// direction. For example, speed (2,0,0) for 3 time units gives 6; with the target 4
			// away the end point is start + (4,0,0).
			if (tempLengthSq < speedSq) {
				m_MoveEndPos = m_MoveStartPos + Vector3.Normalize(moveSpeed) * Mathf.Sqrt(tempLengthSq);
			} else {
				m_MoveEndPos = m_MoveStartPos + moveSpeed;
			}
			break;
		case BattleDefine.BattleMoveType.DRAGOON_JUMP_WARP:
			// By default the warp stays in place; it moves only when the target is lower and in
			// front.
			m_MoveEndPos = transform.position;
			if (m_HomingTarget != null) {
				float addXoFFSET = 0;
				if (m_HomingTarget.transform.position.y < transform.position.y) {
					// ターゲットが下にいる
					if (	(MoveSign > 0 && transform.position.x < m_HomingTarget.transform.position.x) ||
							(MoveSign < 0 && transform.position.x > m_HomingTarget.transform.position.x)) {
						// 前方向の敵か?
						addXoFFSET = m_BattleMoveData.X * MoveSign;
						// Only X changes, to the target's X minus the mirrored X offset; height
						// and depth stay as they are.
						m_MoveEndPos = new Vector3(m_HomingTarget.transform.position.x - addXoFFSET, transform.position.y, transform.position.z);
					}
				}
			}

			break;
		case BattleDefine.BattleMoveType.DRAGOON_JUMP_HOMING:

			// The default end point is the motion centre on the ground plus the mirrored offset.
			m_MoveEndPos = new Vector3(m_MotionCenterPos.x,0, m_MotionCenterPos.z)
				+ new Vector3(BattleMoveData.X * MoveSign, BattleMoveData.Y, BattleMoveData.Z);
			if (m_HomingTarget != null) {
				if (m_HomingTarget.transform.position.y < transform.position.y) {
					// ターゲットが下にいる
					if (	(MoveSign > 0 && transform.position.x < m_HomingTarget.transform.position.x) ||
					    	(MoveSign < 0 && transform.position.x > m_HomingTarget.transform.position.x)) {
						// 前方向の敵か?
						Vector3 dir = (Vector3.Normalize(m_HomingTarget.GetHomingTargetPos(transform.position, 0) - transform.position));
						// The cosine of this angle equals -dir.y, so dis is the length along dir
						// that drops exactly to y = 0. For example, from (0,4,0) with dir
						// (0.6,-0.8,0), dis is 5 and the end point is (3,0,0).
						float rad = Mathf.Acos(Vector3.Dot(Vector3.down, dir)/1f);
						float dis = transform.position.y / Mathf.Cos(rad);
						m_MoveEndPos = transform.position + dir * dis;
					}
				}
			}
			break;
		case BattleDefine.BattleMoveType.AYAKO_ACCELE2:
			{
				//加速度V
				float velocity = BattleMoveData.MoveParamCtrl.ParamFloatList[0];
		 
				//加速度A
				float accele = BattleMoveData.MoveParamCtrl.ParamFloatList[0] / BattleMoveData.MoveParamCtrl.ParamFloatList[1];
				//モーションの時間T
				float motionTime = moveEndTime - m_MoveStartTime;
				//モーション時間TとS、加速度Aを基に計算した加速を開始する地点D
				float acceleTime = (1f - m_Speed.magnitude / velocity) * BattleMoveData.MoveParamCtrl.ParamFloatList[1];
				acceleTime = Mathf.Min(acceleTime, motionTime);
				//加速を開始する地点Dを基に、減速の長さと加速の長さを加速度を使って求める
				float acceleLength = m_Speed.magnitude * acceleTime + accele * acceleTime * acceleTime * 0.5f;
				// The distance is the accelerating part plus top speed for the rest, along the
				// previous speed's direction. With the numbers above: 5·1 + 0.5·5·1 = 7.5, plus
				// 2·10, gives 27.5.
				m_MoveEndPos = m_MoveStartPos + m_Speed.normalized * ((motionTime - acceleTime) * velocity + acceleLength);
			}
			break;
		default:
			break;
		}
		// 移動速度
		switch (BattleMoveData.MoveType)
		{
		default:
			// Speed is always recomputed here, after the end point, so the end-point code above
			// sees the previous move's m_Speed.
			m_Speed = GetSpeed(BattleMoveData.MoveType,BattleMoveData.MoveParam,m_ModeTime, 0);
			break;
		case BattleDefine.BattleMoveType.JUMP_TO_GROUND:
		case BattleDefine.BattleMoveType.JUMP_TO_FIELD_GROUND:
		case BattleDefine.BattleMoveType.JUMP_TO_MUL_STICK_GROUND:
		case BattleDefine.BattleMoveType.ENEMY_WARP_CURRENT_POS:
		case BattleDefine.BattleMoveType.ENEMY_WARP_POS:
		case BattleDefine.BattleMoveType.JUMP_TO_INITIAL_POS:
		case BattleDefine.BattleMoveType.JUMP_TO_FORMATION_BASE_POS:
		case BattleDefine.BattleMoveType.JUMP_TO_LOCK_TARGET:
		case BattleDefine.BattleMoveType.AIR_DAMAGE:
		case BattleDefine.BattleMoveType.AIR_DAMAGE_MUL_DAMAGE:
		case BattleDefine.BattleMoveType.JUMP_TO_FIND_TARGET_AREA:
		case BattleDefine.BattleMoveType.JUMP_TO_FIND_TARGET_AREA_GROUND:
		case BattleDefine.BattleMoveType.DRAGOON_JUMP_WARP:
			// Jump-type moves ask GetSpeed for the time one 1/16 step ahead and pass that step as
			// the last argument.
			m_Speed = GetSpeed(BattleMoveData.MoveType,BattleMoveData.MoveParam,m_ModeTime + 1.0f/16.0f, 1.0f/16.0f);
			break;
		case BattleDefine.BattleMoveType.ONCE:
			// 突進の場合は、１回しか判定しない
			m_Speed = new Vector3(BattleMoveData.X * MoveSign, BattleMoveData.Y, BattleMoveData.Z);
			break;

		case BattleDefine.BattleMoveType.SPEED_TO_LOCK_ANGLE:
		case BattleDefine.BattleMoveType.ACCELE_TO_LOCK_ANGLE_BULLET_ROT_BOW:
		case BattleDefine.BattleMoveType.ACCELE_TO_MOTION_CENTER_BOW:
		case BattleDefine.BattleMoveType.ACCELE_TO_LOCK_ANGLE_BULLET_ROT:
			if (BattleMoveData.MoveType == BattleDefine.BattleMoveType.SPEED_TO_LOCK_ANGLE) {
				m_Speed = GetSpeed(BattleMoveData.MoveType, BattleMoveData.MoveParam, m_ModeTime + 1.0f/16.0f, 1.0f/16.0f);
			} else {
				m_Speed = GetSpeed(BattleMoveData.MoveType, BattleMoveData.MoveParam, m_ModeTime, 0);
			}
			// The tilt angle comes from the speed's direction. It is written to the Z rotation of
			// the first available target: the animation rotation helper, else AnimParent, else the
			// character's own transform.
			float angleZ = BattleUtili.GetScreenAngle(this.transform.position, transform.position + m_Speed.normalized,MoveSign, SPEED_TO_LOCK_ANGLE_MIN);

			if (m_AnimParentRot != null) {
				Vector3 tempRot = AnimParent.transform.localEulerAngles;
				tempRot.z = angleZ;
				m_AnimParentRot.SetRotate(tempRot);
			} else if (AnimParent != null) {
				Vector3 tempRot = AnimParent.transform.localEulerAngles;
				tempRot.z = angleZ;
				AnimParent.transform.localEulerAngles = tempRot;
			} else {
				Vector3 tempRot = transform.localEulerAngles;
				tempRot.z = angleZ;
				transform.localEulerAngles = tempRot;
			}
			break;

		case BattleDefine.BattleMoveType.BEZIER_MOTION_CENTER:
		case BattleDefine.BattleMoveType.BEZIER_END_POS:
		case BattleDefine.BattleMoveType.BEZIER_END_POS_MAP_CENTER:
		case BattleDefine.BattleMoveType.BEZIER_END_POS_MAP_CENTER_SIGN:
		case BattleDefine.BattleMoveType.BEZIER_END_POS_CAMERA_X_CENTER_SIGN:
			break;
		}
		
		// 飛び先固定のものは 即時
		if (BattleMoveData.MoveType == BattleDefine.BattleMoveType.MOVE_TO_MOTION_CENTER ||
			BattleMoveData.MoveType == BattleDefine.BattleMoveType.MOVE_TO_MOTION_CENTER_GROUND ||
			BattleMoveData.MoveType == BattleDefine.BattleMoveType.MOVE_TO_MAP_CENTER ||
			BattleMoveData.MoveType == BattleDefine.BattleMoveType.MOVE_TO_MAP_Z_CENTER ||
			BattleMoveData.MoveType == BattleDefine.BattleMoveType.MOVE_TO_SET_POS ||
			BattleMoveData.MoveType == BattleDefine.BattleMoveType.MOVE_TO_MAP_CENTER_SIGN ||
			BattleMoveData.MoveType == BattleDefine.BattleMoveType.MOVE_TO_CURRENT_X_MAP_Z_CENTER ||
			BattleMoveData.MoveType == BattleDefine.BattleMoveType.MOVE_TO_CAMERA_X_CENTER ||
			BattleMoveData.MoveType == BattleDefine.BattleMoveType.MOVE_TO_SET_POS) {
			// Fixed-destination moves with zero end time are placed at once, and m_MoveEndPos is
			// cleared so that no move remains pending.
			if (moveEndTime == 0f) {
				// 即座に移動
				this.transform.localPosition = m_MoveEndPos.Value;
				m_MoveEndPos = null;
			}
		}


		// 移動戻り
		switch (BattleMoveData.Return)
		{
		// Turns to match the movement only when the speed opposes the facing and the normalized X
		// exceeds 0.125. For example, speed (-1,0,10) has a normalized X of about 0.1, so there is
		// no flip.
		case BattleDefine.RETURN_TYPE.START_MOVE:
		case BattleDefine.RETURN_TYPE.ANY_TIME_MOVE:
			if (MoveSign * m_Speed.x < 0) {
				if (Mathf.Abs(m_Speed.normalized.x) > 0.25f / 2f) {
					//反転
					IsLeft = !IsLeft;
				}
			}
			break;
		// Turns toward the homing target's homing point; with no target, facing is unchanged.
		// Flips here come after the end point was computed, so they do not mirror it again.
		case BattleDefine.RETURN_TYPE.START_HORMING_TARGET:
			if (m_HomingTarget != null) {
				Vector3 target = m_HomingTarget.GetHomingTargetPos(this.transform.position, 0);
				if (MoveSign * (target.x - transform.position.x) < 0) {
					//ターゲットの方に反転
					IsLeft = !IsLeft;
				}
			}
			break;
		case BattleDefine.RETURN_TYPE.START_TARGET_AND_STICK:
			// The second stage of START_TARGET_AND_STICK: it faces the target only when the stick
			// has X input and a target exists.
			if (m_Input.StickInput.x != 0f && m_HomingTarget != null) {
				Vector3 target = m_HomingTarget.GetHomingTargetPos(this.transform.position, 0);
				if (MoveSign * (target.x - transform.position.x) < 0) {
					//ターゲットの方に反転
					IsLeft = !IsLeft;
				}
			}
			break;
		case BattleDefine.RETURN_TYPE.PARENT_ANGLE:
			// Copies the root parent's facing; with no parent, facing is unchanged.
			BattleCharacterBase parent = this.RootParent;
			if (parent != null && this.IsLeft != parent.IsLeft) {
				this.IsLeft = parent.IsLeft;
			}
			break;
		case BattleDefine.RETURN_TYPE.START_AI_TARGET:
		case BattleDefine.RETURN_TYPE.ANY_AI_TARGET:
			// These types read m_AiTarget through a cast to BattleEnemy, so they are meant for
			// enemies.
			BattleCharacterBase target2 = (this as BattleEnemy).m_AiTarget;
			if (target2 != null) {
				if (MoveSign * (target2.transform.position.x - transform.position.x) < 0) {
					//ターゲットの方に反転
					IsLeft = !IsLeft;
				}
			}
			break;
			
		case BattleDefine.RETURN_TYPE.START_MOVE_REVERSE:
			// The reverse of START_MOVE: it flips when the speed points along the facing, so the
			// character ends up facing away from its movement.
			if (MoveSign * m_Speed.x > 0) {
				IsLeft = !IsLeft;
			}
			break;
		case BattleDefine.RETURN_TYPE.START_FORMATION_BASE_POS:
			Vector3 basePos = FormationBasePos;
			if (MoveSign * (basePos.x - transform.position.x) < 0) {
				//陣形の基準位置
				IsLeft = !IsLeft;
			}
			break;
		case BattleDefine.RETURN_TYPE.START_HORMING_TARGET_CENTER:
			if (m_HomingTarget != null) {
				Vector3 target = m_HomingTarget.transform.position;
				if (MoveSign * (target.x - transform.position.x) < 0) {
					//ターゲットの方に反転
					IsLeft = !IsLeft;
				}
			}
			break;
		case BattleDefine.RETURN_TYPE.START_STAGE_DEFAULT_ANGLE:
			// Enemies reset to the default facing stored in their EnemyParam; other characters are
			// unaffected.
			if (this is BattleEnemy) {
				BattleEnemy target3 = (this as BattleEnemy);
				if (IsLeft != target3.EnemyParam.IsLeft) {
					IsLeft = target3.EnemyParam.IsLeft;
				}
			}
			break;
		}
	}
}
