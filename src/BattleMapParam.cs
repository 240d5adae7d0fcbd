/*
 * Settings for one map, read by BattleMap for its clear, lose and move-area checks; Init collects
 * its waves.
 */
using UnityEngine;

/// <summary>
/// ステージ内の1マップ（ウェーブの束）の設定。ステージの子に順に置く。
/// </summary>
public class BattleMapParam : MonoBehaviour
{
	/// <summary>
	/// ALL_KILL is not a case in BattleMap's switch, so it falls to the loop that waits for every
	/// non-event, non-manual wave to end.
	/// </summary>
	public BattleDefine.CLEAR_CONDITION m_ClearCondition = BattleDefine.CLEAR_CONDITION.ALL_KILL;
	/// <summary>GIMMICK_ALIVE / GIMMICK_KILL で対象になるウェーブ</summary>
	public BattleWave m_ClearConditionWaveParam;
	/// <summary>
	/// Lose condition checked by BattleMap.IsLose alongside the gimmick-alive case.
	/// </summary>
	public BattleDefine.FAILED_CONDITION m_FailedCondition = BattleDefine.FAILED_CONDITION.NON;
	/// <summary>制限時間（秒）</summary>
	public float m_LimitTime;
	/// <summary>このマップで全滅したら強制的に負け</summary>
	public bool m_ForceLoseBattle;
	public bool m_IsRareEnemyAppear;
	public bool m_IsEnemyNumView = true;
	/// <summary>移動範囲（x, z, 幅, 奥行き）</summary>
	public Rect m_MoveArea;

	/// <summary>
	/// Null until Init runs.
	/// </summary>
	public BattleWave[] WaveParams { get; private set; }

	public float LimitTime { get { return m_LimitTime; } }
	public bool IsRareEnemyAppear { get { return m_IsRareEnemyAppear; } }
	public bool IsEnemyNumView { get { return m_IsEnemyNumView; } }

	/// <summary>敵のいないマップ</summary>
	public bool IsGimmickOnly
	{
		get
		{
			// A map with no waves counts as gimmick-only.
			for (int i = 0; i < WaveParams.Length; ++i)
			{
				if (!WaveParams[i].IsGimmickOnly)
				{
					return false;
				}
			}
			return true;
		}
	}

	public void Init(QuestVO vo)
	{
		// Includes inactive and nested waves, in hierarchy order.
		WaveParams = GetComponentsInChildren<BattleWave>(true);
		for (int i = 0; i < WaveParams.Length; ++i)
		{
			WaveParams[i].Init(vo);
		}
	}
}
