/*
 * Reads the character effect master rows. BattleEffectData wraps one effect_VO and splits its
 * float type into a kind (integer part) and a sub action (first decimal). It also turns the loose
 * fields into vectors and a colour. BattleEffect.Load keeps the rows selected for the given
 * characters. GetDatas looks rows up by id and elapsed time through BattleMasterData.GetDatas,
 * passing a list that persists between calls.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 個々のエフェクトの振る舞い。type の整数部が種類、小数第1位が付加動作。
/// </summary>
public class BattleEffectData
{
	public enum KIND
	{
		EFFECT,
		CHILD,
		ANIM_CHILD,
		ANIM_SPINE_CHILD,
		TARGET_CHILD,
		ATTACK_TARGET_CHILD,
		BULLET,
		CAMERA,
		GIMMICK,
		CUT_IN,
		SUPER_CUT_IN,
		BREAK_CUT_IN,
		BREAK_CUT_IN1,
		BREAK_CUT_IN2,
		SIGN_CUT_IN,
		TRAP,
		SHADOW_AVATER,
		FAKE_CLONE,
		VIB,
		SPECIFY_TIME_EFFECT,
		SPECIFY_NO_SCALE_TIME_EFFECT,
		GROUND_EFFECT,
		TARGET_POS,
		MOVE_END_POS,
		SPINE_BONE_POS,
		CENTER_Z_BASE_EFFECT,
		RANDOM_CANNON,
		BREAKABLE_BOX,
		LAST_SPECIFY_TIME_EFFECT_POS,
		SPINE_EFFECT,
		BONE_TRACE_EFFECT
	}

	public enum SUB
	{
		NON,
		ATTACK_TARGET_CHILD,
		COPY_PARENT_ANIM,
		REVERSE_REGION,
		END_WITH_PARENT_ATTACK,
		END_WITH_PARENT_DAMAGE,
		END_WITH_ROOT_PARENT_DAMAGE,
		CHILD_EFFECT_TO_WORLD,
		ALL_CHILD_EFFECT_TO_WORLD,
		SPEED_ANGLE
	}

	private effect_VO effect_VO;

	public BattleEffectData(effect_VO vo, int index)
	{
		effect_VO = vo;
		Index = index;
	}

	/// <summary>キャラのエフェクト行の中での番号</summary>
	public int Index { get; private set; }

	/// <summary>
	/// The integer part indexes KIND. Example: type 6.2 becomes 6, which is BULLET.
	/// </summary>
	public KIND Kind { get { return (KIND)(int)effect_VO.type; } }
	/// <summary>
	/// The fraction is scaled by 10 and rounded, which absorbs float error. Example: 6.2 gives
	/// 0.2000003 × 10, which rounds to 2, COPY_PARENT_ANIM.
	/// </summary>
	public SUB Sub { get { return (SUB)Mathf.RoundToInt((effect_VO.type - (int)effect_VO.type) * 10f); } }

	public int Id { get { return effect_VO.id; } }
	public float EndTime { get { return effect_VO.end_time; } }
	/// <summary>
	/// Null whenever StringExtension.IsNullOrNullStringOrEmpty accepts effect_id, so callers need
	/// only test for null.
	/// </summary>
	public string EffectId { get { return StringExtension.IsNullOrNullStringOrEmpty(effect_VO.effect_id) ? null : effect_VO.effect_id; } }
	public string EffectParam { get { return effect_VO.effect_param; } }
	public string AnimeId { get { return effect_VO.anime_id; } }
	public float AnimeSpeed { get { return effect_VO.anime_speed; } }
	public float AnimeOffsetTime { get { return effect_VO.offset_time; } }
	public float AnimeTime { get { return effect_VO.anime_time; } }
	public BattleDefine.EFFECT_TURN_TYPE TurnType { get { return (BattleDefine.EFFECT_TURN_TYPE)effect_VO.turn_type; } }
	public int StartMode { get { return effect_VO.start_mode; } }
	/// <summary>start_mode を候補表の基準としてランダムに選ぶ（100の倍数でない時）</summary>
	public bool IsRandomStartMode { get { return effect_VO.start_mode >= 100 && effect_VO.start_mode % 100 != 0; } }
	public Vector3 Offset { get { return new Vector3(effect_VO.x, effect_VO.y, effect_VO.z); } }
	public Vector3 Angle { get { return new Vector3(effect_VO.angle_x, effect_VO.angle_y, effect_VO.angle_z); } }
	public Vector3 Scale { get { return new Vector3(effect_VO.scale_x, effect_VO.scale_y, effect_VO.scale_z); } }
	public Color Color { get { return new Color(effect_VO.color_r, effect_VO.color_g, effect_VO.color_b, effect_VO.color_a); } }

	public bool IsEffect { get { return Kind == KIND.EFFECT; } }
	public bool IsChild { get { return Kind == KIND.CHILD; } }
	public bool IsAnimChild { get { return Kind == KIND.ANIM_CHILD; } }
	public bool IsAnimSpineChild { get { return Kind == KIND.ANIM_SPINE_CHILD; } }
	public bool IsTargetChild { get { return Kind == KIND.TARGET_CHILD; } }
	/// <summary>
	/// True for kind ATTACK_TARGET_CHILD, or for any kind with sub 1; type 0.1 is an EFFECT that
	/// also counts.
	/// </summary>
	public bool IsAttackTargetChild { get { return Kind == KIND.ATTACK_TARGET_CHILD || Sub == SUB.ATTACK_TARGET_CHILD; } }
	public bool IsBullet { get { return Kind == KIND.BULLET; } }
	public bool IsCamera { get { return Kind == KIND.CAMERA; } }
	public bool IsGimmick { get { return Kind == KIND.GIMMICK; } }
	/// <summary>
	/// Covers six kinds: CUT_IN, SUPER_CUT_IN, SIGN_CUT_IN and the three break cut-ins.
	/// </summary>
	public bool IsCutIn { get { return Kind == KIND.CUT_IN || Kind == KIND.SUPER_CUT_IN || Kind == KIND.SIGN_CUT_IN || IsBreakCutIn; } }
	public bool IsSuperCutIn { get { return Kind == KIND.SUPER_CUT_IN; } }
	public bool IsBreakCutIn { get { return Kind == KIND.BREAK_CUT_IN || Kind == KIND.BREAK_CUT_IN1 || Kind == KIND.BREAK_CUT_IN2; } }
	public bool IsBreakCutIn1 { get { return Kind == KIND.BREAK_CUT_IN1; } }
	public bool IsBreakCutIn2 { get { return Kind == KIND.BREAK_CUT_IN2; } }
	public bool IsSignCutIn { get { return Kind == KIND.SIGN_CUT_IN; } }
	public bool IsTrap { get { return Kind == KIND.TRAP; } }
	public bool IsShadowAvater { get { return Kind == KIND.SHADOW_AVATER; } }
	public bool IsFakeClone { get { return Kind == KIND.FAKE_CLONE; } }
	public bool IsVib { get { return Kind == KIND.VIB; } }
	public bool IsSpecifyTimeEffect { get { return Kind == KIND.SPECIFY_TIME_EFFECT; } }
	public bool IsSpecifyNoScaleTimeEffect { get { return Kind == KIND.SPECIFY_NO_SCALE_TIME_EFFECT; } }
	public bool IsGroundEffect { get { return Kind == KIND.GROUND_EFFECT; } }
	public bool IsTargetPos { get { return Kind == KIND.TARGET_POS; } }
	public bool IsMoveEndPos { get { return Kind == KIND.MOVE_END_POS; } }
	public bool IsSpineBonePos { get { return Kind == KIND.SPINE_BONE_POS; } }
	public bool IsCenterZBaseEffect { get { return Kind == KIND.CENTER_Z_BASE_EFFECT; } }
	public bool IsRandomCannon { get { return Kind == KIND.RANDOM_CANNON; } }
	public bool IsBreakableBox { get { return Kind == KIND.BREAKABLE_BOX; } }
	public bool IsLastSpecifyTimeEffectPos { get { return Kind == KIND.LAST_SPECIFY_TIME_EFFECT_POS; } }
	public bool IsSpineEffect { get { return Kind == KIND.SPINE_EFFECT; } }
	public bool IsBoneTraceEffect { get { return Kind == KIND.BONE_TRACE_EFFECT; } }
	public bool IsCopyParentAnim { get { return Sub == SUB.COPY_PARENT_ANIM; } }
	public bool IsReverseRegion { get { return Sub == SUB.REVERSE_REGION; } }
	public bool IsEndWithParentAttack { get { return Sub == SUB.END_WITH_PARENT_ATTACK; } }
	public bool IsEndWithParentDamage { get { return Sub == SUB.END_WITH_PARENT_DAMAGE; } }
	public bool IsEndWithRootParentDamage { get { return Sub == SUB.END_WITH_ROOT_PARENT_DAMAGE; } }
	public bool IsChildEffectToWorld { get { return Sub == SUB.CHILD_EFFECT_TO_WORLD; } }
	public bool IsAllChildEffectToWorld { get { return Sub == SUB.ALL_CHILD_EFFECT_TO_WORLD; } }
	public bool IsSpeedAngle { get { return Sub == SUB.SPEED_ANGLE; } }
	/// <summary>カットインでは小数第1位の 4 がフェードイン開始で時間停止を解く、5 が時間停止</summary>
	public bool IsCutInFadeStart { get { return IsCutIn && Sub == SUB.END_WITH_PARENT_ATTACK; } }
	/// <summary>
	/// True for sub 4 as well as 5, so a sub-4 cut-in counts as both a fade start and a time stop.
	/// </summary>
	public bool IsCutInTimeStop { get { return IsCutIn && (Sub == SUB.END_WITH_PARENT_DAMAGE || Sub == SUB.END_WITH_PARENT_ATTACK); } }
}

/// <summary>
/// キャラのエフェクト行を id と経過時間で引く
/// </summary>
public class BattleEffect
{
	/// <summary>
	/// Null until Load runs.
	/// </summary>
	private List<BattleEffectData> Datas;
	/// <summary>
	/// The same list goes to every BattleMasterData.GetDatas call, so it persists between lookups.
	/// </summary>
	private List<BattleEffectData> m_LastDataChache = new List<BattleEffectData>();

	public void Load(string[] character_ids)
	{
		effect_VOs vos = effect_Proxy.Get_effect_VOs();
		if (vos == null)
		{
			BaseDebug basedebug = new BaseDebug();
			basedebug.LogError("BattleEffectの読み込みに失敗しました。");
		}
		Datas = new List<BattleEffectData>();
		foreach (effect_VO vo in BattleMasterData.SelectRows(vos.elements, character_ids, x => x.chara_id, x => x.id))
		{
			// Datas.Count is read before Add, so Index is 0-based in the order SelectRows yields
			// the rows.
			Datas.Add(new BattleEffectData(vo, Datas.Count));
		}
	}

	public List<BattleEffectData> GetDatas(int id, float time, BattleEffectData beforeData = null)
	{
		// beforeData is passed through to BattleMasterData.GetDatas and defaults to null.
		return BattleMasterData.GetDatas(Datas, m_LastDataChache, id, time, beforeData, x => x.Id, x => x.EndTime);
	}

	public List<BattleEffectData> GetAll()
	{
		// Returns the live list, not a copy, and null before Load.
		return Datas;
	}
}
