/*
 * Moves and orients a battle character: per-frame homing steps toward a locked target and the
 * matching range check, Bezier sampling with a screen-space turn limit, bone-following movement in
 * late update, facing-reversal tests, and rotation and shift of the animation parent. m_Speed is
 * shared state. LateUpdateMove rewrites it from bone positions after slow and adhesion scaling,
 * and CheckUpdateRetrun, StartRotData and UpdateRot read it for direction. InitRot must run first
 * to create the rotate and shift helpers. StartRotData begins a move when the rotation data
 * changes, and UpdateRot advances the helpers each frame.
 */
using Ionic.Zlib;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using BATTLE_CONST = BattleDefine;

//--------------------------------------------------

/// <summary>
/// バトルキャラクターベース
/// </summary>
public partial class BattleCharacterBase : MonoBehaviour
{
	//--------------------------------------------------
	private static readonly float SPEED_TO_LOCK_ANGLE_MIN = 45f;

	//--------------------------------------------------

	public struct DamageArg
	{
		public BattleCharacterBase Attacker;
		public BattleAttackData AttackData;
		public BattleSkill Skill;
		public Vector3 HitPos;
		public float DamageRate;
		public bool IsCameraVib;
		public BattleDamageUtili.DamageResult DamageRes;

		/// <summary>
		/// DamageRate defaults to 1 and IsCameraVib to true; BattleDelayAttackEntry overwrites both
		/// on its stored copy before each split hit.
		/// </summary>
		public DamageArg(BattleCharacterBase attacker, BattleAttackData attackData, BattleSkill skill, Vector3 hitPos, BattleDamageUtili.DamageResult damageRes, float damageRate = 1.0f, bool isCameraVib = true)
		{
			this.Attacker = attacker;
			this.AttackData = attackData;
			this.Skill = skill;
			this.HitPos = hitPos;
			this.DamageRate = damageRate;
			this.IsCameraVib = isCameraVib;
			this.DamageRes = damageRes;
		}
	}

	//--------------------------------------------------
	/// <summary>スロー時にタイムスケールの影響を無視するか</summary>
	public enum NO_TIME_SCALE_TYPE
	{
		NON,
		NO_SCALE,
		DAMAGE
	}

	public enum CHARACTER_TYPE
	{
		PLAYER,
		ENEMY,
		SHADOW_AVATER,
		BULLET,
		GIMMICK,
		PHOTON_ENEMY,
		PHOTON_PLAYER,
		PHOTON_BULLET,
		PHOTON_NPC,
		NPC
	}

	//--------------------------------------------------
	/// <summary>コンディション変化</summary>
	public delegate void ConditionChangeEvent(BATTLE_CONST.CONDITION cond, int motionId);

	//--------------------------------------------------

	private Vector3 GetHomingPos(
		BattleCharacterBase target,
		BattleMoveData data,
		Vector3 moveVec,
		BattleAttackData attackData,
		Vector3 notTargetOffset,
		bool isOverRun = false
	)
	{
		// Returns the position to move to this frame. With a target, the step is the direction to
		// the homing point scaled per axis by moveVec, so moveVec acts as the per-axis step size.
		// Without a target, notTargetOffset is added instead.
		if (target != null)
		{
			Vector3 targetPos;
			if (!data.IsHomingReturn)
			{
				targetPos = target.GetHomingTargetPos(transform.position, this.MoveSign);
			}
			else
			{
				targetPos = target.GetHomingTargetPos(transform.position, 0);
			}

			Vector3 targetVec = targetPos - transform.position;

			// The goal x is pulled back toward this character by the shape's OffsetX, so the
			// offset shape rather than the body lands on the target. Example: with the target 5
			// ahead and OffsetX 2, the goal is 3 ahead. With the target 1 ahead or behind and
			// OffsetX 2, x stays put.
			if (attackData != null)
			{
				if (Mathf.Abs(targetVec.x) > attackData.Shape.OffsetX)
				{
					targetPos.x += ((targetVec.x >= 0) ? -1 : 1)* attackData.Shape.OffsetX;
				}
				else
				{
					targetPos.x = transform.position.x;
				}
			}

			targetVec = targetPos - transform.position;

			// Without upward movement the height difference is dropped, so the step never changes
			// y.
			if (moveVec.y <= 0)
			{
				targetVec.y = 0;
			}

			Vector3 setVec;
			// When both the x and z steps are nonzero, each of those differences is weighted by
			// the other axis's step before normalizing, so after the per-axis multiply the x:z
			// ratio matches the differences. Example: difference (3,0,4) and steps (2,0,1) give
			// (3,0,8) normalized, then about (0.70,0,0.94).
			if (moveVec.x != 0 && moveVec.z != 0)
			{
				setVec = new Vector3(targetVec.x * moveVec.z, targetVec.y * moveVec.y, targetVec.z * moveVec.x).normalized;
			}
			else
			{
				setVec = new Vector3(targetVec.x, targetVec.y, targetVec.z).normalized;
			}
			setVec = new Vector3(setVec.x * moveVec.x, setVec.y * moveVec.y, setVec.z * moveVec.z);

			// Unless overrun is allowed, each axis is clamped to the remaining distance so the
			// step stops on the homing point instead of passing it. y is clamped only when moving
			// upward, since otherwise it is already 0.
			if (!isOverRun)
			{
				if (Mathf.Abs(targetVec.x) < Mathf.Abs(setVec.x))
				{
					setVec.x = targetVec.x;
				}

				if ((moveVec.y > 0) && (Mathf.Abs(targetVec.y) < Mathf.Abs(setVec.y)))
				{
					setVec.y = targetVec.y;
				}

				if (Mathf.Abs(targetVec.z) < Mathf.Abs(setVec.z))
				{
					setVec.z = targetVec.z;
				}
			}

			return transform.position + setVec;
		}
		else
		{
			return transform.position + notTargetOffset;
		}
	}

	public bool CheckHomingRange(BattleCharacterBase target, BattleMoveData moveData, BattleAttackData attackData)
	{

		if (moveData.MoveType == BattleDefine.BattleMoveType.ACCELE_TO_LOCK_TARGET
			|| moveData.MoveType == BattleDefine.BattleMoveType.JUMP_TO_LOCK_TARGET

			|| moveData.MoveType == BattleDefine.BattleMoveType.SPEED_TO_CURRENT_LOCK_ANGLE
			|| moveData.MoveType == BattleDefine.BattleMoveType.SPEED_TO_CURRENT_LOCK_LIMIT_ANGLE
			|| moveData.MoveType == BattleDefine.BattleMoveType.BEZIER_START_TO_LOCK_ANGLE_TARGET_GROUND
			)
		{//既にY位置や角度を指定した上で放物線系の飛ばしてると判定が完全に指定した場所に移動した時点で終わってしまうのタイムオーバーするまで判定
		 //有効にする
			return true;
		}

		// target must be non-null here; the sign of this x difference is passed as the facing for
		// the range test.
		Vector3 vec = target.transform.position - transform.position;
		Vector3 moveVec = GetBattleMoveDataVec(moveData);

		//当たり判定
		Vector3 homingTargetPos = GetHomingPos(target, moveData, moveVec, attackData, Vector3.zero);

		//当たり判定を取れているか
		if (attackData != null)
		{
			// Tests whether the attack shape, placed where this frame's homing step would take
			// this character, covers the target's body. Without attack data the check always
			// passes.
			BattleCollisionUtil.CheckInRangeResult result = BattleCollisionUtil.CheckInRangeWithPoint(
					this, target.transform.position, target.DamageBodySize, target.DamageBodyHeight,
					attackData.Shape, homingTargetPos, transform.position, vec.x >= 0 ? +1 : -1
				);
			if (!result.IsHit)
			{
				return false;
			}
		}

		return true;
	}

	private Vector3 GetBattleMoveDataVec(BattleMoveData data)
	{
		if (data == null)
		{
			return Vector3.zero;
		}

		switch (data.MoveType)
		{
			case BattleDefine.BattleMoveType.ACCELE_TO_LOCK_ANGLE_BULLET_ROT_BOW:
			case BattleDefine.BattleMoveType.ACCELE_TO_LOCK_ANGLE_BULLET_BOW:
			case BattleDefine.BattleMoveType.ACCELE_TO_MOTION_CENTER_BOW:
				{
					// For the bow move types, the root player's BOW_MOVE_UP revise value is added
					// to the x and z steps that are nonzero. Example: XYZ (3,1,0) with a value of
					// 0.5 gives (3.5,1,0). A root parent that is not a BattlePlayer gets XYZ
					// unchanged.
					BattlePlayer player = RootParent as BattlePlayer;
					if (player != null)
					{
						float upRate = player.CharacterVo.GetReviseValue(CharaReviseType.BOW_MOVE_UP);

						Vector3 move = new Vector3(
							data.X + ((Mathf.Approximately(data.X, 0))? 0 : upRate),
							data.Y,
							data.Z + ((Mathf.Approximately(data.Z, 0))? 0 : upRate));
						return move;
					}
				}
				return data.XYZ;

			default:
				return data.XYZ;
		}
	}

	/// <summary>
	/// ベジェ曲線のtに応じた頂点座標を求める
	/// </summary>
	/// <param name="t">媒介変数</param>
	/// <param name="points">全ての点</param>
	/// <returns></returns>
	public static Vector3 GetBezierPoint(float t, params Vector3[] points)
	{
		// Bernstein form: pass i weights points[n-i] by C(n,i)·t^(n-i)·(1-t)^i. Example: three
		// points at t 0.5 get weights 0.25, 0.5 and 0.25. An empty array returns zero. The int
		// factorials are exact only up to 12!, so at most 13 points are supported.
		t = Mathf.Clamp01(t);

		// ベジェ曲線の式
		int length = points.Length - 1;
		Vector3 point = Vector3.zero;
		for (int i = 0; i < points.Length; i++)
		{
			Vector3 vec = points[points.Length - i - 1] * (BinomialCoefficient(i, length) * Mathf.Pow(t, length - i) * Mathf.Pow(1 - t, i));
			point += vec;
		}

		return point;
	}

	/// <summary> 二項係数 </summary>
	private static int BinomialCoefficient(int i, int n)
	{
		return Factoral(n) / (Factoral(i) * Factoral(n - i));
	}

	/// <summary> 階乗値 </summary>
	private static int Factoral(int i)
	{
		if (i == 0)
			return 1;

		// Multiplies i down to 1. A negative input also yields 1 because the loop never runs.
		int result = 1;
		for (; i - 1 >= 0; i--)
		{
			result *= i;
		}

		return result;
	}

	/// <summary>
	/// X座標 を カメラで見たときに指定以上の角度がつかないようにする、Y座標は等分で座標を設定する。
	/// </summary>
	/// <param name="points"></param>
	/// <param name="maxAngle"></param>
	public static void SetBezierPosLimitAngle(ref List<Vector3> points, float maxAngle = 155)
	{
		// Points are compared in the battle camera's screen space, with sp and pa carrying the
		// previous projected point and segment heading. At least one point is required.
		Vector3 sp = SQ_BattleCtrl.Instance.BattleCamera.TargetCamera.WorldToScreenPoint(points[0]);
		float pa = 0;

		bool isOver = false;

		for (int i = 1; i < points.Count; i++)
		{
			Vector3 ep = SQ_BattleCtrl.Instance.BattleCamera.TargetCamera.WorldToScreenPoint(points[i]);
			float a = Mathf.Atan2(ep.y - sp.y, ep.x - sp.x);
			if (i > 1)
			{
				// The turn between consecutive headings is wrapped into (-π, π], so a heading that
				// crosses ±π is not read as a near full turn.
				float aa = (a - pa);
				for (; aa < Mathf.PI; aa += Mathf.PI * 2) ;
				for (; aa > Mathf.PI; aa -= Mathf.PI * 2) ;

				if (Mathf.Abs(aa * Mathf.Rad2Deg) > maxAngle)
				{
					isOver = true;
					break;
				}
			}

			sp = ep;
			pa = a;
		}

		//角度が急になるようであればX座標も等分に割り振る
		if (isOver)
		{
			// If any turn exceeds maxAngle degrees, every interior point is moved onto the
			// straight line from first to last, evenly spaced, with all coordinates replaced; the
			// endpoints stay. Example: with 5 points, point 2 becomes the midpoint.
			for (int i = 1; i < points.Count - 1; i++)
			{
				points[i] = (points[0])
					+ (
						((float)i / (points.Count - 1))
						* (
							points[points.Count - 1] - points[0]
						)
					);
			}
		}
	}

	private Vector3 GetAndUpdateSpeedBonePos(float deltTime, SkeletonAnimation boneAnim, string param, Vector3 offset)
	{
		// Returns the velocity that reaches anchor + offset + scaled bone position within
		// deltTime. The anchor is m_BoneMoveAnimCenterPos for this character's own Anim and the
		// animation's transform otherwise. Example: zero anchor and offset, bone at (2,1), scale
		// 1, character at (1,0,0) and deltTime 0.02 give (50,50,0). A deltTime of zero or less
		// returns zero.
		if (deltTime > 0)
		{
			Vector3 speed;
			// The bone is looked up by name only while m_AttachParentBone is null, and once found
			// it is reused regardless of param or boneAnim. A missing bone gives zero speed and
			// the lookup repeats on the next call.
			if (m_AttachParentBone == null)
			{
				m_AttachParentBone = boneAnim.Skeleton.Bones.Find(x => (x.Data.name == param));

				if (m_AttachParentBone != null)
				{
					//bug fix
					speed = new Vector3(m_AttachParentBone.WorldX * boneAnim.transform.lossyScale.x, m_AttachParentBone.WorldY * boneAnim.transform.lossyScale.y, 0f);
					// The first result is scaled and turned into an offset from this character,
					// the same as later calls.
					if (float.IsNaN(speed.x))
					{
						speed.x = 0f;
					}
					if (float.IsNaN(speed.y))
					{
						speed.y = 0f;
					}
					speed = ((boneAnim == Anim) ? m_BoneMoveAnimCenterPos : boneAnim.transform.position) + offset + speed - this.transform.position;
				}
				else
				{
					speed = Vector3.zero;
				}
			}
			else
			{
				Vector3 pos = new Vector3(m_AttachParentBone.WorldX * boneAnim.transform.lossyScale.x, m_AttachParentBone.WorldY * boneAnim.transform.lossyScale.y, 0f);

				// バグ対応（Y座標がNaNにならないか）
				if (float.IsNaN(pos.x))
				{
					pos.x = 0f;
				}
				if (float.IsNaN(pos.y))
				{
					pos.y = 0f;
				}

				if (boneAnim == Anim)
				{
					speed = m_BoneMoveAnimCenterPos + offset + pos - this.transform.position;
				}
				else
				{
					speed = boneAnim.transform.position + offset + pos - this.transform.position;
				}
			}
			speed /= deltTime;
			return speed;
		}

		return Vector3.zero;
	}

	/// <summary>
	/// こっちのアップデートは物理演算と干渉しないようLateで処理したい
	/// </summary>
	private void LateUpdateMove()
	{
		if (m_BattleMoveData == null)
		{
			return;
		}

		if (GameDeltaTime <= 0)
		{
			return;
		}

		if (IsBoneTrace)
		{

			// Only the three attach types recompute m_Speed; other types keep it.
			// ATTACH_PARENT_BONE follows the parent object's BattleCharacterBase animation, so it
			// needs such a parent. The END_Y type ignores the XYZ offset.
			if (m_BattleMoveData.MoveType == BattleDefine.BattleMoveType.ATTACH_PARENT_BONE)
			{
				m_Speed = GetAndUpdateSpeedBonePos(GameDeltaTime, this.transform.parent.GetComponent<BattleCharacterBase>().Anim, m_BattleMoveData.MoveParam, m_BattleMoveData.XYZ);
			}
			else if (m_BattleMoveData.MoveType == BattleDefine.BattleMoveType.ATTACH_POSITION_BONE)
			{
				m_Speed = GetAndUpdateSpeedBonePos(GameDeltaTime, this.Anim, m_BattleMoveData.MoveParam, m_BattleMoveData.XYZ);
			}
			else if (m_BattleMoveData.MoveType == BattleDefine.BattleMoveType.ATTACH_POSITION_BONE_END_Y)
			{
				m_Speed = GetAndUpdateSpeedBonePos(GameDeltaTime, this.Anim, m_BattleMoveData.MoveParam, Vector3.zero);
			}

			//壁当たりしているなら過去を取ってくる
			Vector3 predict = transform.position + m_Speed * GameDeltaTime;
			bool isHit = false;

			// predict holds the raw bone-following position. m_Speed is replaced by the scaled
			// speed; the attach types rebuild it from the bone each frame, so the scaling does not
			// compound there.
			isHit = CheckUpdateSpdVector(m_Speed, out m_Speed);

			//壁当たり
			Vector3 resPredict = transform.position + m_Speed * GameDeltaTime;

			if (BodyCollider != null)
			{
				isHit |= BodyCollider.UpdateWallHit(this.transform.position, resPredict, out resPredict, true);
			}

			// With no scaling and no wall hit, the second SetPos argument is zero; otherwise it
			// carries the gap between the adjusted and the raw position.
			if (!isHit)
			{
				SetPos(resPredict, Vector3.zero);
			}
			else
			{
				//スロー関係で倍速になる(max2倍)ので壁当たりの時は、速度を打ち消すように補正
				SetPos(resPredict, resPredict - predict);
			}
		}
	}

	/// <summary>
	/// 速度変更関係をチェック
	/// </summary>
	/// <param name="spd"></param>
	/// <param name="resSpd"></param>
	/// <returns></returns>
	private bool CheckUpdateSpdVector(Vector3 spd, out Vector3 resSpd)
	{
		bool isSpeedUp = false;
		// The slow buff scales x and z only on the ground, outside switch-in and events, and while
		// game time runs; y is never scaled. The return is true whenever any factor applied,
		// slowing included. Example: slow 0.5 with adhesion 0.8 scales x and z by 0.4.
		if (Buff != null && !IsAir && !IsSwitchIn && !SQ_BattleCtrl.Instance.IsEvent && SQ_BattleCtrl.Instance.GameDeltTime > 0f)
		{
			//スロー
			float moveSpdMul = Buff.GetBuffParamMul(BATTLE_CONST.BUFF_ID.SLOW);
			if (moveSpdMul != 1)
			{
				spd.x *= moveSpdMul;
				spd.z *= moveSpdMul;
				isSpeedUp = true;
			}
		}

		//アドヒージョン
		if (BodyCollider != null && !Mathf.Approximately(BodyCollider.AdhesionSum, 1f) && IsCommon && !IsAir && !IsSwitchIn)
		{
			// Adhesion applies only when IsCommon is set, on the ground and outside switch-in, and
			// is skipped when its sum is about 1.
			spd.x *= BodyCollider.AdhesionSum;
			spd.z *= BodyCollider.AdhesionSum;
			isSpeedUp = true;
		}

		resSpd = spd;

		return isSpeedUp;
	}

	/// <summary>
	/// 戻り判定をチェック
	/// </summary>
	/// <returns></returns>
	private bool CheckUpdateRetrun()
	{
		if (this.BattleMoveData != null)
		{
			switch (this.BattleMoveData.Return)
			{
				case BattleDefine.RETURN_TYPE.ANY_TIME_MOVE:
					// Own movement decides first. If the speed direction's sideways part exceeds
					// 0.125 of its unit vector, moving against MoveSign counts as a return. Only
					// otherwise is the stick input tested the same way.
					if (Mathf.Abs(m_Speed.normalized.x) > 0.125f)
					{
						return ((this.MoveSign * m_Speed.x) < 0f);
					}
					else if (Mathf.Abs(m_Input.StickInput.normalized.x) > 0.125f)
					{
						return ((this.MoveSign * m_Input.StickInput.x) < 0f);
					}

					break;

				case BattleDefine.RETURN_TYPE.PARENT_ANGLE:
					BattleCharacterBase rootParentChara = this.RootParent;
					if (rootParentChara != null
						&& (this.IsLeft != rootParentChara.IsLeft)
						)
					{//親の向きが違う事を条件にしておく
						return true;
					}
					break;

				case BattleDefine.RETURN_TYPE.ANY_AI_TARGET:
					BattleEnemy enemyChr = this as BattleEnemy;
					if (enemyChr != null)
					{
						BattleCharacterBase targetChr = enemyChr.m_AiTarget;
						if (targetChr != null)
						{
							// True when the AI target lies behind the facing. Example: MoveSign
							// +1, self at x 5 and target at x 3 give 3 − 5 < 0, so a return.
							// Non-enemies and enemies without a target return false.
							if ((this.MoveSign * (targetChr.transform.position.x - transform.position.x)) < 0f)
							{
								return true;
							}
						}
					}
					break;

				default:
					break;
			}
		}

		return false;
	}

	private void InitRot()
	{
		List<Transform> shfts = new List<Transform>();
		if (m_Anim != null)
		{
			shfts.Add(m_Anim.transform);
		}
		if (m_EffectAnim != null)
		{
			shfts.Add(m_EffectAnim.transform);
		}
		BattleMasterData[] masters = this.AllMaster;

		if (m_BattleMaster != null)
		{
			for (int i = 0; i < masters.Length; i++)
			{
				// Each helper is created at most once, as soon as any master data asks for
				// rotation or shift.
				if (m_AnimParentRot == null
					&& masters[i].m_BattleRot.IsRot)
				{
					m_AnimParentRot = new BattleEventObjectRot();
					m_AnimParentRot.Init(m_AnimParent);
				}

				if (m_AnimShift == null
					&& masters[i].m_BattleRot.IsShift)
				{
					// When the animation parent is a separate transform, an inverse shifter on it
					// is also created, which StartRotData moves by minus the offset the children
					// get.
					if (m_AnimParent != this.transform)
					{
						m_AnimShiftInv = new BattleEventObjectShift();
						m_AnimShiftInv.Init(new Transform[] { m_AnimParent });

						m_AnimShift = new BattleEventObjectShift();
						m_AnimShift.Init(shfts.ToArray());
					}
					else
					{
						m_AnimShift = new BattleEventObjectShift();
						m_AnimShift.Init(shfts.ToArray());
					}
				}
			} // for
		}
	}

	private void StartRotData(BattleRotData oldRotData, BattleRotData rotData)
	{
		m_BattleRotData = rotData;

		// Work happens only when the data object changes by reference, so passing the same data
		// again does not restart the rotation.
		if (oldRotData != m_BattleRotData)
		{
			float currentTime = 0f;
			// With the same Id, the old EndTime counts as time already elapsed, so the rotation
			// finishes in the remaining RotTime − EndTime.
			if (oldRotData != null && m_BattleRotData != null && oldRotData.Id == m_BattleRotData.Id)
			{
				currentTime = oldRotData.EndTime;
			}

			if (m_BattleRotData != null)
			{
				// スピード方向依存
				float basisAngle = 0f;
				// The base z angle comes from m_Speed's screen direction, or with IsNoResetAngle
				// from the current rotation; otherwise it is 0.
				if (m_BattleRotData.IsSpeedAngle)
				{
					basisAngle = BattleUtili.GetScreenAngle(
						this.transform.position,
						this.transform.position + m_Speed.normalized,
						this.MoveSign, 180f, this.m_AnimParent != this.transform
					) + m_BattleRotData.AngleZ;
				}
				else if (m_BattleRotData.IsNoResetAngle && m_AnimParentRot != null)
				{
					basisAngle = m_AnimParentRot.CurrentRot.z;
				}

				// SHFT_ROT_SHIFT also shifts the inverse parent and SHFT_ROT leaves it alone;
				// other rotation types change nothing.
				switch (m_BattleRotData.RotType)
				{
					case BattleRotData.ROT_TYPE.SHFT_ROT_SHIFT:
						if (m_AnimShift != null)
						{
							m_AnimShift.ShiftToUpdate(m_BattleRotData.Offset, 0f, 1f);
						}
						if (m_AnimParentRot != null)
						{
							m_AnimParentRot.RotateToUpdate(new Vector3(m_BattleRotData.AngleX, m_BattleRotData.AngleY, m_BattleRotData.AngleZ + basisAngle), m_BattleRotData.RotTime - currentTime, 1f);
						}
						if (m_AnimShiftInv != null)
						{
							m_AnimShiftInv.ShiftToUpdate(-m_BattleRotData.Offset, 0f, 1f);
						}
						break;

					case BattleRotData.ROT_TYPE.SHFT_ROT:
						if (m_AnimShift != null)
						{
							m_AnimShift.ShiftToUpdate(m_BattleRotData.Offset, 0f, 1f);
						}
						if (m_AnimParentRot != null)
						{
							m_AnimParentRot.RotateToUpdate(new Vector3(m_BattleRotData.AngleX, m_BattleRotData.AngleY, m_BattleRotData.AngleZ + basisAngle), m_BattleRotData.RotTime - currentTime, 1f);
						}
						break;
				}
			}
			else
			{
				// Clearing the data resets the rotation and both shifts to zero.
				if (m_AnimShift != null)
				{
					m_AnimShift.Set(Vector3.zero);
				}
				if (m_AnimParentRot != null)
				{
					m_AnimParentRot.SetRotate(Vector3.zero);
				}

				if (m_AnimShiftInv != null)
				{
					m_AnimShiftInv.Set(Vector3.zero);
				}
			}
		}
	}

	private void UpdateRot(float deltaTime)
	{
		if (m_AnimParentRot != null)
		{
			m_AnimParentRot.UpdateManual(deltaTime);

			// For speed-angle data the target rotation is reissued every frame with zero duration,
			// so the parent tracks the current m_Speed direction.
			if (m_BattleRotData != null
				&& m_BattleRotData.IsSpeedAngle)
			{
				Vector3 rot = Vector3.zero;

				// スピード方向依存
				rot.x = m_BattleRotData.AngleX;
				rot.y = m_BattleRotData.AngleY;
				rot.z = BattleUtili.GetScreenAngle(
					this.transform.position,
					this.transform.position + m_Speed.normalized,
					this.MoveSign, 180f, this.m_AnimParent != this.transform
				) + m_BattleRotData.AngleZ;

				m_AnimParentRot.RotateToUpdate(rot, 0f, 1f);
			}
		}

		if (m_AnimShift != null)
		{
			m_AnimShift.UpdateManual(deltaTime);
		}
		if (m_AnimShiftInv != null)
		{
			m_AnimShiftInv.UpdateManual(deltaTime);
		}
	}
}
