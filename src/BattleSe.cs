/*
 * Holds the per-character se master rows and finds the sound-effect or voice row in effect for an
 * id at an elapsed time. Load filters the rows by character id, and Get returns the first row that
 * covers the time. GetDatas passes the rows and the long-lived m_LastDataChache list to
 * BattleMasterData.GetDatas, together with selectors for Id and EndTime.
 */
using System.Collections.Generic;

/// <summary>
/// 個々のSE・ボイスの振る舞い
/// </summary>
public class BattleSeData
{
	private se_VO se_VO;

	public BattleSeData(se_VO vo)
	{
		se_VO = vo;
	}

	public int Id { get { return se_VO.id; } }
	public float EndTime { get { return se_VO.end_time; } }
	/// <summary>
	/// A null-like or empty se_id becomes null, so callers only have to test for null; VoiceKey
	/// does the same.
	/// </summary>
	public string SeId { get { return StringExtension.IsNullOrNullStringOrEmpty(se_VO.se_id) ? null : se_VO.se_id; } }
	public string VoiceKey { get { return StringExtension.IsNullOrNullStringOrEmpty(se_VO.voice_key) ? null : se_VO.voice_key; } }
	public float Volume { get { return se_VO.volume; } }
	public float Pitch { get { return se_VO.pitch; } }
	public BattleDefine.SE_TYPE Type { get { return (BattleDefine.SE_TYPE)se_VO.type; } }
	public bool Loop { get { return Type == BattleDefine.SE_TYPE.LOOP; } }
	/// <summary>バトルの時間の速さを掛けたピッチ</summary>
	public float BattleSpeedPitch { get { return Pitch * UnityEngine.Time.timeScale; } }
}

/// <summary>
/// キャラのSE行を id と経過時間で引く
/// </summary>
public class BattleSe
{
	private List<BattleSeData> Datas;
	private List<BattleSeData> m_LastDataChache = new List<BattleSeData>();

	public void Load(string[] character_ids)
	{
		se_VOs vos = se_Proxy.Get_se_VOs();
		if (vos == null)
		{
			BaseDebug basedebug = new BaseDebug();
			basedebug.LogError("BattleSeの読み込みに失敗しました。");
		}
		Datas = new List<BattleSeData>();
		foreach (se_VO vo in BattleMasterData.SelectRows(vos.elements, character_ids, x => x.chara_id, x => x.id))
		{
			Datas.Add(new BattleSeData(vo));
		}
	}

	public BattleSeData Get(int id, float time)
	{
		for (int i = 0; i < Datas.Count; ++i)
		{
			BattleSeData data = Datas[i];
			// Uses the same rule as BattleRot.Get: the first row in list order that has this id
			// and whose EndTime is infinite or not yet passed.
			if (data.Id == id && (data.EndTime == BattleDefine.Define.MASTER_INF_END_TIME || time <= data.EndTime))
			{
				return data;
			}
		}
		return null;
	}

	public List<BattleSeData> GetDatas(int id, float time, BattleSeData beforeData)
	{
		return BattleMasterData.GetDatas(Datas, m_LastDataChache, id, time, beforeData, x => x.Id, x => x.EndTime);
	}
}
