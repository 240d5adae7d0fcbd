/*
 * Wraps one enemy AI master row and decodes its packed integer columns into typed values. The
 * constructor builds the attack shape and up to four target-switch conditions and four next-AI
 * conditions, dropping empty slots. GetRandomAi picks a next AI by weight among the conditions
 * whose type is in a given list. SetTempWeight and ClearTempWeight keep running weight totals on
 * the condition entries.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 敵AIの1行（enemy_ai）。行動の範囲、移動と入力、ターゲット切り替え条件、次のAIへの条件と重み。
/// </summary>
public class BattleEnemyAiData
{
	/// <summary>ターゲット切り替え条件</summary>
	public class ConditionTarget
	{
		public BattleDefine.ENEMY_AI_TARGET_CONDITION TargetCond;
		public BattleDefine.ENEMY_AI_TARGET TargetSelectType;
		public BattleDefine.REGION Region;
	}

	/// <summary>次のAIへの条件</summary>
	public class ConditionAi
	{
		/// <summary>cond 列の 100000 未満</summary>
		public BattleDefine.ENEMY_AI_CONDITION Conditiion;
		/// <summary>cond 列の 100000 の位</summary>
		public BattleDefine.ENEMY_AI_AREA_CONDITION AreaConditiion;
		public BattleDefine.ENEMY_AI Ai;
		/// <summary>
		/// Relative chance among the matching conditions; a weight of zero never wins.
		/// </summary>
		public int Weight;
		/// <summary>抽選用の累計の重み（0で未登録）</summary>
		public int TempRandWeight;
	}

	private enemy_ai_VO m_Vo;

	public BattleDefine.ENEMY_AI Ai { get { return (BattleDefine.ENEMY_AI)m_Vo.ai; } }
	/// <summary>
	/// Built from shape_type, range and the two sizes. The packed columns below split by decimal
	/// digits: shape_center 112305 gives ShapeTarget 5, ShapeCheckTarget 23, ShapeSign 1 and
	/// IsWallReverse true, and move 305 gives MoveType 5 and InputType 300.
	/// </summary>
	public BattleShape Shape { get; private set; }
	/// <summary>shape_center の一の位・十の位</summary>
	public BattleDefine.SHAPE_TARGET ShapeTarget { get { return (BattleDefine.SHAPE_TARGET)(m_Vo.shape_center % 100); } }
	/// <summary>shape_center の百の位・千の位</summary>
	public BattleDefine.SHAPE_TARGET_TO_TARGET ShapeCheckTarget { get { return (BattleDefine.SHAPE_TARGET_TO_TARGET)(m_Vo.shape_center / 100 % 100); } }
	/// <summary>shape_center の万の位</summary>
	public BattleDefine.SHAPE_SIGN ShapeSign { get { return (BattleDefine.SHAPE_SIGN)(m_Vo.shape_center / 10000 % 10); } }
	/// <summary>shape_center の十万の位が1なら、壁際では向きを反転して判定</summary>
	public bool IsWallReverse { get { return m_Vo.shape_center / 100000 % 10 == 1; } }
	/// <summary>move 列の100未満</summary>
	public BattleDefine.ENEMY_MOVE MoveType { get { return (BattleDefine.ENEMY_MOVE)(m_Vo.move % 100); } }
	/// <summary>move 列の100の倍数（攻撃・スキル）</summary>
	public BattleDefine.ENEMY_MOVE InputType { get { return (BattleDefine.ENEMY_MOVE)(m_Vo.move / 100 * 100); } }
	/// <summary>
	/// Raw end_time and cooltime values as stored in the row.
	/// </summary>
	public float MoveEndTime { get { return m_Vo.end_time; } }
	public float CoolTime { get { return m_Vo.cooltime; } }
	/// <summary>
	/// Any nonzero turn value counts as true.
	/// </summary>
	public bool TurnFlag { get { return m_Vo.turn != 0; } }
	public BattleDefine.COND_CHECK_TYPE CondCheckType { get { return (BattleDefine.COND_CHECK_TYPE)m_Vo.cond_check_type; } }
	public ConditionTarget[] ConditiionTargets { get; private set; }
	public ConditionAi[] ConditiionAis { get; private set; }

	public BattleEnemyAiData(enemy_ai_VO vo)
	{
		m_Vo = vo;
		Shape = new BattleShape((BattleDefine.ATTACK_SHAPE)vo.shape_type, vo.range, vo.size1, vo.size2);
		List<ConditionTarget> targets = new List<ConditionTarget>();
		// Slots keep their column order, but a slot with condition 0 is dropped, so an array index
		// can differ from the slot number.
		AddTarget(targets, vo.target_cond1, vo.target1, vo.target_region1);
		AddTarget(targets, vo.target_cond2, vo.target2, vo.target_region2);
		AddTarget(targets, vo.target_cond3, vo.target3, vo.target_region3);
		AddTarget(targets, vo.target_cond4, vo.target4, vo.target_region4);
		ConditiionTargets = targets.ToArray();
		List<ConditionAi> ais = new List<ConditionAi>();
		// A next-AI slot whose next AI is 0 is dropped, even if it has a condition.
		AddAi(ais, vo.cond_1, vo.next_ai_1, vo.weight_1);
		AddAi(ais, vo.cond_2, vo.next_ai_2, vo.weight_2);
		AddAi(ais, vo.cond_3, vo.next_ai_3, vo.weight_3);
		AddAi(ais, vo.cond_4, vo.next_ai_4, vo.weight_4);
		ConditiionAis = ais.ToArray();
	}

	private static void AddTarget(List<ConditionTarget> list, int cond, int target, int region)
	{
		if (cond == 0)
		{
			return;
		}
		list.Add(new ConditionTarget { TargetCond = (BattleDefine.ENEMY_AI_TARGET_CONDITION)cond, TargetSelectType = (BattleDefine.ENEMY_AI_TARGET)target, Region = (BattleDefine.REGION)region });
	}

	private static void AddAi(List<ConditionAi> list, int cond, int nextAi, int weight)
	{
		if (nextAi == 0)
		{
			return;
		}
		// cond splits at 100000: 200015 gives condition 15 and area condition 2.
		list.Add(new ConditionAi { Conditiion = (BattleDefine.ENEMY_AI_CONDITION)(cond % 100000), AreaConditiion = (BattleDefine.ENEMY_AI_AREA_CONDITION)(cond / 100000), Ai = (BattleDefine.ENEMY_AI)nextAi, Weight = weight });
	}

	public void ClearTempWeight()
	{
		for (int i = 0; i < ConditiionAis.Length; ++i)
		{
			ConditiionAis[i].TempRandWeight = 0;
		}
	}

	/// <summary>条件を満たした行を抽選に登録（累計の重みを持たせる）</summary>
	public void SetTempWeight(ConditionAi conditionAi, ref int allWeight)
	{
		// Keeps a running total: weights 3 then 1 give TempRandWeight 3 and 4 and leave allWeight
		// at 4. A draw in [0, allWeight) then matches the first entry whose total exceeds the
		// draw.
		allWeight += conditionAi.Weight;
		conditionAi.TempRandWeight = allWeight;
	}

	/// <summary>conditions のどれかの行から重みで1つ選ぶ（無ければ NON）</summary>
	public BattleDefine.ENEMY_AI GetRandomAi(List<BattleDefine.ENEMY_AI_CONDITION> conditions)
	{
		// The first pass sums the weights of the conditions whose type is in the list.
		int allWeight = 0;
		for (int i = 0; i < ConditiionAis.Length; ++i)
		{
			if (conditions.Contains(ConditiionAis[i].Conditiion))
			{
				allWeight += ConditiionAis[i].Weight;
			}
		}
		// No matching condition, or matching weights that are all zero, gives NON.
		if (allWeight <= 0)
		{
			return BattleDefine.ENEMY_AI.NON;
		}
		// Random.Range with ints excludes the upper bound, so rand runs from 0 to allWeight - 1.
		int rand = Random.Range(0, allWeight);
		for (int i = 0; i < ConditiionAis.Length; ++i)
		{
			if (!conditions.Contains(ConditiionAis[i].Conditiion))
			{
				continue;
			}
			// The second pass subtracts each matching weight. With weights 3 and 1, rand 0 to 2
			// picks the first entry and 3 picks the second, so the odds follow the weights.
			rand -= ConditiionAis[i].Weight;
			if (rand < 0)
			{
				return ConditiionAis[i].Ai;
			}
		}
		return BattleDefine.ENEMY_AI.NON;
	}
}
