/*
 * Wraps move master rows for the given characters: BattleMoveData decodes one row's packed shape
 * code, pass-through bits and end time, and BattleMove looks rows up by id and elapsed time,
 * chaining rows of the same id into a timeline. Damage-linked end times let a row last as long as
 * the current damage time.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 個々の移動の振る舞い
/// </summary>
public class BattleMoveData
{
	/// <summary>through 列のビット</summary>
	public enum THROUGH
	{
		CHARACTER = 1,
		WALL = 2,
		OUTER_WALL = 4,
		GROUND = 8,
		OUTER_WALL_HIT_WITH_BODY_SIZE = 16,
	}

	public move_VO move_VO { get; private set; }
	public BattleShape Shape;
	public BattleParamCtrl MoveParamCtrl { get; private set; }
	public int OldTerritoryId;
	public int NewTerritoryId;

	public BattleMoveData(move_VO vo)
	{
		move_VO = vo;
		// shape_type packs several fields; the remainder after HOMING_TARGET_TYPE_OFFSET is the
		// shape itself.
		BattleDefine.ATTACK_SHAPE shapeType = (BattleDefine.ATTACK_SHAPE)(vo.shape_type % (int)BattleDefine.ATTACK_SHAPE.HOMING_TARGET_TYPE_OFFSET);
		if (shapeType == BattleDefine.ATTACK_SHAPE.CENTER_RECT3D || shapeType == BattleDefine.ATTACK_SHAPE.CENTER_CIRCLE3D)
		{
			// The two centered 3D shapes take three offsets and three sizes; the others take the x
			// offset and the x and z sizes.
			Shape = new BattleShape(shapeType, vo.shape_x, vo.shape_y, vo.shape_z, vo.size_x, vo.size_y, vo.size_z);
		}
		else
		{
			Shape = new BattleShape(shapeType, vo.shape_x, vo.size_x, vo.size_z);
		}
		MoveParamCtrl = new BattleParamCtrl();
		MoveParamCtrl.Init(vo.param);
	}

	/// <summary>shape_type の HOMING_TARGET_ORDER_OFFSET の位（何番目の対象を狙うか）</summary>
	public int TargetOrder { get { return move_VO.shape_type / (int)BattleDefine.ATTACK_SHAPE.HOMING_TARGET_ORDER_OFFSET % 100; } }
	/// <summary>shape_type の HOMING_TARGET_TYPE_OFFSET の位（並べ方）</summary>
	public int TargetOrderType { get { return move_VO.shape_type / (int)BattleDefine.ATTACK_SHAPE.HOMING_TARGET_TYPE_OFFSET % 10; } }
	public int Id { get { return move_VO.id; } }
	public float EndTime { get { return move_VO.end_time; } }
	public float X { get { return move_VO.x; } }
	public float Y { get { return move_VO.y; } }
	public float Z { get { return move_VO.z; } }
	public Vector3 XYZ { get { return new Vector3(move_VO.x, move_VO.y, move_VO.z); } }
	public BattleDefine.BattleMoveType MoveType { get { return (BattleDefine.BattleMoveType)move_VO.type; } }
	public string MoveParam { get { return move_VO.param; } }
	public BattleDefine.RETURN_TYPE Return { get { return (BattleDefine.RETURN_TYPE)move_VO.return_type; } }
	/// <summary>ホーミング先で振り返る（相手の正面側を狙わない）</summary>
	public bool IsHomingReturn { get { return Return == BattleDefine.RETURN_TYPE.START_HORMING_TARGET; } }

	/// <summary>
	/// through is a bit set; for example 5 lets the move pass characters and the outer wall.
	/// </summary>
	public bool IsCharacterThrough { get { return (move_VO.through & (int)THROUGH.CHARACTER) != 0; } }
	public bool IsWallThrough { get { return (move_VO.through & (int)THROUGH.WALL) != 0; } }
	public bool IsOuterWallThrough { get { return (move_VO.through & (int)THROUGH.OUTER_WALL) != 0; } }
	public bool IsGroundThrough { get { return (move_VO.through & (int)THROUGH.GROUND) != 0; } }
	public bool IsOuterWallHitWithBodySize { get { return (move_VO.through & (int)THROUGH.OUTER_WALL_HIT_WITH_BODY_SIZE) != 0; } }

	public bool IsBoneTrace
	{
		get
		{
			// Any of the three bone-attach move types counts as bone tracing.
			return MoveType == BattleDefine.BattleMoveType.ATTACH_PARENT_BONE || MoveType == BattleDefine.BattleMoveType.ATTACH_POSITION_BONE || MoveType == BattleDefine.BattleMoveType.ATTACH_POSITION_BONE_END_Y;
		}
	}

	public float TryGetFloatParam(int index, float defaultParam)
	{
		return MoveParamCtrl.TryGetFloatParam(index, defaultParam);
	}

	public string TryGetStringParam(int index, string defaultParam)
	{
		return MoveParamCtrl.TryGetStringParam(index, defaultParam);
	}

	/// <summary>
	/// 終了時間。-1 は無限、-2～-5 はダメージ時間（移動開始時間からの長さ）。
	/// </summary>
	public float GetEndTime(float damageTime, float damageTimeRevGround, float damageTimeRevAir, float damageTimeRevUpper, float moveStartTime, BattleCharacterBase chara)
	{
		float endTime = move_VO.end_time;
		// Damage-based ends are an offset from moveStartTime; any other value, endless included,
		// is returned as is. Example: start 0.4 and damage time 0.5 give 0.9.
		if (endTime == BattleDefine.Define.MASTER_DAMAGE_END_TIME)
		{
			return moveStartTime + damageTime;
		}
		if (endTime == BattleDefine.Define.MASTER_DAMAGE_END_TIME_GROUND)
		{
			return moveStartTime + damageTimeRevGround;
		}
		if (endTime == BattleDefine.Define.MASTER_DAMAGE_END_TIME_AIR)
		{
			return moveStartTime + damageTimeRevAir;
		}
		if (endTime == BattleDefine.Define.MASTER_DAMAGE_END_TIME_UPPER)
		{
			return moveStartTime + damageTimeRevUpper;
		}
		return endTime;
	}
}

/// <summary>
/// キャラの移動行を id と経過時間で引く
/// </summary>
public class BattleMove
{
	private List<BattleMoveData> Datas;

	public void Load(string[] character_ids)
	{
		move_VOs vos = move_Proxy.Get_move_VOs();
		if (vos == null)
		{
			BaseDebug basedebug = new BaseDebug();
			basedebug.LogError("BattleMoveの読み込みに失敗しました。");
		}
		Datas = new List<BattleMoveData>();
		foreach (move_VO vo in BattleMasterData.SelectRows(vos.elements, character_ids, x => x.chara_id, x => x.id))
		{
			Datas.Add(new BattleMoveData(vo));
		}
	}

	public BattleMoveData Get(int id, float time, float damageTime, float damageTimeRevGround, float damageTimeRevAir, float damageTimeRevUpper, float moveStartTime, BattleCharacterBase chara)
	{
		// Start of the current row: 0 for the first row of this id, then the previous row's end.
		float startTime = 0f;
		for (int i = 0; i < Datas.Count; ++i)
		{
			BattleMoveData data = Datas[i];
			if (data.Id != id)
			{
				continue;
			}
			// Damage-based ends are measured from startTime, not from the moveStartTime argument.
			// Example: an id 7 row ending at 0.3, then a damage-timed row with damageTime 0.5, end
			// at 0.3 and 0.8; time 0.6 returns the second row.
			float endTime = data.GetEndTime(damageTime, damageTimeRevGround, damageTimeRevAir, damageTimeRevUpper, startTime, chara);
			if (endTime == BattleDefine.Define.MASTER_INF_END_TIME || time <= endTime)
			{
				return data;
			}
			startTime = endTime;
		}
		// Null when time is past every row of this id, or the id has no rows.
		return null;
	}

	/// <summary>同じ id の次の行</summary>
	public BattleMoveData GetNext(BattleMoveData data)
	{
		// Found by reference; a row not in this table gives null.
		int index = Datas.IndexOf(data);
		if (index < 0)
		{
			return null;
		}
		for (int i = index + 1; i < Datas.Count; ++i)
		{
			// The next row with the same id, skipping rows of other ids.
			if (Datas[i].Id == data.Id)
			{
				return Datas[i];
			}
		}
		return null;
	}
}
