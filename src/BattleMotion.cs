/*
 * Wraps motion master rows for the given characters and looks them up by motion id and elapsed
 * time; BattleMotionData exposes one row's columns and its parsed invalid parameters.
 */
using System.Collections.Generic;

/// <summary>
/// 個々のモーションの振る舞い
/// </summary>
public class BattleMotionData
{
	private motion_VO motion_VO;
	private BattleParamCtrl m_InvalidParam;

	public BattleMotionData(motion_VO vo)
	{
		motion_VO = vo;
		m_InvalidParam = new BattleParamCtrl();
		// The invalid parameter string is parsed once here and read by index later.
		m_InvalidParam.Init(vo.invalid_param);
	}

	public int Id { get { return motion_VO.id; } }
	public float EndTime { get { return motion_VO.end_time; } }
	public string AnimeId { get { return motion_VO.anime_id; } }
	public string AnimeId2 { get { return motion_VO.anime_id2; } }
	/// <summary>-1 はステータスの速さ、-3 はその3倍、-20～-10 は秒数指定</summary>
	public float AnimeSpeed { get { return motion_VO.anime_speed; } }
	public bool IsAnimeSpeedStatus { get { return motion_VO.anime_speed == -1f; } }
	public bool IsAnimeSpeedStatus3 { get { return motion_VO.anime_speed == -3f; } }
	public float Anime2Offset { get { return motion_VO.anime2_z_offset; } }
	public BattleDefine.LOOP_TYPE Loop { get { return (BattleDefine.LOOP_TYPE)motion_VO.anime_loop; } }
	public int ChainId { get { return motion_VO.chain_id; } }
	public int MoveId { get { return motion_VO.move_id; } }
	public int AttackId { get { return motion_VO.attack_id; } }
	public int EffectId { get { return motion_VO.effect_id; } }
	public int ChargeLoopEffectId { get { return motion_VO.charge_loop_effect_id; } }
	public int ChargeEffectId { get { return motion_VO.charge_effect_id; } }
	public int SeId { get { return motion_VO.se_id; } }
	public BattleDefine.INVALID_TYPE Invalid { get { return (BattleDefine.INVALID_TYPE)motion_VO.invalid; } }

	public float TryGetFloatInvalidParam(int index, float defaultParam)
	{
		return m_InvalidParam.TryGetFloatParam(index, defaultParam);
	}
}

/// <summary>
/// キャラのモーション行を id と経過時間で引く
/// </summary>
public class BattleMotion
{
	private List<BattleMotionData> Datas;

	public void Load(string[] character_ids)
	{
		motion_VOs vos = motion_Proxy.Get_motion_VOs();
		if (vos == null)
		{
			BaseDebug basedebug = new BaseDebug();
			basedebug.LogError("BattleMotionの読み込みに失敗しました。");
		}
		Datas = new List<BattleMotionData>();
		// Rows come from SelectRows, keeping master order and character priority.
		foreach (motion_VO vo in BattleMasterData.SelectRows(vos.elements, character_ids, x => x.chara_id, x => x.id))
		{
			Datas.Add(new BattleMotionData(vo));
		}
	}

	public BattleMotionData Get(int id, float time)
	{
		for (int i = 0; i < Datas.Count; ++i)
		{
			BattleMotionData data = Datas[i];
			// Rows with one id form a timeline: the first whose end time is endless or not yet
			// passed wins. Example: rows ending 0.3 and 0.8, time 0.5 gives the 0.8 row; time 1.0
			// gives null.
			if (data.Id == id && (data.EndTime == BattleDefine.Define.MASTER_INF_END_TIME || time <= data.EndTime))
			{
				return data;
			}
		}
		return null;
	}

	public List<BattleMotionData> GetAll()
	{
		// Returns the internal list itself, not a copy.
		return Datas;
	}
}
