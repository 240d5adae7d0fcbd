/*
 * Wraps the per-character rot master rows and finds the row in effect for an animation id at a
 * given elapsed time. Load filters the master table by character ids and sets the IsRot and
 * IsShift flags as it goes. Get scans the rows in the order SelectRows returned them, and it
 * reuses the caller's previous row while that row still covers the time.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 個々のアニメの向き・ずらしの振る舞い
/// </summary>
public class BattleRotData
{
	/// <summary>type の一の位</summary>
	public enum ROT_TYPE
	{
		NON = 0,
		SHFT_ROT = 1,
		SHFT_ROT_SHIFT = 2,
	}

	private rot_VO rot_VO;

	public BattleRotData(rot_VO vo)
	{
		rot_VO = vo;
	}

	public int Id { get { return rot_VO.id; } }
	public float EndTime { get { return rot_VO.end_time; } }
	/// <summary>回転にかける時間（行の有効時間）</summary>
	public float RotTime { get { return Mathf.Max(rot_VO.end_time, 0f); } }
	/// <summary>
	/// The ones digit of type picks the mode and the tens digit picks one extra behaviour; e.g.
	/// type 21 gives SHFT_ROT with no angle reset. Because there is a single tens digit,
	/// speed-angle and no-reset can never both be set.
	/// </summary>
	public ROT_TYPE RotType { get { return (ROT_TYPE)(rot_VO.type % 10); } }
	/// <summary>type の十の位 1: スピード方向依存</summary>
	public bool IsSpeedAngle { get { return rot_VO.type / 10 % 10 == 1; } }
	/// <summary>type の十の位 2: 角度を戻さずに続ける</summary>
	public bool IsNoResetAngle { get { return rot_VO.type / 10 % 10 == 2; } }
	public float AngleX { get { return rot_VO.angle_x; } }
	public float AngleY { get { return rot_VO.angle_y; } }
	public float AngleZ { get { return rot_VO.angle_z; } }
	public Vector3 Offset { get { return new Vector3(rot_VO.x, rot_VO.y, rot_VO.z); } }
}

/// <summary>
/// キャラのアニメ向き行を id と経過時間で引く
/// </summary>
public class BattleRot
{
	private List<BattleRotData> Datas;

	/// <summary>回転する行があるか</summary>
	public bool IsRot { get; private set; }
	/// <summary>ずらす行があるか</summary>
	public bool IsShift { get; private set; }

	public void Load(string[] character_ids)
	{
		rot_VOs vos = rot_Proxy.Get_rot_VOs();
		if (vos == null)
		{
			BaseDebug basedebug = new BaseDebug();
			basedebug.LogError("BattleRotの読み込みに失敗しました。");
		}
		Datas = new List<BattleRotData>();
		foreach (rot_VO vo in BattleMasterData.SelectRows(vos.elements, character_ids, x => x.chara_id, x => x.id))
		{
			BattleRotData data = new BattleRotData(vo);
			Datas.Add(data);
			// The flags are OR-ed, so one matching row is enough to set each flag, and a later
			// Load does not clear a flag that is already true.
			IsRot |= data.RotType != BattleRotData.ROT_TYPE.NON;
			IsShift |= data.RotType == BattleRotData.ROT_TYPE.SHFT_ROT_SHIFT || data.RotType == BattleRotData.ROT_TYPE.SHFT_ROT;
		}
	}

	public BattleRotData Get(int id, float time, BattleRotData beforeData)
	{
		// Fast path that skips the scan. The previous row is kept while its id matches and the
		// time has not passed its EndTime, or while its EndTime is the master's infinite marker.
		if (beforeData != null && beforeData.Id == id && (beforeData.EndTime == BattleDefine.Define.MASTER_INF_END_TIME || time <= beforeData.EndTime))
		{
			return beforeData;
		}
		for (int i = 0; i < Datas.Count; ++i)
		{
			BattleRotData data = Datas[i];
			// The first row in list order wins. With rows for one id ending at 1.0 and 3.0, a time
			// of 0.5 returns the 1.0 row and a time of 2.0 returns the 3.0 row.
			if (data.Id == id && (data.EndTime == BattleDefine.Define.MASTER_INF_END_TIME || time <= data.EndTime))
			{
				return data;
			}
		}
		// Null when no row for this id covers the time, e.g. after the last finite end time.
		return null;
	}
}
