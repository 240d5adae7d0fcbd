/*
 * Tracks ground spots where units can stand, built from map gimmicks that carry a territory
 * suffix, and hands them out to units. OnStartMap fills the list once. A unit then calls
 * RequestNewTerritory, which picks a random empty spot, marks it Reserved and records the unit's
 * old and new ids. OnFinishedMoveToTerritory later frees the old spot, marks the new one Used and
 * drops the record. Territory ids are indices into the list, so every id passed in must come from
 * these methods or from SetTerritoty.
 */
using System.Collections.Generic;
using UnityEngine;

// バトルの「場」に関する管理
//
// 場 == テリトリーとは、空中、地上、侵食などの状態を持つ
//
// 場所自体はコリジョンと違って判定のないポジションデータ
public class BattleTerritoryCtrl {

  // テリトリー情報
	private class Territory
	{
		public Vector3 Position { get; set; }
		public string AnimeSuffix { get; set; }
		/// <summary>
		/// Empty spots are the only move candidates; Reserved marks a spot chosen for a move still
		/// in progress, and Used marks an occupied spot.
		/// </summary>
		public PossessionState State { get; set; }
	}

	// テリトリー情報
	private class TerritoryMoveData
	{
		/// <summary>
		/// -1 when the unit had no spot before the move.
		/// </summary>
		public int OldTerritoryId { get; set; }
		/// <summary>
		/// -1 when neither a free spot nor the old spot was available.
		/// </summary>
		public int NewTerritoryId { get; set; }
	}

	// テリトリーが入っているリスト
	private List<Territory> m_Territories = new List<Territory>();

	// テリトリー移動リクエスト用テリトリー情報保持リスト
	private Dictionary<int, TerritoryMoveData> m_TerritoryMoveDataList = new Dictionary<int, TerritoryMoveData>();

	// ひとつ移動に対して空いているテリトリーが複数存在していた場合に、ランダムをする用候補地リスト
	private List<int> m_TerritoryMoveCandidate = new List<int>();
	private BaseDebug m_BaseDebug= new BaseDebug();

	public BattleTerritoryCtrl() {}
    private void Awake()
    {
        // DEBUG
        m_BaseDebug.on = true;
    }

    // マップスタート時の初期化
    public void OnStartMap()
    {
        for (int i = 0; i < SQ_BattleCtrl.Instance.Map.Gimmicks.Count; i++)
        {
            BattleGimmick gimmick = SQ_BattleCtrl.Instance.Map.Gimmicks[i];
            if (string.IsNullOrEmpty(gimmick.TerritorySuffix))
                continue;
            // Lifted 0.15 units above the gimmick; SetTerritoty ignores height, so the lift does
            // not affect matching.
            m_Territories.Add(new Territory() { Position = gimmick.transform.position+Vector3.up*0.15f , AnimeSuffix = gimmick.TerritorySuffix , State = PossessionState.Empty });
        }
    }

	// 次のテリトリーをリクエスト
	// おそらく敵のAIから発行される
	// unitId :       リクエストだしたやつのユニークID
	// oldTerritory : リクエスト出したやつの現在のテリトリーID
	// return : 移動すべきテリトリー座標
	public Vector3 RequestNewTerritory(int unitId, int oldTerritoryId)
	{
		// 既に移動中か
		TerritoryMoveData moveData = null;
		// A second request before the move finishes reuses the same entry, so its old and new ids
		// are overwritten below.
		if (m_TerritoryMoveDataList.TryGetValue(unitId,out moveData))
		{
			m_BaseDebug.LogWarning(unitId + " : 前回のリクエストが終わる前に新しいリクエスト");
		}
		else
		{
			moveData = new TerritoryMoveData();
			m_TerritoryMoveDataList[unitId] = moveData;
		}

		int newTerritoryId = -1;

		// 空いているテリトリーを確認
		m_TerritoryMoveCandidate.Clear();
		for (int i = 0; i < m_Territories.Count; i++)
		{
			if (m_Territories[i].State == PossessionState.Empty)
			{
				m_TerritoryMoveCandidate.Add(i);
			}
		}

		// 移動候補へのテリトリーが見つからない
		if (m_TerritoryMoveCandidate.Count == 0)
		{
			if (oldTerritoryId >= 0)
			{
				// With no free spot the unit keeps its current spot; for example, old id 3 becomes
				// new id 3 and is marked Reserved.
				newTerritoryId = oldTerritoryId;
			}
			else
			{
				m_BaseDebug.LogError(unitId + " : 候補地も以前のテリトリーも存在しない");
			}
		}
		else
		{
			// どちらにしろランダムで決定
			int index = Random.Range(0, m_TerritoryMoveCandidate.Count);
			newTerritoryId = m_TerritoryMoveCandidate[index];
		}
	
		moveData.OldTerritoryId = oldTerritoryId;
		moveData.NewTerritoryId = newTerritoryId;

		// With no free spot and a negative old id, newTerritoryId stays -1 and no spot is reserved.
		if (newTerritoryId < 0)
		{
			return Vector3.zero;
		}
		Territory territory = m_Territories[newTerritoryId];
		territory.State = PossessionState.Reserved;
		return territory.Position;
	}

	// 移動目的地のテリトリーIDを取得
	public int GetMoveToTerritoryId(int unitId)
	{
		TerritoryMoveData moveData = null;
		if (m_TerritoryMoveDataList.TryGetValue(unitId, out moveData))
		{
			return moveData.NewTerritoryId;
		}
		// -1 when the unit has no pending request.
		return -1;
	}


	// 移動採集完了
	public int OnFinishedMoveToTerritory(int unitId)
	{
		TerritoryMoveData moveData = null;
		if (m_TerritoryMoveDataList.TryGetValue(unitId, out moveData))
		{
			int newTerritoryId = moveData.NewTerritoryId;
			if (moveData.OldTerritoryId >= 0)
			{
				// The old spot is freed before the new one is marked, so when both ids are equal
				// (the fallback case) the spot ends Used rather than Empty.
				m_Territories[moveData.OldTerritoryId].State = PossessionState.Empty;
			}
			if (moveData.NewTerritoryId >= 0)
			{
				m_Territories[moveData.NewTerritoryId].State = PossessionState.Used;
			}

			m_TerritoryMoveDataList.Remove(unitId);
			return newTerritoryId;
        }
        // -1 when the unit has no pending request, and nothing changes.
        return -1;
	}

    // 特定の座標に対応したテリトリーにテリトリーがしいたことにする
    public int SetTerritoty(Vector3 pos)
    {
        for(int i = 0; i < m_Territories.Count; i++)
        {
            Vector3 diff = m_Territories[i].Position - pos;
            diff.y = 0;
            // Only horizontal distance counts, within 0.1 units; the first spot in list order that
            // matches is taken, whatever its current state.
            if (diff.sqrMagnitude <= 0.1f *0.1f)
            {
                m_Territories[i].State = PossessionState.Used;
                return i;
            }
        }
        return -1;
    }

    // 特定の座標に対応したテリトリーにテリトリーがなくなったことにしてもらう
    public void RemoveTerritory(int territoryId)
    {
        // The id must be a valid list index, as returned by SetTerritoty; passing -1 throws.
        m_Territories[territoryId].State = PossessionState.Empty;
    }

    public string GetTerritoryAnimeSuffix(int territoryId)
    {
        return m_Territories[territoryId].AnimeSuffix;
    }

    private enum PossessionState
    {
        Empty,
        Reserved,
        Used,
    }
}
