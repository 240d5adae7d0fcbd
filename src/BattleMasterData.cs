/*
 * Bundles one character's battle master tables, each filtered to the given character ids, with
 * helpers for choosing rows. Load builds every table or returns the instance cached on the battle
 * controller; SelectRows keeps rows by character priority, and GetDatas picks the time-valid rows
 * for an id.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// キャラ（またはスキル）ごとのバトル用マスターの束
/// </summary>
public class BattleMasterData
{
	public BattleMotion m_BattleMotion;
	public BattleChain m_BattleChain;
	public BattleMove m_BattleMove;
	public BattleAttack m_BattleAttack;
	public BattleEffect m_BattleEffect;
	public BattleColor m_BattleColor;
	public BattleRot m_BattleRot;
	public BattleSe m_BattleSe;
	public BattleVoice m_BattleVoice;

	/// <summary>
	/// character_ids は優先度順。同じ組み合わせは戦闘中キャッシュから返す。
	/// </summary>
	public static BattleMasterData Load(string[] character_ids, string voice_path, BattleSkill skillData = null)
	{
		// Example: ids A and B with voice path v give the key "A,B/v".
		string key = string.Join(",", character_ids) + "/" + voice_path;
		Dictionary<string, BattleMasterData> cache = null;
		// Loads with skill data, or with no battle controller, are built fresh and never cached.
		if (SQ_BattleCtrl.Instance != null && skillData == null)
		{
			if (SQ_BattleCtrl.Instance.BattleMasterChash == null)
			{
				SQ_BattleCtrl.Instance.BattleMasterChash = new Dictionary<string, BattleMasterData>();
			}
			cache = SQ_BattleCtrl.Instance.BattleMasterChash;
		}
		BattleMasterData data;
		if (cache != null && cache.TryGetValue(key, out data))
		{
			return data;
		}
		data = new BattleMasterData();
		data.m_BattleMotion = new BattleMotion();
		data.m_BattleMotion.Load(character_ids);
		data.m_BattleChain = new BattleChain();
		data.m_BattleChain.Load(character_ids);
		data.m_BattleMove = new BattleMove();
		data.m_BattleMove.Load(character_ids);
		data.m_BattleAttack = new BattleAttack();
		data.m_BattleAttack.Load(character_ids, skillData);
		data.m_BattleEffect = new BattleEffect();
		data.m_BattleEffect.Load(character_ids);
		data.m_BattleColor = new BattleColor();
		data.m_BattleColor.Load(character_ids);
		data.m_BattleRot = new BattleRot();
		data.m_BattleRot.Load(character_ids);
		data.m_BattleSe = new BattleSe();
		data.m_BattleSe.Load(character_ids);
		data.m_BattleVoice = new BattleVoice();
		data.m_BattleVoice.Load(voice_path);
		if (cache != null)
		{
			cache[key] = data;
		}
		return data;
	}

	/// <summary>
	/// 今回参照するキャラの行だけを取り出す。同じidが複数キャラにあれば character_ids の前の方を優先。
	/// </summary>
	public static List<T> SelectRows<T>(List<T> rows, string[] character_ids, Func<T, string> charaId, Func<T, int> id)
	{
		List<T> result = new List<T>();
		if (rows == null)
		{
			return result;
		}
		for (int i = 0; i < rows.Count; ++i)
		{
			int index = Array.IndexOf(character_ids, charaId(rows[i]));
			if (index < 0)
			{
				continue;
			}
			bool contain = false;
			// Only later rows are checked: a row is dropped when a later row with the same id
			// belongs to a higher-priority character. Example: ids A, B and rows (B,5),(A,5) keep
			// only (A,5).
			for (int j = i + 1; j < rows.Count; ++j)
			{
				if (id(rows[j]) != id(rows[i]))
				{
					continue;
				}
				int containIndex = Array.IndexOf(character_ids, charaId(rows[j]));
				if (containIndex >= 0 && containIndex < index)
				{
					contain = true;
					break;
				}
			}
			if (!contain)
			{
				result.Add(rows[i]);
			}
		}
		return result;
	}

	/// <summary>
	/// BattleAttack.GetDatas と同じ規則で、id の行のうち time に有効なもの（beforeData の後に過ぎた行も含む）を返す。
	/// 返すリストは cache を使い回す。
	/// </summary>
	public static List<T> GetDatas<T>(List<T> datas, List<T> cache, int id, float time, T beforeData, Func<T, int> idOf, Func<T, float> endTimeOf) where T : class
	{
		// The same cache list is cleared and returned each call, so a caller must use the result
		// before the next call.
		cache.Clear();
		// The previous row is reused while it is endless or time is still before its end.
		if (beforeData != null && idOf(beforeData) == id)
		{
			if (endTimeOf(beforeData) == BattleDefine.Define.MASTER_INF_END_TIME || time < endTimeOf(beforeData))
			{
				cache.Add(beforeData);
				return cache;
			}
		}
		bool wasBeforeData = false;
		for (int i = 0; i < datas.Count; ++i)
		{
			T data = datas[i];
			if (idOf(data) != id)
			{
				continue;
			}
			float endTime = endTimeOf(data);
			bool isEndless = endTime == BattleDefine.Define.MASTER_INF_END_TIME;
			// The first row of this id that is endless or whose end time is not yet passed is
			// added and ends the scan.
			if (isEndless || time <= endTime)
			{
				cache.Add(data);
				break;
			}
			// Rows after beforeData that have already ended are added too. Example: rows ending
			// 0.2, 0.5, 1.0, beforeData the 0.2 row, time 0.7 gives the 0.5 and 1.0 rows.
			if (wasBeforeData && endTime >= 0)
			{
				cache.Add(data);
			}
			if (data == beforeData)
			{
				wasBeforeData = true;
			}
		}
		return cache;
	}
}
