/*
 * Holds the enemy AI rows for a set of enemies, in the order BattleMasterData.SelectRows returns
 * them, and looks rows up by AI id.
 */
using System.Collections.Generic;

/// <summary>
/// 敵のAI表。同じAIの行は続けて判定する（GetNext）。
/// </summary>
public class BattleEnemyAI
{
	private List<BattleEnemyAiData> Datas = new List<BattleEnemyAiData>();

	/// <summary>enemy_ids は優先度順</summary>
	public void Load(string[] enemy_ids)
	{
		enemy_ai_VOs vos = enemy_ai_Proxy.Get_enemy_ai_VOs();
		if (vos == null)
		{
			BaseDebug basedebug = new BaseDebug();
			basedebug.LogError("BattleEnemyAIの読み込みに失敗しました。");
		}
		Datas.Clear();
		foreach (enemy_ai_VO vo in BattleMasterData.SelectRows(vos.elements, enemy_ids, x => x.enemy_id, x => x.ai))
		{
			Datas.Add(new BattleEnemyAiData(vo));
		}
	}

	public BattleEnemyAiData Get(BattleDefine.ENEMY_AI ai)
	{
		// Returns the first row with this AI id, or null if there is none.
		return Datas.Find(x => x.Ai == ai);
	}

	public BattleEnemyAiData GetNext(BattleEnemyAiData data)
	{
		// Finds the next row after data with the same AI id. With rows [A, B, A'], GetNext(A)
		// gives A', while GetNext(A') or a row not in the list gives null.
		int index = Datas.IndexOf(data);
		if (index < 0)
		{
			return null;
		}
		for (int i = index + 1; i < Datas.Count; ++i)
		{
			if (Datas[i].Ai == data.Ai)
			{
				return Datas[i];
			}
		}
		return null;
	}
}
